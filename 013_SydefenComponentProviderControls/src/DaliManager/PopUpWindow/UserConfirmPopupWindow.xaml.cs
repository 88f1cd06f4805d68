/*
 * Code-behind for the user confirmation popup; it only builds the window's content from its XAML.
 */
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.PopUpWindow
{
    /// <summary>
    /// Interaktionslogik für UserConfirmPopupWindow.xaml
    /// </summary>
    public partial class UserConfirmPopupWindow
    {
        #region Constructors

        public UserConfirmPopupWindow()
        {
            InitializeComponent();
        }
        #endregion Constructors
    }
}
