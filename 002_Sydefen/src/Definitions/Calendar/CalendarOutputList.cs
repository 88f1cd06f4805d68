using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// The outputs of a calendar, by their ID.
    /// </summary>
    [Serializable]
    public class CalendarOutputList : Dictionary<Guid, CalendarOutput>, ISharedPropertyCandidateList
    {
        public CalendarOutputList()
        {
        }

        protected CalendarOutputList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Names the editor refuses for a new output (those of the component's other shared
        /// properties).
        /// </summary>
        public Sydefen.Definitions.Common.StringList UnallowedNames { get; set; }

        #region ISharedPropertyCandidateList
        public void AddCandidate(ISharedPropertyCandidate candidate)
        {
            Add((Guid)candidate.GetIdentifier(), (CalendarOutput)candidate);
        }

        public void RemoveCandidate(ISharedPropertyCandidate candidate)
        {
            Remove((Guid)candidate.GetIdentifier());
        }

        public bool Contains(ISharedPropertyCandidate candidate)
        {
            return ContainsKey((Guid)candidate.GetIdentifier());
        }

        /// <summary>
        /// The entry with the candidate's identifier, or null.
        /// </summary>
        public ISharedPropertyCandidate GetCandidate(ISharedPropertyCandidate candidate)
        {
            CalendarOutput entry;
            return TryGetValue((Guid)candidate.GetIdentifier(), out entry) ? entry : null;
        }

        public IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return Values.GetEnumerator();
        }
        #endregion
    }
}
