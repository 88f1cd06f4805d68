/*
 * Builds the data-point table for a Keba component. Three columns are declared twice, once as
 * ColumnInfo entries and once as matching DataTable columns. The table then gets one row for each
 * static shared property of the component. Each row takes its display name from the lazily loaded
 * SharedPropertyInfoList and a history number parsed from that name, so the list is loaded only if
 * a static property is enumerated.
 */
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Common;

namespace Sydefen.ComponentProvider.Components.Keba
{

    /// <summary>
    /// Creates a <see cref="ConnectionComponentInfo"/> for the <see cref="KebaComponent"/>.
    /// </summary>
    public class KebaConnectionComponentInfoCreator
    {

        /// <summary>
        /// Create <see cref="ConnectionComponentInfo"/>.
        /// </summary>
        /// <param name="component">The <see cref="KebaComponent"/> instance.</param>
        /// <returns>Connection information for the <see cref="KebaComponent"/></returns>
        public static ConnectionComponentInfo Create(KebaComponent component, System.Lazy<SharedPropertyInfoList> lst)
        {
            // Incremented after each ColumnInfo, so the columns get indices 0, 1 and 2, in the
            // same order as the DataTable columns and the row arrays built below.
            int colindex = 0;

            ConnectionComponentInfo info = new ConnectionComponentInfo();
            info.ColumnList.Add(new ColumnInfo(colindex++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            System.Data.DataColumn nameCol = new System.Data.DataColumn();
            nameCol.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_NAME_NAME;
            nameCol.ColumnName = "Name";
            nameCol.ReadOnly = true;
            nameCol.DataType = typeof(string);
            info.DPs.Columns.Add(nameCol);

            info.ColumnList.Add(new ColumnInfo(colindex++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_KEBA_HISTORY_ID, true, true, true, null));
            System.Data.DataColumn historyCol = new System.Data.DataColumn();
            historyCol.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_KEBA_HISTORY_ID;
            historyCol.ColumnName = "HistoryId";
            historyCol.ReadOnly = true;
            historyCol.DataType = typeof(int);
            info.DPs.Columns.Add(historyCol);


            info.ColumnList.Add(new ColumnInfo(colindex++, int.MaxValue, "SPID", false, false, false, null));
            System.Data.DataColumn spidCol = new System.Data.DataColumn();
            spidCol.Caption = "SPID";
            spidCol.ColumnName = "SPID";
            spidCol.ReadOnly = true;
            spidCol.DataType = typeof(Sydefen.Definitions.IDs.SharedPropertyID);
            info.DPs.Columns.Add(spidCol);

            var ens = component.GetSharedProperties();
            while (ens.MoveNext())
            {
                var i = (Sydefen.Component.Definitions.Communication.SharedProperty)ens.Current;
                // Non-static shared properties get no row at all.
                if (i.IsStatic)
                {
                    string name = GetDisplayName(i.SPID, lst);

                    int historyID = -1; //default not a history dp

                    // A name such as "History#Log 12" splits on '#' into ["History", "Log 12"],
                    // then on space into ["Log", "12"], giving 12. Any other count of spaces
                    // leaves -1. A non-numeric second part sets historyID to 0, because
                    // int.TryParse writes 0 on failure. The "<Not found>" fallback never matches,
                    // so it keeps -1.
                    if (name.StartsWith("History#"))
                    {
                        var part1 = name.Split('#');
                        var part2 = part1[1].Split(' ');
                        if (part2.Length == 2)
                        {
                            int.TryParse(part2[1], out historyID);
                        }
                    }

                    // Values must follow the declared column order Name, HistoryId, SPID, or the
                    // row will not line up with the columns.
                    info.DPs.Rows.Add(new object[] { name, historyID, i.SPID });
                }
            }

            return info;
        }

        /// <summary>
        /// Attempt to get the diaplay-name of the <see cref="SharedProperty"/> from <see cref="SharedPropertyInfoList "/>.
        /// </summary>
        /// <param name="spid">The SPID to find the name for.</param>
        /// <param name="lst">The iformation list.</param>
        /// <returns>The display-name of the <see cref="SharedProperty"/> or a default value.</returns>
        private static string GetDisplayName(SharedPropertyID spid, System.Lazy<SharedPropertyInfoList> lst)
        {
            string name = "<Not found>";
            // Reading Value creates the list on first use. If no entry's SPID equals spid, the
            // placeholder text is returned.
            var spInfo = lst.Value.Find(x => x.SPID == spid);
            if (spInfo != null)
            {
                name = spInfo.DisplayName;
            }

            return name;
        }


    }
}
