namespace NModbus
{
    /// <summary>
    /// A transport with the ASCII framing (':', hex digits, LRC, CR LF).
    /// </summary>
    public interface IModbusAsciiTransport : IModbusSerialTransport
    {
    }
}
