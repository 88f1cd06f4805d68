namespace Sydefen.Definitions.Profibus
{
    /// <summary>
    /// Direction of a channel: In reads from the slave (FromSlave), Out writes to it (ToSlave),
    /// InOut does both.
    /// </summary>
    public enum Directions
    {
        In = 0,
        Out = 1,
        InOut = 2,
        FromSlave = In,
        ToSlave = Out
    }
}
