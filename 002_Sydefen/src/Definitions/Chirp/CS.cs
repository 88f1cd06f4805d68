namespace Sydefen.Definitions.Chirp
{
    /// <summary>
    /// Fixed texts of the Chirp component: the parts of its data point names (each is also the key
    /// of its text in PDRes, "Chirp." in front).
    /// </summary>
    public static class CS
    {
        public static class SpFieldNames
        {
            public const string SpNameFolderGateways = "SpNameFolderGateways";
            public const string SpNameSuffixDataJson = "SpNameSuffixDataJson";
            public const string SpNameSuffixDataJsonDownlink = "SpNameSuffixDataJsonDownlink";
            public const string SpNameSuffixDataRate = "SpNameSuffixDataRate";
            public const string SpNameSuffixDataRaw = "SpNameSuffixDataRaw";
            public const string SpNameSuffixDataRawDownlink = "SpNameSuffixDataRawDownlink";
            public const string SpNameSuffixDeviceInfoApplication = "SpNameSuffixDeviceInfoApplication";
            public const string SpNameSuffixDeviceInfoBatteryLevel = "SpNameSuffixDeviceInfoBatteryLevel";
            public const string SpNameSuffixDeviceInfoBatteryLevelAvailable = "SpNameSuffixDeviceInfoBatteryLevelAvailable";
            public const string SpNameSuffixDeviceInfoBatteryState = "SpNameSuffixDeviceInfoBatteryState";
            public const string SpNameSuffixDeviceInfoDescription = "SpNameSuffixDeviceInfoDescription";
            public const string SpNameSuffixDeviceInfoDeviceStateMargin = "SpNameSuffixDeviceInfoDeviceStateMargin";
            public const string SpNameSuffixDeviceInfoEuid = "SpNameSuffixDeviceInfoEuid";
            public const string SpNameSuffixDeviceInfoExternalPowerSource = "SpNameSuffixDeviceInfoExternalPowerSource";
            public const string SpNameSuffixDeviceInfoLastSeenAgo = "SpNameSuffixDeviceInfoLastSeenAgo";
            public const string SpNameSuffixDeviceInfoLastSeenAt = "SpNameSuffixDeviceInfoLastSeenAt";
            public const string SpNameSuffixDeviceInfoName = "SpNameSuffixDeviceInfoName";
            public const string SpNameSuffixDeviceInfoOrganization = "SpNameSuffixDeviceInfoOrganization";
            public const string SpNameSuffixFieldsDownlinkCurrentJson = "SpNameSuffixFieldsDownlinkCurrentJson";
            public const string SpNameSuffixFieldsDownlinkLastSentJson = "SpNameSuffixFieldsDownlinkLastSentJson";
            public const string SpNameSuffixFrameCounter = "SpNameSuffixFrameCounter";
            public const string SpNameSuffixGatewayAltitude = "SpNameSuffixGatewayAltitude";
            public const string SpNameSuffixGatewayCreated = "SpNameSuffixGatewayCreated";
            public const string SpNameSuffixGatewayDescription = "SpNameSuffixGatewayDescription";
            public const string SpNameSuffixGatewayFirstSeen = "SpNameSuffixGatewayFirstSeen";
            public const string SpNameSuffixGatewayId = "SpNameSuffixGatewayId";
            public const string SpNameSuffixGatewayLastSeen = "SpNameSuffixGatewayLastSeen";
            public const string SpNameSuffixGatewayLastSeenAgo = "SpNameSuffixGatewayLastSeenAgo";
            public const string SpNameSuffixGatewayLatitude = "SpNameSuffixGatewayLatitude";
            public const string SpNameSuffixGatewayLongitude = "SpNameSuffixGatewayLongitude";
            public const string SpNameSuffixGatewayName = "SpNameSuffixGatewayName";
            public const string SpNameSuffixGatewayNetworkServer = "SpNameSuffixGatewayNetworkServer";
            public const string SpNameSuffixGatewayOrganization = "SpNameSuffixGatewayOrganization";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay = "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour = "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute = "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth = "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek = "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear = "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedLastDay = "SpNameSuffixGatewayStatsRxPacketsReceivedLastDay";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedLastHour = "SpNameSuffixGatewayStatsRxPacketsReceivedLastHour";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute = "SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth = "SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek = "SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedLastYear = "SpNameSuffixGatewayStatsRxPacketsReceivedLastYear";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay = "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour = "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute = "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth = "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek = "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear = "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay = "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour = "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute = "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth = "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek = "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek";
            public const string SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear = "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear";
            public const string SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay = "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay";
            public const string SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour = "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour";
            public const string SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute = "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute";
            public const string SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth = "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth";
            public const string SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek = "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek";
            public const string SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear = "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear";
            public const string SpNameSuffixGatewayStatsTxPacketsEmittedLastDay = "SpNameSuffixGatewayStatsTxPacketsEmittedLastDay";
            public const string SpNameSuffixGatewayStatsTxPacketsEmittedLastHour = "SpNameSuffixGatewayStatsTxPacketsEmittedLastHour";
            public const string SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute = "SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute";
            public const string SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth = "SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth";
            public const string SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek = "SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek";
            public const string SpNameSuffixGatewayStatsTxPacketsEmittedLastYear = "SpNameSuffixGatewayStatsTxPacketsEmittedLastYear";
            public const string SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay = "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay";
            public const string SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour = "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour";
            public const string SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute = "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute";
            public const string SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth = "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth";
            public const string SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek = "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek";
            public const string SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear = "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear";
            public const string SpNameSuffixGatewayStatsTxPacketsReceivedLastDay = "SpNameSuffixGatewayStatsTxPacketsReceivedLastDay";
            public const string SpNameSuffixGatewayStatsTxPacketsReceivedLastHour = "SpNameSuffixGatewayStatsTxPacketsReceivedLastHour";
            public const string SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute = "SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute";
            public const string SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth = "SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth";
            public const string SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek = "SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek";
            public const string SpNameSuffixGatewayStatsTxPacketsReceivedLastYear = "SpNameSuffixGatewayStatsTxPacketsReceivedLastYear";
            public const string SpNameSuffixGatewayUpdated = "SpNameSuffixGatewayUpdated";
            public const string SpNameSuffixPort = "SpNameSuffixPort";
            public const string SpNameSuffixRxInfoBestGatewayChannel = "SpNameSuffixRxInfoBestGatewayChannel";
            public const string SpNameSuffixRxInfoBestGatewayId = "SpNameSuffixRxInfoBestGatewayId";
            public const string SpNameSuffixRxInfoBestGatewayName = "SpNameSuffixRxInfoBestGatewayName";
            public const string SpNameSuffixRxInfoBestGatewayRssi = "SpNameSuffixRxInfoBestGatewayRssi";
            public const string SpNameSuffixRxInfoBestGatewaySnr = "SpNameSuffixRxInfoBestGatewaySnr";
            public const string SpNameSuffixRxInfoGatewayChannelList = "SpNameSuffixRxInfoGatewayChannelList";
            public const string SpNameSuffixRxInfoGatewayIdList = "SpNameSuffixRxInfoGatewayIdList";
            public const string SpNameSuffixRxInfoGatewayNameList = "SpNameSuffixRxInfoGatewayNameList";
            public const string SpNameSuffixRxInfoGatewayRssiList = "SpNameSuffixRxInfoGatewayRssiList";
            public const string SpNameSuffixRxInfoGatewaySnrList = "SpNameSuffixRxInfoGatewaySnrList";
            public const string SpNameSuffixRxInfoNumberOfGateways = "SpNameSuffixRxInfoNumberOfGateways";
            public const string SpNameSuffixSetDownlinkPort = "SpNameSuffixSetDownlinkPort";
            public const string SpNameSuffixTriggerFieldsDownlink = "SpNameSuffixTriggerFieldsDownlink";
            public const string SpNameSuffixTxInfoBandwidth = "SpNameSuffixTxInfoBandwidth";
            public const string SpNameSuffixTxInfoCodeRate = "SpNameSuffixTxInfoCodeRate";
            public const string SpNameSuffixTxInfoFrequency = "SpNameSuffixTxInfoFrequency";
            public const string SpNameSuffixTxInfoSpreadingFactor = "SpNameSuffixTxInfoSpreadingFactor";
            public const string SpNameSuffixWholeMessage = "SpNameSuffixWholeMessage";
        }
    }
}
