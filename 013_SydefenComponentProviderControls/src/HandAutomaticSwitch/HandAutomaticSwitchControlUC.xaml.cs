/*
 * Shows a hand/automatic switch state by moving the "dimmer" element into a named visual state.
 * SwitchState is the input. Its change callback turns any value outside Manual_Off, AUTO and ON
 * into UNKNOWN and then calls ButtonStateChanged to pick the visual state. Mouse-ups on the label
 * and on each state area do not change SwitchState. Each one raises the bubbling StateEvent, and
 * an ancestor that listens must decide the next state and write it back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sydefen.Definitions;
using Sydefen.Definitions.HandAutomaticSwitch;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.HandAutomaticSwitch
{
    /// <summary>
    /// Interaktionslogik für HandAutomaticSwitchControlUC.xaml
    /// </summary>
    public partial class HandAutomaticSwitchControlUC : UserControl
    {
        #region Construction / Deconstruction

        /// <summary>
        /// Like the heating control, an initial visual state is applied for the default ON, so a
        /// state ellipse shows before SwitchState first changes.
        /// </summary>
        public HandAutomaticSwitchControlUC()
        {
            this.InitializeComponent();
            // At construction SwitchState still holds its default ON, so the dimmer starts in
            // "M3".
            this.ButtonStateChanged(this.SwitchState);
         }

        #endregion // Construction / Deconstruction

        #region DependyPropertys / Event handling

        /// <summary>
        /// Bubble routing lets any ancestor element subscribe to this event by the name
        /// "StateEvent".
        /// </summary>
        public static readonly RoutedEvent StateChangeEvent = EventManager.RegisterRoutedEvent(
		"StateEvent",
		RoutingStrategy.Bubble,
		typeof(RoutedEventHandler),
		typeof(HandAutomaticSwitchControlUC));

        public event RoutedEventHandler StateEvent
        {
            add { AddHandler(StateChangeEvent, value); }
            remove { RemoveHandler(StateChangeEvent, value); }
        }

        /// <summary>
        /// The args carry only the routed event, and RaiseEvent sets their Source to this control.
        /// Handlers cannot tell which part was clicked.
        /// </summary>
        private void RaiseStateEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(HandAutomaticSwitchControlUC.StateChangeEvent);
            RaiseEvent(newEventArgs);
        }

        public HandAutomaticSwitchState SwitchState
        {
            get
            {
                return (HandAutomaticSwitchState)GetValue(SwitchStateProperty);
            }
            set
            {
                SetValue(SwitchStateProperty, value);
            }
        }

        /// <summary>
        /// Defaults to ON. The change callback only runs on a change, so the constructor applies the
        /// indicator for the default.
        /// </summary>
        public static readonly DependencyProperty SwitchStateProperty =
           DependencyProperty.Register("SwitchState",
                                        typeof(HandAutomaticSwitchState),
                                        typeof(HandAutomaticSwitchControlUC), new UIPropertyMetadata(HandAutomaticSwitchState.ON, OnSwitchStatePropertyChanged));

        /// <summary>
        /// WPF calls this only when the value actually changes. UNKNOWN and any enum value not
        /// listed, such as an out-of-range integer cast to the enum, go through the default branch
        /// as UNKNOWN and show "MU".
        /// </summary>
        private static void OnSwitchStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as HandAutomaticSwitchControlUC;
            var switchState = (HandAutomaticSwitchState)e.NewValue;

            switch (switchState)
            {
                case HandAutomaticSwitchState.Manual_Off:
                case HandAutomaticSwitchState.AUTO:
                case HandAutomaticSwitchState.ON:
                    break;
                default:
                    switchState = HandAutomaticSwitchState.UNKNOWN;
                    break;
            }
            control.ButtonStateChanged(switchState);
        }

        #endregion // DependyPropertys / Event handling

        #region private methodes

        /// <summary>
        /// Mapping: ON goes to "M3", AUTO to "M2", Manual_Off to "M1", and UNKNOWN or anything else
        /// to "MU". These state names must exist on the dimmer in the XAML. GoToElementState
        /// returns false when a name is missing, and that result is ignored, so a wrong name fails
        /// silently. Passing true plays the defined transitions.
        /// </summary>
        private void ButtonStateChanged(HandAutomaticSwitchState switchState)
        {
            switch (switchState)
            {
                case HandAutomaticSwitchState.UNKNOWN:
                    VisualStateManager.GoToElementState(this.dimmer, "MU", true);
                    break;
                case HandAutomaticSwitchState.ON:
                    VisualStateManager.GoToElementState(this.dimmer, "M3", true);
                    break;
                case HandAutomaticSwitchState.AUTO:
                    VisualStateManager.GoToElementState(this.dimmer, "M2", true);
                    break;
                case HandAutomaticSwitchState.Manual_Off:
                    VisualStateManager.GoToElementState(this.dimmer, "M1", true);
                    break;
                default:
                    VisualStateManager.GoToElementState(this.dimmer, "MU", true);
                    break;
            }
        }

        /// <summary>
        /// Each mouse-up handler raises the same event. Any exception thrown by a subscriber is
        /// logged through SimpleTrace.Error and goes no further out of the mouse event.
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
        /// Same behaviour as Label_MouseUp: the clicked area does not affect the raised event.
        /// </summary>
        private void AutoState_MouseUp(object sender, MouseButtonEventArgs e)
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
        private void OState_MouseUp(object sender, MouseButtonEventArgs e)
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
        private void IState_MouseUp(object sender, MouseButtonEventArgs e)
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
