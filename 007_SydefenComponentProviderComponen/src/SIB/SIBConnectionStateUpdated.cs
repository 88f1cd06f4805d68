/*
 * Callback signature passing one boolean connection state to its subscribers.
 */
namespace Sydefen.ComponentProvider.Components.SIB
{
    public delegate void SIBConnectionStateUpdated(bool connection);
}
