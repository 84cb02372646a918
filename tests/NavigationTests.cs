/*
 * Checks which display is current and how the current display moves between panels and within a
 * panel, how the command-bar modes of the panels combine, and what a modal display does. Each test
 * drives a Host with TestDisplay controls and reads CurrentDisplay, CurrentPanelPlacement,
 * CommandBarMode, IsModal and ModalDisplay through the layouter's interface. The Host's Log lines
 * beginning "Current", "Bar" and "Modal" record the matching events in order.
 */
using System.Drawing;
using BelneVel.PlugIn;
using Xunit;

namespace BelneVel.WindowLayout.Tests
{
	/// <summary>
	/// Panel navigation (J6), cycling (J7), the current display (J8), the command-bar mode (J9)
	/// and the modal state (J10).
	/// </summary>
	public class NavigationTests
	{
		[Fact]
		public void CurrentDisplayFollowsTheShownDisplay()
		{
			TestDisplay left, right, bottom;
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				// One current-display change is logged per add, in the order the displays were
				// added.
				Assert.Equal(new[] { "Current left Left", "Current bottom Bottom", "Current right Right" }, h.Log.FindAll(l => l.StartsWith("Current")));
				Assert.Same(right, h.WL.CurrentDisplay);
				Assert.Equal(DispPlacement.Right, h.WL.CurrentPanelPlacement);
				Assert.Same(left, h.WL.GetDisplay(DispPlacement.Left));
				// The current display is marked with an Aqua background, and the mark follows
				// ShowDisplay.
				Assert.Equal(Color.Aqua, right.BackColor);
				Assert.NotEqual(Color.Aqua, left.BackColor);
				h.WL.ShowDisplay(left);
				Assert.Same(left, h.WL.CurrentDisplay);
				Assert.Equal(Color.Aqua, left.BackColor);
				Assert.NotEqual(Color.Aqua, right.BackColor);
			}
		}

