/*
 * Parameterless callback signature in the SIB namespace; subscribers get no arguments.
 */
namespace Sydefen.ComponentProvider.Components.SIB
{
    public delegate void KeepAlivePacketReceivedHandler();
}
