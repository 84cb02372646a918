/*
 * Internal handler signature taking ChangeStateEventArgs, usable only inside this assembly.
 */
namespace BelneVel.WindowLayout.State
{
    internal delegate void ChangeStateHandler(object sender, ChangeStateEventArgs e);
}
