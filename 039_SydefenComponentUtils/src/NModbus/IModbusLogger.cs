namespace NModbus
{
    /// <summary>
    /// Logging level.
    /// </summary>
    public enum LoggingLevel
    {
        /// <summary>
        /// Trace.
        /// </summary>
        Trace,

        /// <summary>
        /// Debug.
        /// </summary>
        Debug,

        /// <summary>
        /// Information.
        /// </summary>
        Information,

        /// <summary>
        /// Warning.
        /// </summary>
        Warning,

        /// <summary>
        /// Error.
        /// </summary>
        Error,

        /// <summary>
        /// Critical.
        /// </summary>
        Critical
    }

    /// <summary>
    /// Modbus library logger.
    /// </summary>
    public interface IModbusLogger
    {
        /// <summary>
        /// Logs a message at the specified level.
        /// </summary>
        /// <param name="level">The message logging level.</param>
        /// <param name="message">The message.</param>
        void Log(LoggingLevel level, string message);

        /// <summary>
        /// Determines whether a message of the given logging level should be logged.
        /// </summary>
        /// <param name="level">The message logging level.</param>
        /// <returns>true if the message level is loggable; false otherwise.</returns>
        bool ShouldLog(LoggingLevel level);
    }
}
