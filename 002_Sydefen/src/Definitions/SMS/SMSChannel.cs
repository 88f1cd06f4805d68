using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SMS
{
    /// <summary>
    /// A channel of the SMS component: the text it sends (after the channel's name when
    /// AddChannelName is set) to the recipients of RecipientIds, or to the addresses that
    /// overwrite them, when its value meets Trigger; Value is the last value received. Its key in
    /// the list is its ID as text.
    /// </summary>
    [Serializable]
    public class SMSChannel : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public string TextToSend { get; set; } = string.Empty;

        public bool AddChannelName { get; set; }

        public SendTrigger Trigger { get; set; } = SendTrigger.ALWAYS;

        public List<int> RecipientIds { get; set; } = new List<int>();

        [XmlIgnore]
        public List<string> OverwriteRecipientAddresses { get; set; } = new List<string>();

        [XmlIgnore]
        public object Value { get; set; }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            SMSChannel other = (SMSChannel)isc;
            Name = other.Name;
            ID = other.ID;
            TextToSend = other.TextToSend;
            AddChannelName = other.AddChannelName;
            Trigger = other.Trigger;
            RecipientIds = new List<int>(other.RecipientIds);
        }

        /// <summary>
        /// The channel's point sends nothing.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        /// <summary>
        /// Any value is taken; Trigger decides whether it sends.
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        public object Clone()
        {
            SMSChannel clone = new SMSChannel();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            clone.SetInUse(GetInUse());
            return clone;
        }
    }
}
