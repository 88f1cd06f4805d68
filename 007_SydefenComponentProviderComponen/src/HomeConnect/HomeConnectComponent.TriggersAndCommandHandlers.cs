/*
 * Routes configuration changes and shared-property writes for a component that sends commands,
 * program choices, options and settings to home appliances through a Home Connect client held in
 * _HomeConnect. AfterLoad links channels to their shared-property IDs and restores state.
 * TriggerValue lets the base class handle a property change first and falls back to the Trigger
 * methods below only when the base reports false. A changed channel list is passed to a trimmer
 * together with the SPHandler_ write handlers. The five appliance handlers find the channel from
 * the text before the first '#' in the shared-property name, map the name suffix and written value
 * onto a key and payload, and send it on a background task, reporting the result to the debug
 * shared property; each does nothing while DriverActivated is false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Numerics;
using System.Timers;

using Sydefen.Definitions;
using Sydefen.Definitions.HomeConnect;
using Sydefen.Definitions.HomeConnect.EventKeys;
using Sydefen.Utils.Time;
using Sydefen.Utils.String;
using Sydefen.Utils.Conversion;
using Sydefen.DataPackets.Communication.Framework;
using Sydefen.ComponentUtils.HomeConnect;
using Sydefen.ComponentUtils.HomeConnect.ErrorResponse;
using Sydefen.ComponentUtils.HomeConnect.Events;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.HomeConnect
{
    public partial class HomeConnectComponent : SydefenComponent
    {
        /// <summary>
        /// Runs after loading: each configured channel gets the SPID of the shared property whose
        /// internal name equals the channel name. The stored on/off switch is then applied, runtime
        /// values are restored and login data is rebuilt.
        /// </summary>
        public override void AfterLoad()
        {
            // The base implementation runs before the lookups below, which read SharedProperties.
            base.AfterLoad();

            foreach (HomeConnectChannel channel in _Property_Channels.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                // A null lookup leaves the channel's SPID as it was, so a channel with no shared
                // property of its name is skipped without an error.
                if (sp != null)
                    channel.SPID = sp.SPID;
            }

            // DriverActivated gates every appliance handler below, so writes arriving while the
            // stored switch is false are dropped from here on.
            DriverActivated = _Property_DriverOnOff;
            RuntimeValuesLoad();
            // Login data comes from the connection property; TriggerConnection makes the same call
            // after that property changes.
            UpdateLoginData();
        }

        /// <summary>
        /// CleanUp is queued on a thread-pool task and is not awaited, so base.Dispose runs
        /// straight away and may finish before or while CleanUp executes.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(
                () =>
                {
                    CleanUp();
                }
            );

            base.Dispose();
        }

        /// <summary>
        /// Re-applies the stored driver switch after the base turn-on, so turning the component on
        /// leaves the driver inactive when DriverOnOff is false.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// Starts the same unawaited CleanUp task as Dispose before calling the base turn-off;
        /// DriverActivated itself is not changed here.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(
                () =>
                {
                    CleanUp();
                }
            );
            base.TurnOff();
        }

        /// <summary>
        /// Dispatches a property change. The base class gets the first chance; only when it returns
        /// false is the name matched, case-sensitively, against the six names handled here.
        /// Example: "UpdateInterval" with a boxed 30 makes the base return false,
        /// TriggerUpdateInterval stores 30 and true is returned. A name matching none of them keeps
        /// the base result false and whatever errorMessage the base wrote.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, Object value, ref string errorMessage)
        {
            bool triggeredSuccessfully = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!triggeredSuccessfully)
            {
                if (sInternalPropertyName == "Channels")
                {
                    triggeredSuccessfully = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CountAliveEvents")
                {
                    triggeredSuccessfully = TriggerCountAliveEvents(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    triggeredSuccessfully = TriggerConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    triggeredSuccessfully = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CyclicUpdate")
                {
                    triggeredSuccessfully = TriggerCyclicUpdate(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UpdateInterval")
                {
                    triggeredSuccessfully = TriggerUpdateInterval(value, ref errorMessage);
                }

            }
            // The result is the base result or, when that was false, the result of the matching
            // Trigger method.
            return triggeredSuccessfully;
        }

        #region trigger

        /// <summary>
        /// Value must be a boxed bool: the unboxing cast throws for a boxed int or the string
        /// "true". Any exception is logged, its message copied into ErrorMessage and false
        /// returned, with the field left unchanged.
        /// </summary>
        private bool TriggerCyclicUpdate(Object Value, ref string ErrorMessage)
        {
            bool triggeredSuccessfully = false;
            try
            {
                _Property_CyclicUpdate = (bool)Value;
                triggeredSuccessfully = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return triggeredSuccessfully;
        }

        /// <summary>
        /// The unboxing cast accepts only a boxed Int32; a boxed long or double holding the same
        /// number throws and is reported as an error. The number is stored as given, including zero
        /// or negative values.
        /// </summary>
        private bool TriggerUpdateInterval(Object Value, ref string ErrorMessage)
        {
            bool triggeredSuccessfully = false;
            try
            {
                _Property_UpdateInterval = (int)Value;
                triggeredSuccessfully = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return triggeredSuccessfully;
        }

        /// <summary>
        /// Same strict bool unboxing as TriggerCyclicUpdate; only the field changes and nothing
        /// else is started from here.
        /// </summary>
        private bool TriggerCountAliveEvents(Object Value, ref string ErrorMessage)
        {
            bool triggeredSuccessfully = false;
            try
            {
                _Property_CountAliveEvents = (bool)Value;
                triggeredSuccessfully = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return triggeredSuccessfully;
        }

        /// <summary>
        /// Stores the new connection configuration, then rebuilds login data from it. A failed cast
        /// leaves the old configuration; if UpdateLoginData throws, the field is already replaced
        /// but false is returned.
        /// </summary>
        private bool TriggerConnection(Object Value, ref string ErrorMessage)
        {
            bool triggeredSuccessfully = false;
            try
            {
                _Property_Connection = (ConnectionConfig)Value;
                UpdateLoginData();
                triggeredSuccessfully = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return triggeredSuccessfully;
        }

        /// <summary>
        /// Convert.ToBoolean accepts bool, numbers (non-zero is true) and the strings "True" or
        /// "False" in any case, so 1 becomes true and "false" becomes false; a null Value becomes
        /// false, while "yes" throws FormatException and is reported.
        /// </summary>
        private bool TriggerDriverOnOff(Object Value, ref string ErrorMessage)
        {
            bool triggeredSuccessfully = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                // Mirrors the switch into DriverActivated at once, so the handlers start or stop
                // forwarding writes with their next call.
                DriverActivated = _Property_DriverOnOff;
                triggeredSuccessfully = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return triggeredSuccessfully;
        }

        /// <summary>
        /// Applies an edited channel list in order: its connection configuration is copied into the
        /// current channel list and into the connection property, shared properties are reconciled,
        /// then the channel map is rebuilt. The return value is the reconciliation result;
        /// FillChannelMap still runs when reconciliation returned false, because
        /// SetDynamicSharedProperties catches its own exceptions. Unlike TriggerConnection, login
        /// data is not rebuilt here.
        /// </summary>
        private bool TriggerChannelsChanged(Object Value, ref string ErrorMessage)
        {
            bool triggeredSuccessfully = false;
            try
            {
                // A null or wrongly typed Value throws here or on the next line, before any state
                // changes, and is reported through ErrorMessage.
                HomeConnectChannelList newList = (HomeConnectChannelList)Value;

                _Property_Channels.ConnectionConfig = newList.ConnectionConfig;

                // keep the connection config of the channel list and the connection property in sync
                _Property_Connection = newList.ConnectionConfig;

                // add/remove/update shared properties
                triggeredSuccessfully = SetDynamicSharedProperties(newList);

                // update map of channels according to latest channel list configuration
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return triggeredSuccessfully;
        }

        #endregion trigger

        #region add/remove/change of Shared Properties

        /// <summary>
        /// Create SPs: create (initialize) one channel per device for to provide communication with Home Connect
        /// in: output current states (data and publish)
        /// out: set values via home connect
        /// </summary>
        /// <param name="newList"></param>
        /// <returns></returns>
        private bool SetDynamicSharedProperties(HomeConnectChannelList newList)
        {
            // Reconciles shared properties with the new channel list through
            // HomeConnectChannelSharedPropertyCandidateListTrimmer and returns false only if it
            // throws.
            bool result = true;
            try
            {
                // The trimmer is handed the component ID, the shared-property collection, the
                // handlers for settings, commands, program selection, start/stop and options, the
                // new list, the current channel list and the communication facade singleton.
                HomeConnectChannelSharedPropertyCandidateListTrimmer.Trim(this.GetID, this.SharedProperties,
                    this.SPHandler_ChangeSetting,
                    this.SPHandler_Command,
                    this.SPHandler_ProgramSelect,
                    this.SPHandler_ProgramStartStop,
                    this.SPHandler_ProgramOption,
                    newList, this._Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                // The exception is only logged; changes the trimmer made before throwing are not
                // undone here.
                SimpleTrace.Error(ex.ToString());
                result = false;
            }
            return result;
        }


        #endregion add/remove/change of Shared Properties

        #region SP handler

        /// <summary>
        /// handler for Home Connect specific SPs
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_Command(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            // Turns a write to a command shared property into a pause or resume request. The name
            // is split at its first '#': for "Oven1#id#SpNameSuffix...PauseProgram" the channel
            // name is "Oven1". A name without '#' makes IndexOf return -1, and Substring then
            // throws ArgumentOutOfRangeException, which this method does not catch.
            if (!DriverActivated)
                return;

            // Channel lookup is a linear scan over all configured channels.
            HomeConnectChannel channel = null;

            // sample for sharedProperty.Name :
            // HomeConnectTestChannel02#d8c00cc5-fb7c-4c96-831f-547d2e474d00#SpNameSuffix.BSH.Common.Command.PauseProgram
            string deviceName = sharedProperty.Name.Substring(0, sharedProperty.Name.IndexOf("#"));

            // get the channel of the passed sharedProperty
            foreach (HomeConnectChannel tmpChannel in _Property_Channels.Values)
            {
                // Exact, case-sensitive comparison; if two channels share a name, the first one
                // found is used.
                if (tmpChannel.Name.Equals(deviceName))
                {
                    channel = tmpChannel;
                    break;
                }
            }

            // A name prefix that matches no channel drops the write without a message.
            if (channel == null)
                return;

            // The written value itself is never used; only the name suffix decides what is sent.
            string keyFragment = "";
            object valueToSend = null;

            // Only the pause and resume suffixes produce a command, and both send true; any other
            // suffix leaves valueToSend null so no request is made.
            if (sharedProperty.Name.EndsWith("SpNameSuffix.BSH.Common.Command.PauseProgram"))
            {
                keyFragment = "BSH.Common.Command.PauseProgram";
                valueToSend = true;
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.BSH.Common.Command.ResumeProgram"))
            {
                keyFragment = "BSH.Common.Command.ResumeProgram";
                valueToSend = true;
            }

            // No request is made while the client is null. The request runs on a thread-pool task,
            // so the handler returns at once and the lambda captures channel, keyFragment and
            // valueToSend as they are now.
            if (valueToSend != null && _HomeConnect != null)
            {
                Task.Factory.StartNew(
                    () =>
                    {
                        string responseBody;
                        ErrorResponse errorResponse;
                        System.Net.HttpStatusCode statusCode;
                        string errorExceptionInfo;

                        // The client reports success through its return value and fills the
                        // response body, structured error, HTTP status and exception text through
                        // out parameters.
                        if (_HomeConnect.Command(channel.DeviceId, keyFragment, valueToSend, out responseBody, out errorResponse, out statusCode, out errorExceptionInfo))
                            PrintMessageToDebugSp(String.Format("successfully send command {0} to {1}", keyFragment, valueToSend), false, true);
                        else
                        {
                            // The failure text always carries the HTTP status and raw body, then
                            // the structured error code, key and description when present, then
                            // any exception text in parentheses; it is printed with the flag pair
                            // reversed from the success case.
                            string response = String.Format("Error sending command {0} to {1}. HttpCode = {2} Response was <{3}>: ", keyFragment, valueToSend, statusCode, responseBody);
                            if (errorResponse != null && errorResponse.Error != null)
                                response += String.Format("code={0} key={1} desc={2}", errorResponse.Error.Code, errorResponse.Error.Key, errorResponse.Error.Description);
                            if (!String.IsNullOrEmpty(errorExceptionInfo))
                                response += " (" + errorExceptionInfo + ")";

                            PrintMessageToDebugSp(response, true, false);
                        }
                    });
            }
        }

        /// <summary>
        /// Selects a program without options when a select shared property is written; the written
        /// value is ignored, so any write triggers the selection. The program key is the text after
        /// the last '#'.
        /// </summary>
        private void SPHandler_ProgramSelect(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            // Same channel lookup from the name prefix as in SPHandler_Command, with the same
            // exception for a name without '#'.
            HomeConnectChannel channel = null;

            // sample for sharedProperty.Name :
            // HomeConnectTestChannel02#d8c00cc5-fb7c-4c96-831f-547d2e474d00#SpNameSuffix.BSH.Common.Program.Select#Dishcare.Dishwasher.Program.Auto1
            string deviceName = sharedProperty.Name.Substring(0, sharedProperty.Name.IndexOf("#"));

            // get the channel of the passed sharedProperty
            foreach (HomeConnectChannel tmpChannel in _Property_Channels.Values)
            {
                if (tmpChannel.Name.Equals(deviceName))
                {
                    channel = tmpChannel;
                    break;
                }
            }

            // An unknown channel name drops the write silently.
            if (channel == null)
                return;

            // get programKey
            int posLastChar = sharedProperty.Name.LastIndexOf("#");
            // Moving one past the last '#' skips the separator; Length minus that index is the
            // count of remaining characters. Example: for "Oven1#id#Suffix#Prog.A" the result is
            // "Prog.A". A name ending in '#' gives an empty key, which blocks the request below.
            posLastChar++; //directly after last 
            string programKey = sharedProperty.Name.Substring(posLastChar, sharedProperty.Name.Length - posLastChar);

            // no options
            Dictionary<string, object> options = null;

            // Nothing is sent for an empty program key or a null client; the request itself runs
            // on a background task.
            if (!String.IsNullOrEmpty(programKey) && _HomeConnect != null)
            {
                Task.Factory.StartNew(
                    () =>
                    {
                        string responseBody;
                        ErrorResponse errorResponse;
                        System.Net.HttpStatusCode statusCode;
                        string errorExceptionInfo;

                        // options is null here, so only the program key goes to the client.
                        if (_HomeConnect.SelectProgram(channel.DeviceId, programKey, options, out responseBody, out errorResponse, out statusCode, out errorExceptionInfo))
                            PrintMessageToDebugSp("successfully selected program " + programKey, false, true);
                        else
                        {
                            // Failure text is built the same way as for commands, with the program
                            // key in place of the command key.
                            string response = String.Format("Error selecting program {0}. HttpCode = {1} Response was <{2}>: ", programKey, statusCode, responseBody);
                            if (errorResponse != null && errorResponse.Error != null)
                                response += String.Format("code={0} key={1} desc={2}", errorResponse.Error.Code, errorResponse.Error.Key, errorResponse.Error.Description);
                            if (!String.IsNullOrEmpty(errorExceptionInfo))
                                response += " (" + errorExceptionInfo + ")";

                            PrintMessageToDebugSp(response, true, false);
                        }
                    });
            }
        }

        /// <summary>
        /// select program, send options, start or abort the selected program
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_ProgramStartStop(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            // Starts or stops the program named after the last '#'. Only a boolean false stops;
            // any value the checker does not accept as boolean leaves start at true, so a write of
            // an arbitrary number starts the program.
            if (!DriverActivated)
                return;

            // Same channel lookup from the name prefix as the other handlers.
            HomeConnectChannel channel = null;

            // sample for sharedProperty.Name :
            // HomeConnectTestChannel02#d8c00cc5-fb7c-4c96-831f-547d2e474d00#SpNameSuffix.BSH.Common.Command.ActiveProgramStartStop#Dishcare.Dishwasher.Program.Auto1
            string deviceName = sharedProperty.Name.Substring(0, sharedProperty.Name.IndexOf("#"));

            // get the channel of the passed sharedProperty
            foreach (HomeConnectChannel tmpChannel in _Property_Channels.Values)
            {
                if (tmpChannel.Name.Equals(deviceName))
                {
                    channel = tmpChannel;
                    break;
                }
            }

            // An unknown channel name drops the write silently.
            if (channel == null)
                return;

            // Start is the default, so a write whose value is not a boolean counts as a start
            // request.
            bool start = true;
            if (SydefenValueChecker.IsBoolean(value))
                start = SydefenValueConverter.ConvertToBooleanDotNetType(value);

            // get programKey
            int posLastChar = sharedProperty.Name.LastIndexOf("#");
            // Same key extraction as SPHandler_ProgramSelect: the text after the last '#', e.g.
            // "Prog.A".
            posLastChar++; //directly after last 
            string programKey = sharedProperty.Name.Substring(posLastChar, sharedProperty.Name.Length - posLastChar);

            // get options
            Dictionary<string, object> options = null;
            // Options are collected only for a start and are read from the channel here on the
            // calling thread, so the task sends a snapshot taken when the write arrived; a stop
            // sends null options.
            if (start)
                options = channel.GetOptionsAvailableForStart(programKey);


            // An empty program key or a null client suppresses the request.
            if (!String.IsNullOrEmpty(programKey) && _HomeConnect != null)
            {
                Task.Factory.StartNew(
                    () =>
                    {
                        string responseBody;
                        ErrorResponse errorResponse;
                        System.Net.HttpStatusCode statusCode;
                        string errorExceptionInfo;

                        // The start flag, program key and option snapshot all go to one client
                        // call; the success message does not say which of start or stop was done.
                        if (_HomeConnect.StartStopProgram(channel.DeviceId, programKey, start, options, out responseBody, out errorResponse, out statusCode, out errorExceptionInfo))
                            PrintMessageToDebugSp("successfully start/stop program " + programKey, false, true);
                        else
                        {
                            // Failure text is built as in the other handlers, naming the program
                            // key.
                            string response = String.Format("Error starting/stopping program {0}. HttpCode = {1} Response was <{2}>: ", programKey, statusCode, responseBody);
                            if (errorResponse != null && errorResponse.Error != null)
                                response += String.Format("code={0} key={1} desc={2}", errorResponse.Error.Code, errorResponse.Error.Key, errorResponse.Error.Description);
                            if (!String.IsNullOrEmpty(errorExceptionInfo))
                                response += " (" + errorExceptionInfo + ")";

                            PrintMessageToDebugSp(response, true, false);
                        }
                    });
            }
        }

        /// <summary>
        /// Changes one option on the channel and on the appliance. The name can take two shapes,
        /// decided from the last '#' segment; if neither yields both a name and a value, nothing is
        /// sent and the local model is not touched.
        /// </summary>
        private void SPHandler_ProgramOption(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            // Same channel lookup from the name prefix as the other handlers.
            HomeConnectChannel channel = null;

            // HomeConnectTestChannel02#d8c00cc5-fb7c-4c96-831f-547d2e474d00#SpNameSuffix.BSH.Common.Program.Select#Dishcare.Dishwasher.Program.Auto1
            string deviceName = sharedProperty.Name.Substring(0, sharedProperty.Name.IndexOf("#"));

            // get the channel of the passed sharedProperty
            foreach (HomeConnectChannel tmpChannel in _Property_Channels.Values)
            {
                if (tmpChannel.Name.Equals(deviceName))
                {
                    channel = tmpChannel;
                    break;
                }
            }

            // An unknown channel name drops the write silently.
            if (channel == null)
                return;

            string optionName = null;
            Object optionValue = null;

            // sample options for program programKey :// {HC_SPNAMESUFFIX_PROGRAM_SELECT}#{programKey}#{optionName}#{optionValue}
            // HomeConnectTestChannel02#d8c00cc5-fb7c-4c96-831f-547d2e474d00#SpNameSuffix.BSH.Common.Program.Select#Dishcare.Dishwasher.Program.Auto1

            // and #SpNameSuffix.BSH.Common.Program.SelectedProgramStateProgress#Dishcare.Dishwasher.Program.Auto1#BSH.Common.Option.ProgramProgress#1
            // and #SpNameSuffix.BSH.Common.Program.SelectedProgramStateProgress#Dishcare.Dishwasher.Program.Auto1#BSH.Common.Option.RemainingProgramTime#800
            // and #SpNameSuffix.BSH.Common.Program.SelectedProgramStateProgress#Dishcare.Dishwasher.Program.Auto1#BSH.Common.Option.RemainingProgramTimeIsEstimated#true

            string[] tmpArray = sharedProperty.Name.Split('#');
            // First shape: the last segment is listed in DirectOptionSpNames, so it is itself the
            // option key and the written value supplies the option value.
            if (SharedPropertyNames.DirectOptionSpNames.Contains(tmpArray[tmpArray.Length - 1]))
            {
                // directly-send option
                optionName = tmpArray[tmpArray.Length - 1];

                // Checks run in the order boolean, numeric, string, and the first that accepts the
                // value decides the conversion; a value none accepts leaves optionValue null,
                // which blocks both the model update and the request.
                if (SydefenValueChecker.IsBoolean(value))
                    optionValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                else if (SydefenValueChecker.IsNumeric(value))
                    optionValue = SydefenValueConverter.ConvertToNumericDotNetType(value);
                else if (SydefenValueChecker.IsString(value))
                    optionValue = SydefenValueConverter.ConvertToStringDotNetType(value);
            }
            else if (tmpArray.Length > 2)
            {
                // program-option, e.g. BSH.Common.Option.ProgramProgress
                optionName = tmpArray[tmpArray.Length - 2];
                // Second shape, needing at least three segments: name and value both come from the
                // shared-property name and the written value is ignored. Example:
                // "...#Prog.A#X.Option.Progress#1" gives optionName "X.Option.Progress" and
                // optionValue the string "1", not a number.
                optionValue = tmpArray[tmpArray.Length - 1];
            }

            // Read before channel.SetOption below changes the model, and passed to the client as
            // its changeActiveProgram argument.
            bool changeActiveProgram = channel.ProgramIsActive;

            // set the option value into the model right away
            if (optionName != null && optionValue != null && _HomeConnect != null)
            {
                // The local model is updated before the request is sent and whatever its outcome,
                // so after a failed request the model still holds the new value.
                channel.SetOption(optionName, optionValue, null);

                Task.Factory.StartNew(
                    () =>
                    {
                        string responseBody;
                        ErrorResponse errorResponse;
                        System.Net.HttpStatusCode statusCode;
                        string errorExceptionInfo;

                        // Option name, value and the captured active-program flag are sent on the
                        // background task.
                        if (_HomeConnect.SetOption(channel.DeviceId, optionName, optionValue, changeActiveProgram, out responseBody, out errorResponse, out statusCode, out errorExceptionInfo))
                            PrintMessageToDebugSp(String.Format("successfully set option {0} to {1}", optionName, optionValue), false, true);
                        else
                        {
                            // Failure text names the option and value as well as the HTTP status,
                            // body and any structured error.
                            string response = String.Format("Error changing option {0} to {1}. HttpCode = {2} Response was <{3}>: ", optionName, optionValue, statusCode, responseBody);
                            if (errorResponse != null && errorResponse.Error != null)
                                response += String.Format("code={0} key={1} desc={2}", errorResponse.Error.Code, errorResponse.Error.Key, errorResponse.Error.Description);
                            if (!String.IsNullOrEmpty(errorExceptionInfo))
                                response += " (" + errorExceptionInfo + ")";

                            PrintMessageToDebugSp(response, true, false);
                        }
                    });
            }



        }

        /// <summary>
        /// send request towards Home Connect for passed setting
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_ChangeSetting(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            // Maps a setting shared property to a setting key and payload. The EndsWith checks run
            // in order and the first match wins. Power suffixes ignore the written value and send
            // a fixed enumeration string; unit suffixes turn a bool into one of two enumeration
            // strings; numeric, boolean and string settings pass the converted value on. When the
            // value fails its type check, valueToSend stays null and nothing is sent.
            if (!DriverActivated)
                return;

            // Same channel lookup from the name prefix as the other handlers.
            HomeConnectChannel channel = null;

            // sample for sharedProperty.Name :
            // HomeConnectTestChannel02#d8c00cc5-fb7c-4c96-831f-547d2e474d00#SpNameSuffix.BSH.Common.Setting.PowerStateOn
            string deviceName = sharedProperty.Name.Substring(0, sharedProperty.Name.IndexOf("#"));

            // get the channel of the passed sharedProperty
            foreach (HomeConnectChannel tmpChannel in _Property_Channels.Values)
            {
                if (tmpChannel.Name.Equals(deviceName))
                {
                    channel = tmpChannel;
                    break;
                }
            }

            // An unknown channel name drops the write silently.
            if (channel == null)
                return;

            // key starts empty and is only set together with a payload, except for the map case,
            // which may set it back to null.
            string key = "";
            object valueToSend = null;

            // The three power suffixes share one setting key and differ only in the enumeration
            // string sent.
            if (sharedProperty.Name.EndsWith("SpNameSuffix.BSH.Common.Setting.PowerStateOn"))
            {
                key = "BSH.Common.Setting.PowerState";
                valueToSend = "BSH.Common.EnumType.PowerState.On";
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.BSH.Common.Setting.PowerStateOff"))
            {
                key = "BSH.Common.Setting.PowerState";
                valueToSend = "BSH.Common.EnumType.PowerState.Off";
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.BSH.Common.Setting.PowerStateStandby"))
            {
                key = "BSH.Common.Setting.PowerState";
                valueToSend = "BSH.Common.EnumType.PowerState.Standby";
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.BSH.Common.Setting.TemperatureUnit"))
            {
                // true selects the Celsius enumeration value and false the Fahrenheit one; a
                // non-boolean write sends nothing.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    key = "BSH.Common.Setting.TemperatureUnit";
                    bool tmpValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (tmpValue)
                        valueToSend = "BSH.Common.EnumType.TemperatureUnit.Celsius";
                    else
                        valueToSend = "BSH.Common.EnumType.TemperatureUnit.Fahrenheit";
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.BSH.Common.Setting.LiquidVolumeUnit"))
            {
                // true selects millilitres and false fluid ounces; a non-boolean write sends
                // nothing.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    key = "BSH.Common.Setting.LiquidVolumeUnit";
                    bool tmpValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (tmpValue)
                        valueToSend = "BSH.Common.EnumType.LiquidVolumeUnit.MilliLiter";
                    else
                        valueToSend = "BSH.Common.EnumType.LiquidVolumeUnit.FluidOunces";
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    key = "Refrigeration.FridgeFreezer.Setting.SetpointTemperatureRefrigerator";
                    // Each numeric setpoint is converted to Int32 and boxed as int, so the client
                    // receives a whole number.
                    valueToSend = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    key = "Refrigeration.FridgeFreezer.Setting.SetpointTemperatureFreezer";
                    valueToSend = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.BottleCooler.SetpointTemperature"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    key = "Refrigeration.Common.Setting.BottleCooler.SetpointTemperature";
                    valueToSend = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    key = "Refrigeration.Common.Setting.ChillerLeft.SetpointTemperature";
                    valueToSend = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    key = "Refrigeration.Common.Setting.ChillerCommon.SetpointTemperature";
                    valueToSend = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.ChillerRight.SetpointTemperature"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    key = "Refrigeration.Common.Setting.ChillerRight.SetpointTemperature";
                    valueToSend = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment.SetpointTemperature"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    key = "Refrigeration.Common.Setting.WineCompartment.SetpointTemperature";
                    valueToSend = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    key = "Refrigeration.Common.Setting.WineCompartment2.SetpointTemperature";
                    valueToSend = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    key = "Refrigeration.Common.Setting.WineCompartment3.SetpointTemperature";
                    valueToSend = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator"))
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    key = "Refrigeration.FridgeFreezer.Setting.SuperModeRefrigerator";
                    // The boolean settings from here on all send the converted bool under their
                    // own key.
                    valueToSend = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.FridgeFreezer.Setting.SuperModeFreezer"))
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    key = "Refrigeration.FridgeFreezer.Setting.SuperModeFreezer";
                    valueToSend = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.EcoMode"))
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    key = "Refrigeration.Common.Setting.EcoMode";
                    valueToSend = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.SabbathMode"))
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    key = "Refrigeration.Common.Setting.SabbathMode";
                    valueToSend = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.VacationMode"))
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    key = "Refrigeration.Common.Setting.VacationMode";
                    valueToSend = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Refrigeration.Common.Setting.FreshMode"))
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    key = "Refrigeration.Common.Setting.FreshMode";
                    valueToSend = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.CurrentMap"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    key = "ConsumerProducts.CleaningRobot.Setting.CurrentMap";
                    int tmp = (int)SydefenValueConverter.ConvertToInt32(value);
                    // 0 selects the temporary map and 1 to 3 select Map1 to Map3; any other number
                    // sets key to null while valueToSend stays null, so no request is sent.
                    if (tmp == 0)
                        valueToSend = "ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.TempMap";
                    else if (tmp == 1)
                        valueToSend = "ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map1";
                    else if (tmp == 2)
                        valueToSend = "ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map2";
                    else if (tmp == 3)
                        valueToSend = "ConsumerProducts.CleaningRobot.EnumType.AvailableMaps.Map3";
                    else
                        key = null;
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap1"))
            {
                if (SydefenValueChecker.IsString(value))
                {
                    key = "ConsumerProducts.CleaningRobot.Setting.NameOfMap1";
                    // The three map-name settings send the converted string unchanged.
                    valueToSend = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap2"))
            {
                if (SydefenValueChecker.IsString(value))
                {
                    key = "ConsumerProducts.CleaningRobot.Setting.NameOfMap2";
                    valueToSend = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.ConsumerProducts.CleaningRobot.Setting.NameOfMap3"))
            {
                if (SydefenValueChecker.IsString(value))
                {
                    key = "ConsumerProducts.CleaningRobot.Setting.NameOfMap3";
                    valueToSend = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Cooking.Common.Setting.Lighting"))
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    key = "Cooking.Common.Setting.Lighting";
                    valueToSend = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.Cooking.Common.Setting.LightingBrightness"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    key = "Cooking.Common.Setting.LightingBrightness";
                    // Brightness values are sent as converted integers.
                    valueToSend = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.BSH.Common.Setting.AmbientLightEnabled"))
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    key = "BSH.Common.Setting.AmbientLightEnabled";
                    valueToSend = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.BSH.Common.Setting.AmbientLightBrightness"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    key = "BSH.Common.Setting.AmbientLightBrightness";
                    valueToSend = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.BSH.Common.Setting.AmbientLightColor"))
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    key = "BSH.Common.Setting.AmbientLightColor";
                    int tmp = (int)SydefenValueConverter.ConvertToInt32(value);
                    // 0 selects the custom-colour value; any other integer is appended to the
                    // Color prefix, so 5 becomes "BSH.Common.EnumType.AmbientLightColor.Color5".
                    if (tmp == 0)
                        valueToSend = "BSH.Common.EnumType.AmbientLightColor.CustomColor";
                    else
                        valueToSend = "BSH.Common.EnumType.AmbientLightColor.Color" + tmp.ToString();
                }
            }
            else if (sharedProperty.Name.EndsWith("SpNameSuffix.BSH.Common.Setting.AmbientLightCustomColor"))
            {
                if (SydefenValueChecker.IsString(value))
                {
                    key = "BSH.Common.Setting.AmbientLightCustomColor";
                    // The custom colour string is sent unchanged.
                    valueToSend = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                }
            }

            // send data towards Home Connect for identified setting and value
            if (valueToSend != null && _HomeConnect != null)
            {
                // Key and payload are captured by the background task, and the handler returns
                // without waiting for the reply.
                Task.Factory.StartNew(
                    () =>
                    {
                        string responseBody;
                        ErrorResponse errorResponse;
                        System.Net.HttpStatusCode statusCode;
                        string errorExceptionInfo;

                        // A true return prints a success message; otherwise the out parameters are
                        // formatted into the failure text.
                        if (_HomeConnect.SetSettings(channel.DeviceId, key, valueToSend, out responseBody, out errorResponse, out statusCode, out errorExceptionInfo))
                            PrintMessageToDebugSp(String.Format("successfully change setting {0} to {1}", key, valueToSend), false, true);
                        else
                        {
                            // Failure text names the setting key and value along with the HTTP
                            // status, raw body and any structured error.
                            string response = String.Format("Error changing setting {0} to {1}. HttpCode = {2} Response was <{3}>: ", key, valueToSend, statusCode, responseBody);
                            if (errorResponse != null && errorResponse.Error != null)
                                response += String.Format("code={0} key={1} desc={2}", errorResponse.Error.Code, errorResponse.Error.Key, errorResponse.Error.Description);
                            if (!String.IsNullOrEmpty(errorExceptionInfo))
                                response += " (" + errorExceptionInfo + ")";

                            PrintMessageToDebugSp(response, true, false);
                        }
                    });
            }
        }

        /// <summary>
        /// Switches verbose output from a boolean write and ignores any other value; unlike the
        /// appliance handlers, it works while the driver is inactive.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }
        #endregion SP handler
    }
}
