using Selvevel.Core.Runtime;
using Selvevel.Core.Runtime.Logging;

namespace Selvevel.Core.TestSupport
{
	/// <summary>
	/// Helpful methods and properties for NUnit testing.
	/// </summary>
	public static class LogHelper
	{
		/// <summary>
		/// A <see cref="ConsoleLogger"></see> that logs messages prefixed with the "Tests" keyword.
		/// </summary>
		public static ILog TestLog
		{
			// Returns one shared instance created once per AppDomain, so every test logs through
			// the same "Tests" prefix.
			get { return m_TestLog; }
		}

		private static readonly ILog m_TestLog = new ConsoleLogger("Tests");
	}
}
