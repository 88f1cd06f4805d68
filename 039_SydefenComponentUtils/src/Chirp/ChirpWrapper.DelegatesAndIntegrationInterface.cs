/*
 * Declares delegates for debug, connection, event-system connection, device message, gateway data
 * and device data events. It also declares the integration interface, which is initialised with a
 * device list, closed, and raises debug, connection and device events.
 */
namespace Sydefen.ComponentUtils.Chirp
{
    using Sydefen.Definitions.Chirp;

    public delegate void ChirpDebugEventDelegate(ChirpDebugEventArgs Args);

    public delegate void ChirpConnectionEventDelegate(ChirpConnectionEventArgs Args);

    public delegate void ChirpEventSystemConnectionEventDelegate(ChirpEventSystemConnectionEventArgs Args);

    public delegate void ChirpDeviceMessageEventDelegate(ChirpDeviceMessageEventArgs Args);

    public delegate void ChirpGatewayDataEventDelegate(ChirpGatewayDataEventArgs Args);
    
    public delegate void ChirpDeviceDataEventDelegate(ChirpDeviceDataEventArgs Args);

    interface IChirpIntegration
    {
        event ChirpDebugEventDelegate OnDebug;

        /// <summary>
        /// This event uses the event-system connection delegate, not ChirpConnectionEventDelegate.
        /// </summary>
        event ChirpEventSystemConnectionEventDelegate OnConnection;

        event ChirpDeviceMessageEventDelegate OnDeviceEvent;


        bool Init(ChirpDeviceList devices);       
        void Close();
    }
}
