/*
 * Builds the table that lists an ESPA slave component's data points. Six columns are declared
 * first. Then one row is added for each existing shared property of each sender channel, each
 * receiver channel, each receiver group and each static property of the component. Each row holds
 * a display name, group, slave, address, localized point type and the SharedPropertyID. Display
 * names are made by cutting the internal property name at its '#' separators or at its suffix,
 * then swapping in localized folder and suffix texts from PDRes. Properties the component does not
 * hold are skipped, so the table lists only points that exist.
 */
#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Espa444;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.ComponentProvider.Components.EspaMaster;
using Sydefen.Resources;

#endregion

namespace Sydefen.ComponentProvider.Components.EspaSlave
{
    public class EspaSlaveConnectionComponentInfoCreator
    {

        #region Public Static Methods

        /// <summary>
        /// The row arrays built below must follow the column order declared here: Name, Group,
        /// Slave, Address, SpType, SPID. Where a value does not apply, -1 fills the column, or 0
        /// for the address of a group row.
        /// </summary>
        public static ConnectionComponentInfo Create(EspaSlaveComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo structConnectionComponentInfo = new ConnectionComponentInfo();

            // i numbers the ColumnInfo entries 0 to 5, in the same order as the DataColumns added
            // to DPs.
            int i = 0;

            structConnectionComponentInfo.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));

            DataColumn dataColumn = new DataColumn();
            dataColumn.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dataColumn.ColumnName = "Name";
            dataColumn.ReadOnly = true;
            dataColumn.DataType = typeof(string);
            structConnectionComponentInfo.DPs.Columns.Add(dataColumn);


