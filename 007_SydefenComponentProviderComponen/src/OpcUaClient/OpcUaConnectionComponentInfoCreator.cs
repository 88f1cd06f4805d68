/*
 * Builds the ConnectionComponentInfo that lists an OPC UA client component's channels as a table
 * of display name and SPID. For each property node it looks up eight per-node shared properties
 * and, for bit-coded integer nodes, one more per bit. A row is added only for each of these that
 * the component actually registered. Static shared properties follow, named through the
 * SharedPropertyInfoList, which is built lazily only when a static property needs a name.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Communication.DAD;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.OpcUaClient;
using Sydefen.Resources;
using System;
using System.Data;
using System.Text;

namespace Sydefen.ComponentProvider.Components.OpcUaClient
{
    public class OpcUaConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create(OpcUaClientComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // Column ids count up from 0, so Name gets 0 and SPID gets 1. The DataColumns are
            // added to DPs in the same order, so each row array holds the name first and the SPID
            // second.
            int currentCloumnId = 0;
            
            cci.ColumnList.Add(new ColumnInfo(currentCloumnId++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));

            DataColumn dataColumnName = new DataColumn();
            dataColumnName.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dataColumnName.ColumnName = "Name";
            dataColumnName.ReadOnly = true;
            dataColumnName.DataType = typeof(string);
            cci.DPs.Columns.Add(dataColumnName);


            // The SPID column is registered with different flags from the Name column, and its
            // DataColumn holds the SharedPropertyID object itself.
            cci.ColumnList.Add(new ColumnInfo(currentCloumnId++, int.MaxValue, "SPID", false, false, false, null));

            DataColumn dataColumnSPID = new DataColumn();
            dataColumnSPID.Caption = "SPID";
            dataColumnSPID.ColumnName = "SPID";
            dataColumnSPID.ReadOnly = true;
            dataColumnSPID.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(dataColumnSPID);


            // alle weiteren SP-Channels
            foreach (var node in component._PropertyNodes.Values)
            {
                // Each internal name joins the node name and a suffix, so a node Pump1 gives
                // Pump1.Value. The view name joins the node name with a localized suffix text.
                AddExtraSPChannel(node.Name + ".Value",     node.Name + " - " + PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_VALUE"),            component, cci, node);
                AddExtraSPChannel(node.Name + ".Bad",       node.Name + " - " + PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_BAD"),              component, cci, node);
                AddExtraSPChannel(node.Name + ".Good",      node.Name + " - " + PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_GOOD"),             component, cci, node);
                AddExtraSPChannel(node.Name + ".ServerTimestamp", node.Name + " - " + PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_SERVER_TIMESTAMP"), component, cci, node);
                AddExtraSPChannel(node.Name + ".SourceTimestamp", node.Name + " - " + PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_SOURCE_TIMESTAMP"), component, cci, node);
                AddExtraSPChannel(node.Name + ".StatusInfo",      node.Name + " - " + PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_STATUS_INFO"),    component, cci, node);
                AddExtraSPChannel(node.Name + ".StatusString",   node.Name + " - " + PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_STATUS_STRING"),  component, cci, node);
                AddExtraSPChannel(node.Name + ".Uncertain", node.Name + " - " + PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_UNCERTAIN"), component, cci, node);

                // Bitcodierung aktiv?
                if (node.BitCoding)
                {
                    // Anzahl der Bits bestimmen 

                    int iNrOfBits = 0;

                    // The bit count follows the node's data type: Byte gives 8, Int16 16, Int32 32
                    // and Int64 64. Any other type gives 0, so no bit channels are added.
                    if (node.DataType == OpcUaNodeDataTypes.Byte)
                        iNrOfBits = 8;
                    else if (node.DataType == OpcUaNodeDataTypes.Int16)
                        iNrOfBits = 16;
                    else if (node.DataType == OpcUaNodeDataTypes.Int32)
                        iNrOfBits = 32;
                    else if (node.DataType == OpcUaNodeDataTypes.Int64)
                        iNrOfBits = 64;

                    for (int itBit = 0; itBit < iNrOfBits; itBit++)
                    {
                        // Example: a bit-coded Int16 node N adds lookups for N.Value<0> through
                        // N.Value<15>.
                        AddExtraSPChannel(node.Name + ".Value<" + itBit.ToString() + ">", node.Name + " - " + PDRes.GetString("OpcUaClient.CHANNEL_SUFFIX_VALUE") + "<" + itBit.ToString() + ">", component, cci, node);
                    }
                }
            }



            // alle statischen Kanäle
            var SPs = component.GetSharedProperties();

            // Walks all of the component's shared properties. Only the static ones are added, and
            // they come after all node channels.
            while (SPs.MoveNext())
            {
                var sp = (SharedProperty)SPs.Current;

                if (sp.IsStatic)
                {
                    string name = GetDisplayName(sp.SPID, lst);
                    
                    cci.DPs.Rows.Add(new object[] { name, sp.SPID });
                }
            }

            return cci;
        }

        /// <summary>
        /// Reading lst.Value builds the list on first use. An SPID with no matching entry is shown
        /// as &lt;Not found&gt;.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string displayName = "<Not found>";

            var foundSpInfo = lst.Value.Find(x => x.SPID == spid);

            if (foundSpInfo != null)
                displayName = foundSpInfo.DisplayName;

            return displayName;
        }
            /// <summary>
            /// Looks up the shared property by internal name; a name the component did not register
            /// adds no row.
            /// </summary>
            private static void AddExtraSPChannel(string sSPName, string viewName, OpcUaClientComponent component, ConnectionComponentInfo cci, OpcUaClientNode node)
        {
            SharedProperty spBit = component.GetSharedPropertyByInternalName(sSPName);

            if (spBit != null)
            {
                cci.DPs.Rows.Add(new object[] { viewName, spBit.SPID });
            }
        }
    }
}
