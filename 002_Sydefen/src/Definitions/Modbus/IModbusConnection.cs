namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// The settings of one Modbus line: a serial port or an IP end point.
    /// </summary>
    public interface IModbusConnection
    {
    }
}
