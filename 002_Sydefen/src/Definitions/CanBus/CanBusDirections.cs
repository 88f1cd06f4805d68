namespace Sydefen.Definitions.CanBus
{
    /// <summary>
    /// Whether a CAN channel's messages are read from the bus (their value goes to the system,
    /// with a remote request point), written to it (the system's value is sent), or both.
    /// </summary>
    public enum CanBusDirections
    {
        Read,
        Write,
        ReadWrite
    }
}
