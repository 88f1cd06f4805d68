/*
 * A WPF user control that shows one DALI device. The device type picks an image style by resource
 * key, and IsRunning starts or stops a pulsing opacity animation on that image. Clicking the image
 * toggles a popup, and when PopupOpenIntervall is positive a DispatcherTimer closes the popup that
 * many seconds after each opening. The button handlers pass their actions to commands of the
 * DaliDisplayViewModel found in DataContext, and all but the channel-group handler first check
 * HasUsableRight. Every callback and handler catches exceptions and writes them to SimpleTrace
 * instead of letting them propagate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Sydefen.ComponentModel;
using Sydefen.ComponentProvider.ViewModelVisible.DaliDisplay;
using Sydefen.Definitions;
using Sydefen.Definitions.Dali;


namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliDisplay
{
    /// <summary>
    /// Interaktionslogik für DaliDisplayUc2.xaml
    /// </summary>
    public partial class DaliDisplayUc2 : UserControl
    {

        #region Properties

        // Using a DependencyProperty as the backing store for DeviceTypeEnum.  This enables animation, styling, binding, etc...
        public static readonly System.Windows.DependencyProperty DeviceTypeEnumProperty = DependencyProperty.Register(nameof(DeviceTypeEnum), typeof(DaliDeviceType), typeof(DaliDisplayUc2), new FrameworkPropertyMetadata(DaliDeviceType.UKexitSign, new PropertyChangedCallback(OnDeviceTypeEnumProperyChanged)));
        /// <summary>
        /// The default UKexitSign does not raise the change callback, so the image keeps whatever
        /// style the XAML gives it until a different value is assigned.
        /// </summary>
        public DaliDeviceType DeviceTypeEnum
        {
            get { return (DaliDeviceType)GetValue(DeviceTypeEnumProperty); }
            set { SetValue(DeviceTypeEnumProperty, value); }
        }

        static void OnDeviceTypeEnumProperyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var senderUc = source as DaliDisplayUc2;
                if (senderUc == null) return;

                Style imgStyle = null;

                // Any value outside the four listed cases leaves imgStyle null, and so does a
                // resource key that TryFindResource cannot find. In both cases the next line
                // clears the image's style rather than keeping the previous one.
                switch ((DaliDeviceType)e.NewValue)
                {
                    case DaliDeviceType.UKexitSign:
                        imgStyle = senderUc.TryFindResource("ImageExitSignStyle") as Style;
                        break;
                    case DaliDeviceType.UKemergencyLight:
                        imgStyle = senderUc.TryFindResource("ImageEmergencyLightStyle") as Style;
                        break;
                    case DaliDeviceType.UKemergencyConverter:
                        imgStyle = senderUc.TryFindResource("ImageEmergencyConverterStyle") as Style;
                        break;
                    case DaliDeviceType.UKdaliLight:
                        imgStyle = senderUc.TryFindResource("ImageDaliLightStyle") as Style;
                        break;
                    default:
                        break;
                }

                senderUc.ImgDeviceType.Style = imgStyle;

            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }
        }






        /// <summary>
        /// The value is read as seconds. The default of 0 never reaches the callback, so no timer
        /// exists and the popup stays open until it is clicked again.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PopupOpenIntervallProperty = DependencyProperty.Register(nameof(PopupOpenIntervall), typeof(int), typeof(DaliDisplayUc2), new FrameworkPropertyMetadata(0, new PropertyChangedCallback(OnPopupOpenIntervallProperyChanged)));
        public int PopupOpenIntervall
        {
            get { return (int)GetValue(PopupOpenIntervallProperty); }
            set { SetValue(PopupOpenIntervallProperty, value); }
        }
        static void OnPopupOpenIntervallProperyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var senderUc = source as DaliDisplayUc2;
                if (senderUc == null) return;

                // InitTimer only configures the timer; it is started later, when the popup opens.
                senderUc.InitTimer(Convert.ToInt32(e.NewValue));

            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }
        }



        public static readonly System.Windows.DependencyProperty IsRunningProperty = DependencyProperty.Register(nameof(IsRunning), typeof(bool), typeof(DaliDisplayUc2), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsRunningProperyChanged)));
        public bool IsRunning
        {
            get { return (bool)GetValue(IsRunningProperty); }
            set { SetValue(IsRunningProperty, value); }
        }

        /// <summary>
        /// daIsRunning is one shared animation instance created in the constructor. Both branches
        /// change its repeat count and then reapply it with BeginAnimation, which replaces any
        /// animation already running on the image's opacity.
        /// </summary>
        static void OnIsRunningProperyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var senderUc = source as DaliDisplayUc2;
                if (senderUc == null) return;

                if ((bool)e.NewValue == true)
                {
                    // With Forever, the 1 to 0 fade and its auto-reverse repeat endlessly, so each
                    // visible pulse lasts 4 seconds (2 seconds out and 2 back).
                    senderUc.daIsRunning.RepeatBehavior = RepeatBehavior.Forever;
                    senderUc.ImgDeviceType.BeginAnimation(UserControl.OpacityProperty, senderUc.daIsRunning);

                }
                else
                {
                    // On false, the endless pulse is replaced by a zero-count version of the same
                    // animation instead of having the animation removed.
                    senderUc.daIsRunning.RepeatBehavior = new RepeatBehavior(0);
                    senderUc.ImgDeviceType.BeginAnimation(UserControl.OpacityProperty, senderUc.daIsRunning);
                }

            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }
        }

        #endregion



        #region Private

        /// <summary>
        /// There are four cases. With no timer and a positive interval, a timer is created (for
        /// example, 5 becomes a 5-second interval). With no timer and a value of 0 or less, nothing
        /// happens. With a timer and a positive value, only its interval is updated. With a timer
        /// and a value of 0 or less, the reference is dropped, and the click handler's null checks
        /// then skip all timer work.
        /// </summary>
        private void InitTimer(int Intervall)
        {
            try
            {
                if (timer == null)
                {
                    if (Intervall > 0)
                    {
                        timer = new DispatcherTimer();
                        timer.Interval = TimeSpan.FromSeconds(Intervall);
                        timer.Tick -= timer_Tick;
                        timer.Tick += new System.EventHandler(this.timer_Tick);
                    }

                }
                else
                {
                    if (Intervall > 0)
                    {
                        timer.Interval = TimeSpan.FromSeconds(Intervall);
                    }
                    else
                    {
                        timer = null;
                    }

                }
            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }
        }


        /// <summary>
        /// Stopping the timer here makes each opening produce at most one automatic close.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                PopUp.IsOpen = false;
                timer.Stop();
            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }
        }

        private DispatcherTimer timer;


        private DaliDisplayViewModel vm;

    #endregion



    #region Constructor


    public DaliDisplayUc2()
        {
            InitializeComponent();
            // This must run before any IsRunning change, because that callback uses daIsRunning
            // without a null check.
            this.InitStoryBoard();
        }

        #endregion


        /// <summary>
        /// The animation starts with a repeat count of zero, so nothing pulses until IsRunning
        /// becomes true and sets Forever.
        /// </summary>
        private void InitStoryBoard()
        {
            try
            {
                this.daIsRunning = new DoubleAnimation();
                this.daIsRunning.From = 1;
                this.daIsRunning.To = 0;
                this.daIsRunning.Duration = new Duration(TimeSpan.FromSeconds(2));
                this.daIsRunning.AutoReverse = true;
                this.daIsRunning.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
                this.daIsRunning.RepeatBehavior = new RepeatBehavior(0);

            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }
        }


        private System.Windows.Media.Animation.Storyboard _StoryBoard;
        private DoubleAnimation daIsRunning;



        /// <summary>
        /// Stop followed by Start restarts the countdown on every opening. With a 5-second
        /// interval, opening at t=0 closes the popup at t=5. Stopping on a manual close prevents a
        /// later tick from acting on a popup the user has already closed.
        /// </summary>
        private void ImgX_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                PopUp.IsOpen = !PopUp.IsOpen;

                if (PopUp.IsOpen == true && timer != null)
                {
                    timer.Stop();
                    timer.Start();
                }

                if (PopUp.IsOpen == false && timer != null)
                {
                    timer.Stop();
                }
            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }
        }


        /// <summary>
        /// This handler and the other test and report buttons below follow one pattern: the command
        /// runs only when DataContext is a DaliDisplayViewModel and HasUsableRight accepts its
        /// Rights. Otherwise the click does nothing.
        /// </summary>
        private void BtnStopp_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var VM = this.DataContext as DaliDisplayViewModel;
                if (VM != null && VM.HasUsableRight(VM.Rights))
                {
                    VM.StoppCommand.Execute(null);
                }
            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }
        }


        private void BtnFT_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var VM = this.DataContext as DaliDisplayViewModel;
                if (VM != null && VM.HasUsableRight(VM.Rights))
                {
                    VM.FunctionTestCommand.Execute(null);
                }
            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }
        }


        /// <summary>
        /// This button runs the duration test command.
        /// </summary>
        private void Btn90_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var VM = this.DataContext as DaliDisplayViewModel;
                if (VM != null && VM.HasUsableRight(VM.Rights))
                {
                    VM.DurationTestCommand.Execute(null);
                }
            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }
        }


        private void BtnBattery_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var VM = this.DataContext as DaliDisplayViewModel;
                if (VM != null && VM.HasUsableRight(VM.Rights))
                {
                    VM.BatteryTestCommand.Execute(null);
                }
            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }
        }

        /// <summary>
        /// Callers must call this explicitly. It stops the timer and detaches timer_Tick so that no
        /// later tick closes the popup or touches this control.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (timer != null)
                {
                    timer.Stop();
                    timer.Tick -= timer_Tick;
                }

            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }
        }


        /// <summary>
        /// Unlike the buttons, this handler has no rights check. The unboxing cast needs e.NewValue
        /// to be a boxed byte. A null value or any other type throws, and the exception is caught
        /// and traced, so no command runs.
        /// </summary>
        private void CmbChannelGroups_OnEditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                var VM = this.DataContext as DaliDisplayViewModel;
                if (VM != null)
                {
                    // The selected value is passed as the command parameter.
                    VM.ChannelGroupChangedCommand.Execute((byte)e.NewValue);
                }
            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }
        }

        private void BtReport_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var VM = this.DataContext as DaliDisplayViewModel;
                if (VM != null && VM.HasUsableRight(VM.Rights))
                {
                    VM.ReportCommand.Execute(null);
                }
            }
            catch (Exception excp)
            {
                SimpleTrace.Error(excp.ToString());
            }

        }
    }
}
