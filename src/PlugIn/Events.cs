// Host contract types: the events a plug-in display raises towards the layouter.
using System;

namespace BelneVel.PlugIn
{
	public delegate void ChangeDisplayModeEventHandler(object sender, ChangeDisplayModeEventArgs ea);
	public delegate void ChangeDisplayStyleEventHandler(object sender, ChangeDisplayStyleEventArgs ea);
	public delegate void ChangeCommandBarModeEventHandler(object sender, ChangeCommandBarModeEventArgs ea);

	/// <summary>
	/// Carries the new display mode.
	/// </summary>
	public class ChangeDisplayModeEventArgs : EventArgs
	{
		public readonly DispMode DisplayMode ;
		public ChangeDisplayModeEventArgs(DispMode displayMode)
		{
			DisplayMode = displayMode ;
		}
	}

	/// <summary>
	/// Carries the new display style.
	/// </summary>
	public class ChangeDisplayStyleEventArgs : EventArgs
	{
		public readonly DisplayStyleFlags DisplayStyle ;
		public ChangeDisplayStyleEventArgs(DisplayStyleFlags displayStyle)
		{
			DisplayStyle = displayStyle ;
		}
	}

	/// <summary>
	/// Carries the new command bar mode.
	/// </summary>
	public class ChangeCommandBarModeEventArgs : EventArgs
	{
		public readonly CmdBarMode CommandBarMode ;
		public ChangeCommandBarModeEventArgs(CmdBarMode commandBarMode)
		{
			CommandBarMode = commandBarMode ;
		}
	}
}
