using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Espa444
{
    /// <summary>
    /// An alarm the component receives as an ESPA 4.4.4 call, found by its Number (and Group in
    /// the group/sensor mappings) or by its name as display text. Its key in the list is its ID as
    /// text; its shared properties (active, message, ended) are made by the component.
    /// </summary>
    [Serializable]
    public class EspaAlarmReceiverChannel : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public int Number { get; set; }

        public int Group { get; set; }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            EspaAlarmReceiverChannel other = (EspaAlarmReceiverChannel)isc;
            Name = other.Name;
            ID = other.ID;
            Number = other.Number;
            Group = other.Group;
        }

        public override Type GetTypeSending()
        {
            return typeof(string);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
