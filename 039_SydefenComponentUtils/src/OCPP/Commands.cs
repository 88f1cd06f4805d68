namespace Sydefen.ComponentUtils.OCPP
{
    /// <summary>
    /// The only member is 0, so an unset Commands value already means this command.
    /// </summary>
    public enum Commands
    {
        ClearBufferedStartStopTxMessages,
        /// <summary>
        /// The component's name of the same command: the buffered start and stop transaction
        /// messages of a station are gone (sent to the backend).
        /// </summary>
        ConnectionClosed = ClearBufferedStartStopTxMessages,
    }
}
