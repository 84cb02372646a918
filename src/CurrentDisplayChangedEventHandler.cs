/*
 * Handler signature for the CurrentDisplayChanged event that IWindowLayouter declares.
 */
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout
{
    public delegate void CurrentDisplayChangedEventHandler(object sender, CurrentDisplayChangedEventArgs e);
}
