using System;
using System.Data;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.SIB
{
    /// <summary>
    /// Builds the data-point table of a SIB connection: a row per shared property (outputs,
    /// inputs, groups, their release and block points, monitor addresses and the commands), with
    /// its display name and SPID.
    /// </summary>
    public class SIBConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create(SIBComponent sib, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            AddColumn(cci, 0, DPTViewRes.DPTVIEW_NAME_NAME, "Name", typeof(string), true);
            AddColumn(cci, 1, "SPID", "SPID", typeof(SharedPropertyID), false);

            System.Collections.IEnumerator en = sib.GetSharedProperties();
            while (en.MoveNext())
            {
                SharedProperty sp = (SharedProperty)en.Current;
                SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == sp.SPID);
                cci.DPs.Rows.Add(new object[] { spi != null ? spi.DisplayName : sp.Name, sp.SPID });
            }
            return cci;
        }

        private static void AddColumn(ConnectionComponentInfo cci, int index, string caption, string name, Type type, bool shown)
        {
            cci.ColumnList.Add(new ColumnInfo(index, int.MaxValue, caption, false, shown, shown, null));
            DataColumn col = new DataColumn();
            col.Caption = caption;
            col.ColumnName = name;
            col.ReadOnly = true;
            col.DataType = type;
            cci.DPs.Columns.Add(col);
        }
    }
}
