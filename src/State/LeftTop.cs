using System.Diagnostics;
using System.Windows.Forms;
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout.State {

	/// <summary>
	/// The left panel is displayed on full width, and is horizontal centered
	/// </summary>
	internal class LeftTop : DisplayState {

		private static LeftTop theInstance = null;
		
		/// <summary>
		/// The constructor
		/// </summary>
		private LeftTop(){
		}

		/// <summary>
		/// The instance of the class
		/// </summary>
		internal static LeftTop Instance{
			get{
				if(theInstance == null){
					theInstance = new LeftTop();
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
			// Only the right and bottom panels are tried as the follow-up when the left panel goes
			// away, in that order.
			switch(wh.LeftPanel.CurrentMode){			
				case DispMode.NeverVisible:
					if(wh.RightPanel.CurrentMode != DispMode.NeverVisible){
						return All.Instance.PanelModeChanged(wh,wh.RightPanel); 
					}else if(wh.BottomPanel.CurrentMode != DispMode.NeverVisible){
						return All.Instance.PanelModeChanged(wh,wh.BottomPanel); 
					}else{
						return All.Instance;
					}
				case DispMode.FullWidth:
					return LeftFullHeight.Instance;
				case DispMode.Extended:
					return this;
				case DispMode.FullSize:
					if(!wh.BottomPanel.CanBeCovered || !wh.RightPanel.CanBeCovered){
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
				case DispMode.Extended:
					return All.Instance;
				case DispMode.FullHeight:
				case DispMode.FullSize:
					if(!wh.RightPanel.CanBeCovered || !wh.LeftPanel.CanBeCovered){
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
				wh.FullHeightHelper.Visible = true;
				// The bottom panel, vertical splitter and right panel share the helper. The helper
				// docks to the bottom across the full width under the left panel, with the right
				// panel on its right edge and the bottom panel filling the rest.
				wh.FullHeightHelper.Controls.AddRange(new Control[] {wh.BottomPanel,wh.VerticalSplitter,wh.RightPanel});
				wh.LeftPanel.Visible = true;
				wh.RightPanel.Visible = true;
				wh.BottomPanel.Visible = true;
				wh.VerticalSplitter.Visible = true;
				wh.HorizontalSplitter.Visible = true;

				wh.BottomPanel.Dock = DockStyle.Fill;
				wh.VerticalSplitter.Dock = DockStyle.Right;
				wh.RightPanel.Dock = DockStyle.Right;
				wh.LeftPanel.Dock = DockStyle.Fill;
				wh.HorizontalSplitter.Dock = DockStyle.Bottom;
				wh.FullHeightHelper.Dock = DockStyle.Bottom;
				// The helper is docked first, then the splitter above it, and the left panel fills
				// the top.
				wh.Controls.SetChildIndex(wh.LeftPanel,0);
				wh.Controls.SetChildIndex(wh.HorizontalSplitter,1);
				wh.Controls.SetChildIndex(wh.FullHeightHelper,2);
				// This ResumeLayout runs inside try, and the finally block calls ResumeLayout
				// again. That second call therefore balances no SuspendLayout of its own.
				wh.ResumeLayout(true);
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
