/*
 * Builds a ConnectionComponentInfo that lists an MQTT client component's shared properties as a
 * table with seven columns. Create first defines each column twice, as a ColumnInfo and as a
 * matching DataColumn, in the same order. It then walks every channel and derives candidate
 * shared-property names from the channel's name, topic and a suffix; AddExtraSPChannel adds a row
 * only for names the component actually resolves. Profile-field rows follow for channels with a
 * profile id, and the component's static shared properties come last. TranslateDynSpName and PDRes
 * supply the localized display text for each row.
 */
using System;
using System.Collections.Generic;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.MqttClient;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.MqttClient
{
    public class MqttClientConnectionComponentInfoCreator
    {
        /// <summary>
        /// Any row array added to cci.DPs must follow this column order: Name, Topic, Description,
        /// Type, Profile, SPType, SPID. Adding, removing or reordering a column means changing
        /// every Rows.Add call in this class to match.
        /// </summary>
        public static ConnectionComponentInfo Create(MqttClientComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // The post-increment gives the seven ColumnInfo entries indexes 0 through 6, the same
            // positions the DataColumns get in cci.DPs.
            int col_index = 0;
            // Unlike the next five entries, the Name entry passes false as its fourth argument.
            cci.ColumnList.Add(new ColumnInfo(col_index++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            var dcname = new System.Data.DataColumn();
            dcname.Caption = Resources.DPTViewRes.DPTVIEW_NAME_NAME;
            dcname.ColumnName = "Name";
            dcname.ReadOnly = true;
            dcname.DataType = typeof(string);
            cci.DPs.Columns.Add(dcname);
            // Each ColumnInfo is paired with a read-only string DataColumn that carries the same
            // caption, so the display list and the DataTable stay in step.
            cci.ColumnList.Add(new ColumnInfo(col_index++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_MQTT_TOPIC, true, true, true, null));
            var dctopic = new System.Data.DataColumn();
            dctopic.Caption = Resources.DPTViewRes.DPTVIEW_MQTT_TOPIC;
            dctopic.ColumnName = "Topic";
            dctopic.ReadOnly = true;
            dctopic.DataType = typeof(string);
            cci.DPs.Columns.Add(dctopic);
            cci.ColumnList.Add(new ColumnInfo(col_index++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_MQTT_DESCRIPTION, true, true, true, null));
            var dcdesc = new System.Data.DataColumn();
            dcdesc.Caption = Resources.DPTViewRes.DPTVIEW_MQTT_DESCRIPTION;
            dcdesc.ColumnName = "Description";
            dcdesc.ReadOnly = true;
            dcdesc.DataType = typeof(string);
            cci.DPs.Columns.Add(dcdesc);
            cci.ColumnList.Add(new ColumnInfo(col_index++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_MQTT_TYPE, true, true, true, null));
            var dctype = new System.Data.DataColumn();
            dctype.Caption = Resources.DPTViewRes.DPTVIEW_MQTT_TYPE;
            dctype.ColumnName = "Type";
            dctype.ReadOnly = true;
            dctype.DataType = typeof(string);
            cci.DPs.Columns.Add(dctype);
            cci.ColumnList.Add(new ColumnInfo(col_index++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_MQTT_PROFILE, true, true, true, null));
            var dcprofile = new System.Data.DataColumn();
            dcprofile.Caption = Resources.DPTViewRes.DPTVIEW_MQTT_PROFILE;
            dcprofile.ColumnName = "Profile";
            dcprofile.ReadOnly = true;
            dcprofile.DataType = typeof(string);
            cci.DPs.Columns.Add(dcprofile);
            cci.ColumnList.Add(new ColumnInfo(col_index++, Int32.MaxValue, Resources.DPTViewRes.DPTVIEW_MQTT_SPTYPE, true, true, true, null));
            var dcsptype = new System.Data.DataColumn();
            dcsptype.Caption = Resources.DPTViewRes.DPTVIEW_MQTT_SPTYPE;
            dcsptype.ColumnName = "SPType";
            dcsptype.ReadOnly = true;
            dcsptype.DataType = typeof(string);
            cci.DPs.Columns.Add(dcsptype);
            // SPID is the only column not typed as string, and its ColumnInfo passes false for all
            // three flags. Every row puts the SharedPropertyID in this last position, so a
            // selected row can be mapped back to its property.
            cci.ColumnList.Add(new ColumnInfo(col_index++, Int32.MaxValue, "SPID", false, false, false, null));
            var spid = new System.Data.DataColumn();
            spid.Caption = "SPID";
            spid.ColumnName = "SPID";
            spid.ReadOnly = true;
            spid.DataType = typeof(Sydefen.Definitions.IDs.SharedPropertyID);
            cci.DPs.Columns.Add(spid);


            // Two lookups over the same profiles: one is keyed by id and passed on when expanding
            // a profile's field names. The other is keyed by ProfileId and used only to find the
            // display name of a channel's profile.
            var profiles = CommonHelperFunctions.DeviceProfiles_GetProflesById(component._Property_Profiles);
            var profilesbyProfileId = CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId(component._Property_Profiles);
            // Candidate names are built for each channel whatever its settings. A name the
            // component does not resolve is skipped in AddExtraSPChannel, so probing extra names
            // adds no rows.
            foreach (var dp in component._Property_Channels.Values)
            {
                // The coding type sets the base suffixes. TTN and any type other than JsonPath
                // probe Payload, Value, Timestamp and Qos; JsonPath probes only Payload and Value.
                if (dp.CodingType == CodingTypes.TTN)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_Payload"), "MqttClient.SpNameSuffix_RawPayload", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_Value"), "MqttClient.SpNameSuffix_Value", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_Timestamp"), "MqttClient.SpNameSuffix_TimeStamp", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_Qos"), "MqttClient.SpNameSuffix_Qos", component, cci, dp);
                }
                else if (dp.CodingType == CodingTypes.JsonPath)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_Payload"), "MqttClient.SpNameSuffix_RawPayload", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_Value"), "MqttClient.SpNameSuffix_Value", component, cci, dp);
                }
                else
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_Payload"), "MqttClient.SpNameSuffix_RawPayload", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_Value"), "MqttClient.SpNameSuffix_Value", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_Timestamp"), "MqttClient.SpNameSuffix_TimeStamp", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_Qos"), "MqttClient.SpNameSuffix_Qos", component, cci, dp);
                }
                // TTN channels also probe the device, application, port, raw-payload and gateway
                // metadata names. Each is paired with its own resource key, which later supplies
                // the suffix text.
                if (dp.CodingType == CodingTypes.TTN)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnDeviceId"), "MqttClient.SpNameSuffix_TTN_DeviceId", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnAppId"), "MqttClient.SpNameSuffix_TTN_AppId", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnSerial"), "MqttClient.SpNameSuffix_TTN_Serial", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnPort"), "MqttClient.SpNameSuffix_TTN_Port", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnPayloadRawString"), "MqttClient.SpNameSuffix_TTN_PayloadRawString", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnPayloadRawBytes"), "MqttClient.SpNameSuffix_TTN_PayloadRawBytes", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnPayloadFields"), "MqttClient.SpNameSuffix_TTN_PayloadFields", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaTime"), "MqttClient.SpNameSuffix_TTN_Meta_Time", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaFrequency"), "MqttClient.SpNameSuffix_TTN_Meta_Frequency", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaModulation"), "MqttClient.SpNameSuffix_TTN_Meta_Modulation", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaDataRate"), "MqttClient.SpNameSuffix_TTN_Meta_DataRate", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaAirTime"), "MqttClient.SpNameSuffix_TTN_Meta_AirTime", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaCodingRate"), "MqttClient.SpNameSuffix_TTN_Meta_CodingRate", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaGatewaysCount"), "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Count", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaGatewaysId"), "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Id", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaGatewaysTrusted"), "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Trusted", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaGatewaysTime"), "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Time", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaGatewaysTimestamp"), "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Timestamp", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaGatewaysChannel"), "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Channel", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaGatewaysRsi"), "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Rssi", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaGatewaysSnr"), "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Snr", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaGatewaysRfChain"), "MqttClient.SpNameSuffix_TTN_Meta_Gateways_RfChain", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaGatewaysLatitude"), "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Latitude", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaGatewaysLongitude"), "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Longitude", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaGatewaysTime"), "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Time", component, cci, dp);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TtnMetaGatewaysTimestamp"), "MqttClient.SpNameSuffix_TTN_Meta_Gateways_Timestamp", component, cci, dp);
                }
                // Profile rows are built only when a profile id is set. They carry the profile's
                // display name in the Profile column, where the other rows show "n.a.".
                if (!string.IsNullOrEmpty(dp.ProfileId))
                {
                    // Stays "unknown" when the ProfileId matches no profile, yet the profile rows
                    // below are still probed.
                    String profileName = "unknown";
                    if (profilesbyProfileId.ContainsKey(dp.ProfileId))
                    {
                        profileName = profilesbyProfileId[dp.ProfileId].Name;
                    }
                    // This scans every profile rather than using the dictionary, so each
                    // non-container profile whose ProfileId matches contributes its field names.
                    // Two matches would each add their own rows.
                    foreach (var deviceProfile in component._Property_Profiles.Values)
                    {
                        if (!deviceProfile.IsContainer && deviceProfile.ProfileId.Equals(dp.ProfileId))
                        {
                            List<string> spAssignedList = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(deviceProfile, profiles);
                            foreach (string spname in spAssignedList)
                            {
                                // Here the field name is used as the resource key as well. When
                                // PDRes has no text for it, the SPType column falls back to the
                                // name itself.
                                AddExtraSPChannel(HelperFunctions.GetSpNameFromDeviceField(dp, spname), spname, component, cci, dp, profileName);
                            }
                        }
                    }
                    // These two probes run after the profile fields and still run when no matching
                    // profile was found.
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_TriggerPayloadFileds"), "MqttClient.SpNameSuffix_TriggerPayloadFileds", component, cci, dp, profileName);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(dp.Name, dp.Topic, "_FieldsCurrentJson"), "MqttClient.SpNameSuffix_FieldsCurrentJson", component, cci, dp, profileName);
                }
            }
            // Runs after the channel loop, so static properties come at the end of the table. The
            // cast assumes every shared property the enumerator yields is a SharedProperty.
            var it = component.GetSharedProperties();
            while (it.MoveNext())
            {
                SharedProperty driverSp = (SharedProperty)it.Current;
                if (driverSp.IsStatic)
                {
                    String spname = GetDisplayName(driverSp.SPID, lst);
                    // Static properties belong to no channel, so the five middle columns get the
                    // placeholder "n.a." and only the name and SPID are meaningful.
                    cci.DPs.Rows.Add(new object[] { spname, "n.a.", "n.a.", "n.a.", "n.a.", "n.a.", driverSp.SPID });
                }
            }
            return cci;
        }

        /// <summary>
        /// Reading lst.Value triggers the deferred load of the info list on first use. Find is a
        /// linear search by SPID, and "&lt;Not found&gt;" is returned when no entry matches.
        /// </summary>
        static private String GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string sDisplayName = "<Not found>";
            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);
            if (spi != null)
            {
                sDisplayName = spi.DisplayName;
            }
            return sDisplayName;
        }
        /// <summary>
        /// Adds a row only when the component resolves sSPName to a shared property, so callers can
        /// pass names that may not exist. The channel's Name goes into the Description column and
        /// its CodingType into the Type column.
        /// </summary>
        private static void AddExtraSPChannel(String sSPName, String suffixResKey, MqttClientComponent component, ConnectionComponentInfo cci, MqttClientChannel chan, string profile = "n.a.")
        {
            SharedProperty sharedProp = component.GetSharedPropertyByInternalName(sSPName);
            if (sharedProp != null)
            {
                // An empty or null lookup result falls back to the raw key, so the SPType column
                // always shows some text.
                string suffix = PDRes.GetString(suffixResKey);
                if (String.IsNullOrEmpty(suffix))
                {
                    suffix = suffixResKey;
                }
                cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), chan.Topic, chan.Name, chan.CodingType, profile, suffix, sharedProp.SPID });
            }
        }

        /// <summary>
        /// Replaces the part after the last underscore with a localized label. For example, spName
        /// "Pump_Value" with key "MqttClient.SpNameSuffix_Value" becomes "Pump#" followed by that
        /// key's resource text.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string sShortenedName = spName;
            try
            {
                // With an empty key the name is returned unchanged. Every caller in this class
                // passes a non-empty key.
                if (!string.IsNullOrEmpty(resKey))
                {
                    // An ordinal search for the last underscore cuts off only the final segment,
                    // so "my_dev_Value" keeps "my_dev" as its prefix.
                    var lastIndex = spName.LastIndexOf("_", StringComparison.Ordinal);
                    // A name with no underscore is returned unchanged.
                    if (lastIndex >= 0)
                    {
                        sShortenedName = spName.Substring(0, lastIndex) + "#";
                        sShortenedName += PDRes.GetString(resKey);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a null spName or a failing resource lookup, is traced.
                // The untranslated name is then returned, so one bad entry does not stop the table
                // from being built.
                SimpleTrace.Error(e.ToString());
                sShortenedName = spName;
            }

            return sShortenedName;
        }
    }
}
