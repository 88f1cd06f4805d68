/*
 * Handles the component's lifecycle. Turning on copies a driver property into the live driver
 * flag. Turning off, stopping simulation and disposing each start CleanUp on a background task,
 * then call the base implementation without waiting for it. CleanUp stops the timers, closes, and
 * logs how long this took.
 */
using System.Timers;
using System;
using Sydefen.Component.Definitions;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Utils;
using Newtonsoft.Json;
using Task = System.Threading.Tasks.Task;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
    public partial class ZigbeeLightLinkComponent : SydefenComponent
    {
        #region Common Functions

        /// <summary>
        /// Overridden, life simulation starts 
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            // Runs after base.TurnOn, so the driver flag takes the property's value each time the
            // component is switched on.
            _DriverOn = _Property_DriverOnOff;
        }


        /// <summary>
        /// Overridden
        /// </summary>
        public override void TurnOff()
        {

            // CleanUp is not awaited, so base.TurnOff may run before or while the timers stop and
            // Close runs.
            Task.Factory.StartNew( ( ) =>
            CleanUp() );
            base.TurnOff();

        }

        /// <summary>
        /// Overridden
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => 
            CleanUp() );
            base.SimulationOff();
        }  


        /// <summary>
        /// Disposal of object
        /// </summary>
        public override void Dispose()
        {

            Task.Factory.StartNew(() => 
            CleanUp() );

            base.Dispose();

        }
        #endregion
        #region Private Functions

        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int t = Environment.TickCount;
            // An exception skips the remaining steps and is only logged, not rethrown.
            try
            {
                StopBridgeConfigCheckTimer() ;
                StopConnectionTimer();
                StopDimmTimer( null );
                Close();
                
            }
            catch (Exception e)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
            }
            // The elapsed time is a TickCount difference, for example 1500 minus 1200 gives 300ms.
            // It is logged even after an exception.
            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount -t}ms");
        }
        #endregion
    }
}
