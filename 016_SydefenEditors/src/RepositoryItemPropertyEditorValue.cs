using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors
{
    /// <summary>
    /// The rest of RepositoryItemPropertyEditor: how a value that the type's designer returned is taken over.
    /// </summary>
    public partial class RepositoryItemPropertyEditor
    {
        /// <summary>
        /// Like ShowPopup: with an active cell editor the value goes into it (whose change posts it); otherwise
        /// straight into the focused cell of the grid. Without an editor there is nothing to write to.
        /// </summary>
        private void SetEditValue(object value)
        {
            if (editor == null)
                return;

            VGridControl grid = editor.Parent as VGridControl;
            if ((grid == null) || (grid.ActiveEditor != null))
                editor.EditValue = value;
            else
                grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
        }
    }
}
