using System;
using Sydefen.Definitions.GatewayDevices;

namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// The zones, rooms and devices of a Veldaza component, found by their ID as text
    /// (GatewayDeviceList, shared with the other REST gateways).
    /// </summary>
    [Serializable]
    public class VeldazaDeviceList : GatewayDeviceList<VeldazaDeviceList, VeldazaDevice>
    {
    }
}
