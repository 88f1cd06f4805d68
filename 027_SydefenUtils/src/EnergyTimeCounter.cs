/*
 * Accumulates elapsed wall-clock time across start/stop intervals, with manual one-hour
 * corrections. BaseTimeSpan holds the closed intervals and StartTime marks an open one, with
 * DateTime.MinValue meaning none is open. GetValue and GetStoreValue add the open part without
 * closing it. Serialization keeps only the accumulated span.
 */
using System;
using System.Runtime.Serialization;

namespace Sydefen.Utils
{
    [Serializable]
    public class EnergyTimeCounter : ISerializable
    {
        private TimeSpan BaseTimeSpan;
        /// <summary>
        /// DateTime.MinValue is the not-running sentinel checked by Stop, GetValue and
        /// GetStoreValue.
        /// </summary>
        private DateTime StartTime;

        public EnergyTimeCounter()
        {
            BaseTimeSpan = new TimeSpan(0);
            StartTime = DateTime.MinValue;
        }

        protected EnergyTimeCounter(SerializationInfo info, StreamingContext context)
        {
            BaseTimeSpan = (TimeSpan)info.GetValue("BaseTimeSpan", typeof(TimeSpan));
            // Only BaseTimeSpan is restored, and the counter resumes as running from the moment of
            // deserialization.
            StartTime = DateTime.Now;
        }

        public void Start()
        {
            // Calling Start while already running drops the time since the earlier Start.
            StartTime = DateTime.Now;
        }

        public void Stop()
        {
            TimeSpan TimerDifference = new TimeSpan(0);
            // When the counter is not running, Stop adds zero and only clears StartTime again.
            if (StartTime != DateTime.MinValue)
            {
                TimerDifference = DateTime.Now - StartTime;
            }

            BaseTimeSpan = BaseTimeSpan + TimerDifference;
            StartTime = DateTime.MinValue;
        }

        public void PositiveKorrektur()
        {
            BaseTimeSpan += TimeSpan.Parse("01:00:00");
        }

        public void NegativeKorrektur()
        {
            // There is no floor, so the total can become negative.
            BaseTimeSpan -= TimeSpan.Parse("01:00:00");
        }


        public void Reset()
        {
            BaseTimeSpan = new TimeSpan(0);
            // Unlike the constructor, this leaves the counter running from zero.
            StartTime = DateTime.Now;
        }

        public TimeSpan GetValue()
        {
            TimeSpan RetValue = BaseTimeSpan;
            if (StartTime != DateTime.MinValue)
            {
                RetValue += DateTime.Now - StartTime;
            }
            return RetValue;
        }


        public void GetObjectData(SerializationInfo info, StreamingContext sc)
        {
            info.AddValue("BaseTimeSpan", BaseTimeSpan, typeof(TimeSpan));
        }

        public EnergyTimeCounter GetStoreValue()
        {
            EnergyTimeCounter RetValue = new EnergyTimeCounter();

            TimeSpan retTS = BaseTimeSpan;
            if (StartTime != DateTime.MinValue)
            {
                retTS += DateTime.Now - StartTime;
            }
            // The copy keeps StartTime at MinValue, so it is a stopped snapshot; e.g. 2h stored
            // plus 15 min running gives a copy reading 2h15m.
            RetValue.BaseTimeSpan = retTS;

            return RetValue;
        }

    }
}
