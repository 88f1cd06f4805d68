namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Names of component properties as the descriptions of SiemensLogo, WagoPfc and Veldaza name them;
    /// each is the name the component gives its property.
    /// </summary>
    public static class PropertyNames
    {
        public const string DeviceId = "DeviceId";
        public const string PropertyAutoDisconnect = "PropertyAutoDisconnect";
        public const string PropertyAutoSendAutoStart = "PropertyAutoSendAutoStart";
        public const string PropertyAutoSendDelay = "PropertyAutoSendDelay";
        public const string PropertyAutoUpdateAutoStart = "PropertyAutoUpdateAutoStart";
        public const string PropertyAutoUpdateDelay = "PropertyAutoUpdateDelay";
        public const string PropertyChannels = "PropertyChannels";
        public const string PropertyCyclicPingCheck = "PropertyCyclicPingCheck";
        public const string PropertyDebug = "PropertyDebug";
        public const string PropertyDevices = "PropertyDevices";
        public const string PropertyDriverOnOff = "PropertyDriverOnOff";
        public const string PropertyIPAddress = "PropertyIPAddress";
        public const string PropertyLastRequestUrl = "PropertyLastRequestUrl";
        public const string PropertyMode = "PropertyMode";
        public const string PropertyPassword = "PropertyPassword";
        public const string PropertyPingCheckIntervall = "PropertyPingCheckIntervall";
        public const string PropertyPort = "PropertyPort";
        public const string PropertySendOnChange = "PropertySendOnChange";
        public const string PropertyTimeOut = "PropertyTimeOut";
        public const string PropertyTokenInvalidationTime = "PropertyTokenInvalidationTime";
        public const string PropertyUseSSL = "PropertyUseSSL";
        public const string PropertyUser = "PropertyUser";
        public const string StatePropertyDriverState = "StatePropertyDriverState";
        public const string UseLegacy = "UseLegacy";
    }
}
