namespace NModbus
{
    /// <summary>
    /// A transport with a serial line framing (RTU or ASCII).
    /// </summary>
    public interface IModbusSerialTransport : IModbusTransport
    {
    }
}
