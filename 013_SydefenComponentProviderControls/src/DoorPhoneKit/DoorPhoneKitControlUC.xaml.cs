/*
 * Code-behind for the kit's video area, which shows local and remote video from the view model's
 * doorPhoneMediaHandler, plus an IP camera viewer. On Loaded it listens to the view model's
 * PropertyChanged, hands the two image providers to their viewers and starts them. Later changes
 * of LocalVideoVisibility and SipVideoVisibility start or stop the matching viewer. Dispose
 * releases all three viewers and removes the PropertyChanged handler.
 */
using Sydefen.Utils.Graph2D;
using Sydefen.Utils.ViewModelUtils;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using Sydefen.Definitions;
using System.Windows.Threading;
using Sydefen.ComponentProvider.ControlsVisible.WPF.MJpegDecoder;
using Sydefen.ComponentProvider.ViewModelVisible.DoorPhoneKit;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DoorPhoneKit
{
    /// <summary>
    /// Interaktionslogik für DoorPhoneKitControlUC.xaml
    /// </summary>
    public partial class DoorPhoneKitControlUC : UserControl
    {
        /// <summary>
        /// Casts the DataContext on every access. A DataContext of another type throws
        /// InvalidCastException, and a null DataContext gives null.
        /// </summary>
        protected DoorPhoneKitViewModel ViewModel
        { 
            get
            {
                return (DoorPhoneKitViewModel)this.DataContext;
            }

        }

        public DoorPhoneKitControlUC()
        {
            InitializeComponent();
        }
        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Dispatcher.Invoke runs the update on the control's UI thread and blocks the thread
            // that raised the event until it finishes, so the viewers and the grid are only
            // touched on the UI thread.
            this.Dispatcher.Invoke(() =>
            {
                try
                {
                    // Example: when LocalVideoVisibility changes to Collapsed, the grid is
                    // collapsed and the local viewer is stopped; when it changes to Visible, the
                    // grid is shown and the viewer is started again.
                    if (e.PropertyName == "LocalVideoVisibility")
                    {
                        LocalVideoGrid.Visibility = this.ViewModel.LocalVideoVisibility;

                        if (this.ViewModel.LocalVideoVisibility == Visibility.Visible)
                        {
                            localVideoViewer.Start();
                            LocalVideoGrid.Visibility = Visibility.Visible;
                        }
                        else if (this.ViewModel.LocalVideoVisibility == Visibility.Collapsed || this.ViewModel.LocalVideoVisibility == Visibility.Hidden)
                        {
                            localVideoViewer.Stop();
                        }
                    }

                    // For remote video this handler only starts or stops the viewer and does not
                    // set any layout visibility.
                    if (e.PropertyName == "SipVideoVisibility")
                    {
                        if (this.ViewModel.SipVideoVisibility == Visibility.Visible)
                        {
                            remoteVideoViewer.Start();
                        }
                        else if (this.ViewModel.SipVideoVisibility == Visibility.Collapsed || this.ViewModel.SipVideoVisibility == Visibility.Hidden)
                        {
                            remoteVideoViewer.Stop();
                        }
                    }
                }
                catch(Exception ex)
                {
                    Definitions.SimpleTrace.DebugError(ex.ToString());
                }
            });
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Every step here depends on ViewModel, so if the DataContext is null or of
                // another type, the exception is logged and no viewer is started.
                this.ViewModel.PropertyChanged += ViewModel_PropertyChanged;

                var localProvider = this.ViewModel.doorPhoneMediaHandler.LocalImageProvider;
                localVideoViewer.SetImageProvider(localProvider);
                localVideoViewer.Start();

                var remoteProvider = this.ViewModel.doorPhoneMediaHandler.RemoteImageProvider;
                remoteVideoViewer.SetImageProvider(remoteProvider);
                remoteVideoViewer.Start();
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void Dispose()
        {
            remoteVideoViewer.Dispose();
            localVideoViewer.Dispose();
            UcIpCamViewer.Dispose();
            this.ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }
    }
}
