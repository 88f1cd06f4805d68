/*
 * Builds the table that lists an amplifier component's data points for connection views. Create
 * defines four columns, each as a ColumnInfo plus a matching read-only DataColumn in cci.DPs. It
 * then adds a row for each of the fourteen per-channel points the component actually has, followed
 * by a row for each static shared property. Row values are passed in column order: display name,
 * channel, localized point type, SPID. Per-channel names are shortened and localized by
 * TranslateDynSpName, while static points take their display name from the lazily built info list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;

using Sydefen.Component.Definitions.Communication;

using Sydefen.Definitions;
using Sydefen.Definitions.DPTValues;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Resources;
using Sydefen.Definitions.AudacAmp;

namespace Sydefen.ComponentProvider.Components.AudacAmp
{
    public class AudacAmpConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create(AudacAmpComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            // Incremented once per column, giving indexes 0 to 3 in the same order as the
            // DataColumns added to cci.DPs.
            int idx = 0;

            cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));
            DataColumn col1 = new DataColumn();
            col1.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            col1.ColumnName = "Name";
            col1.ReadOnly = true;
            col1.DataType = typeof(string);
            cci.DPs.Columns.Add(col1);

            cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, DPTViewRes.DPTVIEW_AUDACAMP_OUTPUT, true, true, true));
            DataColumn col2 = new DataColumn();
            col2.Caption = DPTViewRes.DPTVIEW_AUDACAMP_OUTPUT;
            col2.ColumnName = "Output";
            col2.ReadOnly = true;
            col2.DataType = typeof(string);
            cci.DPs.Columns.Add(col2);

            cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, DPTViewRes.DPTVIEW_AUDACAMP_SPTYPE, true, true, true));
            DataColumn col3 = new DataColumn();
            col3.Caption = DPTViewRes.DPTVIEW_AUDACAMP_SPTYPE;
            col3.ColumnName = "SPType";
            col3.ReadOnly = true;
            col3.DataType = typeof(string);
            cci.DPs.Columns.Add(col3);

            cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, "SPID", false, false, false));
            DataColumn col4 = new DataColumn();
            col4.Caption = "SPID";
            col4.ColumnName = "SPID";
            col4.ReadOnly = true;
            // Holds the SharedPropertyID itself rather than text, so each row can be mapped back
            // to its point.
            col4.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(col4);

            // Rows come per channel in a fixed suffix order; AddExtraSPChannel skips any point the
            // component lacks, so such a channel gets fewer rows.
            foreach (AudacAmpChannel ch in component._Property_Channels.Values)
            {
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Volume"), "AudacAmp.SpNameSuffix_Volume", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_DecreaseVolume"), "AudacAmp.SpNameSuffix_DecreaseVolume", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_IncreaseVolume"), "AudacAmp.SpNameSuffix_IncreaseVolume", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Bass"), "AudacAmp.SpNameSuffix_Bass", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Trebble"), "AudacAmp.SpNameSuffix_Trebble", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Mute"), "AudacAmp.SpNameSuffix_Mute", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_SetRouting"), "AudacAmp.SpNameSuffix_SetRouting", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_SetRoutingUp"), "AudacAmp.SpNameSuffix_SetRoutingUp", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_SetRoutingDown"), "AudacAmp.SpNameSuffix_SetRoutingDown", component, cci, ch);

                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Volume_Status "), "AudacAmp.SpNameSuffix_Volume_Status", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Bass_Status "), "AudacAmp.SpNameSuffix_Bass_Status", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Trebble_Status "), "AudacAmp.SpNameSuffix_Trebble_Status", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_Mute_Status "), "AudacAmp.SpNameSuffix_Mute_Status", component, cci, ch);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(ch.Name, "SpNameSuffix_SetRouting_Status "), "AudacAmp.SpNameSuffix_SetRouting_Status", component, cci, ch);
            }

            System.Collections.IEnumerator en = component.GetSharedProperties();
            while (en.MoveNext())
            {
                SharedProperty sp = (SharedProperty)en.Current;
                // Only static points get a row in this pass, and their output and type columns
                // stay empty.
                if (sp.IsStatic)
                {
                    string zone = GetDisplayName(sp.SPID, lst);
                    cci.DPs.Rows.Add(zone, "", "", sp.SPID);
                }
            }

            return cci;
        }

        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // Returned when no info entry has this SPID.
            string ret = "<Not found>";
            // Reading lst.Value builds the list on first use, so it is only built once a static
            // point is met.
            SharedPropertyInfo dpi = lst.Value.Find(x => x.SPID == spid);
            if (dpi != null)
            {
                ret = dpi.DisplayName;
            }
            return ret;
        }

        private static void AddExtraSPChannel(string sSPName, string suffixResKey, AudacAmpComponent component, ConnectionComponentInfo cci, AudacAmpChannel ch)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // The channel name fills the output column and the localized suffix text fills the
                // type column.
                cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey), ch.Name, PDRes.GetString(suffixResKey), sp.SPID);
            }
        }

        private static void AddExtraSPZone(string sSPName, string suffixResKey, AudacAmpComponent component, ConnectionComponentInfo cci, string zone)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey), zone, sp.SPID);
            }
        }

        /// <summary>
        /// Keeps the name up to and including its last '#' and replaces the rest with the localized
        /// text for resKey, so "Amp#Ch1#Vol" becomes "Amp#Ch1#" plus that text. For a name without
        /// '#', LastIndexOf returns -1 and Substring throws; the error is traced and the name is
        /// returned unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string trspName = "";
            try
            {
                // first replace SP name
                int lastidx = spName.LastIndexOf("#", StringComparison.Ordinal);
                trspName = spName.Substring(0, lastidx) + "#";
                trspName += PDRes.GetString(resKey);
            }
#pragma warning disable CATCH_BASE_EXCEPTION // Do not catch base exception types
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                // Falls back to the untranslated internal name so the row still gets a label.
                trspName = spName;
            }
#pragma warning restore CATCH_BASE_EXCEPTION // Do not catch base exception types

            return trspName;
        }
    }
}
