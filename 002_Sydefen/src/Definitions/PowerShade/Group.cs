using System;
using System.Xml.Serialization;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.PowerShade
{
    /// <summary>
    /// A group of shades moved together; GroupMask (bit n-1 for channel n) is worked out by the
    /// component from the channels that name the group.
    /// </summary>
    [Serializable]
    public class Group : ISharedPropertyCandidate
    {
        private bool _InUse;

        public int ID { get; set; }

        public string Name { get; set; } = string.Empty;

        [XmlIgnore]
        public uint GroupMask { get; set; }

        public SharedPropertyID SPID { get; set; }
        #region ISharedPropertyCandidate
        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return ID;
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            Group other = (Group)isc;
            ID = other.ID;
            Name = other.Name;
            GroupMask = other.GroupMask;
            SPID = other.SPID;
        }

        public Type GetTypeSending()
        {
            return null;
        }

        public Type[] GetTypeReceiving()
        {
            return null;
        }
        #endregion
    }
}
