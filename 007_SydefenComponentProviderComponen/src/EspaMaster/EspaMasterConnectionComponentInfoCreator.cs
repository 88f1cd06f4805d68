/*
 * Builds a ConnectionComponentInfo that lists the shared properties of an ESPA master component as
 * rows of a six-column table. Create first defines the columns, adding each one to ColumnList and
 * to the DPs DataTable in the same order. It then adds up to three rows per sender channel, up to
 * three per receiver channel, up to three per distinct receiver group, and one row per static
 * shared property. Each per-channel or per-group helper adds a row only when the component has a
 * property with the derived internal name. The Translate helpers turn that internal name into a
 * display name by inserting localized resource text.
 */
namespace Sydefen.ComponentProvider.Components.EspaMaster
{
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Espa444;
    using Sydefen.Definitions.IDs;
    using Sydefen.Definitions.Info;
    using Sydefen.Resources;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;

    public class EspaMasterConnectionComponentInfoCreator
    { 
        /// <summary>
        /// The values in every Rows.Add call are positional, so their order must match the column
        /// order set up here. The Lazy list is read only inside GetDisplayName, which is called
        /// only for static properties. If the component has none, the list is never built.
        /// </summary>
        public static ConnectionComponentInfo Create(EspaMasterComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // Each ColumnInfo index must equal its DataTable column position. The counter stays in
            // step by being incremented after every column except the last (SPID), which ends at
            // index 5.
            int nColumnIndex = 0;

            cci.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(nColumnIndex, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));
            DataColumn dc = new DataColumn();
            dc.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dc.ColumnName = "Name";
            dc.ReadOnly = true;
            dc.DataType = typeof(string);
            cci.DPs.Columns.Add(dc);
            nColumnIndex += 1;

            // Group is an int column. Sender rows and static rows store -1 here, while receiver
            // rows store the channel's group.
            cci.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(nColumnIndex, int.MaxValue, DPTViewRes.DPTVIEW_ESPA_GROUP, true, true, true));
            DataColumn uc = new DataColumn();
            uc.Caption = DPTViewRes.DPTVIEW_ESPA_GROUP;
            uc.ColumnName = "Group";
            uc.ReadOnly = true;
            uc.DataType = typeof(int);
            cci.DPs.Columns.Add(uc);
            nColumnIndex += 1;

