/*
 * Orders component type descriptors by GroupID, then by Order, returning -1, 0 or 1 for use in
 * sorting.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - ItemInfoComparerByGroupAndOrder
    /// </summary>
    public class ItemInfoComparerByGroupAndOrder : IComparer<IComponentTypeInfo>
    {
        #region Methods

        /// <summary>
        /// Example: group 3 versus group 5 gives -1. With equal groups, Order 2 versus 1 gives 1,
        /// and equal groups and orders give 0. A null argument throws on property access.
        /// </summary>
        public int Compare(IComponentTypeInfo id1, IComponentTypeInfo id2)
        {
            int ret = 0;
            if (id1.GroupID > id2.GroupID)
            { ret = 1; }
            else if (id1.GroupID < id2.GroupID)
            { ret = -1; }
            else if (id1.Order > id2.Order)
            { ret = 1; }
            else if (id1.Order < id2.Order)
            { ret = -1; }
            return ret;
        }

        #endregion Methods
    }

    #endregion Class
}
