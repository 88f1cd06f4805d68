using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Definitions.LinearGauge;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.LinearGauge
{
  /// <summary>
  /// SydefenControl für ein Linear Gauge
  /// </summary>
  public partial class LinearGaugeControl : SydefenControl
  {
    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="ecvm">SydefenViewModel des SydefenControls</param>
    public LinearGaugeControl(SydefenComponentViewModel ecvm) : base(ecvm)
    {
      this.InitializeComponent();
    }
    
    
    /// <summary>
    /// Zerstört das SydefenControl wieder.
    /// </summary>
    public override void Dispose()
    {
      // The template is disposed and released before the base class is disposed, which is the
      // reverse of the fan switch control.
      this.SydefenComponentControlTemplate.Dispose();
      this.SydefenComponentControlTemplate = null;
      base.Dispose();
    }

    
  }
}