            // Sender rows put the channel's SlaveId in this column, receiver rows put the
            // component's _Property_MasterId, and static rows put -1.
            cci.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(nColumnIndex, int.MaxValue, DPTViewRes.DPTVIEW_ESPAMASTER_SLAVE, true, true, true));
            DataColumn sid = new DataColumn();
            sid.Caption = DPTViewRes.DPTVIEW_ESPAMASTER_SLAVE;
            sid.ColumnName = "Slave";
            sid.ReadOnly = true;
            sid.DataType = typeof(int);
            cci.DPs.Columns.Add(sid);
            nColumnIndex += 1;

            // Although this column is typed string, rows pass different values into it:
            // CallAddress for sender rows, the channel Number for receiver channel rows, 0 for
            // group rows and -1 for static rows.
            cci.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(nColumnIndex, int.MaxValue, DPTViewRes.DPTVIEW_ESPAMASTER_ADDRESS, false, true, true));
            DataColumn da = new DataColumn();
            da.Caption = DPTViewRes.DPTVIEW_ESPAMASTER_ADDRESS;
            da.ColumnName = "Address";
            da.ReadOnly = true;
            da.DataType = typeof(string);
            cci.DPs.Columns.Add(da);
            nColumnIndex += 1;

            // Holds the localized suffix text for dynamic rows, or the literal "global" for static
            // properties.
            cci.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(nColumnIndex, int.MaxValue, DPTViewRes.DPTVIEW_ESPAMASTER_SPTYPE, true, true, true));
            DataColumn ft = new DataColumn();
            ft.Caption = DPTViewRes.DPTVIEW_ESPAMASTER_SPTYPE;
            ft.ColumnName = "SpType";
            ft.ReadOnly = true;
            ft.DataType = typeof(string);
            cci.DPs.Columns.Add(ft);
            nColumnIndex += 1;

            // Carries the SharedPropertyID that each row refers to. It is the last column, so
            // nColumnIndex is not advanced after it.
            cci.ColumnList.Add(new Sydefen.Definitions.Info.ColumnInfo(nColumnIndex, int.MaxValue, "SPID", false, false, false));
            DataColumn sp = new DataColumn();
            sp.Caption = "SPID";
            sp.ColumnName = "SPID";
            sp.ReadOnly = true;
            sp.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(sp);

            // Three candidate property names are built per sender channel from the channel name
            // and a suffix. A name the component does not have produces no row.
            foreach (EspaAlarmSenderChannel chan in component._Property_ChannelsSender.Values)
            {
                AddExtraSPChannelSender(HelperFunctions.GetSpNameFromChannelName_AlarmSender(chan.Name, "SpSuffixInitiateCallDefined"),
                                        "SpSuffixInitiateCallDefined", "Espa.SpSuffixInitiateCallDefined", component, cci, chan);
                AddExtraSPChannelSender(HelperFunctions.GetSpNameFromChannelName_AlarmSender(chan.Name, "SpSuffixInitiateCallWithValue"),
                        "SpSuffixInitiateCallWithValue", "Espa.SpSuffixInitiateCallWithValue", component, cci, chan);
                AddExtraSPChannelSender(HelperFunctions.GetSpNameFromChannelName_AlarmSender(chan.Name, "SpSuffixCancelCall"),
                        "SpSuffixCancelCall", "Espa.SpSuffixCancelCall", component, cci, chan);

            }


            // Collects each distinct receiver group in first-seen order. For example, channels in
            // groups 3, 5 and 3 yield [3, 5], so at most six group rows follow.
            List<int> groupList = new List<int>();

            foreach (EspaAlarmReceiverChannel chan in component._Property_ChannelsReceiver.Values)
            {
                if (!groupList.Contains(chan.Group))
                    groupList.Add(chan.Group);

                AddExtraSPChannelReceiver( HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chan.Name, "SpSuffixMessage"),
                        "Espa.SpSuffixMessage", component, cci, chan);
                AddExtraSPChannelReceiver(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chan.Name, "SpSuffixActive"),
                    "Espa.SpSuffixActive", component, cci, chan);
                AddExtraSPChannelReceiver(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(chan.Name, "SpSuffixAlarmEnded"),
                    "Espa.SpSuffixAlarmEnded", component, cci, chan);
            }

            // Group rows are added after all channel rows, so they appear later in the table.
            foreach (int group in groupList)
            {
               AddExtraSPGroupReceiver(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(group, "SpSuffixMessage"),
                "Espa.SpSuffixMessage", group, component, cci);
                AddExtraSPGroupReceiver(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(group, "SpSuffixActive"),
                 "Espa.SpSuffixActive", group, component, cci);
                AddExtraSPGroupReceiver(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(group, "SpSuffixAlarmEnded"),
                 "Espa.SpSuffixAlarmEnded", group, component, cci);
            }

            // The enumerator is non-generic, so each item is cast to SharedProperty. Only static
            // properties are listed, and they get placeholder values in the channel-related
            // columns.
            IEnumerator spIter = component.GetSharedProperties();
            while (spIter.MoveNext())
            {
                SharedProperty sp1 = (SharedProperty)spIter.Current;
                if (sp1.IsStatic)
                {
                    string sDisplayName = GetDisplayName(sp1.SPID, lst);
                    cci.DPs.Rows.Add(sDisplayName, -1 /*Group*/, -1 /*Slave*/, -1 /*Number*/, "global", sp1.SPID);

                }
            }

            return cci;
        }

        /// <summary>
        /// Searches the lazily built list linearly for the first entry with a matching SPID. It
        /// returns "&lt;Not found&gt;" when there is none, so a missing entry still yields a row.
        /// </summary>
        static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string ret = "<Not found>";
            SharedPropertyInfo spInfo = lst.Value.Find(delegate (SharedPropertyInfo x) { return (x.SPID == spid); });
            if (spInfo != null)
                ret = spInfo.DisplayName;
            return ret;
        }

        /// <summary>
        /// Looks the property up by its internal name and silently skips it when absent, so
        /// channels without a given property add fewer than three rows.
        /// </summary>
        static void AddExtraSPChannelSender(string sSPName, string suffix, string suffixResKey, EspaMasterComponent component, ConnectionComponentInfo cci, EspaAlarmSenderChannel chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(TranslateDynSpNameSender(sSPName, suffix, suffixResKey), -1 /*Group*/, chan.SlaveId, chan.CallAddress, PDRes.GetString(suffixResKey), sp.SPID);
            }
        }

        /// <summary>
        /// Receiver rows use the component's master id as Slave and the channel Number as Address.
        /// The display name is built with the localized group folder name.
        /// </summary>
        static void AddExtraSPChannelReceiver(string sSPName, string suffixResKey, EspaMasterComponent component, ConnectionComponentInfo cci, EspaAlarmReceiverChannel chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(TranslateDynSpChannelName(PDRes.GetString("Espa.GroupFolder"), sSPName, suffixResKey, component), chan.Group,
                    component._Property_MasterId, chan.Number, PDRes.GetString(suffixResKey), sp.SPID);
            }
        }

        /// <summary>
        /// Group rows have no single channel, so Address is fixed at 0 and the group number comes
        /// from the caller.
        /// </summary>
        static void AddExtraSPGroupReceiver(string sSPName, string suffixResKey, int group, EspaMasterComponent component, ConnectionComponentInfo cci)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(TranslateDynSpGroupName(PDRes.GetString("Espa.GroupFolder"), sSPName, suffixResKey), group,
                    component._Property_MasterId, 0 /*Number*/, PDRes.GetString(suffixResKey), sp.SPID);
            }
        }

        /// <summary>
        /// Cuts the name at the last occurrence of suffix and appends the localized text for
        /// resKey. For example, "SpFolderSender#Chan1#SpSuffixCancelCall" becomes
        /// "SpFolderSender#Chan1#" plus the translated suffix.
        /// </summary>
        static string TranslateDynSpNameSender(string spName, string suffix, string resKey)
        {
            string ret;
            try
            {
                // When suffix is absent, LastIndexOf returns -1 and Substring throws. The catch
                // then logs the error and falls back to the raw name.
                int posSuffix = spName.LastIndexOf(suffix, StringComparison.Ordinal);
                ret = spName.Substring(0, posSuffix);
                ret = ret + PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ret = spName;
            }
            // All three translators finish with this step, which swaps the internal folder markers
            // for their localized names while keeping the '#' separator.
            if (ret.Contains("SpFolderSender#"))
                ret = ret.Replace("SpFolderSender#",PDRes.GetString("Espa.SpFolderAlarmSender") + "#");
            if (ret.Contains("SpFolderAlarmReceiver#"))
                ret = ret.Replace("SpFolderAlarmReceiver#", PDRes.GetString("Espa.SpFolderAlarmReceiver") + "#");
            return ret;
        }

        /// <summary>
        /// Strips the receiver folder marker, keeps the text between the first and last '#', and
        /// rebuilds the name under a localized group folder. For example, "A#B#C" becomes
        /// "SpFolderAlarmReceiver#" + groupFolderBaseName + " B#" + the translated suffix.
        /// </summary>
        static string TranslateDynSpGroupName(string groupFolderBaseName, string spName, string resKey)
        {
            string ret;
            try
            {
                spName = spName.Replace("SpFolderAlarmReceiver#", "");
                int posPrefix = spName.IndexOf("#", StringComparison.Ordinal);
                int posSuffix = spName.LastIndexOf("#", StringComparison.Ordinal);
                // When only one '#' or none remains, the computed length is -1 and Substring
                // throws. The catch then returns spName with the folder marker already removed,
                // because spName was reassigned above.
                ret = spName.Substring((posPrefix + 1), (posSuffix - posPrefix - 1)) + "#";
                ret = "SpFolderAlarmReceiver#" + groupFolderBaseName + " " + ret + PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ret = spName;
            }
            if (ret.Contains("SpFolderSender#"))
                ret = ret.Replace("SpFolderSender#",PDRes.GetString("Espa.SpFolderAlarmSender") + "#");
            if (ret.Contains("SpFolderAlarmReceiver#"))
                ret = ret.Replace("SpFolderAlarmReceiver#", PDRes.GetString("Espa.SpFolderAlarmReceiver") + "#");
            return ret;
        }

        /// <summary>
        /// Unlike the group variant, this one inserts the channel's group number as an extra folder
        /// level. When no receiver channel matches the name, the original spName is kept unchanged
        /// apart from the final marker replacement.
        /// </summary>
        static string TranslateDynSpChannelName(string groupFolderBaseName, string spName, string resKey, EspaMasterComponent component)
        {
            string ret = spName;
            EspaAlarmReceiverChannel chan = GetReceiverChannelFromSpName(spName, component);
            if (chan != null)
            {
                try
                {
                    spName = spName.Replace("SpFolderAlarmReceiver#", "");
                    int posPrefix = spName.IndexOf("#", StringComparison.Ordinal);
                    int posSuffix = spName.LastIndexOf("#", StringComparison.Ordinal);
                    ret = spName.Substring((posPrefix + 1), (posSuffix - posPrefix - 1))+ "#";
                    ret = "SpFolderAlarmReceiver#" + groupFolderBaseName + " " + chan.Group.ToString() + "#" + ret + PDRes.GetString(resKey);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                    // spName was reassigned before the exception, so the fallback value no longer
                    // has the receiver folder prefix.
                    ret = spName;
                }
            }
            if (ret.Contains("SpFolderSender#"))
                ret = ret.Replace("SpFolderSender#",PDRes.GetString("Espa.SpFolderAlarmSender") + "#");
            if (ret.Contains("SpFolderAlarmReceiver#"))
                ret = ret.Replace("SpFolderAlarmReceiver#", PDRes.GetString("Espa.SpFolderAlarmReceiver") + "#");
            return ret;
        }

        /// <summary>
        /// Derives the channel name from the property name and returns the first receiver channel
        /// with that exact name, or null when there is no match.
        /// </summary>
        static EspaAlarmReceiverChannel GetReceiverChannelFromSpName(string spName, EspaMasterComponent component)
        {
            EspaAlarmReceiverChannel ret = null;
            string chanName = HelperFunctions.GetChannelNameFromSpName_AlarmReceiver(spName);
            foreach (EspaAlarmReceiverChannel chan  in component._Property_ChannelsReceiver.Values)
            {
                if (chanName == chan.Name)
                {
                    ret = chan;
                    break;
                }
            }
            return ret;
        }
    }
}
