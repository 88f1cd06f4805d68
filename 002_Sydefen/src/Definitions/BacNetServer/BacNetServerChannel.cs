using System;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BacNetServer
{
    /// <summary>
    /// A channel of a BACnet server component: the object ObjectType / ObjectInstanceNumber it
    /// serves under its object name.
    /// </summary>
    [Serializable]
    public class BacNetServerChannel : SharedPropertyCandidateEntry
    {
        #region Properties
        public BacnetObjectTypes ObjectType { get; set; }
        public uint ObjectInstanceNumber { get; set; }
        public string BacNetObjectName { get; set; } = string.Empty;
        #endregion Properties

        #region ISharedPropertyCandidate
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            BacNetServerChannel other = (BacNetServerChannel)isc;
            Name = other.Name;
            ObjectType = other.ObjectType;
            ObjectInstanceNumber = other.ObjectInstanceNumber;
            BacNetObjectName = other.BacNetObjectName;
        }

        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        public override Type[] GetTypeReceiving()
        {
            return new[] { typeof(object) };
        }
        #endregion ISharedPropertyCandidate
    }
}
