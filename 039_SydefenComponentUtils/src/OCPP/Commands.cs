namespace Sydefen.ComponentUtils.OCPP
{
    /// <summary>
    /// The only member is 0, so an unset Commands value already means this command.
    /// </summary>
    public enum Commands
    {
        ClearBufferedStartStopTxMessages,
    }
}
