/*
 * Part of the Torrito component that writes debug text, saves and restores the connection's access
 * token as runtime values, and rebuilds the map from generated property names to channels. The
 * token is stored as two runtime values, "AccessToken" and "AccessTokenExpireData", which
 * RuntimeValuesLoad reads back into _Property_Connection. FillChannelMap walks every channel in
 * _Property_Channels and, for each action the channel supports, derives one or more names through
 * HelperFunctions. Each name is then registered in _channelsBySpName against that channel.
 */
using Sydefen.Component.Communication.Interfaces;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Communication.ComparisonConditions;
using Sydefen.Component.Definitions.Communication.StringFormat;
using Sydefen.Definitions;
using Sydefen.Definitions.Torrito;
using Sydefen.Definitions.RuntimeValues.PhysicalValueDefaults.Temperature;
using Sydefen.Resources;
using System;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.Torrito
{
    public partial class TorritoComponent : SydefenComponent
    {
        /// <summary>
        /// Sends a message to the debug output and optionally to the trace log. Verbose-only
        /// messages are dropped entirely unless the Verbose flag is set.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            // Passes when the message is not verbose-only, or when Verbose is on. For example,
            // verboseOnly=true with Verbose=false skips both outputs.
            if (!verboseOnly || Verbose)
            {
                string output = message;
                // Schreiben der Debug-Meldung in den Debug-SP
                if (_spOutDebug != null)
                {
                    // The debug output is written only when _spOutDebug is present, so messages
                    // before it is set still reach the trace if requested.
                    _spOutDebug.SendValue(output);
                }

                // Trace entries go through SimpleTrace.Error regardless of the message's actual
                // severity.
                if (traceLog)
                {
                    // The "Torrito: " prefix is added only to the trace entry, not to the debug
                    // output property.
                    SimpleTrace.Error("Torrito: " + message);
                }
            }
        }

        private void RuntimeValuesStore(string what)
        {
            // Only the "AccessToken" key triggers any store; any other argument does nothing.
            if(what == "AccessToken")
            {
                // Token and expiry are written together under the same two keys that
                // RuntimeValuesLoad reads.
                SetRTValue("AccessToken", _Property_Connection.AccessToken);
                SetRTValue("AccessTokenExpireData", _Property_Connection.TokenExpiresAt);
            }
        }
        private void RuntimeValuesLoad()
        {
            // An empty or missing stored token leaves _Property_Connection untouched, including
            // its expiry.
            string justAToken = (string)GetRTValue("AccessToken");
            if (!string.IsNullOrEmpty(justAToken))
            {
                _Property_Connection.AccessToken = justAToken;
                DateTime expireDate = (DateTime)GetRTValue("AccessTokenExpireData");
                // DateTime.MinValue is treated as "no stored expiry", so the connection keeps its
                // current TokenExpiresAt in that case.
                if(expireDate != DateTime.MinValue)
                {
                    _Property_Connection.TokenExpiresAt = expireDate;
                }
            }
        }

        /// <summary>
        /// Rebuilds the name-to-channel lookup from scratch from the current _Property_Channels. It
        /// must run again whenever the channel set changes.
        /// </summary>
        void FillChannelMap()
        {
            // Both maps are emptied first so names from removed or renamed channels do not survive
            // a rebuild.
            _channelMapNameToId.Clear();
            _channelsBySpName.Clear();

            string channelName;
            // Each supported action adds its own name or names. A channel supporting several
            // actions therefore appears under several keys, all pointing to the same
            // TorritoChannel.
            foreach (TorritoChannel channel in _Property_Channels.Values)
            {
                if (channel.SupportsAction(Actions.DeviceName))
                {
                    // The third argument selects the suffix that distinguishes this action's name
                    // from the other actions of the same channel.
                    channelName = HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionDeviceName");
                    // The first channel to produce a name keeps it. A later channel yielding the
                    // same name is skipped instead of making Dictionary.Add throw on a duplicate
                    // key.
                    if (!_channelsBySpName.ContainsKey(channelName))
                    {
                        _channelsBySpName.Add(channelName, channel);
                    }
                }
                if (channel.SupportsAction(Actions.Power))
                {
                    channelName = HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPower");
                    if (!_channelsBySpName.ContainsKey(channelName))
                    {
                        _channelsBySpName.Add(channelName, channel);
                    }
                }
                if (channel.SupportsAction(Actions.Light))
                {
                    channelName = HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionLight");
                    if (!_channelsBySpName.ContainsKey(channelName))
                    {
                        _channelsBySpName.Add(channelName, channel);
                    }
                }
                //Ventilation
                if (channel.SupportsAction(Actions.Ventilation))
                {
                    channelName = HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionVentilation");
                    if (!_channelsBySpName.ContainsKey(channelName))
                    {
                        _channelsBySpName.Add(channelName, channel);
                    }
                    // Every ventilation step gets its own name in addition to the general
                    // ventilation name. For example, steps {1, 2, 3} register four keys for this
                    // channel.
                    foreach (int idx in channel.ActionsVentilationSteps)
                    {
                        channelName = HelperFunctions.GetVentilationChannelName(channel.DeviceTypeRaw, channel.Name, idx);
                        if (!_channelsBySpName.ContainsKey(channelName))
                        {
                            _channelsBySpName.Add(channelName, channel);
                        }
                    }
                }
                //ProcessActions
                if (channel.SupportsAction(Actions.ProcessAction))
                {
                    channelName = HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionProcess");
                    if (!_channelsBySpName.ContainsKey(channelName))
                    {
                        _channelsBySpName.Add(channelName, channel);
                    }
                    // Every process action index gets its own name, built by a dedicated helper
                    // rather than by a suffix key.
                    foreach (int idx in channel.ActionsProcessActions)
                    {
                        channelName = HelperFunctions.GetProcessActionSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, idx);
                        if (!_channelsBySpName.ContainsKey(channelName))
                        {
                            _channelsBySpName.Add(channelName, channel);
                        }
                    }
                }
                //ProgramId
                if (channel.SupportsAction(Actions.ProgramId))
                {
                    channelName = HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionPogram");
                    if (!_channelsBySpName.ContainsKey(channelName))
                    {
                        _channelsBySpName.Add(channelName, channel);
                    }
                    // Every program id gets its own name, following the same pattern as the
                    // process actions above.
                    foreach (int idx in channel.ActionsProgramId)
                    {
                        channelName = HelperFunctions.GetProgramIdSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, idx);
                        if (!_channelsBySpName.ContainsKey(channelName))
                        {
                            _channelsBySpName.Add(channelName, channel);
                        }
                    }
                }
                //TargetTemperature
                if (channel.SupportsAction(Actions.TargetTemperature))
                {
                    // Target temperature registers three names, one for each suffix (zone,
                    // temperature and trigger), all mapping to the same channel.
                    channelName = HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureZone");
                    if (!_channelsBySpName.ContainsKey(channelName))
                    {
                        _channelsBySpName.Add(channelName, channel);
                    }
                    channelName = HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTemp");
                    if (!_channelsBySpName.ContainsKey(channelName))
                    {
                        _channelsBySpName.Add(channelName, channel);
                    }
                    channelName = HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionTargetTemperatureTrigger");
                    if (!_channelsBySpName.ContainsKey(channelName))
                    {
                        _channelsBySpName.Add(channelName, channel);
                    }
                }
                //Duration
                if (channel.SupportsAction(Actions.Duration))
                {
                    // Duration registers three names for start hour, start minute and start
                    // trigger. Each is subject to the same first-wins duplicate rule as the names
                    // above.
                    channelName = HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeHour");
                    if (!_channelsBySpName.ContainsKey(channelName))
                    {
                        _channelsBySpName.Add(channelName, channel);
                    }
                    channelName = HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeMinute");
                    if (!_channelsBySpName.ContainsKey(channelName))
                    {
                        _channelsBySpName.Add(channelName, channel);
                    }
                    channelName = HelperFunctions.GetSpNameFromChannelName(channel.DeviceTypeRaw, channel.Name, "<Actions>#SpNameSuffixActionStartTimeTrigger");
                    if (!_channelsBySpName.ContainsKey(channelName))
                    {
                        _channelsBySpName.Add(channelName, channel);
                    }
                }
            }
        }
    }
}
