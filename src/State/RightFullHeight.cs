using System.Diagnostics;
using System.Windows.Forms;
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout.State {

	/// <summary>
	/// The right panel is displayed on full height
	/// </summary>
	internal class RightFullHeight : DisplayState {

		private static RightFullHeight theInstance = null;
		
		/// <summary>
		/// The constructor
		/// </summary>
		private RightFullHeight(){
		}

		/// <summary>
		/// The instance of the class
		/// </summary>
		internal static RightFullHeight Instance{
			get{
				if(theInstance == null){
					theInstance = new RightFullHeight();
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
					RaiseChangeState(wh,RightBottomVertical.Instance);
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
				case DispMode.NeverVisible:
					return this;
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
			// This mirrors LeftFullHeight: when the right panel goes away, the left panel is tried
			// first, then the bottom panel.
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
					return this;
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
				case DispMode.FullHeight:
				case DispMode.FullSize:
					if(!wh.LeftPanel.CanBeCovered || !wh.RightPanel.CanBeCovered){
						return this;
					}else{
						return BottomFullSize_LR.Instance;
					}
				case DispMode.Extended:
					return All.Instance;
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
				wh.LeftPanel.Visible = true;
				wh.RightPanel.Visible = true;
				wh.BottomPanel.Visible = true;
				wh.VerticalSplitter.Visible = true;
				wh.HorizontalSplitter.Visible = true;
				// The helper is emptied back into the window, and the right panel is docked
				// directly. The vertical splitter is laid out before the bottom strip, so the
				// right panel runs the full height.
				while(wh.FullHeightHelper.Controls.Count > 0){
					wh.Controls.Add(wh.FullHeightHelper.Controls[0]);
				}
				wh.FullHeightHelper.Visible = false;
				wh.RightPanel.Dock = DockStyle.Right;
				wh.VerticalSplitter.Dock = DockStyle.Right;
				wh.HorizontalSplitter.Dock = DockStyle.Bottom;
				wh.BottomPanel.Dock = DockStyle.Bottom;
				wh.LeftPanel.Dock = DockStyle.Fill;
				// The right panel has the highest index and is docked first, taking the whole
				// height. The bottom panel then docks under the remaining left area only.
				wh.Controls.SetChildIndex(wh.LeftPanel,0);
				wh.Controls.SetChildIndex(wh.HorizontalSplitter,1);
				wh.Controls.SetChildIndex(wh.BottomPanel,2);
				wh.Controls.SetChildIndex(wh.VerticalSplitter,3);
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
