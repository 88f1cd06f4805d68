/*
 * Handles the component's lifecycle: turning on copies a property into the driver flag, while
 * turning off, leaving simulation or disposing each start a background cleanup that stops the
 * connection timer, closes the connection and logs how long that took. A recursive helper flattens
 * a control tree into a UUID-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.Loxone;

namespace Sydefen.ComponentProvider.Components.Loxone
{
    public partial class LoxoneComponent : SydefenComponent
    {
        private static void AddControlsWithSubcontrols(Control control, Dictionary<string, Control> allControls)
        {
            // Existing keys are skipped, but the recursion below still visits that control's
            // subcontrols.
            if (!allControls.ContainsKey(control.UuidString)) allControls.Add(control.UuidString, control);
            foreach (var subcontrol in control.Subcontrols.Values)
            {
                AddControlsWithSubcontrols(subcontrol, allControls);
            }
        }
        public override void TurnOn()
        {
            base.TurnOn();
            _DriverOn = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            // Cleanup runs on a separate task, so the base call does not wait for it and may
            // return first.
            Task.Factory.StartNew(() => CleanUp());
            base.TurnOff();
        }

        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }

        public override void Dispose()
        {
            Task.Factory.StartNew(() => CleanUp());
            base.Dispose();
        }

        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);

            int start = Environment.TickCount;

            try
            {
                StopConnectionTimer();
                CloseLoxone();
            }
            catch (Exception ex)
            {
                // Failures are only logged; if stopping the timer throws, closing is skipped.
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - start));
        }
    }
}
