using System;

namespace Sydefen.Definitions
{
	/// <summary>
	/// Facade for dynamic activation/deactivation of trace output.
	/// </summary>
	public class InternalLogging : IDisposable
	{
		/// <summary>
		/// Singleton for traceswitch.
		/// </summary>
		public static InternalLogging Instance = new InternalLogging();

		// private members 
		private System.Diagnostics.TextWriterTraceListener	_FileWriter;
		/// <summary>
		/// Path given to the listener; changing it while enabled reopens the log on the new file.
		/// </summary>
		private string										_Filename;
		/// <summary>
		/// Default level Error, so only SimpleTrace.Error is written until the level is raised.
		/// </summary>
		private System.Diagnostics.TraceLevel              _TraceLogLevel = System.Diagnostics.TraceLevel.Error;

		public InternalLogging()
		{
		}

		/// <summary>
		/// Filename of existing log file.
		/// </summary>
		public string Filename
		{
			get{return _Filename;}
			set
			{
				_Filename = value;
				// if trace output is enabled we do need a new enable for the new file
				if (Enable)
				{
					// Re-enabling swaps the listener so later trace lines go to the new file.
					EnableLogging();
				}
			}
		}

		/// <summary>
		/// True if logging should be enabled, false else.
		/// </summary>
		public bool Enable
		{
			get
			{
				// Logging counts as on exactly while a listener exists.
				return (_FileWriter != null);
			}
			set
			{
				if (value)
				{
					EnableLogging();
				}
				else
				{
					DisableLogging();
				}

			}
		}
		
		/// <summary>
		/// Read by every SimpleTrace call; changes apply to the next message and need no re-enable.
		/// </summary>
		public System.Diagnostics.TraceLevel TraceLogLevel
		{
			get {return _TraceLogLevel;}
			set {_TraceLogLevel = value;}
		}
		
		/// <summary>
		/// Enable logging by adding a TextWriterTraceListener for the log file.
		/// </summary>
		private void EnableLogging()
		{
			if (_FileWriter != null)
			{
				// Removing the old listener first keeps a single file listener, so lines are not
				// written twice.
				DisableLogging();
			}

			// A null file name throws here and leaves logging disabled.
			_FileWriter = new System.Diagnostics.TextWriterTraceListener(_Filename);
			System.Diagnostics.Trace.Listeners.Add(_FileWriter);
			// AutoFlush is process wide and stays on after logging is disabled.
			System.Diagnostics.Trace.AutoFlush = true;
		}

		/// <summary>
		/// Disable logging by removing and disposing the TextWriterTraceListener.
		/// </summary>
		private void DisableLogging()
		{
			if (_FileWriter != null)
			{
				System.Diagnostics.Trace.Listeners.Remove(_FileWriter);
				// Dispose closes the file so it can be moved or deleted afterwards.
				_FileWriter.Dispose();
				_FileWriter = null;
			}
		}

        #region IDisposable Member
        /// <summary>
        /// Cleanup for resources.
        /// </summary>
        public void Dispose()
        {
            // Same steps as DisableLogging; calling Dispose twice does nothing the second time.
            if (_FileWriter != null)
            {
                System.Diagnostics.Trace.Listeners.Remove(_FileWriter);
                _FileWriter.Dispose();
                _FileWriter = null;
            }
        }
        #endregion

    }
}
