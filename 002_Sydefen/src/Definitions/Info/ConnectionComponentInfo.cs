using System;
using System.Collections.Generic;
using System.Data;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// The data points of a connection component (its channels / devices and their shared
    /// properties) as a table: DPs holds one row a data point, ColumnList says how each of its
    /// columns is shown.
    /// </summary>
    [Serializable]
    public class ConnectionComponentInfo
    {
        public PPCID ComponentID { get; set; }

        public string DisplayName { get; set; } = string.Empty;

        public DataTable DPs { get; set; } = new DataTable("DPs");

        public List<ColumnInfo> ColumnList { get; set; } = new List<ColumnInfo>();

        /// <summary>
        /// Adds a read-only column of the given type to DPs and its entry to ColumnList: shown
        /// (sortable, visible) or hidden, not grouped.
        /// </summary>
        public void AddColumn(int index, string caption, string name, Type type, bool shown)
        {
            ColumnList.Add(new ColumnInfo(index, int.MaxValue, caption, false, shown, shown, null));
            DataColumn col = new DataColumn();
            col.Caption = caption;
            col.ColumnName = name;
            col.ReadOnly = true;
            col.DataType = type;
            DPs.Columns.Add(col);
        }
    }
}
