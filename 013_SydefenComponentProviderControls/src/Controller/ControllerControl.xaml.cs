/*
 * Forwards slider mouse input from the XAML view to the controller view model and releases the
 * slider's resources on disposal. A press reaches the view model only when the slider is enabled
 * and the view model grants a usable right for its rights. A release is forwarded whenever the
 * data context is a controller view model. Hiding the grid stops the view model's send timer, and
 * slider value changes are marked handled so they stop routing further.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.Controller;
using Sydefen.Definitions;
using Sydefen.Definitions.Simulator;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller
{
    public partial class ControllerControl : SydefenControl
    {
        #region constructor

        public ControllerControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
        }

        public override void Dispose()
        {
            // Each merged dictionary is emptied, then the slider's own dictionary is cleared and
            // detached, and its name is unregistered, all before the base disposal runs.
            foreach(var resource in slider1.Resources.MergedDictionaries)
            {
                resource.Clear();
            }
            slider1.Resources.Clear();
            slider1.Resources = null;
            slider1.UnregisterName("slider1");
            base.Dispose();
        }
        #endregion

        #region changes slider value
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if(slider1.IsEnabled)
                {
                    ControllerViewModel viewModel = DataContext as ControllerViewModel;
                    if (viewModel != null)
                    {
                        if(viewModel.HasUsableRight(viewModel.Rights))
                        {
                                viewModel.MouseDown(sender, e);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Unlike the press handler, a release is not gated by IsEnabled or by rights.
                ControllerViewModel viewModel = DataContext as ControllerViewModel;
                if (viewModel != null)
                {
                    viewModel.MouseUp(sender, e);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }
        #endregion

        private void Slider1_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            e.Handled = true;
        }

        private void Grid1_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Becoming visible needs no action; only the change to hidden stops the send timer.
            if((bool)e.NewValue)
            {
                return;
            }

            ControllerViewModel viewModel = DataContext as ControllerViewModel;
            if (viewModel != null)
            {
                viewModel.StopSendTimer();
            }
        }
    }
}
