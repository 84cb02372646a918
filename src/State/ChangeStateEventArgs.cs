using System;

namespace BelneVel.WindowLayout.State {

	/// <summary>
	/// The EventArgs class for the ChangeState event
	/// </summary>
	internal class ChangeStateEventArgs {

		/// <summary>
		/// A DisplayState object, which is the current state
		/// </summary>
		internal DisplayState State;

		/// <summary>
		/// Whether the panels should be arranged again or not
		/// </summary>
		internal bool Arrange;

		/// <summary>
		/// The constructor, initializes a new instance
		/// </summary>
		/// <param name="state">The current state</param>
		/// <param name="arrange">Whether the panels should be Arranged</param>
		internal ChangeStateEventArgs(DisplayState state,bool arrange){
			// Arrange is computed by the raiser. It is true only when the old and new states
			// derive from different direct subclasses of DisplayState.
			State = state;
			Arrange = arrange;
		}
	}
}
