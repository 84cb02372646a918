/*
 * Hosts a stack of plug-in display controls for one placement of a WindowLayouter and treats the
 * child at index 0 of Controls as the shown, current display. ShowControl calls BringToFront,
 * which moves a control to that index. Handlers attached in OnControlAdded receive the plug-ins'
 * mode, style, close, focus, size and visibility events. They update CurrentMode and CurrentStyle,
 * which raise the panel's own ChangeMode, ChangeStyle and HidePanel events, and they call into the
 * WindowLayouter found through Parent. The showDisplayActive and closeDisplayActive flags are set
 * while ShowDisplay or OnCloseRequest runs, so the other handlers return early instead of choosing
 * a display themselves.
 */
using BelneVel.PlugIn;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

namespace BelneVel.WindowLayout
{
	/// <summary>
	/// The SubPanel encapsulates a panel for plugin display, provides selection for displays and displays the menu bar of a display.
	/// </summary>
	internal class SubPanel : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Background for displays that are not the layouter's current display. ActivateDisplay
		/// swaps it with ACTIVE_COLOR when the current display changes, and ShowDisplay applies it
		/// to displays shown without selection.
		/// </summary>
		private static Color INACTIVE_COLOR = SystemColors.Control;
		private static Color ACTIVE_COLOR = Color.Aqua;


		
		/// <summary>
		/// Backing delegates for the four internal events below. Each raiser checks for null first,
		/// so a panel with no subscribers raises nothing.
		/// </summary>
		private BelneVel.PlugIn.ChangeDisplayModeEventHandler changeMode;
		private BelneVel.PlugIn.ChangeDisplayStyleEventHandler changeStyle;
		private System.EventHandler showPanel;
		private System.EventHandler hidePanel;
		private BelneVel.PlugIn.DispPlacement placement;
		/// <summary>
		/// Starts as Unknown, meaning nothing is shown here; setting it back to Unknown is what
		/// hides the panel.
		/// </summary>
		private BelneVel.PlugIn.DispMode mode = DispMode.Unknown;
		private BelneVel.PlugIn.DisplayStyleFlags displayStyle = DisplayStyleFlags.None;
		/// <summary>
		/// closeDisplayActive is true only while OnCloseRequest runs, and showDisplayActive only
		/// while ShowDisplay runs; both are cleared in finally blocks. The focus, visibility and
		/// removal handlers test them and return early rather than pick another display while one
		/// is already being chosen.
		/// </summary>
		private bool closeDisplayActive = false;
		private bool showDisplayActive = false;
		/// <summary>
		/// Overwritten by every read of the WindowLayouter property, so it always reflects the
		/// current Parent.
		/// </summary>
		private WindowLayouter windowLayouter;


		internal event BelneVel.PlugIn.ChangeDisplayModeEventHandler ChangeMode
		{
			add { changeMode += value; }
			remove { changeMode -= value; }
		}
		internal event BelneVel.PlugIn.ChangeDisplayStyleEventHandler ChangeStyle
		{
			add { changeStyle += value; }
			remove { changeStyle -= value; }
		}
		internal event EventHandler ShowPanel
		{
			add { showPanel += value; }
			remove { showPanel -= value; }
		}
		internal event EventHandler HidePanel
		{
			add { hidePanel += value; }
			remove { hidePanel -= value; }
		}


		#region "Behaviour"
		/// <summary>
		/// The placement is fixed for the panel's life. It is compared with the layouter's
		/// CurrentPanelPlacement to decide whether this is the active panel.
		/// </summary>
		internal SubPanel(BelneVel.PlugIn.DispPlacement placement)
		{
			this.placement = placement;
		}

		internal DispPlacement Placement
		{
			get { return this.placement; }
		}

		internal bool IsActivePanel
		{
			// Requires the panel to sit inside a WindowLayouter; without a parent the property
			// returns null and this throws.
			get { return (this.placement == ((IWindowLayouter) this.WindowLayouter).CurrentPanelPlacement); }
		}

