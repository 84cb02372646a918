using System;
using System.Diagnostics;

using BelneVel.WindowLayout.State;
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout
{
	namespace State
	{
		//===============================================================================
		/// <summary>
		/// RightFullSize is the placement mode when RightPanel is covering
		/// the whole window and no LeftPanel is displayed.
		/// </summary>
		internal class RightFullSize : DisplayState
		{
			//class members
			//--------------
			/// <summary>
			/// RightFullSize is a singleton
			/// </summary>
			private static RightFullSize theInstance;

			//constructor
			//------------
			//use singleton instead
			internal RightFullSize()
			{
			}

			//class methods
			//--------------
			/// <summary>
			/// get the singleton instance
			/// </summary>
			internal static RightFullSize Instance
			{
				get
				{
					if(theInstance == null) theInstance = new RightFullSize();
					return theInstance;
				}
			}

			//internal methods
			//-----------------
			internal override void ShowPanel(WindowLayouter wh,SubPanel panel)
			{
				// Only the right panel is on screen, so showing the left goes through
				// TopFullHeight and showing the bottom through RightFullWidth. Each of those
				// decides the state from the panel's mode.
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Left:
						RaiseChangeState(wh,TopFullHeight.Instance.PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,RightFullWidth.Instance.PanelModeChanged(wh,panel));
						break;
				}
			}
			/// <summary>
			/// Only hiding the right panel, the one shown, changes state here, to Nothing; other
			/// placements are ignored.
			/// </summary>
			internal override void HidePanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,Nothing.Instance);
						break;
				}
			}

			/// <summary>
			/// The right panel is the only visible control here. Both splitters and the other
			/// panels are hidden, so it alone fills the window.
			/// </summary>
			internal override void ArrangePanel(WindowLayouter wh)
			{
				try
				{
					wh.SuspendLayout();

					while(wh.FullHeightHelper.Controls.Count>0) {
						wh.Controls.Add(wh.FullHeightHelper.Controls[0]);}
					wh.FullHeightHelper.Visible=false;
	
					//Select the panels to show...
					wh.LeftPanel.Visible=false;
					wh.RightPanel.Visible=true;
					wh.BottomPanel.Visible=false;
					wh.VerticalSplitter.Visible=false;
					wh.HorizontalSplitter.Visible=false;
	
					//Do the arangement...
					wh.RightPanel.Dock				= System.Windows.Forms.DockStyle.Fill;
					wh.Controls.SetChildIndex(wh.RightPanel,0);
				}
				catch(System.Exception exc)
				{
					if(TraceSwitches.General.TraceError) System.Diagnostics.Trace.Fail("ArrangePanel failed",exc.Message);
					throw;
				}
				finally
				{
					wh.ResumeLayout();
				}
			}
	}

		//===============================================================================
		/// <summary>
		/// RightFullSize_LB is the state when right panel is covering the
		/// whole window and left and bottom are visible and should be
		/// rearanged
		/// </summary>
		internal class RightFullSize_LB : RightFullSize
		{
			//class members
			//--------------
			/// <summary>
			/// RightFullSize_LB is a singleton
			/// </summary>
			private static RightFullSize_LB theInstance;

			//constructor
			//------------
			//use singleton instead
			private RightFullSize_LB()
			{
			}

			//class methods
			//--------------
			/// <summary>
			/// get the singleton instance
			/// </summary>
			internal static RightFullSize_LB Instance
			{
				get
				{
					if(theInstance == null) theInstance = new RightFullSize_LB();
					return theInstance;
				}
			}

			//internal methods
			//-----------------
			internal override void ShowPanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Left:
						RaiseChangeState(wh,TopFullHeight_B.Instance.PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,RightFullWidth_L.Instance.PanelModeChanged(wh,panel));
						break;
				}
			}
			/// <summary>
			/// The _LB suffix means the left and bottom panels are still open behind the covering
			/// right panel. Hiding one of them drops to the state that keeps only the other.
			/// </summary>
			internal override void HidePanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Left:
						RaiseChangeState(wh,RightFullSize_B.Instance);
						break;
					case BelneVel.PlugIn.DispPlacement.Right:
						// Here the left panel is checked before the bottom panel, unlike the
						// right case of RightBottomVertical_L. The first panel that is not
						// in NeverVisible mode decides the result.
						if(wh.LeftPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							RaiseChangeState(wh,LeftFullWidth.Instance.PanelModeChanged(wh,wh.LeftPanel) ); return; }
						if(wh.BottomPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							RaiseChangeState(wh,LeftFullWidth.Instance.PanelModeChanged(wh,wh.BottomPanel) ); return; }
						RaiseChangeState(wh,LeftFullWidth.Instance);
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,RightFullSize_L.Instance);
						break;
				}
			}
			/// <summary>
			/// When the right panel returns to NeverVisible, any left or bottom panel in another mode
			/// is re-evaluated through All, with left first. A right panel that goes to FullWidth
			/// leaves the state RightFullHeight.
			/// </summary>
			protected override DisplayState PanelModeChangedRight(WindowLayouter wh)
			{
				switch(wh.RightPanel.CurrentMode)
				{
					case BelneVel.PlugIn.DispMode.NeverVisible:
						if(wh.LeftPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							return All.Instance.PanelModeChanged(wh,wh.LeftPanel); }
						if(wh.BottomPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							return All.Instance.PanelModeChanged(wh,wh.BottomPanel); }
						return All.Instance;
					case BelneVel.PlugIn.DispMode.FullWidth:
						return RightFullHeight.Instance;
					case BelneVel.PlugIn.DispMode.Extended:
						return RightFullWidth_L.Instance ;
					case BelneVel.PlugIn.DispMode.FullSize:
					default:
						return this;
				}
			}
		}

		//===============================================================================
		/// <summary>
		/// RightFullSize_L is the state when right panel is covering the
		/// whole window and left is visible and should be rearanged
		/// </summary>
		internal class RightFullSize_L : RightFullSize
		{
			//class members
			//--------------
			/// <summary>
			/// RightFullSize_L is a singleton
			/// </summary>
			private static RightFullSize_L theInstance;

			//constructor
			//------------
			//use singleton instead
			private RightFullSize_L()
			{
			}

			//class methods
			//--------------
			/// <summary>
			/// get the singleton instance
			/// </summary>
			internal static RightFullSize_L Instance
			{
				get
				{
					if(theInstance == null) theInstance = new RightFullSize_L();
					return theInstance;
				}
			}

			//internal methods
			//-----------------
			internal override void ShowPanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Left:
						RaiseChangeState(wh,TopFullHeight.Instance.PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,RightFullWidth_L.Instance.PanelModeChanged(wh,panel));
						break;
				}
			}
			/// <summary>
			/// The right panel covers the window with only the left panel kept behind it. Hiding
			/// the left panel drops the _L suffix, and hiding the covering right panel leads to
			/// LeftFullSize.
			/// </summary>
			internal override void HidePanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Left:
						RaiseChangeState(wh,RightFullSize.Instance);
						break;
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,LeftFullSize.Instance);
						break;
				}
			}
			/// <summary>
			/// A NeverVisible right panel next to the kept left panel is resolved by TopFullHeight
			/// according to the left panel's mode.
			/// </summary>
			protected override DisplayState PanelModeChangedRight(WindowLayouter wh)
			{
				switch(wh.RightPanel.CurrentMode)
				{
					case BelneVel.PlugIn.DispMode.NeverVisible:
						return TopFullHeight.Instance.PanelModeChanged(wh,wh.LeftPanel);
					case BelneVel.PlugIn.DispMode.FullWidth:
						return TopFullHeight.Instance;
					case BelneVel.PlugIn.DispMode.Extended:
						return this;
					case BelneVel.PlugIn.DispMode.FullSize:
					default:
						return this;
				}
			}
		}

		//===============================================================================
		/// <summary>
		/// RightFullSize_B is the state when right panel is covering the
		/// whole window and bottom is visible and should be rearanged
		/// </summary>
		internal class RightFullSize_B : RightFullSize
		{
			//class members
			//--------------
			/// <summary>
			/// RightFullSize_B is a singleton
			/// </summary>
			private static RightFullSize_B theInstance;

			//constructor
			//------------
			//use singleton instead
			private RightFullSize_B()
			{
			}

			//class methods
			//--------------
			/// <summary>
			/// get the singleton instance
			/// </summary>
			internal static RightFullSize_B Instance
			{
				get
				{
					if(theInstance == null) theInstance = new RightFullSize_B();
					return theInstance;
				}
			}

			//internal methods
			//-----------------
			internal override void ShowPanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Left:
						RaiseChangeState(wh,TopFullHeight_B.Instance.PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,RightFullWidth.Instance.PanelModeChanged(wh,panel));
						break;
				}
			}
			internal override void HidePanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,BottomFullSize.Instance);
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,RightFullSize.Instance);
						break;
				}
			}
			/// <summary>
			/// A right panel returning to NeverVisible beside the kept bottom panel is resolved by
			/// RightFullWidth from the bottom panel's mode. FullWidth leaves the bottom panel alone
			/// in RightBottomVertical.
			/// </summary>
			protected override DisplayState PanelModeChangedRight(WindowLayouter wh)
			{
				switch(wh.RightPanel.CurrentMode)
				{
					case BelneVel.PlugIn.DispMode.NeverVisible:
						return RightFullWidth.Instance.PanelModeChanged(wh,wh.BottomPanel);
					case BelneVel.PlugIn.DispMode.FullWidth:
						return RightBottomVertical.Instance;
					case BelneVel.PlugIn.DispMode.Extended:
						return RightFullWidth.Instance;
					case BelneVel.PlugIn.DispMode.FullSize:
					default:
						return this;
				}
			}
		}
	}
}
