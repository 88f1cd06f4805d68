/*
 * Runs the component's lifecycle, its configuration writes and its shared-property commands for a
 * device driver reached through a TorritoWrapper, plus the timer that polls that driver.
 * Configuration writes enter through TriggerValue, which passes names the base class does not
 * handle to one Trigger method per property. A channel-list change hands every per-channel command
 * handler to a trimmer that binds them to shared properties. Each of those handlers is gated by
 * DriverActivated and resolves its channel through _channelsBySpName. Most of them send one
 * wrapper call for the channel's DeviceId and then call UpdateData on success, while the
 * start-time and target-temperature handlers buffer values in fields until a trigger property
 * sends them. SPHandler_DriverOnOff starts InitTorrito or CleanUp on a background task when the
 * flag flips, and InitTorrito builds the wrapper, subscribes to its events and starts the
 * self-rearming update timer once Init succeeds.
 */
#pragma warning restore CS0105

namespace Sydefen.ComponentProvider.Components.Torrito
{
    using System;
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.ComponentModel.Facade;
    using Sydefen.ComponentModel.XamlForForms;
    using Sydefen.ComponentUtils.Torrito;
    using Sydefen.ComponentUtils.Torrito.SupportedActionResponse;
    using Sydefen.ComponentUtils.Torrito.SupportedActionsResponse;
    using Sydefen.DataPackets;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Torrito;
    using Sydefen.Utils.Conversion;
    using System.Threading.Tasks;

    public partial class TorritoComponent : SydefenComponent
    {
        /// <summary>
        /// Runs after the stored configuration is loaded. It copies each channel's SPID from the
        /// shared property whose internal name equals the channel Name, then mirrors the
        /// DriverOnOff setting into DriverActivated. It does not create _torrito, which only
        /// InitTorrito does.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // The SPID is applied only when the lookup returns a shared property, so a channel
            // without a match keeps whatever SPID it already had.
            foreach (var channel in _Property_Channels.Values)
            {
                var sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);

                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            DriverActivated = _Property_DriverOnOff;

