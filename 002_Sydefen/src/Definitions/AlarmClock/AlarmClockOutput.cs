using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.AlarmClock
{
    /// <summary>
    /// An output of an alarm clock: the values it sends when the alarm goes off and when it ends,
    /// and when it is active.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AlarmClockOutput : ISharedPropertyCandidate
    {
        private bool _InUse;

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

        /// <summary>
        /// True while the output is on in the alarm cycle that starts at the given alarm start or
        /// in the one a day before (a daily alarm's next start lies tomorrow while today's runs):
        /// from the alarm start plus the output's offset for its active time.
        /// </summary>
        public bool IsCurrentlyRunning(DateTime alarmStart)
        {
            DateTime now = DateTime.Now;
            for (int day = -1; day <= 0 && alarmStart != DateTime.MaxValue; day++)
            {
                DateTime start = alarmStart.AddDays(day).AddMinutes(TimeOffsetMinutes);
                if (start <= now && now < start.AddMinutes(ActiveTimeMinutes))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The output's next start after now, in the daily alarm cycle of the given alarm start.
        /// </summary>
        public DateTime GetNextStart(DateTime alarmStart)
        {
            return NextAfterNow(alarmStart, TimeOffsetMinutes);
        }

        /// <summary>
        /// The output's next end after now (its start plus its active time).
        /// </summary>
        public DateTime GetNextEnd(DateTime alarmStart)
        {
            return NextAfterNow(alarmStart, TimeOffsetMinutes + ActiveTimeMinutes);
        }

        private static DateTime NextAfterNow(DateTime alarmStart, int minutes)
        {
            if (alarmStart == DateTime.MaxValue)
            {
                return DateTime.MaxValue;
            }
            DateTime now = DateTime.Now;
            for (int day = -1; day <= 1; day++)
            {
                DateTime time = alarmStart.AddDays(day).AddMinutes(minutes);
                if (time > now)
                {
                    return time;
                }
            }
            return DateTime.MaxValue;
        }

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return Name;
        }

        /// <summary>
        /// The ID: it stays when the output is renamed.
        /// </summary>
        public object GetIdentifier()
        {
            return ID;
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            AlarmClockOutput other = (AlarmClockOutput)isc;
            Name = other.Name;
            ValueActive = other.ValueActive;
            ValueNotActive = other.ValueNotActive;
            TimeOffsetMinutes = other.TimeOffsetMinutes;
            ActiveTimeMinutes = other.ActiveTimeMinutes;
            ActiveInSummer = other.ActiveInSummer;
            ActiveInWinter = other.ActiveInWinter;
        }

        /// <summary>
        /// The output sends its active and inactive values.
        /// </summary>
        public Type GetTypeSending()
        {
            return typeof(DataPointValue);
        }

        public Type[] GetTypeReceiving()
        {
            return null;
        }

        #endregion
    }
}
