using System;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	/// <summary>
	/// Faults of the MultiIO handlers: a wrong request or proxy, a handler not opened, a reply not
	/// come in time (ErrorTimeout), or the exception a send or receive raised (as inner exception).
	/// </summary>
	public class MultiIOHandlerIPException : Exception
	{
		public enum MultiIOHandlerIPExceptionType : int
		{
			ErrorTimeout
		}

		public MultiIOHandlerIPException(string Message)
			: base("HandlerIPException(" + Message + ")")
		{
		}

		public MultiIOHandlerIPException(MultiIOHandlerIPExceptionType Type)
			: base("HandlerIPException(" + Type.ToString() + ")")
		{
		}

		public MultiIOHandlerIPException(Exception InnerException)
			: base("HandlerIPException(InnerException:" + InnerException.Message + ")", InnerException)
		{
		}
	}
}
