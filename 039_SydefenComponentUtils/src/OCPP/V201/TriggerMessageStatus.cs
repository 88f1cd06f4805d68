using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Reply of a charging station to a request to trigger a message.
    /// </summary>
    public enum TriggerMessageStatus
    {
        //Requested message will be sent.
        Accepted,

        //Requested message will not be sent because the message is currently disabled.
        Rejected,

        //Requested message cannot be sent because it is either not implemented or unknown. 
        NotImplemented
    }
}
