using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DlmBridge
{
    /// <summary>
    /// One message between the load manager (DLMv2) and a DLM bridge, carried on the shared
    /// property that joins them: who sent it, for which station, what it is about (DataKey),
    /// for which phase, and the value.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DlmBridgeData
    {
        public DlmBridgeData(DlmBridgeDataSender sender, string stationName)
        {
            Sender = sender;
            StationName = stationName;
            DataKey = DlmBridgeDataKeys.Undefined;
            Phase = -1;
        }

        [DataMember]
        public DlmBridgeDataSender Sender { get; set; }

        /// <summary>
        /// Name of the station (the load manager's base name of its shared properties).
        /// </summary>
        [DataMember]
        public string StationName { get; set; }

        [DataMember]
        public DlmBridgeDataKeys DataKey { get; set; }

        /// <summary>
        /// Phase 1 to 3 of a per-phase value; -1 for a value of the whole station.
        /// </summary>
        [DataMember]
        public int Phase { get; set; }

        [DataMember]
        public object DataValue { get; set; }
    }
}
