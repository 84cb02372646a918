namespace BelneVel.WindowLayout
{
	namespace State
	{
		//===============================================================================
		/// <summary>
		/// RightBottomVertical is the placement mode when RightPanel and
		/// BottomPanel are both visible vertically and no LeftPanel is
		/// displayed.
		/// </summary>
		internal class RightBottomVertical : DisplayState
		{
			//class members
			//--------------
			/// <summary>
			/// RightBottomVertical is a singleton
			/// </summary>
			private static RightBottomVertical theInstance;

			//constructor
			//------------
			//use singleton instead
			internal RightBottomVertical()
			{
			}

			//class methods
			//--------------
			/// <summary>
			/// get the singleton instance
			/// </summary>
			internal static RightBottomVertical Instance
			{
				get
				{
					if(theInstance == null) theInstance = new RightBottomVertical();
					return theInstance;
				}
			}

			//internal methods
			//-----------------
			internal override void ShowPanel(WindowLayouter wh,SubPanel panel)
			{
				// Only a left panel can be missing from this state, so showing it leads to the
				// state with all three panels; showing right or bottom again only re-evaluates
				// their display mode.
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Left:
						// A left panel that arrives in a mode other than NeverVisible is handed to All
						// so that All decides the final state for that mode, instead of staying in
						// All.
						if(panel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							RaiseChangeState(wh,All.Instance.PanelModeChanged(wh,panel)); return; }
						RaiseChangeState(wh,All.Instance);
						break;
					case BelneVel.PlugIn.DispPlacement.Right:
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,PanelModeChanged(wh,panel));
						break;
				}
			}
			/// <summary>
			/// Hiding the bottom panel leaves only the right panel, and hiding the right panel
			/// leaves only the bottom panel, so each maps to the full-size state of the panel that
			/// remains.
			/// </summary>
			internal override void HidePanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Right:
						RaiseChangeState(wh,BottomFullSize.Instance);
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						RaiseChangeState(wh,RightFullSize.Instance);
						break;
				}
			}
			/// <summary>
			/// Returning this keeps the current arrangement. In FullSize mode the right panel may
			/// only take the whole window when the bottom panel allows itself to be covered.
			/// </summary>
			protected override DisplayState PanelModeChangedRight(WindowLayouter wh)
			{
				switch(wh.RightPanel.CurrentMode)
				{
					case BelneVel.PlugIn.DispMode.NeverVisible:
						return RightFullWidth.Instance;
					case BelneVel.PlugIn.DispMode.FullWidth:
						return this;
					case BelneVel.PlugIn.DispMode.Extended:
						return RightFullWidth.Instance;
					case BelneVel.PlugIn.DispMode.FullSize:
						if(!wh.BottomPanel.CanBeCovered ) return this;
						else return RightFullSize_B.Instance ;
					default:
						return this;
				}
			}
			/// <summary>
			/// Mirror of the right-panel rule: bottom in FullSize mode covers the right panel only
			/// when the right panel can be covered.
			/// </summary>
			protected override DisplayState PanelModeChangedBottom(WindowLayouter wh)
			{
				switch(wh.BottomPanel.CurrentMode)
				{
					case BelneVel.PlugIn.DispMode.NeverVisible:
					case BelneVel.PlugIn.DispMode.Extended:
						return RightFullWidth.Instance;
					case BelneVel.PlugIn.DispMode.FullSize:
						if(!wh.RightPanel.CanBeCovered ) return this;
						else return BottomFullSize_R.Instance ;
					default:
						return this;
				}
			}

			/// <summary>
			/// ArrangePanel runs between SuspendLayout and ResumeLayout, so the dock changes below
			/// are laid out once. The finally block resumes layout even when an exception is traced
			/// and rethrown.
			/// </summary>
			internal override void ArrangePanel(WindowLayouter wh)
			{
				try
				{
					wh.SuspendLayout();

					// Panels parked in FullHeightHelper are moved back into the layouter first.
					// Controls.Add removes each control from its old parent, so index 0 always
					// holds the next control and the loop ends when the helper is empty.
					while(wh.FullHeightHelper.Controls.Count>0) {
						wh.Controls.Add(wh.FullHeightHelper.Controls[0]);}
					wh.FullHeightHelper.Visible=false;

					//Select the panels to show...
					wh.VerticalSplitter.Visible=true;
					wh.HorizontalSplitter.Visible=false;
					wh.LeftPanel.Visible=false;
					wh.RightPanel.Visible=true;
					wh.BottomPanel.Visible=true;

					//Do the arangement...
					wh.VerticalSplitter.Dock		= System.Windows.Forms.DockStyle.Right;
					wh.RightPanel.Dock				= System.Windows.Forms.DockStyle.Right;
					wh.BottomPanel.Dock				= System.Windows.Forms.DockStyle.Fill;

					// These indices must match the dock order above. Swapping them would let the
					// Fill panel claim the area before the right-docked controls.
					wh.Controls.SetChildIndex(wh.BottomPanel,0);
					wh.Controls.SetChildIndex(wh.VerticalSplitter,1);
					wh.Controls.SetChildIndex(wh.RightPanel,2);
				}
				catch(System.Exception exc)
				{
					// Trace.Fail is called only when the error trace level is on. The exception is
					// always rethrown, so callers still see the failure.
					if(TraceSwitches.General.TraceError) System.Diagnostics.Trace.Fail("ArrangePanel failed",exc.Message);
					throw;
				}
				finally
				{
					wh.ResumeLayout();
				}
			}
		}

		//===============================================================================
		/// <summary>
		/// RightBottomVertical_L is the state when the left panel is
		/// displayed too. This is a special case, because the other
		/// states share similar parts
		/// </summary>
		internal class RightBottomVertical_L : RightBottomVertical
		{
			//class members
			//--------------
			/// <summary>
			/// RightBottomVertical_L is a singleton
			/// </summary>
			private static RightBottomVertical_L theInstance;

			//constructor
			//------------
			//use singleton instead
			private RightBottomVertical_L()
			{
			}

			//class methods
			//--------------
			/// <summary>
			/// get the singleton instance
			/// </summary>
			internal static RightBottomVertical_L Instance
			{
				get
				{
					if(theInstance == null) theInstance = new RightBottomVertical_L();
					return theInstance;
				}
			}

			//internal methods
			//-----------------
			internal override void ShowPanel(WindowLayouter wh,SubPanel panel)
			{
				// Whichever panel is shown, All decides the target state from that panel's mode,
				// because here all three panels are already placed.
				RaiseChangeState(wh,All.Instance.PanelModeChanged(wh,panel));
			}
			/// <summary>
			/// HidePanel in this state must first move to the arrangement without the hidden panel.
			/// Any remaining panel whose mode is not NeverVisible is then passed through that state's
			/// PanelModeChanged, and the bottom panel is checked before the left.
			/// </summary>
			internal override void HidePanel(WindowLayouter wh,SubPanel panel)
			{
				switch(panel.Placement)
				{
					case BelneVel.PlugIn.DispPlacement.Left:
						RaiseChangeState(wh,RightBottomVertical.Instance);
						break;
					case BelneVel.PlugIn.DispPlacement.Right:
						// The panel checked first that is not in NeverVisible mode wins. Only when
						// both remaining panels are NeverVisible is the state plain LeftFullWidth.
						if(wh.BottomPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							RaiseChangeState(wh,LeftFullWidth.Instance.PanelModeChanged(wh,wh.BottomPanel) ); return; }
						if(wh.LeftPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							RaiseChangeState(wh,LeftFullWidth.Instance.PanelModeChanged(wh,wh.LeftPanel) ); return; }
						RaiseChangeState(wh,LeftFullWidth.Instance);
						break;
					case BelneVel.PlugIn.DispPlacement.Bottom:
						if(wh.RightPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							RaiseChangeState(wh,TopFullHeight.Instance.PanelModeChanged(wh,wh.RightPanel) ); return; }
						if(wh.LeftPanel.CurrentMode!=BelneVel.PlugIn.DispMode.NeverVisible) {
							RaiseChangeState(wh,TopFullHeight.Instance.PanelModeChanged(wh,wh.LeftPanel) ); return; }
						RaiseChangeState(wh,TopFullHeight.Instance);
						break;
				}
			}
			/// <summary>
			/// A NeverVisible right panel restores all three panels. FullSize covers the left and
			/// bottom panels only when the bottom panel can be covered.
			/// </summary>
			protected override DisplayState PanelModeChangedRight(WindowLayouter wh)
			{
				switch(wh.RightPanel.CurrentMode)
				{
					case BelneVel.PlugIn.DispMode.NeverVisible:
						return All.Instance;
					case BelneVel.PlugIn.DispMode.FullWidth:
						return this;
					case BelneVel.PlugIn.DispMode.Extended:
						return RightFullWidth_L.Instance;
					case BelneVel.PlugIn.DispMode.FullSize:
						if(!wh.BottomPanel.CanBeCovered ) return this;
						else return RightFullSize_LB.Instance ;
					default:
						return this;
				}
			}
			/// <summary>
			/// NeverVisible and Extended both return to All; only FullSize over a coverable right
			/// panel gives the bottom panel the whole window.
			/// </summary>
			protected override DisplayState PanelModeChangedBottom(WindowLayouter wh)
			{
				switch(wh.BottomPanel.CurrentMode)
				{
					case BelneVel.PlugIn.DispMode.NeverVisible:
					case BelneVel.PlugIn.DispMode.Extended:
						return All.Instance;
					case BelneVel.PlugIn.DispMode.FullSize:
						if(!wh.RightPanel.CanBeCovered ) return this;
						else return BottomFullSize_LR.Instance ;
					case BelneVel.PlugIn.DispMode.FullWidth:
					default:
						return this;
				}
			}
		}
	}
}
