/*
 * Hosts plugin displays in three sub panels (left, right and bottom) inside a Windows Forms
 * container, tracks which display and panel are current, and keeps the command bar mode in step
 * with them. How the panels are laid out is handed to a DisplayState object held in Arrangement.
 * That object changes through the static DisplayState.ChangeState event or through Arrange.
 * Requests from the IWindowLayouter interface (add, show, remove, next panel) run through
 * ShowDisplayInternal and SelectPanel. These end in SetCurrentDisplay, which updates the current
 * placement, raises CurrentDisplayChanged and recomputes the command bar mode. Events from the sub
 * panels (show, hide, mode, style) drive the modal state. While a panel shows a FullModalWindow
 * display, only that panel stays enabled. Paired before and after events (Adding/Added,
 * Removing/Removed, Showing/Showed, Hiding/Hided) let subscribers cancel an operation before it
 * happens.
 */
namespace BelneVel.WindowLayout {
	public class WindowLayouter : System.Windows.Forms.ContainerControl, IWindowLayouter {
		/// <summary>
		/// Never changed in this class. It is passed to SubPanel.ShowDisplay only when the target
		/// panel is the right panel.
		/// </summary>
		bool autoClose = true;
		internal SubPanel LeftPanel;
		internal SubPanel RightPanel;
		internal SubPanel BottomPanel;
		internal System.Windows.Forms.Panel FullHeightHelper;
		internal LANDALIASplitter VerticalSplitter;
		internal LANDALIASplitter HorizontalSplitter;
		/// <summary>
		/// Both placements change only through SetCurrentPlacement. formerPlacement is the target
		/// of SelectFormerPanel and breaks ties in ComparePanelState.
		/// </summary>
		BelneVel.PlugIn.DispPlacement formerPlacement = BelneVel.PlugIn.DispPlacement.Bottom;
		BelneVel.PlugIn.DispPlacement currentPlacement = BelneVel.PlugIn.DispPlacement.Bottom;
		/// <summary>
		/// Changes only in SetCurrentDisplay. The value can be null, and it is forced back to null
		/// whenever the state becomes Nothing.
		/// </summary>
		BelneVel.PlugIn.IPlugInDisplay currentDisplay = null;
		BelneVel.WindowLayout.State.DisplayState arrangement;
		/// <summary>
		/// The display of the first added plugin data whose role is Editor and whose PrimaryRole is
		/// set. After a state change it is shown again in the left panel if that panel is visible
		/// but shows no display.
		/// </summary>
		BelneVel.PlugIn.IPlugInDisplay defaultDisplay = null;
		/// <summary>
		/// None means no modal panel. Any other value names the panel whose FullModalWindow display
		/// keeps the other two panels disabled.
		/// </summary>
		BelneVel.PlugIn.DispPlacement _modalPlacement = BelneVel.PlugIn.DispPlacement.None;
		/// <summary>
		/// Nesting depth of OnChangeState. It is a counter rather than a flag so that a nested
		/// state change does not clear ChangeStateActive for the outer one.
		/// </summary>
		int changeStateActive = 0;
		/// <summary>
		/// Recursion depth of the retry in SelectPanel, limited to 2.
		/// </summary>
		int selectPanelRetries = 0;
		/// <summary>
		/// Set for the length of each public interface call and reset in finally. A call that finds
		/// it already set only writes a verbose trace and then carries on.
		/// </summary>
		bool busy = false;
		/// <summary>
		/// Plugin data that AddDisplay is working on. A nested AddDisplay for the same plugin data
		/// returns at once instead of adding the display twice.
		/// </summary>
		BelneVel.Loader.PlugInData currentPID = null;

		#region Create and destroy object

		/// <summary>
		/// The panels must exist before their events are subscribed, so InitializeComponent comes
		/// first. The state is set to Nothing before the static subscription, so an early
		/// ChangeState to Nothing is ignored by the equality check in OnChangeState.
		/// </summary>
		public WindowLayouter() {
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

			// All three panels share the same four handlers. Each handler casts sender to SubPanel
			// to know which panel raised the event.
			LeftPanel.ShowPanel += new System.EventHandler(OnShowPanel);
			LeftPanel.HidePanel += new System.EventHandler(OnHidePanel);
			LeftPanel.ChangeMode += new BelneVel.PlugIn.ChangeDisplayModeEventHandler(OnChangePanelMode);
			LeftPanel.ChangeStyle += new BelneVel.PlugIn.ChangeDisplayStyleEventHandler(OnChangePanelStyle);
			RightPanel.ShowPanel += new System.EventHandler(OnShowPanel);
			RightPanel.HidePanel += new System.EventHandler(OnHidePanel);
			RightPanel.ChangeMode += new BelneVel.PlugIn.ChangeDisplayModeEventHandler(OnChangePanelMode);
			RightPanel.ChangeStyle += new BelneVel.PlugIn.ChangeDisplayStyleEventHandler(OnChangePanelStyle);
			BottomPanel.ShowPanel += new System.EventHandler(OnShowPanel);
			BottomPanel.HidePanel += new System.EventHandler(OnHidePanel);
			BottomPanel.ChangeMode += new BelneVel.PlugIn.ChangeDisplayModeEventHandler(OnChangePanelMode);
			BottomPanel.ChangeStyle += new BelneVel.PlugIn.ChangeDisplayStyleEventHandler(OnChangePanelStyle);

			Arrangement = BelneVel.WindowLayout.State.Nothing.Instance;
			// The handler is attached to a static event, so every layouter instance is notified of
			// each state change, and this instance stays reachable until Dispose detaches it.
			BelneVel.WindowLayout.State.DisplayState.ChangeState += new BelneVel.WindowLayout.State.ChangeStateHandler(OnChangeState);
			// Lays out the panels for the empty Nothing state. Until another state arrives,
			// SelectPanel and SelectNextPanel do nothing.
			Arrangement.ArrangePanel(this);
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				// Only explicit disposal detaches the static handler. A layouter that is only
				// finalized stays subscribed.
				BelneVel.WindowLayout.State.DisplayState.ChangeState -= new BelneVel.WindowLayout.State.ChangeStateHandler(OnChangeState);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the panels, the two splitters and the helper panel. The splitters are docked
		/// right and bottom with split positions 220 and 85. SuspendLayout and ResumeLayout(false)
		/// batch the property changes without forcing an immediate layout pass.
		/// </summary>
		void InitializeComponent() {
			LeftPanel = new SubPanel(BelneVel.PlugIn.DispPlacement.Left);
			RightPanel = new SubPanel(BelneVel.PlugIn.DispPlacement.Right);
			BottomPanel = new SubPanel(BelneVel.PlugIn.DispPlacement.Bottom);
			VerticalSplitter = new LANDALIASplitter();
			HorizontalSplitter = new LANDALIASplitter();
			FullHeightHelper = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			LeftPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			LeftPanel.Location = new System.Drawing.Point(13, 55);
			LeftPanel.Name = "LeftPanel";
			LeftPanel.TabIndex = 1;
			LeftPanel.TabStop = false;
			RightPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			RightPanel.Location = new System.Drawing.Point(110, 55);
			RightPanel.Name = "RightPanel";
			RightPanel.TabIndex = 2;
			RightPanel.TabStop = false;
			BottomPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			BottomPanel.Location = new System.Drawing.Point(214, 55);
			BottomPanel.Name = "BottomPanel";
			BottomPanel.TabIndex = 3;
			BottomPanel.TabStop = false;
			VerticalSplitter.Location = new System.Drawing.Point(3, 0);
			VerticalSplitter.Name = "VerticalSplitter";
			VerticalSplitter.Size = new System.Drawing.Size(3, 0);
			VerticalSplitter.TabStop = false;
			VerticalSplitter.Dock = System.Windows.Forms.DockStyle.Right;
			VerticalSplitter.SplitPosition = 220;
			HorizontalSplitter.Location = new System.Drawing.Point(130, 313);
			HorizontalSplitter.Name = "HorizontalSplitter";
			HorizontalSplitter.Size = new System.Drawing.Size(3, 0);
			HorizontalSplitter.TabStop = false;
			HorizontalSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
			HorizontalSplitter.SplitPosition = 85;
			FullHeightHelper.Location = new System.Drawing.Point(154, 17);
			FullHeightHelper.Name = "FullHeightHelper";
			FullHeightHelper.TabIndex = 0;
			FullHeightHelper.TabStop = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			FullHeightHelper,
			LeftPanel,
			VerticalSplitter,
			RightPanel,
			HorizontalSplitter,
			BottomPanel});
			this.ResumeLayout(false);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// True while any OnChangeState call is running on this layouter.
		/// </summary>
		internal bool ChangeStateActive {
			get { return changeStateActive > 0;}
		}

