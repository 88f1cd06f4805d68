namespace Sydefen.ComponentProvider.Descriptions.Veldaza
{
    /// <summary>
    /// Names of the Veldaza component's properties and shared properties as its descriptions name
    /// them (the shared PropertyNames of the namespace above gives other components' names); each is
    /// the name the component registers.
    /// </summary>
    public static class PropertyNames
    {
        public const string PropertyDebug = "Debug";
        public const string PropertyDevices = VeldazaComponent.PROPERTY_DEVICES;
        public const string PropertyDriverOnOff = "DriverOnOff";
        public const string PropertyLastRequestUrl = "LastRequestUrl";
        public const string PropertyPassword = "Password";
        public const string PropertyPort = "Port";
        public const string PropertyTokenInvalidationTime = "TokenInvalidationTime";
        public const string PropertyUser = "User";
        public const string PropertyUseSSL = "UseSSL";
        public const string StatePropertyDriverState = "DriverState";
    }
}
