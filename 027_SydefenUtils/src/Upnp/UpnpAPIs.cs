namespace Sydefen.Utils.Upnp
{
    /// <summary>
    /// Selects which UPnP implementation is used behind IUpnpApi.
    /// </summary>
    public enum Apis
    {
        Intel,
        Managed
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
        UPnPEvent
    }
    public delegate void VariableChangedEventDelegate(VariableChangedEventArgs Args);
}
