using System;

namespace Sydefen.Definitions
{
	/// <summary>
	/// Summary description for SimpleTrace. (Class wrapping standard .Net Trace functionality).
	/// </summary>
	public class SimpleTrace
	{
        public SimpleTrace()
		{
		}

		public static void Error(string sMsg)
		{
			// TraceLevel grows with detail (Off < Error < Warning < Info < Verbose), so a higher
			// setting lets all lower kinds through.
			if( InternalLogging.Instance.TraceLogLevel >= System.Diagnostics.TraceLevel.Error )
			{
				// The text after "ss:" is six fractional digits, for example "05.03.2014
				// 14:07:09:123456"; the second argument becomes the category prefix.
				System.Diagnostics.Trace.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss:ffffff") + " " + sMsg, "Error");
			}
		}
		
		public static void Info(string sMsg)
		{
			if( InternalLogging.Instance.TraceLogLevel >= System.Diagnostics.TraceLevel.Info )
			{
				// Messages still reach any other registered trace listener even when the file
				// logging is disabled.
				System.Diagnostics.Trace.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss:ffffff") + " " + sMsg, "Info");
			}
		}

		public static void Warning(string sMsg)
		{
			if ( InternalLogging.Instance.TraceLogLevel >= System.Diagnostics.TraceLevel.Warning )
			{
				System.Diagnostics.Trace.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss:ffffff") + " " + sMsg, "Warning");
			}
		}

		public static void Verbose(string sMsg)
		{
			if( InternalLogging.Instance.TraceLogLevel >= System.Diagnostics.TraceLevel.Verbose )
			{
				System.Diagnostics.Trace.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss:ffffff") + " " + sMsg, "Verbose");
			}
		}

		/// <summary>
		/// Error that only matters while debugging (caught exceptions that the code handles). It is
		/// written only at the Verbose level, so a normal Error setting does not show it.
		/// </summary>
		public static void DebugError(string sMsg)
		{
			if( InternalLogging.Instance.TraceLogLevel >= System.Diagnostics.TraceLevel.Verbose )
			{
				System.Diagnostics.Trace.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss:ffffff") + " " + sMsg, "DebugError");
			}
		}

		/// <summary>
		/// Plain log line; written like Info.
		/// </summary>
		public static void Log(string sMsg)
		{
			if( InternalLogging.Instance.TraceLogLevel >= System.Diagnostics.TraceLevel.Info )
			{
				System.Diagnostics.Trace.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss:ffffff") + " " + sMsg, "Log");
			}
		}
	}
}
