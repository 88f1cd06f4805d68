using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.AnimatedController;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.AnimatedController
{
    /// <summary>
    /// Interaction logic for AnimatedControllerControl.xaml: the picture of the current position;
    /// while the slider is held, the view model sends the position every CInterval milliseconds.
    /// </summary>
    public partial class AnimatedControllerControl : SydefenControl
    {
        /// <summary>
        /// True from a press that started sending until its release; StopSendTimer sends the
        /// position once more, so it runs only then.
        /// </summary>
        private bool _Sending = false;

        #region constructor

        public AnimatedControllerControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            DataContext = ecvm;

            InitializeComponent();

            AnimatedControllerViewModel viewModel = ecvm as AnimatedControllerViewModel;
            if (viewModel != null)
            {
                slider1.Orientation = viewModel.HorizontalOrientation ? Orientation.Horizontal : Orientation.Vertical;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
            DataContext = null;
        }
        #endregion

        #region changes slider value
        /// <summary>
        /// A press marks the next values as coming from the view and starts sending, if the
        /// operator has a usable right.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                AnimatedControllerViewModel viewModel = DataContext as AnimatedControllerViewModel;
                if (viewModel != null && slider1.IsEnabled && viewModel.HasUsableRight(viewModel.Rights))
                {
                    viewModel.bValueFromView = true;
                    viewModel.StartSendTimer();
                    _Sending = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Release stops sending with no right check, so sending that has started always stops.
        /// </summary>
        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                StopSending();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void StopSending()
        {
            AnimatedControllerViewModel viewModel = DataContext as AnimatedControllerViewModel;
            if (_Sending && viewModel != null)
            {
                _Sending = false;
                viewModel.StopSendTimer();
            }
        }
        #endregion

        /// <summary>
        /// When the grid is hidden, the send timer stops; a press with no release would keep
        /// sending otherwise.
        /// </summary>
        private void Grid1_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                return;
            }

            StopSending();
        }
    }
}
