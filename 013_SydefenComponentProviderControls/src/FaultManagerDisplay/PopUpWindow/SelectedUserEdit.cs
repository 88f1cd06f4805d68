using Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FaultManagerDisplay.PopUpWindow
{
    /// <summary>
    /// Chooses the users a message definition is meant for (a check box a user of its
    /// SelectedUserCollection); the choices are made on the definition's users directly.
    /// </summary>
    public class SelectedUserEdit : BaseEditorWindow
    {
        public SelectedUserEdit(FaultManagerMessageDefinitionModel definition) : base(definition)
        {
            Title = "Users";
            var list = new ItemsControl { ItemsSource = definition?.SelectedUserCollection };
            var check = new System.Windows.FrameworkElementFactory(typeof(CheckBox));
            check.SetBinding(ContentControl.ContentProperty, new Binding("UserName"));
            check.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("Selected") { Mode = BindingMode.TwoWay });
            list.ItemTemplate = new System.Windows.DataTemplate { VisualTree = check };
            SetEditor(new ScrollViewer { Content = list, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
        }

        /// <summary>
        /// Closes the window as its Cancel button does (the page is switched away).
        /// </summary>
        public void CancelButtoClick()
        {
            if (IsVisible)
            {
                DialogResult = false;
            }
            Close();
        }
    }
}
