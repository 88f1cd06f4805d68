/*
 * Bundles a fault manager's state: the message definitions, the messages pending confirmation, the
 * confirmed active messages and the history records. Clone gives a new packet in which only the
 * history collection is new; the records inside it and the other three collections are shared with
 * the source.
 */
using System.Collections.Generic;
using Sydefen.Definitions.FaultManager;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class FaultManagerPacket
    {
        [DataMember]
        public List<FaultManagerMessageDefinitionPacket> MessageDefinitions { get; set; }

        [DataMember]
        public SortedList<long, FaultManagerMessagePacket> FaultMessagesConfirmationPending { get; set; }

        [DataMember]
        public SortedList<long, FaultManagerMessagePacket> FaultMessagesConfirmedActive { get; set; }

        [DataMember]
        public SortedList<long, FaultManagerDBRecordPacket> FaultMessageHistory { get; set; }

        public FaultManagerPacket Clone()
        {
            FaultManagerPacket CloneData = new FaultManagerPacket();

            // Example: a source history of {5: a, 2: b} becomes a new list {2: b, 5: a} that holds
            // the same a and b objects. Adding to the clone's history leaves the source unchanged,
            // but editing record a changes both.
            CloneData.FaultMessageHistory = CopyHistoryList(this.FaultMessageHistory);
            CloneData.FaultMessagesConfirmationPending = this.FaultMessagesConfirmationPending;
            CloneData.FaultMessagesConfirmedActive = this.FaultMessagesConfirmedActive;
            CloneData.MessageDefinitions = this.MessageDefinitions;

            return CloneData;
        }

        private SortedList<long, FaultManagerDBRecordPacket> CopyHistoryList(SortedList<long, FaultManagerDBRecordPacket> List)
        {
            SortedList<long, FaultManagerDBRecordPacket> Target = null;

            // A null history stays null in the clone instead of becoming an empty list.
            if(List == null) return Target;

            Target = new SortedList<long, FaultManagerDBRecordPacket>();

            foreach(KeyValuePair<long, FaultManagerDBRecordPacket> Entry in List)
            {
                Target.Add(Entry.Key, Entry.Value);
            }

            return Target;
        }
    }
}
