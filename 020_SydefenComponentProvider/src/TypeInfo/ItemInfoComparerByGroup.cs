/*
 * Orders component type infos by their GroupID byte only, for sorting type lists into groups.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.TypeInfo
{
	public class ItemInfoComparerByGroup : IComparer<IComponentTypeInfo>
  {
    /// <summary>
    /// Returns 1, -1 or 0. For example, GroupID 3 against 1 gives 1. Equal groups give 0, so order
    /// within a group is left to the sort used.
    /// </summary>
    public int Compare(IComponentTypeInfo id1, IComponentTypeInfo id2)
    {
      int retCode = 0;

      if (id1.GroupID > id2.GroupID)
      {
        retCode = 1;
      }
      else if (id1.GroupID < id2.GroupID)
      {
        retCode = -1;
      }

      return retCode;
    }
  }
}
