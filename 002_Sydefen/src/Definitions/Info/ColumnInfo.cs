using System;
using Sydefen.Definitions.Lists;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// How the data point list shows one column of a connection component's data point table.
    /// Index is the column's position in ConnectionComponentInfo.DPs. A column with a
    /// GroupButtonOrderIndex below int.MaxValue is offered as a group button; the buttons are
    /// ordered by that index. GroupIndexList names the (hidden) columns whose values make up the
    /// group levels when the view is grouped by this column.
    /// </summary>
    [Serializable]
    public class ColumnInfo
    {
        public int Index { get; set; }

        public int GroupButtonOrderIndex { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// True when the column is shown as a group button.
        /// </summary>
        public bool Display { get; set; }

        /// <summary>
        /// True when the rows may be sorted and filtered by the column.
        /// </summary>
        public bool Sortable { get; set; }

        public bool Visible { get; set; }

        public IntegerList GroupIndexList { get; set; }

        public ColumnInfo(int index, int groupButtonOrderIndex, string name, bool display = false, bool sortable = true, bool visible = true, IntegerList groupIndexList = null)
        {
            Index = index;
            GroupButtonOrderIndex = groupButtonOrderIndex;
            Name = name;
            Display = display;
            Sortable = sortable;
            Visible = visible;
            GroupIndexList = groupIndexList;
        }
    }
}
