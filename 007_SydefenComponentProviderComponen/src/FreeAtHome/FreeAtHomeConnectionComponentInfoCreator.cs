/*
 * Builds a ConnectionComponentInfo that lists a FreeAtHome component's datapoints as a table, made
 * of column descriptions plus a DataTable with matching columns. Create defines eight columns and
 * indexes the component's channels by ID so each row can name its parent. It adds rows for
 * pushbutton channels marked as datapoints and for device-state channels, then adds a row for each
 * static shared property with placeholder cells. GetDisplayName reads the lazily created info
 * list, so that list is created only when a static property is reached.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.FreeAtHome;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.FreeAtHome
{
    public class FreeAtHomeConnectionComponentInfoCreator
    {
		/// <summary>
		/// Create(FreeAtHomeComponent component, Lazy&lt;SharedPropertyInfoList&gt; lst)
		/// </summary>
		public static ConnectionComponentInfo Create(FreeAtHomeComponent component, Lazy<SharedPropertyInfoList> lst)
		{
            ConnectionComponentInfo i = new ConnectionComponentInfo();

            //Configurate columns
            int iColIdx = 0;
            // Each ColumnInfo is added right before its DataColumn, and iColIdx numbers them in
            // DataTable column order. The object arrays passed to Rows.Add below must supply eight
            // values in exactly this order.
            i.ColumnList.Add(new ColumnInfo(iColIdx++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));

            DataColumn cSpNameCol = new DataColumn();
            cSpNameCol.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            cSpNameCol.ColumnName = "SpName";
            cSpNameCol.ReadOnly = true;
            cSpNameCol.DataType = typeof(String);
            i.DPs.Columns.Add(cSpNameCol);


            i.ColumnList.Add(new ColumnInfo(iColIdx++, int.MaxValue, DPTViewRes.DPTVIEW_FREEATHOME_CHANNELNAME, true, true, true, null));

            DataColumn cChannelName = new DataColumn();
            cChannelName.Caption = DPTViewRes.DPTVIEW_FREEATHOME_CHANNELNAME;
            cChannelName.ColumnName = "ChannelName";
            cChannelName.ReadOnly = true;
            cChannelName.DataType = typeof(String);
            i.DPs.Columns.Add(cChannelName);

            i.ColumnList.Add(new ColumnInfo(iColIdx++, int.MaxValue, DPTViewRes.DPTVIEW_FREEATHOME_FLOOR, true, true, true, null));
            
            DataColumn cFloor = new DataColumn();
            cFloor.Caption = DPTViewRes.DPTVIEW_FREEATHOME_FLOOR;
            cFloor.ColumnName = "Floor";
            cFloor.ReadOnly = true;
            cFloor.DataType = typeof(String);
            i.DPs.Columns.Add(cFloor);

            i.ColumnList.Add(new ColumnInfo(iColIdx++, int.MaxValue, DPTViewRes.DPTVIEW_FREEATHOME_ROOM, true, true, true, null));

            DataColumn cRoom = new DataColumn();
            cRoom.Caption = DPTViewRes.DPTVIEW_FREEATHOME_ROOM;
            cRoom.ColumnName = "Room";
            cRoom.ReadOnly = true;
            cRoom.DataType = typeof(String);
            i.DPs.Columns.Add(cRoom);

            i.ColumnList.Add(new ColumnInfo(iColIdx++, int.MaxValue, DPTViewRes.DPTVIEW_FREEATHOME_DEVICENAME, true, true, true, null));

            DataColumn cDevice = new DataColumn();
            cDevice.Caption = DPTViewRes.DPTVIEW_FREEATHOME_DEVICENAME;
            cDevice.ColumnName = "Device";
            cDevice.ReadOnly = true;
            cDevice.DataType = typeof(String);
            i.DPs.Columns.Add(cDevice);

            i.ColumnList.Add(new ColumnInfo(iColIdx++, int.MaxValue, DPTViewRes.DPTVIEW_FREEATHOME_CHANNELTYPE, true, true, true, null));

            DataColumn cChannelType = new DataColumn();
            cChannelType.Caption = DPTViewRes.DPTVIEW_FREEATHOME_CHANNELTYPE;
            cChannelType.ColumnName = "ChannelType";
            cChannelType.ReadOnly = true;
            cChannelType.DataType = typeof(String);
            i.DPs.Columns.Add(cChannelType);

            i.ColumnList.Add(new ColumnInfo(iColIdx++, int.MaxValue, DPTViewRes.DPTVIEW_FREEATHOME_TYPESTRING, true, true, true, null));


            DataColumn cType = new DataColumn();
            cType.Caption = DPTViewRes.DPTVIEW_FREEATHOME_TYPESTRING;
            cType.ColumnName = "Type";
            cType.ReadOnly = true;
            cType.DataType = typeof(String);
            i.DPs.Columns.Add(cType);

            // The SPID column stores the SharedPropertyID object itself rather than text. It is
            // always the last value of a row.
            i.ColumnList.Add(new ColumnInfo(iColIdx++, int.MaxValue, "SPID", false, false, false, null));

            DataColumn cSPID = new DataColumn();
            cSPID.Caption = "SPID";
            cSPID.ColumnName = "SPID";
            cSPID.ReadOnly = true;
            cSPID.DataType = typeof(SharedPropertyID);
            i.DPs.Columns.Add(cSPID);


            // Dictionary.Add throws ArgumentException if two channels share an ID, which aborts
            // Create. The lookup lets AddExtraSPChannel resolve a channel's ParentId in constant
            // time.
            Dictionary<int, FreeAtHomeChannel> ChannelsById = new Dictionary<int, FreeAtHomeChannel>();
            foreach (FreeAtHomeChannel fc in component._Property_Channels.Values)
            {
                ChannelsById.Add(fc.ID,fc);
            }

            //Collect rows
            foreach (FreeAtHomeChannel fc in component._Property_Channels.Values)
            {
                // Pushbutton and virtual pushbutton channels produce a row only when
                // UseAsDatapoint is set. Their shared property is looked up by the channel's
                // HierarchicalName as given.
                if (((fc.ChannelType == ChannelType.VirtualPushbutton) || (fc.ChannelType == ChannelType.Pushbutton)) &&
                    (fc.UseAsDatapoint))
                {
                    AddExtraSPChannel(fc.HierarchicalName, component, i, fc,ChannelsById);
                }
                if (fc.ChannelType == ChannelType.DeviceState)
                {
                    // Device-state channels always attempt a row, using the hierarchical name plus
                    // a fixed suffix. For example, "A" becomes "A#SpNameSuffixOnline", and that
                    // suffixed name also fills the name column.
                    AddExtraSPChannel(fc.HierarchicalName+"#SpNameSuffixOnline", component, i, fc, ChannelsById);
                }
            }


            // Static shared properties get a row whose six descriptive cells are "n.a.". The name
            // comes from the info list instead of the component.
            IEnumerator enm = component.GetSharedProperties();

            while (enm.MoveNext())
            {

                SharedProperty sp = (SharedProperty)enm.Current;

                if (sp.IsStatic)
                {
                    String sCaption = GetDisplayName(sp.SPID, lst);

                    i.DPs.Rows.Add(new object[] { sCaption, "n.a.", "n.a.", "n.a.", "n.a.", "n.a.", "n.a.", sp.SPID });
                }

            }

			return i;
        }

        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // This is the fallback caption returned when no info entry carries the given SPID.
            string sCaption = "<Not found>";

            // The first access to lst.Value creates the list, and later calls reuse the same
            // instance.
            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);

            if (spi != null)
            {
                sCaption = spi.DisplayName;
            }
            return sCaption;
        }

        private static void AddExtraSPChannel(String sSPName, FreeAtHomeComponent component, ConnectionComponentInfo cci, FreeAtHomeChannel chan, Dictionary<int, FreeAtHomeChannel> ChannelsById)
        {
            // If the component has no shared property with this internal name, the channel adds no
            // row.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

            if (sp != null)
            {
                string sParentDisplayName = "n.a.";
                // The parent is shown as its display name followed by its FreeAtHomeId in
                // parentheses, e.g. "Dimmer (X1)". The value stays "n.a." when ParentId matches
                // none of the component's channels.
                if (ChannelsById.ContainsKey(chan.ParentId) == true)
                {
                    sParentDisplayName = ChannelsById[chan.ParentId].DisplayName + " (" + ChannelsById[chan.ParentId].FreeAtHomeId + ")";
                }

                // FloorId and RoomId fill the Floor and Room columns. The name column gets the
                // lookup name sSPName, not a display name.
                cci.DPs.Rows.Add(new object[] { sSPName, chan.Name, chan.FloorId, chan.RoomId, sParentDisplayName, chan.ChannelType, chan.TypeString, sp.SPID });

            }
        }

        private static string TranslateDynSpName(string spName, string resKey)
        {
            string s;
            try
            {
                // This keeps everything up to and including the last '#' and replaces the rest
                // with the resource text. For example, "a#b#c" becomes "a#b#" followed by the
                // text. With no '#', the index is -1, so Substring throws, the error is traced,
                // and spName is returned unchanged.
                int i = spName.LastIndexOf("#", StringComparison.Ordinal);
                s = spName.Substring(0, i) + "#";
                s += PDRes.GetString(resKey);
            }
            catch (Exception x)
            {
                SimpleTrace.Error(x.ToString());
                s = spName;
            }

            return s;
        }


    }
}
