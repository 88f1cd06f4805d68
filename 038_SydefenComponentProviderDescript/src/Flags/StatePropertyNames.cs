namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Names of the shared (state) properties as the descriptions of SiemensLogo and WagoPfc name them;
    /// each is the name the component registers its shared property under ("Sp" and the state).
    /// </summary>
    public static class StatePropertyNames
    {
        public const string Connected = "SpConnected";
        public const string CyclicRequestAllChannels = "SpCyclicRequestAllChannels";
        public const string CyclicRequestDelay = "SpCyclicRequestDelay";
        public const string CyclicSendAllChannels = "SpCyclicSendAllChannels";
        public const string CyclicSendDelay = "SpCyclicSendDelay";
        public const string Debug = "SpDebug";
        public const string DriverOnOff = "SpDriverOnOff";
        public const string PingState = "SpPingState";
        public const string SendOnValueChange = "SpSendOnValueChange";
        public const string SingleRequestAllChannels = "SpSingleRequestAllChannels";
        public const string SingleSendAllChannels = "SpSingleSendAllChannels";
    }
}
