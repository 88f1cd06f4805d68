/*
 * Builds the data-point table that describes a MakroPanelComponent as a connection component. The
 * table has three read-only columns: Name, Type and a SPID column that the column list marks as
 * not visible. It then adds one row per channel whose shared property can be found by its internal
 * name.
 */
using Sydefen.Definitions.Info;
using System;
using System.Data;

using Sydefen.Resources;
using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentProvider.Components.MakroPanel
{
    public class MakroPanelConnectionComponentInfoCreator
    {

        public static ConnectionComponentInfo Create(MakroPanelComponent component, Lazy<SharedPropertyInfoList> lst)
        {

            ConnectionComponentInfo info = new ConnectionComponentInfo();

            // iIndex numbers the column infos 0, 1 and 2 in the same order as the DataColumns
            // added to DPs, so each ColumnInfo matches its table column by position.
            int iIndex = 0;

            info.ColumnList.Add(new ColumnInfo(iIndex++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));

            DataColumn dc = new DataColumn();
            dc.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dc.ColumnName = "Name";
            dc.ReadOnly = true;
            dc.DataType = typeof(string);
            info.DPs.Columns.Add(dc);

            info.ColumnList.Add(new ColumnInfo(iIndex++, int.MaxValue, DPTViewRes.DPTVIEW_MAKROPANEL_TYPE, true, true, true, null));

            DataColumn dc2 = new DataColumn();
            dc2.Caption = DPTViewRes.DPTVIEW_MAKROPANEL_TYPE;
            dc2.ColumnName = "Type";
            dc2.ReadOnly = true;
            dc2.DataType = typeof(string);
            info.DPs.Columns.Add(dc2);

            // The SPID column keeps the shared property ID with each row, but its ColumnInfo flags
            // are all false, unlike the two columns above.
            info.ColumnList.Add(new ColumnInfo(iIndex++, int.MaxValue, "SPID", false, false, false, null));
            DataColumn dc3 = new DataColumn();
            dc3.Caption = "SPID";
            dc3.ColumnName = "SPID";
            dc3.ReadOnly = true;
            dc3.DataType = typeof(SharedPropertyID);
            info.DPs.Columns.Add(dc3);

            // Channels without a registered shared property are skipped by AddExtraSPChannel, so
            // the row count can be lower than the channel count.
            foreach (var chan in component.Channels.Values)
            {
                AddExtraSPChannel(chan.Name, component, info, chan);
            }
            return info;
        }

        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // Evaluating lst.Value builds the lazy list on first use. The placeholder text is
            // returned when no entry has the given SPID.
            string sPrettyName = "<Not found>";

            var info = lst.Value.Find(x => x.SPID == spid);
            if (info != null)
            {
                sPrettyName = info.DisplayName;
            }

            return sPrettyName;
        }

        private static void AddExtraSPChannel(string sSPName, MakroPanelComponent component, ConnectionComponentInfo cci, Definitions.MakroPanel.MakroPanelChannel chan)
        {
            var sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // The row values follow the column order Name, Type, SPID.
                cci.DPs.Rows.Add(chan.Name, chan.ChannelType, sp.SPID);
            }
        }
    }
}
