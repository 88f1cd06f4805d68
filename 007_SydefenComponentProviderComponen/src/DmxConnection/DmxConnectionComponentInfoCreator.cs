/*
 * Builds a connection-info table listing a DMX connection component's static shared properties.
 * Create declares a Name column and an SPID column, both in ColumnList and in the DPs table, then
 * walks the component's shared properties and adds one row per static property. GetDisplayName
 * resolves an SPID to a display name through a lazily built list.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Resources;
using System;
using System.Data;

namespace Sydefen.ComponentProvider.Components.DmxConnection
{
    public class DmxConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create(DmxConnectionComponent cmsc, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo result = new ConnectionComponentInfo();
            result.ColumnList.Add(new ColumnInfo(0, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));

            DataColumn dC = new DataColumn();
            dC.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dC.ColumnName = "Name";
            dC.ReadOnly = true;
            dC.DataType = typeof(String);
            result.DPs.Columns.Add(dC);

            // Index 1 follows the Name entry at index 0, in the same order the DataColumns are
            // added to DPs.
            result.ColumnList.Add(new ColumnInfo(1, int.MaxValue, "SPID", false, false, false));
            DataColumn dC2 = new DataColumn();
            dC2.Caption = "SPID";
            dC2.ColumnName = "SPID";
            dC2.ReadOnly = true;
            dC2.DataType = typeof(SharedPropertyID);
            result.DPs.Columns.Add(dC2);


            var e = cmsc.GetSharedProperties();

            while (e.MoveNext())
            {
                // The explicit cast throws if the enumerator yields anything that is not a
                // SharedProperty.
                var cm = (SharedProperty)e.Current;

                String nm = cm.Name;

                if (cm.IsStatic)
                {

                    // Row values must follow the column order added above: Name first, then SPID.
                    result.DPs.Rows.Add(new Object[] {
                        nm,
                        cm.SPID
                    });
                }
            }

            return result;
        }

        private static String GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // This placeholder is returned when no entry has a matching SPID.
            String res = "<Not found>";
            // Reading Value builds the list on first use, so the list is only created when a
            // lookup actually happens.
            var s = lst.Value.Find((x) => (x.SPID == spid));
            if (s != null)
            {
                res = s.DisplayName;
            }
            return res;
        }
    }
}
