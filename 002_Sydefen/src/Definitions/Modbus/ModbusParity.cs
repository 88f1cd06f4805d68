namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// Parity of the serial Modbus master (ModbusComponent), in the order its editor
    /// (EditorDescriptorParity) lists the names: none, even, odd.
    /// </summary>
    public enum ModbusParity
    {
        None,
        Even,
        Odd
    }
}
