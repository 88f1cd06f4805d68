namespace Sydefen.Definitions.IEC60870Server
{
    /// <summary>
    /// The kind of outstation: IEC 60870-5-101 over a serial line or IEC 60870-5-104 over TCP.
    /// </summary>
    public enum IEC60870SubType
    {
        Slave101 = 0,
        Slave104 = 1
    }
}
