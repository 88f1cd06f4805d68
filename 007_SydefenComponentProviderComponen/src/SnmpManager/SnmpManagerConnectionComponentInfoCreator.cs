/*
 * Builds the table of connectable data points for an SNMP manager component. It defines three
 * columns (name, object id, shared property id) and adds one row per selected scalar channel, one
 * row per entry of each selected table channel, and one row per static shared property. Channel
 * rows are added only when a shared property with the matching internal name exists. The column
 * order defined here must match the three-value arrays passed to every Rows.Add call.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Snmp;
using Sydefen.Resources;
using System;

namespace Sydefen.ComponentProvider.Components.SnmpManager
{
	public class SnmpManagerConnectionComponentInfoCreator
	{
		/// <summary>
		/// The lazy list is only evaluated when a static shared property is found, because
		/// GetDisplayName is the only place that reads lst.Value.
		/// </summary>
		public static ConnectionComponentInfo Create(SnmpManagerComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			ConnectionComponentInfo retval = new ConnectionComponentInfo();

			int colNum = 0;
			// Each column is registered twice, once as a ColumnInfo for the view and once as a
			// DataTable column, and colNum keeps the two in step.
			retval.ColumnList.Add(new ColumnInfo(colNum++, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true)); // ColumnIndex = 0
			retval.DPs.Columns.Add(new System.Data.DataColumn() { Caption = DPTViewRes.DPTVIEW_NAME_NAME, ColumnName = "Name", ReadOnly = true, DataType = typeof(String) });

			retval.ColumnList.Add(new ColumnInfo(colNum++, Int32.MaxValue, DPTViewRes.DPTVIEW_SNMP_MIB_AGENT_OBJECTID, false, true, true)); // ColumnIndex = 1
            retval.DPs.Columns.Add(new System.Data.DataColumn() { Caption = DPTViewRes.DPTVIEW_SNMP_MIB_AGENT_OBJECTID, ColumnName = "ObjectId", ReadOnly = true, DataType = typeof(String) });

            retval.ColumnList.Add(new ColumnInfo(colNum++, Int32.MaxValue, "SPID", false, false, false)); // ColumnIndex = 2
            retval.DPs.Columns.Add(new System.Data.DataColumn() { Caption = "SPID", ColumnName = "SPID", ReadOnly = true, DataType = typeof(Sydefen.Definitions.IDs.SharedPropertyID) });

            foreach (SnmpMibNode channel in component._Property_Channels.Values)
            {
                // Channels whose type is Undefined, that are not Selected, or that are Row objects
                // never produce a row.
                if (channel.Type != SnmpValueTypes.Undefined && channel.Selected && channel.ObjectType != SnmpObjectType.Row)
                {
                    if (channel.ObjectType == SnmpObjectType.Table)
                    {
                        // One row per table entry, named "Fqn#index", so a table with Fqn
                        // "ifTable" and NoOfEntries 3 yields "ifTable#0", "ifTable#1" and
                        // "ifTable#2". A NoOfEntries of zero adds nothing.
                        for (int i = 0; i < channel.NoOfEntries; i++)
                        {
                            string indexSPName = string.Format("{0}#{1}", channel.Fqn, i);
                            AddExtraSPChannel(indexSPName, component, retval, channel);
                        }
                    }
                    else if (channel.ObjectType == SnmpObjectType.TableEntry
                                || channel.ObjectType == SnmpObjectType.TableIndex
                                || channel.ObjectType == SnmpObjectType.Column)
                    {
                        // Entries, indexes and columns are not offered as rows of their own.
                        continue;
                    }
                    else if (channel.ObjectType == SnmpObjectType.Scalar) // scalar
                    {
                        AddExtraSPChannel(channel.Fqn, component, retval, channel);                        
                    }
                }
            }

            System.Collections.IEnumerator enumerator = component.GetSharedProperties();
            while (enumerator.MoveNext() == true)
            {
                SharedProperty sp = (SharedProperty)enumerator.Current;

                // Static properties have no channel behind them, so their ObjectId cell is left as
                // an empty string.
                if (sp.IsStatic == true)
                {                     
                    string displayName = GetDisplayName(sp.SPID, lst);

                    retval.DPs.Rows.Add(new object[] { displayName , "", sp.SPID });
                }
            }

            return retval;
        }

        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string displayName = "<Not found>";

            // Uses the first entry whose SPID matches; when there is none, the "<Not found>"
            // placeholder is shown.
            SharedPropertyInfo info = lst.Value.Find((x) => { return x.SPID == spid; });
            if (info != null)
            {
                displayName = info.DisplayName;
            }

            return displayName;
        }

        private static void AddExtraSPChannel(string sSPName, SnmpManagerComponent component, ConnectionComponentInfo cci, SnmpMibNode chan)
        {            
            // The lookup by internal name is what decides whether a channel gets a row. Names with
            // no registered shared property are skipped silently.
            SharedProperty sharedProperty = component.GetSharedPropertyByInternalName(sSPName);

            if (sharedProperty != null)
            {
                cci.DPs.Rows.Add(new object[] { sSPName, chan.ObjectId, sharedProperty.SPID });
            }
        }
	}
}
