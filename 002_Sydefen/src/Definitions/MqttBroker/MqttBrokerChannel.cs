using System;
using Sydefen.Definitions.MqttCommon;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttBroker
{
    /// <summary>
    /// A topic of the MQTT broker component: how its value is coded in the payload and the
    /// clients allowed on it, besides what all MQTT topics have (MqttChannelEntry).
    /// </summary>
    [Serializable]
    public class MqttBrokerChannel : MqttChannelEntry
    {
        #region Properties
        public CodingTypes CodingType { get; set; } = CodingTypes.String;

        /// <summary>
        /// The clients allowed on the topic, separated by MiscValues.ClientSeperator, or
        /// MiscValues.NO_CLIENT_RESTRICTION.
        /// </summary>
        public string Clients { get; set; } = MiscValues.NO_CLIENT_RESTRICTION;
        #endregion Properties

        #region ISharedPropertyCandidate
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            MqttBrokerChannel other = (MqttBrokerChannel)isc;
            CopyChannelFrom(other);
            CodingType = other.CodingType;
            Clients = other.Clients;
        }
        #endregion ISharedPropertyCandidate
    }
}
