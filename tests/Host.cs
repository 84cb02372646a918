using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelneVel.Loader;
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout.Tests
{
	/// <summary>
	/// A host program's part: a shown form holding a layouter, and displays handed in as its
	/// loader would.
	/// </summary>
	public class Host : IDisposable
	{
		public readonly Form Form = new Form();
		public readonly WindowLayouter Layouter = new WindowLayouter();
		/// <summary>
		/// The layouter's events as "Event display" lines; a before event whose line is CancelOn
		/// is cancelled.
		/// </summary>
		public readonly List<string> Log = new List<string>();
		public string CancelOn;

		public Host()
		{
			Form.ClientSize = new System.Drawing.Size(800, 600);
			Layouter.Dock = DockStyle.Fill;
			Form.Controls.Add(Layouter);
			Form.Show();
			Application.DoEvents();
			WL.DisplayAdding += (s, e) => Before("Adding", e);
			WL.DisplayAdded += (s, e) => Log.Add("Added " + e.Display.Name);
			WL.DisplayShowing += (s, e) => Before("Showing", e);
			WL.DisplayShowed += (s, e) => Log.Add("Showed " + e.Display.Name);
			WL.DisplayHiding += (s, e) => Before("Hiding", e);
			WL.DisplayHided += (s, e) => Log.Add("Hided " + e.Display.Name);
			WL.DisplayRemoving += (s, e) => Before("Removing", e);
			WL.DisplayRemoved += (s, e) => Log.Add("Removed " + e.Display.Name);
			WL.CurrentDisplayChanged += (s, e) => Log.Add("Current " + (e.NewCurrentDisplay == null ? "none" : e.NewCurrentDisplay.Name) + " " + e.Placement);
			WL.ModalChanged += (s, e) => Log.Add("Modal " + WL.IsModal);
			WL.ChangeCommandBarMode += (s, e) => Log.Add("Bar " + (int)e.CommandBarMode);
		}

		void Before(string what, BeforeDisplayOperationEventArgs e)
		{
			Log.Add(what + " " + e.Display.Name);
			e.Cancel = (what + " " + e.Display.Name) == CancelOn;
		}

		public IWindowLayouter WL { get { return Layouter; } }

		public string State { get { return Layouter.CurrentState.GetType().Name; } }

		public TestDisplay Add(string name, DispPlacement placement, PlugInRole role = PlugInRole.Tool, bool select = true)
		{
			TestDisplay d = new TestDisplay(name);
			WL.AddDisplay(Request(d, placement, role, select));
			return d;
		}

		/// <summary>
		/// A host with an editor in the left panel, then a bottom and a right display.
		/// </summary>
		public static Host ThreePanels(out TestDisplay left, out TestDisplay right, out TestDisplay bottom)
		{
			Host h = new Host();
			left = h.Add("left", DispPlacement.None, PlugInRole.Editor);
			bottom = h.Add("bottom", DispPlacement.Bottom);
			right = h.Add("right", DispPlacement.Right);
			return h;
		}

		/// <summary>
		/// The request the host's loader makes for a display.
		/// </summary>
		public static ShowPlugInEventArgs Request(TestDisplay d, DispPlacement placement, PlugInRole role = PlugInRole.Tool, bool select = true)
		{
			PlugInData pid = new PlugInData();
			pid.Name = d.Name;
			pid.Role = role;
			pid.PrimaryRole = true;
			pid.PlugInDisplay = d;
			pid.DisplayPlacement = placement;
			ShowPlugInEventArgs ea = new ShowPlugInEventArgs();
			ea.PID = pid;
			ea.Parameter = new object[] { d.Name };
			ea.Select = select;
			return ea;
		}

		public void Dispose()
		{
			Form.Close();
			Form.Dispose();
		}
	}
}
