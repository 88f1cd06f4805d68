/*
 * Parameterless callback signature; the notification itself is the only information passed.
 */
namespace Sydefen.ComponentProvider.Components.SIB
{
    public delegate void ACKE5ReceivedHandler();
}
