namespace Sydefen.Definitions.BacNetServer
{
    /// <summary>
    /// Names of the BACnet server component's properties (and the suffixes of its channels'
    /// shared properties).
    /// </summary>
    public static class BacNetServerProperties
    {
        public const string AllowOnlyOneSubscriptionProcessPerClientAndObject = "AllowOnlyOneSubscriptionProcessPerClientAndObject";
        public const string Channels = "Channels";
        public const string CommunicationSettings = "CommunicationSettings";
        public const string CommunicationType = "CommunicationType";
        public const string CovSupport = "CovSupport";
        public const string CytezaDelay = "CytezaDelay";
        public const string CytezaQueueSize = "CytezaQueueSize";
        public const string DeviceInstanceId = "DeviceInstanceId";
        public const string DeviceInstanceModelName = "DeviceInstanceModelName";
        public const string DeviceInstanceObjectName = "DeviceInstanceObjectName";
        public const string DontFragment = "DontFragment";
        public const string DynSpLimitExceeded = "DynSpLimitExceeded";
        public const string DynSpSpNameSuffixDateTime_Date = "DynSpSpNameSuffixDateTime_Date";
        public const string DynSpSpNameSuffixDateTime_Time = "DynSpSpNameSuffixDateTime_Time";
        public const string DynSpUnit = "DynSpUnit";
        public const string DynSpValue = "DynSpValue";
        public const string MaxPayload = "MaxPayload";
        public const string MaxSegments = "MaxSegments";
        public const string PriorizeRemotePropertyRequests = "PriorizeRemotePropertyRequests";
        public const string Properties = "Properties";
        public const string PropertyDirectedBroadcast = "PropertyDirectedBroadcast";
        public const string PropertyDriverOnOff = "PropertyDriverOnOff";
        public const string PropertyExclusivePort = "PropertyExclusivePort";
        public const string PropertyIPAddress = "PropertyIPAddress";
        public const string PropertyObjectTypes = "PropertyObjectTypes";
        public const string PropertyPort = "PropertyPort";
        public const string PropertyTextStrings = "PropertyTextStrings";
        public const string PropertyUnits = "PropertyUnits";
        public const string ProposedWindowSize = "ProposedWindowSize";
        public const string Retries = "Retries";
        public const string SecureConfiguration = "SecureConfiguration";
        public const string SingleThreadCovHandling = "SingleThreadCovHandling";
        public const string StartDelay = "StartDelay";
        public const string TcpInterfaceFriendlyName = "TcpInterfaceFriendlyName";
        public const string Timeout = "Timeout";
        public const string UseBooleanForBinaryObjects = "UseBooleanForBinaryObjects";
        public const string UseUtcTime = "UseUtcTime";
    }
}
