using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.DBLogger
{
    /// <summary>
    /// The channels of the database logger, keyed by their ID.
    /// </summary>
    [Serializable]
    public class DBLoggerLogEntryList : SharedPropertyCandidateDictionary<DBLoggerLogEntry>, ICloneable
    {
        public StringList UnallowedNames { get; set; } = new StringList();

        public object Clone()
        {
            DBLoggerLogEntryList copy = new DBLoggerLogEntryList();
            foreach (DBLoggerLogEntry entry in Values)
            {
                copy.Add((DBLoggerLogEntry)entry.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            return copy;
        }
    }
}
