namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// Stop bits of the serial Modbus master (ModbusComponent), in the order its editor
    /// (EditorDescriptorStopBits) lists them: 1, 2.
    /// </summary>
    public enum ModbusStopBits
    {
        One,
        Two
    }
}
