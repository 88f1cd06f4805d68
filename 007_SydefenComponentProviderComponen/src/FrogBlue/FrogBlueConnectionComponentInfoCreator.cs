/*
 * Builds the table behind a FrogBlue connection view: seven fixed columns, then one row for each
 * data point the component actually owns. Create defines each column twice, once as a ColumnInfo
 * in ColumnList and once as a DataColumn in DPs. It then walks message channels and devices,
 * derives each expected internal point name with HelperFunctions.GetSpName, and lets
 * AddExtraSPChannel add a row only where the component holds a point by that name. Static points
 * follow, labelled through GetDisplayName from the shared info list, while TranslateDynSpName
 * turns internal dynamic names into display names.
 */
namespace Sydefen.ComponentProvider.Components.FrogBlue
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Common;
    using Sydefen.Definitions.FrogBlue;
    using Sydefen.Definitions.IDs;
    using Sydefen.Definitions.Info;
    using Sydefen.Resources;

    
    public class FrogBlueConnectionComponentInfoCreator
    {
        /// <summary>
        /// The lazy list is read only when the component has at least one static shared property,
        /// so it is not loaded otherwise. Rows are added as positional arrays, so the column order
        /// set up here (Name, FBName, Type, Address, Room, SPType, SPID) must match every row array
        /// built below, or values land in the wrong cells.
        /// </summary>
        public static ConnectionComponentInfo Create(FrogBlueComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            var cci = new ConnectionComponentInfo();
            // colID numbers the ColumnInfo entries 0 to 6 in the same order as the DataColumns are
            // added, which keeps the two descriptions aligned.
            var colID = 0;

            cci.ColumnList.Add(new ColumnInfo(colID++, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME,
                false, true, true));
            var dc = new System.Data.DataColumn();
            dc.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dc.ColumnName = "Name";
            dc.ReadOnly = true;
            dc.DataType = typeof (String);
            cci.DPs.Columns.Add(dc);

            cci.ColumnList.Add(new ColumnInfo(colID++, Int32.MaxValue, DPTViewRes.DPTVIEW_FROGBLUE_NAME,
                true, true, true));
            var dc1 = new System.Data.DataColumn();
            dc1.Caption = DPTViewRes.DPTVIEW_FROGBLUE_NAME;
            dc1.ColumnName = "FBName";
            dc1.ReadOnly = true;
            dc1.DataType = typeof(String);
            cci.DPs.Columns.Add(dc1);

            cci.ColumnList.Add(new ColumnInfo(colID++, Int32.MaxValue, DPTViewRes.DPTVIEW_FROGBLUE_TYPE,
                true, true, true));
            var dc2 = new System.Data.DataColumn();
            dc2.Caption = DPTViewRes.DPTVIEW_FROGBLUE_TYPE;
            dc2.ColumnName = "Type";
            dc2.ReadOnly = true;
            dc2.DataType = typeof(String);
            cci.DPs.Columns.Add(dc2);

            cci.ColumnList.Add(new ColumnInfo(colID++, Int32.MaxValue, DPTViewRes.DPTVIEW_FROGBLUE_ADDRESS,
                false, true, true));
            var dc3 = new System.Data.DataColumn();
            dc3.Caption = DPTViewRes.DPTVIEW_FROGBLUE_ADDRESS;
            dc3.ColumnName = "Address";
            dc3.ReadOnly = true;
            dc3.DataType = typeof(String);
            cci.DPs.Columns.Add(dc3);

            cci.ColumnList.Add(new ColumnInfo(colID++, Int32.MaxValue, DPTViewRes.DPTVIEW_FROGBLUE_ROOM,
                true, true, true));
            var dc4 = new System.Data.DataColumn();
            dc4.Caption = DPTViewRes.DPTVIEW_FROGBLUE_ROOM;
            dc4.ColumnName = "Room";
            dc4.ReadOnly = true;
            dc4.DataType = typeof(String);
            cci.DPs.Columns.Add(dc4);

            
            cci.ColumnList.Add(new ColumnInfo(colID++, Int32.MaxValue, DPTViewRes.DPTVIEW_FROGBLUE_SPTYPE, true, true, true));

            var dc5 = new System.Data.DataColumn();
            dc5.Caption = DPTViewRes.DPTVIEW_FROGBLUE_SPTYPE;
            dc5.ColumnName = "SPType";
            dc5.ReadOnly = true;
            dc5.DataType = typeof(String);
            cci.DPs.Columns.Add(dc5);

            cci.ColumnList.Add(new ColumnInfo(colID++, Int32.MaxValue, "SPID", 
                false, false, false));
            var dc6 = new System.Data.DataColumn();
            dc6.Caption = "SPID";
            dc6.ColumnName = "SPID";
            dc6.ReadOnly = true;
            // This column holds the SharedPropertyID object itself rather than text, so a row can
            // be mapped back to its point.
            dc6.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(dc6);


            // A message channel yields a trigger point, then Pos and Slats for shutters or OnOff
            // and Value otherwise. These are the names the candidate list trimmer creates, so a
            // row appears for each of those points that exists.
            foreach (var channel in component._Property_Messages.Values)
            {
                AddExtraSPChannel(HelperFunctions.GetSpName(channel, "SpSuffixTrigger"), component, cci, channel, "FrogBlue.SpSuffixTrigger");
                if (channel.IsShutter)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpName(channel, "SpSuffixShutterPos"), component, cci, channel, "FrogBlue.SpSuffixShutterPos");
                    AddExtraSPChannel(HelperFunctions.GetSpName(channel, "SpSuffixShutterSlats"), component, cci, channel, "FrogBlue.SpSuffixShutterSlats");
                }
                else
                {
                    AddExtraSPChannel(HelperFunctions.GetSpName(channel, "SpSuffixOnOff"), component, cci, channel, "FrogBlue.SpSuffixOnOff");
                    AddExtraSPChannel(HelperFunctions.GetSpName(channel, "SpSuffixValue"), component, cci, channel, "FrogBlue.SpSuffixValue");
                }
            }
            // Devices differ from messages: they get no trigger point, every listed device gets
            // OnOff, and devices whose Type is "frogLink" get no rows at all.
            foreach (var device in component._Property_Devices.Values)
            {
                if (device.Type != "frogLink")
                {
                    AddExtraSPChannel(HelperFunctions.GetSpName(device, "SpSuffixOnOff"), component, cci, device, "FrogBlue.SpSuffixOnOff");
                    if (device.IsShutter)
                    {
                        AddExtraSPChannel(HelperFunctions.GetSpName(device, "SpSuffixShutterPos"), component, cci, device, "FrogBlue.SpSuffixShutterPos");
                        AddExtraSPChannel(HelperFunctions.GetSpName(device, "SpSuffixShutterSlats"), component, cci, device, "FrogBlue.SpSuffixShutterSlats");
                    }
                    else
                    {
                        AddExtraSPChannel(HelperFunctions.GetSpName(device, "SpSuffixValue"), component, cci, device, "FrogBlue.SpSuffixValue");
                    }
                }

            }


            // Only static points are listed here, since the dynamic ones were added above; their
            // five descriptive cells are empty strings.
            IEnumerator e = component.GetSharedProperties();
            while (e.MoveNext())
            {
                var spBase = (SharedProperty)e.Current;
                if (spBase.IsStatic)
                {
                    var s = GetDisplayName(spBase.SPID, lst);
                    cci.DPs.Rows.Add(new object[] {s, "", "", "", "", "", spBase.SPID});
                }
            }
            return cci;
        }

        static String GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // This text is returned unchanged when no entry has the SPID; Find returns the first
            // entry if several share it.
            String name = "<Not found>";
            var spi = lst.Value.Find(
                delegate(SharedPropertyInfo x)
                {
                    return x.SPID == spid;
                });
            if (spi != null)
                    name = spi.DisplayName;


            return name;
        }

        /// <summary>
        /// Message overload: messages carry no network address, so the Address cell is null. A
        /// point missing from the component produces neither a row nor a log entry.
        /// </summary>
        static void AddExtraSPChannel(string sSPName, FrogBlueComponent component, ConnectionComponentInfo cci, Sydefen.Definitions.FrogBlue.FrogBlueMessage chan, string spSuffix)
        {
            var sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, spSuffix), chan.Name, chan.Type, null, chan.Room, PDRes.GetString(spSuffix), sp.SPID });
            }
        }

        /// <summary>
        /// Device overload: same as the message version but fills the Address cell from
        /// NetworkAddress.
        /// </summary>
        static void AddExtraSPChannel(string sSPName, FrogBlueComponent component, ConnectionComponentInfo cci, Sydefen.Definitions.FrogBlue.FrogBlueDevice chan, string spSuffix)
        {
            var sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, spSuffix), chan.Name, chan.Type, chan.NetworkAddress, chan.Room, PDRes.GetString(spSuffix), sp.SPID });
            }
        }

        /// <summary>
        /// Keeps everything up to the last '#' and replaces the rest with the localized text for
        /// resKey, so "Lamp#OnOff" becomes "Lamp#" followed by PDRes.GetString(resKey). A name
        /// without '#' makes LastIndexOf return -1 and Substring throw; the error is traced and the
        /// internal name is returned as it is.
        /// </summary>
        static String TranslateDynSpName(String spName, String resKey)
        {
            String result = "";
            try
            {
                var pos = spName.LastIndexOf("#", StringComparison.Ordinal);
                result = spName.Substring(0, pos);
                result += "#" + PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                result = spName;
            }
            return result;
        }
    }
}
