/*
 * Builds a ConnectionComponentInfo that lists the shared properties of a TTN component. It sets up
 * six read-only columns, each paired with a ColumnInfo at the same index, and then adds one row
 * per shared property. For every channel, a fixed set of name suffixes, chosen by the channel's
 * coding type, is turned into internal shared-property names. Only names the component really has
 * become rows, with the part after the last '#' replaced by localized text. Static shared
 * properties are appended last, named through the lazily loaded info list.
 */
using System;
using System.Collections;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.TTN;
using System.Data;
using Sydefen.Definitions.Info;
using System.Collections.Generic;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.IDs;

using PDRes = Sydefen.Resources.DPTViewRes;
// ReSharper disable RedundantOverriddenMember

namespace Sydefen.ComponentProvider.Components.TTN
{
    public class TTNConnectionComponentInfoCreator
    {

        /// <summary>
        /// lst is read only inside GetDisplayName, so the info list is loaded only when the
        /// component has a static shared property.
        /// </summary>
        public static ConnectionComponentInfo Create(TTNComponent component, System.Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            // i counts ColumnInfo entries. Each entry is added just before its DataColumn, so
            // entry i describes column i of DPs.
            int i = 0;

            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, PDRes.DPTVIEW_NAME_NAME, false, true, true));

            IEnumerator ie;

