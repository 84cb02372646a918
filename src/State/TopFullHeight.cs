using System;
using System.Diagnostics;
using System.Windows.Forms;
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout.State
{
    /// <summary>
    /// Application window top to the bottom (left- and rightpanel)
    /// </summary>
    class TopFullHeight
        :   DisplayState
    {
        /// <summary>
        /// The instance of this class that is return by the static property Instance
        /// </summary>
        private static TopFullHeight theInstance;
        /// <summary>
        /// Creates a TopFullHeight instance
        /// </summary>
        internal TopFullHeight ()
        {
        }

        /// <summary>
        /// Returns an Instance of this state
        /// </summary>
        internal static TopFullHeight Instance
        {
            // The instance is created lazily on first use, with no locking, so the property
            // assumes it is only read from the UI thread.
            get
            {
                if (theInstance == null)
                    theInstance = new TopFullHeight ();
                return theInstance;
            }
        }

        /// <summary>
        /// The request for showing a siplay is accepted and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <param name="panel">The SubPanel whose display shuld be changed</param>
        internal override void ShowPanel (WindowLayouter wh, SubPanel panel)
        {
            // A left or right panel is already laid out in this state, so it is resolved here; the
            // bottom panel has no place in this layout and is resolved by All.
            switch (panel.Placement)
            {
                case DispPlacement.Left:
                case DispPlacement.Right:
                    RaiseChangeState (wh, PanelModeChanged (wh, panel));
                    break;
                case DispPlacement.Bottom:
                    // All decides the new state from scratch, because showing the bottom panel
                    // needs a layout that this state cannot express.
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
            // A bottom panel is not shown in this state, so hiding it is ignored and the state
            // stays the same.
            switch (panel.Placement)
            {
                case DispPlacement.Left:
                    // With the left panel gone, the right panel takes the whole window.
                    RaiseChangeState (wh, RightFullSize.Instance);
                    break;
                case DispPlacement.Right:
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
            // An Extended or FullSize left panel only takes the full size when the right panel may
            // be covered; otherwise both stay side by side.
            switch (wh.LeftPanel.CurrentMode)
            {
                case DispMode.Extended:
                // FullSize is treated like Extended here because the bottom panel is not
                // involved in this layout.
                case DispMode.FullSize:
                    if (!wh.RightPanel.CanBeCovered)
                        return this;
                    return LeftFullSize_R.Instance;
                case DispMode.NeverVisible:
                default:
                    return this;
            }
        }

        /// <summary>
        /// The mode of panel wh.RightPanel has changed and the window changes its state
        /// </summary>
        /// <param name="wh">The WindowLayouter that manages the ApplicationWindow of KUKAC3</param>
        /// <returns>The new DisplayState</returns>
        protected override DisplayState PanelModeChangedRight (WindowLayouter wh)
        {
            // This mirrors PanelModeChangedLeft, with the left and right panels swapped.
            switch (wh.RightPanel.CurrentMode)
            {
                case DispMode.Extended:
                case DispMode.FullSize:
                    if (!wh.LeftPanel.CanBeCovered)
                        return this;
                    return RightFullSize_L.Instance;
                case DispMode.NeverVisible:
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
                // Layout is suspended so that moving, hiding and docking the controls causes a
                // single layout pass when ResumeLayout runs.
                wh.SuspendLayout ();

                // Each Add moves the first child out of FullHeightHelper, so index 0 always refers
                // to the next remaining child and the loop ends once the helper is empty.
                while (wh.FullHeightHelper.Controls.Count > 0)
                    wh.Controls.Add (wh.FullHeightHelper.Controls [0]);

                wh.FullHeightHelper.Visible = false;
                wh.LeftPanel.Visible = true;
                wh.VerticalSplitter.Visible = true;
                wh.RightPanel.Visible = true;
                wh.HorizontalSplitter.Visible = false;
                wh.BottomPanel.Visible = false;

                // Fill is docked last in z-order so that the Right-docked splitter and panel claim
                // their strip first and the left panel takes the rest.
                wh.LeftPanel.Dock = DockStyle.Fill;
                wh.VerticalSplitter.Dock = DockStyle.Right;
                wh.RightPanel.Dock = DockStyle.Right;

                // Windows Forms docks from the highest child index down, so the Fill panel needs
                // index 0 and the Right-docked controls need higher indices.
                wh.Controls.SetChildIndex (wh.LeftPanel, 0);
                wh.Controls.SetChildIndex (wh.VerticalSplitter, 1);
                wh.Controls.SetChildIndex (wh.RightPanel, 2);
            }
            catch (Exception ex)
            {
                // The failure is traced only when the switch allows it, and it is always rethrown
                // so the caller sees it.
                if (TraceSwitches.General.TraceError)
                    Trace.Fail ("ArrangePanel failed", ex.Message);
                throw;
            }
            finally
            {
                // ResumeLayout is in finally so a failed arrangement never leaves the window with
                // layout suspended.
                wh.ResumeLayout ();
            }
        }
    }

    /// <summary>
    /// Variant of TopFullHeight in which the bottom panel is also active but not laid out here, so
    /// every show request is routed through All.
    /// </summary>
    class TopFullHeight_B
        :   TopFullHeight
    {
        private static TopFullHeight_B theInstance;
        private TopFullHeight_B ()
        {
        }

        /// <summary>
        /// Returns an Instance of this state
        /// </summary>
        internal new static TopFullHeight_B Instance
        {
            get
            {
                if (theInstance == null)
                    theInstance = new TopFullHeight_B ();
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
            // Any show request can change which of the three panels is laid out, so All evaluates
            // the request in full.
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
                    // When the left panel is hidden, the new state is the RightFullWidth
                    // transition for the first panel that is not in NeverVisible mode, checked right
                    // first and bottom second. If both are NeverVisible, plain RightFullWidth is used.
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
                    // Hiding the bottom panel leaves the plain left/right layout, with no bottom
                    // variant.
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
                // The left panel went to NeverVisible, so the state is rebuilt by All from
                // whichever other panel is in another mode.
                case DispMode.NeverVisible:
                {
                    if (wh.RightPanel.CurrentMode != DispMode.NeverVisible)
                        return All.Instance.PanelModeChanged (wh, wh.RightPanel);
                    else if (wh.BottomPanel.CurrentMode != DispMode.NeverVisible)
                        return All.Instance.PanelModeChanged (wh, wh.BottomPanel);
                    else
                        return All.Instance;
                }
                // A left panel in FullWidth mode keeps the current layout.
                case DispMode.FullWidth:
                    return this;
                case DispMode.Extended:
                    if (!wh.RightPanel.CanBeCovered)
                        return this;
                    return LeftFullWidth_R.Instance;
                // FullSize goes to the full-size variant that also covers the right and
                // bottom panels, while Extended goes to LeftFullWidth_R.
                case DispMode.FullSize:
                    if (!wh.RightPanel.CanBeCovered)
                        return this;
                    return LeftFullSize_RB.Instance;
                default:
                    return this;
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
                // This mirrors the left-panel logic above, with left and right swapped.
                case DispMode.NeverVisible:
                {
                    if (wh.LeftPanel.CurrentMode != DispMode.NeverVisible)
                        return All.Instance.PanelModeChanged (wh, wh.LeftPanel);
                    else if (wh.BottomPanel.CurrentMode != DispMode.NeverVisible)
                        return All.Instance.PanelModeChanged (wh, wh.BottomPanel);
                    else
                        return All.Instance;
                }
                case DispMode.FullWidth:
                    return this;
                case DispMode.Extended:
                    if (!wh.LeftPanel.CanBeCovered)
                        return this;
                    return RightFullWidth_L.Instance;
                case DispMode.FullSize:
                    if (!wh.LeftPanel.CanBeCovered)
                        return this;
                    return RightFullSize_LB.Instance;
                default:
                    return this;
            }
        }
    }
}
