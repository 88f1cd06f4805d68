/*
 * Holds private helper types for database IDs, meter samples and consumption plots, together with
 * the routine that prepares an OCPP charge station after it connects. InitializeStation resets
 * per-connector measurements and reads the station's configuration, storing it in files. It
 * optionally pushes differing configuration keys, reads the local list version and requests boot
 * and status messages. It can then clear charging profiles, apply availability and maximum current
 * per connector, and check the local authorization list. Several steps stop early if the
 * connection drops, and any exception is caught and only logged, so a failed initialization never
 * propagates to the caller.
 */
using Sydefen.Component.Definitions.GlobalCondition;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Component.Definitions;
using NLua;
using NLua.Exceptions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.AnalogMux;
using System.Linq;
using System.IO;
using Sydefen.Definitions.Info;
using Sydefen.Resources;

using Cyteza.Falcon;
using Cyteza.Falcon.Sdk;

using Newtonsoft.Json;
using Sydefen.DataPackets.Communication;

using System.Threading;
using Packets = Sydefen.ComponentUtils.HttpListener;

using Sydefen.Definitions.Paths;
using Sydefen.Utils;
using Sydefen.ComponentUtils.OCPP.V16;
using Sydefen.Definitions.Access;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.Level3;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.IR;
using Sydefen.Definitions.Alarm;
using Sydefen.Definitions.DMX.ENUMs; 
using ARS = Sydefen.ComponentUtils.OCPP.V16.RemoteTrigger.TriggerMessageRequestRequestedMessage;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        /// <summary>
        /// Both IDs default to -1, which marks them as not yet assigned.
        /// </summary>
        private class DbIdData
        {
            public long DBID = -1;
            public long TXID = -1;
        }

        /// <summary>
        /// Pairs one sampled meter value with the time it was taken.
        /// </summary>
        private class MeassureData
        {
            public DateTimeOffset timestamp;
            public Sydefen.ComponentUtils.OCPP.V16.Core.SampledValue data;
        }

        /// <summary>
        /// Each plot is kept both as a local file path and as a URL for HTTP access.
        /// </summary>
        private class ConsumptionPlotInfo
        {
            public string LocalFilename;
            public string HttpUrl;
        }

        private class ConsumptionPlots
        {
            /// <summary>
            /// Monthly plots are keyed by an integer, with separate slots for the current and last
            /// month and year and for the multi-year plot.
            /// </summary>
            public Dictionary<int, ConsumptionPlotInfo> Monthly = new Dictionary<int, ConsumptionPlotInfo>();
            public ConsumptionPlotInfo CurrentMonth;
            public ConsumptionPlotInfo LastMonth;
            public ConsumptionPlotInfo CurrentYear;
            public ConsumptionPlotInfo LastYear;
            public ConsumptionPlotInfo Years;
        }

        private enum ConsumptionPlotType
        {
            DaysOfMonth = 0,
            MonthsOfYear = 1,
            Years = 2
        }

        /// <summary>
        /// Steps run in a fixed order. Configuration is read before anything is changed, the
        /// connection is re-checked before the list version is queried, and per-connector commands
        /// run after profiles are cleared.
        /// </summary>
        private void InitializeStation(OCPPChannel station, bool triggeredByBootNotification)
        {
            var ChargePoint = GetConnection(station);
            try
            {
                // The loop includes connector 0, which in OCPP 1.6 addresses the charge point as a
                // whole. For a station with 2 connectors it resets indexes 0, 1 and 2.
                for (int i = 0; i <= station.NumberOfConenctors; ++i)
                {
                    ResetMeassurementValues(station, i, true);
                }

                // After a boot notification the station waits one second before sending requests;
                // other callers proceed immediately.
                if (triggeredByBootNotification)
                {
                    System.Threading.Thread.Sleep(1000);
                }

                var storeDir = PathDef.SydefenServiceFolder + @"\OCPP\ConfigFiles";
                if (!Directory.Exists(storeDir))
                {
                    Directory.CreateDirectory(storeDir);
                }

                // This file name passes the StationId through ReplaceCharactersNotAllowedInFileSystem,
                // the same as the files saved below, so the existence checks below match those files.
                var storeFileName = Path.Combine(storeDir, StringFunctions.ReplaceCharactersNotAllowedInFileSystem(station.StationId) + ".cfg");
                Dictionary<string, string> newConfig = null;

                ComponentUtils.OCPP.V16.Core.GetConfigurationResponse configResponse;
                string errMsg;
                // If reading the configuration fails, every configuration-related step below is
                // skipped, and the code logs and continues with the trigger-message and profile
                // steps.
                if (_ocpp.GetConfiguration(ChargePoint, null, out configResponse, out errMsg))
                {
                    GetRequiredConfigValues(station, configResponse);

                    newConfig = ParseConfiguration(configResponse, false);
                    // The "_all_latest" file is overwritten on every successful read. The
                    // "_original" and plain ".cfg" files are written only while the plain ".cfg"
                    // file does not exist, which normally means the first initialization.
                    SaveConfiguration(newConfig, Path.Combine(storeDir, StringFunctions.ReplaceCharactersNotAllowedInFileSystem(station.StationId) + "_all_latest.cfg"));

                    // The "_original" file is written before the ".cfg" check, so all three checks
                    // see the same missing file on a first run.
                    if (!File.Exists(storeFileName))
                    {
                        SaveConfiguration(newConfig, Path.Combine(storeDir, StringFunctions.ReplaceCharactersNotAllowedInFileSystem(station.StationId) + "_original.cfg"));
                    }

                    //store this not as complete but just known values, so we trigger the set of all known differences
                    if (!File.Exists(storeFileName))
                    {
                        SaveConfiguration(ParseConfiguration(configResponse, false), Path.Combine(storeDir, StringFunctions.ReplaceCharactersNotAllowedInFileSystem(station.StationId) + "_original.cfg"));
                    }

                    if (!File.Exists(storeFileName))
                    {
                        // Only this file is produced with the second argument of
                        // ParseConfiguration set to true.
                        SaveConfiguration(ParseConfiguration(configResponse, true), Path.Combine(storeDir, StringFunctions.ReplaceCharactersNotAllowedInFileSystem(station.StationId) + ".cfg"));
                    }


                    if (station.SetConfigurationOnConnection)
                    {
                        if (!string.IsNullOrEmpty(station.ConfigFile))
                        {
                            // A configured file name replaces the default station file, relative
                            // to the same directory.
                            storeFileName = Path.Combine(storeDir, station.ConfigFile);
                        }

                        var configToSet = ReadConfiguration(station,storeFileName);

                        int configurationsTried = 0;
                        int configurationChanges = 0;

                        // Only keys the station itself reported are considered; keys present only
                        // in the file are never sent.
                        foreach (var group in newConfig.Keys)
                        {
                            string newValue;
                            // Keys whose target value is empty are not sent even when they differ.
                            if (ConfigKeyIsDifferent(configToSet, newConfig, group, out newValue) && !string.IsNullOrEmpty(newValue))
                            {
                                // If the connection drops mid-loop, the method returns at once and
                                // skips the statistics line and all later steps.
                                if (_ocpp == null || ChargePoint.channel == null || !ChargePoint.channel.Connected)
                                {
                                    return;
                                }

                                ComponentUtils.OCPP.V16.Core.ChangeConfigurationResponse resp = null;
                                bool successful = _ocpp.SetConfiguration(ChargePoint, group, newValue, out resp, out errMsg);

                                PrintMessageToDebugSp($"{GetDebugHeader(ChargePoint)} (InitializeStation) Set Configuration <{group}> from {newConfig[group]} to {newValue} on connection. Result = {(resp != null ? resp.Status.ToString() : successful.ToString())} {(string.IsNullOrEmpty(errMsg) ? "" : $" ({errMsg})")}");

                                configurationsTried++;
                                if (successful)
                                {
                                    configurationChanges++;
                                }
                            }
                        }

                        // Example: the station reports 40 keys, 3 differ with a non-empty target
                        // and 2 calls succeed. This logs WritableConfigCount=40,
                        // ChangedConfigCount=3 and SuccessCount=2.
                        PrintMessageToDebugSp($"{GetDebugHeader(ChargePoint)} (InitializeStation) Configuration on connection -> Statistics: WritableConfigCount={newConfig.Count} ChangedConfigCount={configurationsTried} SuccessCount={configurationChanges}");
                    }

                    // This check runs even when no configuration was pushed, so a lost connection
                    // ends initialization before the local list version is queried.
                    if (_ocpp == null || ChargePoint.channel == null || !ChargePoint.channel.Connected)
                    {
                        return;
                    }

                    int globalLocalListVersion;
                    ComponentUtils.OCPP.V16.ListManagement.GetLocalListVersionResponse localListContent;
                    if (_ocpp.GetLocalListVersion(ChargePoint, out globalLocalListVersion, out localListContent, out errMsg))
                    {
                        // The global local list version is published on the station's list-version
                        // shared property.
                        SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, nameof(OCPPChannel.SpNameSuffixLocalListVersion))), globalLocalListVersion, true);
                    }
                }
                else
                {
                    PrintMessageToDebugSp($"{GetDebugHeader(ChargePoint)} (InitializeStation) Error reading configuration. Result = {(configResponse != null ? configResponse.Result.ToString() : "")} {(string.IsNullOrEmpty(errMsg) ? "" : $" ({errMsg})")}",false,false);
                }

                // Both the station capability and the extended setting must be enabled.
                if (station.SupportsTriggerMessage && station.ExtendedSettingsToUse.RequestBootAndStatusMessagesOnConnection)
                {
                    // A BootNotification is requested only when initialization was not itself
                    // started by one.
                    if (!triggeredByBootNotification)
                    {
                        TriggerMessage(ChargePoint, null, ARS.BootNotification);
                    }

                    // Per-connector mode sends one StatusNotification request for each index 0..N.
                    // Otherwise a single request without a connector ID is sent.
                    if (ChargePoint.channel.ExtendedSettingsToUse.RequestStatusPerConnector)
                    {
                        for (int i = 0; i <= station.NumberOfConenctors; ++i)
                        {
                            TriggerMessage(ChargePoint, i, ARS.StatusNotification);
                        }
                    }
                    else
                    {
                        TriggerMessage(ChargePoint, null, ARS.StatusNotification);
                    }
                }

                // The flag keeps profiles from being cleared a second time when both the global
                // option and the station's extended setting ask for it.
                bool alreadyClearedProfiles = false;

                if (_Property_ClearProfilesOnInit)
                {
                    ClearProfiles(ChargePoint);
                    alreadyClearedProfiles = true;
                }

                //now we have to set the current values via command, not config
                if (_Property_InitializeStations)
                {
                    if (station.ExtendedSettingsToUse.ClearProfilesBeforeSet && !alreadyClearedProfiles)
                    {
                        ClearProfiles(ChargePoint);
                    }

                    //Make sure to only iterate from station/connector max to min to ensure that a global availability change is done first.
                    //If the global availability changes, all of the connectors have to be set enabled as well, or all of them disabled if global is set disabled.
                    for (int i = station.NumberOfConenctors; i >= 0; --i) 
                    {
                        /***************************
                         * Change availability to operative or inoperative
                         ***************************/
                        //Do not set enable if the OCPP client was disabled by a remote controller for maintainance
                        if (station.GetDisabledState(i) != OCPPChannel.DisableSource.ManualDisabledRemote)
                        {
                            // Any disabled state other than Enabled (and other than the
                            // remote-maintenance case excluded above) maps to Inoperative.
                            var newState = station.GetDisabledState(i) == OCPPChannel.DisableSource.Enabled ? ComponentUtils.OCPP.V16.Core.ChangeAvailabilityRequestType.Operative : ComponentUtils.OCPP.V16.Core.ChangeAvailabilityRequestType.Inoperative;
                            bool successful = SetEnableSystem(station, i, ChargePoint, newState, true);
                            PrintMessageToDebugSp($"{GetDebugHeader(ChargePoint, i)} (InitializeStation) Requested buffered SetEnable command for connector {i}. Result = {successful}");
                        }
                        else
                        {
                            PrintMessageToDebugSp($"{GetDebugHeader(ChargePoint, i)} (InitializeStation) Do not send ChangeAvalibility() request for connector {i} as the connector/system was disabled by the remote controller");
                        }

                        /***************************
                         * Change Max Current
                         ***************************/
                        double? maxCur = station.GetMaxCurrent(i);
                        // Connectors with no configured maximum current get no current command.
                        if (maxCur != null)
                        {
                            if (i == 0 && maxCur == station.MinCurrent)
                            {
                                PrintMessageToDebugSp($"{GetDebugHeader(ChargePoint, i)} (InitializeStation) Do not set max current for con 0 (as it is min current and may not be set explicitly) to avoid problems with a profile on system level", false, false);
                                // The continue statement only skips the current command for
                                // connector 0; its availability request has already been sent
                                // above.
                                continue;
                            }

                            string setMaxCurrErrMsg;

                            bool successful = SetMaxCurrent_CheckRamp(station, i, ChargePoint, maxCur.Value, $"InitializeStation()", out setMaxCurrErrMsg);
                            PrintMessageToDebugSp($"{GetDebugHeader(ChargePoint, i)} (InitializeStation) Requested buffered SetMaxCurrent command for connector {i} Result = {successful} {(string.IsNullOrEmpty(setMaxCurrErrMsg) ? "" : $" ({setMaxCurrErrMsg})")}");
                        }
                    }
                }

                bool bNewLocalListNeeded;
                // The runtime lists and version stores are saved only when the check succeeds and
                // reports that a new local list was needed.
                if (CheckSetLocalList(station, ChargePoint, out bNewLocalListNeeded))
                {
                    if (bNewLocalListNeeded)
                    {
                        RuntimeValuesStore(nameof(PerChannelLists));
                        RuntimeValuesStore(nameof(PerChannelGlobalListVersions));
                        RuntimeValuesStore(nameof(PerChannelLocalListVersions));
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with their message only and are not rethrown, so steps
                // after the failing call are silently skipped.
                PrintMessageToDebugSp("(InitializeStation) Exception: "+ex.Message, true, false);
            }
        }
    }
}
