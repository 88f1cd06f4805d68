using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// The appointments of a calendar by their unique name, in the order they were added.
    /// </summary>
    [Serializable]
    public class CalendarAppointmentList : SharedPropertyCandidateDictionary<CalendarAppointment>, ICloneable
    {
        /// <summary>
        /// A new list with the same appointments (the appointments themselves are shared).
        /// </summary>
        public object Clone()
        {
            CalendarAppointmentList copy = new CalendarAppointmentList();
            foreach (string key in Keys)
            {
                copy.Add(key, this[key]);
            }
            return copy;
        }
    }
}
