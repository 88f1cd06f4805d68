using Sydefen.Definitions.Common;

namespace Sydefen.Definitions.Chirp
{
    /// <summary>
    /// Names of the data points of the Chirp component's devices and gateways.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// A data point of a device: its name and the suffix, joined by "_".
        /// </summary>
        public static string GetSpNameFromDeviceName(this ChirpDevice device, string suffix)
        {
            return device.Name + "_" + suffix;
        }

        /// <summary>
        /// A data point of the device for one of its profiles: a field (its path) or the
        /// profile's downlink points, named by the device, the profile ID and the field.
        /// </summary>
        public static string GetSpNameFromDeviceField(this ChirpDevice device, DeviceProfile profile, string fieldPath)
        {
            return device.Name + "_" + profile.ProfileId + "_" + fieldPath;
        }

        /// <summary>
        /// A data point of a gateway: its name and the suffix, joined by "_".
        /// </summary>
        public static string GetSpNameFromGatewayName(this ChirpGateway gateway, string suffix)
        {
            return gateway.Name + "_" + suffix;
        }
    }
}
