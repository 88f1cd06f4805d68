/*
 * Registers the component's shared properties, all under the owner GetID, in one pass over the
 * configured devices and gateways. Each device gets a fixed set of status and radio properties,
 * value properties for each profile it references, and three downlink entries that call handlers.
 * Each gateway gets descriptive and traffic-statistics properties, and a gateway-wide copy of the
 * statistics is added once if any gateway exists. Property names come from helper functions that
 * combine the device or gateway with a suffix constant, so every later read or write must build
 * the same name the same way.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

using Sydefen;
using Sydefen.Component;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components.Chirp
{
    public partial class ChirpComponent : SydefenComponent
    {
        /// <summary>
        /// Declares every dynamic property before the component is used. The base registrations run
        /// first, then FillChannelMap, then the device loop, the gateway loop and the aggregate
        /// block. Each registration is a typed slot that other code fills, except the entries that
        /// pass a handler, which route incoming values into this component. With no devices and no
        /// gateways, only the base properties and whatever FillChannelMap does remain.
        /// </summary>
        public override void InitDynamicProperties()
        {
            // The base class registers its own properties before the Chirp-specific ones, so both
            // sets exist under the same owner id once this method returns.
            base.InitDynamicProperties();

            // Runs before either loop, so anything it prepares is in place before _ProfilesById
            // and _ProfilesByProfileId are read further down.
            FillChannelMap();
            
            // Each device value in _Property_Devices gets its own set of properties. Before the
            // profile loop, 33 fixed properties are added per device: 12 device-info entries, 11
            // receive-info entries, 4 transmit-info entries, frame counter, data rate, port, raw
            // and JSON payload, and the whole message. The three downlink entries at the end of
            // the loop body bring this to 36. For example, two devices yield 72 fixed
            // registrations plus their profile-driven ones.
            foreach(var deviceEntry in _Property_Devices.Values)
            {
                // Add Device info sharedProperties
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDeviceInfoEuid), typeof(string));
                // Application, organization, name and description are held as strings, just like
                // the identifier registered just above.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDeviceInfoApplication), typeof(string));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDeviceInfoOrganization), typeof(string));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDeviceInfoName), typeof(string));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDeviceInfoDescription), typeof(string));
                // Battery state and battery level are integers, while the two flags after them,
                // level available and external power source, are booleans.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDeviceInfoBatteryState), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDeviceInfoBatteryLevel), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDeviceInfoBatteryLevelAvailable), typeof(bool));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDeviceInfoExternalPowerSource), typeof(bool));
                // Last-seen is kept twice: as a DateTime here and as a string in the next entry,
                // so consumers can read either form.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDeviceInfoLastSeenAt), typeof(DateTime));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDeviceInfoLastSeenAgo), typeof(string));
                // The device state margin is the one unsigned value among the device-info entries.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDeviceInfoDeviceStateMargin), typeof(uint));

                // Add Rx info sharedProperties
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixRxInfoNumberOfGateways), typeof(int));
                // The per-gateway lists for id, name, RSSI, SNR and channel are each registered as
                // a single string, not as an array type.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixRxInfoGatewayIdList), typeof(string));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixRxInfoGatewayNameList), typeof(string));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixRxInfoGatewayRssiList), typeof(string));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixRxInfoGatewaySnrList), typeof(string));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixRxInfoGatewayChannelList), typeof(string));
                // The best gateway's id and name are strings, while its RSSI, SNR and channel
                // below are integers, unlike the string lists above.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixRxInfoBestGatewayId), typeof(string));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixRxInfoBestGatewayName), typeof(string));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixRxInfoBestGatewayRssi), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixRxInfoBestGatewaySnr), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixRxInfoBestGatewayChannel), typeof(int));

                // Add Tx Info sharedProperties
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixTxInfoFrequency), typeof(int));
                // Bandwidth and spreading factor are integers like the frequency registered just
                // above.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixTxInfoBandwidth), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixTxInfoSpreadingFactor), typeof(int));
                // Code rate is the one string-typed transmit value.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixTxInfoCodeRate), typeof(string));

                // Frame counter, data rate and port are device-level integers and do not belong to
                // the rx or tx groups.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixFrameCounter), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDataRate), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixPort), typeof(int));

                // The uplink payload is exposed both as raw bytes here and as a JSON string in the
                // next entry.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDataRaw), typeof(byte[]));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDataJson), typeof(string));

                // The full received message is kept as one string, next to the split-out fields
                // above.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixWholeMessage), typeof(string));

                // Add fields stuff
                foreach (var deviceProfile in _Property_DeviceProfiles.Values)
                {
                    // Only profiles whose ProfileId appears in the device's ProfileIds are used.
                    // Every profile is checked for every device, so the work grows with devices
                    // times profiles. A device that references no profiles gets no field
                    // properties, only the fixed and downlink ones.
                    if (deviceEntry.ProfileIds.Contains(deviceProfile.ProfileId))
                    {
                        // Add device triggers only for root devices
                        if (deviceProfile.ParentId == -1)
                        {
                            // A ParentId of -1 marks a root profile, and only roots get the
                            // downlink trigger with its current-JSON and last-sent-JSON strings.
                            // The trigger passes null where the other registrations give a value
                            // type, accepts any object, and hands writes to
                            // SpHandler_TriggerFieldDownlink. A root profile that is also a
                            // container still gets these three entries, because this check comes
                            // before the IsContainer test.
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceField(deviceEntry, deviceProfile, CS.SpFieldNames.SpNameSuffixTriggerFieldsDownlink), null, new Type[] { typeof(object) }, SpHandler_TriggerFieldDownlink);
                            // The two JSON strings sit next to the trigger and use the same
                            // device-and-profile naming helper.
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceField(deviceEntry, deviceProfile, CS.SpFieldNames.SpNameSuffixFieldsDownlinkCurrentJson), typeof(string));
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceField(deviceEntry, deviceProfile, CS.SpFieldNames.SpNameSuffixFieldsDownlinkLastSentJson), typeof(string));
                        }

                        // Container profiles get no value properties of their own. Only
                        // non-container profiles continue to the channel lookup and the per-name
                        // registration below.
                        if (!deviceProfile.IsContainer)
                        {
                            // Collects every property name belonging to this profile's channel,
                            // using the id-keyed profile map. The third argument is passed as
                            // null.
                            var allSpNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(deviceProfile, _ProfilesById, null);
                            // Looks the profile up again by ProfileId. If the map has no entry,
                            // the result is null and the whole name list for this profile is
                            // skipped without notice.
                            var deviceProfileForChannel = _ProfilesByProfileId.ContainsKey(deviceProfile.ProfileId) ? _ProfilesByProfileId[deviceProfile.ProfileId] : null;

                            if (deviceProfileForChannel != null)
                            {
                                // Each collected name becomes one property on the device, so a
                                // profile that yields five names adds five registrations for every
                                // device that references it.
                                foreach (var spName in allSpNames)
                                {
                                    // Each registration is wrapped by itself, so a name that fails
                                    // is dropped silently and the remaining names are still
                                    // registered. A failure here leaves no log entry.
                                    try
                                    {
                                        // The property name is built from the profile found in
                                        // _ProfilesByProfileId, while the sending and receiving
                                        // types come from the profile of the current loop. Values
                                        // written to these properties go to
                                        // SpHandler_FieldValueReceived.
                                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceField(deviceEntry, deviceProfileForChannel, spName),
                                                                            deviceProfile.GetTypeSending(), deviceProfile.GetTypeReceiving(),
                                                                            SpHandler_FieldValueReceived);
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                    }
                }

                // Like the field triggers, the three downlink entries pass null for the value type
                // and accept writes through a handler. This one accepts a uint and passes it to
                // SpHandler_SetDownlinkPort.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixSetDownlinkPort), null, new Type[] { typeof(uint) }, SpHandler_SetDownlinkPort);
                // A raw downlink payload must arrive as a DataPointByteArrayValue, not as a plain
                // byte array like the uplink raw property above.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDataRawDownlink), null, new Type[] { typeof(DataPointByteArrayValue) }, SpHandler_RawPayloadReceived);
                // A JSON downlink arrives as a string and goes to SpHandler_JsonReceived. These
                // three entries are added after the profile loop, so they are added whether or not
                // any profile matched.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromDeviceName(deviceEntry, CS.SpFieldNames.SpNameSuffixDataJsonDownlink), null, new Type[] { typeof(string) }, SpHandler_JsonReceived);
            }

            // Add Gateway shared props
            foreach (var gatewayEntry in _Property_Gateways.Values)
            {
                // Each gateway value in _Property_Gateways gets 61 properties: 13 descriptive ones
                // and 48 traffic counters. Names are built with the gateway helper, not the device
                // helper, so devices and gateways use separate naming.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayName), typeof(string));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayId), typeof(string));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayDescription), typeof(string));
                // Longitude, latitude and altitude are doubles, the only floating-point properties
                // registered by this method.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayLongitude), typeof(double));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayLatitude), typeof(double));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayAltitude), typeof(double));
                // First seen, created and updated are DateTime values, and last seen is kept both
                // as a DateTime and as a string in the entry that follows it.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayFirstSeen), typeof(DateTime));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayLastSeen), typeof(DateTime));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayLastSeenAgo), typeof(string));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayCreated), typeof(DateTime));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayUpdated), typeof(DateTime));
                // Network server and organization are stored as plain strings.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayNetworkServer), typeof(string));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayOrganization), typeof(string));

                // The "Last" counters cover four traffic kinds: rx received, rx received ok, tx
                // received and tx emitted. Each kind has six windows from minute to year, which
                // gives 24 integers.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedLastHour), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedLastDay), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedLastYear), typeof(int));
                // The ok variants of rx received follow the same six windows, minute through year.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear), typeof(int));
                // The tx received counters come before the tx emitted ones, each with the same six
                // windows.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedLastHour), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedLastDay), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedLastYear), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedLastHour), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedLastDay), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedLastYear), typeof(int));
                // The "Current" group repeats the same four kinds and six windows, 24 more
                // integers, so each gateway has 48 counters in all.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear), typeof(int));
                // The tx received and tx emitted counters for the current windows follow the same
                // order as in the "Last" group.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth), typeof(int));
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromGatewayName(gatewayEntry, CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear), typeof(int));
            }

            // The gateway-wide counters are added only when at least one gateway is configured.
            // With zero gateways, none of these 48 properties exist, and code that reads them must
            // allow for that. They are registered once in total, not once per gateway.
            if(_Property_Gateways.Count > 0)
            {
                // Aggregate names are not built by a helper. They join the gateways folder
                // constant, a "#" and the same suffix used per gateway, so folder F and suffix S
                // give "F#S". All 48 use typeof(int), like the per-gateway counters.
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedLastHour, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedLastDay, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedLastYear, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear, typeof(int));
                // As in the per-gateway block, tx received comes after the two rx kinds, then tx
                // emitted, each with windows from minute to year.
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedLastHour, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedLastDay, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedLastYear, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedLastHour, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedLastDay, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedLastYear, typeof(int));
                // The "Current" aggregate counters follow, in the same kind and window order as
                // the "Last" ones above.
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear, typeof(int));
                // The tx received current-window counters, followed by the tx emitted ones that
                // end the block.
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear, typeof(int));
                // Tx emitted for the current minute through current year completes the 48
                // gateway-wide counters.
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth, typeof(int));
                SharedProperties.AddSharedProperty(GetID, CS.SpFieldNames.SpNameFolderGateways + "#" + CS.SpFieldNames.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear, typeof(int));
            }
        }
    }
}
