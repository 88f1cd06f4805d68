/*
 * Builds the table that lists an OPC DA XML client component's points, with a Name and a SPID
 * column. For each node, a row is added for each point that exists: value, status points, then bit
 * points, each labelled with the node name and a localized suffix. Static shared properties
 * follow, labelled from the lazily loaded info list.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.OpcDaXmlClient;
using Sydefen.Resources;
using System;
using System.Collections;
using System.Data;

namespace Sydefen.ComponentProvider.Components.OpcDaXmlClient
{
    public class OpcDaXmlConnectionComponentInfoCreator
	{
		/// <summary>
		/// lst is Lazy, so the info list is only built when a static shared property is found and
		/// its display name is looked up.
		/// </summary>
		public static ConnectionComponentInfo Create(OpcDaXmlClientComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			Definitions.Info.ConnectionComponentInfo result = new Definitions.Info.ConnectionComponentInfo();
			
			// ColumnList entries get numbers 0 (Name) and 1 (SPID), in the same order as the
			// DataColumns; each row passes its values in that order.
			int columnnumber = 0;

			result.ColumnList.Add(new Definitions.Info.ColumnInfo(columnnumber++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            // Name
            DataColumn mydatacolumn5 = new DataColumn();
			mydatacolumn5.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
			mydatacolumn5.ColumnName = "Name";
			mydatacolumn5.ReadOnly = true;
			mydatacolumn5.DataType = typeof(string);
			result.DPs.Columns.Add(mydatacolumn5);
            // SPID
			
			result.ColumnList.Add(new Definitions.Info.ColumnInfo(columnnumber++, int.MaxValue, "SPID", false, false, false, null));
            DataColumn mydatacolumn6 = new DataColumn();
			mydatacolumn6.Caption = "SPID";
			mydatacolumn6.ColumnName = "SPID";
			mydatacolumn6.ReadOnly = true;
			mydatacolumn6.DataType = typeof(SharedPropertyID);
			result.DPs.Columns.Add(mydatacolumn6);

			// For example, a bit-coded XSD_UNSIGNEDBYTE node "Valve" yields up to 7 + 8 = 15 rows,
			// the bit rows labelled with the value suffix plus <0> through <7>.
			foreach (OpcDaXmlClientNode node in component.PropertyNodes.Values)
			{
				AddExtraSPChannel(node.Name + ".Value", node.Name + " - " + PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_VALUE") , component, result, node);
                AddExtraSPChannel(node.Name + ".Bad", node.Name + " - " + PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_BAD") , component, result, node);
                AddExtraSPChannel(node.Name + ".Good", node.Name + " - " + PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_GOOD") , component, result, node);
                AddExtraSPChannel(node.Name + ".StatusInfo", node.Name + " - " + PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_STATUS_INFO") , component, result, node);
                AddExtraSPChannel(node.Name + ".StatusString", node.Name + " - " + PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_STATUS_STRING") , component, result, node);
                AddExtraSPChannel(node.Name + ".Timestamp", node.Name + " - " + PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_TIMESTAMP") , component, result, node);
                AddExtraSPChannel(node.Name + ".Uncertain", node.Name + " - " + PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_UNCERTAIN") , component, result, node);
                if (node.BitCoding)
                {
                    // This must match the mapping used when the points are created; otherwise bit
                    // rows are silently missing, because lookups of unknown names add nothing.
                    int iBits = 0;
                    switch (node.DataType)
                    {
                        case OpcDaXmlNodeDataTypes.XSD_UNSIGNEDBYTE:
                            iBits = 8;
                            break;
                        case OpcDaXmlNodeDataTypes.XSD_INT:
                            iBits = 16;
                            break;
                        case OpcDaXmlNodeDataTypes.XSD_LONG:
                            iBits = 32;
                            break;
                        default:
                            break;
                    }
                    for (int k = 0; k < iBits; ++k)
                    {
                        AddExtraSPChannel(node.Name + ".Value<" + k.ToString() + ">", node.Name + " - " + PDRes.GetString("OpcDaXmlClient.CHANNEL_SUFFIX_VALUE") + "<" + k.ToString() + ">", component, result, node);
                    }
                }    
            }
			IEnumerator enu = component.GetSharedProperties();
			while (enu.MoveNext())
			{
				Sydefen.Component.Definitions.Communication.SharedProperty actProp = (Sydefen.Component.Definitions.Communication.SharedProperty) enu.Current;
				// Only static properties are listed here, and their label comes from lst, not from
				// a node name.
				if (actProp.IsStatic == true)
				{
					string dispname = GetDisplayName(actProp.SPID, lst);

					result.DPs.Rows.Add(new object[] {dispname, actProp.SPID});
				}
			}
					
			return result;
		}
		
		private static string GetDisplayName(SharedPropertyID spid, System.Lazy<SharedPropertyInfoList> lst)
		{
			// Returned when lst has no entry with this SPID.
			string result = "<Not found>";
			// The first access to lst.Value builds the list; each call then does a linear search
			// by SPID.
			SharedPropertyInfo res = lst.Value.Find(x => x.SPID == spid);
			if (res != null)
			{
				result = res.DisplayName;
			}
			
			
			return result;
		}
		
		private static void AddExtraSPChannel(string sSPName, string viewName, OpcDaXmlClientComponent component, Definitions.Info.ConnectionComponentInfo cci, OpcDaXmlClientNode node)
		{
			// A point the component does not hold adds no row and raises nothing, so rows appear
			// only for points that exist.
			SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
			if (sp != null)
			{
				cci.DPs.Rows.Add(new object[] {viewName, sp.SPID});
			}
		}
	}
}
