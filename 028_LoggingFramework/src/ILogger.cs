using System;
using System.Diagnostics;

namespace LoggingFramework
{
    /// <summary>
    /// Framework to provide logging support.
    /// </summary>
    public interface ILogger:IDisposable
    {
        /// <summary>
        /// Sets the logging level for a log writer.
        /// The log level can be set even for release mode.
        /// This enables user to get extra information of what's going wrong within the release
        /// build.
        /// </summary>
        /// <param name="level">Verbose,Off,Error,Info,Warn</param>
        void SetLogLevel(TraceLevel level);

        /// <summary>
        /// Returns the threshold last set through SetLogLevel.
        /// </summary>
        TraceLevel GetLogLevel();

        /// <summary>
        /// Lets callers skip building expensive Info messages that would not be written.
        /// </summary>
        bool IsInfoLogOn();
        
        /// <summary>
        /// Writes the text only when the level passes the current threshold.
        /// </summary>
        void Log(string sText, TraceLevel level);

        #region Convenient Methods

        void LogError(string sText);

        void LogWarning(string sText);

        void LogInfo(string sText);

        void LogVerbose(string sText);

        void LogException(Exception ex);

        #endregion

    }
}
