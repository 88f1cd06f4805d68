using System.Windows.Controls;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FaultManagerDisplay.PopUpWindow
{
    /// <summary>
    /// Edits the detailed information of a message definition (the edit value, a text).
    /// </summary>
    public class DetailInfoEditPopupWindow : BaseEditorWindow
    {
        public DetailInfoEditPopupWindow(string detailInfo) : base(detailInfo ?? string.Empty)
        {
            Title = "Details";
            var text = new TextBox { AcceptsReturn = true, TextWrapping = System.Windows.TextWrapping.Wrap, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            text.SetBinding(TextBox.TextProperty, new Binding(nameof(EditValue)) { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            SetEditor(text);
        }
    }
}
