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
		/// LeftFullSize is the placement mode when LeftPanel is covering
		/// the whole window and no RightPanel is displayed.
		/// </summary>
		internal class LeftFullSize : DisplayState
		{
			//class members
			//--------------
			/// <summary>
			/// LeftFullSize is a singleton
			/// </summary>
			private static LeftFullSize theInstance;

			//constructor
			//------------
			//use singleton instead
			internal LeftFullSize()
			{
			}

			//class methods
			//--------------
			/// <summary>
			/// get the singleton instance
			/// </summary>
			internal static LeftFullSize Instance
			{
				get
				{
					if(theInstance == null) theInstance = new LeftFullSize();
					return theInstance;
				}
			}

			//internal methods
			//-----------------
			internal override void ShowPanel(WindowLayouter wh,SubPanel panel)
			{
				// With only the left panel on screen, showing the right goes through
				// TopFullHeight and showing the bottom through LeftFullWidth.
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,TopFullHeight.Instance.PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,LeftFullWidth.Instance.PanelModeChanged(wh,panel));
						break;
				}
			}
			/// <summary>
			/// Only hiding the left panel, the one shown, empties the screen; other placements are
			/// ignored.
			/// </summary>
			internal override void HidePanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Left:
						RaiseChangeState(wh,Nothing.Instance);
						break;
				}
			}

			/// <summary>
			/// Only the left panel is shown and it fills the whole window, so no splitter is
			/// needed.
			/// </summary>
			internal override void ArrangePanel(WindowLayouter wh)
			{
				try
				{
					wh.SuspendLayout();

					// Each Controls.Add takes the control out of FullHeightHelper, so the loop
					// always reads index 0 until the helper is empty.
					while(wh.FullHeightHelper.Controls.Count>0) {
						wh.Controls.Add(wh.FullHeightHelper.Controls[0]);}
					wh.FullHeightHelper.Visible=false;
	
					//Select the panels to show...
					wh.LeftPanel.Visible=true;
					wh.RightPanel.Visible=false;
					wh.BottomPanel.Visible=false;
					wh.VerticalSplitter.Visible=false;
					wh.HorizontalSplitter.Visible=false;
	
					//Do the arangement...
					wh.LeftPanel.Dock				= System.Windows.Forms.DockStyle.Fill;
					wh.Controls.SetChildIndex(wh.LeftPanel,0);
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
		/// LeftFullSize_RB is the state when left panel is covering the
		/// whole window and right and bottom are visible and should be
		/// rearanged
		/// </summary>
		internal class LeftFullSize_RB : LeftFullSize
		{
			//class members
			//--------------
			/// <summary>
			/// LeftFullSize_RB is a singleton
			/// </summary>
			private static LeftFullSize_RB theInstance;

			//constructor
			//------------
			//use singleton instead
			private LeftFullSize_RB()
			{
			}

			//class methods
			//--------------
			/// <summary>
			/// get the singleton instance
			/// </summary>
			internal static LeftFullSize_RB Instance
			{
				get
				{
					if(theInstance == null) theInstance = new LeftFullSize_RB();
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
						RaiseChangeState(wh,PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,TopFullHeight_B.Instance.PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,LeftFullWidth_R.Instance.PanelModeChanged(wh,panel));
						break;
				}
			}
			/// <summary>
			/// The left panel covers the window while the right and bottom panels are kept. Hiding
			/// one of the kept panels drops its letter from the state name.
			/// </summary>
			internal override void HidePanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,LeftFullSize_B.Instance);
						break;
					case BelneVel.PlugIn.DispPlacement.Left:
						// Hiding the covering left panel shows the kept panels with the right
						// panel at full width. A kept panel not in NeverVisible mode, checked right
						// first and then bottom, is re-evaluated through RightFullWidth.
						if(wh.RightPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							RaiseChangeState(wh,RightFullWidth.Instance.PanelModeChanged(wh,wh.RightPanel) ); return; }
						if(wh.BottomPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							RaiseChangeState(wh,RightFullWidth.Instance.PanelModeChanged(wh,wh.BottomPanel) ); return; }
						RaiseChangeState(wh,RightFullWidth.Instance);
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,LeftFullSize_R.Instance);
						break;
				}
			}
			/// <summary>
			/// A left panel back in NeverVisible mode rejoins All. Any kept panel in another mode
			/// is resolved through All, right before bottom.
			/// </summary>
			protected override DisplayState PanelModeChangedLeft(WindowLayouter wh)
			{
				switch(wh.LeftPanel.CurrentMode)
				{
					case BelneVel.PlugIn.DispMode.NeverVisible:
						if(wh.RightPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							return All.Instance.PanelModeChanged(wh,wh.RightPanel); }
						if(wh.BottomPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							return All.Instance.PanelModeChanged(wh,wh.BottomPanel); }
						return All.Instance;
					case BelneVel.PlugIn.DispMode.FullWidth:
						// If the left panel goes to FullWidth, the kept right and bottom panels are
						// arranged by LeftFullHeight.
						return LeftFullHeight.Instance;
					case BelneVel.PlugIn.DispMode.Extended:
						return LeftFullWidth_R.Instance ;
					case BelneVel.PlugIn.DispMode.FullSize:
					default:
						return this;
				}
			}
		}

		//===============================================================================
		/// <summary>
		/// LeftFullSize_R is the state when Left panel is covering the
		/// whole window and Right is visible and should be rearanged
		/// </summary>
		internal class LeftFullSize_R : LeftFullSize
		{
			//class members
			//--------------
			/// <summary>
			/// LeftFullSize_R is a singleton
			/// </summary>
			private static LeftFullSize_R theInstance;

			//constructor
			//------------
			//use singleton instead
			private LeftFullSize_R()
			{
			}

			//class methods
			//--------------
			/// <summary>
			/// get the singleton instance
			/// </summary>
			internal static LeftFullSize_R Instance
			{
				get
				{
					if(theInstance == null) theInstance = new LeftFullSize_R();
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
						RaiseChangeState(wh,PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,TopFullHeight.Instance.PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,LeftFullWidth_R.Instance.PanelModeChanged(wh,panel));
						break;
				}
			}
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
			/// A NeverVisible left panel is resolved together with the kept right panel by
			/// TopFullHeight. Extended and FullSize keep this state.
			/// </summary>
			protected override DisplayState PanelModeChangedLeft(WindowLayouter wh)
			{
				switch(wh.LeftPanel.CurrentMode)
				{
					case BelneVel.PlugIn.DispMode.NeverVisible:
						return TopFullHeight.Instance.PanelModeChanged(wh,wh.RightPanel);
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
		/// LeftFullSize_B is the state when Left panel is covering the
		/// whole window and BOTTOM is visible and should be rearanged
		/// </summary>
		internal class LeftFullSize_B : LeftFullSize
		{
			//class members
			//--------------
			/// <summary>
			/// LeftFullSize_B is a singleton
			/// </summary>
			private static LeftFullSize_B theInstance;

			//constructor
			//------------
			//use singleton instead
			private LeftFullSize_B()
			{
			}

			//class methods
			//--------------
			/// <summary>
			/// get the singleton instance
			/// </summary>
			internal static LeftFullSize_B Instance
			{
				get
				{
					if(theInstance == null) theInstance = new LeftFullSize_B();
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
						RaiseChangeState(wh,PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,TopFullHeight_B.Instance.PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,LeftFullWidth.Instance.PanelModeChanged(wh,panel));
						break;
				}
			}
			/// <summary>
			/// Hiding the covering left panel leaves the bottom panel alone, while hiding the kept
			/// bottom panel leads to plain LeftFullSize.
			/// </summary>
			internal override void HidePanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Left:
						RaiseChangeState(wh,BottomFullSize.Instance);
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,LeftFullSize.Instance);
						break;
				}
			}
			/// <summary>
			/// NeverVisible merges with the kept bottom panel through LeftFullWidth, checked against
			/// the bottom panel's mode. FullWidth leaves the bottom panel in LeftBottomVertical.
			/// </summary>
			protected override DisplayState PanelModeChangedLeft(WindowLayouter wh)
			{
				switch(wh.LeftPanel.CurrentMode)
				{
					case BelneVel.PlugIn.DispMode.NeverVisible:
						return LeftFullWidth.Instance.PanelModeChanged(wh,wh.BottomPanel);
					case BelneVel.PlugIn.DispMode.FullWidth:
						return LeftBottomVertical.Instance;
					case BelneVel.PlugIn.DispMode.Extended:
						return LeftFullWidth.Instance;
					case BelneVel.PlugIn.DispMode.FullSize:
					default:
						return this;
				}
			}
		}
	}
}
