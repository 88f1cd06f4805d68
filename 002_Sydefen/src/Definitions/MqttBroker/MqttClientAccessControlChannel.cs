using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttBroker
{
    /// <summary>
    /// An access rule of the MQTT broker: the topic (its name) and the users that may publish and
    /// subscribe on it, separated by MiscValues.UserSeperator, or MiscValues.NO_CLIENT_RESTRICTION.
    /// </summary>
    [Serializable]
    public class MqttClientAccessControlChannel : SharedPropertyCandidateEntry
    {
        #region Properties
        public int ID { get; set; }

        public string UsersPublishAllowed { get; set; } = MiscValues.NO_CLIENT_RESTRICTION;

        public string UsersSubscribeAllowed { get; set; } = MiscValues.NO_CLIENT_RESTRICTION;
        #endregion Properties

        #region Methods
        /// <summary>
        /// The user names of one of the rule's lists.
        /// </summary>
        public List<string> GetUsers(string users)
        {
            return (users ?? string.Empty).Split(MiscValues.UserSeperator).Select(u => u.Trim()).Where(u => u.Length > 0).ToList();
        }
        #endregion Methods

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            MqttClientAccessControlChannel other = (MqttClientAccessControlChannel)isc;
            ID = other.ID;
            Name = other.Name;
            UsersPublishAllowed = other.UsersPublishAllowed;
            UsersSubscribeAllowed = other.UsersSubscribeAllowed;
        }

        /// <summary>
        /// A rule has no data point.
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
