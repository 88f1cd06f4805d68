/*
 * Rewrites a dynamic signal-point name by swapping the text after its last '#' for a resource
 * string, and tears down the device connection when simulation is switched off. SimulationOff
 * queues CleanUp on a background task and then calls the base at once, so the base runs without
 * waiting for cleanup to finish.
 */
namespace Sydefen.ComponentProvider.Components.Torrito
{
    using System;
    using System.ComponentModel;
    using Sydefen.Component.Definitions;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Communication;
    using Sydefen.Definitions.Communication.Node;
    using Sydefen.ComponentUtils.Torrito;
    using Sydefen.Utils;

    public partial class TorritoComponent : SydefenComponent
    {
        private string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string newName;
            try
            {
                // With no '#', pos is -1 and Substring throws, so the catch returns spName
                // unchanged; "A#B#old" becomes "A#B#" plus the suffix.
                int pos = spName.LastIndexOf("#", StringComparison.Ordinal);
                newName = spName.Substring(0, pos) + "#";
                string suffix = PDRes.GetString(resKeySuffix);
                newName += suffix;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                newName = spName;
            }
            return newName;
        }

        public override void SimulationOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                this.CleanUp();
            });
            base.SimulationOff();
        }

        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            var tick = Environment.TickCount;
            try
            {
                _Connected = false;
                _spOutConnectionState?.SendValue(_Connected);
                StopRequested = true;
                StopUpdateTimer();
                // Handlers are detached before Close so closing raises nothing into this
                // component, and nulling the field makes a repeated CleanUp skip this block.
                if (_torrito != null)
                {
                    _torrito.OnDebug -= _torrito_OnDebug;
                    _torrito.OnConnectionChanged -= _torrito_OnConnectionChanged;
                    _torrito.Close();
                    _torrito = null;
                }
            }
            catch (Exception e)
            {
                // An exception skips the remaining steps here, but the timing log and debug
                // message below still run.
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
            }
            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - tick}ms");
            PrintMessageToDebugSp("Clean up done.", false, false);
        }
    }
}
