using BelneVel.PlugIn;
using System;

namespace BelneVel.WindowLayout.State {
	/// <summary>
	/// Represents a display state for a WindowLayouter window. It maintains the
	/// behavior required for arranging, and the first panel which is shown
	/// or its size changes.
	/// </summary>
	internal abstract class DisplayState {

		/// <summary>
		/// A panel should be shown for the first time. The new state should be
		/// raised. The main IPC window must be arranged afterwards.
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		/// <param name="panel">The panel to show</param>
		internal abstract void ShowPanel(WindowLayouter wh, SubPanel panel);

		/// <summary>
		/// A panel can be hidden because DispMode == NeverVisible. 
		/// The new state should be
		/// raised. The main IPC window must be arranged afterwards.
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		/// <param name="panel">The panel which disappears</param>
		internal abstract void HidePanel(WindowLayouter wh, SubPanel panel);

		/// <summary>
		/// The panels must be arranged according to this state
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		internal abstract void ArrangePanel(WindowLayouter wh);

		/// <summary>
		/// This event is raised if the state is changed by this
		/// instance. In normal cases it is the WindowLayouter
		/// </summary>
		internal static event ChangeStateHandler ChangeState;

		/// <summary>
		/// The display mode was changed for the given panel. 
		/// The result depends on the current state and the new panel mode.
		/// So the state is changed and the main IPC window must be arranged afterwards.
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		/// <param name="panel">The panel which changed</param>
		internal void ChangedPanelMode(WindowLayouter wh, SubPanel panel){
			try{
				RaiseChangeState(wh,PanelModeChanged(wh,panel));
			}catch(Exception e){
				throw(e);
			}
		}

		/// <summary>
		/// Delegates to the handler for the panel's placement without raising anything. Other
		/// states call it on All.Instance to pick a follow-up state. Placements other than Left,
		/// Right and Bottom keep the current state.
		/// </summary>
		internal DisplayState PanelModeChanged(WindowLayouter wh, SubPanel panel){
			switch(panel.Placement){
				case DispPlacement.Left:
					return PanelModeChangedLeft(wh);
				case DispPlacement.Right:
					return PanelModeChangedRight(wh);
				case DispPlacement.Bottom:
					return PanelModeChangedBottom(wh);
				default:
					return this;
			}
		}

		/// <summary>
		/// The DispMode of the left panel has changed. Depending on the new mode
		/// and the own state this state can change.
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		/// <returns>The (maybe new) state</returns>
		protected virtual DisplayState PanelModeChangedLeft(WindowLayouter wh){
			// By default a mode change keeps the current state. Subclasses override only the
			// placements whose modes affect their layout.
			return this;
		}
		
		/// <summary>
		/// The DispMode of the right panel has changed. Depending on the new mode
		/// and the own state this state can change.
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		/// <returns>The (maybe new) state</returns>
		protected virtual DisplayState PanelModeChangedRight(WindowLayouter wh){
			return this;
		}
		
		/// <summary>
		/// The DispMode of the bottom panel has changed. Depending on the new mode
		/// and the own state this state can change.
		/// </summary>
		/// <param name="wh">The WindowLayouter window</param>
		/// <returns>The (maybe new) state</returns>
		protected virtual DisplayState PanelModeChangedBottom(WindowLayouter wh){
			return this;
		}

		/// <summary>
		/// Raises the ChangeState event
		/// </summary>
		/// <param name="wh">The WindowLayouter</param>
		/// <param name="targetState">The state to change to</param>
		protected virtual void RaiseChangeState(WindowLayouter wh,DisplayState targetState){
			// Nothing is raised when there are no subscribers or the target is already current.
			// Re-raising the same state would cause a needless re-arrange.
			if(ChangeState != null && wh.CurrentState != targetState){
				// Each type is walked up to its ancestor that derives directly from DisplayState.
				// Two states in the same family then compare equal, and switching between them
				// does not re-arrange. The walk assumes every state derives from DisplayState at
				// some depth; otherwise it would reach object and fail.
				Type src = wh.CurrentState.GetType();
				Type trg = targetState.GetType();
				while(src.BaseType != typeof(DisplayState))		
					src = src.BaseType;
				while(trg.BaseType != typeof(DisplayState))		
					trg = trg.BaseType;
				bool arrange = (src != trg);
				ChangeStateEventArgs e = new ChangeStateEventArgs(targetState,arrange);
				// The sender is this instance, which may differ from wh.CurrentState when another
				// state's instance (for example All.Instance) decided the transition.
				ChangeState(this,e);
			}
		}
	}
}
