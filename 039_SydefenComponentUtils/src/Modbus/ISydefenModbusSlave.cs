/*
 * Contract of a Modbus slave that joins a network, reports received messages, debug output and
 * listen thread activity through three events, and lets the owner fill its four data areas from a
 * start address. Slave values are unsigned ushort, while IModbusMaster works with signed short
 * registers.
 */
namespace Sydefen.ComponentUtils.Modbus
{
    public delegate void ModbusSlaveMessageReceivedDelegate(ModbusSlaveMessageReceivedEventArgs Args);
    public delegate void ModbusSlaveDebugMessageReceivedDelegate(ModbusSlaveDebugMessageReceivedEventArgs Args);
    public delegate void ModbusSlaveNetworkListenThreadDelegate(ModbusSlaveNetworkListenThreadEventArgs Args);

    internal interface ISydefenModbusSlave
    {
        event ModbusSlaveMessageReceivedDelegate OnMessageReceived;
        event ModbusSlaveDebugMessageReceivedDelegate OnDebugMessage;
        event ModbusSlaveNetworkListenThreadDelegate OnListenThread;
        bool InitAndAddToNetwork(out string resultString);
        string GetNetworkId();
        void Close();
        bool WriteHoldingRegister(ushort startAddress, ushort[] values);
        bool WriteInputRegister(ushort startAddress, ushort[] values);
        bool WriteCoilRegister(ushort startAddress, bool[] values);
        bool WriteDiscreteInputRegister(ushort startAddress, bool[] values);
    }
}
