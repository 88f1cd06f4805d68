using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.FaultManager;

namespace Sydefen.Definitions.FaultManagerDisplay
{
    /// <summary>
    /// A message the user of the fault manager display parks.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerDisplayMessageParkData
    {
        /// <summary>
        /// The message's id in the history.
        /// </summary>
        [DataMember]
        public long ID { get; set; }

        [DataMember]
        public MalfunctionMessageParkingPeriods ParkingTime { get; set; }
    }
}
