using System;
using Sydefen.Definitions.GatewayDevices;

namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// An entry of the ProCyteza component's device list: a zone, a room (in a zone) or a device (in
    /// a room) with its ids, its parent entry (ID, -1 for none) and its kind (GatewayDevice, shared
    /// with the other REST gateways). Entries are keyed by ID; a device's data points are named by
    /// HelperFunctions.GetSpNameFromChannelName.
    /// </summary>
    [Serializable]
    public class ProCytezaDevice : GatewayDevice<ProCytezaDevice, ProCytezaDeviceTypes>
    {
        public ProCytezaDevice() : base(ProCytezaDeviceTypes.Light)
        {
        }

        protected internal override ProCytezaDeviceTypes ZoneType
        {
            get { return ProCytezaDeviceTypes.Zone; }
        }

        protected internal override ProCytezaDeviceTypes RoomType
        {
            get { return ProCytezaDeviceTypes.Room; }
        }
    }
}
