using System;
using System.Windows.Input;

using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.AlarmIndicator;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.AlarmIndicator
{
    /// <summary>
    /// Interaction logic for AlarmIndicatorControl.xaml: the alarm state as the background colour,
    /// the fault text on it; a click confirms the alarm.
    /// </summary>
    public partial class AlarmIndicatorControl : SydefenControl
    {
        public AlarmIndicatorControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            DataContext = ecvm;

            InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
        }

        /// <summary>
        /// The view model checks the operator's right before it confirms.
        /// </summary>
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                AlarmIndicatorViewModel viewModel = DataContext as AlarmIndicatorViewModel;
                if (viewModel != null)
                {
                    viewModel.MouseLeftButtonUp(sender, e);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
