using System;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Multiconverter
{
    /// <summary>
    /// An input of a multiconverter: a shared property that receives any value and hands it to the
    /// user code under its name.
    /// </summary>
    [Serializable]
    public class MulticonverterInputEntry : ISharedPropertyCandidate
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
            MulticonverterInputEntry other = (MulticonverterInputEntry)isc;
            ID = other.ID;
            Name = other.Name;
        }

        /// <summary>
        /// An input sends nothing.
        /// </summary>
        public Type GetTypeSending()
        {
            return null;
        }

        /// <summary>
        /// An input takes values of any type.
        /// </summary>
        public Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }

        #endregion
    }
}
