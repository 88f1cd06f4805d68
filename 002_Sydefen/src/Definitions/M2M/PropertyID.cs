namespace Sydefen.Definitions.M2M
{
    /// <summary>
    /// The property names of the M2M component.
    /// </summary>
    public static class PropertyID
    {
        public const string CHANNELS = "Channels";
        public const string USE_LEGACY = "UseLegacy";
        public const string CONNECTION = "Connection";
        public const string UPDATE_INTERVAL = "UpdateInterval";
        public const string AUTOSTART = "Autostart";
        public const string DriverOnOff = "DriverOnOff";
    }
}
