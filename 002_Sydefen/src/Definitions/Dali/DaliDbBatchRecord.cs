using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// One stored test run of a whole test group.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliDbBatchRecord
    {
        /// <summary>
        /// Row id in the batch history.
        /// </summary>
        [DataMember]
        public long DBID { get; set; }

        [DataMember]
        public byte TestGroup { get; set; }

        [DataMember]
        public DateTime StartedTimeStamp { get; set; }

        [DataMember]
        public DaliTestCommands TestType { get; set; }

        /// <summary>
        /// The outcome; filled when the run has ended.
        /// </summary>
        [DataMember]
        public DaliBatchTestResultInfo Result { get; set; }
    }
}
