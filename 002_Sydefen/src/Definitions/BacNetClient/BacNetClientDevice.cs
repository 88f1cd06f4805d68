using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.BacNetClient
{
    /// <summary>
    /// A device of a BACnet client component: its device instance and how its objects are
    /// listed under its ID, read (update type, polling interval, write priority; -1: not set), whether its device
    /// object tells its status and whether each I-Am renews its subscriptions.
    /// </summary>
    [Serializable]
    public class BacNetClientDevice : SharedPropertyCandidateEntry
    {
        #region Properties
        public int ID { get; set; }
        public uint DeviceID { get; set; }
        public ValueUpdateTypes ValueReadUpdateType { get; set; } = ValueUpdateTypes.Polling;
        public ushort PollingIntervalSeconds { get; set; } = 10;
        public int Priority { get; set; } = -1;
        public bool ReadDeviceObjectAsStatusIndicator { get; set; }
        public bool ResubscribeOnIam { get; set; }
        #endregion Properties

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            BacNetClientDevice other = (BacNetClientDevice)isc;
            Name = other.Name;
            ID = other.ID;
            DeviceID = other.DeviceID;
            ValueReadUpdateType = other.ValueReadUpdateType;
            PollingIntervalSeconds = other.PollingIntervalSeconds;
            Priority = other.Priority;
            ReadDeviceObjectAsStatusIndicator = other.ReadDeviceObjectAsStatusIndicator;
            ResubscribeOnIam = other.ResubscribeOnIam;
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
