// Host contract types: the host's request to add or show a plug-in's display.
using System;

namespace BelneVel.Loader
{
	/// <summary>
	/// A request to show a plug-in's display with its parameters or command.
	/// </summary>
	public class ShowPlugInEventArgs : EventArgs
	{
		public PlugInData PID ;
		public object Parameter ;
		public BelneVel.KRCModel.Commands.CommandIdentifyer Command ;
		public bool Select ;
	}
}
