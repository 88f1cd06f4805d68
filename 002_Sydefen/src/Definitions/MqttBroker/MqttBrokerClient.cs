using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttBroker
{
    /// <summary>
    /// A client known to the MQTT broker, by its client ID (the name); with AllowAny it may
    /// connect without a user.
    /// </summary>
    [Serializable]
    public class MqttBrokerClient : SharedPropertyCandidateEntry
    {
        #region Properties
        public int ID { get; set; }

        public bool AllowAny { get; set; }
        #endregion Properties

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            MqttBrokerClient other = (MqttBrokerClient)isc;
            ID = other.ID;
            Name = other.Name;
            AllowAny = other.AllowAny;
        }

        /// <summary>
        /// A client has data points of its own (connection state, message counts), not one of
        /// its name.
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
