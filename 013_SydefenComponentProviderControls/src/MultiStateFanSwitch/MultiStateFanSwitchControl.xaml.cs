/*
 * Hosts the rotary fan switch as a SydefenControl built around the given view model, and swallows
 * mouse-up clicks at its own boundary. Dispose releases the control template together with the
 * base control.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Definitions;
using Sydefen.Definitions.MultiStateFanSwitch;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MultiStateFanSwitch
{
  /// <summary>
  /// SydefenControl für einen Drehschalter
  /// </summary>
  public partial class MultiStateFanSwitchControl : SydefenControl
  {
    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="ecvm">SydefenViewModel des SydefenControls</param>
    public MultiStateFanSwitchControl(SydefenComponentViewModel ecvm) : base(ecvm)
    {
      InitializeComponent();
    }


    /// <summary>
    /// Zerstört das SydefenControl wieder.
    /// </summary>
    public override void Dispose()
    {
      // The base control is disposed first, then the template, whose reference is then dropped.
      base.Dispose();
      this.SydefenComponentControlTemplate.Dispose();
      this.SydefenComponentControlTemplate = null;
    }

    #region Events
    /// <summary>
    /// Marking the mouse-up handled stops handlers further up the tree from reacting to it. Only
    /// the exception message is traced, not the stack.
    /// </summary>
    private void MultiStateFanSwitchControl_OnMouseUp(object sender, MouseButtonEventArgs e)
    {
      try
      {
        if (e != null)
        {
          e.Handled = true;
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.Message);
      }
    }

    #endregion
  }
}
