/*
 * Runs a sample window: a form whose client area is filled by a WindowLayouter, into which three
 * SampleDisplay controls are handed once the form is first shown. Each display is wrapped in
 * PlugInData and a ShowPlugInEventArgs request, built the way a loader would build it. A
 * SampleDisplay reports the DispMode picked in its drop-down through ChangeDisplayMode and asks to
 * be closed through CloseRequest. Its other members return fixed values or do nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BelneVel.KRCModel.Commands;
using BelneVel.Loader;
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout.Example
{
	/// <summary>
	/// A host's sample plug-in display: a box to choose its display mode and a Close button.
	/// </summary>
	public class SampleDisplay : UserControl, IPlugInDisplay
	{
		/// <summary>
		/// Starts at NeverVisible, the normal mode; OnModeSelected overwrites it and DisplayMode
		/// returns it.
		/// </summary>
		private DispMode mode = DispMode.NeverVisible;
		private ComboBox modeBox = new ComboBox();

		public SampleDisplay(string name)
		{
			Name = name;
			Label label = new Label();
			label.Text = name;
			label.Dock = DockStyle.Top;
			Button close = new Button();
			close.Text = "Close";
			close.Dock = DockStyle.Top;
			close.Click += new EventHandler(OnClose);
			modeBox.DropDownStyle = ComboBoxStyle.DropDownList;
			modeBox.Dock = DockStyle.Top;
			// Six of the eight DispMode values are offered; Minimized and AutoHide cannot be
			// picked here.
			modeBox.Items.AddRange(new object[] { DispMode.NeverVisible, DispMode.FullWidth, DispMode.Extended, DispMode.FullSize, DispMode.FullHeight, DispMode.Unknown });
			// Set before the handler is attached on the next line, so this initial selection
			// raises no ChangeDisplayMode during construction.
			modeBox.SelectedItem = mode;
			modeBox.SelectedIndexChanged += new EventHandler(OnModeSelected);
			// Top-docked controls are laid out from the last in the collection to the first, so
			// the label ends up on top, the mode box under it and the Close button below.
			Controls.AddRange(new Control[] { close, modeBox, label });
		}

		private void OnModeSelected(object sender, EventArgs ea)
		{
			// The cast holds because the list holds only DispMode values and the DropDownList
			// style allows no typed text.
			mode = (DispMode)modeBox.SelectedItem;
			if (ChangeDisplayMode != null)
				ChangeDisplayMode(this, new ChangeDisplayModeEventArgs(mode));
		}

		private void OnClose(object sender, EventArgs ea)
		{
			if (CloseRequest != null)
				CloseRequest(this, EventArgs.Empty);
		}

		public DispMode DisplayMode { get { return mode; } }
		public DisplayStyleFlags DisplayStyle { get { return DisplayStyleFlags.None; } }
		public bool CanBeDisplayed { get { return true; } }
		public CmdBarMode CommandBarMode { get { return CmdBarMode.None; } }
		/// <summary>
		/// The size is fixed; ChangePreferedSize below drops its handlers, so the host is never
		/// told of a change.
		/// </summary>
		public Size PreferedSize { get { return new Size(200, 150); } }
		public void Cancel() {}
		public void Show(CommandIdentifyer command) {}
		public void Show(object[] parameter) {}
		public void InvokeCommand(CommandIdentifyer command) {}

		public event ChangeDisplayModeEventHandler ChangeDisplayMode;
		/// <summary>
		/// Empty accessors discard every handler, so this event and the three after it other than
		/// CloseRequest are never raised.
		/// </summary>
		public event ChangeDisplayStyleEventHandler ChangeDisplayStyle { add {} remove {} }
		public event ChangeCommandBarModeEventHandler ChangeCommandBarMode { add {} remove {} }
		public event EventHandler CloseRequest;
		public event EventHandler SubmitFocus { add {} remove {} }
		public event EventHandler ChangePreferedSize { add {} remove {} }
	}

	/// <summary>
	/// The host: a form with a layouter, and three displays handed in as a loader would.
	/// </summary>
	public class Program
	{
		static void Add(IWindowLayouter layouter, string name, DispPlacement placement, PlugInRole role)
		{
			PlugInData pid = new PlugInData();
			pid.Name = name;
			pid.Role = role;
			pid.PrimaryRole = true;
			pid.PlugInDisplay = new SampleDisplay(name);
			pid.DisplayPlacement = placement;
			ShowPlugInEventArgs ea = new ShowPlugInEventArgs();
			ea.PID = pid;
			ea.Parameter = new object[] {};
			// Select asks the layouter to make this display current; the tests show that with
			// Select false CurrentDisplay stays null.
			ea.Select = true;
			layouter.AddDisplay(ea);
		}

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Form form = new Form();
			form.Text = "WindowLayouter example";
			form.ClientSize = new Size(800, 600);
			WindowLayouter layouter = new WindowLayouter();
			layouter.Dock = DockStyle.Fill;
			form.Controls.Add(layouter);
			// Displays are shown only once the layouter is visible, so they are handed in then.
			form.Shown += delegate
			{
				// With DispPlacement.None the role picks the panel; the tests show an Editor
				// landing in the left panel.
				Add(layouter, "Editor", DispPlacement.None, PlugInRole.Editor);
				Add(layouter, "Right", DispPlacement.Right, PlugInRole.Tool);
				Add(layouter, "Bottom", DispPlacement.Bottom, PlugInRole.Debugger);
			};
			Application.Run(form);
		}
	}
}
