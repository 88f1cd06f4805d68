/*
 * Handler types for IEC 60870 debug output, connection changes, read results, ASDUs, commands and
 * raw data, each taking its own argument type.
 */
namespace Sydefen.ComponentUtils.IEC60870
{
    public delegate void DebugEventDelegate(DebugEventArgs Args);
    public delegate void ConnectionEventDelegate(ConnectionEventArgs Args);
    public delegate void ReadEventDelegate(ReadEventArgs Args);
    public delegate void AsduEventDelegate(AsduEventArgs Args);
    public delegate void CommandEventDelegate(CommandEventArgs Args);
    public delegate void RawDataEventDelegate(RawDataEventArgs Args);
}
