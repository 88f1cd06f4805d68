using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttBridge
{
    /// <summary>
    /// A topic the MQTT bridge carries between its two brokers (its name is the topic).
    /// </summary>
    [Serializable]
    public class MqttBridgeChannel : SharedPropertyCandidateEntry
    {
        #region Properties
        public int ID { get; set; }

        public string Topic { get; set; } = string.Empty;
        #endregion Properties

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            MqttBridgeChannel other = (MqttBridgeChannel)isc;
            ID = other.ID;
            Name = other.Name;
            Topic = other.Topic;
        }

        /// <summary>
        /// A bridged topic has no shared property of its own.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[0];
        }
        #endregion ISharedPropertyCandidate
    }
}
