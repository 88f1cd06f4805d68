using System.IO;

namespace LoggingFramework
{
    /// <summary>
    /// A logging service with support for Log levels.
    /// If you need debugging support start the aplication in trace mode.
    /// Otherwise have Error log level set in production/test environment.
    /// </summary>
    public class LogService
    {
        static ILogger _logger;
        
        public static ILogger Log
        {
            get
            {
                // Created on first read: DefaultLog.txt in the temporary folder with a 1 MB limit.
                if (_logger == null)
                {
                    _logger = Logger.CreateSynchronizedFileLogger(Path.GetTempPath() + "\\DefaultLog.txt", 1048576 );
                }
                return _logger;
            }

            set
            {
                //Dispose Old Logger
                if (_logger != null)
                {
                    // Anyone still holding the old logger cannot write through it after this.
                    // Assigning null makes the next read create the default logger again.
                    _logger.Dispose();
                }
                //Set the new Logger
                
                _logger = value;
            }
        
        }
             
    }
}
