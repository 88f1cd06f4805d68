/*
 * Builds a ConnectionComponentInfo that lists a TTNv2 component's shared properties as rows of a
 * table. Create defines six columns in both ColumnList and the DPs DataTable. It then walks the
 * component's devices and adds a row for each fixed suffix channel that resolves to an existing
 * shared property, using AddExtraSPChannel. When a device has a profile id, it also adds rows for
 * that profile's field channels through AddExtraSPChannelNoTrans. Static shared properties are
 * appended last with placeholder cells. Every row array must follow the column order: name, TTN
 * name, device, profile, SP type, SPID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.TTNv2;
using Sydefen.Definitions.IDs;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.TTNv2
{
    public class TTNv2ConnectionComponentInfoCreator
    {
        /// <summary>
        /// Returns a freshly built info object and does not change the component. Rows are grouped
        /// by device, in device enumeration order, and each device's rows follow the order of the
        /// calls below. The static properties come after all device rows.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Double", Justification = "false positive")]
        public static ConnectionComponentInfo Create(TTNv2Component component, Lazy<SharedPropertyInfoList> lst, DeviceProfileList deviceProfiles)
        {
            var createdConnectionComponentInfo = new ConnectionComponentInfo();
            // Incremented once per column, so the six columns get indices 0 to 5. These match the
            // positions of the values in each row array added later.
            int column = 0;
            createdConnectionComponentInfo.ColumnList.Add(new ColumnInfo(column++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            // Each column is added to ColumnList and to DPs as a pair, which keeps both lists in
            // the same order. Any new column needs both additions, plus a value at the same
            // position in every row array in this class.
            createdConnectionComponentInfo.DPs.Columns.Add(new DataColumn { Caption = DPTViewRes.DPTVIEW_NAME_NAME, ColumnName = "Name", ReadOnly = true, DataType = typeof(string) });

            createdConnectionComponentInfo.ColumnList.Add(new ColumnInfo(column++, int.MaxValue, DPTViewRes.DPTVIEW_TTN_NAME, false, true, true, null));
            createdConnectionComponentInfo.DPs.Columns.Add(new DataColumn { Caption = DPTViewRes.DPTVIEW_TTN_NAME, ColumnName = "TTNName", ReadOnly = true, DataType = typeof(string) });

            createdConnectionComponentInfo.ColumnList.Add(new ColumnInfo(column++, int.MaxValue, DPTViewRes.DPTVIEW_TTN_DEVID, true, true, true, null));
            createdConnectionComponentInfo.DPs.Columns.Add(new DataColumn { Caption = DPTViewRes.DPTVIEW_TTN_DEVID, ColumnName = "Device", ReadOnly = true, DataType = typeof(string) });

            createdConnectionComponentInfo.ColumnList.Add(new ColumnInfo(column++, int.MaxValue, DPTViewRes.DPTVIEW_TTN_PROFILEID, true, true, true, null));
            createdConnectionComponentInfo.DPs.Columns.Add(new DataColumn { Caption = DPTViewRes.DPTVIEW_TTN_PROFILEID, ColumnName = "Profile", ReadOnly = true, DataType = typeof(string) });

            createdConnectionComponentInfo.ColumnList.Add(new ColumnInfo(column++, int.MaxValue, DPTViewRes.DPTVIEW_MQTT_SPTYPE, true, true, true, null));
            createdConnectionComponentInfo.DPs.Columns.Add(new DataColumn { Caption = DPTViewRes.DPTVIEW_MQTT_SPTYPE, ColumnName = "SPType", ReadOnly = true, DataType = typeof(string) });

            // The last column is the only one not typed as string. It holds the SharedPropertyID
            // object itself, so rows keep the identifier and not just a display text.
            createdConnectionComponentInfo.ColumnList.Add(new ColumnInfo(column++, int.MaxValue, "SPID", false, false, false, null));
            createdConnectionComponentInfo.DPs.Columns.Add(new DataColumn { Caption = "SPID", ColumnName = "SPID", ReadOnly = true, DataType = typeof(SharedPropertyID) });

            // Both lookups are built once, before the device loop. lst2 is indexed by profile id
            // string, as the ContainsKey check below shows, while lst1 is only passed on to the
            // profile helper.
            var lst1 = CommonHelperFunctions.DeviceProfiles_GetProflesById(deviceProfiles);
            var lst2 = CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId(deviceProfiles);

            foreach (var dev in component._Property_Devices.Values)
            {
                // Each call asks for the device's property name with the given suffix. A row
                // appears only if the component actually has a property by that name, so a device
                // lacking some channels simply contributes fewer rows. The second argument is a
                // resource key for the translated suffix.
                AddExtraSPChannel(dev.GetSpNameFromDevice("_Payload"), "TTN.SpNameSuffix_RawPayload", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_Value"), "TTN.SpNameSuffix_Value", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_Timestamp"), "TTN.SpNameSuffix_TimeStamp", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_Qos"), "TTN.SpNameSuffix_Qos", component, createdConnectionComponentInfo, dev);

                AddExtraSPChannel(dev.GetSpNameFromDevice("_SpNameSuffixSetDownlinkPort"), "TTN.SpNameSuffixSetDownlinkPort", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_SpNameSuffixDataRawDownlink"), "TTN.SpNameSuffixDataRawDownlink", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_SpNameSuffixDataJsonDownlink"), "TTN.SpNameSuffixDataJsonDownlink", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_SpNameSuffixTriggerFieldsDownlink"), "TTN.SpNameSuffixTriggerFieldsDownlink", component, createdConnectionComponentInfo, dev);

                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNDeviceId"), "TTN.SpNameSuffix_TTN_DeviceId", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNAppId"), "TTN.SpNameSuffix_TTN_AppId", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNSerial"), "TTN.SpNameSuffix_TTN_Serial", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNPort"), "TTN.SpNameSuffix_TTN_Port", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNPayloadRawString"), "TTN.SpNameSuffix_TTN_PayloadRawString", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNPayloadRawBytes"), "TTN.SpNameSuffix_TTN_PayloadRawBytes", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNPayloadFields"), "TTN.SpNameSuffix_TTN_PayloadFields", component, createdConnectionComponentInfo, dev);

                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaTime"), "TTN.SpNameSuffix_TTN_Meta_Time", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaFrequency"), "TTN.SpNameSuffix_TTN_Meta_Frequency", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaModulation"), "TTN.SpNameSuffix_TTN_Meta_Modulation", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaDataRate"), "TTN.SpNameSuffix_TTN_Meta_DataRate", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaAirTime"), "TTN.SpNameSuffix_TTN_Meta_AirTime", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaCodingRate"), "TTN.SpNameSuffix_TTN_Meta_CodingRate", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaGatewaysCount"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Count", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaGatewaysId"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Id", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaGatewaysTrusted"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Trusted", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaGatewaysTime"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Time", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaGatewaysTimestamp"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Timestamp", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaGatewaysChannel"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Channel", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaGatewaysRsi"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Rssi", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaGatewaysSnr"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Snr", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaGatewaysRfChain"), "TTN.SpNameSuffix_TTN_Meta_Gateways_RfChain", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaGatewaysLatitude"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Latitude", component, createdConnectionComponentInfo, dev);
                AddExtraSPChannel(dev.GetSpNameFromDevice("_TTNMetaGatewaysLongitude"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Longitude", component, createdConnectionComponentInfo, dev);

                // Devices with a null or empty profile id get only the fixed suffix rows above.
                if (!string.IsNullOrEmpty(dev.ProfileId))
                {
                    // Keeps "unknown" as the profile column text when the id has no entry in lst2.
                    // Field rows may still be added if a matching profile is found in the loop
                    // below.
                    string profile = "unknown";
                    if (lst2.ContainsKey(dev.ProfileId))
                    {
                        profile = lst2[dev.ProfileId].Name;
                    }
                    // Scans all profiles instead of using the lookup. Container profiles are
                    // skipped, and every non-container profile whose id equals the device's adds
                    // its field rows, so two matching profiles would add two sets.
                    foreach (var p in deviceProfiles.Values)
                    {
                        if (p.IsContainer)
                        {
                            continue;
                        }

                        if (p.ProfileId.Equals(dev.ProfileId))
                        {
                            // Collects the property names valid for this profile, passing null as
                            // the third argument. Each name is then mapped to the device-specific
                            // property name and added only if that property exists.
                            List<string> lstValidSpNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(p, lst1, null);
                            foreach (string fieldName in lstValidSpNames)
                            {
                                AddExtraSPChannelNoTrans(dev.GetSpNameFromDeviceField(fieldName), component, createdConnectionComponentInfo, dev, profile);
                            }
                        }
                    }

                }
            }


            // Non-generic enumeration, so each element is cast to SharedProperty. Non-static
            // properties are skipped here because the device rows above already cover the
            // device-bound ones.
            IEnumerator local = component.GetSharedProperties();
            while (local.MoveNext())
            {
                var sp = (SharedProperty)local.Current;
                if (sp.IsStatic)
                {
                    // Static properties belong to no device, so the TTN name, device, profile and
                    // type cells get "n.a." and only the display name and SPID carry data.
                    string v = GetDisplayName(sp.SPID, lst);
                    createdConnectionComponentInfo.DPs.Rows.Add(new object[] { v, "n.a.", "n.a.", "n.a.", "n.a.", sp.SPID });
                }
            }

            return createdConnectionComponentInfo;
        }

        /// <summary>
        /// Looks up the display name of a shared property by its id, with a linear List.Find over
        /// the lazily created list. The first call creates the list. The cast requires lst.Value to
        /// be a List&lt;SharedPropertyInfo&gt;. Returns "&lt;Not found&gt;" when no entry has this
        /// SPID.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            var sName = "<Not found>";
            var result = ((List<SharedPropertyInfo>)lst.Value).Find(x => x.SPID == spid);
            if (result != null)
            {
                sName = result.DisplayName;
            }
            return sName;
        }

        /// <summary>
        /// Adds a row for a profile field channel. The internal property name is shown
        /// untranslated, the SP type column is the literal "FieldValue", and the profile column
        /// gets the resolved profile name. Nothing is added when the component has no property by
        /// this name.
        /// </summary>
        private static void AddExtraSPChannelNoTrans(string sSPName, TTNv2Component component, ConnectionComponentInfo cci, TTNv2Channel chan, string profile = "n.a.")
        {
            var sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[]
                {
                    sSPName,
                    chan.Name,chan.DeviceId,profile,"FieldValue",
                    sp.SPID
                });
            }
        }

        /// <summary>
        /// Adds a row for a fixed suffix channel. The name column shows the name with its last part
        /// translated, the profile column is "n.a.", and the SP type column is the localized suffix
        /// text for the same resource key.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, string suffixResKey, TTNv2Component component, ConnectionComponentInfo cci, TTNv2Channel chan)
        {
            var sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[]
                {
                    TranslateDynSpName(sSPName, suffixResKey),
                    chan.Name,chan.DeviceId,"n.a.",PDRes.GetString(suffixResKey),
                    sp.SPID
                });
            }
        }
        /// <summary>
        /// Replaces everything after the last '#' of a property name with the localized text for
        /// resKey. For example, "a#b#c" with a key that resolves to "Text" becomes "a#b#Text". A
        /// name without '#' or an empty key returns the name unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            var result = spName;
            try
            {
                if (!string.IsNullOrEmpty(resKey))
                {
                    // Ordinal search for the last '#', so only the final segment is replaced and
                    // earlier '#' segments stay as they are.
                    int pos = spName.LastIndexOf("#", StringComparison.Ordinal);
                    if (pos >= 0)
                    {
                        result = spName.Substring(0, pos) + "#";
                        result += PDRes.GetString(resKey);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is traced and the original name is restored. This matters because
                // result may already hold the truncated prefix if the resource lookup throws after
                // it was assigned.
                SimpleTrace.Error(ex.ToString());
                result = spName;
            }
            return result;
        }
    }
}
