using System;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Multiconverter
{
    /// <summary>
    /// An input or output of a multiconverter: a shared property the user code reads or writes
    /// under its name. T is the entry's own kind, the only one CopyFrom takes.
    /// </summary>
    [Serializable]
    public abstract class MulticonverterEntry<T> : ISharedPropertyCandidate
        where T : MulticonverterEntry<T>
    {
        private bool _InUse;

        /// <summary>
        /// Number of the entry; its key in the list is the number as text.
        /// </summary>
        public long ID { get; set; }

        public string Name { get; set; } = string.Empty;

        public SharedPropertyID SPID { get; set; }

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return ID.ToString();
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
            T other = (T)isc;
            ID = other.ID;
            Name = other.Name;
        }

        public abstract Type GetTypeSending();

        public abstract Type[] GetTypeReceiving();

        #endregion
    }
}
