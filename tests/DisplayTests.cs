/*
 * Checks how displays are added, shown, removed and closed, which panel each one lands in, the
 * per-panel display lists, and how a preferred size moves the splitters. Each test drives a Host,
 * whose Log records the layouter's events as "Event name" lines. Setting Host.CancelOn to one of
 * the before-event lines cancels that step, so the tests can compare a cancelled operation with a
 * completed one.
 */
using System.Drawing;
using System.Windows.Forms;
using BelneVel.KRCModel.Commands;
using BelneVel.Loader;
using BelneVel.PlugIn;
using Xunit;

namespace BelneVel.WindowLayout.Tests
{
	/// <summary>
	/// Adding, showing, removing and closing displays (J1-J3), the display lists (J11) and the
	/// preferred size (J12).
	/// </summary>
	public class DisplayTests
	{
		[Fact]
		public void AddDisplayPicksThePanelAndCanBeCancelled()
		{
			using (Host h = new Host())
			{
				// With DispPlacement.None, Editor goes left, Tool right and Debugger bottom; an
				// explicit placement wins over the role, so the placed editor goes to the bottom.
				TestDisplay editor = h.Add("editor", DispPlacement.None, PlugInRole.Editor);
				TestDisplay tool = h.Add("tool", DispPlacement.None, PlugInRole.Tool);
				TestDisplay debugger = h.Add("debugger", DispPlacement.None, PlugInRole.Debugger);
				TestDisplay placed = h.Add("placed", DispPlacement.Bottom, PlugInRole.Editor);
				Assert.Same(h.Layouter.LeftPanel, editor.Parent);
				Assert.Same(h.Layouter.RightPanel, tool.Parent);
				Assert.Same(h.Layouter.BottomPanel, debugger.Parent);
				Assert.Same(h.Layouter.BottomPanel, placed.Parent);
				// On the first add, Added comes before Showing, and the current-display change
				// falls between Showing and Showed.
				Assert.Equal(new[] { "Adding editor", "Added editor", "Showing editor", "Current editor Left", "Showed editor" }, h.Log.GetRange(0, 5));
				Assert.True(editor.Visible && tool.Visible && placed.Visible);

				h.Log.Clear();
				// Cancelling Adding stops everything after it: only that line is logged, the
				// display gets no parent and the bottom panel keeps its display.
				h.CancelOn = "Adding refused";
				TestDisplay refused = h.Add("refused", DispPlacement.Bottom);
				Assert.Equal(new[] { "Adding refused" }, h.Log);
				Assert.Null(refused.Parent);
				Assert.Same(placed, h.WL.GetDisplay(DispPlacement.Bottom));
			}
		}

		[Fact]
		public void ShowDisplayBringsItToTheFront()
		{
			using (Host h = new Host())
			{
				TestDisplay first = h.Add("first", DispPlacement.Left);
				TestDisplay second = h.Add("second", DispPlacement.Left);
				h.Log.Clear();
				CommandIdentifyer command = new CommandIdentifyer();
				// A request carrying a Command reaches the display's Show(CommandIdentifyer)
				// overload.
				ShowPlugInEventArgs ea = Host.Request(first, DispPlacement.Left);
				ea.Command = command;
				h.WL.ShowDisplay(ea);
				// The display that was in front is hidden between the current-display change and
				// Showed.
				Assert.Equal(new[] { "Showing first", "Current first Left", "Hiding second", "Hided second", "Showed first" }, h.Log);
				Assert.Same(command, first.Shown);
				Assert.True(first.Visible);
				Assert.False(second.Visible);
				Assert.Same(first, h.WL.GetDisplay(DispPlacement.Left));

				// Cancelling Showing leaves the former front display in place and the other one
				// hidden.
				h.CancelOn = "Showing second";
				h.WL.ShowDisplay(second);
				Assert.Same(first, h.WL.GetDisplay(DispPlacement.Left));
				Assert.False(second.Visible);
			}
		}

		[Fact]
		public void ShowDisplayInTheRightPanelClosesTheFormerOne()
		{
			using (Host h = new Host())
			{
				// The right panel keeps one display: adding another calls Cancel once on the
				// former display, removes it and logs its removal.
				TestDisplay former = h.Add("former", DispPlacement.Right);
				h.Add("next", DispPlacement.Right);
				Assert.Equal(1, former.Cancels);
				Assert.Null(former.Parent);
				Assert.Contains("Removed former", h.Log);
				Assert.Single(h.Layouter.RightDisplays);
			}
		}

