using Sydefen.Definitions.Info;

using System.Collections.Generic;

namespace Sydefen.Utils.Sorting
{
    /// <summary>
    /// Sorting of the group panels in datatable view
    /// </summary>
    public class ColumnInfoGroupSortOrderComparer : IComparer<ColumnInfo>
    {
        /// <summary>
        /// Sorts by the group button order index
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(ColumnInfo x, ColumnInfo y)
        {
            // Orders ascending by GroupButtonOrderIndex. Equal indexes give 0, and a null argument
            // throws NullReferenceException.
            int iReturnvalue = 0;

            if (x.GroupButtonOrderIndex > y.GroupButtonOrderIndex)
            {
                iReturnvalue = 1;
            }
            else if(x.GroupButtonOrderIndex < y.GroupButtonOrderIndex)
            {
                iReturnvalue = -1;
            }

            return iReturnvalue;
        }
    }
}
