using System;
using System.IO;
using System.Threading;
using System.Diagnostics;

namespace LoggingFramework
{
    /// <summary>
    /// Creates the logs. Used internally by LogService.
    /// Clients can create there own loggers as well.
    /// </summary>
    public class Logger : ILogger
    {
        TextWriter _writer;

        /// <summary>
        /// Create a file target for logging
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static ILogger CreateSynchronizedFileLogger(string sFileName, ulong maxFileSize)
        {
            // The synchronized wrapper serializes calls from several threads, so the size check,
            // the write and the flush in FileLogWriter.WriteLine run as one unit.
            return new Logger(TextWriter.Synchronized(new FileLogWriter(sFileName,maxFileSize)));
        }

        /// <summary>
        /// Until SetLogLevel is called, only Error messages are written.
        /// </summary>
        TraceLevel _level = TraceLevel.Error;
        
        protected Logger(TextWriter writer)
        {
            _writer = writer;
        }


       
        /// <summary>
        /// Verifies that the message we are trying to log matches with
        /// the current log level. For instance, if the log level is set to only Error
        /// then the informational logs will not be created.This helps in disabling logging of 
        /// trace statements. it will also help in writing info messages that can be helpful in debugging
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        protected bool MustBeLogged(TraceLevel level)
        {
            bool mustBeLogged = false;
            // Each threshold admits its own level and every more severe one. Off admits nothing. A
            // message passed as Off is never written, and any value outside these cases is
            // dropped.
            switch (_level)
            {
                case TraceLevel.Off:
                    mustBeLogged = false;
                    break;
                case TraceLevel.Error:
                    mustBeLogged = (level == TraceLevel.Error);
                    break;
                case TraceLevel.Warning:
                    mustBeLogged = (level == TraceLevel.Error) ||
                                    (level == TraceLevel.Warning);
                    break;
                case TraceLevel.Info:
                    mustBeLogged = (level == TraceLevel.Error) ||
                                    (level == TraceLevel.Warning) ||
                                    (level == TraceLevel.Info);
                    break;
                case TraceLevel.Verbose:
                    mustBeLogged = (level == TraceLevel.Error) ||
                                    (level == TraceLevel.Warning) ||
                                    (level == TraceLevel.Info) ||
                                    (level == TraceLevel.Verbose);
                    break;

            }
            return mustBeLogged;
        }


        /// <summary>
        /// Builds the log to be written.
        /// </summary>
        /// <param name="sText"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        protected string BuidLoggingText(TraceLevel level, string sText)
        {
            // Uses local time with day first and milliseconds. Each line is the time, the level
            // name and the text, separated by tabs.
            string sDate = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff");
            string sLevel = level.ToString(Thread.CurrentThread.CurrentCulture);
            return String.Format("{0}\t{1}\t{2}", sDate, sLevel, sText);
        }

        /// <summary>
        /// Function that does the logging
        /// </summary>
        /// <param name="level"></param>
        /// <param name="sText"></param>
        public void Log(string sText, TraceLevel level)
        {
            if (MustBeLogged(level))
            {
                //Now write the requested text to the target file
                _writer.WriteLine(BuidLoggingText(level, sText));
            }
            
        }


        #region Convenient Methods

        public void LogError(string sText)
        {
            Log(sText, TraceLevel.Error);
        }

        public void LogWarning(string sText)
        {
            Log(sText, TraceLevel.Warning);
        }

        public void LogInfo(string sText)
        {
            Log(sText, TraceLevel.Info);
        }

        #endregion


        /// <summary>
        /// sets the log level. In both debug and release mode
        /// client can set any log level.
        /// </summary>
        /// <param name="level"></param>
        public void SetLogLevel(TraceLevel level)
        {
            _level = level;
        }


        public TraceLevel GetLogLevel()
        {
            return _level;
        }


        public bool IsInfoLogOn()
        {
            // This matches the thresholds under which MustBeLogged(TraceLevel.Info) returns true.
            return  _level==TraceLevel.Info ||  _level==TraceLevel.Verbose;
        }


        public void LogVerbose(string sText)
        {
            Log(sText, TraceLevel.Verbose);
        }


        public void LogException(Exception ex)
        {
            // The exception is always logged at Error level, so it is written unless the level is
            // Off. A null exception throws here.
            Log(String.Format("{0} StackTrace:{1}", ex.Message, ex.StackTrace), TraceLevel.Error);
        }


        #region IDisposable Members
       
        ~Logger()
        {
            Dispose(false);
        }

        /// <summary>
        /// The writer is released only on an explicit Dispose. The finalizer path leaves it alone
        /// because it may already have been finalized.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_writer != null)
                {
                    // Disposing the synchronized wrapper also closes the FileLogWriter and its
                    // file stream.
                    _writer.Dispose();
                }
            }
        }

        /// <summary>
        /// Cleans up any resources committed by the logger
        /// Its always a good idea to dispose loggers resources to avoid
        /// lock on files. Ideally create the logger, use it and dispose it when done
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
