using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// An entry a user writes about a fault message.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerMessageUserLog
    {
        public FaultManagerMessageUserLog()
        {
        }

        public FaultManagerMessageUserLog(string user, string logMessage, DateTime timeStamp)
        {
            User = user;
            LogMessage = logMessage;
            TimeStamp = timeStamp;
        }

        [DataMember]
        public string User { get; set; }

        [DataMember]
        public string LogMessage { get; set; }

        [DataMember]
        public DateTime TimeStamp { get; set; }
    }
}
