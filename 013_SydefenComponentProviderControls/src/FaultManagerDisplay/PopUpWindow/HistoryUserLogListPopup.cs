using Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FaultManagerDisplay.PopUpWindow
{
    /// <summary>
    /// The user log of a message of the history, read only.
    /// </summary>
    public class HistoryUserLogListPopup : BaseEditorWindow
    {
        public HistoryUserLogListPopup(UserLogEditorAdapter userLogEditor) : base(userLogEditor)
        {
            Title = "Log";
            SetEditor(CreateLogList(userLogEditor), false);
        }

        /// <summary>
        /// The log entries of the editor, one a line.
        /// </summary>
        internal static ListBox CreateLogList(UserLogEditorAdapter userLogEditor)
        {
            var list = new ListBox();
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(UserLogEditorAdapter.UserLogs)) { Source = userLogEditor });
            return list;
        }
    }
}
