/*
 * Shows a multi-position fan switch whose SwitchState dependency property selects a visual state
 * on the dimmer element, and reports clicks as a bubbling StateEvent routed event. A change to
 * SwitchState goes through OnSwitchStatePropertyChanged, which maps any unknown enum value to
 * Undefined and then calls ButtonStateChanged to pick the visual state name. The constructor
 * applies the starting state itself. Each clickable part raises the same StateEvent, and the event
 * args name no switch position.
 */
using Sydefen.ComponentModel;
using Sydefen.Definitions.MultiStateFanSwitch;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MultiStateFanSwitch
{
  /// <summary>
  /// UserController Klasse für einen Drehschalter
  /// </summary>
  public partial class MultiStateFanSwitchControlUC : UserControl
  {
    /// <summary>
    /// Konstruktor
    /// </summary>
    public MultiStateFanSwitchControlUC()
    {
      // This must run before the state call below, because ButtonStateChanged uses the dimmer
      // element that InitializeComponent assigns.
      InitializeComponent();
      // The change callback only runs on a change, so the default AUTO is applied here.
      ButtonStateChanged(SwitchState);
    }
    
    /// <summary>
    /// Event-Handler für das StateChanged-Event
    /// </summary>
    public event RoutedEventHandler StateEvent
    {
      // Handlers go onto the routed event registered below, so an ancestor element can also listen
      // as the event bubbles up.
      add { AddHandler(StateChangeEvent, value); }
      remove { RemoveHandler(StateChangeEvent, value); }
    }

    private void RaiseStateEvent()
    {
      // The args hold only the routed event, and RaiseEvent fills in this control as source; no
      // switch position is passed.
      RoutedEventArgs args = new RoutedEventArgs(StateChangeEvent);
      RaiseEvent(args);
    }
    
    /// <summary>
    /// Stellt die RoutedEvent für StateChangeEvent als statische Membervariable zur Verfügung.
    /// </summary>
    public static readonly RoutedEvent StateChangeEvent = 
      EventManager.RegisterRoutedEvent("StateEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
        typeof(MultiStateFanSwitchControlUC));
    
    /// <summary>
    /// DependencyProperty für den Schalterzustand
    /// </summary>
    public static readonly DependencyProperty SwitchStateProperty =
      DependencyProperty.Register("SwitchState", typeof(MultiStateFanSwitchState), typeof(MultiStateFanSwitchControlUC),
        new PropertyMetadata(MultiStateFanSwitchState.AUTO, OnSwitchStatePropertyChanged));

    /// <summary>
    /// Zugriff auf die Dependency-Property
    /// </summary>
    public MultiStateFanSwitchState SwitchState
    {
      get { return (MultiStateFanSwitchState) GetValue(SwitchStateProperty); }
      set { SetValue(SwitchStateProperty, value); }
    }

    private static void OnSwitchStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var d1 = d as MultiStateFanSwitchControlUC;

      // Values outside the six listed members fall to the default branch. For example,
      // (MultiStateFanSwitchState)99 becomes Undefined and is shown as state "MU".
      MultiStateFanSwitchState tempState = (MultiStateFanSwitchState) e.NewValue;
      switch (tempState)
      {
        case MultiStateFanSwitchState.AUTO:
        case MultiStateFanSwitchState.Undefined:
        case MultiStateFanSwitchState.O:
        case MultiStateFanSwitchState.Istate:
        case MultiStateFanSwitchState.IIstate:
        case MultiStateFanSwitchState.IIIstate:
          break;
        default:
          tempState = MultiStateFanSwitchState.Undefined;
          break;
      }

      d1.ButtonStateChanged(tempState);
    }

    private void ButtonStateChanged(MultiStateFanSwitchState switchState)
    {
      // The visual state names do not follow enum order: AUTO maps to M2 and O to M1. With no
      // default branch, an unlisted value leaves the current state as it is.
      switch (switchState)
      {
        case MultiStateFanSwitchState.Undefined:
          // Passing true lets the visual state manager play the transitions defined between these
          // states.
          VisualStateManager.GoToElementState(this.dimmer, "MU", true);
          break;
        case MultiStateFanSwitchState.AUTO:
          VisualStateManager.GoToElementState(this.dimmer, "M2", true);
          break;
        case MultiStateFanSwitchState.O:
          VisualStateManager.GoToElementState(this.dimmer, "M1", true);
          break;
        case MultiStateFanSwitchState.Istate:
          VisualStateManager.GoToElementState(this.dimmer, "M3", true);
          break;
        case MultiStateFanSwitchState.IIstate:
          VisualStateManager.GoToElementState(this.dimmer, "M4", true);
          break;
        case MultiStateFanSwitchState.IIIstate:
          VisualStateManager.GoToElementState(this.dimmer, "M5", true);
          break;
      }
    }

    #region Events

    /// <summary>
    /// Handlers run synchronously inside RaiseEvent, so an exception from a listener is caught and
    /// traced here instead of escaping the input event.
    /// </summary>
    private void Label_MouseUp(object sender, MouseButtonEventArgs e)
    {
      try
      {
        RaiseStateEvent();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// This works the same as the label handler. The click position itself is not forwarded.
    /// </summary>
    private void AutoState_MouseUp(object sender, MouseButtonEventArgs e)
    {
      try
      {
        RaiseStateEvent();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void OState_MouseUp(object sender, MouseButtonEventArgs e)
    {
      try
      {
        RaiseStateEvent();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void IState_MouseUp(object sender, MouseButtonEventArgs e)
    {
      try
      {
        RaiseStateEvent();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void IIState_MouseUp(object sender, MouseButtonEventArgs e)
    {
      try
      {
        RaiseStateEvent();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void IIIState_MouseUp(object sender, MouseButtonEventArgs e)
    {
      try
      {
        RaiseStateEvent();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }


    #endregion Events
  }
}
