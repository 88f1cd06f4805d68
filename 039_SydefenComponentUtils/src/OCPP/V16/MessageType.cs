/*
 * OCPP-J message type ids; 0 names no member, CALL starts at 2.
 */
namespace Sydefen.ComponentUtils.OCPP.V16
{
    public enum MessageType
    {
        CALL = 2,
        CALLRESULT = 3,
        CALLERROR = 4,
    }
}
