using System.Diagnostics;
using System.Windows.Forms;
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout.State {

	/// <summary>
	/// Shows the left, right and bottom panels. No full width or full height
	/// panels are used
	/// </summary>
	internal class All : DisplayState {

		private static All theInstance = null;

		/// <summary>
		/// The constructor
		/// </summary>
		private All(){
		}

		/// <summary>
		/// The instance of the class
		/// </summary>
		internal static All Instance{
			get{
				if(theInstance == null){
					theInstance = new All();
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
			// Showing a panel is treated like a mode change of that panel, so the new state
			// follows from its current mode.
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
					// When one panel disappears, the remaining two fill the space. Hiding the left
					// panel gives the right panel full width, and hiding the bottom panel leaves
					// the top pair on full height.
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
			// Extended and FullSize may only take over the right panel if it can be covered.
			// FullSize also needs the bottom panel coverable to reach LeftFullSize_RB; otherwise
			// it falls back to covering just the right panel.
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
					if(wh.RightPanel.CanBeCovered && wh.BottomPanel.CanBeCovered){
						return LeftFullSize_RB.Instance;
					}else if (wh.RightPanel.CanBeCovered && !wh.BottomPanel.CanBeCovered){
						return LeftFullWidth_R.Instance;
					}else{
						return this;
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
					if(wh.LeftPanel.CanBeCovered && wh.BottomPanel.CanBeCovered){
						return RightFullSize_LB.Instance;
					}else if(wh.LeftPanel.CanBeCovered && !wh.BottomPanel.CanBeCovered){
						return RightFullWidth_L.Instance;
					}else{
						return this;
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
				case DispMode.Extended:
					return this;
				case DispMode.FullHeight:
				case DispMode.FullSize:
					// The bottom panel may grow only if both side panels can be covered. Otherwise
					// the layout stays as it is.
					if(wh.RightPanel.CanBeCovered && wh.LeftPanel.CanBeCovered){
						return BottomFullSize_LR.Instance;
					}else{
						return this;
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
				// Controls a previous state moved into FullHeightHelper are returned to the window
				// first. Docking and SetChildIndex below need them as direct children of wh.
				while(wh.FullHeightHelper.Controls.Count > 0){
					wh.Controls.Add(wh.FullHeightHelper.Controls[0]);
				}
				wh.FullHeightHelper.Visible = false;
				wh.LeftPanel.Visible = true;
				wh.RightPanel.Visible = true;
				wh.BottomPanel.Visible = true;
				wh.VerticalSplitter.Visible = true;
				wh.HorizontalSplitter.Visible = true;

				// WinForms docks children from the highest z-index down. Bottom, splitter, right
				// and splitter are placed first, and the Fill panel at index 0 takes what is left.
				// Changing these indices changes the layout.
				wh.LeftPanel.Dock = DockStyle.Fill;
				wh.VerticalSplitter.Dock = DockStyle.Right;
				wh.RightPanel.Dock = DockStyle.Right;
				wh.HorizontalSplitter.Dock = DockStyle.Bottom;
				wh.BottomPanel.Dock = DockStyle.Bottom;
				wh.Controls.SetChildIndex(wh.LeftPanel,0);
				wh.Controls.SetChildIndex(wh.VerticalSplitter,1);
				wh.Controls.SetChildIndex(wh.RightPanel,2);
				wh.Controls.SetChildIndex(wh.HorizontalSplitter,3);
				wh.Controls.SetChildIndex(wh.BottomPanel,4);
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
