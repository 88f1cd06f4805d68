/*
 * Contract for ordering fault message grid columns: Sort gets the DevExpress custom sort arguments
 * and the FaultManagerMessageModel rows, and returns an int.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FaultManagerDisplay.Helper
{
    public interface ICustomSorter
    {
        int Sort(CustomColumnSortEventArgs args, IEnumerable<FaultManagerMessageModel> columnSource);
    }
}
