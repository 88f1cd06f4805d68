using Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FaultManagerDisplay.PopUpWindow
{
    /// <summary>
    /// The user log of a message and a new entry for it (the edit value is the message's user log
    /// editor, whose NewLogEntryMessage the caller adds). OK needs a text.
    /// </summary>
    public class UserLogPopupWindow : BaseEditorWindow
    {
        private readonly UserLogEditorAdapter _Editor;

        public UserLogPopupWindow(UserLogEditorAdapter userLogEditor) : base(userLogEditor)
        {
            Title = "Log";
            _Editor = userLogEditor;
            _Editor.NewLogEntryMessage = string.Empty;
            var panel = new DockPanel();
            var entry = new TextBox { AcceptsReturn = true, TextWrapping = System.Windows.TextWrapping.Wrap, Height = 60 };
            entry.SetBinding(TextBox.TextProperty, new Binding(nameof(UserLogEditorAdapter.NewLogEntryMessage)) { Source = userLogEditor, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            DockPanel.SetDock(entry, Dock.Bottom);
            panel.Children.Add(entry);
            panel.Children.Add(HistoryUserLogListPopup.CreateLogList(userLogEditor));
            SetEditor(panel);
        }

        protected override void OnOk()
        {
            if (string.IsNullOrWhiteSpace(_Editor.NewLogEntryMessage))
            {
                return;
            }
            base.OnOk();
        }
    }
}
