using Sydefen.Definitions;
using Sydefen.Editors.FontEditor;
using Sydefen.Utils.WpfUtils;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FaultManagerDisplay.PopUpWindow
{
    /// <summary>
    /// Base of the fault manager display's popups: the edited value, the text format of the display,
    /// and the OK/Cancel row under the editor (OK ends the dialog with true, Cancel with false).
    /// </summary>
    public class BaseEditorWindow : ThemeAwareWindow
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(BaseEditorWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty TextFormatProperty =
            DependencyProperty.Register(nameof(TextFormat), typeof(SydefenTextFormatData), typeof(BaseEditorWindow), new PropertyMetadata(null));

        public BaseEditorWindow()
        {
            Width = 420;
            Height = 280;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public BaseEditorWindow(object editValue) : this()
        {
            EditValue = editValue;
        }

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        public SydefenTextFormatData TextFormat
        {
            get => (SydefenTextFormatData)GetValue(TextFormatProperty);
            set => SetValue(TextFormatProperty, value);
        }

        /// <summary>
        /// Shows the editor above the OK/Cancel row; without OK the dialog only closes.
        /// </summary>
        protected void SetEditor(UIElement editor, bool withOk = true)
        {
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            if (withOk)
            {
                var ok = new System.Windows.Controls.Button { Content = "OK", IsDefault = true, MinWidth = 80, Margin = new Thickness(0, 0, 8, 0) };
                ok.Click += (s, e) => OnOk();
                buttons.Children.Add(ok);
            }
            var cancel = new System.Windows.Controls.Button { Content = withOk ? "Cancel" : "Close", IsCancel = true, MinWidth = 80 };
            buttons.Children.Add(cancel);
            var panel = new DockPanel { Margin = new Thickness(8) };
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(editor);
            Content = panel;
        }

        /// <summary>
        /// Takes the edits into the edit value and ends the dialog with true.
        /// </summary>
        protected virtual void OnOk()
        {
            DialogResult = true;
        }
    }
}
