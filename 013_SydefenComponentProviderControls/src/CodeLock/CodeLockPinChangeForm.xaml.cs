/*
 * Dialog for changing the code lock PIN. It loads its XAML, takes its title from the resource
 * cache and, when OK is clicked, closes with a true dialog result.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Sydefen.Utils.WpfUtils;
using Sydefen.Definitions;
using Sydefen.Components.Resources;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.CodeLock
{
    /// <summary>
    /// Interaktionslogik für CodeLockPinChangeForm.xaml
    /// </summary>
    public partial class CodeLockPinChangeForm : ThemeAwareWindow  
    {
        public CodeLockPinChangeForm()
        {
            InitializeComponent();
            // A failed resource lookup is only traced, so the window still opens with the title it
            // had before.
            try
            {
                this.Title = ResourceCache.Instance.GetString("CODELOCKCONTROL", "CODELOCK_Pin_Change_Title");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it and makes
            // ShowDialog return true.
            this.DialogResult = true;
        }
    }
}
