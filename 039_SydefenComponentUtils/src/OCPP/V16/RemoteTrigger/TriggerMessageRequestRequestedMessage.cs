/*
 * Names the six messages a charge point can be asked to send on demand, from BootNotification to
 * StatusNotification.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.RemoteTrigger
{    
    public enum TriggerMessageRequestRequestedMessage
    {
        BootNotification,
        
        DiagnosticsStatusNotification,
        
        FirmwareStatusNotification,
        
        Heartbeat,
        
        MeterValues,
        
        StatusNotification
    }
}
