namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// An <see cref="ILog"/> that drops every message, for code that must be handed a log but has none to write to.
	/// </summary>
	public sealed class NullLog : ILog
	{
		#region ILog Members

		public void Debug(string message)
		{
		}

		public void Warn(string message)
		{
		}

		#endregion
	}
}
