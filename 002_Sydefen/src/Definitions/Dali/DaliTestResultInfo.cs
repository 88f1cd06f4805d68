using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Outcome of the test of a single device.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliTestResultInfo
    {
        /// <summary>
        /// When the test ended; DateTime.MinValue while it runs.
        /// </summary>
        [DataMember]
        public DateTime FinishedTimeStamp { get; set; }

        /// <summary>
        /// true when the test was stopped before it could end by itself.
        /// </summary>
        [DataMember]
        public bool TestStopped { get; set; }
    }
}
