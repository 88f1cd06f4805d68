using System;
using System.Xml.Serialization;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PushNotificationSender
{
    /// <summary>
    /// The notifications of a push notification sender, found by their ID as text, with the
    /// service and recipients the component hands in (the editor shows them; not saved).
    /// </summary>
    [Serializable]
    public class PushNotificationSenderChannelList : SharedPropertyCandidateDictionary<PushNotificationSenderChannel>, ICloneable
    {
        /// <summary>
        /// Names the editor does not give a new channel (the component's other shared properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        [XmlIgnore]
        public ServiceType ServiceType { get; set; }

        [XmlIgnore]
        public RecipientList Recipients { get; set; } = new RecipientList();

        public object Clone()
        {
            PushNotificationSenderChannelList copy = new PushNotificationSenderChannelList();
            foreach (PushNotificationSenderChannel channel in Values)
            {
                copy.Add(Convert.ToString(channel.GetIdentifier()), (PushNotificationSenderChannel)channel.Clone());
            }
            copy.UnallowedNames.AddRange(UnallowedNames);
            copy.ServiceType = ServiceType;
            copy.Recipients = Recipients;
            return copy;
        }
    }
}
