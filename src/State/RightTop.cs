using System.Diagnostics;
using System.Windows.Forms;
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout.State {

	/// <summary>
	/// The right panel is displayed on full width, and is horizontal centered
	/// </summary>
	internal class RightTop : DisplayState {

		private static RightTop theInstance = null;

		/// <summary>
		/// The constructor
		/// </summary>
		private RightTop(){
		}

		/// <summary>
		/// The instance of the class
		/// </summary>
		internal static RightTop Instance{
			get{
				if(theInstance == null){
					theInstance = new RightTop();
				}
				return theInstance;
			}
		}

		/// <summary>
		/// A panel should be shown for the first time. The new state should be
		/// raised. The main IPC window must be arranged afterwards.
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		/// <param name="panel">The panel to show</param>
		internal override void ShowPanel(WindowLayouter wh, SubPanel panel) {
			RaiseChangeState(wh,PanelModeChanged(wh,panel));
		}

		/// <summary>
		/// A panel can be hidden because DispMode == NeverVisible. 
		/// The new state should be
		/// raised. The main IPC window must be arranged afterwards.
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		/// <param name="panel">The panel which disappears</param>
		internal override void HidePanel(WindowLayouter wh, SubPanel panel) {
			switch(panel.Placement){
				case DispPlacement.Left:
					RaiseChangeState(wh,RightFullWidth.Instance);
					break;
				case DispPlacement.Right:
					RaiseChangeState(wh,LeftFullWidth.Instance);
					break;
				case DispPlacement.Bottom:
					RaiseChangeState(wh,TopFullHeight.Instance);
					break;
			}
		}

		/// <summary>
		/// The DispMode of the left panel has changed. Depending on the new mode
		/// and the own state this state can change.
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		/// <returns>The (maybe new) state</returns>
		protected override DisplayState PanelModeChangedLeft(WindowLayouter wh){
			switch(wh.LeftPanel.CurrentMode){			
				case DispMode.FullWidth:
					return LeftFullHeight.Instance;
				case DispMode.Extended:
					if(!wh.RightPanel.CanBeCovered){
						return this;
					}else{
						return LeftFullWidth_R.Instance;
					}
				case DispMode.FullSize:
					if(!wh.BottomPanel.CanBeCovered || !wh.RightPanel.CanBeCovered){
						return this;
					}else{
						return LeftFullSize_RB.Instance;
					}
				case DispMode.NeverVisible:
				default:
					return this;
			}
		}

		/// <summary>
		/// The DispMode of the right panel has changed. Depending on the new mode
		/// and the own state this state can change.
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		/// <returns>The (maybe new) state</returns>
		protected override DisplayState PanelModeChangedRight(WindowLayouter wh){
			// When the right panel goes away, the left panel is tried first, then the bottom
			// panel.
			switch(wh.RightPanel.CurrentMode){			
				case DispMode.NeverVisible:
					if(wh.LeftPanel.CurrentMode != DispMode.NeverVisible){
						return All.Instance.PanelModeChanged(wh,wh.LeftPanel); 
					}else if(wh.BottomPanel.CurrentMode != DispMode.NeverVisible){
						return All.Instance.PanelModeChanged(wh,wh.BottomPanel); 
					}else{
						return All.Instance;
					}
				case DispMode.FullWidth:
					return RightFullHeight.Instance;
				case DispMode.Extended:
					return this;
				case DispMode.FullSize:
					if(!wh.BottomPanel.CanBeCovered || !wh.LeftPanel.CanBeCovered){
						return this;
					}else{
						return RightFullSize_LB.Instance;
					}
				default:
					return this;
			}
		}

		/// <summary>
		/// The DispMode of the bottom panel has changed. Depending on the new mode
		/// and the own state this state can change.
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		/// <returns>The (maybe new) state</returns>
		protected override DisplayState PanelModeChangedBottom(WindowLayouter wh){
			switch(wh.BottomPanel.CurrentMode){			
				case DispMode.NeverVisible:
					return this;
				case DispMode.Extended:
					return All.Instance;
				case DispMode.FullHeight:
				case DispMode.FullSize:
					if(!wh.LeftPanel.CanBeCovered || !wh.RightPanel.CanBeCovered){
						return this;
					}else{
						return BottomFullSize_LR.Instance;
					}
				default:
					return this;
			}
		}

		/// <summary>
		/// The panels must be arranged according to this state
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		internal override void ArrangePanel(WindowLayouter wh){
			try{
				wh.SuspendLayout();
				// The helper is emptied first, because this layout docks all panels directly in
				// the window.
				while(wh.FullHeightHelper.Controls.Count > 0){
					wh.Controls.Add(wh.FullHeightHelper.Controls[0]);
				}
				wh.FullHeightHelper.Visible = false;
				wh.LeftPanel.Visible = true;
				wh.RightPanel.Visible = true;
				wh.BottomPanel.Visible = true;
				wh.VerticalSplitter.Visible = true;
				wh.HorizontalSplitter.Visible = true;
				wh.LeftPanel.Dock = DockStyle.Fill;
				// The right panel and horizontal splitter are docked to the top, spanning the full
				// width. The bottom panel docks to the right under them, and the left panel fills
				// the rest.
				wh.RightPanel.Dock = DockStyle.Top;
				wh.HorizontalSplitter.Dock = DockStyle.Top;
				wh.VerticalSplitter.Dock = DockStyle.Right;
				wh.BottomPanel.Dock = DockStyle.Right;
				// The right panel at index 4 is docked first, so it takes the full top width
				// before the right-docked bottom panel and splitter.
				wh.Controls.SetChildIndex(wh.LeftPanel,0);
				wh.Controls.SetChildIndex(wh.VerticalSplitter,1);
				wh.Controls.SetChildIndex(wh.BottomPanel,2);
				wh.Controls.SetChildIndex(wh.HorizontalSplitter,3);
				wh.Controls.SetChildIndex(wh.RightPanel,4);
			}catch(System.Exception e){
				if(TraceSwitches.General.TraceError){
					Trace.Fail("ArrangePanel failed",e.Message);
				}
				throw;
			}
			finally{
				wh.ResumeLayout();
			}
		}
	}
}
