/*
 * Handler type for received FrogBlue messages, taking one argument object.
 */
namespace Sydefen.ComponentUtils.FrogBlue
{
    public delegate void FrogBlueMessageReceivedDelegate(FrogBlueMessageReceivedEventArgs Args);
}
