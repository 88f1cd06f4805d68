namespace NModbus.Logging
{
    /// <summary>
    /// The logger a factory has when none is given: logs nothing.
    /// </summary>
    public class NullModbusLogger : IModbusLogger
    {
        public static readonly NullModbusLogger Instance = new NullModbusLogger();

        public void Log(LoggingLevel level, string message)
        {
        }

        public bool ShouldLog(LoggingLevel level)
        {
            return false;
        }
    }
}
