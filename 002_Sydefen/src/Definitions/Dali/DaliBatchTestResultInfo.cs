using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Outcome of the test run of a test group.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliBatchTestResultInfo
    {
        /// <summary>
        /// When the run ended; DateTime.MinValue while it runs.
        /// </summary>
        [DataMember]
        public DateTime FinishedTimeStamp { get; set; }

        [DataMember]
        public bool TestStopped { get; set; }

        /// <summary>
        /// true when every device of the run passed.
        /// </summary>
        [DataMember]
        public bool Pass { get; set; }

        /// <summary>
        /// Share of the run's devices that failed (0 to 1).
        /// </summary>
        [DataMember]
        public double FailRate { get; set; }
    }
}
