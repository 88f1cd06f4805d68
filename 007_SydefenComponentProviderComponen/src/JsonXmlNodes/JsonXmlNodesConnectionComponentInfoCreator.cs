/*
 * Builds the connection data-point table for a JsonXmlNodesComponent: a Name column and an SPID
 * column, with one row per channel that has a registered shared property, then one row per static
 * shared property. Channel rows use the channel name, while static rows take their display name
 * from the supplied info list, falling back to "<Not found>".
 */
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.JsonXmlNodes;
using Sydefen.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
namespace Sydefen.ComponentProvider.Components.JsonXmlNodes
{
    public class JsonXmlNodesConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create(JsonXmlNodesComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo c = new ConnectionComponentInfo();
            int index = 0;
            // Each ColumnInfo is paired with a matching DataColumn, so ColumnList and the DPs
            // table keep the same column order.
            c.ColumnList.Add(new ColumnInfo(index++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));

            DataColumn column = new DataColumn();
            column.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            column.ColumnName = "Name";
            column.ReadOnly = true;
            column.DataType = typeof(string);
            c.DPs.Columns.Add(column);

            c.ColumnList.Add(new ColumnInfo(index++, int.MaxValue, "SPID", false, false, false, null));

            column = new DataColumn();
            column.Caption = "SPID";
            column.ColumnName = "SPID";
            column.ReadOnly = true;
            column.DataType = typeof(SharedPropertyID);
            c.DPs.Columns.Add(column);


            // Channel rows come first, in the order of the channel list's Values.
            foreach (JsonXmlNodesChannel channel in component._Property_Channels.Values)
            {
                AddExtraSPChannel(channel.Name, component, c, channel);
            }

            IEnumerator spEnumerator = component.GetSharedProperties();
            while (spEnumerator.MoveNext())
            {
                Sydefen.Component.Definitions.Communication.SharedProperty sp = (Sydefen.Component.Definitions.Communication.SharedProperty)spEnumerator.Current;
                // Only static properties are listed here, since the dynamic channel properties
                // were already added above.
                if (sp.IsStatic)
                {
                    string displayName = GetDisplayName(sp.SPID, lst);
                    c.DPs.Rows.Add(new object[] { displayName, sp.SPID });
                }
            }

            return c;
        }

        /// <summary>
        /// The lazy list is evaluated only on the first call, which happens only when a static
        /// property exists.
        /// </summary>
        static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string res = "<Not found>";
            SharedPropertyInfo info = lst.Value.Find(x => x.SPID == spid);
            if (info != null)
            {
                res = info.DisplayName;
            }

            return res;
        }

        /// <summary>
        /// A channel whose shared property is not registered under its name gets no row.
        /// </summary>
        static void AddExtraSPChannel(string sSPName, JsonXmlNodesComponent component, ConnectionComponentInfo cci, JsonXmlNodesChannel chan)
        {
            Sydefen.Component.Definitions.Communication.SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[] { sSPName, sp.SPID });
            }
        }
    }
}
