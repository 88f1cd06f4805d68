using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// State of the DALI manager's tests, sent to its views.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliState
    {
        /// <summary>
        /// true while a test run of a group (or of all devices) is going on.
        /// </summary>
        [DataMember]
        public bool BatchRunning { get; set; }

        /// <summary>
        /// The test the running batch starts on its devices.
        /// </summary>
        [DataMember]
        public DaliTestCommands CurrentBatchCommandType { get; set; }
    }
}
