/*
 * Hosts a hardware monitor grid in a Sydefen control and, once WPF has initialized it, groups the
 * grid rows by three columns in nested order.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.HardwareMonitor
{
    /// <summary>
    /// Interaktionslogik für HardwareMonitorControl.xaml
    /// </summary>
    public partial class HardwareMonitorControl : SydefenControl
    {
        public HardwareMonitorControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            try
            {
                // Each GroupBy call nests under the previous one: hardware type, then hardware
                // name, then sensor type.
                HwMonitorGridControl.GroupBy(ColHwType, false);
                HwMonitorGridControl.GroupBy(ColHwName, false);
                HwMonitorGridControl.GroupBy(ColHardwareSensorType, false);
            }
            catch (Exception ex)
            {
                // A grouping failure is only logged, so the control still loads with whatever
                // grouping succeeded.
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
