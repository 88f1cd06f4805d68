namespace Sydefen.Definitions.GlobalCache
{
    /// <summary>
    /// Kinds of ports and the names of their shared properties: an IR port gets one a code,
    /// "&lt;connector&gt;#&lt;code&gt;" (the component splits at the first '#'); a serial port gets
    /// "&lt;connector&gt;#SerialOutput" and "&lt;connector&gt;#SerialOutputSuffix_WithCrLf" (split at the
    /// last '#', the display name chosen by the ending).
    /// </summary>
    public static class HelperFunctions
    {
        public static bool IsIr(this GlobalCacheConnectorTypes type)
        {
            return type == GlobalCacheConnectorTypes.ir || type == GlobalCacheConnectorTypes.irblaster
                || type == GlobalCacheConnectorTypes.irtriport || type == GlobalCacheConnectorTypes.irblastertriport;
        }

        public static bool IsSerial(this GlobalCacheConnectorTypes type)
        {
            return type == GlobalCacheConnectorTypes.serial;
        }

        public static string GetIrCodeSpNameFromChannelName(this GlobalCacheConnector connector, GlobalCacheIRCode code)
        {
            return connector.Name + "#" + code.Name;
        }

        public static string GetSerialSpNameFromChannelName(this GlobalCacheConnector connector, string suffix)
        {
            return connector.Name + "#SerialOutput" + suffix;
        }
    }
}
