// Host contract types: a plug-in's display, a control (possibly an AxHost) the layouter hosts.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelneVel.PlugIn
{
	/// <summary>
	/// A display of a plug-in. It is a control; the layouter calls these members on it and
	/// listens to its events.
	/// </summary>
	public interface IPlugInDisplay : IPlugIn
	{
		Control Parent { get; }
		bool Visible { get; }
		bool ContainsFocus { get; }
		void Select();

		DispMode DisplayMode { get; }
		DisplayStyleFlags DisplayStyle { get; }
		bool CanBeDisplayed { get; }
		CmdBarMode CommandBarMode { get; }
		Size PreferedSize { get; }

		void Cancel();
		void Show(BelneVel.KRCModel.Commands.CommandIdentifyer command);
		void Show(object[] parameter);

		event ChangeDisplayModeEventHandler ChangeDisplayMode;
		event ChangeDisplayStyleEventHandler ChangeDisplayStyle;
		event ChangeCommandBarModeEventHandler ChangeCommandBarMode;
		event EventHandler CloseRequest;
		event EventHandler SubmitFocus;
		event EventHandler ChangePreferedSize;
	}
}
