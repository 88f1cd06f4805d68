/*
 * Builds display names for dynamic signal points from a resource lookup, and tears down the Chirp
 * connection when simulation stops. SimulationOff starts CleanUp on a background task and then
 * calls the base at once, so base shutdown does not wait for cleanup to finish.
 */
using System;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel;
using Sydefen.ComponentUtils;
using Sydefen.ComponentUtils.Chirp;
using Sydefen.Definitions;
using Sydefen.Definitions.Attributes;
using Sydefen.Utils.TimeTools;

namespace Sydefen.ComponentProvider.Components.Chirp;

public partial class ChirpComponent : SydefenComponent
{
   private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
    {
        try
        {
            // For "Temp_Value" this gives "Temp#" plus the resource text for resKeySuffix. If
            // there is no underscore, pos is -1, Substring throws, and the original name is
            // returned.
            var pos = spName.LastIndexOf("_", StringComparison.Ordinal);
            var initDynNamePart = spName.Substring(0, pos) + "#";
            var description = PDRes.GetString(resKeySuffix);
            return initDynNamePart + description;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            return spName;
        }
    }

    public override void SimulationOff()
    {
        // Exceptions inside CleanUp are caught there, so this background task does not fault from
        // them.
        Task.Factory.StartNew(() => { CleanUp();});
        base.SimulationOff();
    }

    private void CleanUp()
    {
        SimpleTrace.Info("Component CleanUp started: " + this.Name);
        var start = Environment.TickCount;

        try
        {
            StopRequested = true;

            _cyclicTimerProvider?.UnregisterRegisterTimer(_secondTimerGuid);

            if (_chirp != null)
            {
                // Handlers are detached before Close, so events raised while closing no longer
                // reach this component.
                _chirp.OnDebug -= _chirp_OnDebug;
                _chirp.OnConnection -= _chirp_OnConnection;
                _chirp.OnGatewayInfo -= _chirp_OnGatewayInfo;
                _chirp.OnDeviceInfo -= _chirp_OnDeviceInfo;

                _chirp.Close();
                _chirp = null;
            }

            // The connection outputs report disconnected even when no client existed.
            _spOutConnectionApi?.SendValue(false);
            _spOutConnectionEventSystem?.SendValue(false);
            _spOutConnectionOverall?.SendValue(false);
            _DriverState = false;
        }
        catch (Exception ex)
        {
            SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
        }
        // The elapsed time is logged even after an exception.
        SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - start}ms");

        PrintMessageToDebugSp("Clean up done.", false, false);
    }
}
