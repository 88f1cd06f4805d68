/*
 * Default grid sorter that orders two cell values by their own IComparable implementation.
 */
using DevExpress.Xpf.Grid;
using Sydefen.ComponentProvider.ViewModelVisible.DaliManager;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.Helper
{
    public class IComparableSorter : ICustomSorter
    {
        public int Sort(CustomColumnSortEventArgs args, IEnumerable<DaliTestModel> columnSource)
        {
            System.IComparable comparableObj1 = args.Value1 as System.IComparable;
            System.IComparable comparableObj2 = args.Value2 as System.IComparable;

            int result = 0;
            // If either value is null or not IComparable, the result is 0, so the grid treats the
            // pair as equal.
            if (comparableObj1 != null && comparableObj2 != null)
            {
                result = comparableObj1.CompareTo(comparableObj2);
            }

            return result;
        }
    }
}
