/*
 * Turns the internal names of the Chirp component's shared properties into readable display names.
 * GetAdditionalInfo takes an internal name and a SharedPropertyInfo, finds the one suffix token
 * the name ends with, and swaps that token for text looked up in PDRes under a "Chirp." key. It
 * then swaps any folder tokens in the result the same way. The finished name is written to the
 * SharedPropertyInfo and, when the name resolves to an existing shared property, to that property
 * as well. Exceptions raised while the name is built are swallowed, so the name built up to that
 * point is what gets copied.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;

namespace Sydefen.ComponentProvider.Components.Chirp
{
    /// <summary>
    /// Main component class for Chirp LoRaWAN IoT network server integration.
    /// </summary>
    public partial class ChirpComponent : SydefenComponent
    {
        /// <summary>
        /// Builds spinf.DisplayName from spName and mirrors it onto the shared property with that
        /// internal name. For spName "Sensor1SpNameSuffixPort" the suffix chain yields "Sensor1"
        /// followed by the text stored under Chirp.SpNameSuffixPort; with no folder token present,
        /// that is the final name. A name that ends in none of the tokens keeps the DisplayName the
        /// caller passed in, apart from the folder replacements further down.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Both inputs are required: without a name there is nothing to parse, and without
            // spinf there is nothing to write into. Either being missing returns at once, leaving
            // spinf and every shared property untouched.
            if (String.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }
            // This lookup sits outside the try block, so an exception thrown here leaves the
            // method, while failures in the renaming below are caught. A null result is accepted
            // and only skips the final copy onto the property.
            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
            // Everything from the suffix chain through the folder replacements runs inside this
            // try. An exception anywhere in it stops the remaining renaming but still lets the
            // copy step after the catch run with the name built so far.
            try
            {
                // Each token starts with SpNameSuffix and none contains that prefix a second time,
                // so no token is the tail of another. At most one branch of this chain can match,
                // and reordering the branches does not change the result. EndsWith is called
                // without a StringComparison, so matching is case-sensitive and a token in
                // different casing reaches no branch.
                if (spName.EndsWith("SpNameSuffixDeviceInfoEuid"))
                {
                    // Replace swaps every occurrence of the token in spName, not only the trailing
                    // one. "Tank2SpNameSuffixDeviceInfoEuid" becomes "Tank2" followed by the
                    // Chirp.SpNameSuffixDeviceInfoEuid text, with no separator inserted, so any
                    // spacing must come from the name or from the resource text.
                    spinf.DisplayName = spName.Replace("SpNameSuffixDeviceInfoEuid", PDRes.GetString("Chirp.SpNameSuffixDeviceInfoEuid"));
                }
                else if (spName.EndsWith("SpNameSuffixDeviceInfoApplication"))
                {
                    // In this branch and most others, the resource key is the token with "Chirp."
                    // in front. Adding a new suffix therefore needs both a branch here and a
                    // resource entry under the matching key.
                    spinf.DisplayName = spName.Replace("SpNameSuffixDeviceInfoApplication", PDRes.GetString("Chirp.SpNameSuffixDeviceInfoApplication"));
                }
                else if (spName.EndsWith("SpNameSuffixDeviceInfoOrganization"))
                {
                    // If PDRes returns null for a key, String.Replace treats the new value as
                    // empty and simply removes the token, leaving only the part of the name before
                    // it.
                    spinf.DisplayName = spName.Replace("SpNameSuffixDeviceInfoOrganization", PDRes.GetString("Chirp.SpNameSuffixDeviceInfoOrganization"));
                }
                else if (spName.EndsWith("SpNameSuffixDeviceInfoName"))
                {
                    // SpNameSuffixDeviceInfoName is distinct from SpNameSuffixGatewayName and
                    // SpNameSuffixRxInfoBestGatewayName. EndsWith compares the full token,
                    // SpNameSuffix prefix included, so a gateway name property never lands in this
                    // branch.
                    spinf.DisplayName = spName.Replace("SpNameSuffixDeviceInfoName", PDRes.GetString("Chirp.SpNameSuffixDeviceInfoName"));
                }
                else if (spName.EndsWith("SpNameSuffixDeviceInfoDescription"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDeviceInfoDescription", PDRes.GetString("Chirp.SpNameSuffixDeviceInfoDescription"));
                }
                else if (spName.EndsWith("SpNameSuffixDeviceInfoBatteryState"))
                {
                    // SpNameSuffixDeviceInfoBatteryState and SpNameSuffixDeviceInfoBatteryLevel
                    // share the BatteryLevel/BatteryState stem only after the prefix, so each name
                    // matches exactly one of them.
                    spinf.DisplayName = spName.Replace("SpNameSuffixDeviceInfoBatteryState", PDRes.GetString("Chirp.SpNameSuffixDeviceInfoBatteryState"));
                }
                else if (spName.EndsWith("SpNameSuffixDeviceInfoBatteryLevel"))
                {
                    // This branch comes before SpNameSuffixDeviceInfoBatteryLevelAvailable, yet a
                    // name ending in ...BatteryLevelAvailable does not end in ...BatteryLevel.
                    // Such a name still falls through to the next branch.
                    spinf.DisplayName = spName.Replace("SpNameSuffixDeviceInfoBatteryLevel", PDRes.GetString("Chirp.SpNameSuffixDeviceInfoBatteryLevel"));
                }
                else if (spName.EndsWith("SpNameSuffixDeviceInfoBatteryLevelAvailable"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDeviceInfoBatteryLevelAvailable", PDRes.GetString("Chirp.SpNameSuffixDeviceInfoBatteryLevelAvailable"));
                }
                else if (spName.EndsWith("SpNameSuffixDeviceInfoExternalPowerSource"))
                {
                    // The ExternalPowerSource token has its own branch and key; it shares no tail
                    // with the battery tokens above.
                    spinf.DisplayName = spName.Replace("SpNameSuffixDeviceInfoExternalPowerSource", PDRes.GetString("Chirp.SpNameSuffixDeviceInfoExternalPowerSource"));
                }
                else if (spName.EndsWith("SpNameSuffixDeviceInfoLastSeenAt"))
                {
                    // SpNameSuffixDeviceInfoLastSeenAt and SpNameSuffixDeviceInfoLastSeenAgo
                    // differ in their last characters, so each picks up its own resource text.
                    spinf.DisplayName = spName.Replace("SpNameSuffixDeviceInfoLastSeenAt", PDRes.GetString("Chirp.SpNameSuffixDeviceInfoLastSeenAt"));
                }
                else if (spName.EndsWith("SpNameSuffixDeviceInfoLastSeenAgo"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDeviceInfoLastSeenAgo", PDRes.GetString("Chirp.SpNameSuffixDeviceInfoLastSeenAgo"));
                }
                else if (spName.EndsWith("SpNameSuffixDeviceInfoDeviceStateMargin"))
                {
                    // The DeviceStateMargin token ends the device-info tokens; the RxInfo tokens
                    // that follow use their own prefix after SpNameSuffix.
                    spinf.DisplayName = spName.Replace("SpNameSuffixDeviceInfoDeviceStateMargin", PDRes.GetString("Chirp.SpNameSuffixDeviceInfoDeviceStateMargin"));
                }
                else if (spName.EndsWith("SpNameSuffixRxInfoNumberOfGateways"))
                {
                    // The RxInfo tokens come in two forms, ...GatewayXList and ...BestGatewayX.
                    // Because the whole token must match, ...BestGatewayId and ...GatewayIdList
                    // never capture each other's names.
                    spinf.DisplayName = spName.Replace("SpNameSuffixRxInfoNumberOfGateways", PDRes.GetString("Chirp.SpNameSuffixRxInfoNumberOfGateways"));
                }
                else if (spName.EndsWith("SpNameSuffixRxInfoGatewayIdList"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixRxInfoGatewayIdList", PDRes.GetString("Chirp.SpNameSuffixRxInfoGatewayIdList"));
                }
                else if (spName.EndsWith("SpNameSuffixRxInfoGatewayNameList"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixRxInfoGatewayNameList", PDRes.GetString("Chirp.SpNameSuffixRxInfoGatewayNameList"));
                }
                else if (spName.EndsWith("SpNameSuffixRxInfoGatewayRssiList"))
                {
                    // The Rssi and Snr list tokens differ only in that word, which is enough for
                    // EndsWith to route each name to its own key.
                    spinf.DisplayName = spName.Replace("SpNameSuffixRxInfoGatewayRssiList", PDRes.GetString("Chirp.SpNameSuffixRxInfoGatewayRssiList"));
                }
                else if (spName.EndsWith("SpNameSuffixRxInfoGatewaySnrList"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixRxInfoGatewaySnrList", PDRes.GetString("Chirp.SpNameSuffixRxInfoGatewaySnrList"));
                }
                else if (spName.EndsWith("SpNameSuffixRxInfoGatewayChannelList"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixRxInfoGatewayChannelList", PDRes.GetString("Chirp.SpNameSuffixRxInfoGatewayChannelList"));
                }
                else if (spName.EndsWith("SpNameSuffixRxInfoBestGatewayId"))
                {
                    // SpNameSuffixRxInfoBestGatewayId ends in "GatewayId" but not in
                    // SpNameSuffixGatewayId, because the text before GatewayId differs. Such a
                    // name therefore stays in this branch and not the gateway-info branch below.
                    spinf.DisplayName = spName.Replace("SpNameSuffixRxInfoBestGatewayId", PDRes.GetString("Chirp.SpNameSuffixRxInfoBestGatewayId"));
                }
                else if (spName.EndsWith("SpNameSuffixRxInfoBestGatewayName"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixRxInfoBestGatewayName", PDRes.GetString("Chirp.SpNameSuffixRxInfoBestGatewayName"));
                }
                else if (spName.EndsWith("SpNameSuffixRxInfoBestGatewayRssi"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixRxInfoBestGatewayRssi", PDRes.GetString("Chirp.SpNameSuffixRxInfoBestGatewayRssi"));
                }
                else if (spName.EndsWith("SpNameSuffixRxInfoBestGatewaySnr"))
                {
                    // The BestGatewaySnr and BestGatewayChannel tokens follow the same "Chirp."
                    // plus token pattern for their keys.
                    spinf.DisplayName = spName.Replace("SpNameSuffixRxInfoBestGatewaySnr", PDRes.GetString("Chirp.SpNameSuffixRxInfoBestGatewaySnr"));
                }
                else if (spName.EndsWith("SpNameSuffixRxInfoBestGatewayChannel"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixRxInfoBestGatewayChannel", PDRes.GetString("Chirp.SpNameSuffixRxInfoBestGatewayChannel"));
                }
                else if (spName.EndsWith("SpNameSuffixDataRate"))
                {
                    // Here the token and the resource key differ: names ending in
                    // SpNameSuffixDataRate take their text from Chirp.SpNameSuffixTxInfoDataRate.
                    // This pairing does not follow the rule used by the other branches, so
                    // renaming either the token or the resource entry must keep the two matched.
                    spinf.DisplayName = spName.Replace("SpNameSuffixDataRate", PDRes.GetString("Chirp.SpNameSuffixTxInfoDataRate"));
                }
                else if (spName.EndsWith("SpNameSuffixTxInfoFrequency"))
                {
                    // From here the TxInfo tokens again use "Chirp." plus the token as their
                    // resource key.
                    spinf.DisplayName = spName.Replace("SpNameSuffixTxInfoFrequency", PDRes.GetString("Chirp.SpNameSuffixTxInfoFrequency"));
                }
                else if (spName.EndsWith("SpNameSuffixTxInfoBandwidth"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixTxInfoBandwidth", PDRes.GetString("Chirp.SpNameSuffixTxInfoBandwidth"));
                }
                else if (spName.EndsWith("SpNameSuffixTxInfoSpreadingFactor"))
                {
                    // The SpreadingFactor and CodeRate tokens are matched independently of
                    // Bandwidth and Frequency; no one of these four is the tail of another.
                    spinf.DisplayName = spName.Replace("SpNameSuffixTxInfoSpreadingFactor", PDRes.GetString("Chirp.SpNameSuffixTxInfoSpreadingFactor"));
                }
                else if (spName.EndsWith("SpNameSuffixTxInfoCodeRate"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixTxInfoCodeRate", PDRes.GetString("Chirp.SpNameSuffixTxInfoCodeRate"));
                }
                else if (spName.EndsWith("SpNameSuffixFrameCounter"))
                {
                    // The FrameCounter token is matched on its own; no other token ends with it.
                    spinf.DisplayName = spName.Replace("SpNameSuffixFrameCounter", PDRes.GetString("Chirp.SpNameSuffixFrameCounter"));
                }
                else if (spName.EndsWith("SpNameSuffixPort"))
                {
                    // SpNameSuffixPort is not the tail of SpNameSuffixSetDownlinkPort, since the
                    // character before "Port" differs. Names ending in the downlink port token
                    // skip this branch and reach their own branch further down.
                    spinf.DisplayName = spName.Replace("SpNameSuffixPort", PDRes.GetString("Chirp.SpNameSuffixPort"));
                }
                else if (spName.EndsWith("SpNameSuffixDataRaw"))
                {
                    // A name ending in SpNameSuffixDataRawDownlink does not end in
                    // SpNameSuffixDataRaw, so placing this branch first does not capture downlink
                    // names.
                    spinf.DisplayName = spName.Replace("SpNameSuffixDataRaw", PDRes.GetString("Chirp.SpNameSuffixDataRaw"));
                }
                else if (spName.EndsWith("SpNameSuffixDataJson"))
                {
                    // The same holds for SpNameSuffixDataJson and SpNameSuffixDataJsonDownlink:
                    // each has its own branch and key.
                    spinf.DisplayName = spName.Replace("SpNameSuffixDataJson", PDRes.GetString("Chirp.SpNameSuffixDataJson"));
                }
                else if (spName.EndsWith("SpNameSuffixWholeMessage"))
                {
                    // The WholeMessage token has its own branch and resource key.
                    spinf.DisplayName = spName.Replace("SpNameSuffixWholeMessage", PDRes.GetString("Chirp.SpNameSuffixWholeMessage"));
                }
                else if (spName.EndsWith("SpNameSuffixDataRawDownlink"))
                {
                    // The downlink tokens start here; each one is matched by its full text, so
                    // none of them can match the uplink branches above.
                    spinf.DisplayName = spName.Replace("SpNameSuffixDataRawDownlink", PDRes.GetString("Chirp.SpNameSuffixDataRawDownlink"));
                }
                else if (spName.EndsWith("SpNameSuffixDataJsonDownlink"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixDataJsonDownlink", PDRes.GetString("Chirp.SpNameSuffixDataJsonDownlink"));
                }
                else if (spName.EndsWith("SpNameSuffixSetDownlinkPort"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixSetDownlinkPort", PDRes.GetString("Chirp.SpNameSuffixSetDownlinkPort"));
                }
                else if (spName.EndsWith("SpNameSuffixTriggerFieldsDownlink"))
                {
                    // SpNameSuffixTriggerFieldsDownlink gets its own label, separate from the two
                    // FieldsDownlink JSON tokens that follow.
                    spinf.DisplayName = spName.Replace("SpNameSuffixTriggerFieldsDownlink", PDRes.GetString("Chirp.SpNameSuffixTriggerFieldsDownlink"));
                }
                else if (spName.EndsWith("SpNameSuffixFieldsDownlinkCurrentJson"))
                {
                    // SpNameSuffixFieldsDownlinkCurrentJson and
                    // SpNameSuffixFieldsDownlinkLastSentJson differ before the Json ending, so
                    // neither is the tail of the other and each gets its own text.
                    spinf.DisplayName = spName.Replace("SpNameSuffixFieldsDownlinkCurrentJson", PDRes.GetString("Chirp.SpNameSuffixFieldsDownlinkCurrentJson"));
                }
                else if (spName.EndsWith("SpNameSuffixFieldsDownlinkLastSentJson"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixFieldsDownlinkLastSentJson", PDRes.GetString("Chirp.SpNameSuffixFieldsDownlinkLastSentJson"));
                }
                // Gateway information suffixes
                else if (spName.EndsWith("SpNameSuffixGatewayName"))
                {
                    // From here the tokens describe gateway properties. A gateway folder token in
                    // the same name is not handled here; the folder step after the chain
                    // translates it.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayName", PDRes.GetString("Chirp.SpNameSuffixGatewayName"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayId"))
                {
                    // SpNameSuffixGatewayId is tested after SpNameSuffixGatewayName, but the order
                    // does not matter because neither token ends with the other.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayId", PDRes.GetString("Chirp.SpNameSuffixGatewayId"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayDescription"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayDescription", PDRes.GetString("Chirp.SpNameSuffixGatewayDescription"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayLongitude"))
                {
                    // The Longitude, Latitude and Altitude tokens are three separate branches,
                    // each with its own resource key.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayLongitude", PDRes.GetString("Chirp.SpNameSuffixGatewayLongitude"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayLatitude"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayLatitude", PDRes.GetString("Chirp.SpNameSuffixGatewayLatitude"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayAltitude"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayAltitude", PDRes.GetString("Chirp.SpNameSuffixGatewayAltitude"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayFirstSeen"))
                {
                    // SpNameSuffixGatewayFirstSeen is matched independently of the LastSeen tokens
                    // below.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayFirstSeen", PDRes.GetString("Chirp.SpNameSuffixGatewayFirstSeen"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayLastSeen"))
                {
                    // A name ending in SpNameSuffixGatewayLastSeenAgo does not end in
                    // SpNameSuffixGatewayLastSeen, so the next branch, not this one, handles it.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayLastSeen", PDRes.GetString("Chirp.SpNameSuffixGatewayLastSeen"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayLastSeenAgo"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayLastSeenAgo", PDRes.GetString("Chirp.SpNameSuffixGatewayLastSeenAgo"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayCreated"))
                {
                    // The Created and Updated tokens each map to their own key.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayCreated", PDRes.GetString("Chirp.SpNameSuffixGatewayCreated"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayUpdated"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayUpdated", PDRes.GetString("Chirp.SpNameSuffixGatewayUpdated"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayNetworkServer"))
                {
                    // SpNameSuffixGatewayNetworkServer and SpNameSuffixGatewayOrganization close
                    // the gateway-info tokens; the statistics tokens that follow all start with
                    // SpNameSuffixGatewayStats.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayNetworkServer", PDRes.GetString("Chirp.SpNameSuffixGatewayNetworkServer"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayOrganization"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayOrganization", PDRes.GetString("Chirp.SpNameSuffixGatewayOrganization"));
                }
                // Gateway statistics suffixes - Received
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute"))
                {
                    // The statistics tokens combine four counters (RxPacketsReceived,
                    // RxPacketsReceivedOk, TxPacketsReceived, TxPacketsEmitted) with twelve
                    // windows, LastMinute through LastYear and CurrentMinute through CurrentYear.
                    // That gives the 48 branches from here to the end of the chain, each with its
                    // own resource key.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedLastHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedLastHour", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedLastHour"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedLastDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedLastDay", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedLastDay"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek"))
                {
                    // The Week, Month and Year windows follow the same pattern as Minute, Hour and
                    // Day; only the trailing word changes.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedLastYear"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedLastYear", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedLastYear"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute"))
                {
                    // SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute does not end with
                    // SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute, because "Ok" sits
                    // before the window. The plain-received branches above therefore cannot
                    // capture the Ok variants.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek"))
                {
                    // The remaining Ok windows follow the same rule: each token is complete only
                    // with "Ok" included.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear"));
                }
                // Gateway statistics suffixes - Transmitted
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute"))
                {
                    // The TxPacketsReceived tokens differ from the RxPacketsReceived ones only by
                    // Tx versus Rx, which is enough for EndsWith to keep them apart.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsReceivedLastHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsReceivedLastHour", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedLastHour"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsReceivedLastDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsReceivedLastDay", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedLastDay"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek"))
                {
                    // As with the Rx counters, each Tx window is a separate token, so adding a
                    // window means adding one branch and one resource entry per counter.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsReceivedLastYear"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsReceivedLastYear", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedLastYear"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute"))
                {
                    // The TxPacketsEmitted tokens form the fourth counter, again over LastMinute
                    // through LastYear.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsEmittedLastHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsEmittedLastHour", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedLastHour"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsEmittedLastDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsEmittedLastDay", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedLastDay"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsEmittedLastYear"))
                {
                    // This branch closes the Last... windows; the Current... windows below repeat
                    // the same four counters.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsEmittedLastYear", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedLastYear"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute"))
                {
                    // The Current... tokens use the same four counters as the Last... tokens
                    // above, in the same order: Rx received, Rx received Ok, Tx received, Tx
                    // emitted. A Last... name never ends in a Current... token, or the reverse.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute"))
                {
                    // As with the Last windows, the Ok tokens for Current windows are distinct
                    // from the plain received ones because "Ok" precedes the window word.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute"))
                {
                    // The Tx received Current windows follow, each paired with its own "Chirp."
                    // key.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute"))
                {
                    // The Tx emitted Current windows complete the set of 48 statistics branches.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth"));
                }
                else if (spName.EndsWith("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear"))
                {
                    // No further branch follows this one. A name ending in an unrecognised token
                    // keeps the caller's DisplayName, which then goes through the folder step
                    // below unchanged in its suffix.
                    spinf.DisplayName = spName.Replace("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear", PDRes.GetString("Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear"));
                }

                // Folder tokens are searched for in spName, the raw name, but replaced in
                // spinf.DisplayName, the name built so far. When a suffix branch ran, the built
                // name still holds every folder token of spName, since only the suffix token was
                // swapped. For example, "SpNameFolderDevicesSensor1SpNameSuffixPort" became
                // "SpNameFolderDevicesSensor1" plus the port text above, and here turns into the
                // devices text, then "Sensor1", then the port text.
                if (spName.Contains("SpNameFolderDevices"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderDevices", PDRes.GetString("Chirp.SpNameFolderDevices"));
                }
                // The four folder checks are independent ifs rather than an else chain. A name
                // holding several folder tokens has each one translated in turn: Devices, Fields,
                // Gateways, then CombinedStatistics.
                if (spName.Contains("SpNameFolderFields"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderFields", PDRes.GetString("Chirp.SpNameFolderFields"));
                }
                // Gateway property names get their folder token translated here, after the suffix
                // chain has already handled the tail of the name.
                if (spName.Contains("SpNameFolderGateways"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderGateways", PDRes.GetString("Chirp.SpNameFolderGateways"));
                }
                // SpNameFolderCombinedStatistics contains none of the other three folder tokens,
                // nor do they contain it. The earlier replacements therefore cannot break this one
                // apart.
                if (spName.Contains("SpNameFolderCombinedStatistics"))
                {
                    // As in the suffix chain, the resource key is the folder token with "Chirp."
                    // in front.
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderCombinedStatistics", PDRes.GetString("Chirp.SpNameFolderCombinedStatistics"));
                }
            }
            catch (Exception)
            {
            }
            // This runs whether the try block finished or was cut short by an exception. The copy
            // is skipped when no shared property was found or the built name is null or empty, so
            // a property's existing DisplayName is never replaced by an empty one.
            if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName))
            {
                // spinf keeps its own DisplayName as well, so both carry the same text after the
                // call.
                sp.DisplayName = spinf.DisplayName;
            }
        }
    }
}