            structConnectionComponentInfo.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_ESPA_GROUP, true, true, true, null));

            DataColumn dataColumntGroup = new DataColumn();
            dataColumntGroup.Caption = DPTViewRes.DPTVIEW_ESPA_GROUP;
            dataColumntGroup.ColumnName = "Group";
            dataColumntGroup.ReadOnly = true;
            dataColumntGroup.DataType = typeof(int);
            structConnectionComponentInfo.DPs.Columns.Add(dataColumntGroup);


            structConnectionComponentInfo.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_ESPAMASTER_SLAVE, true, true, true, null));

            DataColumn dataColumnSlave = new DataColumn();
            dataColumnSlave.Caption = DPTViewRes.DPTVIEW_ESPAMASTER_SLAVE;
            dataColumnSlave.ColumnName = "Slave";
            dataColumnSlave.ReadOnly = true;
            dataColumnSlave.DataType = typeof(int);
            structConnectionComponentInfo.DPs.Columns.Add(dataColumnSlave);

            structConnectionComponentInfo.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_ESPA_NUMBER, false, true, true, null));

            DataColumn dataColumnAddress = new DataColumn();
            dataColumnAddress.Caption = DPTViewRes.DPTVIEW_ESPA_NUMBER;
            dataColumnAddress.ColumnName = "Address";
            dataColumnAddress.ReadOnly = true;
            dataColumnAddress.DataType = typeof(int);
            structConnectionComponentInfo.DPs.Columns.Add(dataColumnAddress);

            structConnectionComponentInfo.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_ESPA_SPTYPE, true, true, true, null));

            DataColumn dataColumnSpType = new DataColumn();
            dataColumnSpType.Caption = DPTViewRes.DPTVIEW_ESPA_SPTYPE;
            dataColumnSpType.ColumnName = "SpType";
            dataColumnSpType.ReadOnly = true;
            dataColumnSpType.DataType = typeof(string);
            structConnectionComponentInfo.DPs.Columns.Add(dataColumnSpType);


            // The SPID column carries the property ID into every row. Its ColumnInfo is created
            // with all three flags false, unlike the columns before it.
            structConnectionComponentInfo.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, "SPID", false, false, false, null));

            DataColumn dataColumnSPID = new DataColumn();
            dataColumnSPID.Caption = "SPID";
            dataColumnSPID.ColumnName = "SPID";
            dataColumnSPID.ReadOnly = true;
            dataColumnSPID.DataType = typeof(SharedPropertyID);
            structConnectionComponentInfo.DPs.Columns.Add(dataColumnSPID);

            #region Sender

            EspaAlarmSenderChannel chan;

            // Each sender channel adds up to three rows: initiate call defined, initiate call with
            // value, and cancel call.
            foreach (var pair in component._Property_ChannelsSender)
            {
                chan = pair.Value;

                AddExtraSPChannelSender(HelperFunctions.GetSpNameFromChannelName_AlarmSender(chan.Name,
                    "SpSuffixInitiateCallDefined"), "SpSuffixInitiateCallDefined", "Espa.SpSuffixInitiateCallDefined", component, structConnectionComponentInfo, chan);
                AddExtraSPChannelSender(HelperFunctions.GetSpNameFromChannelName_AlarmSender(chan.Name,
                    "SpSuffixInitiateCallWithValue"), "SpSuffixInitiateCallWithValue", "Espa.SpSuffixInitiateCallWithValue", component, structConnectionComponentInfo, chan);
                AddExtraSPChannelSender(HelperFunctions.GetSpNameFromChannelName_AlarmSender(chan.Name,
                    "SpSuffixCancelCall"), "SpSuffixCancelCall", "Espa.SpSuffixCancelCall", component, structConnectionComponentInfo, chan);
            }
            #endregion

            #region Receiver

            // groups collects the distinct group numbers in first-seen order, so each group gets
            // one set of group rows however many channels share it. For example, channels in
            // groups 2, 2 and 7 yield group rows for 2 and 7 only.
            List<int> groups = new List<int>();
            EspaAlarmReceiverChannel rChan;
            foreach (var pair in component._Property_ChannelsReceiver)
            {
                rChan = pair.Value;
                if (!groups.Contains(rChan.Group))
                {
                    groups.Add(rChan.Group);
                }

                AddExtraSPChannelReceiver(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(rChan.Name, "SpSuffixMessage"), "Espa.SpSuffixMessage", component, structConnectionComponentInfo, rChan);
                AddExtraSPChannelReceiver(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(rChan.Name, "SpSuffixActive"), "Espa.SpSuffixActive", component, structConnectionComponentInfo, rChan);
                AddExtraSPChannelReceiver(HelperFunctions.GetSpNameFromChannelName_AlarmReceiver(rChan.Name, "SpSuffixAlarmEnded"), "Espa.SpSuffixAlarmEnded", component, structConnectionComponentInfo, rChan);
            }

            foreach (int group in groups)
            {
                AddExtraSPGroupReceiver(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(group, "SpSuffixMessage"), "Espa.SpSuffixMessage", group, component, structConnectionComponentInfo);
                AddExtraSPGroupReceiver(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(group, "SpSuffixActive"), "Espa.SpSuffixActive", group, component, structConnectionComponentInfo);
                AddExtraSPGroupReceiver(HelperFunctions.GetSpNameFromGroup_AlarmReceiver(group, "SpSuffixAlarmEnded"), "Espa.SpSuffixAlarmEnded", group, component, structConnectionComponentInfo);

            }
            #endregion

            #region Global SP
            // Only properties flagged IsStatic are added here. Each row has -1 for group, slave
            // and address, and the type text global.
            IEnumerator ie = component.GetSharedProperties();
            while (ie.MoveNext())
            {
                SharedProperty sp = (SharedProperty)ie.Current;
                if (sp.IsStatic)
                {
                    // Looking up a display name forces the lazy info list to load, so it is loaded
                    // only if at least one static property exists.
                    string sSPDisplay = GetDisplayName(sp.SPID, lst);

                    structConnectionComponentInfo.DPs.Rows.Add(new object[]
                    {
                        sSPDisplay, -1, -1, -1, "global", sp.SPID

                    });
                }
            }



            #endregion

            return structConnectionComponentInfo;
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Returns the DisplayName of the first entry whose SPID matches, or the text &lt;Not
        /// found&gt; if no entry matches.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string name = "<Not found>";
            SharedPropertyInfo res = lst.Value.Find(x => x.SPID == spid);
            if (res != null)
            {
                name = res.DisplayName;
            }
            return name;
        }

        /// <summary>
        /// Sender rows use the channel's own SlaveId and CallAddress, with -1 for group. No row is
        /// added when the component has no property under sSPName.
        /// </summary>
        private static void AddExtraSPChannelSender(string sSPName, string suffix, string suffixResKey, EspaSlaveComponent component, ConnectionComponentInfo cci, EspaAlarmSenderChannel chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[]{
                                TranslateDynSpNameSender(sSPName, suffix, suffixResKey), -1, chan.SlaveId, chan.CallAddress, PDRes.GetString(suffixResKey), sp.SPID
                            });
            }
        }

        /// <summary>
        /// Receiver channel rows take the group and number from the channel but the slave ID from
        /// the component.
        /// </summary>
        private static void AddExtraSPChannelReceiver(string sSPName, string suffixResKey, EspaSlaveComponent component, ConnectionComponentInfo cci, EspaAlarmReceiverChannel chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[]{
                                TranslateDynSpChannelName(PDRes.GetString("Espa.GroupFolder"), sSPName, suffixResKey, component), chan.Group, component._Property_SlaveId, chan.Number, PDRes.GetString(suffixResKey), sp.SPID
                            });
            }
        }

        /// <summary>
        /// Group rows carry the component's slave ID and 0 in the address column.
        /// </summary>
        private static void AddExtraSPGroupReceiver(string sSPName, string suffixResKey, int group, EspaSlaveComponent component, ConnectionComponentInfo cci)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[]{
                                TranslateDynSpGroupName(PDRes.GetString("Espa.GroupFolder"), sSPName, suffixResKey), group, component._Property_SlaveId, 0, PDRes.GetString(suffixResKey), sp.SPID
                            });
            }
        }

        /// <summary>
        /// Keeps everything before the last occurrence of the suffix and appends the localized
        /// suffix text. For a name P#Q#SpSuffixCancelCall with suffix SpSuffixCancelCall, the
        /// result is P#Q# followed by the text for resKey. If the suffix is absent, LastIndexOf
        /// returns -1, Substring throws, and the raw name is kept instead.
        /// </summary>
        private static string TranslateDynSpNameSender(string spName, string suffix, string resKey)
        {
            string friendlyName;
            try
            {
                //format as <Folder>#ID...#Group#Slave#Address#InitiateCall
                int iStart = spName.LastIndexOf(suffix, StringComparison.Ordinal);
                friendlyName = spName.Substring(0, iStart);
                friendlyName += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                friendlyName = spName;
            }

            // Both folder prefixes are replaced by their localized folder names whether or not the
            // reformatting above succeeded. The same holds in the two methods below.
            if (friendlyName.Contains("SpFolderSender#"))
            {
                friendlyName = friendlyName.Replace("SpFolderSender#", PDRes.GetString("Espa.SpFolderAlarmSender") + "#");
            }
            if (friendlyName.Contains("SpFolderAlarmReceiver#"))
            {
                friendlyName = friendlyName.Replace("SpFolderAlarmReceiver#", PDRes.GetString("Espa.SpFolderAlarmReceiver") + "#");
            }

            return friendlyName;
        }

        /// <summary>
        /// Drops the receiver folder prefix, keeps the text between the first and last '#', and
        /// rebuilds the name under a localized group folder. For SpFolderAlarmReceiver#A#B#C, the
        /// stripped name A#B#C has '#' at 1 and 3, and Substring(2, 1) gives B. The result is
        /// SpFolderAlarmReceiver#, then the group folder text, a space, B#, and the suffix text.
        /// </summary>
        private static string TranslateDynSpGroupName(string groupFolderBaseName, string spName, string resKey)
        {
            string friendlyName;
            try
            {
                //format as <Folder>#ID...#Group#X#ACTIVE
                spName = spName.Replace("SpFolderAlarmReceiver#", "");
                int iStart = spName.IndexOf("#", StringComparison.Ordinal);
                int iEnd = spName.LastIndexOf("#", StringComparison.Ordinal);
                // With fewer than two '#' left, the length or start is negative, so Substring
                // throws. The catch then keeps spName, which by that point has already lost its
                // receiver prefix.
                friendlyName = spName.Substring(iStart + 1, (iEnd - iStart) - 1);
                friendlyName += "#";

                friendlyName = "SpFolderAlarmReceiver#"
                    + groupFolderBaseName + " " + friendlyName + PDRes.GetString(resKey);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                friendlyName = spName;
            }

            if (friendlyName.Contains("SpFolderSender#"))
            {
                friendlyName = friendlyName.Replace("SpFolderSender#", PDRes.GetString("Espa.SpFolderAlarmSender") + "#");
            }
            if (friendlyName.Contains("SpFolderAlarmReceiver#"))
            {
                friendlyName = friendlyName.Replace("SpFolderAlarmReceiver#", PDRes.GetString("Espa.SpFolderAlarmReceiver") + "#");
            }

            return friendlyName;
        }

        /// <summary>
        /// Cuts the name the same way as TranslateDynSpGroupName, but inserts the channel's group
        /// number and a '#' after the group folder text, so channel points sit one level below
        /// their group. For SpFolderAlarmReceiver#A#B#C in group 2, the result is the group folder
        /// text, a space, 2#B#, and the suffix text.
        /// </summary>
        private static string TranslateDynSpChannelName(string groupFolderBaseName, string spName, string resKey, EspaSlaveComponent component)
        {
            string friendlyName = spName;
            EspaAlarmReceiverChannel ch = GetReceiverChannelFromSpName(spName, component);
            // When no receiver channel matches the name, the name is left as it is, apart from the
            // localized folder prefixes below.
            if (ch != null)
            {
                try
                {
                    //format as <Folder>#ID...#Group#X#ACTIVE
                    spName = spName.Replace("SpFolderAlarmReceiver#", "");
                    int iStart = spName.IndexOf("#", StringComparison.Ordinal);
                    int iEnd = spName.LastIndexOf("#", StringComparison.Ordinal);
                    friendlyName = spName.Substring(iStart + 1, (iEnd - iStart) - 1);
                    friendlyName += "#";

                    string resValue = PDRes.GetString(resKey);


                    friendlyName = "SpFolderAlarmReceiver#"
                        + groupFolderBaseName + " " + ch.Group.ToString() + "#" + friendlyName + PDRes.GetString(resKey);

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    friendlyName = spName;
                }
            }

            if (friendlyName.Contains("SpFolderSender#"))
            {
                friendlyName = friendlyName.Replace("SpFolderSender#", PDRes.GetString("Espa.SpFolderAlarmSender") + "#");
            }
            if (friendlyName.Contains("SpFolderAlarmReceiver#"))
            {
                friendlyName = friendlyName.Replace("SpFolderAlarmReceiver#", PDRes.GetString("Espa.SpFolderAlarmReceiver") + "#");
            }

            return friendlyName;
        }

        /// <summary>
        /// Derives the channel name from the property name and returns the first receiver channel
        /// with exactly that name, or null if none has it.
        /// </summary>
        private static EspaAlarmReceiverChannel GetReceiverChannelFromSpName(string spName, EspaSlaveComponent component)
        {
            EspaAlarmReceiverChannel ret = null;
            string channelName = HelperFunctions.GetChannelNameFromSpName_AlarmReceiver(spName);

            foreach (var pair in component._Property_ChannelsReceiver)
            {
                if (channelName == pair.Value.Name)
                {
                    ret = pair.Value;
                    break;
                }
            }
            return ret;
        }

        #endregion

    }
}
