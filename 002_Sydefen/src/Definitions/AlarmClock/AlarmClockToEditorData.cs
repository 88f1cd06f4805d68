using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.AlarmClock
{
    /// <summary>
    /// What an alarm clock and its editor pass each other over their shared property: the alarm
    /// time, whether the alarm is active or sounding, the outputs, and which of them changed.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AlarmClockToEditorData
    {
        [DataMember]
        public string AlarmTime { get; set; }

        [DataMember]
        public bool Active { get; set; }

        /// <summary>
        /// true while the alarm signal sounds.
        /// </summary>
        [DataMember]
        public bool AlarmState { get; set; }

        [DataMember]
        public AlarmClockOutputList OutputList { get; set; }

        /// <summary>
        /// Which of the values changed.
        /// </summary>
        [DataMember]
        public AlarmClockEditorActionRequests Actions { get; set; }
    }
}
