using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Numbers the frame types 2, 3 and 4 explicitly, so the value 0 names no member.
    /// </summary>
    public enum MessageType
    {
        CALL = 2,

        CALLRESULT = 3,

        CALLERROR = 4
    }
}
