/*
 * Answers a composite schedule request with Accepted or Rejected.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{    
    public enum GetCompositeScheduleResponseStatus
    {
        Accepted,

        Rejected
    }
}
