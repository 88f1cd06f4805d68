using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.eKey
{
    /// <summary>
    /// A user number of the eKey controller (Name is the number as text) with the person's name
    /// shown beside it. Its key in the list is its ID as text.
    /// </summary>
    [Serializable]
    public class eKeyUser : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public string UserName { get; set; } = string.Empty;

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            eKeyUser other = (eKeyUser)isc;
            Name = other.Name;
            ID = other.ID;
            UserName = other.UserName;
        }

        public override Type GetTypeSending()
        {
            return typeof(bool);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(UserName) ? Name : Name + " (" + UserName + ")";
        }
    }
}
