using Sydefen.Definitions.GatewayDevices;

namespace Sydefen.Definitions.Veldaza
{
    /// <summary>
    /// Names of the Veldaza component's data points and the JSON bodies of its REST interface: the
    /// members of GatewayHelperFunctions (shared with the other REST gateways), called by this name.
    /// </summary>
    public abstract class HelperFunctions : GatewayHelperFunctions<VeldazaDevice, VeldazaDeviceTypes>
    {
    }
}
