using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PushNotificationSender
{
    /// <summary>
    /// A notification of a push notification sender: its number, name, recipients (IDs of the
    /// recipient list), which values send it, its priority (a NotificationPriority, or a
    /// redOneNotificationPriority for redOne), a fixed text (else the value is sent) and whether
    /// the name goes before the text. The fields below are the state of the last message sent,
    /// kept while the component runs.
    /// </summary>
    [Serializable]
    public class PushNotificationSenderChannel : SharedPropertyCandidateEntry, ICloneable
    {
        /// <summary>Number of the channel; its key in the channel list is the number as text.</summary>
        public int ID { get; set; }
        public List<int> RecipientIds { get; set; } = new List<int>();
        public SendTrigger Trigger { get; set; } = SendTrigger.Always;
        public int Priority { get; set; }
        public string TextToSend { get; set; } = string.Empty;
        public bool AddChannelName { get; set; }

        [XmlIgnore] public object Value;
        [XmlIgnore] public object LastValue;
        [XmlIgnore] public string Attachment;
        [XmlIgnore] public List<string> OverwriteRecipientAddresses = new List<string>();
        [XmlIgnore] public long DBID = -1;
        [XmlIgnore] public long LastMessageId = -1;
        [XmlIgnore] public string LastCallId = string.Empty;
        [XmlIgnore] public string SydefenLastMessageId = string.Empty;
        [XmlIgnore] public MessageStates RedOneMessageState = MessageStates.NoMessage;
        [XmlIgnore] public bool AcknowledgePending;
        [XmlIgnore] public string AcknowledgeReceipt = string.Empty;
        [XmlIgnore] public int EmergencyRetryExpireTime = int.MinValue;

        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            PushNotificationSenderChannel c = (PushNotificationSenderChannel)isc;
            Name = c.Name;
            ID = c.ID;
            RecipientIds = new List<int>(c.RecipientIds);
            Trigger = c.Trigger;
            Priority = c.Priority;
            TextToSend = c.TextToSend;
            AddChannelName = c.AddChannelName;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            PushNotificationSenderChannel c = new PushNotificationSenderChannel();
            c.CopyFrom(this);
            c.SPID = SPID;
            return c;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
