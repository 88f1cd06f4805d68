/*
 * Handler types for the Modbus components: connection and Modbus connection changes, debug output,
 * data sent toward the driver connection, register updates, processing flags and traffic.
 */
namespace Sydefen.ComponentUtils.Modbus
{
    public delegate void ConnectionEventReceivedDelegate(ConnectionEventArgs Args);
    public delegate void DebugEventReceivedDelegate(DebugEventArgs Args);
    public delegate void SendDataToDriverConnectionEventReceivedDelegate(SendDataToDriverConnectionEventArgs Args);
    public delegate void UpdateRegisterEventReceivedDelegate(UpdateRegisterEventArgs Args);
    public delegate void ModbusConnectionEventArgsEventReceivedDelegate(ModbusConnectionEventArgs Args);
    public delegate void ProcessingFlagsEventReceivedDelegate(ProcessingFlagsEventArgs Args);
    public delegate void TrafficEventReceivedDelegate(TrafficEventArgs Args);
}
