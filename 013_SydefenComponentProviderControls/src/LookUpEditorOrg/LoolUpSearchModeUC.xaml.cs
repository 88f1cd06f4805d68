/*
 * Passes the item picked in a lookup editor to the view model's SendValueCommand, both when its
 * popup closes and on a double-click, the latter only if HasUsableRight accepts the view model's
 * Rights. Each handler does nothing unless DataContext is a LookUpEditorOrgViewModel, and logs
 * rather than rethrows any exception.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using DevExpress.XtraRichEdit.Model;
using Sydefen.ComponentProvider.ViewModelVisible.LookUpEditorOrg;
using Sydefen.Components.Resources.Settings;
using Sydefen.Definitions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.LookUpEditorOrg
{
    /// <summary>
    /// Interaction logic for LoolUpSearchModeUC.xaml
    /// </summary>
    public partial class LoolUpSearchModeUC : UserControl, IDisposable
    {
        public LoolUpSearchModeUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unlike the double-click handler, this path sends the selection without a rights check.
        /// </summary>
        private void LookUpEdit_OnPopupClosed(object sender, ClosePopupEventArgs e)
        {
            try
            {
                if (DataContext is LookUpEditorOrgViewModel viewModel)
                {
                    viewModel.SendValueCommand.Execute(((LookUpEdit)sender).SelectedItem);
                }
            }
            catch (Exception e2)
            {
                // Failures here are traced at debug level, whereas double-click failures are
                // traced as errors.
                SimpleTrace.DebugError(e2.ToString());
            }
        }

        private void LookUpEdit_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (DataContext is LookUpEditorOrgViewModel viewModel && viewModel.HasUsableRight(viewModel.Rights))
                {
                    viewModel.SendValueCommand.Execute(((LookUpEdit)sender).SelectedItem);
                }
            }
            catch (Exception errorException)
            {
                SimpleTrace.Error(errorException.ToString());
            }
        }

        public void Dispose()
        {
        }
    }
}
