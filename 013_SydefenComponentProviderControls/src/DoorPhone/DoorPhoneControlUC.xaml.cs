/*
 * Hosts a door phone's remote and local video viewers and keeps them running in step with the
 * DoorPhoneViewModel held in DataContext. On Loaded it subscribes to the view model's
 * PropertyChanged, hands each viewer its image provider from the view model's media handler and
 * starts both. Later visibility changes start or stop the matching viewer. The red button stops
 * both viewers and the green one restarts only the remote viewer, with a flag shared between the
 * two handlers. Dispose releases the viewers and the camera viewer and removes the subscription,
 * so DataContext must still hold the view model when it runs.
 */
using System;
using System.Net.Sockets;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Drawing.Imaging;

using Sydefen.Definitions.DoorPhone;
using Sydefen.Utils.WpfUtils;
using Sydefen.Utils.UdpUtils;
using Sydefen.ComponentProvider.ViewModelVisible.DoorPhone;
using Sydefen.ComponentProvider.ControlsVisible.WPF;

using Ozeki.Media.Video.Controls;



namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DoorPhone
{
    /// <summary>
    /// Interaction logic for DoorPhoneControlUC.xaml
    /// </summary>
    public partial class DoorPhoneControlUC : UserControl, IDisposable
    {
        /// <summary>
        /// Reads DataContext on every access, so a cast exception here means DataContext is not a
        /// DoorPhoneViewModel; callers inside try blocks log that instead of throwing.
        /// </summary>
        protected DoorPhoneViewModel ViewModel
        {
            get { return (DoorPhoneViewModel)this.DataContext; }
        }

        /// <summary>
        /// Starts true, so the green button does nothing until the red button has stopped the
        /// viewers and cleared this flag.
        /// </summary>
        private Boolean bViewerIsStarted = true;

        public DoorPhoneControlUC()
        {
            InitializeComponent();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Invoke runs the body on the control's dispatcher thread and blocks the raising
            // thread until it finishes, so the viewers are only started and stopped from the UI
            // thread.
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    if (e.PropertyName == "LocalVideoVisibility")
                    {
                        if (ViewModel.LocalVideoVisibility == Visibility.Visible)
                        {
                            localVideoViewer.Start();
                        }
                        else if (ViewModel.LocalVideoVisibility == Visibility.Collapsed || ViewModel.LocalVideoVisibility == Visibility.Hidden)
                        {
                            localVideoViewer.Stop();
                        }
                    }
                    if (e.PropertyName == "SipVideoVisibility")
                    {
                        if (ViewModel.SipVideoVisibility == Visibility.Visible)
                        {
                            remoteVideoViewer.Start();
                        }
                        else if (ViewModel.SipVideoVisibility == Visibility.Collapsed || ViewModel.SipVideoVisibility == Visibility.Hidden)
                        {
                            remoteVideoViewer.Stop();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Definitions.SimpleTrace.Error(ex.ToString());
                }
            }));
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Subscribing happens before the viewers are wired, so if a provider lookup
                // throws, the handler stays attached while the later viewers are left unstarted.
                ViewModel.PropertyChanged += ViewModel_PropertyChanged;

                Ozeki.Media.MediaHandlers.Video.ImageProvider<System.Windows.Media.Imaging.BitmapSource> viewerWPF = ViewModel.doorPhoneMediaHandler.RemoteImageProvider;
                remoteVideoViewer.SetImageProvider(viewerWPF);
                remoteVideoViewer.Start();
                Ozeki.Media.MediaHandlers.Video.ImageProvider<System.Windows.Media.Imaging.BitmapSource> viewerWPFLocal = ViewModel.doorPhoneMediaHandler.LocalImageProvider;
                localVideoViewer.SetImageProvider(viewerWPFLocal);
                localVideoViewer.Start();
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnGreen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!bViewerIsStarted)
                {
                    remoteVideoViewer.Start();
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }

        }

        private void btnRed_Click(object sender, RoutedEventArgs e)
        {
            remoteVideoViewer.Stop();
            localVideoViewer.Stop();
            bViewerIsStarted = false;
        }

        public void Dispose()
        {
            remoteVideoViewer.Dispose();
            localVideoViewer.Dispose();
            UcIpCamViewer.Dispose();
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }
    }
}
