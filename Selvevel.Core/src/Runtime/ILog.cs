namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// A named logger that components write their messages to.
	/// </summary>
	public interface ILog
	{
		/// <summary>
		/// Writes a diagnostic message.
		/// </summary>
		void Debug(string message);

		/// <summary>
		/// Writes a message about something that went other than expected but did not stop the work.
		/// </summary>
		void Warn(string message);
	}
}
