/*
 * Shows a live MJPEG camera feed. The constructor creates an AForge MJPEGStream, and its NewFrame
 * events arrive on the stream's own thread. Each frame is turned from a GDI bitmap into a frozen
 * WPF BitmapSource and handed to Image1 through the dispatcher. The Setting dependency property
 * pushes the URL, login and password into the stream and records them in _CurrentCameraSetting,
 * whose FramesPerSecond throttles the frame handler. StartStop works in reverse: false starts
 * playback and true stops it. Dispose stops the stream and unhooks the handler.
 */
using Sydefen.ComponentProvider.ViewModelVisible.MJpegDecoder;
using Sydefen.Definitions;
using Sydefen.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AForge.Video;
using AForge;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Windows.Media.Animation;
using Sydefen.DataPackets.MJpegDecoder;
using System.Windows.Threading;



namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MJpegDecoder
{
    /// <summary>
    /// Interaction logic for MJpegDecoderControlUC.xaml
    /// </summary>
    public partial class MJpegDecoderControlUC : UserControl
    {

        /// <summary>
        /// The default is false, but the change callback fires only on a change, so the default
        /// alone never starts the stream.
        /// </summary>
        public readonly static DependencyProperty StartStopProperty = DependencyProperty.Register("StartStop", typeof(bool), typeof(MJpegDecoderControlUC), new FrameworkPropertyMetadata(false, OnStartStopChanged));


        /// <summary>
        /// OnSettingChanged ignores null, so clearing Setting leaves the stream configured as
        /// before.
        /// </summary>
        public readonly static DependencyProperty SettingProperty = System.Windows.DependencyProperty.Register("Setting", typeof(CameraSetting), typeof(MJpegDecoderControlUC), new FrameworkPropertyMetadata(null, OnSettingChanged));

        public CameraSetting Setting
        {
            get { return (CameraSetting)GetValue(SettingProperty); }
            set { SetValue(SettingProperty, value); }
        }
        public bool StartStop
        {
            get { return (bool)GetValue(StartStopProperty); }
            set { SetValue(StartStopProperty, value); }
        }


        /// <summary>
        /// Holds the last applied values. Incoming settings are compared against it field by field,
        /// so only changed values reach the stream.
        /// </summary>
        CameraSetting _CurrentCameraSetting = new CameraSetting();

        MJPEGStream stream;
        public int FrameRate = 0;

        /// <summary>
        /// Counts processed frames for the forced collection in stream_NewFrame. The first
        /// collection runs on frame 52, then every 51 frames after that, because the counter
        /// restarts at 0 and is incremented right away.
        /// </summary>
        int i = 0;



        public MJpegDecoderControlUC()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so Image1 exists before any frame can arrive.
            InitAxisVideoDevice();

        }


        private void InitAxisVideoDevice()
        {
            try
            {
                stream = new MJPEGStream();
                // AForge takes this in milliseconds, so a request may wait up to 50 seconds.
                stream.RequestTimeout = 50000;
                // Removing the handler before adding it keeps exactly one subscription if this
                // method runs again.
                stream.NewFrame -= stream_NewFrame;
                stream.NewFrame += stream_NewFrame;
            }
            catch (Exception ex)
            {
                // A failure is only logged, so stream can stay null; StartVideoStream and
                // StopVideoStream check for that.
                SimpleTrace.Error(ex.ToString());
            }
        }
        public  void StopVideoStream()
        {
            try
            {
                if (stream != null && stream.IsRunning == true)
                {
                    stream.Stop();
                }
                // Clears the last shown frame even when the stream was never running.
                Image1.Source = null;
                // Processes pending Windows messages on the calling thread before returning.
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        public  void StartVideoStream()
        {
            if (stream == null)
            {
                return;
            }

            // Playback can start only after OnSettingChanged has given the stream a source.
            if (string.IsNullOrEmpty(stream.Source))
            {
                return;
            }
            stream.Start();
        }


        static void OnSettingChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                MJpegDecoderControlUC uc = source as MJpegDecoderControlUC;
                if (uc == null)
                {
                    return;
                }

                CameraSetting setting = e.NewValue as CameraSetting;
                if (setting == null)
                {
                    return;
                }

                // StartStop false means the stream is meant to play. It is stopped here so that
                // new credentials and URL take effect, and restarted at the end. When StartStop is
                // true, the values are only stored.
                bool stoprequired = !uc.StartStop;
                if (stoprequired)
                {
                    uc.StopVideoStream();
                }

                #region Url
                // Example: a new Url of "" enters this branch, is recorded, clears the image and
                // returns. The stream stays stopped, and the username and password sections are
                // skipped.
                if (uc._CurrentCameraSetting.Url != setting.Url || string.IsNullOrEmpty(setting.Url))
                {
                    Uri uri = null;
                    // A string that Uri.TryCreate rejects is handled the same way as an empty one.
                    if (string.IsNullOrEmpty(setting.Url) || Uri.TryCreate(setting.Url, UriKind.RelativeOrAbsolute, out uri) == false)
                    {
                        uc._CurrentCameraSetting.Url = setting.Url;
                        uc.Image1.Source = null;
                        uc.UpdateLayout();
                        return;
                    }
                    else
                    {
                        uc.stream.Source = setting.Url;
                    }
                }
                #endregion

                #region Username

                if (uc._CurrentCameraSetting.Username != setting.Username)
                {
                    uc._CurrentCameraSetting.Username = setting.Username;
                    uc.stream.Login = setting.Username;


                    // Basic authentication is forced whenever a username is set and switched off
                    // when it is cleared.
                    if (string.IsNullOrEmpty(setting.Username))
                    {
                        uc.stream.ForceBasicAuthentication = false;
                    }
                    else
                    {
                        uc.stream.ForceBasicAuthentication = true;
                    }



                }
                #endregion

                #region Password

                if (uc._CurrentCameraSetting.Password != setting.Password)
                {
                    uc._CurrentCameraSetting.Password = setting.Password;
                    uc.stream.Password = setting.Password;
                }
                #endregion

                #region FramesPerSecond

                // Only stored; stream_NewFrame reads it to pause after each frame.
                if (uc._CurrentCameraSetting.FramesPerSecond != setting.FramesPerSecond)
                {
                    uc._CurrentCameraSetting.FramesPerSecond = setting.FramesPerSecond;
                }

                #endregion


                if (stoprequired)
                {
                    // Restarts only if the stream was stopped above. StartVideoStream still
                    // returns early when the stream has no source.
                    uc.StartVideoStream();
                }

            }
            catch (Exception ex)
            {
                // An exception here is only logged, so the restart is skipped and the stream may
                // stay stopped.
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        static void OnFramesPerSecondChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                MJpegDecoderControlUC uc = source as MJpegDecoderControlUC;
                if (uc == null)
                {
                    return;
                }
                int? fps = e.NewValue as int?;
                if (fps != null)
                {
                    uc.FrameRate = fps.Value;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        static void OnPasswordChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                MJpegDecoderControlUC uc = source as MJpegDecoderControlUC;
                if (uc == null)
                {
                    return;
                }
                uc.stream.Password = e.NewValue as string;
                if (uc.StartStop == false)
                {
                    uc.StartVideoStream();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        static void OnUsernameChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                MJpegDecoderControlUC uc = source as MJpegDecoderControlUC;
                if (uc == null)
                {
                    return;
                }
                uc.stream.Login = e.NewValue as string;
                if (uc.StartStop == false)
                {
                    uc.StartVideoStream();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        static void OnUrlChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                MJpegDecoderControlUC uc = source as MJpegDecoderControlUC;
                if (uc == null)
                {
                    return;
                }
                string url = e.NewValue as string;
                if (string.IsNullOrEmpty(url) == false)
                {
                    if (url.StartsWith("http://") == false)
                    {
                        url = "http://" + url;
                    }
                }
                Uri uri = null;
                if (string.IsNullOrEmpty(url) || Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri) == false)
                {
                    uc.StopVideoStream();
                    uc.Image1.Source = null;
                    return;
                }
                else
                {
                    if (Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri) == false)
                    {
                        return;
                    }
                    uc.stream.Source = url;

                    if (uc.StartStop == false)
                    {
                        uc.StartVideoStream();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

        }




        static void OnStartStopChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            MJpegDecoderControlUC uc = source as MJpegDecoderControlUC;
            if (uc == null)
            {
                return;
            }
            // Reads the property itself rather than e.NewValue. Both hold the new value at this
            // point, and false means start.
            if (uc.StartStop == false)
            {
                uc.StartVideoStream();
            }
            else
            {
                uc.StopVideoStream();
            }
        }



        /// <summary>
        /// GDI handle release, needed because the HBITMAP that Bitmap.GetHbitmap creates is not
        /// freed by the garbage collector.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Runs on the stream's worker thread, not on the UI thread.
        /// </summary>
        void stream_NewFrame(object sender, AForge.Video.NewFrameEventArgs eventArgs)
        {
            IntPtr bmpptr = IntPtr.Zero;

            BitmapSource source;
            try
            {

                // Creates an unmanaged GDI copy of the frame, which must be released with
                // DeleteObject.
                bmpptr = eventArgs.Frame.GetHbitmap();
                BitmapSizeOptions bso = BitmapSizeOptions.FromWidthAndHeight(eventArgs.Frame.Width, eventArgs.Frame.Height);
                source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bmpptr, IntPtr.Zero, Int32Rect.Empty, bso);
                DeleteObject(bmpptr);
                // Freezing lets the UI thread use a BitmapSource that was created on the stream
                // thread.
                source.Freeze();

                // Invoke blocks the stream thread until the UI has taken the frame, so frames
                // never pile up in the dispatcher queue.
                this.Image1.Dispatcher.Invoke<ImageSource>(() =>
                {
                    return this.Image1.Source = source;
                });

                if (_CurrentCameraSetting.FramesPerSecond > 0)
                {
                    // Example: 10 fps sleeps 100 ms per frame, and 3 fps sleeps 333 ms because of
                    // integer division. Sleeping on the stream thread delays the next frame. A
                    // value of 0 or less turns the throttle off.
                    Thread.Sleep(1000 / _CurrentCameraSetting.FramesPerSecond);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString()); ;
            }
            finally
            {
                DeleteObject(bmpptr);
                if (i > 50)
                {
                    // A forced full collection reclaims the Bitmap and BitmapSource memory that
                    // accumulates from frame after frame.
                    GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
                    i = 0;
                }
                i++;
            }
        }
        private String SaveImageToFile(string Path)
        {

            String File = Path + "\\image.png";
            var stream = new FileStream(File, FileMode.Create);
            var encoder = new PngBitmapEncoder();
            encoder.Save(stream);
            return File;



        }


        /// <summary>
        /// Stops playback, detaches the frame handler and drops the stream. After this,
        /// StartVideoStream returns early because stream is null.
        /// </summary>
        public void Dispose()
        {
            try
            {
                StopVideoStream();
                if (stream != null)
                {
                    stream.NewFrame -= stream_NewFrame;
                }
                Image1.Source = null;
                stream = null;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// A left click on the image runs the view model's SendUrlCommand. Nothing happens if the
        /// DataContext is not an MJpegDecoderViewModel.
        /// </summary>
        private void UIElement_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var handcontroldata = DataContext as MJpegDecoderViewModel;
                if (handcontroldata != null)
                {
                    handcontroldata.SendUrlCommand.Execute(null);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

    }
}
