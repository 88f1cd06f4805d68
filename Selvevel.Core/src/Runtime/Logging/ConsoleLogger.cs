using System;
using Selvevel.Core.Runtime;

namespace Selvevel.Core.Runtime.Logging
{
	/// <summary>
	/// An <see cref="ILog"/> that writes every message to the console, prefixed with the logger's name and the level.
	/// </summary>
	public sealed class ConsoleLogger : ILog
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConsoleLogger"></see> class.
		/// </summary>
		/// <param name="name">The prefix of every message.</param>
		public ConsoleLogger(string name)
		{
			m_Name = name;
		}

		#region ILog Members

		public void Debug(string message)
		{
			Write("DEBUG", message);
		}

		public void Warn(string message)
		{
			Write("WARN", message);
		}

		#endregion

		private void Write(string level, string message)
		{
			Console.WriteLine(m_Name + " " + level + ": " + message);
		}

		private readonly string m_Name;
	}
}