		internal BelneVel.PlugIn.DispMode CurrentMode
		{
			get { return this.mode; }
			set
			{
				// Setting an unchanged value raises nothing. Unknown first clears the style, which
				// may raise ChangeStyle, and then raises HidePanel; any other mode raises
				// ChangeMode with the new mode instead.
				if (this.mode != value)
				{
					this.mode = value;
					if (this.mode == DispMode.Unknown)
					{
						this.CurrentStyle = DisplayStyleFlags.None;
						// Hide Panel
						if (hidePanel != null)
							this.hidePanel(this, EventArgs.Empty);
					}
					else
					{
						// Change display mode
						if (this.changeMode != null)
							this.changeMode(this, new ChangeDisplayModeEventArgs(this.mode));
					}
				}
			}
		}
		internal BelneVel.PlugIn.DisplayStyleFlags CurrentStyle
		{
			get { return this.displayStyle; }
			set
			{
				// ChangeStyle is raised only on a real change, so setting None twice fires once.
				if (this.displayStyle != value)
				{
					this.displayStyle = value;
					// Change style
					if (this.changeStyle != null)
						this.changeStyle(this, new ChangeDisplayStyleEventArgs(this.displayStyle));
				}
			}
		}
		/// <summary>
		/// Indicates if a panel could at all be covered by anoth panel, dependeding on it's display style. (Full display style panels are covering all others).
		/// </summary>
		internal bool CanBeCovered
		{
			get
			{
				// Full and IgnoreCommandBar both count as covering; every other style, None
				// included, returns true.
				return this.CurrentStyle != DisplayStyleFlags.Full && this.CurrentStyle != DisplayStyleFlags.IgnoreCommandBar;
			}
		}
		internal IPlugInDisplay CurrentDisplay
		{
			get
			{
				// Index 0 is the current display because ShowControl brings the shown control to
				// the front. A child that is not an IPlugInDisplay yields null here.
				if (this.Controls.Count > 0)
					return this.Controls[0] as IPlugInDisplay;
				else
					return null;
			}
		}
		internal bool HasVisibleDisplay
		{
			get
			{
				// True if any child is visible, not only the current display.
				foreach (Control ctrl in this.Controls)
				{
					if (ctrl.Visible)
						return true;
				}
				return false;
			}
		}
		internal bool HasDisplay(IPlugInDisplay display)
		{
			foreach (Control ctrl in this.Controls)
			{
				IPlugInDisplay pid = ctrl as IPlugInDisplay;
				// Compares identity, not equality. Children that are not displays become null and
				// match only a null argument.
				if (object.ReferenceEquals(display, pid))
					return true;
			}
			return false;
		}
		#endregion


		#region "Events"
		protected override void OnControlAdded(ControlEventArgs ea)
		{
			try
			{
				base.OnControlAdded (ea);
				// IPlugInDisplay
				IPlugInDisplay pid = ea.Control as IPlugInDisplay;
				// attach 
				this.AttatchPlugIn(pid);
				// size
				ea.Control.Dock = DockStyle.Fill;
				// BackColor
				ea.Control.BackColor = INACTIVE_COLOR;
				// Set mode
				if ((pid.DisplayMode == BelneVel.PlugIn.DispMode.Unknown) && (this.CurrentMode != BelneVel.PlugIn.DispMode.Unknown))
				{
					// Acts only when the new control is the sole child. A display that arrives
					// with mode Unknown then drops the panel's mode to Unknown, which clears the
					// style and raises HidePanel. With other children present, the panel keeps its
					// mode.
					if (this.Controls.Count == 1)
					{
						this.CurrentMode = BelneVel.PlugIn.DispMode.Unknown;
					}
				}
			}
			catch (System.Exception ex)
			{
				// Like most handlers here, failures are only reported through Trace.Fail when
				// error tracing is on, and are then swallowed.
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel OnControlAdded Failed", ex.Message);
			}
		}

