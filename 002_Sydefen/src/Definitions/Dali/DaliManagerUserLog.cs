using System;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// A note a user added to a DALI test entry: who, what, when.
    /// </summary>
    [Serializable]
    public class DaliManagerUserLog
    {
        public DaliManagerUserLog()
        {
        }

        public DaliManagerUserLog(string user, string logMessage, DateTime timeStamp)
        {
            User = user;
            LogMessage = logMessage;
            TimeStamp = timeStamp;
        }

        public string User { get; set; }

        public string LogMessage { get; set; }

        public DateTime TimeStamp { get; set; }
    }
}
