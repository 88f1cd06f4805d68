/*
 * Dialog for VoIP client settings. Its apply and cancel buttons close it with a result, while the
 * register and unregister buttons act on the phone line through the DataContext when it implements
 * IVoipClientMachineSettings. After the dialog closes, the caller reads the edited configuration
 * through GetSettings, which delegates to the embedded SettingsControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sydefen.Utils.WpfUtils;
using Sydefen.Utils.VoIP;
using Sydefen.Definitions.VoIP;
using SciChart.Charting.Model.ChartSeries;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DoorPhone
{
    /// <summary>
    /// Interaction logic for VoipSettingsDialog.xaml
    /// </summary>
    public partial class VoipSettingsDialog : ThemeAwareWindow
    {
        public VoipSettingsDialog()
        {
            InitializeComponent();
        }

        private void BtnApply_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Unlike the button handlers this is not wrapped in try, so setting DialogResult on a
        /// window not shown with ShowDialog throws to the caller.
        /// </summary>
        public void CloseWithCancel()
        {
            DialogResult = false;
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogResult = false;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void BtnRegister_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                IVoipClientMachineSettings ds = DataContext as IVoipClientMachineSettings;
                // The null-conditional call does nothing when DataContext is not an
                // IVoipClientMachineSettings.
                ds?.RegisterPhoneLine();
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void BtnUnregister_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                IVoipClientMachineSettings ds = DataContext as IVoipClientMachineSettings;
                ds?.UnregisterPhoneLine();
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        public VoipConfigurationContainer GetSettings()
        {
            // Stays null when SettingsControl throws, so callers must check for null.
            VoipConfigurationContainer ret = null;

            try
            {
                ret = SettingsControl.GetSettings();
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }

            return ret;
        }
    }
}
