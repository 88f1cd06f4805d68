using Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FaultManagerDisplay.PopUpWindow
{
    /// <summary>
    /// Parks a message: the park time of the message's park editor (the edit value) and, when the
    /// message is not confirmed as the logged-in user, the user who parks it.
    /// </summary>
    public class ParkMessagePopupWindow : BaseEditorWindow
    {
        public ParkMessagePopupWindow(ParkTimeEditorAdapter parkEditor, bool askForUser) : base(parkEditor)
        {
            Title = "Park";
            Height = askForUser ? 200 : 150;
            var panel = new StackPanel();
            panel.Children.Add(new Label { Content = "Park time" });
            var time = new TextBox();
            time.SetBinding(TextBox.TextProperty, new Binding(nameof(ParkTimeEditorAdapter.ParkTime)) { Source = parkEditor, Mode = BindingMode.TwoWay });
            panel.Children.Add(time);
            if (askForUser)
            {
                panel.Children.Add(new Label { Content = "User" });
                var user = new TextBox();
                user.SetBinding(TextBox.TextProperty, new Binding(nameof(ParkTimeEditorAdapter.ConfirmUserInput)) { Source = parkEditor, Mode = BindingMode.TwoWay });
                panel.Children.Add(user);
            }
            SetEditor(panel);
        }
    }
}
