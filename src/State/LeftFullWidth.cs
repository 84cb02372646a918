using System;
using System.Diagnostics;
using System.Windows.Forms;
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout.State
{
    /// <summary>
    /// Application window at whole width left panel occupies full top-bottom height
    /// </summary>
    class LeftFullWidth
        :   DisplayState
    {
        /// <summary>
        /// This single instance is returned by Instance. Transitions compare and return states by
        /// reference, so a second instance must not be created elsewhere.
        /// </summary>
        private static LeftFullWidth theInstance;

        /// <summary>
        /// Creates a LeftFullWidth instance
        /// </summary>
        internal LeftFullWidth ()
        {
        }

        /// <summary>
        /// Returns an Instance of this state
        /// </summary>
        internal static LeftFullWidth Instance
        {
            get
            {
                if (theInstance == null)
                    theInstance = new LeftFullWidth ();
                return theInstance;
            }
        }

        /// <summary>
        /// The request for showing a Display is accepted and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <param name="panel">The SubPanel whose display shuld be changed</param>
        internal override void ShowPanel (WindowLayouter wh, SubPanel panel)
        {
            // Left and bottom are the panels laid out in this state. Showing the right panel needs
            // a different layout, so All resolves it.
            switch (panel.Placement)
            {
                case DispPlacement.Left:
                case DispPlacement.Bottom:
                    RaiseChangeState (wh, PanelModeChanged (wh, panel));
                    break;
                case DispPlacement.Right:
                    RaiseChangeState (wh, All.Instance.PanelModeChanged (wh, panel));
                    break;
            }
        }

        /// <summary>
        /// The request for hiding a display is accepted and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <param name="panel">The SubPanel whose display shuld be changed</param>
        internal override void HidePanel (WindowLayouter wh, SubPanel panel)
        {
            // Hiding a panel leaves only the other one, which then takes the full size. Hiding the
            // right panel is ignored because it is not shown here.
            switch (panel.Placement)
            {
                case DispPlacement.Left:
                    RaiseChangeState (wh, BottomFullSize.Instance);
                    break;
                case DispPlacement.Bottom:
                    RaiseChangeState (wh, LeftFullSize.Instance);
                    break;
            }
        }

        /// <summary>
        /// The mode of panel wh.LeftPanel has changed and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <returns>The new DisplayState</returns>
        protected override DisplayState PanelModeChangedLeft (WindowLayouter wh)
        {
            switch (wh.LeftPanel.CurrentMode)
            {
                case DispMode.NeverVisible:
                case DispMode.Extended:
                    return this;
                // A left panel in FullWidth mode goes side by side with the bottom panel instead
                // of above it.
                case DispMode.FullWidth:
                    return LeftBottomVertical.Instance;
                case DispMode.FullSize:
                    // The left panel may cover the bottom panel only when the bottom panel allows
                    // being covered; otherwise the layout is kept.
                    if (!wh.BottomPanel.CanBeCovered)
                        return this;
                    return LeftFullSize_B.Instance;
                default:
                    return this;
            }
        }

        /// <summary>
        /// Arranges the three panels according to the layout style of this subclass
        /// </summary>
        /// <param name="wh"> The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        internal override void ArrangePanel (WindowLayouter wh)
        {
            try
            {
                wh.SuspendLayout ();

                // Children that another state put into FullHeightHelper are moved back to the
                // window, so docking below works on direct children.
                while (wh.FullHeightHelper.Controls.Count > 0)
                    wh.Controls.Add (wh.FullHeightHelper.Controls [0]);

                wh.FullHeightHelper.Visible = false;
                wh.VerticalSplitter.Visible = false;
                wh.HorizontalSplitter.Visible = true;
                wh.LeftPanel.Visible = true;
                wh.RightPanel.Visible = false;
                wh.BottomPanel.Visible = true;

                // The splitter and the bottom panel are both docked Bottom. Their relative child
                // index decides which one sits on the edge.
                wh.HorizontalSplitter.Dock = DockStyle.Bottom;
                wh.BottomPanel.Dock = DockStyle.Bottom;
                wh.LeftPanel.Dock = DockStyle.Fill;

                // Index 0 is docked last, so the Fill panel takes what remains after the splitter
                // and the bottom panel.
                wh.Controls.SetChildIndex (wh.LeftPanel, 0);
                wh.Controls.SetChildIndex (wh.HorizontalSplitter, 1);
                wh.Controls.SetChildIndex (wh.BottomPanel, 2);
            }
            catch (Exception ex)
            {
                if (TraceSwitches.General.TraceError)
                    Trace.Fail ("ArrangePanel failed", ex.Message);
                throw;
            }
            finally
            {
                wh.ResumeLayout ();
            }
        }

        /// <summary>
        /// The mode of panel wh.BottomPanel has changed and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <returns>The new DisplayState</returns>
        protected override DisplayState PanelModeChangedBottom (WindowLayouter wh)
        {
            switch (wh.BottomPanel.CurrentMode)
            {
                case DispMode.NeverVisible:
                case DispMode.Extended:
                    return this;
                // A bottom panel in FullSize mode takes the full size only if the left
                // panel may be covered.
                case DispMode.FullSize:
                    if (!wh.LeftPanel.CanBeCovered)
                        return this;
                    return BottomFullSize_L.Instance;
                case DispMode.FullWidth:
                    return LeftBottomVertical.Instance;
                default:
                    return this;
            }
        }
    }

    /// <summary>
    /// Variant of LeftFullWidth with the right panel also active but not laid out, so show requests
    /// go through All.
    /// </summary>
    class LeftFullWidth_R
        :   LeftFullWidth
    {
        private static LeftFullWidth_R theInstance;
        private LeftFullWidth_R ()
        {
        }

        /// <summary>
        /// Returns an Instance of this state
        /// </summary>
        internal new static LeftFullWidth_R Instance
        {
            get
            {
                if (theInstance == null)
                    theInstance = new LeftFullWidth_R ();
                return theInstance;
            }
        }

        /// <summary>
        /// The request for showing a Display is accepted and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <param name="panel">The SubPanel whose display shuld be changed</param>
        internal override void ShowPanel (WindowLayouter wh, SubPanel panel)
        {
            RaiseChangeState (wh, All.Instance.PanelModeChanged (wh, panel));
        }

        /// <summary>
        /// The request for hiding a display is accepted and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <param name="panel">The SubPanel whose display shuld be changed</param>
        internal override void HidePanel (WindowLayouter wh, SubPanel panel)
        {
            switch (panel.Placement)
            {
                case DispPlacement.Left:
                    // The fallback checks the right panel before the bottom panel. The first one
                    // not in NeverVisible mode decides the RightFullWidth transition.
                    if (wh.RightPanel.CurrentMode != DispMode.NeverVisible)
                        RaiseChangeState
                            (wh
                            , RightFullWidth.Instance.PanelModeChanged (wh, wh.RightPanel)
                            );
                    else if (wh.BottomPanel.CurrentMode != DispMode.NeverVisible)
                        RaiseChangeState
                            (wh
                            , RightFullWidth.Instance.PanelModeChanged (wh, wh.BottomPanel)
                            );
                    else
                        RaiseChangeState (wh, RightFullWidth.Instance);
                    break;
                case DispPlacement.Right:
                    // The right panel is not laid out in this variant, so hiding it only drops the
                    // _R marker.
                    RaiseChangeState (wh, LeftFullWidth.Instance);
                    break;
                case DispPlacement.Bottom:
                    // Without the bottom panel, the left and right panels share the height. The
                    // TopFullHeight transition is taken for the first of them that is not
                    // in NeverVisible mode.
                    if (wh.LeftPanel.CurrentMode != DispMode.NeverVisible)
                        RaiseChangeState
                            (wh
                            , TopFullHeight.Instance.PanelModeChanged (wh, wh.LeftPanel)
                            );
                    else if (wh.RightPanel.CurrentMode != DispMode.NeverVisible)
                        RaiseChangeState
                            (wh
                            , TopFullHeight.Instance.PanelModeChanged (wh, wh.RightPanel)
                            );
                    else
                        RaiseChangeState (wh, TopFullHeight.Instance);
                    break;
            }
        }

        /// <summary>
        /// The mode of panel wh.LeftPanel has changed and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <returns>The new DisplayState</returns>
        protected override DisplayState PanelModeChangedLeft (WindowLayouter wh)
        {
            switch (wh.LeftPanel.CurrentMode)
            {
                case DispMode.NeverVisible:
                {
                    if (wh.RightPanel.CurrentMode != DispMode.NeverVisible)
                        return All.Instance.PanelModeChanged (wh, wh.RightPanel);
                    else if (wh.BottomPanel.CurrentMode != DispMode.NeverVisible)
                        return All.Instance.PanelModeChanged (wh, wh.BottomPanel);
                    else
                        return All.Instance;
                }
                // Unlike the base class, a left panel in FullWidth mode leads to LeftFullHeight
                // here.
                case DispMode.FullWidth:
                    return LeftFullHeight.Instance;
                case DispMode.Extended:
                    return this;
                case DispMode.FullSize:
                    // In this variant only the bottom panel is checked before covering.
                    if (!wh.BottomPanel.CanBeCovered)
                        return this;
                    return LeftFullSize_RB.Instance;
                default:
                    return this;
            }
        }

        /// <summary>
        /// The mode of panel wh.BottomPanel has changed and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <returns>The new DisplayState</returns>
        protected override DisplayState PanelModeChangedBottom (WindowLayouter wh)
        {
            switch (wh.BottomPanel.CurrentMode)
            {
                case DispMode.NeverVisible:
                case DispMode.Extended:
                    return this;
                // Both of these modes change which panels are placed, so All recomputes the state
                // with the right panel taken into account.
                case DispMode.FullWidth:
                case DispMode.FullSize:
                    return All.Instance.PanelModeChanged (wh, wh.BottomPanel);
                default:
                    return this;
            }
        }
    }

    /// <summary>
    /// Application window at whole width right panel occupies full top-bottom height
    /// </summary>
    class RightFullWidth
        :   DisplayState
    {
        /// <summary>
        /// This is the single shared instance, created on first access. State transitions rely on
        /// returning this same reference.
        /// </summary>
        private static RightFullWidth theInstance;

        /// <summary>
        /// Creates a RightFullWidth instance
        /// </summary>
        internal RightFullWidth ()
        {
        }

        /// <summary>
        /// Returns an Instance of this state
        /// </summary>
        internal static RightFullWidth Instance
        {
            get
            {
                if (theInstance == null)
                    theInstance = new RightFullWidth ();
                return theInstance;
            }
        }

        /// <summary>
        /// The request for showing a Display is accepted and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <param name="panel">The SubPanel whose display shuld be changed</param>
        internal override void ShowPanel (WindowLayouter wh, SubPanel panel)
        {
            // This mirrors LeftFullWidth. Right and bottom are laid out here, and the left panel
            // is resolved by All.
            switch (panel.Placement)
            {
                case DispPlacement.Left:
                    RaiseChangeState (wh, All.Instance.PanelModeChanged (wh, panel));
                    break;
                case DispPlacement.Right:
                case DispPlacement.Bottom:
                    RaiseChangeState (wh, PanelModeChanged (wh, panel));
                    break;
            }
        }

        /// <summary>
        /// The request for hiding a display is accepted and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <param name="panel">The SubPanel whose display shuld be changed</param>
        internal override void HidePanel (WindowLayouter wh, SubPanel panel)
        {
            // Hiding the left panel is ignored because it is not shown in this state.
            switch (panel.Placement)
            {
                case DispPlacement.Right:
                    RaiseChangeState (wh, BottomFullSize.Instance);
                    break;
                case DispPlacement.Bottom:
                    RaiseChangeState (wh, RightFullSize.Instance);
                    break;
            }
        }

        /// <summary>
        /// The mode of panel wh.RightPanel has changed and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <returns>The new DisplayState</returns>
        protected override DisplayState PanelModeChangedRight (WindowLayouter wh)
        {
            switch (wh.RightPanel.CurrentMode)
            {
                case DispMode.NeverVisible:
                case DispMode.Extended:
                    return this;
                // The right panel takes the full size only when the bottom panel may be covered.
                case DispMode.FullSize:
                    if (!wh.BottomPanel.CanBeCovered)
                        return this;
                    return RightFullSize_B.Instance;
                case DispMode.FullWidth:
                    return RightBottomVertical.Instance;
                default:
                    return this;
            }
        }

        /// <summary>
        /// Arranges the three panels according to the layout style of this subclass
        /// </summary>
        /// <param name="wh"> The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        internal override void ArrangePanel (WindowLayouter wh)
        {
            try
            {
                wh.SuspendLayout ();

                // Children held by FullHeightHelper are returned to the window before redocking.
                // Index 0 is taken each time because Add removes it from the helper.
                while (wh.FullHeightHelper.Controls.Count > 0)
                    wh.Controls.Add (wh.FullHeightHelper.Controls [0]);

                wh.FullHeightHelper.Visible = false;
                wh.VerticalSplitter.Visible = false;
                wh.HorizontalSplitter.Visible = true;
                wh.LeftPanel.Visible = false;
                wh.RightPanel.Visible = true;
                wh.BottomPanel.Visible = true;

                wh.HorizontalSplitter.Dock = DockStyle.Bottom;
                wh.BottomPanel.Dock = DockStyle.Bottom;
                wh.RightPanel.Dock = DockStyle.Fill;

                // The Fill panel gets index 0 so that it is docked after the Bottom-docked
                // splitter and panel.
                wh.Controls.SetChildIndex (wh.RightPanel, 0);
                wh.Controls.SetChildIndex (wh.HorizontalSplitter, 1);
                wh.Controls.SetChildIndex (wh.BottomPanel, 2);
            }
            catch (Exception ex)
            {
                if (TraceSwitches.General.TraceError)
                    Trace.Fail ("ArrangePanel failed", ex.Message);
                throw;
            }
            finally
            {
                wh.ResumeLayout ();
            }
        }

        /// <summary>
        /// The mode of panel wh.BottomPanel has changed and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <returns>The new DisplayState</returns>
        protected override DisplayState PanelModeChangedBottom (WindowLayouter wh)
        {
            switch (wh.BottomPanel.CurrentMode)
            {
                case DispMode.NeverVisible:
                case DispMode.Extended:
                    return this;
                case DispMode.FullSize:
                    if (!wh.RightPanel.CanBeCovered)
                        return this;
                    return BottomFullSize_R.Instance;
                case DispMode.FullWidth:
                    return RightBottomVertical.Instance;
                default:
                    return this;
            }
        }
    }

    /// <summary>
    /// Variant of RightFullWidth with the left panel also active, so all show requests are passed
    /// to All.
    /// </summary>
    class RightFullWidth_L
        :   RightFullWidth
    {
        private static RightFullWidth_L theInstance;
        private RightFullWidth_L ()
        {
        }

        /// <summary>
        /// Returns an Instance of this state
        /// </summary>
        internal new static RightFullWidth_L Instance
        {
            get
            {
                if (theInstance == null)
                    theInstance = new RightFullWidth_L ();
                return theInstance;
            }
        }

        /// <summary>
        /// The request for showing a Display is accepted and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <param name="panel">The SubPanel whose display shuld be changed</param>
        internal override void ShowPanel (WindowLayouter wh, SubPanel panel)
        {
            RaiseChangeState (wh, All.Instance.PanelModeChanged (wh, panel));
        }

        /// <summary>
        /// The request for hiding a display is accepted and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <param name="panel">The SubPanel whose display shuld be changed</param>
        internal override void HidePanel (WindowLayouter wh, SubPanel panel)
        {
            switch (panel.Placement)
            {
                case DispPlacement.Left:
                    RaiseChangeState (wh, RightFullWidth.Instance);
                    break;
                case DispPlacement.Right:
                    // As in LeftFullWidth_R, the kept side panel is checked before the bottom one.
                    if (wh.LeftPanel.CurrentMode != DispMode.NeverVisible)
                        RaiseChangeState
                            (wh
                            , LeftFullWidth.Instance.PanelModeChanged (wh, wh.LeftPanel)
                            );
                    else if (wh.BottomPanel.CurrentMode != DispMode.NeverVisible)
                        RaiseChangeState
                            (wh
                            , LeftFullWidth.Instance.PanelModeChanged (wh, wh.BottomPanel)
                            );
                    else
                        RaiseChangeState (wh, LeftFullWidth.Instance);
                    break;
                case DispPlacement.Bottom:
                    // Without the bottom panel, the layout falls back to TopFullHeight, resolved
                    // from the right panel first.
                    if (wh.RightPanel.CurrentMode != DispMode.NeverVisible)
                        RaiseChangeState
                            (wh
                            , TopFullHeight.Instance.PanelModeChanged (wh, wh.RightPanel)
                            );
                    else if (wh.LeftPanel.CurrentMode != DispMode.NeverVisible)
                        RaiseChangeState
                            (wh
                            , TopFullHeight.Instance.PanelModeChanged (wh, wh.LeftPanel)
                            );
                    else
                        RaiseChangeState (wh, TopFullHeight.Instance);
                    break;
            }
        }

        /// <summary>
        /// The mode of panel wh.RightPanel has changed and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <returns>The new DisplayState</returns>
        protected override DisplayState PanelModeChangedRight (WindowLayouter wh)
        {
            switch (wh.RightPanel.CurrentMode)
            {
                case DispMode.NeverVisible:
                {
                    if (wh.LeftPanel.CurrentMode != DispMode.NeverVisible)
                        return All.Instance.PanelModeChanged (wh, wh.LeftPanel);
                    else if (wh.BottomPanel.CurrentMode != DispMode.NeverVisible)
                        return All.Instance.PanelModeChanged (wh, wh.BottomPanel);
                    else
                        return All.Instance;
                }
                // A right panel in FullWidth mode leads to its own side's RightFullHeight, as
                // the left one does in LeftFullWidth_R.
                case DispMode.FullWidth:
                    return RightFullHeight.Instance;
                case DispMode.Extended:
                    return this;
                case DispMode.FullSize:
                    if (!wh.BottomPanel.CanBeCovered)
                        return this;
                    return RightFullSize_LB.Instance;
                default:
                    return this;
            }
        }

        /// <summary>
        /// The mode of panel wh.BottomPanel has changed and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <returns>The new DisplayState</returns>
        protected override DisplayState PanelModeChangedBottom (WindowLayouter wh)
        {
            switch (wh.BottomPanel.CurrentMode)
            {
                case DispMode.NeverVisible:
                case DispMode.Extended:
                    return this;
                case DispMode.FullWidth:
                // These modes re-place the bottom panel, so All decides with all three panels
                // considered.
                case DispMode.FullSize:
                    return All.Instance.PanelModeChanged (wh, wh.BottomPanel);
                default:
                    return this;
            }
        }
    }
}
