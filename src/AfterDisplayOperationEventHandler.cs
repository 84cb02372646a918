/*
 * Handler signature used by IWindowLayouter's DisplayShowed, DisplayHided, DisplayRemoved and
 * DisplayAdded events.
 */
namespace BelneVel.WindowLayout
{
    public delegate void AfterDisplayOperationEventHandler(object sender, AfterDisplayOperationEventArgs e);
}
