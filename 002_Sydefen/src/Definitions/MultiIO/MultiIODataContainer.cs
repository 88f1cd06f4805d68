using System;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// The lists and settings of a MultiIO component, together as the csv export writes and the
    /// import fills them.
    /// </summary>
    public class MultiIODataContainer
    {
        public MultiIOEntryList EntryList { get; set; } = new MultiIOEntryList();

        public MultiIOPrePostfixList PrePostfixList { get; set; } = new MultiIOPrePostfixList();

        public MultiIOFilterEntryList FilterList { get; set; } = new MultiIOFilterEntryList();

        public MultiIOSettings Settings { get; set; } = new MultiIOSettings();
    }
}
