/*
 * Checks how the layouter rearranges its left, right and bottom panels when displays are added or
 * removed, when displays raise mode or style changes, and when a layout is picked by name through
 * Arrange. Each test builds a Host, adds TestDisplay controls and fires their Raise methods, then
 * reads the state as its type name through Host.State and reads the panels' Visible flags. Some
 * tests call a state's PanelModeChanged directly, which returns the next state for a layouter and
 * a panel.
 */
using BelneVel.PlugIn;
using BelneVel.WindowLayout.State;
using Xunit;

namespace BelneVel.WindowLayout.Tests
{
	/// <summary>
	/// Automatic arrangement (J4) and arrangement by name (J5), through the displays' own events.
	/// </summary>
	public class ArrangementTests
	{
		/// <summary>
		/// The order is left, right, bottom, matching the expected arrays below.
		/// </summary>
		static bool[] Shown(Host h)
		{
			return new bool[] { h.Layouter.LeftPanel.Visible, h.Layouter.RightPanel.Visible, h.Layouter.BottomPanel.Visible };
		}

		[Fact]
		public void AddedDisplayShowsItsPanel()
		{
			using (Host h = new Host())
			{
				// With no display yet, the right panel is hidden.
				Assert.False(h.Layouter.RightPanel.Visible);
				TestDisplay d = h.Add("right", DispPlacement.Right);
				Assert.True(h.Layouter.RightPanel.Visible);
				Assert.True(d.Visible);
				// A lone right display gives the right panel the whole area.
				Assert.Equal("RightFullSize", h.State);
			}
		}

		[Fact]
		public void FullSizeCoversTheOtherPanelsUntilItGoesBack()
		{
			TestDisplay left, right, bottom;
			// ThreePanels adds the left editor, then the bottom and then the right display, so the
			// right one is current.
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				Assert.Equal(new bool[] { true, true, true }, Shown(h));
				left.RaiseMode(DispMode.FullSize);
				Assert.Equal(new bool[] { true, false, false }, Shown(h));
				// In FullSize the left panel takes the layouter's whole client size, and the other
				// two are hidden.
				Assert.Equal(h.Layouter.ClientSize, h.Layouter.LeftPanel.Size);
				// Going back to the normal mode restores all three panels and the state All.
				left.RaiseMode(DispMode.NeverVisible);
				Assert.Equal(new bool[] { true, true, true }, Shown(h));
				Assert.Equal("All", h.State);
			}
		}