            DataColumn col0 = new DataColumn();
            col0.Caption = PDRes.DPTVIEW_NAME_NAME;
            col0.ColumnName = "Name";
            col0.ReadOnly = true;
            col0.DataType = typeof(string);
            cci.DPs.Columns.Add(col0);

            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, PDRes.DPTVIEW_MQTT_TOPIC, true, true, true));

            DataColumn col1 = new DataColumn();
            col1.Caption = PDRes.DPTVIEW_MQTT_TOPIC;
            col1.ColumnName = "Topic";
            col1.ReadOnly = true;
            col1.DataType = typeof(string);
            cci.DPs.Columns.Add(col1);

            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, PDRes.DPTVIEW_MQTT_DESCRIPTION, true, true, true));

            DataColumn col4 = new DataColumn();
            col4.Caption = PDRes.DPTVIEW_MQTT_DESCRIPTION;
            col4.ColumnName = "Type";
            col4.ReadOnly = true;
            col4.DataType = typeof(string);
            cci.DPs.Columns.Add(col4);

            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, PDRes.DPTVIEW_MQTT_TYPE, true, true, true));

            DataColumn col2 = new DataColumn();
            col2.Caption = PDRes.DPTVIEW_MQTT_TYPE;
            col2.ColumnName = "Description";
            col2.ReadOnly = true;
            col2.DataType = typeof(string);
            cci.DPs.Columns.Add(col2);

            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, PDRes.DPTVIEW_MQTT_SPTYPE, true, true, true));

            DataColumn col3 = new DataColumn();
            col3.Caption = PDRes.DPTVIEW_MQTT_SPTYPE;
            col3.ColumnName = "SPType";
            col3.ReadOnly = true;
            col3.DataType = typeof(string);
            cci.DPs.Columns.Add(col3);

            // SPID must stay the last column. Rows are added by position here and in
            // AddExtraSPChannel, so changing the columns means changing both Rows.Add calls.
            cci.ColumnList.Add(new ColumnInfo(i++, Int32.MaxValue, "SPID", false, false, false));

            DataColumn colSPID = new DataColumn();
            colSPID.Caption = "SPID";
            colSPID.ColumnName = "SPID";
            colSPID.ReadOnly = true;
            colSPID.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(colSPID);

            // Each channel is expanded into candidate names built from fixed suffixes. Every
            // suffix is passed along with a resource key, which both translates the tail of the
            // name and fills the fifth column.
            foreach (TTNChannel c in component._Property_Channels.Values)
            {
                // JSON channels, and channels of any coding type other than downlink, try the
                // payload, value, timestamp and QoS names. Downlink channels try only payload and
                // value.
                if (c.CodingType == CodingTypes.JSON)
                {
                    // The name built here from channel name, topic and suffix must equal the
                    // internal name the component gave the property. Otherwise the lookup in
                    // AddExtraSPChannel finds nothing and no row appears.
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_Payload"), "TTN.SpNameSuffix_RawPayload", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_Value"), "TTN.SpNameSuffix_Value", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_Timestamp"), "TTN.SpNameSuffix_TimeStamp", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_Qos"), "TTN.SpNameSuffix_Qos", component, cci, c);
                }
                else if (c.CodingType == CodingTypes.TTN_DOWNLINK)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_Payload"), "TTN.SpNameSuffix_RawPayload", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_Value"), "TTN.SpNameSuffix_Value", component, cci, c);
                }
                else
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_Payload"), "TTN.SpNameSuffix_RawPayload", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_Value"), "TTN.SpNameSuffix_Value", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_Timestamp"), "TTN.SpNameSuffix_TimeStamp", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_Qos"), "TTN.SpNameSuffix_Qos", component, cci, c);
                }
                
                // Only JSON channels add these further suffixes, so a JSON channel tries 4 + 24 =
                // 28 candidate names in all.
                if (c.CodingType == CodingTypes.JSON)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnDeviceId"), "TTN.SpNameSuffix_TTN_DeviceId", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnAppId"), "TTN.SpNameSuffix_TTN_AppId", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnSerial"), "TTN.SpNameSuffix_TTN_Serial", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnPort"), "TTN.SpNameSuffix_TTN_Port", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnPayloadRawString"), "TTN.SpNameSuffix_TTN_PayloadRawString", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnPayloadRawBytes"), "TTN.SpNameSuffix_TTN_PayloadRawBytes", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnPayloadFields"), "TTN.SpNameSuffix_TTN_PayloadFields", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaTime"), "TTN.SpNameSuffix_TTN_Meta_Time", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaFrequency"), "TTN.SpNameSuffix_TTN_Meta_Frequency", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaModulation"), "TTN.SpNameSuffix_TTN_Meta_Modulation", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaDataRate"), "TTN.SpNameSuffix_TTN_Meta_DataRate", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaAirTime"), "TTN.SpNameSuffix_TTN_Meta_AirTime", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaCodingRate"), "TTN.SpNameSuffix_TTN_Meta_CodingRate", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaGatewaysCount"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Count", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaGatewaysId"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Id", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaGatewaysTrusted"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Trusted", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaGatewaysTime"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Time", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaGatewaysTimestamp"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Timestamp", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaGatewaysChannel"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Channel", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaGatewaysRsi"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Rssi", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaGatewaysSnr"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Snr", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaGatewaysRfChain"), "TTN.SpNameSuffix_TTN_Meta_Gateways_RfChain", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaGatewaysLatitude"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Latitude", component, cci, c);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(c.Name, c.Topic, "_TtnMetaGatewaysLongitude"), "TTN.SpNameSuffix_TTN_Meta_Gateways_Longitude", component, cci, c);
                }
            }

            // Static shared properties follow the channel rows, with empty channel cells and their
            // display name in the first column.
            ie = component.GetSharedProperties();
            while (ie.MoveNext())
            {
                SharedProperty sp = (SharedProperty)ie.Current;
                if (sp.IsStatic)
                {
                    var displayName = GetDisplayName(sp.SPID, lst);

                    // add NOT renamed SharedProperty
                    cci.DPs.Rows.Add(displayName, "", "", "", "", sp.SPID);
                }
            }
            return cci;
        }

        /// <summary>
        /// Returns the display name of the info entry with this SPID; reading lst.Value loads the
        /// list on the first call. Returns "&lt;Not found&gt;" when no entry matches.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, System.Lazy<SharedPropertyInfoList> lst)
        {
            string displayName = "<Not found>";
            SharedPropertyInfo rntspi = lst.Value.Find(x => x.SPID == spid);
            if (rntspi != null)
            {
                displayName = rntspi.DisplayName;
            }
            return displayName;

        }

        /// <summary>
        /// Skips names for which the component holds no shared property, so each channel shows only
        /// the properties that exist under the derived names.
        /// </summary>
        private static void AddExtraSPChannel(String sSPName, string suffixResKey, TTNComponent component, ConnectionComponentInfo cci, TTNChannel chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // Cells follow column order: the translated name, the topic, then the channel name
                // in the third column, the coding type in the fourth and the localized suffix text
                // in the fifth.
                cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey), chan.Topic, chan.Name, chan.CodingType, PDRes.GetString(suffixResKey), sp.SPID);
            }
        }

        /// <summary>
        /// Keeps everything up to and including the last '#' and appends the localized text for
        /// resKey. For example, a name "Room#x" becomes "Room#" followed by that text.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string transSpName;
            try
            {
                // With no '#' in the name, idx is -1 and Substring throws. The catch below then
                // traces the error and returns the name untranslated, and a failing resource
                // lookup ends the same way.
                int idx = spName.LastIndexOf("#", StringComparison.Ordinal);
                transSpName = spName.Substring(0, idx) + "#";
                transSpName += PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                transSpName = spName;
            }
            return transSpName;
        }

    }
}
