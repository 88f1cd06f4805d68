namespace NModbus
{
    /// <summary>
    /// A transport with the RTU framing (binary, CRC-16).
    /// </summary>
    public interface IModbusRtuTransport : IModbusSerialTransport
    {
    }
}
