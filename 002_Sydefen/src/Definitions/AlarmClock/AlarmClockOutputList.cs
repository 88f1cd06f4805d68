using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.AlarmClock
{
    /// <summary>
    /// The outputs of an alarm clock under a text key (their name; the editor's packets key them
    /// by their ID as text). As a candidate list an output is found by its ID.
    /// </summary>
    [Serializable]
    public class AlarmClockOutputList : Dictionary<string, AlarmClockOutput>, ISharedPropertyCandidateList
    {
        public AlarmClockOutputList()
        {
        }

        protected AlarmClockOutputList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The output under this key, else the output of this name.
        /// </summary>
        public new AlarmClockOutput this[string key]
        {
            get
            {
                AlarmClockOutput output;
                return TryGetValue(key, out output) ? output : FindByName(key);
            }
            set { base[key] = value; }
        }

        /// <summary>
        /// True when an output has this key or this name.
        /// </summary>
        public bool Contains(string name)
        {
            return ContainsKey(name) || FindByName(name) != null;
        }

        private AlarmClockOutput FindByName(string name)
        {
            foreach (AlarmClockOutput output in Values)
            {
                if (output.Name == name)
                {
                    return output;
                }
            }
            return null;
        }

        private string KeyOf(ISharedPropertyCandidate candidate)
        {
            foreach (KeyValuePair<string, AlarmClockOutput> entry in this)
            {
                if (entry.Value.ID.Equals(candidate.GetIdentifier()))
                {
                    return entry.Key;
                }
            }
            return null;
        }

        #region ISharedPropertyCandidateList
        public void AddCandidate(ISharedPropertyCandidate candidate)
        {
            Add(candidate.GetName(), (AlarmClockOutput)candidate);
        }

        public void RemoveCandidate(ISharedPropertyCandidate candidate)
        {
            string key = KeyOf(candidate);
            if (key != null)
            {
                Remove(key);
            }
        }

        public bool Contains(ISharedPropertyCandidate candidate)
        {
            return KeyOf(candidate) != null;
        }

        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            string key = KeyOf(candidate);
            return key == null ? null : base[key];
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return Values.GetEnumerator();
        }
        #endregion
    }
}
