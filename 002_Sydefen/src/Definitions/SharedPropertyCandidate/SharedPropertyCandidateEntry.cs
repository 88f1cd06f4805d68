using System;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.SharedPropertyCandidate
{
    /// <summary>
    /// An entry of a candidate list that is found by its name: the name of its shared property,
    /// the property's ID and the in-use mark. Base of the per-technology channels and outputs;
    /// each says what its shared property sends and receives and what it copies.
    /// </summary>
    [Serializable]
    public abstract class SharedPropertyCandidateEntry : ISharedPropertyCandidate
    {
        #region Attributes
        [NonSerialized]
        private bool _InUse;
        #endregion Attributes

        #region Properties
        public string Name { get; set; } = string.Empty;

        public SharedPropertyID SPID { get; set; }
        #endregion Properties

        #region ISharedPropertyCandidate
        public virtual string GetName()
        {
            return Name;
        }

        /// <summary>
        /// The entry's key in its list: its name.
        /// </summary>
        public virtual object GetIdentifier()
        {
            return Name;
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

        public abstract void CopyFrom(ISharedPropertyCandidate isc);

        public abstract Type GetTypeSending();

        public abstract Type[] GetTypeReceiving();
        #endregion ISharedPropertyCandidate
    }
}