		/// <summary>
		/// Receives every state change raised on the static event, from any source. The steps run
		/// in a fixed order: the state arranges the panels only when ea.Arrange is set, then the
		/// state is recorded, then both splitters return to their preferred positions, and then the
		/// default display is shown again if needed.
		/// </summary>
		void OnChangeState(object sender, BelneVel.WindowLayout.State.ChangeStateEventArgs ea) {
			// A change to the state already in place does nothing.
			if (Arrangement != ea.State) {
				changeStateActive++;
				try {
					if (ea.Arrange) {
						ea.State.ArrangePanel(this);
					}
					Arrangement = ea.State;
					VerticalSplitter.SetPreferedPosition();
					HorizontalSplitter.SetPreferedPosition();
					// Example: the state changes and the left panel is visible, holds the default
					// editor, but shows no display. The editor is then shown without taking focus.
					if (defaultDisplay != null && LeftPanel.Visible && !LeftPanel.HasVisibleDisplay && LeftPanel.HasDisplay(defaultDisplay)) {
						LeftPanel.ShowDisplay(defaultDisplay, false);
					}
				} catch(System.Runtime.InteropServices.COMException ce) {
					if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
						System.Diagnostics.Trace.Fail("WindowLayouter OnChangeState", ce.Message);
					}
					// A COM failure is retried once with this layouter as sender. The retry itself
					// does not retry again. If the failure came after Arrangement was already set,
					// the retry finds the states equal and does nothing.
					if (sender != this) {
						OnChangeState(this, ea);
					}
				} catch(System.Exception e) {
					if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
						System.Diagnostics.Trace.Fail("WindowLayouter OnChangeState", e.Message);
					}
					// Any other failure applies Arrangement once more. That is the old state if
					// ArrangePanel threw, or the new one if a later step threw.
					Arrangement.ArrangePanel(this);
				}
				changeStateActive--;
				// Entering the Nothing state always clears the current display, which also sets
				// the current placement to None.
				if (Arrangement == BelneVel.WindowLayout.State.Nothing.Instance) {
					SetCurrentDisplay(null);
				}
			}
		}

		/// <summary>
		/// Enables the panel before the state shows it, so the panel can take focus. Failures are
		/// traced and swallowed, so a panel event never throws back into the panel.
		/// </summary>
		void OnShowPanel(object sender, System.EventArgs e) {
			lock(this) {
				try {
					((BelneVel.WindowLayout.SubPanel)(sender)).Enabled = true;
					Arrangement.ShowPanel(this, ((BelneVel.WindowLayout.SubPanel)(sender)));
				} catch(System.Exception ex) {
					if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
						System.Diagnostics.Trace.Fail("WindowLayouter OnShowPanel", ex.Message);
					}
				}
			}
		}

		void OnHidePanel(object sender, System.EventArgs e) {
			lock(this) {
				try {
					// Captured before HidePanel runs, so the check below compares against the
					// placement that was current before the state hid the panel.
					BelneVel.PlugIn.DispPlacement former = currentPlacement;

					SubPanel sp = ((BelneVel.WindowLayout.SubPanel)(sender));
					sp.Enabled = false;
					Arrangement.HidePanel(this, sp);
					// A new panel is chosen only when the hidden panel held the current display.
					// Hiding any other panel leaves the selection alone.
					if (former == sp.Placement) {
						SelectDominatPanel();
					}
				} catch(System.Exception ex) {
					if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
						System.Diagnostics.Trace.Fail("WindowLayouter OnHidePanel", ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// The current state decides how a changed panel mode affects the layout.
		/// </summary>
		void OnChangePanelMode(object sender, BelneVel.PlugIn.ChangeDisplayModeEventArgs ea) {
			SetPanelMode((SubPanel)(sender));
		}

		/// <summary>
		/// Page, Window or WizardPage arriving in the modal panel ends its modality, and the
		/// dominant panel is picked again. FullModalWindow makes the sender modal and selects it if
		/// it is not current. ModalDialog changes nothing. The enabled flags are then reapplied,
		/// and with no modal panel all three are enabled.
		/// </summary>
		void OnChangePanelStyle(object sender, BelneVel.PlugIn.ChangeDisplayStyleEventArgs ea) {
			lock(this) {
				switch(ea.DisplayStyle) {
					case BelneVel.PlugIn.DisplayStyleFlags.Page:
					case BelneVel.PlugIn.DisplayStyleFlags.Window:
					case BelneVel.PlugIn.DisplayStyleFlags.WizardPage:
						if (ModalPlacement == ((SubPanel)(sender)).Placement) {
							SelectDominatPanel();
						}
						break;
					case BelneVel.PlugIn.DisplayStyleFlags.FullModalWindow:
						if (BelneVel.WindowLayout.TraceSwitches.General.TraceWarning) {
							System.Diagnostics.Trace.Assert(ModalPlacement == BelneVel.PlugIn.DispPlacement.Bottom,"Wrong PanelStyle");
						}
						// ModalPlacement raises ModalChanged only if this panel was not modal
						// already.
						ModalPlacement = ((SubPanel)(sender)).Placement;
						if (ModalPlacement != currentPlacement) {
							SelectPanel((SubPanel)(sender));
						}
						break;
					case BelneVel.PlugIn.DisplayStyleFlags.ModalDialog:
					break;
				}
				DisableNonModalPanels(ModalPlacement);
			}
		}

		/// <summary>
		/// Enables exactly the panel at modalPlacement and disables the other two. None enables all
		/// three, and any other value leaves the flags unchanged.
		/// </summary>
		void DisableNonModalPanels(BelneVel.PlugIn.DispPlacement modalPlacement) {
			switch(modalPlacement) {
				case BelneVel.PlugIn.DispPlacement.Left:
					LeftPanel.Enabled = true;
					RightPanel.Enabled = false;
					BottomPanel.Enabled = false;
					break;
				case BelneVel.PlugIn.DispPlacement.Right:
					RightPanel.Enabled = true;
					LeftPanel.Enabled = false;
					BottomPanel.Enabled = false;
					break;
				case BelneVel.PlugIn.DispPlacement.Bottom:
					BottomPanel.Enabled = true;
					LeftPanel.Enabled = false;
					RightPanel.Enabled = false;
					break;
				case BelneVel.PlugIn.DispPlacement.None:
					LeftPanel.Enabled = true;
					RightPanel.Enabled = true;
					BottomPanel.Enabled = true;
					break;
			}
		}

		#endregion

		#region IWindowLayouter.AddDisplay
		/// <summary>
		/// Adds a plugin window to the panel layout
		/// </summary>
		/// <param name="ea">Event args for PlugIn</param>
		void IWindowLayouter.AddDisplay(BelneVel.Loader.ShowPlugInEventArgs ea) {
			// BUG #5783, reentrancy protection
			if (currentPID == ea.PID) {
				if (BelneVel.WindowLayout.TraceSwitches.General.TraceVerbose) {
					System.Diagnostics.Trace.WriteLine("IWindowLayouter.AddDisplay WindowLayouter busy! " + currentPID.Name);
				}
				return;
			}
			// Cleared in finally, so later calls for the same plugin data are accepted again once
			// this one returns or throws.
			currentPID = ea.PID;
			// Only the first qualifying editor becomes the default, because later ones find
			// defaultDisplay already set.
			if (defaultDisplay == null && ea.PID.Role == BelneVel.PlugIn.PlugInRole.Editor && ea.PID.PrimaryRole) {
				defaultDisplay = ea.PID.PlugInDisplay;
			}
			try {
				SubPanel sp;

				// Check placement
				if (ea.PID.DisplayPlacement == BelneVel.PlugIn.DispPlacement.None && ea.PID.PlugInDisplay.Parent != null) {
					// With no requested placement, a display that already has a parent stays in
					// that panel. The result is null if the parent is not a SubPanel.
					sp = ea.PID.PlugInDisplay.Parent as BelneVel.WindowLayout.SubPanel;
				} else {
					// Resolves placement None through the plugin role, as
					// GetDisplayPanel(placement, role) describes.
					sp = GetDisplayPanel(ea.PID.DisplayPlacement, ea.PID.Role);
				}
				// A display already in the panel is only shown again. No add events are raised for
				// it.
				if (!sp.Controls.Contains((System.Windows.Forms.Control)ea.PID.PlugInDisplay)) {
					// If a DisplayAdding subscriber cancels, the display is neither added nor
					// shown.
					if (!RaiseDisplayAdding(ea.PID.PlugInDisplay, sp.Placement)) {
						sp.Controls.Add((System.Windows.Forms.Control)ea.PID.PlugInDisplay);
						RaiseDisplayAdded(ea.PID.PlugInDisplay, sp.Placement);
						ShowDisplayInternal(ea.PID.PlugInDisplay, (object[])ea.Parameter, ea.Command, ea.Select);
					}
				} else {
					ShowDisplayInternal(ea.PID.PlugInDisplay, (object[])ea.Parameter, ea.Command, ea.Select);
				}
			} catch(System.Exception e) {
				if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
					System.Diagnostics.Trace.Fail("WindowLayouter AddDisplay", e.Message);
				}
				// Traced and rethrown, so the caller sees the failure while currentPID is still
				// reset.
				throw;
			}
			finally {
				// BUG #5783, reentrancy protection
				currentPID = null;
			}
		}
		#endregion

		#region IWindowLayouter.ShowNextDisplayInPanel
		/// <summary>
		/// Shows the next Display in the panel referenced by
		/// placement (next Display "behind" current visible one).
		/// If there are overlapping Displays (modal and nonmodal) 
		/// and modal is currently shown, function does nothing.
		/// </summary>
		/// <param name="panelPlacement">Placement of the panel</param>
		void IWindowLayouter.ShowNextDisplayInPanel(BelneVel.PlugIn.DispPlacement panelPlacement) {
			if (busy && BelneVel.WindowLayout.TraceSwitches.General.TraceVerbose) {
				System.Diagnostics.Trace.WriteLine("IWindowLayouter.ShowNextDisplayInPanel: WindowLayouter busy!");
			}
			busy = true;
			try {
				// No cycling while any panel is modal. The return still runs finally and resets
				// busy.
				if (ModalPlacement != BelneVel.PlugIn.DispPlacement.None) {
					return;
				}

				SubPanel sp = GetDisplayPanel(panelPlacement);
				// Cycles only a visible panel in Page style that holds more than one display.
				// Focus moves with the selection only if this panel is the active one.
				if (sp != null && sp.Visible && sp.Controls.Count > 1 && sp.CurrentStyle == BelneVel.PlugIn.DisplayStyleFlags.Page) {
					sp.SelectNextVisibleDisplay(sp.IsActivePanel);
				}
			} catch(System.Exception e) {
				if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
					System.Diagnostics.Trace.Fail("WindowLayouter ShowNextDisplayInPanel", e.Message);
				}
				throw;
			} finally {
				busy = false;
			}
		}
		#endregion

		#region IWindowLayouter.RemoveDisplay

		/// <summary>
		/// Removes a display from the panel that is its parent. A null display throws
		/// ArgumentNullException, which is traced and rethrown. DisplayRemoving can cancel the
		/// removal. DisplayRemoved is raised only after the control has left the panel.
		/// </summary>
		void IWindowLayouter.RemoveDisplay(BelneVel.PlugIn.IPlugInDisplay piDisplay) {
			if (busy && BelneVel.WindowLayout.TraceSwitches.General.TraceVerbose) {
				System.Diagnostics.Trace.WriteLine("IWindowLayouter.RemoveDisplay: WindowLayouter busy!");
			}
			busy = true;
			try {
				SubPanel sp = GetDisplayPanel(piDisplay);
				if (!RaiseDisplayRemoving(piDisplay, sp.Placement)) {
					sp.Controls.Remove((System.Windows.Forms.Control)piDisplay);
					RaiseDisplayRemoved(piDisplay, sp.Placement);
				}
			} catch(System.Exception e) {
				if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
					System.Diagnostics.Trace.Fail("WindowLayouter RemoveDisplay", e.Message);
				}
				throw;
			} finally {
				busy = false;
			}
		}
		#endregion

		#region IWindowLayouter.ShowDisplay
		/// <summary>
		/// Shows specified display
		/// </summary>
		/// <param name="ea">Event args of plugin</param>
		void IWindowLayouter.ShowDisplay(BelneVel.Loader.ShowPlugInEventArgs ea) {
			if (busy && BelneVel.WindowLayout.TraceSwitches.General.TraceVerbose) {
				System.Diagnostics.Trace.WriteLine("IWindowLayouter.ShowDisplay: WindowLayouter busy!");
			}
			busy = true;
			try {
				// The Parameter of the event args must be an object array, or the cast throws
				// before the display is touched.
				ShowDisplayInternal(ea.PID.PlugInDisplay, (object[])ea.Parameter, ea.Command, ea.Select);
			} catch(System.Exception e) {
				if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
					System.Diagnostics.Trace.Fail("WindowLayouter ShowDisplay", e.Message);
				}
				throw;
			} finally {
				busy = false;
			}
		}

		/// <summary>
		/// Shows specified display, with select/focus setting
		/// </summary>
		/// <param name="piDisp">Display to select</param>
		/// <param name="setFocus">Select Display?</param>
		void IWindowLayouter.ShowDisplay(BelneVel.PlugIn.IPlugInDisplay piDisp, bool setFocus) {
			if (busy && BelneVel.WindowLayout.TraceSwitches.General.TraceVerbose) {
				System.Diagnostics.Trace.WriteLine("IWindowLayouter.ShowDisplay: WindowLayouter busy!");
			}
			busy = true;
			try {
				// Shows the display with empty parameters and no command, so SimpleShow passes it
				// an empty array.
				ShowDisplayInternal(piDisp, new object[]{}, null, setFocus);
			} catch(System.Exception e) {
				if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
					System.Diagnostics.Trace.Fail("WindowLayouter ShowDisplay", e.Message);
				}
				throw;
			} finally {
				busy = false;
			}
		}
		
		/// <summary>
		/// Shows specified display
		/// </summary>
		/// <param name="piDisp">Plugin display to show</param>
		void IWindowLayouter.ShowDisplay(BelneVel.PlugIn.IPlugInDisplay piDisp) {
			((IWindowLayouter)(this)).ShowDisplay(piDisp, true);
		}
		#endregion

		#region IWindowLayouter.Next(Prev)Panel
		/// <summary>
		/// Selects next panel
		/// </summary>
		void IWindowLayouter.NextPanel() {
			if (busy && BelneVel.WindowLayout.TraceSwitches.General.TraceVerbose) {
				System.Diagnostics.Trace.WriteLine("IWindowLayouter.NextPanel: WindowLayouter busy!");
			}
			busy = true;
			try {
				// Moves forward through the visible panels, or to the modal panel if one is set.
				SelectNextPanel(true);
			} catch(System.Exception e) {
				if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
					System.Diagnostics.Trace.Fail("WindowLayouter NextPanel", e.Message);
				}
				throw;
			} finally {
				busy = false;
			}
		}

		/// <summary>
		/// Selects prev panel
		/// </summary>
		void IWindowLayouter.PreviousPanel() {
			if (busy && BelneVel.WindowLayout.TraceSwitches.General.TraceVerbose) {
				System.Diagnostics.Trace.WriteLine("IWindowLayouter.PreviousPanel: WindowLayouter busy!");
			}
			busy = true;
			try {
				// Same as NextPanel, walking the visible panels in reverse order.
				SelectNextPanel(false);
			} catch(System.Exception e) {
				if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
					System.Diagnostics.Trace.Fail("WindowLayouter PreviousPanel", e.Message);
				}
				throw;
			} finally {
				busy = false;
			}
		}
		#endregion

		#region IWindowLayouter.CurrentPanelPlacement
		/// <summary>
		/// Gets the current panel placement
		/// </summary>
		BelneVel.PlugIn.DispPlacement IWindowLayouter.CurrentPanelPlacement {
			get {return currentPlacement;}
		}

		/// <summary>
		/// formerPlacement takes the old current placement only when the two differ. Trace from the
		/// start values: with former Bottom and current Bottom, setting Left leaves former at
		/// Bottom and makes current Left. Setting Right after that makes former Left and current
		/// Right.
		/// </summary>
		void SetCurrentPlacement(BelneVel.PlugIn.DispPlacement newValue) {
			if (currentPlacement != newValue) {
				if (formerPlacement != currentPlacement) {
					formerPlacement = currentPlacement;
				} else if(formerPlacement == BelneVel.PlugIn.DispPlacement.None) {
					formerPlacement = newValue;
				}
				currentPlacement = newValue;
			}
		}

		#endregion

		#region IWindowLayouter.GetDisplay(panelPlacement)
		/// <summary>
		/// Gets the current display in the panel referenced by placement
		/// </summary>
		/// <param name="panelPlacement">Placement of the panel</param>
		/// <returns>The Display</returns>
		BelneVel.PlugIn.IPlugInDisplay IWindowLayouter.GetDisplay(BelneVel.PlugIn.DispPlacement panelPlacement) {
			// Returns the first child (Controls[0]) of the panel, which this class treats as the
			// panel's front display. The result is null for placement None, an invisible panel, an
			// empty panel, or a first child that is not an IPlugInDisplay.
			if (busy && BelneVel.WindowLayout.TraceSwitches.General.TraceVerbose) {
				System.Diagnostics.Trace.WriteLine("IWindowLayouter.GetDisplay: WindowLayouter busy!");
			}
			busy = true;
			try {
				BelneVel.PlugIn.IPlugInDisplay ret = null;
				SubPanel sp = GetDisplayPanel(panelPlacement);
				if (sp != null && sp.Visible) {
					if (sp.Controls.Count > 0) {
						ret = sp.Controls[0] as BelneVel.PlugIn.IPlugInDisplay;
					}
				}
				return ret;
			} catch(System.Exception e) {
				if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
					System.Diagnostics.Trace.Fail("WindowLayouter ShowDisplayInternal", e.Message);
				}
				throw;
			} finally {
				busy = false;
			}
		}
		#endregion

		#region IWindowLayouter.ChangeCommandBarMode

		event BelneVel.PlugIn.ChangeCommandBarModeEventHandler changeCommandBarModeEvent;

		event BelneVel.PlugIn.ChangeCommandBarModeEventHandler IWindowLayouter.ChangeCommandBarMode {
			add { changeCommandBarModeEvent += value; }
			remove { changeCommandBarModeEvent -= value; }
		}
			
		/// <summary>
		/// Raises ChangeCommandBarMode with the given mode to every subscriber, without checking
		/// whether the mode changed.
		/// </summary>
		private void RaiseChangeCommandBarModeInternal(BelneVel.PlugIn.CmdBarMode mode) {
			if (changeCommandBarModeEvent != null) {
				changeCommandBarModeEvent(this, new BelneVel.PlugIn.ChangeCommandBarModeEventArgs(mode));
			}
		}

		/// <summary>
		/// Calls the changed event
		/// </summary>
		internal void RaiseChangeCommandBarMode(BelneVel.PlugIn.CmdBarMode mode) {
			// Goes through LastCmdBarMode, so subscribers hear only about real changes.
			LastCmdBarMode = mode;
		}

		#endregion

		#region IWindowLayouter.CommandBarMode
		/// <summary>
		/// Returns the enabled items of all panels
		/// </summary>
		BelneVel.PlugIn.CmdBarMode IWindowLayouter.CommandBarMode {
			get {
				return GetCurrentCommandBarMode();
			}
		}

		/// <summary>
		/// Combines the AllTypes bits from the current display of each visible panel with all bits
		/// of the layouter's current display. DisplayNone is added when there is no current
		/// display. Example: a visible left panel whose display reports AllTypes bits plus other
		/// bits contributes only the AllTypes part. The focused display contributes every bit it
		/// reports.
		/// </summary>
		BelneVel.PlugIn.CmdBarMode GetCurrentCommandBarMode() {
			BelneVel.PlugIn.CmdBarMode mode = BelneVel.PlugIn.CmdBarMode.None;

			if (RightPanel.Visible && RightPanel.CurrentDisplay != null) {
				mode |= RightPanel.CurrentDisplay.CommandBarMode & BelneVel.PlugIn.CmdBarMode.AllTypes;
			}
			if (LeftPanel.Visible && LeftPanel.CurrentDisplay != null) {
				mode |= LeftPanel.CurrentDisplay.CommandBarMode & BelneVel.PlugIn.CmdBarMode.AllTypes;
			}
			if (BottomPanel.Visible && BottomPanel.CurrentDisplay != null) {
				mode |= BottomPanel.CurrentDisplay.CommandBarMode & BelneVel.PlugIn.CmdBarMode.AllTypes;
			}
			BelneVel.PlugIn.IPlugInDisplay curDisp = ((IWindowLayouter)(this)).CurrentDisplay;
			if (curDisp != null) {
				mode |= curDisp.CommandBarMode;
			} else {
				mode |= BelneVel.PlugIn.CmdBarMode.DisplayNone;
			}
			return mode;
		}
		#endregion

		#region IWindowLayouter.ModalChanged

		event System.EventHandler modalChangedEvent;
		
		event System.EventHandler IWindowLayouter.ModalChanged {
			add {modalChangedEvent += value;}
			remove {modalChangedEvent -= value;}
		}
		
		bool IWindowLayouter.IsModal {
			get {
				// Modal depends only on the placement, even when the modal panel holds no display.
				return ModalPlacement != BelneVel.PlugIn.DispPlacement.None;
			}
		}

		BelneVel.PlugIn.IPlugInDisplay IWindowLayouter.ModalDisplay {
			get {
				// Goes through GetDisplay, so the result is null for an invisible or empty modal
				// panel. Reading it also sets busy and clears it again on return, even inside
				// another busy section.
				return ((IWindowLayouter)(this)).GetDisplay(ModalPlacement);
			}
		}

		BelneVel.PlugIn.DispPlacement ModalPlacement {
			get {return _modalPlacement;}
			set {
				if (_modalPlacement != value) {
					_modalPlacement = value;
					// A move from one modal panel to another changes ModalDisplay, so it is
					// reported as well.
					if (modalChangedEvent != null) {
						modalChangedEvent(this, System.EventArgs.Empty);
					}
				}
			}
		}
		#endregion

		#region IWindowLayouter.CurrentDisplayChanged

		event CurrentDisplayChangedEventHandler currentDisplayChangedEvent;

		event CurrentDisplayChangedEventHandler IWindowLayouter.CurrentDisplayChanged {
			add {currentDisplayChangedEvent += value;}
			remove {currentDisplayChangedEvent -= value;}
		}
			
		BelneVel.PlugIn.IPlugInDisplay IWindowLayouter.CurrentDisplay {
			get {return currentDisplay;}
		}

		BelneVel.PlugIn.CmdBarMode lastCmdBarMode;

		/// <summary>
		/// The setter forwards to subscribers only when the value differs, so repeated
		/// recomputation of the same mode raises nothing.
		/// </summary>
		BelneVel.PlugIn.CmdBarMode LastCmdBarMode {
			get {return lastCmdBarMode;}
			set {
				if (value != lastCmdBarMode) {
					lastCmdBarMode = value;
					RaiseChangeCommandBarModeInternal(value);
				}
			}
		}

		/// <summary>
		/// Sets the currently active Display,
		/// if a modal Display is activ it is not changed
		/// </summary>
		/// <param name="piDisplay">The new Display, may be null</param>
		internal void SetCurrentDisplay(BelneVel.PlugIn.IPlugInDisplay piDisplay) {
			// While a modal display exists, any other display passed here is refused. The current
			// display is selected again instead, so focus stays in the modal panel.
			if (BelneVel.WindowLayout.TraceSwitches.General.TraceVerbose) {
				System.Diagnostics.Debug.WriteLine("SetCurrentDisplay: " + (piDisplay != null ? piDisplay.Name : "null"));
			}
			if (((IWindowLayouter)(this)).ModalDisplay != null) {
				if (BelneVel.WindowLayout.TraceSwitches.General.TraceWarning) {
					System.Diagnostics.Trace.Assert(!(((IWindowLayouter)(this)).ModalDisplay == piDisplay));
				}
				if (((IWindowLayouter)(this)).ModalDisplay != piDisplay) {
					currentDisplay.Select();
					return;
				}
			}
			// Sync ActiveControl and currentDisplay
			if (piDisplay != null && piDisplay != this.ActiveControl) {
				this.ActiveControl = (System.Windows.Forms.Control)piDisplay;
			}

			if (currentDisplay != piDisplay) {
				// The placement comes from the display's parent panel. CurrentDisplayChanged is
				// raised before the command bar mode is recomputed, so subscribers see the new
				// display and placement first.
				currentDisplay = piDisplay;
				if (currentDisplay != null) {
					SubPanel sp = currentDisplay.Parent as SubPanel;
					SetCurrentPlacement(sp.Placement);
					if (BelneVel.WindowLayout.TraceSwitches.General.TraceInfo) {
						System.Diagnostics.Trace.WriteLine("NEW CurrentDisplay: " + piDisplay.Name + ", " + currentPlacement.ToString());
					}
				} else {
					// Clearing the display sets the placement to None. GetNextPanel then falls
					// back to the bottom panel when it has no panel to start from.
					SetCurrentPlacement(BelneVel.PlugIn.DispPlacement.None);
				}
				// Changed from outside not triggered by us:
				// update commandBarMode accordingly.
				if (currentDisplayChangedEvent != null) {
					CurrentDisplayChangedEventArgs ea = new CurrentDisplayChangedEventArgs(currentDisplay, currentPlacement);
					currentDisplayChangedEvent(this, ea);
				}
				UpdateCommandBarMode();
			} else if (currentDisplay != null) {
				// Selecting the same display again still re-reads its panel, so the placement
				// matches the display's present parent.
				SubPanel sp = currentDisplay.Parent as SubPanel;
				SetCurrentPlacement(sp.Placement);
			}
			if (BelneVel.WindowLayout.TraceSwitches.General.TraceVerbose) {
				System.Diagnostics.Debug.WriteLine("currentDisplay: " + (currentDisplay != null ? currentDisplay.Name : "null"));
			}
		}

		/// <summary>
		/// Recomputes the mode from the panels and the current display, then raises the change
		/// event only if the mode differs.
		/// </summary>
		void UpdateCommandBarMode() {
			LastCmdBarMode = ((IWindowLayouter)(this)).CommandBarMode;
		}

		#endregion
	
		#region IWindowLayouter.DisplayRemoving

		event BeforeDisplayOperationEventHandler displayRemovingEvent;
		event BeforeDisplayOperationEventHandler IWindowLayouter.DisplayRemoving {
			add { displayRemovingEvent += value; }
			remove { displayRemovingEvent -= value; }
		}

		/// <summary>
		/// Returns the Cancel flag after all subscribers have run, so any one of them can veto.
		/// With no subscribers the result is false and the removal goes ahead.
		/// </summary>
		internal bool RaiseDisplayRemoving(BelneVel.PlugIn.IPlugInDisplay display, BelneVel.PlugIn.DispPlacement placement) {
			if (displayRemovingEvent != null) {
				BeforeDisplayOperationEventArgs ea = new BeforeDisplayOperationEventArgs(display, placement);
				displayRemovingEvent(this, ea);
				return ea.Cancel;
			}
			return false;
		}

		#endregion
	
		#region IWindowLayouter.DisplayRemoved

		event AfterDisplayOperationEventHandler displayRemovedEvent;
		event AfterDisplayOperationEventHandler IWindowLayouter.DisplayRemoved {
			add { displayRemovedEvent += value; }
			remove { displayRemovedEvent -= value; }
		}

		internal void RaiseDisplayRemoved(BelneVel.PlugIn.IPlugInDisplay display, BelneVel.PlugIn.DispPlacement placement) {
			// Recomputed before subscribers are told, so a handler that reads CommandBarMode gets
			// the mode without the removed display.
			UpdateCommandBarMode();
			if (displayRemovedEvent != null) {
				AfterDisplayOperationEventArgs ea = new AfterDisplayOperationEventArgs(display, placement);
				displayRemovedEvent(this, ea);
			}
		}

		#endregion
	
		#region IWindowLayouter.DisplayAdding

		event BeforeDisplayOperationEventHandler displayAddingEvent;
		event BeforeDisplayOperationEventHandler IWindowLayouter.DisplayAdding {
			add { displayAddingEvent += value; }
			remove { displayAddingEvent -= value; }
		}

		/// <summary>
		/// Same veto protocol as DisplayRemoving, checked by AddDisplay before the control is added
		/// to the panel.
		/// </summary>
		internal bool RaiseDisplayAdding(BelneVel.PlugIn.IPlugInDisplay display, BelneVel.PlugIn.DispPlacement placement) {
			if (displayAddingEvent != null) {
				BeforeDisplayOperationEventArgs ea = new BeforeDisplayOperationEventArgs(display, placement);
				displayAddingEvent(this, ea);
				return ea.Cancel;
			}
			return false;
		}

		#endregion
	
		#region IWindowLayouter.DisplayAdded

		event AfterDisplayOperationEventHandler displayAddedEvent;
		event AfterDisplayOperationEventHandler IWindowLayouter.DisplayAdded {
			add { displayAddedEvent += value; }
			remove { displayAddedEvent -= value; }
		}

		/// <summary>
		/// Raised by AddDisplay after the control is in the panel and before it is shown.
		/// </summary>
		internal void RaiseDisplayAdded(BelneVel.PlugIn.IPlugInDisplay display, BelneVel.PlugIn.DispPlacement placement) {
			if (displayAddedEvent != null) {
				AfterDisplayOperationEventArgs ea = new AfterDisplayOperationEventArgs(display, placement);
				displayAddedEvent(this, ea);
			}
		}

		#endregion
	
		#region IWindowLayouter.DisplayShowing

		event BeforeDisplayOperationEventHandler displayShowingEvent;
		event BeforeDisplayOperationEventHandler IWindowLayouter.DisplayShowing {
			add { displayShowingEvent += value; }
			remove { displayShowingEvent -= value; }
		}

		/// <summary>
		/// Same veto protocol. ShowDisplayInternal checks it only for displays that are not yet
		/// visible.
		/// </summary>
		internal bool RaiseDisplayShowing(BelneVel.PlugIn.IPlugInDisplay display, BelneVel.PlugIn.DispPlacement placement) {
			if (displayShowingEvent != null) {
				BeforeDisplayOperationEventArgs ea = new BeforeDisplayOperationEventArgs(display, placement);
				displayShowingEvent(this, ea);
				return ea.Cancel;
			}
			return false;
		}

		#endregion
	
		#region IWindowLayouter.DisplayShowed

		event AfterDisplayOperationEventHandler displayShowedEvent;
		event AfterDisplayOperationEventHandler IWindowLayouter.DisplayShowed {
			add { displayShowedEvent += value; }
			remove { displayShowedEvent -= value; }
		}

		/// <summary>
		/// Raised by ShowDisplayInternal only after a hidden display has become both visible and
		/// current.
		/// </summary>
		internal void RaiseDisplayShowed(BelneVel.PlugIn.IPlugInDisplay display, BelneVel.PlugIn.DispPlacement placement) {
			if (displayShowedEvent != null) {
				AfterDisplayOperationEventArgs ea = new AfterDisplayOperationEventArgs(display, placement);
				displayShowedEvent(this, ea);
			}
		}

		#endregion
	
		#region IWindowLayouter.DisplayHiding

		event BeforeDisplayOperationEventHandler displayHidingEvent;
		event BeforeDisplayOperationEventHandler IWindowLayouter.DisplayHiding {
			add { displayHidingEvent += value; }
			remove { displayHidingEvent -= value; }
		}

		/// <summary>
		/// Same veto protocol as the other before-events. This class never calls it.
		/// </summary>
		internal bool RaiseDisplayHiding(BelneVel.PlugIn.IPlugInDisplay display, BelneVel.PlugIn.DispPlacement placement) {
			if (displayHidingEvent != null) {
				BeforeDisplayOperationEventArgs ea = new BeforeDisplayOperationEventArgs(display, placement);
				displayHidingEvent(this, ea);
				return ea.Cancel;
			}
			return false;
		}

		#endregion
	
		#region IWindowLayouter.DisplayHided

		event AfterDisplayOperationEventHandler displayHidedEvent;
		event AfterDisplayOperationEventHandler IWindowLayouter.DisplayHided {
			add { displayHidedEvent += value; }
			remove { displayHidedEvent -= value; }
		}

		internal void RaiseDisplayHided(BelneVel.PlugIn.IPlugInDisplay display, BelneVel.PlugIn.DispPlacement placement) {
			if (displayHidedEvent != null) {
				AfterDisplayOperationEventArgs ea = new AfterDisplayOperationEventArgs(display, placement);
				displayHidedEvent(this, ea);
			}
		}

		#endregion
	
		/// <summary>
		/// A plain field accessor. Setting it neither arranges the panels nor notifies anyone.
		/// </summary>
		BelneVel.WindowLayout.State.DisplayState Arrangement {
			get {return arrangement;}
			set {arrangement = value;}
		}
		
		protected IWindowLayouter thisWindowLayouter {
			get {return this;}
		}

		/// <summary>
		/// Internal read access to the arrangement state.
		/// </summary>
		internal BelneVel.WindowLayout.State.DisplayState CurrentState {
			get {return Arrangement;}
		}

		/// <summary>
		/// Set while ShowDisplayInternal runs. On re-entry it only triggers a verbose trace and
		/// does not block the call.
		/// </summary>
		bool showDisplayInternalActive = false;
		bool showDisplayInternalActiveSecond = false;
		/// <summary>
		/// Shows a display and its parameters or command in its panel, within the limits of the
		/// modal state, and moves focus only when asked and allowed. Failures are traced and
		/// swallowed here rather than rethrown.
		/// </summary>
		void ShowDisplayInternal(BelneVel.PlugIn.IPlugInDisplay piDisp, object[] parameter, BelneVel.KRCModel.Commands.CommandIdentifyer command, bool setFocus) {
			// BUG #4621, don't show displays in window hidden by parent
			if (!Visible || Parent == null) {
				// Does nothing while the layouter is hidden or detached from a parent, even if a
				// command was given.
				return;
			}

			if (showDisplayInternalActive && BelneVel.WindowLayout.TraceSwitches.General.TraceVerbose) {
				System.Diagnostics.Trace.Fail("WindowLayouter ShowDisplayInternal re-entered! " + piDisp.Name);
			}
			showDisplayInternalActive = true;
			try {
				// Focus is pulled into the layouter only when its form is the active form, so an
				// inactive application does not steal focus.
				bool active = IsApplicationActive(this);
				if (active && !this.ContainsFocus && !this.Focus()) {
					this.Select();
				}

				// A display that cannot be shown still runs its command. Parameters are dropped in
				// that case.
				if (!piDisp.CanBeDisplayed) {
					if (command != null) {
						piDisp.InvokeCommand(command);
					}
					return;
				}

				// Kept so DisplayShowed fires only if this call changed the current display.
				BelneVel.PlugIn.IPlugInDisplay formerCurrentDisplay = currentDisplay;

				SubPanel sp = GetDisplayPanel(piDisp);
				// While another panel is modal, a non-fullmodal display in the modal panel is
				// re-shown only if it is already current. In any other panel it is shown without
				// focus.
				if (((IWindowLayouter)(this)).ModalDisplay != null &&
				   piDisp.DisplayStyle != BelneVel.PlugIn.DisplayStyleFlags.FullModalWindow) {
					if (ModalPlacement == sp.Placement) {
						if (currentDisplay == piDisp) {
							// #3139: show and select modal display if it is called again
							SimpleShow(piDisp, parameter, command);
						}
						return;
					} else {
						setFocus = false;
					}
				}

				bool wasVisible = piDisp.Visible;
				// BUG #4271, #3962 make show non reentrant
				if (!wasVisible && RaiseDisplayShowing(piDisp, sp.Placement)) {
					return;
				}

				// Shows the display inside its sub panel. Auto close is requested only for the
				// right panel.
				sp.ShowDisplay(piDisp, setFocus, sp.Placement == BelneVel.PlugIn.DispPlacement.Right && autoClose);
				// BUG #5873 ( ! visible display set to current display) and show command
				if (piDisp.Parent != null && sp.Controls[0] == piDisp) {
					SimpleShow(piDisp, parameter, command);
				} else {
					setFocus = false;
					if (BelneVel.WindowLayout.TraceSwitches.General.TraceWarning) {
						System.Diagnostics.Trace.WriteLine("WindowLayouter.ShowDisplayInternal: New Display not visible: " + piDisp.Name);
					}
				}
				// BUG #3626 don't select display if not active
				if (setFocus) {
					// Selects a new display only when no modal display exists. Otherwise, if the
					// current display has lost focus, it is selected again.
					if (piDisp != currentDisplay && piDisp.Parent != null && ((IWindowLayouter)this).ModalDisplay == null) {
						if (BelneVel.WindowLayout.TraceSwitches.General.TraceInfo) {
							System.Diagnostics.Trace.WriteLine("WindowLayouter.ShowDisplayInternal: New display not selected: " + piDisp.Name);
						}
						piDisp.Select();
					}
					else if (currentDisplay != null && !currentDisplay.ContainsFocus) {
						if (BelneVel.WindowLayout.TraceSwitches.General.TraceInfo) {
							System.Diagnostics.Trace.WriteLine("WindowLayouter.ShowDisplayInternal: Current display not selected: " + piDisp.Name);
						}
						currentDisplay.Select();
					}
				}
				// Panel enabling can change while showing, so the modal restriction is applied
				// again afterwards.
				if (ModalPlacement != BelneVel.PlugIn.DispPlacement.None) {
					DisableNonModalPanels(ModalPlacement);
				}
				// Example: a hidden display shown with setFocus false leaves the current display
				// as it was, so no DisplayShowed event is raised even though the display became
				// visible.
				if (!wasVisible && formerCurrentDisplay != currentDisplay && piDisp.Visible) {
					RaiseDisplayShowed(piDisp, sp.Placement);
				}
			} catch(System.Exception e) {
				if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
					System.Diagnostics.Trace.Fail("WindowLayouter ShowDisplayInternal", e.Message);
				}
			}
			finally {
				if (showDisplayInternalActiveSecond) {
					showDisplayInternalActiveSecond = false;
				} else {
					showDisplayInternalActive = false;
				}
			}
		}

		/// <summary>
		/// A command takes precedence, and the parameters are then ignored.
		/// </summary>
		void SimpleShow(BelneVel.PlugIn.IPlugInDisplay piDisp, object[] parameter, BelneVel.KRCModel.Commands.CommandIdentifyer command) {
			if (command != null) {
				piDisp.Show(command);
			} else {
				piDisp.Show(parameter);
			}
		}
	
		/// <summary>
		/// Returns the display's parent panel, or null if the parent is missing or not a SubPanel.
		/// </summary>
		SubPanel GetDisplayPanel(BelneVel.PlugIn.IPlugInDisplay piDisplay) {
			if (piDisplay == null) {
				throw new System.ArgumentNullException("piDisplay");
			}
			return piDisplay.Parent as SubPanel;
		}
	
		/// <summary>
		/// Resolves placement None by role. Designer, Editor and GoToApplication go left, and
		/// Debugger goes bottom. A Tool goes to the panel opposite the current display, or right if
		/// there is none. Any other role goes right. Example: a Tool added while the current
		/// display sits in the bottom panel lands in the left panel.
		/// </summary>
		SubPanel GetDisplayPanel(BelneVel.PlugIn.DispPlacement placement, BelneVel.PlugIn.PlugInRole role) {
			if (placement == BelneVel.PlugIn.DispPlacement.None) {
				switch(role) {
					case BelneVel.PlugIn.PlugInRole.Designer:
					case BelneVel.PlugIn.PlugInRole.Editor:
					case BelneVel.PlugIn.PlugInRole.GoToApplication:
						placement = BelneVel.PlugIn.DispPlacement.Left;
						break;
					case BelneVel.PlugIn.PlugInRole.Debugger:
						placement = BelneVel.PlugIn.DispPlacement.Bottom;
						break;
					case BelneVel.PlugIn.PlugInRole.Tool:
						if (currentDisplay != null) {
							// The cast throws if the current display's parent is not a SubPanel.
							switch(((SubPanel)currentDisplay.Parent).Placement) {
								case BelneVel.PlugIn.DispPlacement.Left:
									placement = BelneVel.PlugIn.DispPlacement.Right;
									break;
								case BelneVel.PlugIn.DispPlacement.Right:
									placement = BelneVel.PlugIn.DispPlacement.Left;
									break;
								case BelneVel.PlugIn.DispPlacement.Bottom:
									placement = BelneVel.PlugIn.DispPlacement.Left;
									break;
							}
						} else {
							placement = BelneVel.PlugIn.DispPlacement.Right;
						}
						break;
					default:
						placement = BelneVel.PlugIn.DispPlacement.Right;
						break;
				}
			}
			return GetDisplayPanel(placement);
		}

		/// <summary>
		/// Maps a placement to its panel. None and any other value give null.
		/// </summary>
		SubPanel GetDisplayPanel(BelneVel.PlugIn.DispPlacement placement) {
			SubPanel ret = null;
			switch(placement) {
				case BelneVel.PlugIn.DispPlacement.Left:
					ret = LeftPanel;
					break;
				case BelneVel.PlugIn.DispPlacement.Right:
					ret = RightPanel;
					break;
				case BelneVel.PlugIn.DispPlacement.Bottom:
					ret = BottomPanel;
					break;
			}
			return ret;
		}

		internal void SelectFormerPanel() {
			SelectFormerPanel(formerPlacement);
		}

		/// <summary>
		/// The parameter hides the field of the same name. Selects the former panel if it is
		/// visible. Otherwise it moves forward from the current panel, unless the state is Nothing.
		/// </summary>
		internal void SelectFormerPanel(BelneVel.PlugIn.DispPlacement formerPlacement) {
			if (!Enabled) {
				return;
			}

			SubPanel sp = GetDisplayPanel(formerPlacement);
			if (sp != null && sp.Visible)
				SelectPanel(sp);
			else {
				if (CurrentState != BelneVel.WindowLayout.State.Nothing.Instance)
					SelectNextPanel(GetDisplayPanel(currentPlacement), true);
			}
		}

		void SelectNextPanel(bool forward) {
			if (CurrentState != BelneVel.WindowLayout.State.Nothing.Instance)
				SelectNextPanel(GetDisplayPanel(currentPlacement), forward);
		}
	
		/// <summary>
		/// While a panel is modal, that panel is selected regardless of direction.
		/// </summary>
		void SelectNextPanel(SubPanel panel, bool forward) {
			if (CurrentState == BelneVel.WindowLayout.State.Nothing.Instance) {
				return;
			}
			SubPanel sp;
			if (ModalPlacement != BelneVel.PlugIn.DispPlacement.None) {
				sp = GetDisplayPanel(ModalPlacement);
			} else {
				sp = GetNextPanel(panel, forward);
			}
			SelectPanel(sp);
		}
	
		/// <summary>
		/// Focuses the panel's front display when the application is active, and falls back to
		/// Select when it is not or when Focus fails. It then makes that display current. A null or
		/// empty panel throws inside the try, which counts as an error.
		/// </summary>
		void SelectPanel(BelneVel.WindowLayout.SubPanel panel) {
			if (!Enabled) {
				return;
			}
			if (CurrentState == BelneVel.WindowLayout.State.Nothing.Instance) {
				return;
			}
			bool error = false;
			try {
				// BUG #3626 don't select display if not active
				bool hasFocus = false;
				if (IsApplicationActive(this)) {
					hasFocus = panel.Controls[0].Focus();
				}
				if (!hasFocus) {
					panel.Controls[0].Select();
				}
				SetCurrentDisplay((BelneVel.PlugIn.IPlugInDisplay)panel.Controls[0]);
			} catch(System.Exception e) {
				if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
					System.Diagnostics.Trace.Fail("WindowLayouter SelectPanel", e.Message);
				}
				error = true;
			}
			// On failure the next panel forward is tried, at most twice in a row: that reaches
			// each other panel once, and the walk ends when every panel fails.
			if (error && selectPanelRetries < 2) {
				selectPanelRetries++;
				SelectNextPanel(panel, true);
				selectPanelRetries--;
			}
		}
	
		/// <summary>
		/// Forward order is Left, Right, Bottom and back to Left. Panels that are not visible are
		/// skipped. If no other panel is visible, the start panel itself is returned, or null when
		/// the start was null. Example: from Left going forward with Right hidden and Bottom
		/// visible, the result is Bottom.
		/// </summary>
		SubPanel GetNextPanel(SubPanel panel, bool forward) {
			SubPanel ret = panel;
			BelneVel.PlugIn.DispPlacement pos;
			if (panel != null) {
				pos = panel.Placement;
			} else if (currentPlacement != BelneVel.PlugIn.DispPlacement.None) {
				pos = currentPlacement;
			} else {
				pos = BelneVel.PlugIn.DispPlacement.Bottom;
			}

			switch(pos)
			{
				case BelneVel.PlugIn.DispPlacement.Left:
					if (forward) {
						if (RightPanel.Visible) {
							ret = RightPanel;
						} else if (BottomPanel.Visible) {
							ret = BottomPanel;
						}
					} else {
						if (BottomPanel.Visible) {
							ret = BottomPanel;
						} else if (RightPanel.Visible) {
							ret = RightPanel;
						}
					}
					break;
				case BelneVel.PlugIn.DispPlacement.Right:
					if (forward) {
						if (BottomPanel.Visible) {
							ret = BottomPanel;
						} else if (LeftPanel.Visible) {
							ret = LeftPanel;
						}
					} else {
						if (LeftPanel.Visible) {
							ret = LeftPanel;
						} else if (BottomPanel.Visible) {
							ret = BottomPanel;
						}
					}
					break;
				case BelneVel.PlugIn.DispPlacement.Bottom:
					if (forward) {
						if (LeftPanel.Visible) {
							ret = LeftPanel;
						} else if (RightPanel.Visible) {
							ret = RightPanel;
						}
					} else {
						if (RightPanel.Visible) {
							ret = RightPanel;
						} else if (LeftPanel.Visible) {
							ret = LeftPanel;
						}
					}
					break;
			}
			return ret;
		}

		/// <summary>
		/// Returns the current panel if it is visible. Otherwise it walks the cycle of visible
		/// panels from the next one back to the start and keeps the most dominant by
		/// ComparePanelState. Ties go to Left first, then Right over anything that is not Left.
		/// </summary>
		SubPanel FindDominantPanel() {
			SubPanel ret = GetDisplayPanel(((IWindowLayouter)(this)).CurrentPanelPlacement);
			if (ret.Visible) {
				return ret;
			}
			SubPanel sp = GetNextPanel(ret, true);
			SubPanel last = sp;
			do {
				int change = ComparePanelState(sp, ret);
				if (change > 0) {
					ret = sp;
				} else if (change == 0) {
					if (sp.Placement == BelneVel.PlugIn.DispPlacement.Left) {
						ret = sp;
					} else if (sp.Placement == BelneVel.PlugIn.DispPlacement.Right && ret.Placement != BelneVel.PlugIn.DispPlacement.Left) {
						ret = sp;
					}
				}
				sp = GetNextPanel(sp, true);
			} while(sp != last);
			return ret;
		}

		/// <summary>
		/// Trace of the rules: any FullModalWindow side wins. Minimized beats AutoHide and loses to
		/// other modes. AutoHide loses to everything except AutoHide, which ties. Other modes beat
		/// a different mode. Equal Minimized or equal other modes are decided by formerPlacement,
		/// and are a tie when neither side is the former panel.
		/// </summary>
		int ComparePanelState(SubPanel lhs, SubPanel rhs) {
			// Return 1 if lhs is more dominant than rhs, 0 if equal, else -1

			if (lhs.CurrentStyle == BelneVel.PlugIn.DisplayStyleFlags.FullModalWindow) {
				return 1;
			} else if (rhs.CurrentStyle == BelneVel.PlugIn.DisplayStyleFlags.FullModalWindow) {
				return -1;
			}
			switch(lhs.CurrentMode) {
				case BelneVel.PlugIn.DispMode.Minimized:
					if (rhs.CurrentMode == BelneVel.PlugIn.DispMode.AutoHide) {
						return 1;
					} else if (rhs.CurrentMode == BelneVel.PlugIn.DispMode.Minimized) {
						if (lhs.Placement == formerPlacement) {
							return 1;
						} else if (rhs.Placement == formerPlacement) {
							return -1;
						} else {
							return 0;
						}
					} else {
						return -1;
					}
				case BelneVel.PlugIn.DispMode.AutoHide:
					if (rhs.CurrentMode == BelneVel.PlugIn.DispMode.AutoHide) {
						return 0;
					} else {
						return -1;
					}
				default:
					if (lhs.CurrentMode == rhs.CurrentMode) {
						if (lhs.Placement == formerPlacement) {
							return 1;
						} else if (rhs.Placement == formerPlacement) {
							return -1;
						} else {
							return 0;
						}
					} else {
						return 1;
					}
			}
		}

		/// <summary>
		/// Sets or clears modality from the dominant panel's style. It switches selection and
		/// re-applies the panel mode only when that panel is not already the current one.
		/// </summary>
		void SelectDominatPanel() {
			SubPanel sp = FindDominantPanel();
			if (sp.CurrentStyle == BelneVel.PlugIn.DisplayStyleFlags.FullModalWindow) {
				ModalPlacement = sp.Placement;
				sp.Enabled = true;
			} else {
				ModalPlacement = BelneVel.PlugIn.DispPlacement.None;
				DisableNonModalPanels(ModalPlacement);
			}
			if (sp != GetDisplayPanel(((IWindowLayouter)(this)).CurrentPanelPlacement)) {
				SelectPanel(sp);
				SetPanelMode(sp);
			}
		}

		/// <summary>
		/// Lets the current state react to the panel's mode. Failures are traced and swallowed.
		/// </summary>
		void SetPanelMode(SubPanel panel) {
			lock(this) {
				try {
					CurrentState.ChangedPanelMode(this, panel);
				} catch(System.Exception e) {
					if (BelneVel.WindowLayout.TraceSwitches.General.TraceError) {
						System.Diagnostics.Trace.Fail("WindowLayouter SetPanelMode", e.Message);
					}
				}
			}
		}

		/// <summary>
		/// True only when the form containing the control is the application's active form. It is
		/// false when another application or form is active.
		/// </summary>
		internal static bool IsApplicationActive(System.Windows.Forms.Control ctrl) {
			return (System.Windows.Forms.Form.ActiveForm == ctrl.TopLevelControl);
		}

		#region IWindowLayouter Members


		/// <summary>
		/// Switch to specified Layout from list of
		/// Layouts ("Normal", "RightFullSize", ")
		/// </summary>
		/// <param name="layout">Identifier of arrangement</param>
		public void Arrange(string layout) {
			// An unknown name keeps the current arrangement but still applies it again.
			switch(layout) {
				case "Nothing":
					Arrangement = BelneVel.WindowLayout.State.Nothing.Instance;
					break;
				case "Normal":
					Arrangement = BelneVel.WindowLayout.State.All.Instance;
					break;
				case "BottomFullSize":
					Arrangement = BelneVel.WindowLayout.State.BottomFullSize.Instance;
					break;
				case "LeftBottomVertical":
					Arrangement = BelneVel.WindowLayout.State.LeftBottomVertical.Instance;
					break;
				case "LeftFullHeight":
					Arrangement = BelneVel.WindowLayout.State.LeftFullHeight.Instance;
					break;
				case "LeftFullSize":
					Arrangement = BelneVel.WindowLayout.State.LeftFullSize.Instance;
					break;
				case "LeftFullWidth":
					Arrangement = BelneVel.WindowLayout.State.LeftFullWidth.Instance;
					break;
				case "LeftTop":
					Arrangement = BelneVel.WindowLayout.State.LeftTop.Instance;
					break;
				case "RightBottomVertical":
					Arrangement = BelneVel.WindowLayout.State.RightBottomVertical.Instance;
					break;
				case "RightFullHeight":
					Arrangement = BelneVel.WindowLayout.State.RightFullHeight.Instance;
					break;
				case "RightFullSize":
					Arrangement = BelneVel.WindowLayout.State.RightFullSize.Instance;
					break;
				case "RightFullWidth":
					Arrangement = BelneVel.WindowLayout.State.RightFullWidth.Instance;
					break;
				case "RightTop":
					Arrangement = BelneVel.WindowLayout.State.RightTop.Instance;
					break;
				case "TopFullHeight":
					Arrangement = BelneVel.WindowLayout.State.TopFullHeight.Instance;
					break;
			}
			// Applied directly rather than through the static ChangeState event. Other layouters
			// are not told, the splitters keep their positions, and choosing Nothing here does not
			// clear the current display as OnChangeState would.
			Arrangement.ArrangePanel(this);
		}

		#endregion

		#region IWindowLayouter DisplayCollections
		/// <summary>
		/// Access to currently hosted Displays on the left panel.
		/// </summary>
		public System.Windows.Forms.Control[] LeftDisplays { 
			get { return CopyPanelDisplays(BelneVel.PlugIn.DispPlacement.Left); }
		}
		/// <summary>
		/// Access to currently hosted Displays on the right panel.
		/// </summary>
		public System.Windows.Forms.Control[] RightDisplays { 
			get { return CopyPanelDisplays(BelneVel.PlugIn.DispPlacement.Right); }
		}
		/// <summary>
		/// Access to currently hosted Displays on the bottom panel.
		/// </summary>
		public System.Windows.Forms.Control[] BottomDisplays { 
			get { return CopyPanelDisplays(BelneVel.PlugIn.DispPlacement.Bottom); }
		}

		/// <summary>
		/// Copy displays of a panel in array
		/// </summary>
		/// <param name="placement">placement of the panel</param>
		/// <returns>array of controls representing IPlugInDisplays</returns>
		System.Windows.Forms.Control[] CopyPanelDisplays(BelneVel.PlugIn.DispPlacement placement) {
			// Copies the controls into a new array, so later adds and removes do not change it.
			// The order follows the panel's Controls, with the front display at index 0. A
			// placement with no panel throws.
			SubPanel panel = GetDisplayPanel(placement);
			System.Windows.Forms.Control[] copy = new System.Windows.Forms.Control[panel.Controls.Count];
			for(int n=0; n<panel.Controls.Count; n++) {
				copy[n] = panel.Controls[n];
			}
			return copy;
		}
		#endregion
	}
}
