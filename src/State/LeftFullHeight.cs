using System.Diagnostics;
using System.Windows.Forms;
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout.State {

	/// <summary>
	/// The left panel is displayed on full height
	/// </summary>
	internal class LeftFullHeight : DisplayState {

		private static LeftFullHeight theInstance = null;
		
		/// <summary>
		/// The constructor
		/// </summary>
		private LeftFullHeight(){
		}

		/// <summary>
		/// The instance of the class
		/// </summary>
		internal static LeftFullHeight Instance{
			get{
				if(theInstance == null){
					theInstance = new LeftFullHeight();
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
					RaiseChangeState(wh,LeftBottomVertical.Instance);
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
				case DispMode.NeverVisible:
					// When the left panel goes away, All decides the next state from whichever of
					// the right or bottom panels is in another mode, in that order. With both in
					// NeverVisible mode the result is All itself.
					if(wh.RightPanel.CurrentMode != DispMode.NeverVisible){
						return All.Instance.PanelModeChanged(wh,wh.RightPanel); 
					}else if(wh.BottomPanel.CurrentMode != DispMode.NeverVisible){
						return All.Instance.PanelModeChanged(wh,wh.BottomPanel); 
					}else{
						return All.Instance;
					}
				case DispMode.FullWidth:
					return this;
				case DispMode.Extended:
					if(!wh.RightPanel.CanBeCovered){
						return this;
					}else{
						return LeftFullWidth_R.Instance;
					}
				case DispMode.FullSize:
					if(!wh.RightPanel.CanBeCovered || !wh.BottomPanel.CanBeCovered){
						return this;
					}else{
						return LeftFullSize_RB.Instance;
					}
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
			switch(wh.RightPanel.CurrentMode){			
				case DispMode.NeverVisible:
					return this;
				case DispMode.FullWidth:
					return RightFullHeight.Instance;
				case DispMode.Extended:
					if(!wh.LeftPanel.CanBeCovered){
						return this;
					}else{
						return RightFullWidth_L.Instance;
					}
				case DispMode.FullSize:
					if(!wh.LeftPanel.CanBeCovered || !wh.BottomPanel.CanBeCovered){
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
				// In this state, an Extended bottom panel no longer fits beside the full-height
				// left panel, so the layout returns to All.
				case DispMode.Extended:
					return All.Instance;
				case DispMode.FullHeight:
				case DispMode.FullSize:
					if(!wh.LeftPanel.CanBeCovered || !wh.RightPanel.CanBeCovered){
						return this;
					}else{
						return BottomFullSize_LR.Instance;
					}
				case DispMode.NeverVisible:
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
				// The helper is emptied first so that AddRange below starts from a known set of
				// children.
				while(wh.FullHeightHelper.Controls.Count > 0){
					wh.Controls.Add(wh.FullHeightHelper.Controls[0]);
				}
				wh.LeftPanel.Visible = true;
				wh.RightPanel.Visible = true;
				wh.BottomPanel.Visible = true;
				wh.VerticalSplitter.Visible = true;
				wh.HorizontalSplitter.Visible = true;
				wh.FullHeightHelper.Visible = true;
				// The right panel, splitter and bottom panel move into the helper. The helper,
				// docked right, then spans the full height beside the left panel, and inside it
				// the bottom panel sits under the right one, which fills the rest.
				wh.FullHeightHelper.Controls.AddRange( new Control[] {wh.RightPanel,wh.HorizontalSplitter,wh.BottomPanel});
		
				wh.RightPanel.Dock = DockStyle.Fill;
				wh.HorizontalSplitter.Dock = DockStyle.Bottom;
				wh.BottomPanel.Dock = DockStyle.Bottom;
				wh.FullHeightHelper.Dock = DockStyle.Right;
				wh.VerticalSplitter.Dock = DockStyle.Right;
				wh.LeftPanel.Dock = DockStyle.Fill;
				// Only the three direct children are ordered here. The helper is docked before the
				// splitter and the Fill left panel takes the rest.
				wh.Controls.SetChildIndex(wh.LeftPanel,0);
				wh.Controls.SetChildIndex(wh.VerticalSplitter,1);
				wh.Controls.SetChildIndex(wh.FullHeightHelper,2);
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
