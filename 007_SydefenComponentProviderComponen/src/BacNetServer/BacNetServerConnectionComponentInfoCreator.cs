/*
 * Builds the datapoint overview for a BACnet server component as a ConnectionComponentInfo. It
 * defines eight columns twice, once as ColumnInfo display metadata and once as DataColumns of the
 * DPs table, in the same order. Each row array must follow that order: Name, KeyName, ObjectName,
 * ObjectInstance (uint), SpType, ObjectType, Description, SPID. Each channel contributes one row
 * for each dynamic shared property that actually exists, with two extra candidates for datetime
 * pattern value objects. Each static shared property then gets a row filled with placeholders.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Sydefen.Definitions.Lists;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    public class BacNetServerConnectionComponentInfoCreator
    {
        public static Sydefen.Definitions.Info.ConnectionComponentInfo Create(BacNetServerComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            // Post-increment numbers the columns 0 to 7, which matches the order of the
            // DataColumns added to DPs.
            int columnId = 0;
            Sydefen.Definitions.Info.ConnectionComponentInfo ccInfo = new ConnectionComponentInfo();

            // NAME
            ccInfo.ColumnList.Add(new ColumnInfo(columnId++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            DataColumn col1 = new DataColumn();
            col1.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            col1.ColumnName = "Name";
            col1.ReadOnly = true;
            col1.DataType = typeof(string);
            ccInfo.DPs.Columns.Add(col1);

            // Keyname
            ccInfo.ColumnList.Add(new ColumnInfo(columnId++, int.MaxValue, DPTViewRes.DPTVIEW_BACNET_KEYNAME, true, true, true, null));
            DataColumn col2 = new DataColumn();
            col2.Caption = DPTViewRes.DPTVIEW_BACNET_KEYNAME;
            col2.ColumnName = "KeyName";
            col2.ReadOnly = true;
            col2.DataType = typeof(string);
            ccInfo.DPs.Columns.Add(col2);

            // BacnetObjectName
            ccInfo.ColumnList.Add(new ColumnInfo(columnId++, int.MaxValue, DPTViewRes.DPTVIEW_BACNET_OBJECT_NAME, true, true, true, null));
            DataColumn col3 = new DataColumn();
            col3.Caption = DPTViewRes.DPTVIEW_BACNET_OBJECT_NAME;
            col3.ColumnName = "ObjectName";
            col3.ReadOnly = true;
            col3.DataType = typeof(string);
            ccInfo.DPs.Columns.Add(col3);

            // BacnetObjectInstance
            ccInfo.ColumnList.Add(new ColumnInfo(columnId++, int.MaxValue, DPTViewRes.DPTVIEW_BACNET_OBJECT_INSTANCE, false, true, true, null));
            DataColumn col4 = new DataColumn();
            col4.Caption = DPTViewRes.DPTVIEW_BACNET_OBJECT_INSTANCE;
            col4.ColumnName = "ObjectInstance";
            col4.ReadOnly = true;
            col4.DataType = typeof(uint);
            ccInfo.DPs.Columns.Add(col4);

            // SpType
            ccInfo.ColumnList.Add(new ColumnInfo(columnId++, int.MaxValue, DPTViewRes.DPTVIEW_BACNET_SPTYPE, true, true, true, null));
            DataColumn col5 = new DataColumn();
            col5.Caption = DPTViewRes.DPTVIEW_BACNET_SPTYPE;
            col5.ColumnName = "SpType";
            col5.ReadOnly = true;
            col5.DataType = typeof(string);
            ccInfo.DPs.Columns.Add(col5);

            // BacnetObjectType
            ccInfo.ColumnList.Add(new ColumnInfo(columnId++, int.MaxValue, DPTViewRes.DPTVIEW_BACNET_OBJECTTYPE, true, true, true, null));
            DataColumn col6 = new DataColumn();
            col6.Caption = DPTViewRes.DPTVIEW_BACNET_OBJECTTYPE;
            col6.ColumnName = "ObjectType";
            col6.ReadOnly = true;
            col6.DataType = typeof(string);
            ccInfo.DPs.Columns.Add(col6);

            // Description
            ccInfo.ColumnList.Add(new ColumnInfo(columnId++, int.MaxValue, DPTViewRes.DPTVIEW_BACNET_OPTIONAL_DESCRIPTION, false, true, true, null));
            DataColumn col7 = new DataColumn();
            col7.Caption = DPTViewRes.DPTVIEW_BACNET_OPTIONAL_DESCRIPTION;
            col7.ColumnName = "Description";
            col7.ReadOnly = true;
            col7.DataType = typeof(string);
            ccInfo.DPs.Columns.Add(col7);

            // SPID
            ccInfo.ColumnList.Add(new ColumnInfo(columnId++, int.MaxValue, "SPID", false, false, false, null));
            DataColumn col8 = new DataColumn();
            col8.Caption = "SPID";
            col8.ColumnName = "SPID";
            col8.ReadOnly = true;
            // This column holds the SharedPropertyID itself rather than text, so each row keeps a
            // direct reference to its shared property.
            col8.DataType = typeof(SharedPropertyID);
            ccInfo.DPs.Columns.Add(col8);

            // # extra rows
            foreach (BacNetServerChannel chan in component._Property_Channels.Values)
            {
                // Builds internal shared property names from the channel name. Any that are not
                // registered on the component are skipped in AddExtraSPChannel, so a channel can
                // yield fewer than four rows.
                string spValue = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpValue");
                string spUnit = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpUnit");
                string spTextRep = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpTextRepresentation");
                string spLimitExceeded = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpLimitExceeded");

                AddExtraSPChannel(spValue, "BacNetServer.ChannelSuffixValue", component, ccInfo, chan);
                AddExtraSPChannel(spUnit, "BacNetServer.ChannelSuffixUnit", component, ccInfo, chan);
                AddExtraSPChannel(spTextRep, "BacNetServer.ChannelSuffixTextRepresentation", component, ccInfo, chan);
                AddExtraSPChannel(spLimitExceeded, "BacNetServer.ChannelSuffixLimitExceeded", component, ccInfo, chan);
                #region Calendar
                // Only datetime pattern value channels get the time and date candidates, which
                // gives up to six rows for such a channel.
                if (chan.ObjectType == Sydefen.Definitions.BacNet.BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE)
                {
                    string spTime = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpSpNameSuffixDateTime_Time");
                    string spDate = HelperFunctions.GetSpNameFromChannelName(chan.Name, "DynSpSpNameSuffixDateTime_Date");
                    AddExtraSPChannel(spTime, "BacNetServer.ChannelSuffixDateTimeTime", component, ccInfo, chan);
                    AddExtraSPChannel(spDate, "BacNetServer.ChannelSuffixDateTimeDate", component, ccInfo, chan);
                }
                #endregion
            }

            // Static properties
            IEnumerator ieStatics = component.GetSharedProperties();
            // The enumerator is non-generic, so each item is cast to SharedProperty. Dynamic ones
            // are skipped here because the channel loop already listed them.
            while (ieStatics.MoveNext())
            {
                SharedProperty sp = (SharedProperty)ieStatics.Current;
                if (sp.IsStatic)
                {
                    string sName = GetDisplayName(sp.SPID, lst);

                    // The instance is passed as (uint)0 to match the uint type of the
                    // ObjectInstance column.
                    ccInfo.DPs.Rows.Add(new object[] {
                    sName, "n.a.", "n.a.", (uint)0, "n.a.", "n.a.", "n.a.", sp.SPID
                });
                }
            }

            return ccInfo;
        }

        /// <summary>
        /// Searches the lazily built info list by SPID and falls back to "&lt;Not found&gt;".
        /// Reading lst.Value here means the list is built only if at least one static property
        /// exists.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string sName = "<Not found>";
            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);
            if (spi != null)
            {
                sName = spi.DisplayName;
            }

            return sName;
        }

        /// <summary>
        /// Adds a row only when a shared property with that internal name is registered. The SpType
        /// column gets the localized suffix text.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, string suffixResKey, BacNetServerComponent component, ConnectionComponentInfo cci, BacNetServerChannel chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[] {
                    TranslateDynSpName(sSPName, suffixResKey), chan.Name, chan.BacNetObjectName, chan.ObjectInstanceNumber, PDRes.GetString(suffixResKey), component.GetObjectTypeString(chan.ObjectType), chan.Description, sp.SPID
                });
            }
        }

        /// <summary>
        /// Replaces everything after the last '#' with localized text. For example, "A#B" with a
        /// resource text "Value" becomes "A#Value".
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string newName;
            try
            {
                // Remove old name
                int indexRemoveOldName = spName.LastIndexOf("#", StringComparison.Ordinal);
                // If the name has no '#', LastIndexOf returns -1 and Substring throws. The catch
                // then logs the error and keeps the untranslated name.
                newName = spName.Substring(0, indexRemoveOldName) + "#";
                newName += PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                newName = spName;
            }
            return newName;
        }  
    }
}
