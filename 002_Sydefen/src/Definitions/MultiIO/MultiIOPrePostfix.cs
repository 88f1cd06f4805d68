using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// A prefix and postfix put around the telegrams of the entries that name it (as hex bytes
    /// separated by blanks, or as text with escapes). Its key in the list is its ID as text.
    /// </summary>
    [Serializable]
    public class MultiIOPrePostfix : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public string Prefix { get; set; } = string.Empty;

        public string Postfix { get; set; } = string.Empty;

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            MultiIOPrePostfix other = (MultiIOPrePostfix)isc;
            Name = other.Name;
            ID = other.ID;
            Prefix = other.Prefix;
            Postfix = other.Postfix;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public object Clone()
        {
            MultiIOPrePostfix clone = new MultiIOPrePostfix();
            clone.CopyFrom(this);
            clone.SetInUse(GetInUse());
            return clone;
        }
    }
}
