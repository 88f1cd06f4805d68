namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// Framing of the serial Modbus master (ModbusComponent), in the order its editor
    /// (EditorDescriptorModbusMode) lists the names: RTU, ASCII.
    /// </summary>
    public enum ModbusSerialModes
    {
        RTU,
        ASCII
    }
}
