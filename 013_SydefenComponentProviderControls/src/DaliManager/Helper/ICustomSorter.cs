/*
 * Contract for ordering DevExpress grid columns: Sort gets the grid's custom sort arguments and
 * the DaliTestModel rows, and returns an int.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using Sydefen.ComponentProvider.ViewModelVisible.DaliManager;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.Helper
{
    public interface ICustomSorter
    {
        int Sort(CustomColumnSortEventArgs args, IEnumerable<DaliTestModel> columnSource);
    }
}
