/*
 * Base class for the editor popups. It holds the value being edited and an optional text format as
 * dependency properties that the derived windows' XAML can bind to. Only the constructor that
 * takes a value sets DataContext to the window itself. With the parameterless constructor,
 * bindings depend on a DataContext supplied from elsewhere.
 */
using Sydefen.Definitions;
using DevExpress.Xpf.Core;
using Sydefen.Editors.FontEditor;
using Sydefen.Utils.WpfUtils;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.PopUpWindow
{
    public class DaliBaseEditorWindow : ThemeAwareWindow
    {
        public static readonly DependencyProperty EditValueProperty =
               DependencyProperty.Register(
                nameof(EditValue),
                typeof(object),
                typeof(DaliBaseEditorWindow),
                new PropertyMetadata(
                    null));

        public static readonly DependencyProperty TextFormatProperty =
               DependencyProperty.Register(
                nameof(TextFormat),
                typeof(SydefenTextFormatData),
                typeof(DaliBaseEditorWindow),
                new PropertyMetadata(
                    null));

        /// <summary>
        /// Leaves EditValue null and DataContext unset.
        /// </summary>
        public DaliBaseEditorWindow()
        {

        }

        public DaliBaseEditorWindow(object editValue)
        {

            EditValue = editValue;
            // Makes the window its own binding source, so XAML bindings to EditValue and
            // TextFormat resolve against these properties.
            DataContext = this;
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
    }
}
