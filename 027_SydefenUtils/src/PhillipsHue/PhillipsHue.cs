/*
 * Declares the Philips Hue event delegates for group, light and sensor state updates, each with
 * its own args type.
 */
using System.Security.Cryptography.X509Certificates;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using LibreHardwareMonitor.Hardware;

namespace Sydefen.Utils.PhillipsHue
{
    public delegate void PhillipsHueGroupEventDelegate(PhillipsHueGroupSatesReceivedEventArgs Args);
    public delegate void PhillipsHueLightEventDelegate(PhillipsHueLightSatesReceivedEventArgs Args);
    public delegate void PhillipsHueSensorEventDelegate(PhillipsHueSensorSatesReceivedEventArgs Args);
}