		[Fact]
		public void CoveringStyleKeepsAPanelUncovered()
		{
			TestDisplay left, right, bottom;
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				// With the bottom display styled Full, a FullSize left display hides only the
				// right panel: LeftFullWidth_R with left and bottom still shown.
				bottom.RaiseStyle(DisplayStyleFlags.Full);
				left.RaiseMode(DispMode.FullSize);
				Assert.Equal("LeftFullWidth_R", h.State);
				Assert.Equal(new bool[] { true, false, true }, Shown(h));
				left.RaiseMode(DispMode.NeverVisible);
				Assert.Equal("All", h.State);
				// With the left display styled IgnoreCommandBar, Extended on the right leaves the
				// state at All; without that style, RightFullWidthModeGoesToRightFullHeight shows
				// Extended leading to RightFullWidth_L.
				left.RaiseStyle(DisplayStyleFlags.IgnoreCommandBar);
				right.RaiseMode(DispMode.Extended);
				Assert.Equal("All", h.State);
			}
		}

		[Fact]
		public void HidingAndShowingPanelsRearranges()
		{
			using (Host h = new Host())
			{
				TestDisplay left = h.Add("left", DispPlacement.Left);
				TestDisplay bottom = h.Add("bottom", DispPlacement.Bottom);
				// A left display and a bottom display start in LeftFullWidth.
				Assert.Equal("LeftFullWidth", h.State);
				// FullWidth on the left turns LeftFullWidth into LeftBottomVertical.
				left.RaiseMode(DispMode.FullWidth);
				Assert.Equal("LeftBottomVertical", h.State);
				// Unknown hides the left panel, so the lone bottom panel fills the area as
				// BottomFullSize.
				left.RaiseMode(DispMode.Unknown);
				Assert.Equal(new bool[] { false, false, true }, Shown(h));
				Assert.Equal("BottomFullSize", h.State);
				bottom.RaiseMode(DispMode.Unknown);
				// Hiding the last visible panel leads to Nothing, and there is then no current
				// display.
				Assert.Equal("Nothing", h.State);
				Assert.Null(h.WL.CurrentDisplay);
			}
		}

		[Fact]
		public void ArrangeByName()
		{
			TestDisplay left, right, bottom;
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				// There are thirteen names, and each must lead to the state whose type name equals
				// it.
				string[] names = { "Nothing", "BottomFullSize", "LeftBottomVertical", "LeftFullHeight", "LeftFullSize", "LeftFullWidth", "LeftTop", "RightBottomVertical", "RightFullHeight", "RightFullSize", "RightFullWidth", "RightTop", "TopFullHeight" };
				foreach (string name in names)
				{
					h.Layouter.Arrange(name);
					Assert.Equal(name, h.State);
				}
				// Normal is not a state type name; it leads to All with every panel shown.
				h.Layouter.Arrange("Normal");
				Assert.Equal("All", h.State);
				Assert.Equal(new bool[] { true, true, true }, Shown(h));
				// An unknown name leaves the state as it was.
				h.Layouter.Arrange("NoSuchLayout");
				Assert.Equal("All", h.State);
			}
		}

		[Fact]
		public void RightTopBottomFullSizeKeepsTheCoveredSides()
		{
			TestDisplay left, right, bottom;
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				h.Layouter.Arrange("RightTop");
				// From RightTop, FullSize on the bottom covers the left and right panels;
				// returning to the normal mode goes to All, not back to RightTop.
				bottom.RaiseMode(DispMode.FullSize);
				Assert.Equal("BottomFullSize_LR", h.State);
				bottom.RaiseMode(DispMode.NeverVisible);
				Assert.Equal("All", h.State);
				bottom.RaiseMode(DispMode.FullSize);
				Assert.Equal("BottomFullSize_LR", h.State);
				// FullWidth, like NeverVisible, leaves BottomFullSize_LR for All.
				bottom.RaiseMode(DispMode.FullWidth);
				Assert.Equal("All", h.State);
				Assert.Equal(new bool[] { true, true, true }, Shown(h));
			}
		}

		[Fact]
		public void RightFullWidthModeGoesToRightFullHeight()
		{
			TestDisplay left, right, bottom;
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				h.Layouter.Arrange("RightTop");
				// From RightTop, FullWidth on the right gives RightFullHeight, and from Normal,
				// Extended and then FullWidth reach the same state through RightFullWidth_L.
				right.RaiseMode(DispMode.FullWidth);
				Assert.Equal("RightFullHeight", h.State);
				h.Layouter.Arrange("Normal");
				right.RaiseMode(DispMode.Extended);
				Assert.Equal("RightFullWidth_L", h.State);
				right.RaiseMode(DispMode.FullWidth);
				Assert.Equal("RightFullHeight", h.State);
			}
		}

		[Fact]
		public void HidingTheRightOfRightFullWidthFollowsTheLeftMode()
		{
			TestDisplay left, right, bottom;
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				// The left display enters FullWidth first (LeftFullHeight), so when the right
				// panel is hidden later the state follows that left mode.
				left.RaiseMode(DispMode.FullWidth);
				right.RaiseMode(DispMode.Extended);
				Assert.Equal("RightFullWidth_L", h.State);
				bottom.RaiseMode(DispMode.Extended);
				h.WL.ShowDisplay(bottom);
				// Hiding the right panel of RightFullWidth_L, with the left in FullWidth and the
				// bottom shown, gives LeftBottomVertical.
				right.RaiseMode(DispMode.Unknown);
				Assert.Equal("LeftBottomVertical", h.State);
			}
		}

		[Fact]
		public void RightBottomVerticalLeftCoversWhenTheBottomCanBeCovered()
		{
			// No transition nor name leads to RightBottomVertical_L, so its rule is asked directly.
			TestDisplay left, right, bottom;
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				// The left display is styled Full and the right is in FullSize; the rule is then
				// asked for the right panel and must answer RightFullSize_LB.
				left.RaiseStyle(DisplayStyleFlags.Full);
				right.RaiseMode(DispMode.FullSize);
				Assert.Same(RightFullSize_LB.Instance, RightBottomVertical_L.Instance.PanelModeChanged(h.Layouter, h.Layouter.RightPanel));
			}
		}

		[Fact]
		public void RightBottomVerticalReturnsToFullWidthOnNormalMode()
		{
			using (Host h = new Host())
			{
				h.Add("right", DispPlacement.Right);
				TestDisplay bottom = h.Add("bottom", DispPlacement.Bottom);
				Assert.Equal("RightFullWidth", h.State);
				// Right plus bottom start in RightFullWidth; FullWidth on the bottom gives
				// RightBottomVertical, and the normal mode returns to RightFullWidth.
				bottom.RaiseMode(DispMode.FullWidth);
				Assert.Equal("RightBottomVertical", h.State);
				bottom.RaiseMode(DispMode.NeverVisible);
				Assert.Equal("RightFullWidth", h.State);
			}
		}

		[Fact]
		public void LeftFullWidthLeftFullSizeCoversTheBottom()
		{
			using (Host h = new Host())
			{
				TestDisplay left = h.Add("left", DispPlacement.Left);
				h.Add("bottom", DispPlacement.Bottom);
				// FullSize on the left, with the bottom panel shown, gives LeftFullSize_B with
				// only the left panel visible.
				left.RaiseMode(DispMode.FullSize);
				Assert.Equal("LeftFullSize_B", h.State);
				Assert.Equal(new bool[] { true, false, false }, Shown(h));
			}
		}

		[Fact]
		public void LeftFullHeightStacksRightOverBottom()
		{
			TestDisplay left, right, bottom;
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				left.RaiseMode(DispMode.FullWidth);
				Assert.Equal("LeftFullHeight", h.State);
				// The left panel spans the full client height, and the right panel sits wholly
				// above the bottom panel.
				Assert.Equal(h.Layouter.ClientSize.Height, h.Layouter.LeftPanel.Height);
				Assert.True(h.Layouter.RightPanel.Bottom <= h.Layouter.BottomPanel.Top);
			}
		}

		[Fact]
		public void LeftFullHeightAfterLeftTop()
		{
			TestDisplay left, right, bottom;
			using (Host h = Host.ThreePanels(out left, out right, out bottom))
			{
				h.Layouter.Arrange("LeftTop");
				left.RaiseMode(DispMode.FullWidth);
				Assert.Equal("LeftFullHeight", h.State);
				// After LeftTop, the vertical splitter must again be a direct child of the
				// layouter.
				Assert.Same(h.Layouter, h.Layouter.VerticalSplitter.Parent);
			}
		}

		[Fact]
		public void RemovalWorksAfterAChangeToTheStateInPlace()
		{
			using (Host first = new Host())
			{
				TestDisplay d1 = first.Add("first", DispPlacement.Left);
				using (Host second = new Host())
				{
					// Every layouter hears each state change: the second one, already in
					// Nothing, is told to change to Nothing.
					first.WL.RemoveDisplay(d1);
					TestDisplay d2 = second.Add("second", DispPlacement.Left);
					second.WL.RemoveDisplay(d2);
					// The second layouter, already in Nothing before its add, must still hide its
					// panel and end in Nothing after the removal.
					Assert.False(second.Layouter.LeftPanel.Visible);
					Assert.Equal("Nothing", second.State);
				}
			}
		}

		[Fact]
		public void LayouterMadeAfterADisposedOneArranges()
		{
			using (Host gone = new Host())
			{
				// This host is disposed at the end of the block, before the next layouter is
				// built.
				gone.Add("gone", DispPlacement.Left);
			}
			using (Host h = new Host())
			{
				h.Add("right", DispPlacement.Right);
				// The new layouter still arranges a lone right display as RightFullSize.
				Assert.Equal("RightFullSize", h.State);
			}
		}
	}
}
