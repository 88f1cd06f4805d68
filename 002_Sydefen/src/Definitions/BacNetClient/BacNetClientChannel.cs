using System;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BacNetClient
{
    /// <summary>
    /// A channel of a BACnet client component: the object ObjectType / ObjectInstance of the
    /// device DeviceID, with its object name and the key it is listed under.
    /// </summary>
    [Serializable]
    public class BacNetClientChannel : SharedPropertyCandidateEntry
    {
        #region Properties
        public uint DeviceID { get; set; }
        public BacnetObjectTypes ObjectType { get; set; }
        public uint ObjectInstance { get; set; }
        public string BacNetObjectName { get; set; } = string.Empty;
        public string KeyName { get; set; } = string.Empty;
        #endregion Properties

        #region ISharedPropertyCandidate
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            BacNetClientChannel other = (BacNetClientChannel)isc;
            Name = other.Name;
            DeviceID = other.DeviceID;
            ObjectType = other.ObjectType;
            ObjectInstance = other.ObjectInstance;
            BacNetObjectName = other.BacNetObjectName;
            KeyName = other.KeyName;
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
