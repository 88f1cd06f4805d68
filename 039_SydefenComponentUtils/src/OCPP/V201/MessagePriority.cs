/*
 * Sets how a display message is placed relative to the others.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum MessagePriority
    {
        AlwaysFront,
        InFront,
        NormalCycle
    }
}
