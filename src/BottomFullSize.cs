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
		/// BottomFullSize is the placement mode when BottomPanel is
		/// covering the whole window
		/// </summary>
		internal class BottomFullSize : DisplayState
		{
			//class members
			//--------------
			/// <summary>
			/// BottomFullSize is a singleton
			/// </summary>
			private static BottomFullSize theInstance;

			//constructor
			//------------
			//use singleton instead
			internal BottomFullSize()
			{
			}

			//class methods
			//--------------
			/// <summary>
			/// get the singleton instance
			/// </summary>
			internal static BottomFullSize Instance
			{
				get
				{
					if(theInstance == null) theInstance = new BottomFullSize();
					return theInstance;
				}
			}

			//internal methods
			//-----------------
			internal override void ShowPanel(WindowLayouter wh,SubPanel panel)
			{
				// In this state the bottom panel alone fills the window. Showing the left goes
				// through LeftFullWidth and showing the right through RightFullWidth, from that
				// panel's mode.
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Left:
						RaiseChangeState(wh,LeftFullWidth.Instance.PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,RightFullWidth.Instance.PanelModeChanged(wh,panel));
						break;
				}
			}
			/// <summary>
			/// In the plain bottom full-size state, only hiding the bottom panel leads to Nothing.
			/// </summary>
			internal override void HidePanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,Nothing.Instance);
						break;
				}
			}

			/// <summary>
			/// The bottom panel is docked Fill as the only visible control, with both splitters
			/// hidden.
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
					wh.RightPanel.Visible=false;
					wh.BottomPanel.Visible=true;
					wh.VerticalSplitter.Visible=false;
					wh.HorizontalSplitter.Visible=false;
	
					//Do the arangement...
					wh.BottomPanel.Dock				= System.Windows.Forms.DockStyle.Fill;
					wh.Controls.SetChildIndex(wh.BottomPanel,0);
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
		/// BottomFullSize_LR is the state when Bottom panel is covering the
		/// whole window and left and RIGHT are visible and should be
		/// rearanged
		/// </summary>
		internal class BottomFullSize_LR : BottomFullSize
		{
			//class members
			//--------------
			/// <summary>
			/// BottomFullSize_LR is a singleton
			/// </summary>
			private static BottomFullSize_LR theInstance;

			//constructor
			//------------
			//use singleton instead
			private BottomFullSize_LR()
			{
			}

			//class methods
			//--------------
			/// <summary>
			/// get the singleton instance
			/// </summary>
			internal static BottomFullSize_LR Instance
			{
				get
				{
					if(theInstance == null) theInstance = new BottomFullSize_LR();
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
						RaiseChangeState(wh,LeftFullWidth_R.Instance.PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,RightFullWidth_L.Instance.PanelModeChanged(wh,panel));
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,PanelModeChanged(wh,panel));
						break;
				}
			}
			/// <summary>
			/// The bottom panel covers the window with the left and right panels kept. Hiding the
			/// left keeps the right (_R), and hiding the right keeps the left (_L).
			/// </summary>
			internal override void HidePanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,BottomFullSize_L.Instance);
						break;
					case BelneVel.PlugIn.DispPlacement.Left:
						RaiseChangeState(wh,BottomFullSize_R.Instance);
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						// Hiding the bottom panel falls back to TopFullHeight. A panel not in
						// NeverVisible mode, checked left first and then right, is resolved
						// through TopFullHeight's PanelModeChanged.
						if(wh.LeftPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							RaiseChangeState(wh,TopFullHeight.Instance.PanelModeChanged(wh,wh.LeftPanel) ); return; }
						if(wh.RightPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							RaiseChangeState(wh,TopFullHeight.Instance.PanelModeChanged(wh,wh.RightPanel) ); return; }
						RaiseChangeState(wh,TopFullHeight.Instance);
						break;
				}
			}
			/// <summary>
			/// A bottom panel in NeverVisible mode rejoins All after any kept panel in another mode
			/// is resolved, left first. FullWidth and Extended also return to All.
			/// </summary>
			protected override DisplayState PanelModeChangedBottom(WindowLayouter wh)
			{
				switch(wh.BottomPanel.CurrentMode)
				{
					case BelneVel.PlugIn.DispMode.NeverVisible:
						if(wh.LeftPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							return All.Instance.PanelModeChanged(wh,wh.LeftPanel); }
						if(wh.RightPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							return All.Instance.PanelModeChanged(wh,wh.RightPanel); }
						return All.Instance;
					case BelneVel.PlugIn.DispMode.FullWidth:
					case BelneVel.PlugIn.DispMode.Extended:
						return All.Instance ;
					case BelneVel.PlugIn.DispMode.FullSize:
					default:
						return this;
				}
			}
		}

	}
}