		protected override void OnControlRemoved(ControlEventArgs ea)
		{
			try
			{
				base.OnControlRemoved (ea);
				ea.Control.Enabled = false;
				ea.Control.Visible = false;
				// IPlugInDisplay
				this.DetatchPlugIn((IPlugInDisplay) ea.Control);
				// no change if showing
				if (this.showDisplayActive || this.closeDisplayActive || this.WindowLayouter.ChangeStateActive)
					return;
				// reset header style, if this was the header
				if (((IPlugInDisplay) ea.Control).DisplayStyle != DisplayStyleFlags.None && ((IPlugInDisplay) ea.Control).DisplayStyle == this.CurrentStyle)
					this.CurrentStyle = DisplayStyleFlags.None;
				// now select another display after closing
				if (this.CurrentDisplay != null && this.CurrentDisplay.DisplayMode != BelneVel.PlugIn.DispMode.Unknown)
				{
					this.ShowDisplay(this.CurrentDisplay, this.IsActivePanel);
				}
				else
				{
					this.SelectNextVisibleDisplay(this.IsActivePanel);
				}
			}
			catch (System.Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel OnControlRemoved Failed", ex.Message);
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			try
			{
				// Focus moves during ShowDisplay are expected and ignored here. With a modal
				// display open, focus is sent back to it and base.OnEnter is skipped, so Enter is
				// not raised for this panel.
				if (this.showDisplayActive)
				{
					return;
				}
				else if (((IWindowLayouter) this.WindowLayouter).ModalDisplay != null)
				{
					((Control) ((IWindowLayouter) this.WindowLayouter).ModalDisplay).Select();
					return;
				}
				base.OnEnter(e); // always
				// On the active panel, if the layouter already has Controls[0] as current, only
				// focus is fixed; otherwise a visible Controls[0] is activated without selecting
				// it again. On any other panel, Controls[0] is activated and becomes current
				// through SetCurrentDisplay.
				if (((IWindowLayouter) this.WindowLayouter).CurrentPanelPlacement == this.Placement)
				{
					// same panel, check current display
					if (object.ReferenceEquals(((IWindowLayouter) this.WindowLayouter).CurrentDisplay, this.CurrentDisplay))
					{
						if (!this.Controls[0].ContainsFocus)
							this.Controls[0].Select();
					}
					else
					{
						if (this.Controls[0].Visible)
						{
							this.ActivateDisplay(this.CurrentDisplay, false, true);
						}
					}
				}
				else
				{
					if (TraceSwitches.General.TraceVerbose)
						Trace.WriteLine("SubPanel.OnEnter in Panel: " + this.Placement.ToString()
							+ ". Display to be activated is " + this.Controls[0].Name);
					this.ActivateDisplay(this.CurrentDisplay, false, true);
				}
			}
			catch(Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel OnEnter Failed", ex.Message);
			}
		}

		/// <summary>
		/// Attached to every child's GotFocus and, unlike OnEnter, has no modal or showing checks.
		/// On an inactive panel, focus landing on a child behind the front one is redirected to
		/// Controls[0] instead of activating that child. Errors here are written only at verbose
		/// level.
		/// </summary>
		private void OnChildGotFocus(object sender, EventArgs ea)
		{
			try
			{
				if (((IWindowLayouter) this.WindowLayouter).CurrentPanelPlacement == this.Placement)
				{
					// same panel, check current display
					if (object.ReferenceEquals(((IWindowLayouter) this.WindowLayouter).CurrentDisplay, this.CurrentDisplay))
					{
						if (!this.Controls[0].ContainsFocus)
							this.Controls[0].Select();
					}
					else
					{
						if (this.Controls[0].Visible)
						{
							this.ActivateDisplay((IPlugInDisplay) this.Controls[0], false);
						}
					}
				}
				else
				{
					if (TraceSwitches.General.TraceVerbose)
						Trace.WriteLine("SubPanel.OnChildGotFocus in Panel: " + this.Placement.ToString()
							+ ". Display is " + ((Control) sender).Name);
					if (object.ReferenceEquals(sender, this.Controls[0]))
					{
						ActivateDisplay((IPlugInDisplay) sender, false);
					}
					else
						this.SelectControl(this.Controls[0]);
				}
			}
			catch(Exception e)
			{
				if (TraceSwitches.General.TraceVerbose)
					Trace.WriteLine("SubPanel OnChildGotFocus in Panel: " + this.Placement.ToString() +
						". Display is " + ((Control) sender).Name, e.Message);
			}
		}

		protected override void OnGotFocus(System.EventArgs e)
		{
			try
			{
				base.OnGotFocus (e);
				// check panel
				if (((IWindowLayouter) this.WindowLayouter).CurrentPanelPlacement != this.Placement)
				{
					if (TraceSwitches.General.TraceVerbose)
						Trace.WriteLine("SubPanel.OnGotFocus in Panel: " + this.Placement.ToString()
							+ ". Display to be activated is " + this.Controls[0].Name);
					this.ActivateDisplay(this.CurrentDisplay,true,true);
				}
			}
			catch(Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel OnGotFocus", ex.Message);
			}
		}

		protected void ActivateDisplay(IPlugInDisplay piDisplay, bool selectChild)
		{
			ActivateDisplay(piDisplay, selectChild, true);
		}
		/// <summary>
		/// Refuses any display other than Controls[0] and traces a warning. Colors are swapped only
		/// when the layouter's current display changes: the old one gets INACTIVE_COLOR and the new
		/// one ACTIVE_COLOR. SetCurrentDisplay comes last, so the layouter still reports the former
		/// display while colors and focus change.
		/// </summary>
		protected void ActivateDisplay(IPlugInDisplay piDisplay, bool selectChild, bool setCurrent)
		{
			if (piDisplay != this.CurrentDisplay)
			{
				if (TraceSwitches.General.TraceWarning)
					Trace.WriteLine("SubPanel ActivateDisplay canceled for: " + ((Control) piDisplay).Name);
				return;
			}
			IWindowLayouter wl = this.WindowLayouter;
			// debug
			if (TraceSwitches.General.TraceVerbose)
				Trace.WriteLine("SubPanel.ActivateDisplay in Panel: " + this.Placement.ToString()
							+ ". Display to be activated is " + ((Control) piDisplay).Name);
			// change
			if (object.ReferenceEquals(wl.CurrentDisplay, piDisplay) == false)
			{
				// deactivate former color
				if (wl.CurrentDisplay != null)
				{
                    ((Control)wl.CurrentDisplay).BackColor = INACTIVE_COLOR;
				}
				// set new color
				((Control) piDisplay).BackColor = ACTIVE_COLOR;
			}
			if (selectChild && ((Control)piDisplay).ContainsFocus == false)
			{
				((Control)piDisplay).Select(); 
			}

			if (setCurrent)
				this.WindowLayouter.SetCurrentDisplay(piDisplay);
			// debug
			if (TraceSwitches.General.TraceVerbose)
				Debug.WriteLine("SubPanel.ActivateDisplay finished");
		}

		private void OnChangeDisplayMode(object sender, ChangeDisplayModeEventArgs ea)
		{
			try
			{
				if (this.Visible && this.Controls.Count > 0 && (object.ReferenceEquals(this.CurrentDisplay, sender)))
				{
					// Mode Unknown from the front display means it withdraws itself. The style it
					// set is released and the next displayable child is shown first; only then is
					// the sender disabled, taken out of tab order and hidden. Any other mode
					// becomes the panel's mode. Displays behind the front one, and hidden panels,
					// are ignored.
					if (ea.DisplayMode == BelneVel.PlugIn.DispMode.Unknown)
					{
						if (((IPlugInDisplay) sender).DisplayStyle != DisplayStyleFlags.None && ((IPlugInDisplay) sender).DisplayStyle == this.CurrentStyle)
							this.CurrentStyle = DisplayStyleFlags.None;
						this.SelectNextVisibleDisplay(this.IsActivePanel);
						((Control) sender).Enabled = false;
						((Control) sender).TabStop = false;
						((Control) sender).Visible = false;
					}
					else
						this.CurrentMode = ea.DisplayMode;
				}
			}
			catch(System.Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel OnChangeDisplayMode", ex.Message);
				// Unlike most handlers here, failures are rethrown to the plug-in that raised the
				// event.
				throw;
			}
		}

		private void OnChangeDisplayStyle(object sender, ChangeDisplayStyleEventArgs ea)
		{
			try
			{
				if (this.Visible && this.Controls.Count > 0 && (object.ReferenceEquals(this.CurrentDisplay, sender)))
					this.CurrentStyle = ea.DisplayStyle;
			}
			catch(System.Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel OnChangeDisplayStyle", ex.Message);
				throw;
			}
		}

		private void OnCloseRequest(object sender, EventArgs args)
		{
			try
			{
				this.SuspendLayout();
				// The flag makes OnControlRemoved and the visibility handler skip their own
				// reselection, because this method picks the next display before removing the
				// sender.
				this.closeDisplayActive = true;
				// event
				if (!this.WindowLayouter.RaiseDisplayRemoving((IPlugInDisplay) sender, this.Placement))
				{
					// button press cancel
					if (object.ReferenceEquals(this.CurrentDisplay, sender))
					{
						// Reached only when RaiseDisplayRemoving returned false; true vetoes the
						// close and leaves everything unchanged. Only the front display's style is
						// released, and the next display is chosen only when no ShowDisplay is
						// running, since HideControl can reach here from inside one.
						if (((IPlugInDisplay) sender).DisplayStyle != DisplayStyleFlags.None && ((IPlugInDisplay) sender).DisplayStyle == this.CurrentStyle)
							this.CurrentStyle = DisplayStyleFlags.None;
						if (!this.showDisplayActive)
							this.SelectNextVisibleDisplay(this.IsActivePanel);
					}
					((Control) sender).Enabled = false;
					((Control) sender).Visible = false;
					this.Controls.Remove((Control) sender);
					// Raised after the control has left Controls, so handlers see the panel
					// without it.
					this.WindowLayouter.RaiseDisplayRemoved((IPlugInDisplay) sender, this.Placement);
				}
			}
			catch(Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel OnCloseRequest", ex.Message);
			}
			finally
			{
				// Cleared in finally so that an exception does not leave the other handlers
				// suppressed.
				this.closeDisplayActive = false;
				this.ResumeLayout();
			}
		}

		private void OnSubmitFocus(object sender, EventArgs ea)
		{
			try
			{
				// check sender
				if (!object.ReferenceEquals(this.CurrentDisplay, sender))
					return;
				// Focus is handed back to the layouter's former panel only when the front display
				// of the active panel asks for it, no show or close is running, and the layouter
				// is enabled.
				if (!this.IsActivePanel) 
					return;
				if (this.showDisplayActive)
					return;
				if (this.closeDisplayActive)
					return;
				if (this.WindowLayouter.Enabled == false)
				{
					return;
				}
				// start 
				this.WindowLayouter.SelectFormerPanel();
			}
			catch(System.Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel OnSubmitFocus", ex.Message);
			}
		}

		private void OnChangePreferedSize(object sender, System.EventArgs ea)
		{
			try
			{
				// Size requests from the visible front display are applied with fine set to true.
				// The Left panel then gets only the quarter-width minimum, not the step snapping.
				if (object.ReferenceEquals(this.CurrentDisplay, sender) && ((Control) sender).Visible)
					this.SetSize(((IPlugInDisplay) sender).PreferedSize, true);
			}
			catch(Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel OnChangePreferedSize", ex.Message);
			}
		}

		private void OnChildVisibleChanged(object sender, EventArgs args)
		{
			try
			{
				if (this.Visible)
				{
					if (TraceSwitches.General.TraceInfo)
						Trace.WriteLine("Display visible changed: " + ((Control) sender).Name + " Visible=" + ((Control) sender).Visible);
					// check sender
					if (!object.ReferenceEquals(this.CurrentDisplay, sender))
						return;
					if (this.showDisplayActive)
						return;
					if (this.closeDisplayActive)
						return;
					if (this.WindowLayouter.Enabled == false)
						return;
					// single display
					if (((Control) sender).Visible == false)
					{
						// A front display hiding itself is taken out of tab order, releases its
						// style, and the next displayable child is shown, selected only on the
						// active panel. Becoming visible is only traced.
						bool select = this.IsActivePanel;
						((Control) sender).TabStop = false;
						// reset header style, if this was the header
						if (this.CurrentDisplay.DisplayStyle != DisplayStyleFlags.None && this.CurrentDisplay.DisplayStyle == this.CurrentStyle)
							this.CurrentStyle = DisplayStyleFlags.None;
						// now select another display after closing
						this.SelectNextVisibleDisplay(select);
					}
					else
					{
						// debug
						if (TraceSwitches.General.TraceVerbose)
							Trace.WriteLine("Display visible: " + ((Control) sender).Name);
					}
				}
			}
			catch(Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel OnChildVisibleChanged", ex.Message);
			}
		}
		#endregion


		#region "Methods"
		private void OnChangeCommandBarMode(object sender, ChangeCommandBarModeEventArgs args)
		{
			try
			{
				// Only the front display's command bar mode is forwarded to the layouter.
				if (this.Visible && this.Controls.Count > 0 && object.ReferenceEquals(this.Controls[0], sender))
					this.WindowLayouter.RaiseChangeCommandBarMode(args.CommandBarMode);
			}
			catch(System.Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel OnChangeCommandBarMode", ex.Message);
				throw;
			}
		}

		internal bool CanBeDisplayed
		{
			get
			{
				// True only when the parent exists and is visible, and either Controls[0] or some
				// later child can be displayed. An empty panel returns false.
				if (this.Parent == null)
					return false;
				else if (this.Parent.Visible == false)
					return false;
				else if (this.Controls.Count > 0)
				{
					if (this.CurrentDisplay.CanBeDisplayed)
						return true;
					else
						return(this.GetNextVisibleDisplay() != null);
				}
				return false;
			}
		}

		internal IPlugInDisplay GetNextVisibleDisplay()
		{
			if (this.Controls.Count > 1)
			{
				// Scans from index 1, skipping the current display, and returns the first child in
				// z-order whose CanBeDisplayed is true. Every child is cast, so a non-display
				// child throws InvalidCastException.
				for (int i = 1; i < this.Controls.Count; i++)
				{
					if (((IPlugInDisplay) this.Controls[i]).CanBeDisplayed)
					{
						return(IPlugInDisplay) this.Controls[i];
					}
				}
			}
			return null;
		}

		internal bool SelectNextVisibleDisplay(bool select)
		{
			try
			{
				bool result = false;
				// select another panel
				IPlugInDisplay next = this.GetNextVisibleDisplay();
				if (next != null)
				{
					// A panel holding a style cannot switch displays this way. With a candidate
					// present and CurrentStyle not None, SelectImpossibleException is thrown,
					// traced and rethrown to the caller.
					if (this.CurrentStyle != DisplayStyleFlags.None)
						throw new SelectImpossibleException(next, this.Placement);
					this.ShowDisplay(next, select);
					result = true;
				}
				// empty
				if (!result)
				{
					// With no candidate, the front display is kept, and selected if asked, while
					// it still has a mode and no close is running. Otherwise the mode drops to
					// Unknown, which clears the style and raises HidePanel. The result is true
					// only when another display was shown.
					if (this.Controls.Count > 0 && this.CurrentDisplay.DisplayMode != BelneVel.PlugIn.DispMode.Unknown
						&& !this.closeDisplayActive)
					{
						if (select)
							SelectControl(this.Controls[0]);
					}
					else
					{
						this.CurrentMode = BelneVel.PlugIn.DispMode.Unknown;
					}
				}
				return result;
			}
			catch(System.Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel SelectNextVisibleDisplay", ex.Message);
				throw;
			}
		}

		internal void ShowDisplay(IPlugInDisplay piDisplay, bool select)
		{
			ShowDisplay(piDisplay, select, false);
		}
		internal void ShowDisplay(IPlugInDisplay piDisplay, bool select, bool closeCurrent)
		{
			// Some checking
			if (piDisplay.DisplayMode == BelneVel.PlugIn.DispMode.Unknown)
			{
				if (TraceSwitches.General.TraceWarning)
					Trace.WriteLine("ShowDisplay Hidden: " + ((Control) piDisplay).Name);
				return;
			}
			// Styles are compared by their underlying enum values; a display whose style is lower
			// than the panel's current style cannot replace it. This exception is thrown before
			// the try below, so it reaches the caller.
			if (this.CurrentStyle > piDisplay.DisplayStyle)
			{
				throw new ShowImpossibleException(piDisplay, this.Placement);
			}
			// showing of displays
			try 
			{
				// From here on, every exception, including the ShowImpossibleException below, is
				// traced and swallowed. The finally also runs on the early returns, resetting the
				// flag and resuming layout.
				this.showDisplayActive = true;
				this.SuspendLayout(); 
				// The previous front control and focus state are captured before anything moves,
				// so that display can be restored if a later step fails.
				Control currentControl = (this.Controls.Count > 0) ? this.Controls[0] : null;
				bool hasFocus = this.ContainsFocus;
				// Skipped only when the display is already in front and visible; then only
				// selection and style are updated.
				if (!object.ReferenceEquals(currentControl, piDisplay) || !((Control) piDisplay).Visible)
				{
					// show new control
					try
					{
						this.ShowControl((Control) piDisplay, select && this.Visible);
					}
					catch(Exception ex)
					{
						if (TraceSwitches.General.TraceError)
							Trace.Fail("SubPanel ShowDisplay, ShowControl", ex.Message);
						// If showing fails, the previous front display is brought back and the
						// call ends. When there was no previous display, execution continues.
						if (piDisplay != currentControl && currentControl != null)
						{
                            ShowControl(currentControl, hasFocus);
							return;
						}
					}
					// hide current Control
					if (currentControl != null && currentControl != piDisplay
						&& !this.closeDisplayActive && !this.HideControl(currentControl, closeCurrent))
					{
                        // RaiseDisplayHiding can veto hiding the old display, and then the old
                        // display is brought back to the front. During a close the old display is
                        // not hidden here, because OnCloseRequest handles it.
                        this.ShowControl(currentControl, hasFocus);
						return;
					}
					this.CurrentMode = piDisplay.DisplayMode;
					// ActiveX hosts get fine sizing and skip the Left panel's step snapping; other
					// displays are snapped.
					this.SetSize(piDisplay.PreferedSize, piDisplay is AxHost);
					// Raises ShowPanel when a mode is now set but the panel itself is still
					// hidden.
					this.EnsurePanelVisibility();
					// all set?
					if (this != ((Control) piDisplay).Parent || !((Control) piDisplay).Visible)
					{
						// wrong visible
						if (!this.CanBeDisplayed && !this.SelectNextVisibleDisplay(hasFocus))
							this.CurrentMode = BelneVel.PlugIn.DispMode.Unknown;
						// If the display did not end up parented here and visible, another display
						// is tried, or the panel hidden, before this exception. The catch below
						// only traces it.
						throw new ShowImpossibleException(piDisplay, this.Placement);
					}
				}
				if (select)
				{
					IPlugInDisplay modalDisplay = ((IWindowLayouter) this.WindowLayouter).ModalDisplay;
					// While a modal display is open, only that display may take focus; others are
					// shown but not selected.
					if (modalDisplay == null || object.ReferenceEquals(modalDisplay, piDisplay))
					{
						this.SelectControl((Control) piDisplay);
						if (!((Control) piDisplay).ContainsFocus || !object.ReferenceEquals(((IWindowLayouter) this.WindowLayouter).CurrentDisplay, piDisplay))
						{
							this.ActivateDisplay(piDisplay, true, true);
						}
					}
					else if (TraceSwitches.General.TraceInfo)
						Trace.WriteLine("SubPanel ShowDisplay, don't select because modal state");
				}
				else
					((Control) piDisplay).BackColor = INACTIVE_COLOR;
				// save header display
				this.CurrentStyle = piDisplay.DisplayStyle;
			} 
			catch (Exception e) 
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel ShowDisplay, ShowControl", e.Message);
			} 
			finally 
			{
				this.showDisplayActive = false;
				this.ResumeLayout();
			}
		}

