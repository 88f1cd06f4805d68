using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// The data filters of a MultiIO component, by their ID, and the names the editor may not give
    /// them (not stored).
    /// </summary>
    [Serializable]
    public class MultiIOFilterEntryList : MultiIOList<MultiIOFilterEntry>
    {
        [XmlIgnore]
        public StringList UnallowedNames { get; set; } = new StringList();
    }
}
