using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.ChargeStationBridge
{
    /// <summary>
    /// One message between a charge station bridge and the charging backend (OCPP) on the shared
    /// property that joins them: who sent it, the station and connector it is about, what it is
    /// (DataKey) and the value.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ChargeStationBridgeData
    {
        public ChargeStationBridgeData(ChargeStationBridgeDataSender sender, string stationName, int connectorId)
        {
            Sender = sender;
            StationName = stationName;
            ConnectorId = connectorId;
            DataKey = ChargeStationBridgeDataKeys.None;
        }

        [DataMember]
        public ChargeStationBridgeDataSender Sender { get; set; }

        [DataMember]
        public string StationName { get; set; }

        /// <summary>
        /// Connector of the station; -1 for a message about no particular connector.
        /// </summary>
        [DataMember]
        public int ConnectorId { get; set; }

        [DataMember]
        public ChargeStationBridgeDataKeys DataKey { get; set; }

        [DataMember]
        public object DataValue { get; set; }
    }
}
