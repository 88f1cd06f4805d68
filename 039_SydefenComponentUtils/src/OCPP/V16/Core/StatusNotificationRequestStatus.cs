/*
 * Lists the states a connector can report, from Available through charging and suspension to
 * Faulted.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.Core
{    
    public enum StatusNotificationRequestStatus
    {
        Available,

        Preparing,
        
        Charging,   
        
        SuspendedEVSE,
        
        SuspendedEV,
        
        Finishing,
        
        Reserved,

        Unavailable,

        Faulted
    }
}
