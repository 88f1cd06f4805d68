/*
 * Read-only bindable view of one user log entry, created through Import. A null entry reads as
 * empty strings and DateTime.MinValue.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
{
    using System;

    using Sydefen.Definitions.FaultManager;
    using Sydefen.Utils.WpfUtils;

    public class FaultManagerMessageUserLogModel : BindableObject
    {
        private FaultManagerMessageUserLogModel(FaultManagerMessageUserLog userLog) 
        {
            this.UserLog = userLog;
        }

        public string User
        {
            get
            {
                if (this.UserLog == null)
                {
                    return string.Empty;
                }
                return UserLog.User;
            }
            // The empty setters let two-way bindings write without error, but the value read
            // afterwards is still the log entry's.
            set { }
        }
        public string LogMessage
        {
            get
            {
                if (this.UserLog == null)
                {
                    return string.Empty;
                }
                return UserLog.LogMessage;
            }
            set { }
        }
        /// <summary>
        /// The HTML log text converted to plain text for display, with no setter.
        /// </summary>
        public string LogMessagePlain
        {
            get
            {
                if (this.UserLog == null)
                {
                    return string.Empty;
                }
                return RtfConverter.HtmlToPlainText(UserLog.LogMessage);
            }
        }
        public DateTime TimeStamp
        {
            get
            {
                if (UserLog == null)
                {
                    return DateTime.MinValue;
                }
                return UserLog.TimeStamp;
            }
            set { }
        }

        private FaultManagerMessageUserLog UserLog { get; set; }

        public static FaultManagerMessageUserLogModel Import(FaultManagerMessageUserLog userLog)
        {
            return new FaultManagerMessageUserLogModel(userLog);
        }
    }
}
