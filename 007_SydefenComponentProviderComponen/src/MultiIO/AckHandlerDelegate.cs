/*
 * Callback signature taking one IMultiIORequestIP, as used by MultiIOHandlerIP.OnACK.
 */
using Sydefen.Utils;
namespace Sydefen.ComponentProvider.Components.MultiIO
{
    public delegate void AckHandlerDelegate(Sydefen.Definitions.MultiIO.IMultiIORequestIP Request);
}
