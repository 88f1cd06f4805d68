/*
 * Acts as a lookless repeat button whose clicks report how long the button has been held. A left
 * press captures the mouse, records the start time and starts a DispatcherTimer that ticks every
 * Interval milliseconds. Each tick raises TimedClicked and runs Command with args carrying
 * ClickDuration and IsPressed. Release stops the timer, records the stop time and raises one final
 * click. Losing mouse capture ends the press with no click. When IsRepeating is false, ticking
 * stops about three seconds after the press. The timer and the two timestamps are the state shared
 * by all of these paths.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Controls
{
    public class TimedRepeatButton : Control
    {
        /// <summary>
        /// The handler type registered for TimedClickedEvent. Its args come from the view-model
        /// layer and carry the duration and pressed flag.
        /// </summary>
        public delegate void TimedClickedEventEventHandler( object sender, Sydefen.ComponentProvider.ViewModelVisible.ColorShowEditor.TimedClickedEventArgs args );

        #region dependency properties
        /// <summary>
        /// IsRepeating defaults to true, which means the button keeps ticking until it is released.
        /// </summary>
        public static readonly DependencyProperty IsRepeatingProperty = DependencyProperty.Register(
            "IsRepeating"
            , typeof( bool )
            , typeof( Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Controls.TimedRepeatButton )
            , new PropertyMetadata( true )
            );

        /// <summary>
        /// Interval is in milliseconds and defaults to 1000. Its change callback restarts the timer
        /// when the value changes during a press.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(
            "Interval"
            , typeof( int )
            , typeof( Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Controls.TimedRepeatButton )
            , new PropertyMetadata( 1000, new PropertyChangedCallback( HandleIntervalChanged ) )
            );

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
           "Command"
            , typeof( ICommand )
            , typeof( Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Controls.TimedRepeatButton )
            , new PropertyMetadata()
            );

        /// <summary>
        /// Text defaults to "x".
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
          "Text"
           , typeof( string )
           , typeof( Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Controls.TimedRepeatButton )
           , new PropertyMetadata( "x" )
           );

        /// <summary>
        /// IsPressed is true from the press until release, capture loss or the three-second cutoff,
        /// and every raised click reports its value.
        /// </summary>
        public static readonly DependencyProperty IsPressedProperty = DependencyProperty.Register(
          "IsPressed"
           , typeof( bool )
           , typeof( Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Controls.TimedRepeatButton )
           , new PropertyMetadata( false )
           );
        #endregion dependency properties

        #region public routed events
        public event RoutedEventHandler TimedClicked
        {
            add { AddHandler( TimedClickedEvent, value ); }
            remove { RemoveHandler( TimedClickedEvent, value ); }
        }

        public static readonly RoutedEvent TimedClickedEvent = EventManager.RegisterRoutedEvent(
            "TimedClicked"
            , RoutingStrategy.Bubble
            , typeof( Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Controls.TimedRepeatButton.TimedClickedEventEventHandler )
            , typeof( Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Controls.TimedRepeatButton )
            );
        #endregion public routed events

        #region properties
        public string Text
        {
            get
            {
                return (string)GetValue( TextProperty );
            }

            set
            {
                SetValue( TextProperty, value );
            }
        }
        public bool IsPressed
        {
            get
            {
                return (bool)GetValue( IsPressedProperty );
            }

            set
            {
                SetValue( IsPressedProperty, value );
            }
        }

        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue( CommandProperty );
            }

            set
            {
                SetValue( CommandProperty, value );
            }
        }
        public int Interval
        {
            get
            {
                return (int)GetValue( IntervalProperty );
            }

            set
            {
                SetValue( IntervalProperty, value );
            }
        }
        public bool IsRepeating
        {
            get
            {
                return (bool)GetValue( IsRepeatingProperty );
            }

            set
            {
                SetValue( IsRepeatingProperty, value );
            }
        }

        /// <summary>
        /// While the button is held, the start time is later than the stop time, so the duration
        /// runs to now; otherwise it is stop minus start. For example, pressed at 10:00:00.0 and
        /// released at 10:00:02.5 gives 2.5 s. Before any press both fields are DateTime.MinValue,
        /// giving zero.
        /// </summary>
        public TimeSpan ClickDuration
        {
            get
            {
                if ( _ClickStarted > _ClickStoped )
                {
                    return DateTime.Now - _ClickStarted;
                }
                return _ClickStoped - _ClickStarted;
            }
        }
        #endregion 

        #region ctor / dtor
        public TimedRepeatButton()
        {
        }

        static TimedRepeatButton()
        {
            // Overrides the default style key so the control's look comes from a style keyed to
            // this type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata( typeof( Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Controls.TimedRepeatButton ), new FrameworkPropertyMetadata( typeof( Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Controls.TimedRepeatButton ) ) );
        }

        ~TimedRepeatButton()
        {
            // Stops any timer still running when the object is finalized.
            UnsubscribeEvents();
        }
        #endregion ctor / dtor


        #region overrides
        /// <summary>
        /// Capturing the mouse means the release arrives even if the pointer has left the button.
        /// The press itself raises no click; the first one comes after one Interval.
        /// </summary>
        protected override void OnMouseLeftButtonDown( System.Windows.Input.MouseButtonEventArgs e )
        {
            try
            {
                Mouse.Capture( this );
                e.Handled = true;

                IsPressed = true;
                _ClickStarted = DateTime.Now;
                SubscribeEvents();
             }
            catch ( Exception eIn )
            {
                SimpleTrace.Error( eIn.ToString() );
            }
        }

        protected override void OnMouseLeftButtonUp( System.Windows.Input.MouseButtonEventArgs e )
        {
            try
            {
                e.Handled = true;
                // Not pressed here means capture loss or the three-second cutoff already ended the
                // press, so only the capture is released and no click is raised.
                if ( !IsPressed )
                {
                    ReleaseMouseCapture();
                    return;
                }

                IsPressed = false;
                ReleaseMouseCapture();
                // When Interval is zero or less no timer exists; stopping is then skipped.
                UnsubscribeEvents();
                // The stop time is set before OnClick, so the final event's duration runs from
                // press to release and its IsPressed is false.
                _ClickStoped = DateTime.Now;
                OnClick();
            }
            catch ( Exception eIn )
            {
                SimpleTrace.Error( eIn.ToString() );
            }
        }
        /// <summary>
        /// Ending the press here records the stop time but raises no click.
        /// </summary>
        protected override void OnLostMouseCapture( System.Windows.Input.MouseEventArgs e )
        {
            base.OnLostMouseCapture( e );
            if ( IsPressed )
            {
                IsPressed = false;
                UnsubscribeEvents();
                _ClickStoped = DateTime.Now;
            }
        }
        #endregion overrides

        #region private events
        /// <summary>
        /// Runs only while the button is pressed. SubscribeEvents replaces the timer, so the new
        /// Interval applies at once and counting restarts; a value of zero or less stops ticking.
        /// </summary>
        private static void HandleIntervalChanged( DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args )
        {
            TimedRepeatButton button = dependencyObject as TimedRepeatButton;
            if ( button == null || !button.IsPressed )
            {
                return;
            }
            button.SubscribeEvents();
        }

        /// <summary>
        /// When IsRepeating is false and at least 3 s have passed, IsPressed is cleared before the
        /// click and the timer is stopped after it. With Interval 1000, ticks come at roughly 1, 2
        /// and 3 s, and the 3 s tick reports IsPressed false. A later release then raises nothing
        /// more.
        /// </summary>
        private void OnTick( object sender, EventArgs e )
        {
            try
            {
                if ( !IsRepeating )
                {
                    if ( (DateTime.Now - _ClickStarted).TotalSeconds >= 3 )
                    {
                        IsPressed = false;
                    }
                }
                OnClick();
                if ( !IsRepeating )
                {
                    if ( (DateTime.Now - _ClickStarted).TotalSeconds >= 3 )
                    {
                        UnsubscribeEvents();
                    }
                }
            }
            catch ( Exception eIn )
            {
                SimpleTrace.Error( eIn.ToString() );
            }
        }
        #endregion private events

        #region helper method

        /// <summary>
        /// The routed event is raised first, then Command runs with the same args, but only if
        /// CanExecute returns true.
        /// </summary>
        private void OnClick()
        {
            Sydefen.ComponentProvider.ViewModelVisible.ColorShowEditor.TimedClickedEventArgs e = new Sydefen.ComponentProvider.ViewModelVisible.ColorShowEditor.TimedClickedEventArgs(
                Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.Controls.TimedRepeatButton.TimedClickedEvent
                , ClickDuration
                , IsPressed
                );
            RaiseEvent( e );

            if ( Command != null )
            {
                if ( Command.CanExecute( e ) )
                {
                    Command.Execute( e );
                }
            }
        }

        /// <summary>
        /// The null check makes repeated calls do nothing, and clearing _Timer marks that no timer
        /// is running.
        /// </summary>
        private void UnsubscribeEvents()
        {
            if ( _Timer == null )
            {
                return;
            }
            _Timer.Tick -= OnTick;
            _Timer.Stop();
            _Timer = null;

        }

        /// <summary>
        /// Unsubscribing first keeps at most one timer alive. The TimeSpan constructor here reads
        /// Interval as milliseconds.
        /// </summary>
        private void SubscribeEvents()
        {
            UnsubscribeEvents();
            if ( Interval <= 0 )
            {
                return;
            }
            _Timer = new System.Windows.Threading.DispatcherTimer();
            _Timer.Interval = new TimeSpan( 0, 0, 0, 0, Interval );
            _Timer.Tick += OnTick;
            _Timer.Start();
        }
        #endregion helper method

        /// <summary>
        /// _ClickStarted is set on press, _ClickStoped on release or capture loss, and _Timer is
        /// non-null only while ticking.
        /// </summary>
        private DateTime _ClickStarted;
        private System.Windows.Threading.DispatcherTimer _Timer;
        private DateTime _ClickStoped;
    }
}
