using System;
using System.Diagnostics;
using System.Windows.Forms;
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout.State
{
    /// <summary>
    /// Application window at whole width left and bottom panels occupy full top-bottom height
    /// </summary>
    class LeftBottomVertical
        :   DisplayState
    {
        /// <summary>
        /// This is the lazily created shared instance. State identity is compared by reference, so
        /// only one must exist.
        /// </summary>
        private static LeftBottomVertical theInstance;

        /// <summary>
        /// Creates a LeftBottomVertical instance
        /// </summary>
        internal LeftBottomVertical ()
        {
        }

        /// <summary>
        /// Returns an Instance of this state
        /// </summary>
        internal static LeftBottomVertical Instance
        {
            get
            {
                if (theInstance == null)
                    theInstance = new LeftBottomVertical ();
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
            switch (panel.Placement)
            {
                case DispPlacement.Left:
                case DispPlacement.Bottom:
                    RaiseChangeState (wh, PanelModeChanged (wh, panel));
                    break;
                case DispPlacement.Right:
                    // A right panel in NeverVisible mode only moves the window to All's base
                    // state, without evaluating a transition.
                    if (panel.CurrentMode != DispMode.NeverVisible)
                        RaiseChangeState (wh, All.Instance.PanelModeChanged (wh, panel));
                    else
                        RaiseChangeState (wh, All.Instance);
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
            switch (panel.Placement)
            {
                // Hiding one of the two side-by-side panels gives the other one the full size.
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
                // NeverVisible and Extended both end the FullWidth side-by-side arrangement and
                // return to the stacked LeftFullWidth layout.
                case DispMode.NeverVisible:
                case DispMode.Extended:
                    return LeftFullWidth.Instance;
                case DispMode.FullWidth:
                    return this;
                case DispMode.FullSize:
                    // The left panel takes the full size only when the bottom panel may be
                    // covered.
                    if (!wh.BottomPanel.CanBeCovered)
                        return this;
                    return LeftFullSize_B.Instance;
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
                // The same rule applies with the roles of the bottom and left panels swapped.
                case DispMode.NeverVisible:
                case DispMode.Extended:
                    return LeftFullWidth.Instance;
                case DispMode.FullSize:
                    if (!wh.LeftPanel.CanBeCovered)
                        return this;
                    return BottomFullSize_L.Instance;
                case DispMode.FullWidth:
                    return this;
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

                // FullHeightHelper is emptied into the window first, so all panels are direct
                // children before docking.
                while (wh.FullHeightHelper.Controls.Count > 0)
                    wh.Controls.Add (wh.FullHeightHelper.Controls [0]);

                wh.FullHeightHelper.Visible = false;
                wh.VerticalSplitter.Visible = true;
                wh.HorizontalSplitter.Visible = false;
                wh.LeftPanel.Visible = true;
                wh.RightPanel.Visible = false;
                wh.BottomPanel.Visible = true;

                // Here the bottom panel is docked Right beside the left panel rather than at the
                // bottom, which gives the vertical arrangement.
                wh.VerticalSplitter.Dock = DockStyle.Right;
                wh.BottomPanel.Dock = DockStyle.Right;

                wh.LeftPanel.Dock = DockStyle.Fill;

                // Index 0 keeps the Fill-docked left panel last in docking order, so it fills the
                // space left of the splitter and the bottom panel.
                wh.Controls.SetChildIndex (wh.LeftPanel, 0);
                wh.Controls.SetChildIndex (wh.VerticalSplitter, 1);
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
    }

    /// <summary>
    /// Variant of LeftBottomVertical with the right panel also active but not laid out, so show
    /// requests go through All.
    /// </summary>
    class LeftBottomVertical_R
        :   LeftBottomVertical
    {
        private static LeftBottomVertical_R theInstance;
        private LeftBottomVertical_R ()
        {
        }

        /// <summary>
        /// Returns an Instance of this state
        /// </summary>
        internal new static LeftBottomVertical_R Instance
        {
            get
            {
                if (theInstance == null)
                    theInstance = new LeftBottomVertical_R ();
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
                    // When the left panel is hidden, the RightFullWidth transition follows the
                    // first panel not in NeverVisible mode, checked right first and bottom second.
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
                    // Hiding the inactive right panel only drops the _R variant.
                    RaiseChangeState (wh, LeftBottomVertical.Instance);
                    break;
                case DispPlacement.Bottom:
                    // When the bottom panel is hidden, the TopFullHeight transition is resolved
                    // from the left panel first and the right panel second.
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
                // Returning to the stacked layout keeps the _R variant, so the right panel stays
                // accounted for.
                case DispMode.NeverVisible:
                case DispMode.Extended:
                    return LeftFullWidth_R.Instance;
                case DispMode.FullWidth:
                    return this;
                case DispMode.FullSize:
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
                    return LeftFullWidth_R.Instance;
                case DispMode.FullSize:
                    if (!wh.LeftPanel.CanBeCovered)
                        return this;
                    // The full-size variant for the bottom panel covers both the left and right
                    // panels, because both are active here.
                    return BottomFullSize_LR.Instance;
                case DispMode.FullWidth:
                    return this;
                default:
                    return this;
            }
        }
    }
}
