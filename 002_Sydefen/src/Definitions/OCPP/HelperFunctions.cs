namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// Names of the OCPP component's shared properties. A station's property is its name, "#" and
    /// the suffix's key, with the connector's number for a connector (0, the station as a whole,
    /// included; -1 for none), e.g. "Garage#SpNameSuffixTransactionId1". A connector's status
    /// properties are grouped under "Connector n", the meter values under their measurand and
    /// phase; separate meters and proxy backends are prefixed "Meter" and "Backend".
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSpNameFromChannelName(string name, string suffix, int connector = -1)
        {
            return name + "#" + suffix + (connector >= 0 ? connector.ToString() : "");
        }

        public static string GetStatusSpNameFromChannelName(string name, int connector, string suffix)
        {
            return name + "#Connector" + connector + "#" + suffix;
        }

        public static string GetMeterSpNameFromChannelName(string name, int connector, string phase, string measurand)
        {
            return name + "#Connector" + connector + "#" + measurand + "_" + phase;
        }

        public static string GetSeperateMeterSpNameFromChannelName(string meterName, string suffix)
        {
            return "Meter#" + meterName + "#" + suffix;
        }

        public static string GetProxySpNameFromChannelName(string backendName, string suffix)
        {
            return "Backend#" + backendName + "#" + suffix;
        }
    }
}
