/*
 * Contract for arranging plug-in displays in panels keyed by DispPlacement: callers add, show,
 * cycle and remove displays. Listeners follow the current display, command-bar mode and modal
 * state through events. Showing, hiding, removing and adding each have a pair of events, one with
 * the Before handler type and one with the After handler type.
 */
using BelneVel.Loader;
using BelneVel.PlugIn;
using System;

namespace BelneVel.WindowLayout
{
    public interface IWindowLayouter
    {
        void AddDisplay(ShowPlugInEventArgs ea);
        void RemoveDisplay(IPlugInDisplay piDisplay);

        /// <summary>
        /// Overloads take either show-request event args or an existing display, optionally with a
        /// focus flag.
        /// </summary>
        void ShowDisplay(ShowPlugInEventArgs ea);
        void ShowDisplay(IPlugInDisplay piDisplay, bool setFocus);
        void ShowDisplay(IPlugInDisplay piDisplay);

        void NextPanel();
        void PreviousPanel();

        void ShowNextDisplayInPanel(DispPlacement panelPlacement);

        DispPlacement CurrentPanelPlacement { get; }

        event CurrentDisplayChangedEventHandler CurrentDisplayChanged;


        IPlugInDisplay CurrentDisplay { get; }


        IPlugInDisplay GetDisplay(DispPlacement panelPlacement);

        event ChangeCommandBarModeEventHandler ChangeCommandBarMode;
        CmdBarMode CommandBarMode { get; }

        event EventHandler ModalChanged;
        bool IsModal { get; }
        IPlugInDisplay ModalDisplay { get; }

        event BeforeDisplayOperationEventHandler DisplayShowing;
        event AfterDisplayOperationEventHandler DisplayShowed;
        event BeforeDisplayOperationEventHandler DisplayHiding;
        event AfterDisplayOperationEventHandler DisplayHided;
        event BeforeDisplayOperationEventHandler DisplayRemoving;
        event AfterDisplayOperationEventHandler DisplayRemoved;
        event BeforeDisplayOperationEventHandler DisplayAdding;
        event AfterDisplayOperationEventHandler DisplayAdded; 
    }
}
