using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// A channel that keeps at run time the last values and times it saw, by name (e.g.
    /// "DecodedValue", "ValuePublished"), so a driver only passes on changes.
    /// </summary>
    [Serializable]
    public abstract class RuntimeValueChannelEntry : SharedPropertyCandidateEntry
    {
        #region Attributes
        [NonSerialized]
        private Dictionary<string, object> _Values;
        [NonSerialized]
        private Dictionary<string, int> _Timestamps;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// When each named event last happened (SetTimeStamp), as Environment.TickCount.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, int> Timestamps
        {
            get { return _Timestamps ?? (_Timestamps = new Dictionary<string, int>()); }
        }

        /// <summary>
        /// The values kept by name (SaveValue, ValueChanged).
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, object> LastValues
        {
            get { return _Values ?? (_Values = new Dictionary<string, object>()); }
        }
        #endregion Properties

        #region Run-time values
        /// <summary>
        /// Keeps the value under the name.
        /// </summary>
        public void SaveValue(string name, object value)
        {
            lock (LastValues)
            {
                LastValues[name] = value;
            }
        }

        /// <summary>
        /// The value kept under the name, null for none.
        /// </summary>
        public object GetValue(string name)
        {
            lock (LastValues)
            {
                object value;
                LastValues.TryGetValue(name, out value);
                return value;
            }
        }

        /// <summary>
        /// True when the value differs from the one kept under the name (or none was kept); the
        /// value is then kept. With alwaysTrue the value is kept and true returned in any case.
        /// </summary>
        public bool ValueChanged(string name, object value, bool alwaysTrue = false)
        {
            lock (LastValues)
            {
                object old;
                bool changed = !LastValues.TryGetValue(name, out old) || !Equals(old, value);
                LastValues[name] = value;
                return changed || alwaysTrue;
            }
        }

        public void SetTimeStamp(string name)
        {
            lock (Timestamps)
            {
                Timestamps[name] = Environment.TickCount;
            }
        }

        /// <summary>
        /// True when the named event has not happened yet or longer than the milliseconds ago.
        /// </summary>
        public bool ValueChangeTimedOut(string name, int milliseconds)
        {
            lock (Timestamps)
            {
                int last;
                return !Timestamps.TryGetValue(name, out last) || unchecked(Environment.TickCount - last) > milliseconds;
            }
        }
        #endregion Run-time values
    }
}
