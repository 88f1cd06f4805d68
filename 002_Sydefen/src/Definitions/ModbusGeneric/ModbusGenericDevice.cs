using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ModbusGeneric
{
    /// <summary>
    /// A device of the generic Modbus component's device list: its name, the device type (the
    /// device description the component's DeviceType names) and its Modbus unit ID.
    /// </summary>
    [Serializable]
    public class ModbusGenericDevice : SharedPropertyCandidateEntry
    {
        #region Properties
        public string DeviceType { get; set; } = string.Empty;
        public int DeviceId { get; set; } = 1;
        #endregion Properties

        #region ISharedPropertyCandidate
        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ModbusGenericDevice other = (ModbusGenericDevice)isc;
            Name = other.Name;
            DeviceType = other.DeviceType;
            DeviceId = other.DeviceId;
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
