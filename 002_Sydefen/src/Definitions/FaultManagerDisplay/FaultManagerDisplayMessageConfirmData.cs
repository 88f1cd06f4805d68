using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.FaultManagerDisplay
{
    /// <summary>
    /// A message the user of the fault manager display confirms.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerDisplayMessageConfirmData
    {
        /// <summary>
        /// The message's id in the history.
        /// </summary>
        [DataMember]
        public long ID { get; set; }

        /// <summary>
        /// The user who confirms.
        /// </summary>
        [DataMember]
        public string User { get; set; }
    }
}
