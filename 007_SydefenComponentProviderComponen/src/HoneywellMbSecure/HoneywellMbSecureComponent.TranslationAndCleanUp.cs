/*
 * Rewrites the part of a dynamic point name after its last '#' with a resource string, and on
 * simulation off starts teardown on a background task. CleanUp disconnects the secure link,
 * detaches its four handlers, sends null on the driver state point, stops the state request timer
 * and sets StopRequested, logging the elapsed milliseconds.
 */
using System;
using System.Threading.Tasks;
using Sydefen.Component.Communication;
using Sydefen.Component.Communication.Facade;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataTypes;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Resources;
using Sydefen.Utils.HoneywellMbSecure;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureComponent : SydefenComponent
    {
        #region Internal stuff / helper functions

        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string result;
            try
            {
                // Without a '#', idx is -1 and Substring throws, so the catch returns spName
                // unchanged; "A#B" becomes "A#" plus the resource text.
                int idx = spName.LastIndexOf("#", StringComparison.Ordinal);
                result = spName.Substring(0, idx) + "#";
                result += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                result = spName;
            }

            return result;
        }

        #endregion

        public override void SimulationOff()
        {
            // CleanUp is not awaited, so base.SimulationOff can run before or during it.
            Task.Factory.StartNew(() => { CleanUp(); });
            base.SimulationOff();
        }

        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name); // do not use EA or DCL here since they are both unregistered by now
            // TickCount is in milliseconds; the later difference gives the duration.
            int start = Environment.TickCount;
            try
            {
                if (_mbSecure != null)
                {
                    _mbSecure.Disconnect();
                    _mbSecure.OnDebugMessage -= MbSecureOnOnDebugMessage;
                    _mbSecure.OnConnection -= _mbSecure_OnConnection;
                    _mbSecure.OnOutOfOrderData -= _mbSecure_OnOutOfOrderData;
                    _mbSecure.OnReConnection -= _mbSecure_OnReConnection;
                }

                if (_spOutDriverState != null)
                    _spOutDriverState.SendValue(null);
                StopStateRequestTimer();

                // Reached only when every earlier step succeeded; an exception skips this flag.
                StopRequested = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name,
                Environment.TickCount - start)); // do not use EA or DCL here since they are both unregistered by now

            // Runs after the catch, so it is sent whether or not cleanup threw.
            PrintMessageToDebugSp("Clean up done.", false, false, false);
        }
    }
}
