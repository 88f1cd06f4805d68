/*
 * Wraps one stored user log entry so a view can bind to its user, message and time stamp as
 * read-only values. Each getter reads the wrapped entry on every access. When no entry is wrapped,
 * the text getters return an empty string and TimeStamp returns DateTime.MinValue.
 */
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.DB;
using System;

namespace Sydefen.ComponentProvider.ViewModelVisible.DaliManager
{
    public class DaliManagerUserLogModel : Sydefen.Utils.WpfUtils.BindableObject
    {
        public string User
        {
            get 
            {
                if (UserLog == null)
                {
                    return string.Empty;
                }
                else
                {
                    return UserLog.User;
                }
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
                else
                {
                    return UserLog.LogMessage;
                }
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
                else
                {
                    return UserLog.TimeStamp;
                }
            }
        }

        private DaliManagerUserLog UserLog { get; set; }

        /// <summary>
        /// The constructor is private, so Import is the only way to create the model. It accepts
        /// null, which gives the empty defaults above.
        /// </summary>
        public static DaliManagerUserLogModel Import(DaliManagerUserLog userLog)
        {
            return new DaliManagerUserLogModel(userLog);
        }

        private DaliManagerUserLogModel(DaliManagerUserLog userLog)
        {
            UserLog = userLog;
        }
    }
}
