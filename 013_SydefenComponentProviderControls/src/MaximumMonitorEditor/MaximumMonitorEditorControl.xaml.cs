/*
 * Hosts the maximum-monitor editor view and forwards switch and toggle clicks to commands on
 * MaximumMonitorEditorViewModel. Each handler first checks HasUsableRight. Without that right, it
 * flips the clicked control back to its previous state and runs no command, so the click has no
 * lasting effect. Exceptions are logged with SimpleTrace.Error.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.BasicControls.WPF.Common.Controls;
using Sydefen.ComponentProvider.ViewModelVisible.MaximumMonitorEditor;
using Sydefen.Definitions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EcvmNS = Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MaximumMonitorEditor
{
    /// <summary>
    /// Interaction logic for MaximumMonitorEditorControl.xaml
    /// </summary>
    public partial class MaximumMonitorEditorControl : SydefenControl
    {
        /// <summary>
        /// This is the typed view of ecvm; it is null when ecvm is not a
        /// MaximumMonitorEditorViewModel.
        /// </summary>
        private MaximumMonitorEditorViewModel _vm;

        public MaximumMonitorEditorControl(EcvmNS.SydefenComponentViewModel ecvm)
            : base(ecvm)
        {
            this.DataContext = ecvm;
            InitializeComponent();
            _vm = ecvm as MaximumMonitorEditorViewModel;
        }

        /// <summary>
        /// The switch's Name goes to OptimizeSettingsCommand as its parameter, so the element's
        /// x:Name tells the command which setting was switched.
        /// </summary>
        private void SwcMax_OnSwitchChanged(object sender, RoutedEventArgs e)
        {
            SwitcherControl swcMax = sender as SwitcherControl;

            try
            {
                if (swcMax != null)
                {
                    if (_vm == null)
                        return;
                    if (!_vm.HasUsableRight(_vm.Rights))
                    {
                        // Reverts the switch that the user just changed.
                        swcMax.On = !swcMax.On;
                        return;
                    }
                    _vm.OptimizeSettingsCommand.Execute(swcMax.Name);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SwcSwitchChannelOff_OnSwitchChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!_vm.HasUsableRight(_vm.Rights))
                {
                    ((SwitcherControl)sender).On = !((SwitcherControl)sender).On;
                    return;
                }
                if (_vm != null)
                {
                    // The command receives whatever item is currently selected in the Outputs
                    // list, which may be null.
                    _vm.SwitchOffChannelCommand.Execute(this.Outputs.SelectedItem);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void tglBtnAuto_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!_vm.HasUsableRight(_vm.Rights))
                {
                    ((ToggleButton)sender).IsChecked = !((ToggleButton)sender).IsChecked;
                    return;
                }
                // The name comes from a TextBlock sharing the toggle's parent Grid; with several
                // TextBlocks the last one wins, and with none the name stays empty.
                string name = string.Empty;

                var tgl = (ToggleButton)sender;
                FrameworkElement el;

                el = (FrameworkElement)tgl.Parent;

                var childern = (Grid)el;

                foreach (var item in childern.Children)
                {
                    if (item is TextBlock)
                    {
                        name = ((TextBlock)item).Text;
                    }
                }
                if (_vm != null)
                {
                    // The parameter is a two-element array of the name and the nullable IsChecked
                    // value after the click.
                    _vm.ToggleAutoButtonCommand.Execute(new object[] { name, ((ToggleButton)sender).IsChecked });
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
