/*
 * Data packet carrying a list of RSS feed entries.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    [Serializable]
    [DataContract]
    public class RssReaderDataTCDP : SydefenDataPacket
    {
        private RssReaderDef.RssReaderFeedEntryList _RssReaderFeedEntryList;

        public RssReaderDataTCDP()
        {
        }

        public RssReaderDataTCDP(PPCID eisid) : base(eisid)
        {
        }

        [DataMember]
        public RssReaderDef.RssReaderFeedEntryList RssReaderFeedEntryList
        {
            get { return _RssReaderFeedEntryList; }
            // Setting null keeps the current list. Any other value gets a new list filled by
            // CopyFrom, so the stored list is a different instance from the one assigned.
            set
            {
                if (value != null)
                {
                    _RssReaderFeedEntryList = new RssReaderDef.RssReaderFeedEntryList();
                    _RssReaderFeedEntryList.CopyFrom(value);
                }
            }
        }
    }
}
