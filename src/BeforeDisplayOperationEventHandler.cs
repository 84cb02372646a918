/*
 * Handler signature used by IWindowLayouter's DisplayShowing, DisplayHiding, DisplayRemoving and
 * DisplayAdding events.
 */
namespace BelneVel.WindowLayout
{
    public delegate void BeforeDisplayOperationEventHandler(object sender, BeforeDisplayOperationEventArgs e);
}
