namespace Sydefen.Definitions.BacNetServer
{
    /// <summary>
    /// Names of the BACnet server component's own shared properties.
    /// </summary>
    public static class BacNetServerSharedProperties
    {
        public const string CovStatsMaxReset = "CovStatsMaxReset";
        public const string CytezaQueueClear = "CytezaQueueClear";
        public const string Debug = "Debug";
        public const string DebugAlterObjectValues = "DebugAlterObjectValues";
        public const string DebugVerbose = "DebugVerbose";
        public const string NumberOfCovEventsPerSecond = "NumberOfCovEventsPerSecond";
        public const string NumberOfCovEventsPerSecondMax = "NumberOfCovEventsPerSecondMax";
        public const string NumberOfCovMessagesPerSecond = "NumberOfCovMessagesPerSecond";
        public const string NumberOfCovMessagesPerSecondMax = "NumberOfCovMessagesPerSecondMax";
        public const string NumberOfCovMessagesSent = "NumberOfCovMessagesSent";
        public const string NumberOfCovSubscriptionUpdatesPerSecond = "NumberOfCovSubscriptionUpdatesPerSecond";
        public const string NumberOfCovSubscriptionUpdatesPerSecondMax = "NumberOfCovSubscriptionUpdatesPerSecondMax";
        public const string NumberOfCovSubscriptionsPerSecond = "NumberOfCovSubscriptionsPerSecond";
        public const string NumberOfCovSubscriptionsPerSecondMax = "NumberOfCovSubscriptionsPerSecondMax";
        public const string NumberOfCovSubscriptionsTotal = "NumberOfCovSubscriptionsTotal";
        public const string ReadPropertyStatsEventsPerSecond = "ReadPropertyStatsEventsPerSecond";
        public const string ReadPropertyStatsTimeInProcessing = "ReadPropertyStatsTimeInProcessing";
        public const string ReadPropertyStatsTimeInProcessingPercentage = "ReadPropertyStatsTimeInProcessingPercentage";
        public const string ReadPropertyStatsTimeInProcessingPercentageMax = "ReadPropertyStatsTimeInProcessingPercentageMax";
        public const string SpDeviceInstanceId = "SpDeviceInstanceId";
        public const string SpDriverConnectModbus = "SpDriverConnectModbus";
        public const string SpDriverConnectMqtt = "SpDriverConnectMqtt";
        public const string TimeInCovProcessing = "TimeInCovProcessing";
        public const string TimeInCovProcessingPercentage = "TimeInCovProcessingPercentage";
        public const string TimeInCovProcessingPercentageMax = "TimeInCovProcessingPercentageMax";
    }
}