            // RuntimeValuesLoad is the read side of RuntimeValuesStore, which
            // _torrito_OnTokenChanged uses to persist "AccessToken". The stored runtime values are
            // loaded before UpdateLoginData runs.
            RuntimeValuesLoad();
            UpdateLoginData();
        }

        
        /// <summary>
        /// CleanUp runs on a thread-pool task that is not awaited, so base.Dispose proceeds at once
        /// and the two may run at the same time.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.Dispose();
        }

        /// <summary>
        /// Only restores the DriverActivated flag from the DriverOnOff setting. InitTorrito is not
        /// called here, so commands reach _torrito only if an earlier InitTorrito created it.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// Same pattern as Dispose: CleanUp is queued in the background, and base.TurnOff returns
        /// without waiting for it.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.TurnOff();
        }

        /// <summary>
        /// The base class gets the first chance at every property, and only when it returns false
        /// is the name matched against this component's five properties. The names are compared
        /// case-sensitively with ==. An unmatched name returns false, with errorMessage holding
        /// whatever the base set.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (result == false)
            {
                if (sInternalPropertyName == "Channels")
                {
                    result = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    result = TriggerConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    result = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CyclicUpdate")
                {
                    result = TriggerCyclicUpdate(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UpdateInterval")
                {
                    result = TriggerUpdateInterval(value, ref errorMessage);
                }
            }
            return result;
        }

        /// <summary>
        /// Value must be a boxed bool, because the unboxing cast throws InvalidCastException for
        /// any other type, including the string "true". That exception is traced and its message
        /// returned through ErrorMessage with result false.
        /// </summary>
        private bool TriggerCyclicUpdate(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_CyclicUpdate = (bool)Value;
                result = true;
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
                ErrorMessage = exp.Message;
            }

            return result;
        }
        /// <summary>
        /// The unboxing cast accepts only a boxed int, so a long or double throws and is reported
        /// through ErrorMessage. The new interval is only stored: a running timer keeps its
        /// Interval until StartUpdateTimer runs again from InitTorrito.
        /// </summary>
        private bool TriggerUpdateInterval(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_UpdateInterval = (int)Value;
                result = true;
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
                ErrorMessage = exp.Message;
            }

            return result;
        }
        /// <summary>
        /// Stores the new connection and refreshes the login data, but an existing _torrito is not
        /// rebuilt; the config reaches a TorritoWrapper only when InitTorrito constructs one. If
        /// the cast fails, UpdateLoginData is not reached.
        /// </summary>
        private bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_Connection = (ConnectionConfig)Value;
                UpdateLoginData();
                result = true;
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
                ErrorMessage = exp.Message;
            }

            return result;
        }
        /// <summary>
        /// Unlike the casts above, Convert.ToBoolean accepts a bool, a number (nonzero gives true),
        /// the strings "True" or "False", and null (which gives false). Only the flag changes here;
        /// neither InitTorrito nor CleanUp is started, unlike in SPHandler_DriverOnOff.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;

                result = true;
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
                ErrorMessage = exp.Message;
            }

            return result;
        }

        /// <summary>
        /// Keeps the current list object and copies only its ConnectionConfig from the new list.
        /// The channels themselves are reconciled by the trimmer in SetDynamicSharedProperties. A
        /// failing cast skips every step and returns false with the cast message.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                TorritoChannelList newList = (TorritoChannelList)Value;
                _Property_Channels.ConnectionConfig = newList.ConnectionConfig;
                result = SetDynamicSharedProperties(newList);
                // Runs even when SetDynamicSharedProperties returned false, because that method
                // reports failure by value instead of throwing. In that case result stays false
                // and ErrorMessage is left unchanged.
                FillChannelMap();
            }
            catch (Exception exp)
            {
                Sydefen.Definitions.SimpleTrace.Error(exp.ToString());
                ErrorMessage = exp.Message;
            }
            return result;
        }

        /// <summary>
        /// Passes the trimmer every per-channel command handler, together with the new and current
        /// lists and the communication facade. SPHandler_DebugVerbose and SPHandler_DriverOnOff are
        /// not among them. Any exception is traced and turned into a false result, so the caller
        /// sees a failure without a message.
        /// </summary>
        private bool SetDynamicSharedProperties(TorritoChannelList newList)
        {
            bool result = true;
            try
            {
                TorritoChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_Power, SPHandler_Light, SPHandler_Ventilation, SPHandler_VentilationGeneric, SPHandler_ProcessAction, SPHandler_ProcessActionGeneric, SPHandler_SetProgramId, SPHandler_SetProramIdGeneric, SPHandler_SetDeviceName, SPHandler_StartTimeHour, SPHandler_StartTimeMinute, SPHandler_StartTimeTrigger, SPHandler_SetTargetTemperatureZone, SPHandler_SetTargetTemperatureTemp, SPHandler_SetTargetTemperatureTrigger, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception exp)
            {
                Sydefen.Definitions.SimpleTrace.Error(exp.ToString());
                result = false;
            }

            return result;
        }

        /// <summary>
        /// The ventilation level is taken from the shared property's name rather than from the
        /// written value, so any write to such a property sends the level encoded in its name.
        /// </summary>
        private void SPHandler_Ventilation(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Every per-channel handler starts with this check, so while the driver is off, writes
            // are dropped without any log entry.
            if (!DriverActivated)
                return;

            TorritoChannel channel = null;

            // A write to a shared property that has no entry in _channelsBySpName falls through to
            // the null check and is ignored silently.
            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            // Trace: for a name ending in "#2 3", lastIndex points at '#', sub is "#2 3", the
            // split gives ["#2", "3"], and levelStr is "3". If the last token is not an integer,
            // TryParse fails and nothing is sent.
            int lastIndex = sharedProperty.Name.LastIndexOf("#");
            string sub = sharedProperty.Name.Substring(lastIndex, sharedProperty.Name.Length - lastIndex);
            string[] parts = sub.Split(' ');
            var levelStr = parts[parts.Length - 1];
            int level;

            if (Int32.TryParse(levelStr, out level))
            {
                bool Success = false;
                try
                {
                    string r_ErrorMessage;
                    System.Net.HttpStatusCode r_HttpStatusCode;
                    Success = _torrito.SetVentilation(channel.DeviceId, level, out r_ErrorMessage, out r_HttpStatusCode);

                    // Success lines pass true as the third argument, the one _torrito_OnDebug
                    // fills from args.verbose. Failure lines pass true as the second argument
                    // instead.
                    if (Success)
                    {
                        PrintMessageToDebugSp("Successfully send ventilation command: " + r_ErrorMessage, false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending ventilation command: " + r_ErrorMessage, true, false);
                    }

                    if (Success)
                    {
                        // UpdateData is called only after a successful command, which pulls fresh
                        // device state at once instead of waiting for the next timer tick.
                        UpdateData();
                    }

                }
                catch (Exception exp)
                {
                    // An exception from the wrapper is logged through the debug property and
                    // swallowed, so the shared-property write itself never fails.
                    PrintMessageToDebugSp("Execption in the SPHandler_ProcessVentilation: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
                }
            }
        }

        /// <summary>
        /// Here the level is the written value. Values that SydefenValueChecker does not accept as
        /// numeric are ignored without a message; numeric ones go through ConvertToInt32 and the
        /// cast to int before SetVentilation.
        /// </summary>
        private void SPHandler_VentilationGeneric(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            bool Success = false;
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    int level = (int)SydefenValueConverter.ConvertToInt32(value);

                    string r_ErrorMessage;
                    System.Net.HttpStatusCode r_HttpStatusCode;

                    Success = _torrito.SetVentilation(channel.DeviceId, level, out r_ErrorMessage, out r_HttpStatusCode);
                    if (Success)
                    {
                        PrintMessageToDebugSp("Successfully send SetVentilation command: " + r_ErrorMessage, false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending SetVentilation command: " + r_ErrorMessage, true, false);
                    }

                    if (Success)
                    {
                        UpdateData();
                    }
                }
            }
            catch (Exception exp)
            {
                PrintMessageToDebugSp("Execption in the SetVentilation: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
            }

        }


        /// <summary>
        /// Only values that SydefenValueChecker accepts as boolean are acted on. The converted
        /// value becomes turnOn for SetLight on the channel's device, and other values are ignored
        /// silently.
        /// </summary>
        private void SPHandler_Light(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (! DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            bool Success = false;
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool turnOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    string r_ErrorMessage;
                    System.Net.HttpStatusCode r_HttpStatusCode;

                    Success = _torrito.SetLight(channel.DeviceId, turnOn, out r_ErrorMessage, out r_HttpStatusCode);
                    if (Success)
                    {
                        PrintMessageToDebugSp("Successfully send light command: " + r_ErrorMessage, false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending light command: " + r_ErrorMessage, true, false);
                    }

                    if (Success)
                    {
                        UpdateData();
                    }
                }

            }
            catch (Exception exp)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_Light: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
            }
        }

        /// <summary>
        /// Same flow as SPHandler_Light, but it calls PowerOnOff, which also yields a
        /// SupportedActionsResponse. The exception path here passes true as the second flag, as the
        /// failure lines do.
        /// </summary>
        private void SPHandler_Power(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (! DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            bool Success = false;
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool turnOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    string r_ErrorMessage;
                    SupportedActionsResponse r_Response;
                    System.Net.HttpStatusCode r_HttpStatusCode;

                    Success = _torrito.PowerOnOff(channel.DeviceId, turnOn, out r_ErrorMessage, out r_Response, out r_HttpStatusCode);

                    if (Success)
                    {
                        PrintMessageToDebugSp("Successfully send Power command: " + r_ErrorMessage, false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending Power command: " + r_ErrorMessage, true, false);
                    }
                    if (Success)
                    {
                        UpdateData();
                    }
                }

            }
            catch (Exception exp)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_PowerOn: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), true, false);
            }
        }

        /// <summary>
        /// The action number comes from the last space-separated token after the final '#' in the
        /// property name, as in SPHandler_Ventilation. For example, a name ending "#1 5" calls
        /// ProcessAction(DeviceId, 5).
        /// </summary>
        private void SPHandler_ProcessAction(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (! DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            int lastIndex = sharedProperty.Name.LastIndexOf("#");
            string sub = sharedProperty.Name.Substring(lastIndex, sharedProperty.Name.Length - lastIndex);
            string[] parts = sub.Split(' ');
            var actionStr = parts[parts.Length - 1];
            int action;

            // A non-numeric last token makes TryParse fail, so the write is dropped without any
            // message.
            if (Int32.TryParse(actionStr, out action))
            {
                bool Success = false;
                try
                {
                    string r_ErrorMessage;
                    System.Net.HttpStatusCode r_HttpStatusCode;
                    Success = _torrito.ProcessAction(channel.DeviceId, action, out r_ErrorMessage, out r_HttpStatusCode);

                    if (Success)
                    {
                        PrintMessageToDebugSp("Successfully send ProcessAction command: " + r_ErrorMessage, false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending ProcessAction command: " + r_ErrorMessage, true, false);
                    }
                    if (Success)
                    {
                        UpdateData();
                    }

                }
                catch (Exception exp)
                {
                    PrintMessageToDebugSp("Execption in the SPHandler_StartTime: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
                }
            }
        }
        /// <summary>
        /// Numeric counterpart of SPHandler_ProcessAction: the action number is the written value
        /// converted to int, and non-numeric values are ignored.
        /// </summary>
        private void SPHandler_ProcessActionGeneric(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            bool Success = false;
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    int action = (int)SydefenValueConverter.ConvertToInt32(value);

                    string r_ErrorMessage;
                    System.Net.HttpStatusCode r_HttpStatusCode;

                    Success = _torrito.ProcessAction(channel.DeviceId, action, out r_ErrorMessage, out r_HttpStatusCode);
                    if (Success)
                    {
                        PrintMessageToDebugSp("Successfully send ProcessAction command: " + r_ErrorMessage, false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending ProcessAction command: " + r_ErrorMessage, true, false);
                    }

                    if (Success)
                    {
                        UpdateData();
                    }
                }
            }
            catch (Exception exp)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_ProcessActionGeneric: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
            }

        }

        /// <summary>
        /// Acts only on values that SydefenValueChecker accepts as strings. The converted text is
        /// sent as the device's new name, followed by an UpdateData on success.
        /// </summary>
        private void SPHandler_SetDeviceName(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            bool Success = false;
            try
            {
                if (SydefenValueChecker.IsString(value))
                {
                    string name = (string)SydefenValueConverter.ConvertToStringDotNetType(value);

                    string r_ErrorMessage;
                    System.Net.HttpStatusCode r_HttpStatusCode;

                    Success = _torrito.SetDeviceName(channel.DeviceId, name, out r_ErrorMessage, out r_HttpStatusCode);
                    if (Success)
                    {
                        PrintMessageToDebugSp("Successfully send SetDeviceName command: " + r_ErrorMessage, false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending SetDeviceName command: " + r_ErrorMessage, true, false);
                    }

                    if (Success)
                    {
                        UpdateData();
                    }
                }
            }
            catch (Exception exp)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_SetDeviceName: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
            }

        }

        /// <summary>
        /// The program id is parsed from the property name the same way as the ventilation level.
        /// For example, a name ending "#3 12" sends SetProgramId(DeviceId, 12).
        /// </summary>
        private void SPHandler_SetProgramId(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            int lastIndex = sharedProperty.Name.LastIndexOf("#");
            string sub = sharedProperty.Name.Substring(lastIndex, sharedProperty.Name.Length - lastIndex);
            string[] parts = sub.Split(' ');
            var programIdStr = parts[parts.Length - 1];
            int programId;

            if (Int32.TryParse(programIdStr, out programId))
            {
                bool Success = false;
                try
                {
                    string r_ErrorMessage;
                    System.Net.HttpStatusCode r_HttpStatusCode;
                    Success = _torrito.SetProgramId(channel.DeviceId, programId, out r_ErrorMessage, out r_HttpStatusCode);

                    if (Success)
                    {
                        PrintMessageToDebugSp("Successfully send SetProgramId command: " + r_ErrorMessage, false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending SetProgramId command: " + r_ErrorMessage, true, false);
                    }
                    if (Success)
                    {
                        UpdateData();
                    }

                }
                catch (Exception exp)
                {
                    PrintMessageToDebugSp("Execption in the SPHandler_StartTime: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
                }
            }
        }
        /// <summary>
        /// Takes the program id from the written value instead of the name. Non-numeric values are
        /// ignored without a message.
        /// </summary>
        private void SPHandler_SetProramIdGeneric(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            bool Success = false;
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    int programId = (int)SydefenValueConverter.ConvertToInt32(value);

                    string r_ErrorMessage;
                    System.Net.HttpStatusCode r_HttpStatusCode;

                    Success = _torrito.SetProgramId(channel.DeviceId, programId, out r_ErrorMessage, out r_HttpStatusCode);
                    if (Success)
                    {
                        PrintMessageToDebugSp("Successfully send SetProgramId command: " + r_ErrorMessage, false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending SetProgramId command: " + r_ErrorMessage, true, false);
                    }

                    if (Success)
                    {
                        UpdateData();
                    }
                }
            }
            catch (Exception exp)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_SetProgramIdGeneric: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
            }
        }

        /// <summary>
        /// First of a two-step command: the hour is only buffered in startTimeHour, and nothing is
        /// sent until SPHandler_StartTimeTrigger runs. No range check is made, so a value such as
        /// 25 is stored as-is.
        /// </summary>
        private void SPHandler_StartTimeHour(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // startTimeHour is a component field, not per channel, so an hour written
                    // through one channel's property is used by whichever channel's trigger fires
                    // next.
                    startTimeHour = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            catch (Exception exp)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_StartTimeHour: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
            }
        }

        /// <summary>
        /// Buffers the minute for SPHandler_StartTimeTrigger in the component-wide starttimeMinute
        /// field. Nothing is sent and no range check is made.
        /// </summary>
        private void SPHandler_StartTimeMinute(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    starttimeMinute = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            catch (Exception exp)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_StartTimeMinute: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
            }
        }

        /// <summary>
        /// Sends the buffered hour and minute and ignores the written value. Example: writing hour
        /// 7 and minute 30 and then the trigger calls SetStartTime(DeviceId, 7, 30). The trigger
        /// sends whatever the two fields hold at that moment.
        /// </summary>
        private void SPHandler_StartTimeTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            bool Success = false;
            try
            {
                string r_ErrorMessage;
                System.Net.HttpStatusCode r_HttpStatusCode;
                Success = _torrito.SetStartTime(channel.DeviceId, startTimeHour, starttimeMinute, out r_ErrorMessage, out r_HttpStatusCode);

                if (Success)
                {
                    // Resetting only on success means a second trigger without new writes sends 0
                    // and 0. After a failure the buffered values stay in place, so the trigger can
                    // be repeated.
                    startTimeHour = 0;
                    starttimeMinute = 0;
                    PrintMessageToDebugSp("Successfully send SetStartTime command: " + r_ErrorMessage, false, true);
                }
                else
                {
                    PrintMessageToDebugSp("Error sending SetStartTime command: " + r_ErrorMessage, true, false);
                }
                if (Success)
                {
                    UpdateData();
                }

            }
            catch (Exception exp)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_StartTimeTrigger: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
            }
        }

        /// <summary>
        /// Buffers the zone for SPHandler_SetTargetTemperatureTrigger in a component-wide field.
        /// Nothing is sent here.
        /// </summary>
        private void SPHandler_SetTargetTemperatureZone(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    targetTemperatureZone = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            catch (Exception exp)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_SetTargetTemperatureZone: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
            }
        }

        /// <summary>
        /// Buffers the temperature as an int for the trigger. Like the zone, it is shared across
        /// all channels until the trigger succeeds.
        /// </summary>
        private void SPHandler_SetTargetTemperatureTemp(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    targetTemperatureTemp = (int)SydefenValueConverter.ConvertToInt32(value);
                }
            }
            catch (Exception exp)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_SetTargetTemperatureTemp: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
            }
        }

        /// <summary>
        /// Sends the buffered zone and temperature. Example: zone 1 and temperature 21 written
        /// first make the trigger call SetTargetTemperature(DeviceId, 1, 21). On success both
        /// fields are reset to 0; on failure they are kept for a retry.
        /// </summary>
        private void SPHandler_SetTargetTemperatureTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!DriverActivated)
                return;

            TorritoChannel channel = null;

            if (_channelsBySpName.ContainsKey(sharedProperty.Name))
            {
                channel = _channelsBySpName[sharedProperty.Name];
            }

            if (channel == null)
            {
                return;
            }

            bool Success = false;
            try
            {
                string r_ErrorMessage;
                System.Net.HttpStatusCode r_HttpStatusCode;

                Success = _torrito.SetTargetTemperature(channel.DeviceId, targetTemperatureZone, targetTemperatureTemp, out r_ErrorMessage, out r_HttpStatusCode);

                if (Success)
                {
                    targetTemperatureZone = 0;
                    targetTemperatureTemp = 0;
                    PrintMessageToDebugSp("Successfully send SetTargetTemperature command: " + r_ErrorMessage, false, true);
                }
                else
                {
                    PrintMessageToDebugSp("Error sending SetTargetTemperature command: " + r_ErrorMessage, true, false);
                }
                if (Success)
                {
                    UpdateData();
                }

            }
            catch (Exception exp)
            {
                PrintMessageToDebugSp("Execption in the SPHandler_SetTargetTemperatureTrigger: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(exp), false, false);
            }
        }




        /// <summary>
        /// Has no DriverActivated check, so verbosity can be changed while the driver is off.
        /// Non-boolean values are ignored.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);

            }
        }

        /// <summary>
        /// Acts only on a change of state: true while off starts InitTorrito, false while on starts
        /// CleanUp, and a repeated value starts no task. Unlike TriggerDriverOnOff, it does not
        /// write _Property_DriverOnOff.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (newValue && !DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitTorrito();
                    });
                }
                else if (!newValue && DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }

                // Set right after starting the background task, so command handlers may pass their
                // DriverActivated check before InitTorrito has created _torrito.
                DriverActivated = newValue;

            }
        }

        /// <summary>
        /// Runs on a background task started from SPHandler_DriverOnOff. It brings the driver up
        /// from the current configuration and logs how long that took.
        /// </summary>
        private void InitTorrito()
        {
            SimpleTrace.Info(string.Format("Component Init started: {0}", this.Name));
            int startTick = Environment.TickCount;

            // Clearing StopRequested first lets _UpdateTimer_Elapsed rearm the timer again after
            // an earlier stop.
            StopRequested = false;

            // Every channel's LastValues is emptied, so no values cached before this init remain.
            foreach (TorritoChannel item in _Property_Channels.Values)
            {
                item.LastValues.Clear();
            }
            try
            {
                // A new wrapper is built from the current _Property_Connection on each init. The
                // event handlers are attached before Init, so events raised during Init already
                // reach this component.
                _torrito = new TorritoWrapper(_Property_Connection);
                _torrito.OnDebug += _torrito_OnDebug;
                _torrito.OnConnectionChanged += _torrito_OnConnectionChanged;
                _torrito.OnTokenChanged += _torrito_OnTokenChanged;

                string ErrorMessage;

                // On success the timer starts first, and then UpdateData fetches data at once
                // instead of waiting one full interval. On failure no timer is started, so nothing
                // polls until InitTorrito runs again.
                if (_torrito.Init(out ErrorMessage, false))
                {
                    PrintMessageToDebugSp("Init done - Component initialized.", false, false);

                    StartUpdateTimer();
                    UpdateData();
                }
                else
                {
                    PrintMessageToDebugSp("Init failed:" + ErrorMessage, true, false);
                }
            }
            catch (Exception exp)
            {
                // Exceptions are reported both to the debug shared property and to the trace, and
                // init ends without a timer.
                this.PrintMessageToDebugSp("Error initializing Torrito: " + exp.Message, false, false);
                SimpleTrace.Error(string.Format("Component Init exception: {0} -> {1}", this.Name, exp.Message));
            }

            // Example: a start tick of 1000 and an end tick of 1450 log 450ms. The int subtraction
            // still gives the right difference if Environment.TickCount wraps in between.
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - startTick));
        }

      

        /// <summary>
        /// Keeps the state in _Connected and forwards the same bool to the connection-state output
        /// shared property.
        /// </summary>
        private void _torrito_OnConnectionChanged(ConnectionChanedEventArgs args)
        {
            _Connected = args.connected;
            PrintMessageToDebugSp("Connection changed to " + args.connected.ToString(), false, false);
            _spOutConnectionState.SendValue(args.connected);
        }

        /// <summary>
        /// Whenever the wrapper obtains a new token, it is saved under "AccessToken" in the runtime
        /// value store, the store that AfterLoad reads back through RuntimeValuesLoad.
        /// </summary>
        private void _torrito_OnTokenChanged(TokenChanedEventArgs args)
        {
            PrintMessageToDebugSp("Connection Token changed -> save to runtime DB", false, false);
            RuntimeValuesStore("AccessToken");
        }

        /// <summary>
        /// Passes the wrapper's debug text through, using its verbose flag as the third argument.
        /// </summary>
        private void _torrito_OnDebug(DebugEventArgs args)
        {
            PrintMessageToDebugSp(args.message, false, args.verbose);
        }

        /// <summary>
        /// Always returns false, so this component is not offered in the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        private void StartUpdateTimer()
        {
            // Disposes any earlier timer first so a second InitTorrito does not leave two timers
            // polling.
            if (_updateTimer != null)
            {
                StopUpdateTimer();
            }

            // _Property_UpdateInterval is in seconds: 30 gives an Interval of 30000 ms. Zero or a
            // negative value creates no timer, so data then refreshes only after init and after
            // successful commands.
            if (_Property_UpdateInterval > 0)
            {
                // AutoReset keeps its default; instead, _UpdateTimer_Elapsed stops and restarts
                // the timer around each update.
                _updateTimer = new System.Timers.Timer();
                _updateTimer.Interval = (double)_Property_UpdateInterval * 1000;
                _updateTimer.Elapsed += _UpdateTimer_Elapsed;
                _updateTimer.Start();
            }
        }

        private void StopUpdateTimer()

        {
            if (_updateTimer != null)
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method, so this detaches the handler added in StartUpdateTimer.
                _updateTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_UpdateTimer_Elapsed);
                _updateTimer.Stop();
                _updateTimer.Dispose();
                _updateTimer = null;
            }
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread. Stopping first means the next interval is counted
        /// from the end of UpdateData: with a 30 s interval and a 5 s update, ticks fall about 35 s
        /// apart and never overlap.
        /// </summary>
        private void _UpdateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _updateTimer.Stop();

            this.UpdateData();

            // Once StopRequested is set, the timer stays stopped after this tick but is not
            // disposed; StopUpdateTimer does that.
            if (!StopRequested)
            {
                _updateTimer.Start();
            }
        }
    }
}
