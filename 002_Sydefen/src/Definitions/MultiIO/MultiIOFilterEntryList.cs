using System;
using Sydefen.Definitions.Common;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// The data filters of a MultiIO component, by their ID.
    /// </summary>
    [Serializable]
    public class MultiIOFilterEntryList : MultiIOList<MultiIOFilterEntry>
    {
        /// <summary>
        /// Names the filter editor does not give a new filter.
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
