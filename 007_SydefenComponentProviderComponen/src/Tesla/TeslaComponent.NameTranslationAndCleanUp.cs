/*
 * Turns names of the form prefix#Category…#suffix into localized text and shuts the component down
 * when simulation is switched off. TranslateDynSpName keeps the text before the first '#',
 * replaces the middle segment with the localized category, and replaces the tail with the
 * localized resKey. SimulationOff starts CleanUp on a separate task, which sets the stop flag,
 * detaches the delayed-update timer, waits up to two seconds for the update thread, and then
 * closes the Tesla connection.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider;
using Sydefen.ComponentUtils.Tesla;
using Sydefen.Definitions;
using Sydefen.DataPackets;
using Sydefen.Definitions.Logger;
using Sydefen.DMX;
using Sydefen.Utils;
using System;

using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;


using iccp = Sydefen.ComponentProvider.InterComponentCommunicationProtokoll;
using dat = Sydefen.Definitions.Attributes;


namespace Sydefen.ComponentProvider.Components.Tesla
{
    /// <summary>
    /// Sammlung von Tesla-Daten.
    /// </summary>
    public partial class TeslaComponent : SydefenComponent, IDataConfigAccess
    {
        private static String TranslateDynSpName(String spName, String resKey)
        {
            String res = spName;

            try
            {

                // With no '#' IndexOf gives -1, and with only one '#' both indices match. Either
                // way a Substring call throws, and the catch returns spName unchanged.
                Int32 indexKeyStart = spName.IndexOf("#");
                Int32 indexKeyEnd = spName.LastIndexOf("#");

                String subKeyInProcess = spName.Substring(0, indexKeyStart);
                // Example: "Car1#ChargeState.Level#x" gives prefix "Car1" and middle
                // "ChargeState.Level". The result is "Car1#" + the localized Tesla.ChargeState +
                // "#" + the localized resKey, and "x" is dropped.
                String teslaResKeyWithType = spName.Substring(indexKeyStart + 1, indexKeyEnd - indexKeyStart - 1);

                // A middle segment that matches none of these prefixes leaves res as spName.
                if (teslaResKeyWithType.StartsWith("ChargeState"))
                {
                    res = subKeyInProcess + "#" + PDRes.GetString("Tesla.ChargeState") + "#" + PDRes.GetString(resKey);
                }
                else if (teslaResKeyWithType.StartsWith("ClimateState"))
                {
                    res = subKeyInProcess + "#" + PDRes.GetString("Tesla.ClimateState") + "#" + PDRes.GetString(resKey);
                }
                else if (teslaResKeyWithType.StartsWith("DriverAndPosition"))
                {
                    res = subKeyInProcess + "#" + PDRes.GetString("Tesla.DriverAndPosition") + "#" + PDRes.GetString(resKey);
                }
                else if (teslaResKeyWithType.StartsWith("Tasks"))
                {
                    res = subKeyInProcess + "#" + PDRes.GetString("Tesla.Tasks") + "#" + PDRes.GetString(resKey);
                }
                else if (teslaResKeyWithType.StartsWith("VehicleState"))
                {
                    res = subKeyInProcess + "#" + PDRes.GetString("Tesla.VehicleState") + "#" + PDRes.GetString(resKey);
                }
                else if (teslaResKeyWithType.StartsWith("VehicleConfiguration"))
                {
                    res = subKeyInProcess + "#" + PDRes.GetString("Tesla.VehicleConfiguration") + "#" + PDRes.GetString(resKey);
                }
            }
            catch (Exception exe)
            {
                SimpleTrace.Error(exe.ToString());
                res = spName;
            }

            return res;
        }


        public override void SimulationOff()
        {
            // CleanUp can block for about two seconds, so it runs on its own task.
            // base.SimulationOff therefore may return before cleanup finishes.
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            Int32 t0 = Environment.TickCount;

            try
            {
                _StopRequested = true;

                if (_TimerDelaydUpdateRequest != null)
                {
                    // Removing with a new delegate instance works because delegates compare equal
                    // by target and method.
                    _TimerDelaydUpdateRequest.Elapsed -= new ElapsedEventHandler(_TimerDelaydUpdateRequest_Elapsed);
                    _TimerDelaydUpdateRequest.Stop();
                    _TimerDelaydUpdateRequest = null;
                }


                int t1 = Environment.TickCount;
                // Polls every 100 ms, for at most 2000 ms counted from t1.
                while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(t1, 2000))
                {
                    Thread.Sleep(100);
                }
                if (_UpdateThreadWorking)
                {
                    // Abort is reached only if the update thread is still marked as working after
                    // the timeout.
                    _UpdateThread?.Abort();
                }

                _tesla?.Close();

                _UpdateThread = null;
            }
            catch (Exception exe)
            {
                // Any exception skips the remaining steps but is logged only at Info level. The
                // timing log and the debug message still run.
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + exe.Message);
            }

            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - t0));

            PrintMessageToDebugSp("Clean up done.", false);
       }
    }
}
