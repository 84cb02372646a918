/*
 * Acts as a plug-in display whose answers to the layouter come from public fields that each test
 * sets before handing the display in. The display also records what the layouter calls on it:
 * Cancel calls are counted, the last Show argument is kept, and the last invoked command is kept.
 * Each Raise method first stores the new value in its field and then fires the matching event, so
 * a handler that reads the property back sees the new value. The events are fired without a null
 * check, so a Raise method may be called only after a layouter has subscribed, or it throws
 * NullReferenceException.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BelneVel.KRCModel.Commands;
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout.Tests
{
	/// <summary>
	/// A host's plug-in display, as the tests hand it in; its Raise methods stand for the
	/// plug-in's own events.
	/// </summary>
	public class TestDisplay : UserControl, IPlugInDisplay
	{
		public DispMode Mode = DispMode.NeverVisible;
		public DisplayStyleFlags Style = DisplayStyleFlags.None;
		public bool Displayable = true;
		public CmdBarMode BarMode = CmdBarMode.None;
		public Size Prefered = new Size(100, 100);
		/// <summary>
		/// Counts Cancel calls; a display that is replaced in the right panel gets one.
		/// </summary>
		public int Cancels;
		/// <summary>
		/// Holds the argument of whichever Show overload ran last, a command or the parameter
		/// array, and stays null if Show never ran.
		/// </summary>
		public object Shown;
		public CommandIdentifyer Invoked;

		public TestDisplay(string name) { Name = name; }

		public void InvokeCommand(CommandIdentifyer command) { Invoked = command; }
		public DispMode DisplayMode { get { return Mode; } }
		public DisplayStyleFlags DisplayStyle { get { return Style; } }
		public bool CanBeDisplayed { get { return Displayable; } }
		public CmdBarMode CommandBarMode { get { return BarMode; } }
		public Size PreferedSize { get { return Prefered; } }
		public void Cancel() { Cancels++; }
		public void Show(CommandIdentifyer command) { Shown = command; }
		public void Show(object[] parameter) { Shown = parameter; }

		public event ChangeDisplayModeEventHandler ChangeDisplayMode;
		public event ChangeDisplayStyleEventHandler ChangeDisplayStyle;
		public event ChangeCommandBarModeEventHandler ChangeCommandBarMode;
		public event EventHandler CloseRequest;
		public event EventHandler SubmitFocus;
		public event EventHandler ChangePreferedSize;

		/// <summary>
		/// The field is set before the event is raised, so DisplayMode already returns the new mode
		/// inside the handlers.
		/// </summary>
		public void RaiseMode(DispMode mode) { Mode = mode; ChangeDisplayMode(this, new ChangeDisplayModeEventArgs(mode)); }
		public void RaiseStyle(DisplayStyleFlags style) { Style = style; ChangeDisplayStyle(this, new ChangeDisplayStyleEventArgs(style)); }
		public void RaiseCommandBarMode(CmdBarMode mode) { BarMode = mode; ChangeCommandBarMode(this, new ChangeCommandBarModeEventArgs(mode)); }
		public void RaisePreferedSize(Size size) { Prefered = size; ChangePreferedSize(this, EventArgs.Empty); }
		public void RaiseClose() { CloseRequest(this, EventArgs.Empty); }
		public void RaiseSubmitFocus() { SubmitFocus(this, EventArgs.Empty); }
	}
}
