/*
 * Log provider whose four GetLogger overloads ignore the name, type and repository arguments and
 * hand back one shared NullLog, so every caller receives the same instance.
 */
using System;
using Selvevel.Core.Runtime;
using Selvevel.Core.Utilities;

namespace Selvevel.Core.TestSupport.Logging
{
	[Obsolete("Moved to Selvevel.Core.Runtime.Logging")]
	public sealed class NullLogProvider : ILogProvider
	{
		public ILog GetLogger(string name)
		{
			return m_NullLog;
		}

		public ILog GetLogger(string name, string repository)
		{
			return m_NullLog;
		}

		public ILog GetLogger(Type type)
		{
			return m_NullLog;
		}

		public ILog GetLogger(Type type, string repository)
		{
			return m_NullLog;
		}

		private static readonly NullLog m_NullLog = new NullLog();
	}
}
