/*
 * Builds the tabular description of an IEC 60870 server component's connections. It produces a
 * DataTable of five read-only columns with matching column metadata, and one row for each shared
 * property that either belongs to a channel or is static. For each channel, its type id picks a
 * set of name suffixes, and each suffix is turned into an internal shared-property name. A row is
 * added only when the component actually has a property by that name. Static shared properties
 * follow after all channel rows, labelled by their display name from the lazily loaded list.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.IEC60870Server;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Resources;
using System;
using System.Data;

namespace Sydefen.ComponentProvider.Components.IEC60870Server
{
	public class IEC60870ServerConnectionComponentInfoCreator
	{
		/// <summary>
		/// Column order here is load-bearing because both Rows.Add calls fill rows positionally as
		/// name, channel name, address, type and SPID, so inserting or reordering a column must be
		/// mirrored in both calls.
		/// </summary>
		public static ConnectionComponentInfo Create(IEC60870ServerComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			ConnectionComponentInfo cci = new ConnectionComponentInfo();

			// Postfix increments give the five ColumnInfo entries ids 0 to 4, in the same order as
			// the DataTable columns they describe.
			int id = 0;

			cci.ColumnList.Add(new ColumnInfo(id++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));
			var value = new DataColumn();
			value.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
			value.ColumnName = "Name";
			value.ReadOnly = true;
			value.DataType = typeof(string);
			cci.DPs.Columns.Add(value);

			cci.ColumnList.Add(new ColumnInfo(id++, int.MaxValue, DPTViewRes.DPTVIEW_IEC60870_CHANNELNAME, true, true, true));
			var linkedFromCol = new DataColumn();
			linkedFromCol.Caption = DPTViewRes.DPTVIEW_IEC60870_CHANNELNAME;
			linkedFromCol.ColumnName = "ChannelName";
			linkedFromCol.ReadOnly = true;
			linkedFromCol.DataType = typeof(string);
			cci.DPs.Columns.Add(linkedFromCol);

			cci.ColumnList.Add(new ColumnInfo(id++, int.MaxValue, DPTViewRes.DPTVIEW_IEC60870_OBJECTADDRESS, true, true, true));
			var linkedToCol = new DataColumn();
			linkedToCol.Caption = DPTViewRes.DPTVIEW_IEC60870_OBJECTADDRESS;
			linkedToCol.ColumnName = "Adress";
			linkedToCol.ReadOnly = true;
			linkedToCol.DataType = typeof(uint);
			cci.DPs.Columns.Add(linkedToCol);


			cci.ColumnList.Add(new ColumnInfo(id++, int.MaxValue, DPTViewRes.DPTVIEW_IEC60870_TYPEID, true, true, true));
			var dpIdCol = new DataColumn();
			dpIdCol.Caption = DPTViewRes.DPTVIEW_IEC60870_TYPEID;
			dpIdCol.ColumnName = "Type";
			dpIdCol.ReadOnly = true;
			dpIdCol.DataType = typeof(string);
			cci.DPs.Columns.Add(dpIdCol);

			// The SPID column carries the shared property identifier for each row and is
			// registered with all three flags false, unlike the other columns.
			cci.ColumnList.Add(new ColumnInfo(id++, int.MaxValue, "SPID", false, false, false));
			var colSPId = new DataColumn();
			colSPId.Caption = "SPID";
			colSPId.ColumnName = "SPID";
			colSPId.ReadOnly = true;
			colSPId.DataType = typeof(Sydefen.Definitions.IDs.SharedPropertyID);
			cci.DPs.Columns.Add(colSPId);

			// Each channel can yield zero or many rows, since a suffix whose derived name has no
			// matching shared property adds nothing. For example, a receive-only M_DP_NA_1 channel
			// with SupportsQuality false derives seven value names plus five quality names, so it
			// adds at most twelve rows.
			foreach (Channel chan in component._Property_Channels.Values)
			{
				if (chan.TypeId == TypeID.C_RC_NA_1 || chan.TypeId == TypeID.C_RC_TA_1) // Type 47  & 60
				{
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixStepLower", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixStepHigher", -1), component, cci, chan);
				}
				else if (chan.TypeId == TypeID.M_DP_NA_1 || chan.TypeId == TypeID.M_DP_TA_1 || chan.TypeId == TypeID.M_DP_TB_1) // Type 3, 4 & 31
				{
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "Value", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_Bit1", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_Bit2", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_State1", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_State2", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_State3", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_State4", -1), component, cci, chan);
				}
				else if (chan.TypeId == TypeID.C_DC_NA_1 || chan.TypeId == TypeID.C_DC_TA_1) // Type 46 & 59
				{
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "Value", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_Bit1", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_Bit2", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_State1", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_State2", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_State3", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixDoublePoint_State4", -1), component, cci, chan);

				}
				else if (chan.TypeId == TypeID.M_IT_NA_1 || chan.TypeId == TypeID.M_IT_TA_1 || chan.TypeId == TypeID.M_IT_TB_1) // Type  15, 16 & 37
				{
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "Value", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixIntegratedTotal_CounterReset", -1), component, cci, chan);
				}
				else if (chan.TypeId == TypeID.M_BO_NA_1 || chan.TypeId == TypeID.M_BO_TA_1 || chan.TypeId == TypeID.M_BO_TB_1) // Type 7, 8 & 33
				{
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "Value", -1), component, cci, chan);
					// Index -1 above derives the name for the whole value, while indices 0 to 31
					// derive one name per bit, so a bitstring channel can add up to 33 rows here.
					for (int i = 0; i < 32 * 1; i += 1)
					{
						AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "Value", i), component, cci, chan);
					}
				}
				else if (chan.TypeId == TypeID.C_BO_NA_1 || chan.TypeId == TypeID.C_BO_TA_1) // Type 51 & 64
				{
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "Value", -1), component, cci, chan);
					for (int i = 0; i < 32; i++)
					{
						AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "Value", i), component, cci, chan);
					}
				}
				else if (chan.TypeId == TypeID.P_ME_NA_1 || chan.TypeId == TypeID.P_ME_NB_1 || chan.TypeId == TypeID.P_ME_NC_1) // Type 110, 111 & 112
				{
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "Value", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixParameter_Active", -1), component, cci, chan);
				}
				else
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "", -1), component, cci, chan);


				// Timestamp and termination names are derived only when the channel has a sending
				// type, and termination is skipped when AutoTermination is set.
				if (chan.GetTypeSending() != null)
				{
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixTimestamp", -1), component, cci, chan);
					if (!chan.AutoTermination)
					{
						AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixTermination", -1), component, cci, chan);
					}
				}

				// The five quality names are derived only for channels that have a receiving type
				// and whose SupportsQuality returns false.
				if (chan.GetTypeReceiving() != null && chan.SupportsQuality() == false)
				{
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixQuality_Overflow", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixQuality_Blocked", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixQuality_Substituded", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixQuality_NonTopical", -1), component, cci, chan);
					AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan, "SpNameSuffixQuality_Invalid", -1), component, cci, chan);
				}


			}
			// Static shared properties are appended after every channel row, while non-static ones
			// reach the table only through the channel lookups above.
			var enumSPifo = component.GetSharedProperties();
			while (enumSPifo.MoveNext())
			{
				// The explicit cast throws InvalidCastException if the enumerator yields anything
				// other than a SharedProperty.
				SharedProperty propInfo = (SharedProperty)enumSPifo.Current;
				if (propInfo.IsStatic)
				{
					string spnameDisplayName = GetDisplayName(propInfo.SPID, lst);
					// Static rows have no channel, so they use an empty channel name, address 0
					// and an empty type.
					cci.DPs.Rows.Add(spnameDisplayName, "", 0, "", propInfo.SPID);
				}
			}
			return cci;
		}



		/// <summary>
		/// Returns the display label for an SPID, or "&lt;Not found&gt;" when the list holds no
		/// entry with that SPID.
		/// </summary>
		private static string GetDisplayName(Sydefen.Definitions.IDs.SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
		{
			string sDisplayName = "<Not found>";
			// Reading lst.Value builds the list on first use only, so a component with no static
			// properties never loads it.
			Sydefen.Definitions.Info.SharedPropertyInfo spInfo = lst.Value.Find(x => x.SPID == spid);
			if (spInfo != null)
			{
				sDisplayName = spInfo.DisplayName;
			}
			return sDisplayName;
		}

		/// <summary>
		/// Adds one row linking the named shared property to the channel's name, IOA and type id.
		/// Names the component does not resolve are skipped silently, so a channel lacking some
		/// suffix property is not an error.
		/// </summary>
		private static void AddExtraSPChannel(string sSPName, IEC60870ServerComponent component, ConnectionComponentInfo cci, Channel chan)
		{
			var spInfo = component.GetSharedPropertyByInternalName(sSPName);
			if (spInfo != null)
			{
				cci.DPs.Rows.Add(sSPName, chan.Name, chan.IOA, chan.TypeId, spInfo.SPID);
			}
		}
	}
}
