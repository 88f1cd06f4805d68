using System;
using System.Collections.Generic;

namespace Sydefen
{
    /// <summary>
    /// Definitions of the RSS reader. In the root namespace Sydefen, the one its users
    /// (Sydefen.DataPackets) see without an import.
    /// </summary>
    public class RssReaderDef
    {
        /// <summary>
        /// The entries of the read feeds, as sent to the clients.
        /// </summary>
        [Serializable]
        public class RssReaderFeedEntryList : List<RssReaderFeedEntry>
        {
            /// <summary>
            /// Replaces the entries by those of source, in its order; null leaves the list empty.
            /// </summary>
            public void CopyFrom(RssReaderFeedEntryList source)
            {
                Clear();
                if (source != null)
                {
                    AddRange(source);
                }
            }
        }

        /// <summary>
        /// An entry of a read feed.
        /// </summary>
        [Serializable]
        public class RssReaderFeedEntry
        {
        }
    }
}
