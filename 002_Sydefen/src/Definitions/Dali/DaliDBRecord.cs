using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// One stored test of a single DALI device, as kept in the test history.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliDBRecord
    {
        /// <summary>
        /// Row id in the test history.
        /// </summary>
        [DataMember]
        public int DBID { get; set; }

        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public string Gateway { get; set; }

        [DataMember]
        public string Floor { get; set; }

        [DataMember]
        public string Position { get; set; }

        [DataMember]
        public DateTime StartedTimeStamp { get; set; }

        [DataMember]
        public DaliTestCommands TestType { get; set; }

        /// <summary>
        /// The outcome; filled when the test has ended.
        /// </summary>
        [DataMember]
        public DaliTestResultInfo Result { get; set; }
    }
}
