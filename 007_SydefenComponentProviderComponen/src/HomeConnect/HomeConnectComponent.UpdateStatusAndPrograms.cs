/*
 * Polls the Home Connect cloud for each configured channel and pushes what it reads into shared
 * properties. It also forwards connection and debug events from the client object to the
 * component's own outputs. UpdateData fetches the appliance list once, matches appliances to
 * channels by id and publishes the online flag. For connected appliances it then runs the status,
 * settings, available programs, selected program and active program updates in that order. The
 * program updates store the program key on the channel and build an option dictionary, which
 * UpdateOptionSps turns into per-option state values, while UpdateAvailableProgramOptions fetches
 * the allowed options with their min and max. Many sends are gated by channel.ValueChanged under a
 * string key, whereas the progress, time and constraint outputs are sent on every pass.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Connection;
using Sydefen.ComponentUtils.HomeConnect;
using ActiveProgram = Sydefen.ComponentUtils.HomeConnect.ActiveProgram;
using AvailableOptions = Sydefen.ComponentUtils.HomeConnect.AvailableOptions;
using ErrorResponse = Sydefen.ComponentUtils.HomeConnect.ErrorResponse;
using GetAppliancesResult = Sydefen.ComponentUtils.HomeConnect.GetAppliancesResult;
using StatusResponse = Sydefen.ComponentUtils.HomeConnect.StatusResponse;
using Sydefen.Definitions;
using Sydefen.Definitions.HomeConnect;
using Sydefen.Definitions.Info;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Definitions.Sydefen;
using Sydefen.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Sydefen.ComponentProvider.Components.HomeConnect
{
    public partial class HomeConnectComponent : SydefenComponent
    {
        #region EVENT HANDLER
        /// <summary>
        /// Mirrors the client's connection flag onto the driver-state output and also writes it as
        /// text to the debug output.
        /// </summary>
        private void _HomeConnect_OnConnection(Sydefen.ComponentUtils.HomeConnect.HomeConnectConnectionEventArgs Args)
        {
            PrintMessageToDebugSp("Connection: " + Args.Connected.ToString(), false, false);
            _spOutDriverState.SendValue(Args.Connected); //damit Meldungssystem true, false lesen kann        
        }
        /// <summary>
        /// Same pattern as the connection handler, but for the event stream connection, which has
        /// its own output so the two connections can be told apart.
        /// </summary>
        private void _HomeConnect_OnEventStreamConnection(Sydefen.ComponentUtils.HomeConnect.HomeConnectEventStreamConnectionEventArgs Args)
        {
            PrintMessageToDebugSp("Event Stream Connection: " + Args.Connected.ToString(), false, false);
            _spOutEventState.SendValue(Args.Connected); //damit Meldungssystem true, false lesen kann        
        }
        /// <summary>
        /// Passes the client's debug text through, with the event's Verbose flag handed on as the
        /// third argument of the debug print.
        /// </summary>
        private void _HomeConnect_OnDebug(Sydefen.ComponentUtils.HomeConnect.HomeConnectDebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.info, false, Args.Verbose);
        }
        #endregion

        #region CONNECTION INFO

   
        /// <summary>
        /// Returns true unconditionally.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // Delegates building the connection data point description to the creator class,
            // handing over this component and the lazy list; this method itself does not read the
            // lazy value.
            return HomeConnectConnectionComponentInfoCreator.Create(this, lst);

        }
        #endregion

        #region UPDATE DATA
        /// <summary>
        /// Runs one polling pass. It returns false when _HomeConnect is null or the appliance list
        /// request fails, and true once that list arrived, even if later per-channel requests log
        /// errors.
        /// </summary>
        private bool UpdateData()
        {
            // Starts false so that both an absent client and a failed appliance request report
            // failure.
            bool communicationSucessfull = false;

            if (_HomeConnect != null)
            {
                //Bev. Geräte abrufen und Verbindungszustand updaten
                string error;
                GetAppliancesResult.GetAppliancesResult appliances;
                ErrorResponse.ErrorResponse error2;
                HttpStatusCode status;
                string errorText;
                // The client fills all out values, but only the plain error string is used here,
                // for the log line.
                if (!_HomeConnect.GetAplliances(out error, out appliances, out error2, out status, out errorText))
                {
                    PrintMessageToDebugSp("Error requesting aplliances: " + error, true, false);
                    return communicationSucessfull;
                }
                // Success is fixed here, before any channel work; per-channel failures are handled
                // inside the update methods and do not change the return value.
                communicationSucessfull = true;

                //Geräte aktualisieren
                foreach (HomeConnectChannel channel in this._Property_Channels.Values)
                {
                    GetAppliancesResult.Homeappliance applianceInformation = null;

                    //find appliance
                    foreach (GetAppliancesResult.Homeappliance appliance in appliances.Data.Homeappliances)
                    {
                        // Linear search with an exact, case-sensitive id comparison; the first
                        // appliance whose HaId matches wins, and a channel with no match gets
                        // neither an online update nor data updates.
                        if (appliance.HaId.Equals(channel.DeviceId))
                        {
                            applianceInformation = appliance;
                            break;
                        }
                    }

                    if (applianceInformation != null)
                    {
                        // The online flag is published for every matched appliance, connected or
                        // not, so an offline appliance reports false while its other outputs keep
                        // their last values.
                        SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix_Online"));
                        object value = applianceInformation.Connected;
                        // ValueChanged under the suffix key gates the send, so an unchanged online
                        // flag is not resent on each poll.
                        if (sp != null && channel.ValueChanged("SpNameSuffix_Online", value))
                        {
                            sp.SendValue(value);
                        }

                    }

                    // Order matters. The selected program update runs before the active one, and
                    // UpdateActiveProgram with true only rewrites option state outputs while a
                    // program is active. So those outputs show the running program's options when
                    // one runs and the selected program's options otherwise.
                    if (applianceInformation != null && applianceInformation.Connected)
                    {
                        UpdateStatus(channel);
                        UpdateSettings(channel);
                        UpdateAvailablePrograms(channel);
                        UpdateSelectedProgram(channel);
                        UpdateActiveProgram(channel, true);                        
                    }
                }
            }

            return communicationSucessfull;
        }

        /// <summary>
        /// Reads all status items of one appliance and maps the known keys to shared properties.
        /// Unknown keys are skipped silently, and keys are compared exactly and case-sensitively.
        /// </summary>
        private void UpdateStatus(HomeConnectChannel channel)
        {
            string error;
            StatusResponse.StatusResponse status;
            ErrorResponse.ErrorResponse error2;
            HttpStatusCode hs;
            string errorText;
            // One request per appliance; on failure the else branch only logs, and all state
            // outputs keep their values.
            if (this._HomeConnect.GetStatus(channel.DeviceId, out error, out status, out error2, out hs, out errorText))
            {
                try
                {
                    //Alle verfügbaren Status (kleine Änderung wird ggf. auch bei hohem Durchscnitt abgerufen): 
                    //https://api-docs.home-connect.com/states?#status-BSH-Common-Status-RemoteControlActive
                    SharedProperty sp = null;
                    object value = null;
                    // The try wraps the whole loop, so an exception on one item ends the pass over
                    // the remaining items of this response, and nothing is logged for it.
                    foreach (StatusResponse.Status item in status.Data.Status)
                    {
                        //Common
                        if (item.Key.Equals("BSH.Common.Status.RemoteControlActive"))
                        {
                            sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.Common.RemoteControlActive", "<States>"));
                            // Boolean statuses are sent as read from the Bool member; the same
                            // suffix string serves both as part of the property name and as the
                            // ValueChanged key.
                            value = item.Value.Bool;
                            if (sp != null && channel.ValueChanged("SpNameSuffix.State.Common.RemoteControlActive", value))
                            {
                                sp.SendValue(value);
                            }
                        }
                        else if (item.Key.Equals("BSH.Common.Status.RemoteControlStartAllowed"))
                        {
                            sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.Common.RemoteControlStartAllowed", "<States>"));
                            value = item.Value.Bool;
                            if (sp != null && channel.ValueChanged("SpNameSuffix.State.Common.RemoteControlStartAllowed", value))
                            {
                                sp.SendValue(value);
                            }
                        }
                        else if (item.Key.Equals("BSH.Common.Status.LocalControlActive"))
                        {
                            sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.Common.LocalControlActive", "<States>"));
                            value = item.Value.Bool;
                            if (sp != null && channel.ValueChanged("SpNameSuffix.State.Common.LocalControlActive", value))
                            {
                                sp.SendValue(value);
                            }
                        }
                        else if (item.Key.Equals("BSH.Common.Status.OperationState"))
                        {
                            // Null or empty enum text is skipped entirely, leaving the text output
                            // and all flag outputs at their previous values.
                            if (!string.IsNullOrEmpty(item.Value.String))
                            {
                                string stateText = System.Convert.ToString(item.Value.String);

                                // Keeps only the text after the last dot. For
                                // BSH.Common.EnumType.OperationState.Run, pos ends up at the index
                                // after the last dot, so value2 is Run. With no dot, LastIndexOf
                                // gives -1, pos becomes 0 and the whole string is kept.
                                int pos = stateText.LastIndexOf(".");
                                pos++;
                                string value2 = stateText.Substring(pos, stateText.Length - pos);
                                value = value2;
                                //Text Sp
                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.Common.OperationState", "<States>"));
                                if (sp != null && channel.ValueChanged("SpNameSuffix.State.Common.OperationState", value))
                                {
                                    sp.SendValue(value);
                                }
                                //Bools
                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "BSH.Common.EnumType.OperationState.Aborting", "<States>"));
                                // Each flag compares the lowercased short name exactly, so at most
                                // one operation state flag is true per read. A short name outside
                                // this list sets all of them false.
                                value = value2.ToLower().Equals("aborting");
                                if (sp != null && channel.ValueChanged("BSH.Common.EnumType.OperationState.Aborting", value))
                                {
                                    sp.SendValue(value);
                                }

                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "BSH.Common.EnumType.OperationState.ActionRequired", "<States>"));
                                value = value2.ToLower().Equals("actionrequired");
                                if (sp != null && channel.ValueChanged("BSH.Common.EnumType.OperationState.ActionRequired", value))
                                {
                                    sp.SendValue(value);
                                }

                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "BSH.Common.EnumType.OperationState.DelayedStart", "<States>"));
                                value = value2.ToLower().Equals("delayedstart");
                                if (sp != null && channel.ValueChanged("BSH.Common.EnumType.OperationState.DelayedStart", value))
                                {
                                    sp.SendValue(value);
                                }

                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "BSH.Common.EnumType.OperationState.Error", "<States>"));
                                value = value2.ToLower().Equals("error");
                                if (sp != null && channel.ValueChanged("BSH.Common.EnumType.OperationState.Error", value))
                                {
                                    sp.SendValue(value);
                                }

                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "BSH.Common.EnumType.OperationState.Finished", "<States>"));
                                value = value2.ToLower().Equals("finished");
                                if (sp != null && channel.ValueChanged("BSH.Common.EnumType.OperationState.Finished", value))
                                {
                                    sp.SendValue(value);
                                }

                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "BSH.Common.EnumType.OperationState.Inactive", "<States>"));
                                value = value2.ToLower().Equals("inactive");
                                if (sp != null && channel.ValueChanged("BSH.Common.EnumType.OperationState.Inactive", value))
                                {
                                    sp.SendValue(value);
                                }

                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "BSH.Common.EnumType.OperationState.Pause", "<States>"));
                                value = value2.ToLower().Equals("pause");
                                if (sp != null && channel.ValueChanged("BSH.Common.EnumType.OperationState.Pause", value))
                                {
                                    sp.SendValue(value);
                                }

                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "BSH.Common.EnumType.OperationState.Ready", "<States>"));
                                value = value2.ToLower().Equals("ready");
                                if (sp != null && channel.ValueChanged("BSH.Common.EnumType.OperationState.Ready", value))
                                {
                                    sp.SendValue(value);
                                }

                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "BSH.Common.EnumType.OperationState.Run", "<States>"));
                                value = value2.ToLower().Equals("run");
                                if (sp != null && channel.ValueChanged("BSH.Common.EnumType.OperationState.Run", value))
                                {
                                    sp.SendValue(value);
                                }
                            }
                        }
                        else if (item.Key.Equals("BSH.Common.Status.DoorState"))
                        {
                            if (!string.IsNullOrEmpty(item.Value.String))
                            {

                                // Same reduction as for the operation state: the short name goes
                                // to the text output, and three flags are derived from it, all
                                // false when the short name is none of open, closed or locked.
                                string stateText = System.Convert.ToString(item.Value.String);

                                int pos = stateText.LastIndexOf(".");
                                pos++;
                                string value2 = stateText.Substring(pos, stateText.Length - pos);
                                value = value2;
                                //Text Sp
                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.Common.DoorState", "<States>"));
                                if (sp != null && channel.ValueChanged("SpNameSuffix.State.Common.DoorState", value))
                                {
                                    sp.SendValue(value);
                                }
                                //Bools
                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.Common.DoorState.Open", "<States>"));
                                value = value2.ToLower().Equals("open");
                                if (sp != null && channel.ValueChanged("SpNameSuffix.State.Common.DoorState.Open", value))
                                {
                                    sp.SendValue(value);
                                }

                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.Common.DoorState.Closed", "<States>"));
                                value = value2.ToLower().Equals("closed");
                                if (sp != null && channel.ValueChanged("SpNameSuffix.State.Common.DoorState.Closed", value))
                                {
                                    sp.SendValue(value);
                                }

                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.Common.DoorState.Locked", "<States>"));
                                value = value2.ToLower().Equals("locked");
                                if (sp != null && channel.ValueChanged("SpNameSuffix.State.Common.DoorState.Locked", value))
                                {
                                    sp.SendValue(value);
                                }
                            }
                        }
                        else if (item.Key.Equals("BSH.Common.Status.BatteryLevel"))
                        {
                            sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.Common.BatteryLevel", "<States>"));
                            // Numeric statuses are taken from the Double member and sent as read.
                            value = item.Value.Double;
                            if (sp != null && channel.ValueChanged("SpNameSuffix.State.Common.BatteryLevel", value))
                            {
                                sp.SendValue(value);
                            }
                        }
                        else if (item.Key.Equals("BSH.Common.Status.BatteryChargingState"))
                        {
                            if (!string.IsNullOrEmpty(item.Value.String))
                            {
                                string stateText = System.Convert.ToString(item.Value.String);
                                int pos = stateText.LastIndexOf(".");
                                pos++;
                                string value2 = stateText.Substring(pos, stateText.Length - pos);
                                value = value2;
                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.Common.BatteryChargingState", "<States>"));
                                // Charging state is published as a flag that is true only when the
                                // short name lowercases to exactly charging, so a short name such
                                // as Discharging gives false.
                                value = value2.ToLower().Equals("charging");
                                if (sp != null && channel.ValueChanged("SpNameSuffix.State.Common.BatteryChargingState", value))
                                {
                                    sp.SendValue(value);
                                }
                            }
                        }
                        else if (item.Key.Equals("BSH.Common.Status.ChargingConnection"))
                        {
                            if (!string.IsNullOrEmpty(item.Value.String))
                            {
                                string stateText = System.Convert.ToString(item.Value.String);
                                int pos = stateText.LastIndexOf(".");
                                pos++;
                                string value2 = stateText.Substring(pos, stateText.Length - pos);
                                value = value2;
                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.Common.ChargingConnection", "<States>"));
                                // Connection is also published as a flag, true only for the short
                                // name connected; Disconnected lowercases to disconnected and
                                // gives false.
                                value = value2.ToLower().Equals("connected");
                                if (sp != null && channel.ValueChanged("SpNameSuffix.State.Common.ChargingConnection", value))
                                {
                                    sp.SendValue(value);
                                }
                            }
                        }
                        else if (item.Key.Equals("BSH.Common.Status.Video.CameraState"))
                        {
                            if (!string.IsNullOrEmpty(item.Value.String))
                            {
                                string stateText = System.Convert.ToString(item.Value.String);
                                int pos = stateText.LastIndexOf(".");
                                pos++;
                                string value2 = stateText.Substring(pos, stateText.Length - pos);
                                // Camera state is published as its short name only, with no
                                // derived flags.
                                value = value2;
                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.Common.CameraState", "<States>"));
                                if (sp != null && channel.ValueChanged("SpNameSuffix.State.Common.CameraState", value))
                                {
                                    sp.SendValue(value);
                                }
                            }
                        }

                        //Spezialttypes
                        else if (item.Key.Equals("ConsumerProducts.CleaningRobot.Status.LastSelectedMap"))
                        {//ConsumerProducts.CleaningRobot.Status.LastSelectedMap.Maps.Map0
                            // Published as text only; the output receives just the last dotted
                            // segment of the map key.
                            if (!string.IsNullOrEmpty(item.Value.String))
                            {
                                string stateText = System.Convert.ToString(item.Value.String);
                                int pos = stateText.LastIndexOf(".");
                                pos++;
                                string value2 = stateText.Substring(pos, stateText.Length - pos);
                                value = value2;
                                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.CleaningRobot.LastSelectedMap", "<States>"));
                                if (sp != null && channel.ValueChanged("SpNameSuffix.State.CleaningRobot.LastSelectedMap", value))
                                {
                                    sp.SendValue(value);
                                }
                            }

                        }
                        else if (item.Key.Equals("ConsumerProducts.CleaningRobot.Status.DustBoxInserted"))
                        {
                            sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.CleaningRobot.DustBoxInserted", "<States>"));
                            value = item.Value.Bool;
                            if (sp != null && channel.ValueChanged("SpNameSuffix.State.CleaningRobot.DustBoxInserted", value))
                            {
                                sp.SendValue(value);
                            }

                        }
                        else if (item.Key.Equals("ConsumerProducts.CleaningRobot.Status.Lost"))
                        {
                            sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.CleaningRobot.Lost", "<States>"));
                            value = item.Value.Bool;
                            if (sp != null && channel.ValueChanged("SpNameSuffix.State.CleaningRobot.Lost", value))
                            {
                                sp.SendValue(value);
                            }

                        }
                        else if (item.Key.Equals("ConsumerProducts.CleaningRobot.Status.Lifted"))
                        {
                            sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.CleaningRobot.Lifted", "<States>"));
                            value = item.Value.Bool;
                            if (sp != null && channel.ValueChanged("SpNameSuffix.State.CleaningRobot.Lifted", value))
                            {
                                sp.SendValue(value);
                            }
                        }
                        else if (item.Key.Equals("Cooking.Oven.Status.CurrentCavityTemperature"))
                        {
                            sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffix.State.Oven.CurrentCavityTemperature", "<States>"));
                            // Cavity temperature is passed through from the Double member without
                            // rounding or unit change.
                            value = item.Value.Double;
                            if (sp != null && channel.ValueChanged("SpNameSuffix.State.Oven.CurrentCavityTemperature", value))
                            {
                                sp.SendValue(value);
                            }
                        }
                    }
                }
                catch (Exception)
                { }
            }
            else
            {
                // Only the plain error string is logged; error2, the status code and errorText are
                // not used on this path.
                PrintMessageToDebugSp("Error reading states of appliance " + channel.Name + ": " + error, true, false);
            }
        }

        /// <summary>
        /// Reads the running program of one appliance, stores its key and an is-running flag on the
        /// channel, and updates the program outputs, option outputs, constraints and the progress
        /// and time values. With skipOptionsIfNotActive true, option state and availability outputs
        /// are left untouched while nothing runs.
        /// </summary>
        private void UpdateActiveProgram(HomeConnectChannel channel, bool skipOptionsIfNotActive)
        {
            bool sucess;
            //Laufendes Programm
            //https://developer.home-connect.com/docs/1869432055/6819033260
            //https://api-docs.home-connect.com/programs-and-options?#get-active-program            

            string error; ;
            ActiveProgram.SelectedOrActiveProgram activeProgram;

            ErrorResponse.ErrorResponse error2;
            HttpStatusCode statusCode2;
            string errorText;

            sucess = this._HomeConnect.GetActiveProgram(channel.DeviceId, out error, out activeProgram, out error2, out statusCode2, out errorText);
            // Continues on success and also on the NoProgramActive error, so the idle case still
            // updates the channel and program outputs; a non-null errorText is taken as the sign
            // that an error body was read.
            if (sucess || (errorText != null && error2.Error.Key.Equals("SDK.Error.NoProgramActive")))
            {
                try
                {                    
                    SharedProperty sp = null;
                    object value = null;

                    // The empty string stands for no active program; it is handed to SetActiveSp
                    // and makes UpdateAvailableProgramOptions return without a request.
                    string newProgram = "";
                    if (sucess && activeProgram != null)
                    {
                        // Key of the running program as read; its options are read further down
                        // from the same response.
                        newProgram = activeProgram.Data.Key;                        
                        
                    }
                    // Stored on the channel before any output is sent, because
                    // UpdateAvailableProgramOptions below reads the key back from the channel.
                    channel.ActiveProgram = newProgram;
                    // True whenever error2 is null or carries another key, and false only for
                    // NoProgramActive; this flag decides below whether option outputs are touched.
                    channel.ProgramIsActive = (error2 == null || !error2.Error.Key.Equals("SDK.Error.NoProgramActive"));

                    //==================================================================
                    //Program SPs aktualisieren
                    foreach (string spName in SharedPropertyNames.ProgramSpNames)
                    {
                        // Called for every program output name, with the empty key when nothing
                        // runs.
                        SetActiveSp(spName, newProgram, channel);
                    }

                    //==================================================================
                    //Optionen
                    //==================================================================

                    //Optionsmodell aufbauen
                    //Aus key --> state auf key_state mappen
                    //Optionen abrufen
                    Dictionary<string, object> options = new Dictionary<string, object>();
                    List<string> optionKeys = new List<string>();
                    // activeProgram is null in the idle case, which leaves options empty, so the
                    // direct progress and time outputs below are not sent.
                    if (activeProgram != null)
                    {
                        foreach (ActiveProgram.Option option in activeProgram.Data.Options)
                        {
                            // The option value takes the first filled member, in the order Bool,
                            // Double, String; if none is filled it stays null and is still stored
                            // under its key.
                            object v = null;
                            if (option.Value.Bool.HasValue)
                            {
                                v = option.Value.Bool;
                            }
                            else if (option.Value.Double.HasValue)
                            {
                                v = option.Value.Double;
                            }
                            else if (option.Value.String != null)
                            {
                                v = option.Value.String;
                            }

                            //Programmweite Optionen von der Übersicht ausschließen
                            bool programOption = option.Key.Contains("ProgramProgress");
                            // Matched by substring, so any key containing one of the three words
                            // counts. Such keys still go into options, which feeds the direct
                            // outputs below, but they skip SetOption.
                            programOption |= option.Key.Contains("RemainingProgramTime");
                            programOption |= option.Key.Contains("ElapsedProgramTime");
                            

                            // Only the first occurrence of a repeated key is kept in options,
                            // while SetOption below runs for every non-program occurrence.
                            if (!options.ContainsKey(option.Key))
                            {
                                options.Add(option.Key, v);
                            }

                            if (!programOption)
                            {
                                optionKeys.Add(option.Key);

                                channel.SetOption(option.Key, v);
                            }
                        }

                    }

                    //Sps updaten  (...\States\HomeConnect\<...>\ProgramOptionsState)
                    if (channel.ProgramIsActive || !skipOptionsIfNotActive)
                    {
                        // setUnsupportedToNull true sends null for every known option this program
                        // lacks, so options of a previous program are not left showing.
                        UpdateOptionSps(channel, options, true);                      
                        // Uses the key stored on the channel above; with no active program,
                        // reachable only when skip is false, it is empty and the call returns at
                        // once.
                        UpdateAvailableProgramOptions(channel, channel.ActiveProgram);
                    }

                    //==================================================================
                    //Programmweite Optionen direkt datenbunden updaten
                    //ProgramProgress
                    string key = "BSH.Common.Option.ProgramProgress-ProgState".Replace("-ProgState", "");
                    // The lookup key strips the -ProgState suffix, so
                    // BSH.Common.Option.ProgramProgress-ProgState becomes
                    // BSH.Common.Option.ProgramProgress, the option key as read, while the full
                    // suffixed name selects the output under <ActivePrograms>.
                    if (options.ContainsKey(key))
                    {
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "BSH.Common.Option.ProgramProgress-ProgState", "<ActivePrograms>"));
                        if (sp != null)
                        {
                            // These four outputs are sent on every pass when present, with no
                            // ValueChanged check, and keep their last value when the option is
                            // missing.
                            sp.SendValue(options[key]);
                        }
                    }
                    //Duration
                    key = "BSH.Common.Option.Duration-ProgState".Replace("-ProgState", "");
                    if (options.ContainsKey(key))
                    {
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "BSH.Common.Option.Duration-ProgState", "<ActivePrograms>"));
                        if (sp != null)
                        {
                            sp.SendValue(options[key]);
                        }
                    }
                    //RemainingProgramTime
                    key = "BSH.Common.Option.RemainingProgramTime-ProgState".Replace("-ProgState", "");
                    if (options.ContainsKey(key))
                    {
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "BSH.Common.Option.RemainingProgramTime-ProgState", "<ActivePrograms>"));
                        if (sp != null)
                        {
                            sp.SendValue(options[key]);
                        }
                    }
                    //ElapsedProgramTime
                    key = "BSH.Common.Option.ElapsedProgramTime-ProgState".Replace("-ProgState", "");
                    if (options.ContainsKey(key))
                    {
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "BSH.Common.Option.ElapsedProgramTime-ProgState", "<ActivePrograms>"));
                        if (sp != null)
                        {
                            sp.SendValue(options[key]);
                        }
                    }

                }
                catch (Exception)
                { }
            }
            else
            {
                // These two error keys are passed over without logging; any other failure, or a
                // missing error body, logs the plain error string.
                if (error2 != null && (error2.Error.Key.Equals("SDK.Error.UnsupportedOperation") || error2.Error.Key.Equals("SDK.Error.NoProgramSelected")))
                {

                }
                else
                    PrintMessageToDebugSp("Error reading active program of appliance " + channel.Name + ": " + error, true, false);
            }
        }        

        /// <summary>
        /// Same flow as UpdateActiveProgram, but for the selected program. All options, including
        /// the progress and time ones, go into the channel store, option state outputs are always
        /// rewritten, and no direct progress outputs are sent.
        /// </summary>
        private void UpdateSelectedProgram(HomeConnectChannel channel)
        {            
            bool scusess;
            //Gerätespezifische Beschreibung des ausgewähltten Programms
            //https://developer.home-connect.com/docs/programs-and-options/selected_program
            string error;
            ActiveProgram.SelectedOrActiveProgram selectedProgram;

            ErrorResponse.ErrorResponse error2;
            HttpStatusCode statusCode2;
            string errorText;


            scusess = this._HomeConnect.GetSelctedProgram(channel.DeviceId, out error, out selectedProgram, out error2, out statusCode2, out errorText);
            // Proceeds on success or on NoProgramSelected, so a cleared selection also resets the
            // channel key and the program outputs.
            if (scusess || (errorText != null && error2.Error.Key.Equals("SDK.Error.NoProgramSelected")))
            {
                try
                {
                    SharedProperty sp = null;
                    object value = null;

                    string newProgram = "";
                    // Data is checked as well; the empty string means no selection.
                    if (scusess && selectedProgram != null && selectedProgram.Data != null)
                    {
                        newProgram = selectedProgram.Data.Key;

                    }
                    // Stored on the channel, then read back when constraints are requested for
                    // this program.
                    channel.SelectedProgram = newProgram;

                    //Program SPs
                    foreach (string spName in SharedPropertyNames.ProgramSpNames)
                    {
                        SetSelectedSp(spName, newProgram, channel);
                    }

                    //==================================================================
                    //Optionen
                    //==================================================================

                    Dictionary<string, object> options = new Dictionary<string, object>();
                    if (selectedProgram != null)
                    {
                        foreach (ActiveProgram.Option option in selectedProgram.Data.Options)
                        {
                            object v = null;
                            if (option.Value.Bool.HasValue)
                            {
                                v = option.Value.Bool;
                            }
                            else if (option.Value.Double.HasValue)
                            {
                                v = option.Value.Double;
                            }
                            else if (option.Value.String != null)
                            {
                                v = option.Value.String;
                            }

                            if (!options.ContainsKey(option.Key))
                            {
                                options.Add(option.Key, v);
                            }

                            // SetOption runs for every occurrence, whereas options keeps only the
                            // first value of a repeated key.
                            channel.SetOption(option.Key, v);
                        }


                        // Constraints and availability are refreshed for the selected key only
                        // when a program object came back.
                        UpdateAvailableProgramOptions(channel, channel.SelectedProgram);
                    }

                    // Runs even without a selection. Options is then empty and
                    // setUnsupportedToNull is true, so each known option state output is set to
                    // null whenever ValueChanged reports a change.
                    UpdateOptionSps(channel, options, true);

                }
                catch (Exception)
                { }
            }
            else
            {
                // Same silent error keys as for the active program; any other failure is logged.
                if (error2 != null && (error2.Error.Key.Equals("SDK.Error.UnsupportedOperation") || error2.Error.Key.Equals("SDK.Error.NoProgramSelected")))
                {

                }
                else
                    PrintMessageToDebugSp("Error reading active program of appliance " + channel.Name + ": " + error, true, false);
            }
        }

        /// <summary>
        /// Programmweite Optionen aktualiesieren
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="programKey"></param>
        private void UpdateAvailableProgramOptions(HomeConnectChannel channel, string programKey)
        {
            // An empty key, as passed when no program is active or selected, skips the request and
            // leaves availability and constraint outputs as they were.
            if (!string.IsNullOrEmpty(programKey))
            {
                //Verfügbare Optionen abrufen
                //https://api-docs.home-connect.com/programs-and-options?#it-program-available-get
                string error;
                AvailableOptions.AvailableOptions availableOptions;
                ErrorResponse.ErrorResponse error2;
                HttpStatusCode hs;
                string errorText;
                if (this._HomeConnect.GetAvailableOptions(channel.DeviceId, programKey, out error, out availableOptions, out error2, out hs, out errorText))
                {
                    if (availableOptions != null)
                    {
                        try
                        {
                            //Constraints auslesen
                            Dictionary<string, Dictionary<string, object>> constranits = new Dictionary<string, Dictionary<string, object>>();
                            foreach (AvailableOptions.Option option in availableOptions.Data.Options)
                            {
                                // Each option maps to its min and max as read. Dictionary.Add
                                // throws on a repeated option key, and the catch below then skips
                                // the availability and constraint updates for this call.
                                constranits.Add(option.Key, new Dictionary<string, object>() { { "min", option.Constraints.Min }, { "max", option.Constraints.Max } });
                            }

                            //Verfügbarkeit aktualisieren
                           channel.SetAvailableOptionsForActiveProgram(programKey, constranits.Keys.ToList());
                            // Availability is computed against the full known option list, so
                            // every known option gets true or false, not only those in the
                            // response.
                            UpdateOptionAvailabilitySps(channel, constranits.Keys.ToList());

                            //Constraints als datenbunden setzen
                            foreach (string option in SharedPropertyNames.DirectOptionSpNames)
                            {
                                // Only direct options that this program offers get constraint
                                // outputs; the rest keep their previous min and max.
                                if (constranits.ContainsKey(option))
                                {
                                    SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, option + "_MIN", "<ProgramOptions>"));
                                    if (sp != null)
                                    {
                                        // Min and max are sent on every call, without a change
                                        // check, to outputs named with the _MIN and _MAX suffixes
                                        // under <ProgramOptions>.
                                        sp.SendValue(constranits[option]["min"]);
                                    }
                                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, option + "_MAX", "<ProgramOptions>"));
                                    if (sp != null)
                                    {
                                        sp.SendValue(constranits[option]["max"]);
                                    }

                                }
                            }


                        }
                        catch { }
                    }
                }
                else
                {
                    // The failure is logged with program key and appliance name, and all outputs
                    // stay unchanged.
                    PrintMessageToDebugSp("Error reading available options for program " + programKey + " of appliance " + channel.Name + ": " + error, true, false);
                }
            }
        }

        /// <summary>
        /// Returns a new list on each call, with option keys first and then direct options, so
        /// callers can iterate it without touching the shared name collections.
        /// </summary>
        private List<string> GetAllOptionKeys()
        {
            //alle kennen --> datenbundene Daten werden nur gefüllt wenn Optionen vrhanden sind
            List<string> allOptions = new List<string>(SharedPropertyNames.OptionKeysSpNames);
            allOptions.AddRange(SharedPropertyNames.DirectOptionSpNames);

            return allOptions;

        }
        /// <summary>
        /// Writes the state of every known option under &lt;ProgramOptionsState&gt;, taking values
        /// from programOptions. Options the program lacks are sent as null only when
        /// setUnsupportedToNull is true, and both callers here pass true.
        /// </summary>
        private void UpdateOptionSps(HomeConnectChannel channel, Dictionary<string, object> programOptions, bool setUnsupportedToNull)
        {
            /* Da ProgramOptionsState <ProgramOptionsState> für COMMAND und EVENT ist gibt es immer alle Optionen, auch wenn diese gerade nicht unterstützt sind
             */

            //einfache Optionen
            List<string> allOptions = GetAllOptionKeys();            
            foreach (string optionKey in allOptions)
            {
                //Flag ob die Option gestzt ist oder nicht
                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, optionKey, "<ProgramOptionsState>"));
                if (sp != null)
                {
                    //Der Status muss auch auf null gesetzt werden wenn die Programmoption nicht unterstützt wird
                    object v = null;
                    // v stays null when the program lacks the option, and that null is what gets
                    // sent below.
                    if (programOptions.ContainsKey(optionKey))
                    {
                        v = programOptions[optionKey];
                    }
                    // With the flag false, absent options would keep their previous output. The
                    // ValueChanged key is the option key plus _state, shared by the selected and
                    // active program updates.
                    if (programOptions.ContainsKey(optionKey) || setUnsupportedToNull)
                    {
                        if (channel.ValueChanged(optionKey + "_state", v))
                        {
                            sp.SendValue(v);
                        }
                    }

                }

            }

            //boolsche Werte
            foreach (string optionKey in SharedPropertyNames.OptionValuesSpNames)
            {
                string key = optionKey;
                string v = optionKey;
                // Entries of the form key#value describe one flag per option value. For A.B#C, pos
                // is the index of the first #, key becomes A.B and v becomes C. Without #, key and
                // v are both the whole entry.
                if (optionKey.Contains("#"))
                {
                    int pos = optionKey.IndexOf("#");
                    key = optionKey.Substring(0, pos);
                    pos++;
                    v = optionKey.Substring(pos, optionKey.Length - pos);
                }

                //Flag ob die Option gestzt ist oder nicht
                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, optionKey, "<ProgramOptionsState>"));
                if (sp != null)
                {
                    //Der Status muss auch auf null gesetzt werden wenn die Programmoption nicht unterstützt wird
                    object value = null;
                    if (programOptions.ContainsKey(key))
                    {
                        // string.Equals(object) is true only for a string option value identical
                        // in case and content, so Bool or Double option values give false; an
                        // absent option leaves null, not false.
                        value = v.Equals(programOptions[key]);
                    }
                    if (programOptions.ContainsKey(key) || setUnsupportedToNull)
                    {
                        // Change tracking uses the whole entry including the #, so each value flag
                        // of one option is tracked separately.
                        if (channel.ValueChanged(optionKey + "_state", value))
                        {
                            sp.SendValue(value);
                        }
                    }

                }

            }


        }


        /// <summary>
        /// Sets the availability flag of every known option under &lt;ProgramOptionsAvailable&gt;:
        /// true when its key is in availableOptions by exact match, false otherwise, so options
        /// missing from the response read false instead of staying empty.
        /// </summary>
        private void UpdateOptionAvailabilitySps(HomeConnectChannel channel, List<string> availableOptions)
        {
            //alle Optionen setzen, wenn option vorhanden ist bei true, ansonsten auf false. --> alle sollen Wert haben
            List<string> allOptions = GetAllOptionKeys();
            foreach (string optionKey in allOptions)
            {
                //Flag ob die Option gestzt ist oder nicht
                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, optionKey, "<ProgramOptionsAvailable>"));
                if (sp != null)
                {
                    bool v = availableOptions.Contains(optionKey);

                    // The _available suffix keeps these flags apart from the _state values tracked
                    // for the same option key.
                    if (channel.ValueChanged(optionKey+ "_available",v))
                    {
                        sp.SendValue(v);
                    }
                }

            }

        }
        #endregion    
    }
}
