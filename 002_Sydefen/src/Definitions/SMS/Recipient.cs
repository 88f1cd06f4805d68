using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SMS
{
    /// <summary>
    /// A recipient of the SMS component: its name and phone number; its key in the list is its ID
    /// as text. Its shared property takes a new number.
    /// </summary>
    [Serializable]
    public class Recipient : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public string Number { get; set; } = string.Empty;

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Recipient other = (Recipient)isc;
            Name = other.Name;
            ID = other.ID;
            Number = other.Number;
        }

        public override Type GetTypeSending()
        {
            return typeof(string);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(string) };
        }

        public object Clone()
        {
            Recipient clone = new Recipient();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            clone.SetInUse(GetInUse());
            return clone;
        }
    }
}
