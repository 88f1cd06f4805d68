/*
 * Stops the timers and closes the Hue connection on a background task whenever the component is
 * turned off, leaves simulation or is disposed. Only TurnOff keeps its task, and TurnOn waits for
 * it before calling the base, so a restart never overlaps that cleanup.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Component.Communication.Facade;
using Sydefen.DataPackets;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
  public partial class PhillipsHueComponent : SydefenComponent
  {
    private Task _TurnOffCleanUp;

    public override void TurnOn()
    {
      // Read into a local so the null check and the Wait use the same task.
      var tPendingCleanUp = _TurnOffCleanUp;
      if (tPendingCleanUp != null)
        tPendingCleanUp.Wait();
      base.TurnOn();
      _DriverOn = _Property_DriverOnOff;
    }

    public override void TurnOff()
    {
      // Started before base.TurnOff, so cleanup runs alongside it.
      var tCleanUp = Task.Factory.StartNew(() => {
        CleanUp();
      });
      _TurnOffCleanUp = tCleanUp;
      
      base.TurnOff();
    }

    public override void SimulationOff()
    {
      var tCleanUp = Task.Factory.StartNew(() => {
        CleanUp();
      });
      
      base.SimulationOff();
    }

    public override void Dispose()
    {
      var tCleanUp = Task.Factory.StartNew(() => {
        CleanUp();
      });
      
      base.Dispose();
    }

    private void CleanUp()
    {
      SimpleTrace.Info("Component CleanUp started: " + Name);
      int testTime = Environment.TickCount;
      // One try covers all four steps, so a throw skips the rest and is only logged.
      try
      {
        StopBridgeConfigCheckTimer();
        StopConnectionTimer();
        StopDimmTimer(null);
        CloseHue();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Component CleanUp Exception: " + Name + " -> " + ex.Message);
      }
      // Elapsed milliseconds, logged even after an exception.
      SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - testTime));
    }
  }
}
