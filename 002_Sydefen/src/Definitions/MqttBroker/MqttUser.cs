using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttBroker
{
    /// <summary>
    /// A user of the MQTT broker: name and password, the clients it may connect with (or any),
    /// the messages it may publish an hour and the topics it may create (-1 for no limit).
    /// </summary>
    [Serializable]
    public class MqttUser : SharedPropertyCandidateEntry
    {
        #region Properties
        public int ID { get; set; }

        public string Password { get; set; } = string.Empty;

        public bool AllowAnyClient { get; set; } = true;

        /// <summary>
        /// The client IDs the user may connect with, separated by MiscValues.ClientSeperator.
        /// </summary>
        public string Clients { get; set; } = string.Empty;

        public int Quota { get; set; } = -1;

        public int MaxTopics { get; set; } = -1;

        /// <summary>
        /// Put in front of the topics the user publishes ("base/topic"), empty for none.
        /// </summary>
        public string TopicBase { get; set; } = string.Empty;
        #endregion Properties

        #region Methods
        public List<string> GetClients()
        {
            return (Clients ?? string.Empty).Split(MiscValues.ClientSeperator).Select(c => c.Trim()).Where(c => c.Length > 0).ToList();
        }
        #endregion Methods

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            MqttUser other = (MqttUser)isc;
            ID = other.ID;
            Name = other.Name;
            Password = other.Password;
            AllowAnyClient = other.AllowAnyClient;
            Clients = other.Clients;
            Quota = other.Quota;
            MaxTopics = other.MaxTopics;
            TopicBase = other.TopicBase;
        }

        /// <summary>
        /// A user has data points of its own (quota, counts), not one of its name.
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
