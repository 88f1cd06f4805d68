using System;
using Sydefen.Definitions.GatewayDevices;

namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// An entry of the Veldaza component's device list: a zone, a room (in a zone) or a device (in
    /// a room) with its ids, its parent entry (ID, -1 for none) and its kind (GatewayDevice, shared
    /// with the other REST gateways). Entries are keyed by ID; a device's data points are named by
    /// HelperFunctions.GetSpNameFromChannelName.
    /// </summary>
    [Serializable]
    public class VeldazaDevice : GatewayDevice<VeldazaDevice, VeldazaDeviceTypes>
    {
        public VeldazaDevice() : base(VeldazaDeviceTypes.Light)
        {
        }

        protected internal override VeldazaDeviceTypes ZoneType
        {
            get { return VeldazaDeviceTypes.Zone; }
        }

        protected internal override VeldazaDeviceTypes RoomType
        {
            get { return VeldazaDeviceTypes.Room; }
        }
    }
}
