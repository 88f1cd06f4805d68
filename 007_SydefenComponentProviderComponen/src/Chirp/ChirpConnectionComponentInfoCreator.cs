/*
 * Builds a ConnectionComponentInfo that lists a Chirp component's shared properties as a table of
 * eight columns (cci.DPs), together with a parallel ColumnList of display metadata that uses the
 * same column indexes. Create first defines the columns. It then walks every device and every
 * gateway and tries a fixed set of shared-property names, each built from the device or gateway
 * and a suffix key. A row is added only when the component actually holds a shared property with
 * that internal name, so absent names are skipped silently. Static shared properties are added
 * last, with "n.a." placeholders and a display name taken from the lazily loaded info list. Every
 * row array must keep the same value order as the column definitions.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;
using Sydefen.Definitions.Info;
using Sydefen.Resources;
using System;
using System.Data;

namespace Sydefen.ComponentProvider.Components.Chirp
{
    /// <summary>
    /// Stateless helper. All work happens in static methods that fill the ConnectionComponentInfo
    /// passed in or created by Create.
    /// </summary>
    public class ChirpConnectionComponentInfoCreator
    {
        /// <summary>
        /// Returns a freshly built table for one component. Row order is all device rows (device by
        /// device), then all gateway rows, then the static shared properties. The lazy list is
        /// touched only through GetDisplayName, which runs only when a static shared property is
        /// found, so its value may never be created.
        /// </summary>
        public static ConnectionComponentInfo Create(ChirpComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            // The result object. Create fills both its ColumnList and the columns and rows of its
            // DPs table.
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // Running column index. Each ColumnInfo takes the next value, so the eight columns get
            // indexes 0 to 7 in the order they are added below. These indexes must match the
            // positions of the values in every object[] passed to DPs.Rows.Add.
            int i = 0;

            // Column 0 holds the display name. Its fourth argument is false, while the six device
            // columns after it pass true. The SPID column passes false for all three flags.
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));

            // Each metadata entry is paired with a DataColumn. The Caption reuses the localized
            // resource text, but the ColumnName is a fixed English key, so code that reads columns
            // by name does not depend on the UI language.
            System.Data.DataColumn dc = new System.Data.DataColumn();
            dc.Caption = Resources.DPTViewRes.DPTVIEW_NAME_NAME;
            dc.ColumnName = "Name";
            // ReadOnly lets values be supplied when a row is added through Rows.Add, but changing
            // a cell of an existing row afterwards throws.
            dc.ReadOnly = true;
            dc.DataType = typeof(System.String);

            // Columns.Add appends, so the order of these Add calls sets the column position that
            // the row arrays rely on.
            cci.DPs.Columns.Add(dc);

            // Column 1 holds the device or gateway name. In gateway rows it receives the gateway
            // name.
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_CHIRP_DEVICE_NAME, true, true, true));

            dc = new System.Data.DataColumn();
            dc.Caption = Resources.DPTViewRes.DPTVIEW_CHIRP_DEVICE_NAME;
            dc.ColumnName = "Device Name";
            dc.ReadOnly = true;
            dc.DataType = typeof(System.String);

            cci.DPs.Columns.Add(dc);

            // Column 2 holds the device EUID. In gateway rows it receives the gateway id.
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_CHIRP_DEVICE_EUID, true, true, true));

            dc = new System.Data.DataColumn();
            dc.Caption = Resources.DPTViewRes.DPTVIEW_CHIRP_DEVICE_EUID;
            dc.ColumnName = "Device EUID";
            dc.ReadOnly = true;
            dc.DataType = typeof(System.String);

            cci.DPs.Columns.Add(dc);

            // Column 3 is filled with the literal text "Device" or "Gateway", or "n.a." for static
            // shared properties.
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_CHIRP_DEVICE_TYPE, true, true, true));

            dc = new System.Data.DataColumn();
            dc.Caption = Resources.DPTViewRes.DPTVIEW_CHIRP_DEVICE_TYPE;
            dc.ColumnName = "Device Type";
            dc.ReadOnly = true;
            dc.DataType = typeof(System.String);

            cci.DPs.Columns.Add(dc);

            // Column 4 holds the application id. It is "n.a." for gateways and for static shared
            // properties.
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_CHIRP_APPLICATION_ID, true, true, true));

            dc = new System.Data.DataColumn();
            dc.Caption = Resources.DPTViewRes.DPTVIEW_CHIRP_APPLICATION_ID;
            dc.ColumnName = "App Id";
            dc.ReadOnly = true;
            dc.DataType = typeof(System.String);

            cci.DPs.Columns.Add(dc);

            // Column 5 holds the profile. For profile channels it is "Name (ProfileId)", and
            // otherwise "n.a.".
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_CHIRP_PROFILE, true, true, true));

            dc = new System.Data.DataColumn();
            dc.Caption = Resources.DPTViewRes.DPTVIEW_CHIRP_PROFILE;
            dc.ColumnName = "Profile";
            dc.ReadOnly = true;
            dc.DataType = typeof(System.String);

            cci.DPs.Columns.Add(dc);

            // Column 6 holds the translated resource text of the suffix key that produced the row.
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, Resources.DPTViewRes.DPTVIEW_CHIRP_SPTYPE, true, true, true));

            dc = new System.Data.DataColumn();
            dc.Caption = Resources.DPTViewRes.DPTVIEW_CHIRP_SPTYPE;
            dc.ColumnName = "SPType";
            dc.ReadOnly = true;
            dc.DataType = typeof(System.String);

            cci.DPs.Columns.Add(dc);

            // Column 7 is the hidden key column, with a literal caption and not a resource. It is
            // typed as SharedPropertyID, so every row must put a SharedPropertyID (csp.SPID) in
            // the last slot, or Rows.Add fails on the type conversion.
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, "SPID", false, false, false));

            dc = new System.Data.DataColumn();
            dc.Caption = "SPID";
            dc.ColumnName = "SPID";
            dc.ReadOnly = true;
            dc.DataType = typeof(Sydefen.Definitions.IDs.SharedPropertyID);

            cci.DPs.Columns.Add(dc);

            // One pass per configured device. For each suffix, HelperFunctions builds the
            // shared-property internal name for this device. The second argument is the resource
            // key that AddExtraSPDeviceChannel uses both for column 6 and for translating the
            // display name.
            foreach (ChirpDevice c in component._Property_Devices.Values)
            {
                // The calls run in a fixed order: device info, receive (Rx) info, transmit (Tx)
                // info, then frame and payload data. The surviving rows appear in this same order.
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDeviceInfoEuid"), "Chirp.SpNameSuffixDeviceInfoEuid", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDeviceInfoApplication"), "Chirp.SpNameSuffixDeviceInfoApplication", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDeviceInfoOrganization"), "Chirp.SpNameSuffixDeviceInfoOrganization", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDeviceInfoName"), "Chirp.SpNameSuffixDeviceInfoName", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDeviceInfoDescription"), "Chirp.SpNameSuffixDeviceInfoDescription", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDeviceInfoBatteryState"), "Chirp.SpNameSuffixDeviceInfoBatteryState", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDeviceInfoBatteryLevel"), "Chirp.SpNameSuffixDeviceInfoBatteryLevel", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDeviceInfoBatteryLevelAvailable"), "Chirp.SpNameSuffixDeviceInfoBatteryLevelAvailable", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDeviceInfoExternalPowerSource"), "Chirp.SpNameSuffixDeviceInfoExternalPowerSource", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDeviceInfoLastSeenAt"), "Chirp.SpNameSuffixDeviceInfoLastSeenAt", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDeviceInfoLastSeenAgo"), "Chirp.SpNameSuffixDeviceInfoLastSeenAgo", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDeviceInfoDeviceStateMargin"), "Chirp.SpNameSuffixDeviceInfoDeviceStateMargin", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixRxInfoNumberOfGateways"), "Chirp.SpNameSuffixRxInfoNumberOfGateways", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixRxInfoGatewayIdList"), "Chirp.SpNameSuffixRxInfoGatewayIdList", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixRxInfoGatewayNameList"), "Chirp.SpNameSuffixRxInfoGatewayNameList", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixRxInfoGatewayRssiList"), "Chirp.SpNameSuffixRxInfoGatewayRssiList", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixRxInfoGatewaySnrList"), "Chirp.SpNameSuffixRxInfoGatewaySnrList", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixRxInfoGatewayChannelList"),  "Chirp.SpNameSuffixRxInfoGatewayChannelList", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixRxInfoBestGatewayId"), "Chirp.SpNameSuffixRxInfoBestGatewayId", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixRxInfoBestGatewayName"),"Chirp.SpNameSuffixRxInfoBestGatewayName", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixRxInfoBestGatewayRssi"), "Chirp.SpNameSuffixRxInfoBestGatewayRssi", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixRxInfoBestGatewaySnr"),"Chirp.SpNameSuffixRxInfoBestGatewaySnr", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixRxInfoBestGatewayChannel"), "Chirp.SpNameSuffixRxInfoBestGatewayChannel", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixTxInfoFrequency"), "Chirp.SpNameSuffixTxInfoFrequency", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixTxInfoBandwidth"), "Chirp.SpNameSuffixTxInfoBandwidth", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixTxInfoSpreadingFactor"), "Chirp.SpNameSuffixTxInfoSpreadingFactor", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixTxInfoCodeRate"), "Chirp.SpNameSuffixTxInfoCodeRate", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixFrameCounter"), "Chirp.SpNameSuffixFrameCounter", component, cci, c);
                // The first argument is the name suffix and the second the resource key. The two
                // strings are independent, so they do not have to match.
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDataRate"), "Chirp.SpNameSuffixTxInfoDataRate", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixPort"), "Chirp.SpNameSuffixPort", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDataRaw"), "Chirp.SpNameSuffixDataRaw", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDataJson"), "Chirp.SpNameSuffixDataJson", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixWholeMessage"), "Chirp.SpNameSuffixWholeMessage", component, cci, c);

                //Device profiles are also possible
                foreach (Sydefen.Definitions.Common.DeviceProfile dp in component._Property_DeviceProfiles.Values)
                {
                    // Profile channels are added only for profiles whose ProfileId is listed in
                    // the device's ProfileIds. Any other entry in the component's profile
                    // collection is ignored for this device.
                    if (c.ProfileIds.Contains(dp.ProfileId))
                    {
                        // A ParentId of -1 selects a top-level profile. Only these get the three
                        // downlink trigger and JSON channels. The profile column is composed as
                        // name plus id in parentheses, for example a profile "Sensor" with id 12
                        // gives "Sensor (12)".
                        if (dp.ParentId == -1)
                        {
                            AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceField(c, dp, "SpNameSuffixTriggerFieldsDownlink"), "Chirp.SpNameSuffixTriggerFieldsDownlink", component, cci, c, dp.Name + " (" + dp.ProfileId + ")");
                            AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceField(c, dp, "SpNameSuffixFieldsDownlinkCurrentJson"), "Chirp.SpNameSuffixFieldsDownlinkCurrentJson", component, cci, c, dp.Name + " (" + dp.ProfileId + ")");
                            AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceField(c, dp, "SpNameSuffixFieldsDownlinkLastSentJson"), "Chirp.SpNameSuffixFieldsDownlinkLastSentJson", component, cci, c, dp.Name + " (" + dp.ProfileId + ")");
                        }

                        // Container profiles add no field channels of their own here. Only
                        // non-container profiles add one row for each name returned by
                        // DeviceProfiles_GetAllSpNamesForProfileChannel.
                        if (!dp.IsContainer)
                        {
                            // The helper gets the profile and the component's id lookup. The third
                            // argument is passed as null.
                            System.Collections.Generic.List<string> lNames = Sydefen.Definitions.Common.CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(dp, component._ProfilesById, null);

                            // The field rows are built from the profile found in
                            // _ProfilesByProfileId, not from the loop variable dp. If no entry
                            // exists for the id, pProfile stays null and no field rows are added
                            // for this profile.
                            Sydefen.Definitions.Common.DeviceProfile pProfile = null;

                            //try to find the device profil in the static collection
                            if (component._ProfilesByProfileId.ContainsKey(dp.ProfileId))
                                pProfile = component._ProfilesByProfileId[dp.ProfileId];

                            if (pProfile != null)
                            {
                                // Each returned name s serves both as the suffix for
                                // GetSpNameFromDeviceField and as the resource key. No "Chirp."
                                // prefix is added here, unlike the fixed keys above.
                                foreach (string s in lNames)
                                {
                                    AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceField(c, pProfile, s), s, component, cci, c, pProfile.Name + " (" + pProfile.ProfileId + ")");
                                }
                            }
                        }
                    }
                }

                // The three downlink channels come after the profile rows. Per device, the rows
                // therefore run: fixed info channels, then profile channels, then these downlink
                // channels.
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixSetDownlinkPort"), "Chirp.SpNameSuffixSetDownlinkPort", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDataRawDownlink"), "Chirp.SpNameSuffixDataRawDownlink", component, cci, c);
                AddExtraSPDeviceChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromDeviceName(c, "SpNameSuffixDataJsonDownlink"), "Chirp.SpNameSuffixDataJsonDownlink", component, cci, c);
            }

            // Gateways follow all devices. AddExtraSPGatewayChannel fills the application and
            // profile columns with "n.a." and the type column with "Gateway".
            foreach (ChirpGateway g in component._Property_Gateways.Values)
            {
                // Descriptive gateway fields come first: name, id, description, position, seen and
                // created or updated times, network server and organization.
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayName"), "Chirp.SpNameSuffixGatewayName", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayId"), "Chirp.SpNameSuffixGatewayId", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayDescription"), "Chirp.SpNameSuffixGatewayDescription", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayLongitude"), "Chirp.SpNameSuffixGatewayLongitude", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayLatitude"), "Chirp.SpNameSuffixGatewayLatitude", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayAltitude"), "Chirp.SpNameSuffixGatewayAltitude", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayFirstSeen"), "Chirp.SpNameSuffixGatewayFirstSeen", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayLastSeen"), "Chirp.SpNameSuffixGatewayLastSeen", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayLastSeenAgo"), "Chirp.SpNameSuffixGatewayLastSeenAgo", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayCreated"), "Chirp.SpNameSuffixGatewayCreated", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayUpdated"), "Chirp.SpNameSuffixGatewayUpdated", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayNetworkServer"), "Chirp.SpNameSuffixGatewayNetworkServer", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayOrganization"), "Chirp.SpNameSuffixGatewayOrganization", component, cci, g);

                // Rx statistics for the last minute up to the last year, first for all received
                // packets, then for packets received OK.
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedLastHour"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedLastHour", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedLastDay"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedLastDay", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedLastYear"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedLastYear", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear", component, cci, g);

                // Tx statistics for the last minute up to the last year, first for packets
                // received, then for packets emitted.
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute"), "Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsReceivedLastHour"), "Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedLastHour", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsReceivedLastDay"), "Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedLastDay", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek"), "Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth"), "Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsReceivedLastYear"), "Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedLastYear", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute"), "Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsEmittedLastHour"), "Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedLastHour", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsEmittedLastDay"), "Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedLastDay", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek"), "Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth"), "Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsEmittedLastYear"), "Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedLastYear", component, cci, g);

                // The same Rx groups as above, but for the current minute up to the current year.
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear"), "Chirp.SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear", component, cci, g);

                // The same Tx groups as above, but for the current period. This is the last of the
                // gateway channels.
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute"), "Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour"), "Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay"), "Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek"), "Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth"), "Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear"), "Chirp.SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute"), "Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour"), "Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay"), "Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek"), "Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth"), "Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth", component, cci, g);
                AddExtraSPGatewayChannel(Sydefen.Definitions.Chirp.HelperFunctions.GetSpNameFromGatewayName(g, "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear"), "Chirp.SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear", component, cci, g);
            }

            // Non-generic enumerator over every shared property of the component. Each element is
            // cast below.
            System.Collections.IEnumerator enumerator = component.GetSharedProperties();
            while (enumerator.MoveNext())
            {
                // The explicit cast throws InvalidCastException if the enumerator yields anything
                // that is not a SharedProperty.
                Sydefen.Component.Definitions.Communication.SharedProperty csp = (Sydefen.Component.Definitions.Communication.SharedProperty)enumerator.Current;

                // Only static shared properties get a row in this pass. Non-static ones are
                // skipped here and appear only if one of the name lookups above matched them.
                if (csp.IsStatic)
                {
                    //find the name in the sp names list
                    string sName = GetDisplayName(csp.SPID, lst);

                    // Static rows have no device, gateway or profile context. Columns 1 to 6 are
                    // all "n.a.", and only the name and SPID carry data. The element count must
                    // stay at eight to match the columns.
                    cci.DPs.Rows.Add(new object[] { sName,
                                "n.a.",
                                "n.a.",
                                "n.a.",
                                "n.a.",
                                "n.a.",
                                "n.a.",
                                csp.SPID});
                }
            }
            // Returns the filled object. It is created fresh on each call and not cached.
            return cci;
        }

        /// <summary>
        /// Resolves a SharedPropertyID to its display name. Reading lst.Value creates the list on
        /// the first call, and later calls reuse the same instance. The value is cast to
        /// List&lt;SharedPropertyInfo&gt;, which throws if it is any other type.
        /// </summary>
        static string GetDisplayName(Sydefen.Definitions.IDs.SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // Returned when no entry matches, so a missing id shows as "<Not found>" in the table
            // and not as an empty cell or an exception.
            string sReturn = "<Not found>";

            //find the name in the sp names list
            Sydefen.Definitions.Info.SharedPropertyInfo spi = (((System.Collections.Generic.List<Sydefen.Definitions.Info.SharedPropertyInfo>)lst.Value)).Find(x => x.SPID == spid);

            // Find returns the first entry whose SPID == spid, or null when there is none. With
            // duplicate ids, the earliest entry in the list wins.
            if (spi != null)
                sReturn = spi.DisplayName;

            return sReturn;
        }

        /// <summary>
        /// Adds one device row if the component holds a shared property with internal name sSPName.
        /// If it does not, nothing happens. This is why Create can try every possible suffix for
        /// every device without checking which ones exist. profileId defaults to "n.a." for
        /// channels that are not tied to a profile.
        /// </summary>
        private static void AddExtraSPDeviceChannel(string sSPName, string suffixResKey, ChirpComponent component, Sydefen.Definitions.Info.ConnectionComponentInfo cci, Sydefen.Definitions.Chirp.ChirpDevice chan, string profileId = "n.a.")
        {
            Sydefen.Component.Definitions.Communication.SharedProperty csp = component.GetSharedPropertyByInternalName(sSPName);
            if (csp != null)
            {
                // Translates the resource key for column 6. When the lookup gives null or an empty
                // string, the raw key (for example "Chirp.SpNameSuffixPort") is shown, so the cell
                // is never blank.
                string resString = PDRes.GetString(suffixResKey);
                if (string.IsNullOrEmpty(resString))
                    resString = suffixResKey;

                // Values follow the column order 0 to 7. The display name is the internal name
                // with its part after the last '#' translated by TranslateDynSpName.
                cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey) ,    //display name
                    chan.DeviceName,                      //device name
                    chan.DeviceEuid,                      //device euid
                    "Device",                             //device type
                    chan.ApplicationId,                  //application id
                    profileId,                          //profile
                    resString,                             //spType
                    csp.SPID});                          //spid
            }
        }

        /// <summary>
        /// Gateway counterpart of AddExtraSPDeviceChannel. It is skipped in the same way when the
        /// component has no shared property with that name. It has no profile parameter.
        /// </summary>
        private static void AddExtraSPGatewayChannel(string sSPName, string suffixResKey, ChirpComponent component, Sydefen.Definitions.Info.ConnectionComponentInfo cci, Sydefen.Definitions.Chirp.ChirpGateway chan)
        {
            Sydefen.Component.Definitions.Communication.SharedProperty csp = component.GetSharedPropertyByInternalName(sSPName);
            if (csp != null)
            {
                // Gateway name and gateway id fill the device name and device EUID columns. The
                // spType cell takes whatever PDRes.GetString returns for the key, with no
                // substitution.
                cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey) ,    //display name
                    chan.GatewayName,                      //device name
                    chan.GatewayId,                      //device euid
                    "Gateway",                             //device type
                    "n.a.",                  //application id
                    "n.a.",                          //profile
                    PDRes.GetString(suffixResKey),                             //spType
                    csp.SPID});                          //spid
            }
        }

        /// <summary>
        /// Builds the display name. It keeps everything up to and including the last '#' and
        /// replaces the rest with the resource text of resKey. For example, "Node7#LastSeen" with a
        /// resource text of "Zuletzt gesehen" becomes "Node7#Zuletzt gesehen". A name without '#',
        /// or a key with no resource text, is returned unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            // The default result, kept for every path that does not finish a translation,
            // including the exception path.
            string sReturn = spName;

            try
            {
                // Ordinal search for the last '#', so only the final segment is replaced. "A#B#C"
                // keeps the prefix "A#B#". If '#' is the last character, the resource text is
                // simply appended.
                int index = spName.LastIndexOf("#", System.StringComparison.Ordinal);
                if (index >= 0)
                {
                    // Substring(0, index) drops the '#' itself, so it is added back before the
                    // translated part.
                    sReturn = spName.Substring(0, index) + "#";

                    // The resource text is fetched once here to test it. A null or empty result
                    // leads to the else branch below.
                    string resString = PDRes.GetString(resKey);

                    if (!string.IsNullOrEmpty(resString))
                    {
                        // Appends the translated text after the kept prefix.
                        sReturn += PDRes.GetString(resKey);
                    }
                    else
                    {
                        //if nothing found, use english name
                        sReturn = spName;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception during the lookup is written to the trace as an error and is not
                // passed on, so one bad name cannot stop the whole table from being built.
                SimpleTrace.Error(e.ToString());

                // After an error the untranslated internal name is used.
                sReturn = spName;
            }

            // Returns either the translated display name or the original spName.
            return sReturn;
        }
    }
}
