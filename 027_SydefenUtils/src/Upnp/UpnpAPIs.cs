namespace Sydefen.Utils.Upnp
{
    /// <summary>
    /// Selects which UPnP implementation is used behind IUpnpApi.
    /// </summary>
    public enum Apis
    {
        Intel,
        Managed,
        /// <summary>The back end the UPnP component names; no implementation of its own, so the wrapper takes the Intel one.</summary>
        MiniUpnpC
    }
    public delegate void DebugEventDelegate(DebugEventArgs Args);
    public delegate void DeviceConnectionChangedEventDelegate(DeviceConnectionChangedEventArgs Args);
    public delegate void UPnPServiceEventDelegate(UPnPServiceEventArgs Args );
    /// <summary>
    /// Kinds of service notification passed in UPnPServiceEventArgs.
    /// </summary>
    public enum UPnPServiceEventTypes
    {
        InvokeError,
        InvokeResponse,
        ServiceReset,
        UPnPEvent,
        /// <summary>The names the UPnP component writes.</summary>
        EVENTTYPE_SEND_ERROR = InvokeError,
        EVENTTYPE_SEND_RESPONSE = InvokeResponse,
        EVENTTYPE_RESET = ServiceReset
    }
    public delegate void VariableChangedEventDelegate(VariableChangedEventArgs Args);
}
