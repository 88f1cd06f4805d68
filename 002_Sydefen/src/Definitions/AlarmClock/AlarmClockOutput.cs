using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.AlarmClock
{
    /// <summary>
    /// An output of an alarm clock: the values it sends when the alarm goes off and when it ends,
    /// and when it is active.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AlarmClockOutput
    {
        /// <summary>
        /// The shared property the output sends on.
        /// </summary>
        [DataMember]
        public SharedPropertyID SPID { get; set; }

        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Sent when the alarm goes off.
        /// </summary>
        [DataMember]
        public DataPointValue ValueActive { get; set; }

        /// <summary>
        /// Sent when the output's active time has passed.
        /// </summary>
        [DataMember]
        public DataPointValue ValueNotActive { get; set; }

        /// <summary>
        /// Minutes from the alarm time to the output's start; negative is earlier.
        /// </summary>
        [DataMember]
        public int TimeOffsetMinutes { get; set; }

        [DataMember]
        public int ActiveTimeMinutes { get; set; }

        [DataMember]
        public bool ActiveInSummer { get; set; }

        [DataMember]
        public bool ActiveInWinter { get; set; }
    }
}
