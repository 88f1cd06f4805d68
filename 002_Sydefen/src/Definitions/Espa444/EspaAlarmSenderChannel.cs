using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Espa444
{
    /// <summary>
    /// An alarm the component sends as an ESPA 4.4.4 call: to the slave (or master) SlaveId, with
    /// the pager's call address, the display text (the received value may be appended), beep
    /// code, call type, number of transmissions and priority. Its key in the list is its ID as
    /// text; its three shared properties are made by the component.
    /// </summary>
    [Serializable]
    public class EspaAlarmSenderChannel : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public int SlaveId { get; set; } = 1;

        public string CallAddress { get; set; } = string.Empty;

        public string DisplayMessageBase { get; set; } = string.Empty;

        public int BeepCode { get; set; } = 1;

        public int CallType { get; set; } = 2;

        public int NoOfTransmissions { get; set; } = 1;

        public int Priority { get; set; } = 1;

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            EspaAlarmSenderChannel other = (EspaAlarmSenderChannel)isc;
            Name = other.Name;
            ID = other.ID;
            SlaveId = other.SlaveId;
            CallAddress = other.CallAddress;
            DisplayMessageBase = other.DisplayMessageBase;
            BeepCode = other.BeepCode;
            CallType = other.CallType;
            NoOfTransmissions = other.NoOfTransmissions;
            Priority = other.Priority;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new[] { typeof(object) };
        }
    }
}
