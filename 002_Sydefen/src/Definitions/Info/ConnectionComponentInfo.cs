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
    }
}
