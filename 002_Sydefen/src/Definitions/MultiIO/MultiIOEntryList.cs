using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// The channels of a MultiIO component, by their ID. The editor hands back with it the
    /// settings, prefix/postfixes and data filters edited along with the entries (the component
    /// takes them over) and the names that the entries may not take.
    /// </summary>
    [Serializable]
    public class MultiIOEntryList : MultiIOList<MultiIOEntry>
    {
        [XmlIgnore]
        public MultiIOSettings Settings { get; set; } = new MultiIOSettings();

        [XmlIgnore]
        public MultiIOPrePostfixList PrePostfixList { get; set; } = new MultiIOPrePostfixList();

        [XmlIgnore]
        public MultiIOFilterEntryList FilterList { get; set; } = new MultiIOFilterEntryList();

        [XmlIgnore]
        public StringList UnallowedNames { get; set; } = new StringList();

        public override object Clone()
        {
            MultiIOEntryList clone = (MultiIOEntryList)base.Clone();
            clone.Settings = Settings;
            clone.PrePostfixList = PrePostfixList;
            clone.FilterList = FilterList;
            clone.UnallowedNames = UnallowedNames;
            return clone;
        }
    }
}
