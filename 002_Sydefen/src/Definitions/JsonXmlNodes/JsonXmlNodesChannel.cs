using System;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.JsonXmlNodes
{
    /// <summary>
    /// A node of the document that the JSON/XML nodes component sends on a shared property of
    /// its own: the node's path in the parsed tree and the type its value is sent as.
    /// </summary>
    [Serializable]
    public class JsonXmlNodesChannel : ISharedPropertyCandidate
    {
        private bool _InUse;
        [NonSerialized]
        private string _LastValue;
        [NonSerialized]
        private bool _HasValue;

        /// <summary>
        /// Number of the channel; its key in the list is the number as text.
        /// </summary>
        public int ID { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Path of the node (HelperFunctions.GetTreePath).
        /// </summary>
        public string TreePath { get; set; } = string.Empty;

        /// <summary>
        /// Type the value is sent as (text when the node's text does not parse as it); null: the
        /// channel has no shared property.
        /// </summary>
        public TypeSurrogate SpTypeSending { get; set; } = TypeSurrogate.Create(typeof(string).FullName);

        public SharedPropertyID SPID { get; set; }

        /// <summary>
        /// Forgets the last value, so the next one is sent whatever it is.
        /// </summary>
        public void Reset()
        {
            _HasValue = false;
            _LastValue = null;
        }

        /// <summary>
        /// True when the value differs from the last one given (or is the first); the value is
        /// kept as the last one.
        /// </summary>
        public bool HasChanged(string value)
        {
            bool changed = !_HasValue || _LastValue != value;
            _LastValue = value;
            _HasValue = true;
            return changed;
        }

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
            JsonXmlNodesChannel other = (JsonXmlNodesChannel)isc;
            ID = other.ID;
            Name = other.Name;
            TreePath = other.TreePath;
            SpTypeSending = other.SpTypeSending;
        }

        public Type GetTypeSending()
        {
            return SpTypeSending == null ? null : SpTypeSending.DataType;
        }

        /// <summary>
        /// A channel only sends.
        /// </summary>
        public Type[] GetTypeReceiving()
        {
            return null;
        }

        #endregion
    }
}
