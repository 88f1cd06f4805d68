using System;
using Sydefen.Definitions.GatewayDevices;

namespace Sydefen.Definitions.ProCyteza
{
    /// <summary>
    /// The zones, rooms and devices of a ProCyteza component, found by their ID as text
    /// (GatewayDeviceList, shared with the other REST gateways).
    /// </summary>
    [Serializable]
    public class ProCytezaDeviceList : GatewayDeviceList<ProCytezaDeviceList, ProCytezaDevice>
    {
    }
}
