using BelneVel.PlugIn;
using System.Diagnostics;
using System.Windows.Forms;

namespace BelneVel.WindowLayout.State {

	/// <summary>
	/// All panels are hidden. There is only the FullHeightHelper.
	/// </summary>
	internal class Nothing : DisplayState {

		/// <summary>
		/// Created lazily on first access. The check-then-create in Instance is not locked, so it
		/// relies on being used from the UI thread.
		/// </summary>
		private static Nothing theInstance = null;

		/// <summary>
		/// The constructor
		/// </summary>
		private Nothing(){
		}

		/// <summary>
		/// The instance of the class
		/// </summary>
		internal static Nothing Instance{
			get{
				if(theInstance == null){
					theInstance = new Nothing();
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
			// With no panel shown, the first panel to appear takes the whole area in its FullSize
			// state, whatever its mode.
			switch(panel.Placement){
				case DispPlacement.Left:
					RaiseChangeState(wh,LeftFullSize.Instance);
					break;
				case DispPlacement.Right:
					RaiseChangeState(wh,RightFullSize.Instance);
					break;
				case DispPlacement.Bottom:
					RaiseChangeState(wh,BottomFullSize.Instance);
					break;
			}
		}

		/// <summary>
		/// A panel can be hidden because DispMode == NeverVisible. 
		/// The new state should be
		/// raised. The main IPC window must be arranged afterwards.
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		/// <param name="panel">The panel which disappears</param>
		internal override void HidePanel(WindowLayouter wh, SubPanel panel) {
		}

		/// <summary>
		/// The panels must be arranged according to this state
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		internal override void ArrangePanel(WindowLayouter wh) {
			// Every panel, splitter and the FullHeightHelper is hidden. Controls already moved
			// into the helper are left inside it; later states that empty the helper move them
			// back.
			try{
				wh.SuspendLayout();
				wh.FullHeightHelper.Visible = false;
				wh.LeftPanel.Visible = false;
				wh.RightPanel.Visible = false;
				wh.BottomPanel.Visible = false;
				wh.HorizontalSplitter.Visible = false;
				wh.VerticalSplitter.Visible = false;
			}catch(System.Exception e){
				if(TraceSwitches.General.TraceError){
					Trace.Fail("ArrangePanel failed",e.Message);
				}
				// The failure is traced when error tracing is on, then rethrown so the caller sees
				// it. The finally block still resumes layout.
				throw;
			}
			finally{
				wh.ResumeLayout();
			}
		}
	}
}