		[Fact]
		public void NextAndPreviousPanel()
		{
			TestDisplay left, right, bottom;
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				// From the right panel, NextPanel goes to the bottom and then to the left;
				// PreviousPanel walks the same cycle backwards.
				h.WL.NextPanel();
				Assert.Same(bottom, h.WL.CurrentDisplay);
				h.WL.NextPanel();
				Assert.Same(left, h.WL.CurrentDisplay);
				h.WL.PreviousPanel();
				Assert.Same(bottom, h.WL.CurrentDisplay);
				h.WL.PreviousPanel();
				Assert.Same(right, h.WL.CurrentDisplay);
				// SubmitFocus from the current display moves on as NextPanel does.
				right.RaiseSubmitFocus();
				Assert.Same(bottom, h.WL.CurrentDisplay);
			}
		}

		[Fact]
		public void HiddenCurrentPanelHandsOverToAVisibleOne()
		{
			TestDisplay left, right, bottom;
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				h.WL.ShowDisplay(left);
				// Hiding the panel of the current display hands the current display over to
				// another panel.
				left.RaiseMode(DispMode.Unknown);
				Assert.False(h.Layouter.LeftPanel.Visible);
				Assert.NotSame(left, h.WL.CurrentDisplay);
				Assert.NotEqual(DispPlacement.Left, h.WL.CurrentPanelPlacement);
			}
		}

		[Fact]
		public void NextPanelWithoutACurrentDisplay()
		{
			using (Host h = new Host())
			{
				// Adding with Select false leaves no current display.
				TestDisplay right = h.Add("right", DispPlacement.Right, PlugInRole.Tool, false);
				h.Add("bottom", DispPlacement.Bottom, PlugInRole.Tool, false);
				Assert.Null(h.WL.CurrentDisplay);
				// With no current display, NextPanel picks the right display, skipping the empty
				// left panel.
				h.WL.NextPanel();
				Assert.Same(right, h.WL.CurrentDisplay);
			}
		}

		[Fact]
		public void NextPanelSkipsEmptyPanelsAndStopsWhenAllAreEmpty()
		{
			using (Host h = new Host())
			{
				h.Layouter.Arrange("Normal");
				// With every panel empty, NextPanel leaves no current display and raises nothing
				// that fails.
				h.WL.NextPanel();
				Assert.Null(h.WL.CurrentDisplay);
				TestDisplay bottom = h.Add("bottom", DispPlacement.Bottom, PlugInRole.Tool, false);
				h.WL.NextPanel();
				Assert.Same(bottom, h.WL.CurrentDisplay);
			}
		}

		[Fact]
		public void ShowNextDisplayInPanelCyclesUnlessModal()
		{
			TestDisplay left, right, bottom;
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				// The newest display is in front, so the first cycle brings the older left display
				// forward and the second brings the new one back.
				TestDisplay second = h.Add("second", DispPlacement.Left);
				h.WL.ShowNextDisplayInPanel(DispPlacement.Left);
				Assert.Same(left, h.WL.GetDisplay(DispPlacement.Left));
				h.WL.ShowNextDisplayInPanel(DispPlacement.Left);
				Assert.Same(second, h.WL.GetDisplay(DispPlacement.Left));
				// Once the right display is modal, cycling in the left panel changes nothing.
				right.RaiseStyle(DisplayStyleFlags.FullModalWindow);
				h.WL.ShowNextDisplayInPanel(DispPlacement.Left);
				Assert.Same(second, h.WL.GetDisplay(DispPlacement.Left));
			}
		}

		[Fact]
		public void CommandBarModeCombinesThePanels()
		{
			using (Host h = new Host())
			{
				// With no displays, the mode is DisplayNone.
				Assert.Equal(CmdBarMode.DisplayNone, h.WL.CommandBarMode);
				TestDisplay left = new TestDisplay("left");
				left.BarMode = (CmdBarMode)0x201;
				h.WL.AddDisplay(Host.Request(left, DispPlacement.Left));
				TestDisplay right = new TestDisplay("right");
				right.BarMode = (CmdBarMode)0x402;
				h.WL.AddDisplay(Host.Request(right, DispPlacement.Right));
				// The type bits under AllTypes are ORed, 0x01 | 0x02 = 0x03, and the bits above
				// them come from the right display, 0x400, giving 0x403.
				Assert.Equal((CmdBarMode)0x403, h.WL.CommandBarMode);
				right.RaiseCommandBarMode((CmdBarMode)0x804);
				// Raising 0x804 on the right gives 0x04 | 0x01 = 0x05 plus 0x800, that is 0x805.
				Assert.Equal((CmdBarMode)0x805, h.WL.CommandBarMode);
				// The events carry 513 (0x201) after the left add, 1027 (0x403) after the right
				// add, and 2052 (0x804), the raised value itself.
				Assert.Equal(new[] { "Bar 513", "Bar 1027", "Bar 2052" }, h.Log.FindAll(l => l.StartsWith("Bar")));
			}
		}

		[Fact]
		public void FullModalWindowMakesItsPanelModal()
		{
			TestDisplay left, right, bottom;
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				Assert.False(h.WL.IsModal);
				h.WL.ShowDisplay(left);
				h.Log.Clear();
				// A FullModalWindow style makes the right display modal and current, even though
				// the left display was current, and disables the other panels.
				right.RaiseStyle(DisplayStyleFlags.FullModalWindow);
				Assert.True(h.WL.IsModal);
				Assert.Same(right, h.WL.ModalDisplay);
				Assert.Same(right, h.WL.CurrentDisplay);
				Assert.False(h.Layouter.LeftPanel.Enabled || h.Layouter.BottomPanel.Enabled);
				// While the layouter is modal, neither NextPanel nor ShowDisplay moves the current
				// display away.
				h.WL.NextPanel();
				h.WL.ShowDisplay(left);
				Assert.Same(right, h.WL.CurrentDisplay);

				// A second FullModalWindow display takes over as the modal one and logs Modal True
				// again.
				bottom.RaiseStyle(DisplayStyleFlags.FullModalWindow);
				Assert.Same(bottom, h.WL.ModalDisplay);
				// When the bottom display returns to the plain style, the test expects no modal
				// state and the left and right panels enabled again.
				bottom.RaiseStyle(DisplayStyleFlags.None);
				Assert.False(h.WL.IsModal);
				Assert.True(h.Layouter.LeftPanel.Enabled && h.Layouter.RightPanel.Enabled);
				Assert.Equal(new[] { "Modal True", "Modal True", "Modal False" }, h.Log.FindAll(l => l.StartsWith("Modal")));
			}
		}
	}
}
