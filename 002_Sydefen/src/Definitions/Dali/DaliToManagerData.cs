using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// What the DALI component and the DALI manager component send each other over their joined
    /// shared property: the devices, their display data, channel groups, the batch state and the
    /// history layer from the DALI component; a request with its parameter from the manager.
    /// </summary>
    [Serializable]
    public class DaliToManagerData
    {
        public DaliDataSender Sender { get; set; }

        public DaliManagerActionRequests RequestedAction { get; set; }

        public object Parameter { get; set; }

        public DaliChannelList DaliDevices { get; set; }

        public List<DaliDeviceToDisplayData> DaliDeviceDataList { get; set; }

        public List<byte> GroupList { get; set; }

        public DaliState State { get; set; }

        public SortedList<long, DaliDBRecord> History { get; set; }

        public SortedList<long, DaliDbBatchRecord> BatchHistory { get; set; }

        /// <summary>
        /// The DALI component's test history database (027's DaliDatabaseAccessLayer), which the
        /// manager queries for its views.
        /// </summary>
        public object DbAccessLayer { get; set; }
    }
}
