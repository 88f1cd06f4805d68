/*
 * Answers a trigger request: accepted, rejected or not implemented.
 */
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V16.RemoteTrigger
{    
    public enum TriggerMessageResponseStatus
    {
        Accepted,

        Rejected,

        NotImplemented
    }
}
