/*
 * Wraps one DaliManagerUserLog for binding and exposes its user, message and time stamp as
 * read-only values. The getters fall back to an empty string or DateTime.MinValue when no log was
 * given.
 */
using Sydefen.Definitions.Dali;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ViewModelVisible.DaliManager
{
	public class DaliTestUserLogModel : BindableObject
	{
		public string User
		{
			get
			{
				if (UserLog == null)
				{
					return string.Empty;
				}
				return this.UserLog.User;
			}
			// Assigned values are discarded and raise no notification.
			set
			{

			}
		}
		public string LogMessage
		{
			get
			{
				if (UserLog == null)
				{
					return string.Empty;
				}
				return this.UserLog.LogMessage;
			}
			set
			{
				
			}
		}
		public System.DateTime TimeStamp
		{
			get
			{
				if (UserLog == null)
				{
					return System.DateTime.MinValue;
				}
				return this.UserLog.TimeStamp;
			}
			set
			{
				
			}
		}

		private DaliManagerUserLog UserLog { get; set; }

		#region Constructor
		private DaliTestUserLogModel(DaliManagerUserLog userLog)
		{
			this.UserLog = userLog;
		}

		
		/// <summary>
		/// Import is the only way to create an instance; a null log is accepted and handled by the
		/// getters.
		/// </summary>
		public static DaliTestUserLogModel Import(DaliManagerUserLog userLog)
		{
			return new DaliTestUserLogModel(userLog);
		}
		#endregion
	}
}
