using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FaultManagerDisplay.PopUpWindow
{
    /// <summary>
    /// Asks for the user account a confirmation is recorded with; the edit value is the account
    /// entered (the display's view model is the window's data context).
    /// </summary>
    public class ConfirmMessagePopupWindow : BaseEditorWindow
    {
        private readonly TextBox _Account;

        public ConfirmMessagePopupWindow(string userAccount) : base(userAccount ?? string.Empty)
        {
            Title = "User";
            Height = 140;
            _Account = new TextBox { Text = (string)EditValue, VerticalAlignment = System.Windows.VerticalAlignment.Top };
            SetEditor(_Account);
            Loaded += (s, e) => _Account.Focus();
        }

        protected override void OnOk()
        {
            if (string.IsNullOrWhiteSpace(_Account.Text))
            {
                return;
            }
            EditValue = _Account.Text.Trim();
            base.OnOk();
        }
    }
}
