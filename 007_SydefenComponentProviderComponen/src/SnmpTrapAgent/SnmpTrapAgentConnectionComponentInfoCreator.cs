/*
 * Builds the datapoint-list table for the trap agent with four columns: Name, ObjectId, TrapNumber
 * and SPID. It adds one row per channel that has a shared property, then one row per static shared
 * property of the component. Column metadata in ColumnList and the DataTable columns are added in
 * the same order, and every row array follows that order. Display names for the static rows come
 * from the lazily supplied info list, which is evaluated only when a static property is reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Resources;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Extensions;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Snmp;

namespace Sydefen.ComponentProvider.Components.SnmpTrapAgent
{
	/// <summary>
	///		Provides component info for the datapoint list. <br></br>
	///		It lists the dynamic channel datapoints and the static datapoints of the component.
	/// </summary>
	public  class SnmpTrapAgentConnectionComponentInfoCreator
	{
		//-------------------------------------------------------------------------------------------------------------
		#region Public methods

		/// <summary>
		/// this method creates the component info and fills it
		/// </summary>
		/// <returns>the data structure with all collected infos</returns>
		public static ConnectionComponentInfo Create(SnmpTrapAgentComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			ConnectionComponentInfo cci = new ConnectionComponentInfo();

			// columnCounter numbers the ColumnInfo entries 0 to 3, in the same order as the table
			// columns.
			int columnCounter = 0;

			cci.ColumnList.Add(new ColumnInfo(columnCounter++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
			DataColumn Column_InternalName = new DataColumn();
			Column_InternalName.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
			Column_InternalName.ColumnName = "Name";
			Column_InternalName.ReadOnly = true;
			Column_InternalName.DataType = typeof(string);
			cci.DPs.Columns.Add(Column_InternalName);

			cci.ColumnList.Add(new ColumnInfo(columnCounter++, int.MaxValue, DPTViewRes.DPTVIEW_SNMP_TRAP_OBJECTID, false, true, true, null));
			DataColumn Column_ObjectId = new DataColumn();
			Column_ObjectId.Caption = DPTViewRes.DPTVIEW_SNMP_MIB_AGENT_OBJECTID;
			Column_ObjectId.ColumnName = "ObjectId";
			Column_ObjectId.ReadOnly = true;
			Column_ObjectId.DataType = typeof(string);
			cci.DPs.Columns.Add(Column_ObjectId);

			cci.ColumnList.Add(new ColumnInfo(columnCounter++, int.MaxValue, DPTViewRes.DPTVIEW_SNMP_TRAP_NUMBER, false, true, true, null));
			DataColumn Column_V1TrapNumber = new DataColumn();
			Column_V1TrapNumber.Caption = DPTViewRes.DPTVIEW_SNMP_TRAP_NUMBER;
			Column_V1TrapNumber.ColumnName = "TrapNumber";
			Column_V1TrapNumber.ReadOnly = true;
			Column_V1TrapNumber.DataType = typeof(int);
			cci.DPs.Columns.Add(Column_V1TrapNumber);

			// The SPID entry is created with all three flags false, unlike the text columns; its
			// table column holds the SharedPropertyID that links each row back to a shared
			// property.
			cci.ColumnList.Add(new ColumnInfo(columnCounter++, int.MaxValue, "SPID", false, false, false, null));
			DataColumn Column_SPID = new DataColumn();
			Column_SPID.Caption = "SPID";
			Column_SPID.ColumnName = "SPID";
			Column_SPID.ReadOnly = true;
			Column_SPID.DataType = typeof(SharedPropertyID);
			cci.DPs.Columns.Add(Column_SPID);

			// dynamic channel values
			foreach (SnmpTrapAgentChannel chan in component._Property_Channels.Values)	
			{
				// The channel name serves as the internal shared property name, matching how
				// InitDynamicProperties names the channel properties.
				AddExtraSPChannel(chan.Name, component, cci, chan);
			}

			// static values
			IEnumerator enumerator = component.GetSharedProperties();
			while (enumerator.MoveNext())
			{
				SharedProperty sp = (SharedProperty)enumerator.Current;

				// Dynamic channel properties are skipped here because the loop above has already
				// added them.
				if (!sp.IsStatic)
					continue;

				string sDisplayName = GetDisplayName(sp.SPID, lst);

				// Static rows have no object id and use -1 as the trap number.
				cci.DPs.Rows.Add(new object[] { 
							sDisplayName,	//"Name" 
							"",				//"ObjectId"
							-1,				//"TrapNumber"
							sp.SPID			//"SPID"
				});
			}
			return cci;
		}
		#endregion

		//-------------------------------------------------------------------------------------------------------------
		#region Private methods
		private static String GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
		{
			String sDisplayName = "<Not found>";
			// Reading lst.Value evaluates the Lazy list on first use; the first info with an equal
			// SPID supplies the name, otherwise "<Not found>" is shown.
			SharedPropertyInfo info = lst.Value.Find(x =>
			{
				return (x.SPID == spid);
			});
			if (info != null)
			{
				sDisplayName = info.DisplayName;
			}
			return sDisplayName;
		}
		/// <summary>
		/// This method adds values of a channel to the datapoint table. Please 
		/// make sure sSPName is non-nullable. 
		/// </summary>
		/// <param name="sSPName">the non-nullable name</param>
		private static void AddExtraSPChannel(String sSPName, SnmpTrapAgentComponent component, ConnectionComponentInfo cci, SnmpTrapAgentChannel chan)
		{
			//--- Get SPID
			SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

			//--- Add to table
			if (sp != null)
			{
				// A channel whose shared property does not exist adds no row and is left out of
				// the list.
				cci.DPs.Rows.Add(new object[] { 
							sSPName,		//"Name" 
							chan.ObjectId,	//"ObjectId"
							chan.V1TrapNumber,	//"TrapNumber"
							sp.SPID			//"SPID"
				});
			}
		}
		#endregion
	}
}
