/*
 * Builds the table that lists an IRTrans component's datapoints in a connection view. It has five
 * read-only columns, Name, Address, Remote, Command and SPID, and each is registered both as a
 * ColumnInfo and as a DataColumn. Rows come first from channels that own a point, then from each
 * static point of the component, whose display name is looked up in the supplied list.
 */
using System;
using System.Collections;
using System.Data;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IRTrans;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.IRTrans
{
	public class IRTransConnectionComponentInfoCreator
	{
		public static ConnectionComponentInfo Create(IRTransComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			ConnectionComponentInfo connectionComponentInfo = new ConnectionComponentInfo();
			// The first ColumnInfo argument matches the DataColumn's position, and the Rows.Add
			// calls below pass their values in this same column order.
			connectionComponentInfo.ColumnList.Add(new ColumnInfo(0, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, display: false));
			DataColumn dataColumn = new DataColumn();
			dataColumn.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
			dataColumn.ColumnName = "Name";
			dataColumn.ReadOnly = true;
			dataColumn.DataType = typeof(string);
			connectionComponentInfo.DPs.Columns.Add(dataColumn);
			connectionComponentInfo.ColumnList.Add(new ColumnInfo(1, int.MaxValue, DPTViewRes.DPTVIEW_IRTRANS_ADDRESS, display: true));
			DataColumn dataColumn2 = new DataColumn();
			dataColumn2.Caption = DPTViewRes.DPTVIEW_IRTRANS_ADDRESS;
			dataColumn2.ColumnName = "Address";
			dataColumn2.ReadOnly = true;
			dataColumn2.DataType = typeof(int);
			connectionComponentInfo.DPs.Columns.Add(dataColumn2);
			connectionComponentInfo.ColumnList.Add(new ColumnInfo(2, int.MaxValue, DPTViewRes.DPTVIEW_IRTRANS_REMOTE, display: true));
			DataColumn dataColumn3 = new DataColumn();
			dataColumn3.Caption = DPTViewRes.DPTVIEW_IRTRANS_REMOTE;
			dataColumn3.ColumnName = "Remote";
			dataColumn3.ReadOnly = true;
			dataColumn3.DataType = typeof(string);
			connectionComponentInfo.DPs.Columns.Add(dataColumn3);
			connectionComponentInfo.ColumnList.Add(new ColumnInfo(3, int.MaxValue, DPTViewRes.DPTVIEW_IRTRANS_COMMAND, display: false));
			DataColumn dataColumn4 = new DataColumn();
			dataColumn4.Caption = DPTViewRes.DPTVIEW_IRTRANS_COMMAND;
			dataColumn4.ColumnName = "Command";
			dataColumn4.ReadOnly = true;
			dataColumn4.DataType = typeof(string);
			connectionComponentInfo.DPs.Columns.Add(dataColumn4);
			// The SPID is carried in every row but registered with visible set to false.
			connectionComponentInfo.ColumnList.Add(new ColumnInfo(4, int.MaxValue, "SPID", display: false, visible: false));
			DataColumn dataColumn5 = new DataColumn();
			dataColumn5.Caption = "SPID";
			dataColumn5.ColumnName = "SPID";
			dataColumn5.ReadOnly = true;
			dataColumn5.DataType = typeof(SharedPropertyID);
			connectionComponentInfo.DPs.Columns.Add(dataColumn5);
			// A channel with no point under its own name adds no row, as AddExtraSPChannel shows.
			foreach (IRTransChannel value in component._Property_Channels.Values)
			{
				AddExtraSPChannel(value.Name, component, connectionComponentInfo, value);
			}
			IEnumerator enumerator = component.GetSharedProperties();
			while (enumerator.MoveNext())
			{
				SharedProperty sharedProperty = (SharedProperty)enumerator.Current;
				// Only points flagged IsStatic are added here, with address 0 and an empty remote
				// and command.
				if (sharedProperty.IsStatic)
				{
					string displayName = GetDisplayName(sharedProperty.SPID, lst);
					connectionComponentInfo.DPs.Rows.Add(displayName, 0, "", "", sharedProperty.SPID);
				}
			}
			return connectionComponentInfo;
		}

		private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
		{
			string result = "<Not found>";
			// Reading lst.Value builds the lazy list on the first call, so it is built only when a
			// static point exists. An SPID with no match yields "<Not found>".
			SharedPropertyInfo sharedPropertyInfo = lst.Value.Find((SharedPropertyInfo x) => x.SPID == spid);
			if (sharedPropertyInfo != null)
			{
				result = sharedPropertyInfo.DisplayName;
			}
			return result;
		}

		private static void AddExtraSPChannel(string sSPName, IRTransComponent component, ConnectionComponentInfo cci, IRTransChannel chan)
		{
			// The point is looked up by the channel's name, so a renamed channel shows up only
			// once its point carries the new name.
			SharedProperty sharedPropertyByInternalName = component.GetSharedPropertyByInternalName(sSPName);
			if (sharedPropertyByInternalName != null)
			{
				cci.DPs.Rows.Add(sSPName, chan.Address, chan.Remote, chan.Command, sharedPropertyByInternalName.SPID);
			}
		}
	}
}