		private bool HideControl(Control currentControl, bool closeCurrent)
		{
			try
			{
				// Returns true when nothing needs hiding (null, mode Unknown, already hidden) or
				// when the hide succeeded. Returns false when RaiseDisplayHiding vetoes it or an
				// exception occurs; ShowDisplay uses false to restore the old display.
				if (currentControl != null 
					&& ((IPlugInDisplay) currentControl).DisplayMode != BelneVel.PlugIn.DispMode.Unknown)
				{
					if (currentControl.Visible)
					{
						// try to hide
						if (!this.WindowLayouter.RaiseDisplayHiding((IPlugInDisplay)currentControl, this.Placement))
						{
							currentControl.Enabled = false;
							currentControl.TabStop = false;
							currentControl.Visible = false;
							// cancel/close
							if (closeCurrent)
							{
								// With closeCurrent, the display is cancelled and, if still
								// parented, passed to OnCloseRequest so it is removed. A failing
								// Cancel is traced, and removal still happens in finally.
								try
								{
									((IPlugInDisplay)currentControl).Cancel();
								}
								catch(Exception ex)
								{
									if (TraceSwitches.General.TraceError)
										Trace.Fail("SubPanel.HideControl: Cancel failed " + currentControl.Name, ex.Message);
								}
								finally
								{
									if (currentControl.Parent != null)
									{
                                        OnCloseRequest(currentControl, EventArgs.Empty);
									}
								}
							}
							// Raised even when the display was closed and removed above.
							this.WindowLayouter.RaiseDisplayHided((IPlugInDisplay)currentControl, this.Placement);
							return true;
						}
						else
							return false;
					}
					else if (closeCurrent)
					{
						((IPlugInDisplay)currentControl).Cancel();
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel HideControl", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Shows the control, and selects it if requested
		/// </summary>
		/// <param name="newControl"></param>
		private void ShowControl(Control newControl, bool select)
		{
			try
			{
				// BringToFront moves the control to index 0 of Controls, which is what makes it
				// CurrentDisplay for the rest of this class.
				newControl.BringToFront();
				if (!newControl.Visible)
					newControl.Visible = true;
				newControl.Enabled = true;
				newControl.TabStop = false;
				// try select
				if (select)
				{
					this.SelectControl(newControl);
				}
			}
			catch(Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel ShowControl", ex.Message);
				// Rethrown so ShowDisplay can restore the previous display.
				throw;
			}
		}

		private void SelectControl(Control newControl)
		{
			try
			{
				// try 
				bool result = false;
				// When the application is active, Focus is tried; otherwise the display is
				// activated in the layouter. Select runs whenever Focus was not tried or returned
				// false, so in the inactive case it runs too.
				if (WindowLayouter.IsApplicationActive(this))
				{
					result = newControl.Focus();
				}
				else
				{
					this.ActivateDisplay((IPlugInDisplay) newControl, true);
				}
				if (!result)
					newControl.Select();
			}
			catch(Exception ex)
			{
				if (TraceSwitches.General.TraceError)
					Trace.Fail("SubPanel SelectControl", ex.Message);
			}
		}

		private void EnsurePanelVisibility()
		{
			// ShowPanel is raised only when a mode is set, the panel is hidden, and a parent is
			// visible with something displayable.
			if (this.CurrentMode != BelneVel.PlugIn.DispMode.Unknown && !this.Visible && this.CanBeDisplayed)
				if (showPanel != null)
					this.showPanel(this, EventArgs.Empty);
		}
		#endregion


		#region Private Help Functions
		/// <summary>
		/// Each handler attached here is removed in DetatchPlugIn. New delegates for the same
		/// method and target compare equal, so removal works without stored references.
		/// </summary>
		private void AttatchPlugIn(IPlugInDisplay pid)
		{
			((Control) pid).GotFocus += new EventHandler(this.OnChildGotFocus);
			((Control) pid).VisibleChanged += new EventHandler(OnChildVisibleChanged);
			pid.ChangeCommandBarMode += new BelneVel.PlugIn.ChangeCommandBarModeEventHandler(OnChangeCommandBarMode);
			pid.ChangeDisplayMode += new BelneVel.PlugIn.ChangeDisplayModeEventHandler(OnChangeDisplayMode);
			pid.ChangeDisplayStyle += new BelneVel.PlugIn.ChangeDisplayStyleEventHandler(OnChangeDisplayStyle);
			pid.CloseRequest += new EventHandler(OnCloseRequest);
			pid.SubmitFocus += new EventHandler(OnSubmitFocus);
			pid.ChangePreferedSize += new EventHandler(OnChangePreferedSize);
		}

		private void DetatchPlugIn(IPlugInDisplay pid)
		{
			((Control) pid).GotFocus -= new EventHandler(OnChildGotFocus);
			((Control) pid).VisibleChanged -= new EventHandler(OnChildVisibleChanged);
            pid.ChangeCommandBarMode -= new BelneVel.PlugIn.ChangeCommandBarModeEventHandler(OnChangeCommandBarMode);
			pid.ChangeDisplayMode -= new BelneVel.PlugIn.ChangeDisplayModeEventHandler(OnChangeDisplayMode);
			pid.ChangeDisplayStyle -= new BelneVel.PlugIn.ChangeDisplayStyleEventHandler(OnChangeDisplayStyle);
			pid.CloseRequest -= new EventHandler(OnCloseRequest);
			pid.SubmitFocus -= new EventHandler(OnSubmitFocus);
			pid.ChangePreferedSize -= new EventHandler(OnChangePreferedSize);
		}

		private WindowLayouter WindowLayouter
		{
			get
			{
				// Resolved on every read: the direct parent, else the grandparent. Returns null
				// when neither is a WindowLayouter.
				this.windowLayouter = (this.Parent as WindowLayouter);
				if (this.windowLayouter == null && this.Parent != null)
					this.windowLayouter = (this.Parent.Parent as WindowLayouter);
				return this.windowLayouter;
			}
		}

		private void SetSize(Size size, bool fine)
		{
			if (this.Placement == BelneVel.PlugIn.DispPlacement.Left)
			{
				// Left panel widths are at least a quarter of the layouter width, computed as
				// Width*2/8 with integer division. For an 800 wide layouter the floor is 200; for
				// 805 it is 1610/8 = 201.
				if (size.Width <= this.WindowLayouter.Size.Width * 2/8)
				{
					size.Width = this.WindowLayouter.Size.Width * 2/8;
				}
				// Without fine sizing, the width snaps up to the next of 2/8, 3/8, 4/8 or 5/8 of
				// the layouter. At 800, a request of 250 becomes 300 and 420 becomes 500; requests
				// above 500 are kept.
				if (!fine)
				{
					if (size.Width <=this.WindowLayouter.Size.Width * 2/8)
					{
						size.Width = this.WindowLayouter.Size.Width * 2/8;
					}
					else if (size.Width <= this.WindowLayouter.Size.Width * 3/8)
					{
						size.Width = this.WindowLayouter.Size.Width * 3/8;
					}
					else if (size.Width <= this.WindowLayouter.Size.Width * 4/8)
					{
						size.Width = this.WindowLayouter.Size.Width * 4/8;
					}
					else if (size.Width <= this.WindowLayouter.Size.Width * 5/8)
					{
						size.Width = this.WindowLayouter.Size.Width * 5/8;
					}
				}
				// The border is added as the difference between Size and ClientSize; for example,
				// 300 of client width plus 4 of border gives 304. The splitter minimum and
				// preferred position are written only when that total changes.
				int newWidth = size.Width + (this.Size.Width - this.ClientSize.Width);
				if (this.WindowLayouter.VerticalSplitter.PreferedPosition != newWidth)
				{
					this.WindowLayouter.VerticalSplitter.MinSize = newWidth;
					this.WindowLayouter.VerticalSplitter.PreferedPosition = newWidth;
				}
			}
			else if (this.Placement == BelneVel.PlugIn.DispPlacement.Bottom)
			{
				// The Bottom panel handles heights the same way, without a minimum or snapping.
				// Other placements only re-run the resize logic.
				int newHeight = size.Height + (this.Size.Height - this.ClientSize.Height);
				if (this.WindowLayouter.HorizontalSplitter.PreferedPosition != newHeight)
				{
					this.WindowLayouter.HorizontalSplitter.MinSize = newHeight;
					this.WindowLayouter.HorizontalSplitter.PreferedPosition = newHeight;
				}
			}
			// A null argument makes OnResize skip base.OnResize, so no Resize event is raised for
			// this call.
			this.OnResize(null);
		}

		protected override void OnResize(EventArgs ea)
		{
			if (ea != null)
			  base.OnResize(ea);
			// ActiveX host children are positioned and sized to the client area explicitly, and
			// only when their width or height differs.
			if (this.Controls.Count > 0 && this.Controls[0] is System.Windows.Forms.AxHost)
			{
				if (this.Controls[0].Width != this.ClientRectangle.Right
					|| this.Controls[0].Height != this.ClientRectangle.Bottom)
				{
					this.Controls[0].Left = 0;
					this.Controls[0].Top = 0;
					this.Controls[0].Width = this.ClientRectangle.Right;
					this.Controls[0].Height = this.ClientRectangle.Bottom;
				}
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			// Before the base raises VisibleChanged, each hidden child that has a public method
			// named ParentVisibilityChanging has it invoked by reflection with these event
			// arguments. Visible children are not called.
			Object[] objArgs = new Object[ 1] { e} ;
			foreach (Control current in this.Controls)
			{
				if (!current.Visible)
				{
					// call changing methode
					Type t = current.GetType();
					MethodInfo m = t.GetMethod("ParentVisibilityChanging");
					if (m != null)
					{
						t.InvokeMember(m.Name, BindingFlags.InvokeMethod, null, current, objArgs);
					}
				}
			}
			base.OnVisibleChanged (e);
		}
		#endregion
	}
}