		[Fact]
		public void DisplayThatCannotBeDisplayedOnlyGetsItsCommand()
		{
			using (Host h = new Host())
			{
				TestDisplay shown = h.Add("shown", DispPlacement.Left);
				TestDisplay hidden = new TestDisplay("hidden");
				// A display that cannot be displayed only gets InvokeCommand with the request's
				// command; it is not shown, and the left panel and the current display stay as
				// they were.
				hidden.Displayable = false;
				ShowPlugInEventArgs ea = Host.Request(hidden, DispPlacement.Left);
				ea.Command = new CommandIdentifyer();
				h.WL.AddDisplay(ea);
				Assert.Same(ea.Command, hidden.Invoked);
				Assert.Null(hidden.Shown);
				Assert.Same(shown, h.WL.GetDisplay(DispPlacement.Left));
				Assert.Same(shown, h.WL.CurrentDisplay);
			}
		}

		[Fact]
		public void PlainDisplayCannotReplaceAStyledOne()
		{
			using (Host h = new Host())
			{
				// WizardPage (0x02) is higher than the plain style (0), and a panel's style is
				// replaced only by one at least as high, so the plain display must not come
				// forward.
				TestDisplay wizard = new TestDisplay("wizard");
				wizard.Style = DisplayStyleFlags.WizardPage;
				h.WL.AddDisplay(Host.Request(wizard, DispPlacement.Left));
				TestDisplay plain = new TestDisplay("plain");
				// Starting hidden lets the assertion below show that it was never made visible.
				plain.Visible = false;
				h.WL.AddDisplay(Host.Request(plain, DispPlacement.Left));
				Assert.Same(wizard, h.WL.GetDisplay(DispPlacement.Left));
				Assert.False(plain.Visible);
				Assert.DoesNotContain("Showed plain", h.Log);
			}
		}

		[Fact]
		public void RemoveAndCloseShowTheNextDisplayOrHideThePanel()
		{
			using (Host h = new Host())
			{
				h.Add("left", DispPlacement.Left);
				TestDisplay first = h.Add("first", DispPlacement.Bottom);
				TestDisplay second = h.Add("second", DispPlacement.Bottom);
				Assert.Equal("LeftFullWidth", h.State);
				h.Log.Clear();
				// Removing the front bottom display logs Removing, then makes the other bottom
				// display current, then logs Removed.
				h.WL.RemoveDisplay(second);
				Assert.Equal(new[] { "Removing second", "Current first Bottom", "Removed second" }, h.Log);
				Assert.Same(first, h.WL.GetDisplay(DispPlacement.Bottom));
				Assert.True(first.Visible);

				// A cancelled removal through CloseRequest keeps the display in the bottom panel.
				h.CancelOn = "Removing first";
				first.RaiseClose();
				Assert.Same(h.Layouter.BottomPanel, first.Parent);

				h.CancelOn = null;
				first.RaiseClose();
				Assert.Null(first.Parent);
				Assert.Contains("Removed first", h.Log);
				// Closing the last bottom display hides that panel, and the left panel takes the
				// whole area.
				Assert.False(h.Layouter.BottomPanel.Visible);
				Assert.Equal("LeftFullSize", h.State);
			}
		}

		[Fact]
		public void DisplayListsOfEachPanel()
		{
			using (Host h = new Host())
			{
				TestDisplay a = h.Add("a", DispPlacement.Left);
				TestDisplay b = h.Add("b", DispPlacement.Left);
				TestDisplay c = h.Add("c", DispPlacement.Bottom);
				// Each list puts the newest display first, so b comes before a.
				Assert.Equal(new Control[] { b, a }, h.Layouter.LeftDisplays);
				Assert.Empty(h.Layouter.RightDisplays);
				Assert.Equal(new Control[] { c }, h.Layouter.BottomDisplays);
			}
		}

		[Fact]
		public void PreferedSizeSetsTheSplitters()
		{
			using (Host h = new Host())
			{
				TestDisplay left = new TestDisplay("left");
				left.Prefered = new Size(250, 10);
				h.WL.AddDisplay(Host.Request(left, DispPlacement.Left));
				// The border is the panel's frame width, its outer minus client width; every
				// expected splitter position adds it.
				int border = h.Layouter.LeftPanel.Width - h.Layouter.LeftPanel.ClientSize.Width;
				// A preferred width of 250 at the add gives 300; a raised width of 450 is taken as
				// is, and 50 gives 200.
				Assert.Equal(300 + border, h.Layouter.VerticalSplitter.PreferedPosition);
				left.RaisePreferedSize(new Size(450, 10));
				Assert.Equal(450 + border, h.Layouter.VerticalSplitter.PreferedPosition);
				left.RaisePreferedSize(new Size(50, 10));
				Assert.Equal(200 + border, h.Layouter.VerticalSplitter.PreferedPosition);

				TestDisplay bottom = h.Add("bottom", DispPlacement.Bottom);
				bottom.RaisePreferedSize(new Size(10, 150));
				// A preferred height of 150 sets both the horizontal splitter and the bottom
				// panel's height to 150 plus the border from the left panel.
				Assert.Equal(150 + border, h.Layouter.HorizontalSplitter.PreferedPosition);
				Assert.Equal(150 + border, h.Layouter.BottomPanel.Height);
			}
		}
	}
}
