namespace Sydefen.Definitions.GardenaNew
{
    /// <summary>
    /// Names of the data points of the garden devices: the device's name, its service (the cloud's
    /// service type, numbered from 0 when the device has several) and the suffix, joined by "#"
    /// ("Valves#VALVE 1#SpSuffix_Attribute_State").
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(GardenaNewChannel channel, Services service, string suffix, int? instanceNumber)
        {
            string serviceName = GetServiceName(service);
            if (instanceNumber != null)
            {
                serviceName += " " + instanceNumber;
            }
            return channel.Name + "#" + serviceName + "#" + suffix;
        }

        /// <summary>
        /// The cloud's name of the service type (whichever of its names the caller used).
        /// </summary>
        public static string GetServiceName(Services service)
        {
            switch (service)
            {
                case Services.COMMON: return "COMMON";
                case Services.DEVICE: return "DEVICE";
                case Services.SENSOR: return "SENSOR";
                case Services.MOWER: return "MOWER";
                case Services.POWER_SOCKET: return "POWER_SOCKET";
                case Services.VALVE: return "VALVE";
                case Services.VALVE_SET: return "VALVE_SET";
                default: return service.ToString();
            }
        }
    }
}
