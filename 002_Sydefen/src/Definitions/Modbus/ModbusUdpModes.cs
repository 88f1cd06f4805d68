namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// How the Modbus UDP component reaches its slaves: as a UDP client.
    /// </summary>
    public enum ModbusUdpModes
    {
        Client = 0
    }
}
