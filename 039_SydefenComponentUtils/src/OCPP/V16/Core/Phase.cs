/*
 * Measurement phases and phase pairs, from L1 (0) to L3L1 (9).
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum Phase
    {
        L1,
        L2,
        L3,
        N,
        L1N,
        L2N,
        L3N,
        L1L2,
        L2L3,
        L3L1 
    }
}
