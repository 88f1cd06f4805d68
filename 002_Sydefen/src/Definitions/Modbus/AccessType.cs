namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// What the master may do with a slave channel: read it, write it, or both.
    /// </summary>
    public enum AccessType
    {
        Read = 0,
        Write = 1,
        ReadWrite = 2
    }
}
