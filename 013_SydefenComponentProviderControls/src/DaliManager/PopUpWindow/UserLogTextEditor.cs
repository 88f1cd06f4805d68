using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.PopUpWindow
{
    /// <summary>
    /// The text box of the DALI manager's user log dialog. Its Content is the entry as it is shown
    /// (a content control holding the text), which the dialog checks before it lets the entry be
    /// saved.
    /// </summary>
    public class UserLogTextEditor : TextBox
    {
        public UserLogTextEditor()
        {
            Content = new ContentControl { Content = string.Empty };
        }

        public ContentControl Content { get; }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            Content.Content = Text;
        }
    }
}
