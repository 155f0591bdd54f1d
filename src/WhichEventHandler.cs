/*
 * Internal delegate signature for events carrying WhichEventArgs, along with the usual sender
 * argument.
 */
namespace uEye
{
    internal delegate void WhichEventHandler(object sender, WhichEventArgs e);
}
