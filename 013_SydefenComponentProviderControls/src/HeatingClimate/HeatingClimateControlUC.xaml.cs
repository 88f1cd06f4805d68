/*
 * Shows a heating/climate mode by moving the "dimmer" element into one of five named visual
 * states. SwitchState defaults to UNKNOWN. Its change callback keeps STANDBY, COMFORT,
 * NIGHT_SET_BACK and HEAT_ANTI_FREEZE as they are and turns every other value into UNKNOWN before
 * ButtonStateChanged applies the state. Clicks on the label or any mode area only raise the
 * bubbling StateEvent. The new mode has to come back through SwitchState from whoever handles that
 * event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sydefen.Definitions;
using Sydefen.Definitions.HeatingClimate;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.HeatingClimate
{
    /// <summary>
    /// Interaktionslogik für HeatingClimateControlUC.xaml
    /// </summary>
    public partial class HeatingClimateControlUC : UserControl
    {
        #region Construction / Deconstruction

        public HeatingClimateControlUC()
        {
            this.InitializeComponent();
            // The change callback does not run for the default UNKNOWN, so the constructor applies
            // "MU" directly to give the dimmer an initial state.
            this.ButtonStateChanged(HeatingClimateState.UNKNOWN);
        }

        #endregion // Construction / Deconstruction

        #region DependyPropertys / Event handling

        /// <summary>
        /// Routed with Bubble strategy under the name "StateEvent", so ancestor elements can listen
        /// without a direct reference to this control.
        /// </summary>
        public static readonly RoutedEvent StateChangeEvent = EventManager.RegisterRoutedEvent(
		"StateEvent",
		RoutingStrategy.Bubble,
		typeof(RoutedEventHandler),
		typeof(HeatingClimateControlUC));

        public event RoutedEventHandler StateEvent
        {
            add { AddHandler(StateChangeEvent, value); }
            remove { RemoveHandler(StateChangeEvent, value); }
        }

        /// <summary>
        /// The args carry no mode. Source is this control, so listeners cannot learn which area was
        /// clicked.
        /// </summary>
        private void RaiseStateEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(HeatingClimateControlUC.StateChangeEvent);
            RaiseEvent(newEventArgs);
        }

        public HeatingClimateState SwitchState
        {
            get
            {
                return (HeatingClimateState)GetValue(SwitchStateProperty);
            }
            set
            {
                SetValue(SwitchStateProperty, value);
            }
        }

        public static readonly DependencyProperty SwitchStateProperty =
           DependencyProperty.Register("SwitchState",
                                        typeof(HeatingClimateState),
                                        typeof(HeatingClimateControlUC),
                                        new PropertyMetadata(HeatingClimateState.UNKNOWN, OnSwitchStatePropertyChanged));

        /// <summary>
        /// Runs only on an actual value change. For example, setting COMFORT passes through
        /// unchanged and shows "M1", while an undefined enum value falls to the default branch and
        /// shows "MU".
        /// </summary>
        private static void OnSwitchStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as HeatingClimateControlUC;
            var switchState = (HeatingClimateState)e.NewValue;

            switch (switchState)
            {
                case HeatingClimateState.STANDBY:
                case HeatingClimateState.COMFORT:
                case HeatingClimateState.NIGHT_SET_BACK:
                case HeatingClimateState.HEAT_ANTI_FREEZE:
                    break;
                default:
                    switchState = HeatingClimateState.UNKNOWN;
                    break;
            }
            control.ButtonStateChanged(switchState);
        }

        #endregion // DependyPropertys / Event handling

        #region private methodes

        /// <summary>
        /// Mapping: COMFORT goes to "M1", STANDBY to "M2", NIGHT_SET_BACK to "M3", HEAT_ANTI_FREEZE
        /// to "M4", and UNKNOWN or anything else to "MU". The names must match visual states
        /// defined for the dimmer in the XAML. The bool returned by GoToElementState is ignored.
        /// </summary>
        private void ButtonStateChanged(HeatingClimateState switchState)
        {
            switch (switchState)
            {
                case HeatingClimateState.UNKNOWN:
                    VisualStateManager.GoToElementState(this.dimmer, "MU", true);
                    break;
                case HeatingClimateState.STANDBY:
                    VisualStateManager.GoToElementState(this.dimmer, "M2", true);
                    break;
                case HeatingClimateState.COMFORT:
                    VisualStateManager.GoToElementState(this.dimmer, "M1", true);
                    break;
                case HeatingClimateState.NIGHT_SET_BACK:
                    VisualStateManager.GoToElementState(this.dimmer, "M3", true);
                    break;
                case HeatingClimateState.HEAT_ANTI_FREEZE:
                    VisualStateManager.GoToElementState(this.dimmer, "M4", true);
                    break;
                default:
                    VisualStateManager.GoToElementState(this.dimmer, "MU", true);
                    break;
            }
        }


        /// <summary>
        /// Each mouse-up handler raises the same StateEvent. Exceptions thrown by subscribers are
        /// logged through SimpleTrace.Error and go no further.
        /// </summary>
        private void Label_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.RaiseStateEvent();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Same as Label_MouseUp: the raised event does not say that the comfort area was clicked.
        /// </summary>
        private void GridComfortState_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.RaiseStateEvent();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same as the other handlers: raises StateEvent and logs any exception.
        /// </summary>
        private void StandByState_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.RaiseStateEvent();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Same as the other handlers: raises StateEvent and logs any exception.
        /// </summary>
        private void GridNightSetbackState_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.RaiseStateEvent();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same as the other handlers: raises StateEvent and logs any exception.
        /// </summary>
        private void GridHeatAntiFreezState_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.RaiseStateEvent();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion // private methodes
    }
}
