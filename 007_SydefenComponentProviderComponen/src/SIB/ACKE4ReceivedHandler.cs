/*
 * Parameterless callback signature in the SIB namespace; handlers receive no data at all.
 */
namespace Sydefen.ComponentProvider.Components.SIB
{
    public delegate void ACKE4ReceivedHandler();
}
