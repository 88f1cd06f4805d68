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
	}
}
