/*
 * Runs commands on a remote host over a Telnet terminal and exposes them as shared points.
 * InitStaticProperties creates the fixed points: driver on/off, connection state, debug text,
 * verbose flag, free synchronous and asynchronous command, and response. InitDynamicProperties
 * creates a trigger and a response point for each configured channel, and the trimmer keeps them
 * in step when the Channels property changes. The terminal connects on a background task once all
 * components are on, or when the driver is switched on. CleanUp disconnects it, also on a
 * background task, on turn-off, simulation off, dispose, or driver off. The DriverActivated flag
 * gates every command handler.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.SharedPropertyHandler;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.RemoteTerminal;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.RemoteTerminal;
using Sydefen.Utils.RemoteTerminal.Telnet;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Sydefen.ComponentProvider.Components.RemoteTerminal
{
    public class RemoteTerminalComponent : Sydefen.Component.Definitions.SydefenComponent
    {
        /// <summary>
        /// Remains null until InitRemoteTerminal runs, and each later init replaces it with a new
        /// terminal.
        /// </summary>
        private Utils.RemoteTerminal.RemoteTerminal _terminal = null;

        /// <summary>
        /// Starts as true and is overwritten from the DriverOnOff property in AfterLoad and TurnOn.
        /// </summary>
        private bool DriverActivated = true;
        /// <summary>
        /// Set through the DebugVerbose point. Debug messages sent with verboseOnly set to true
        /// appear only while this is true.
        /// </summary>
        private bool Verbose = false;

        private Dictionary<string, List<RemoteTerminalChannel>> _mapTopicTochannel;
        private Dictionary<SharedPropertyID, RemoteTerminalChannel> _mapSpIdToChannel;
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spOutConnectionState;
        private SharedProperty _spInCommand;
        private SharedProperty _spInCommandAssync;
        private SharedProperty _spOutResponse;

        #region STATIC

        public RemoteTerminalComponent()
        {

        }

        #endregion

        #region PROPERTIES / SHARED PROPERTIES
        /// <summary>
        /// Stored in the component's property store under "Channels". The trimmer adds and removes
        /// channels on this same instance.
        /// </summary>
        public RemoteTerminalChannelList _Property_Channels
        {
            get
            {
                return ((RemoteTerminalChannelList)this.GetValue("Channels"));
            }
            set
            {
                this.SetValue("Channels", value);
            }
        }

        public Connection _Property_Connection
        {
            get
            {
                return ((Connection)this.GetValue("Connection"));
            }
            set
            {
                this.SetValue("Connection", value);
            }
        }

        public bool _Property_DriverOnOff
        {
            get
            {
                return ((bool)this.GetValue("DriverOnOff"));
            }
            set
            {
                this.SetValue("DriverOnOff", value);
            }
        }

        #endregion

        #region BASE METHODS
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Each property is registered with a default value: an empty channel list, an empty
            // connection, and a driver that is off.
            AddProperty("Channels", typeof(RemoteTerminalChannelList), 0, new RemoteTerminalChannelList());
            AddProperty("Connection", typeof(Connection), 0, new Connection());
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            // Accepts a plain bool or a DataPointBooleanValue and reports back a
            // DataPointBooleanValue.
            _spInOutDriverOnOff = this.SharedProperties.AddSharedProperty(
                                            GetID,
                                            "Sp_DriverOnOff",
                                            typeof(DataPointBooleanValue),
                                            new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                                            SPHandler_DriverOnOff,
                                            null, true, false);

            _spOutConnectionState = this.SharedProperties.AddSharedProperty(
                                            GetID,
                                            "ConnectionState",
                                            typeof(bool),
                                            null,
                                            true);

            _spOutDebug = this.SharedProperties.AddSharedProperty(GetID,
                                            "Debug",
                                            typeof(string),
                                            null,
                                            true);

            _spInVerbose = this.SharedProperties.AddSharedProperty(
                                            GetID,
                                            "DebugVerbose",
                                            new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                                            SPHandler_DebugVerbose,
                                            null, true, false);

            _spOutResponse = this.SharedProperties.AddSharedProperty(
                                           GetID,
                                           "Response",
                                           typeof(string),
                                           null,
                                           true);

            // Commands written to this point run synchronously, and their output goes to the
            // Response point.
            _spInCommand = this.SharedProperties.AddSharedProperty(
                                           GetID,
                                           "Command",
                                           new Type[] { typeof(string) },
                                           SPHandler_Command,
                                           null, true, false);

            _spInCommand = this.SharedProperties.AddSharedProperty(
                                           GetID,
                                           "CommandAssync",
                                           new Type[] { typeof(string) },
                                           SPHandler_Command_Assync,
                                           null, true, false);
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            //Init Driver
            if (DriverActivated)
            {
                // Connecting blocks, so it runs on a background task and this call returns without
                // waiting for the connection.
                System.Threading.Tasks.Task.Factory.StartNew(() => { InitRemoteTerminal(); });
            }

            // The current driver state is published whether or not the driver is active.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(this.DriverActivated));
        }

        /// <summary>
        /// Builds the display name of a channel point by replacing the suffix marker in its name
        /// with localized text from the resources.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null) { return; }

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            try
            {
                if (spName.EndsWith("SpNameSuffixCommandTrigger"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixCommandTrigger", PDRes.GetString("RemoteTerminal.SpNameSuffixCommandTrigger"));
                }
                else if (spName.EndsWith("SpNameSuffixCommandResponse"))
                {
                    spinf.DisplayName = spName.Replace("SpNameSuffixCommandResponse", PDRes.GetString("RemoteTerminal.SpNameSuffixCommandResponse"));
                }
            }
            catch (Exception) { }

            // The point's own display name is updated only when one was produced.
            if (sp != null && string.IsNullOrEmpty(spinf.DisplayName) == false)
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps the part of the name before the last midfix, then appends "#" and the resource
        /// text for the suffix. For example, "Pump_Start" with midfix "_" becomes "Pump#" followed
        /// by that text.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string rv = null; // default null, so it does not overwrite!

            try
            {
                int pos = spName.LastIndexOf(resKeyMidFix, StringComparison.Ordinal);

                // When the midfix is absent, pos is -1, Substring throws, and the catch falls back
                // to returning the name unchanged.
                rv = spName.Substring(0, pos) + "#";
                rv = rv + PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                rv = spName;
            }

            return rv;
        }

        public override void SimulationOff()
        {
            // The disconnect runs in the background, and the base class is told about simulation
            // off without waiting for it.
            System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp(); });
            base.SimulationOff();
        }

        /// <summary>
        /// Disconnects the terminal and sends null as the connection state. It reports the time it
        /// took to the trace and to the Debug point.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            // TickCount counts milliseconds, so the difference logged below is the cleanup time in
            // milliseconds.
            int t = System.Environment.TickCount;

            try
            {
                if (_terminal != null)
                {
                    _terminal.Disconnect();
                }
                if (_spOutConnectionState != null)
                {
                    // Null is sent rather than false, so the connection state reads as unknown and
                    // not as disconnected.
                    _spOutConnectionState.SendValue(null);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, System.Environment.TickCount - t));
            // This message is sent even when Verbose is off.
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            FillChannelMap();

            // Recreates the points for the saved channels; later changes to the list go through
            // the trimmer instead.
            foreach (RemoteTerminalChannel channel in this._Property_Channels.Values)
            {
                this.SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCommandTrigger"),
                                                        null, new Type[] { typeof(object) },
                                                        SpHandler_TriggerReceived,
                                                        null, false, false);

                this.SharedProperties.AddSharedProperty(GetID,
                                                        HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCommandResponse"),
                                                        typeof(string), null,
                                                        null, null, false, false);
            }

        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (RemoteTerminalChannel channel in this._Property_Channels.Values)
            {
                // A point is looked up by the bare channel name, and its SPID is copied to the
                // channel only when such a point exists.
                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            // The saved DriverOnOff value decides whether SendValuesAfterAllComponentsAreTurnedOn
            // connects the terminal.
            DriverActivated = this._Property_DriverOnOff;

            RuntimeValuesLoad();
        }

        public override void Dispose()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }

        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = this._Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.TurnOff();
        }

        #endregion

        #region VALUE TRIGGER
        /// <summary>
        /// The base class gets the first try at every property. This component handles its own
        /// three properties only when the base returns false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool blnResult = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (blnResult == false)
            {
                if (sInternalPropertyName == "Channels")
                {
                    blnResult = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    blnResult = TriggerConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    blnResult = TriggerDriverOnOff(value, ref errorMessage);
                }
            }

            return blnResult;
        }

        private bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool blnResult = false;

            try
            {
                _Property_Connection = (Connection)Value;
                blnResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return blnResult;
        }

        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool blnResult = false;

            try
            {
                // Convert.ToBoolean accepts bools, nonzero numbers and strings such as "True".
                // Other values throw, which is caught below and returned as an error.
                _Property_DriverOnOff = Convert.ToBoolean(Value);

                // This only updates the flag. Unlike the DriverOnOff point handler, it neither
                // connects nor disconnects the terminal.
                DriverActivated = _Property_DriverOnOff;

                blnResult = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return blnResult;
        }

        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool blnResult = false;

            try
            {
                // A value that is not a channel list fails this cast and comes back as false along
                // with the exception message.
                RemoteTerminalChannelList templist = (RemoteTerminalChannelList)Value;
                // The trimmer updates _Property_Channels in place from templist; the new list
                // object is not stored itself.
                blnResult = SetDynamicSharedProperties(templist);
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return blnResult;
        }

        private bool SetDynamicSharedProperties(RemoteTerminalChannelList newList)
        {
            bool rv = true;

            try
            {

                RemoteTerminalChannelSharedPropertyCandidateListTrimmer.Trim(
                                            this.GetID,
                                            SharedProperties,
                                            this.SpHandler_TriggerReceived,
                                            newList,
                                            this._Property_Channels, 
                                            ComponentCommunicationFacade.Singleton);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                rv = false;
            }
            return rv;
        }

        /// <summary>
        /// Finds the channel whose trigger point name matches the point that fired, by scanning the
        /// channels in order. Unknown points are ignored.
        /// </summary>
        private void SpHandler_TriggerReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false)
            {
                return;
            }

            RemoteTerminalChannel channelToHandle = null;
            foreach (RemoteTerminalChannel channel in this._Property_Channels.Values)
            {
                string spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCommandTrigger");
                if (spName.Equals(sharedProperty.Name))
                {
                    channelToHandle = channel;
                    break;
                }
            }

            if (channelToHandle == null)
            {
                return;
            }

            try
            {
                if (channelToHandle.Assync == true)
                {
                    //Async Command
                    string resultErrorInfo;

                    // The channel ID goes with the command so that _terminal_OnAssyncResult can
                    // route the result to this channel's response point.
                    if (_terminal.SendCommandAssync(channelToHandle.Command, out resultErrorInfo, channelToHandle.ID))
                    {
                        PrintMessageToDebugSp("Command sucessfully triggered (asynchronous).", false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error triggering command (asynchronous): " + resultErrorInfo, false, false);
                    }
                }
                else
                {
                    //Sync Command
                    string resultOutput;
                    string resultErrorInfo;

                    if (_terminal.SendCommand(channelToHandle.Command, out resultOutput, out resultErrorInfo))
                    {
                        PrintMessageToDebugSp("Command sucessfully executed (synchronous).", false, true);

                        // For synchronous commands, the output is sent at once to the channel's
                        // own response point, found by its derived name.
                        SharedProperty spOut = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channelToHandle.Name, "SpNameSuffixCommandResponse"));
                        if (spOut != null)
                        {
                            spOut.SendValue(resultOutput);
                        }
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error triggering command (synchronous): " + resultErrorInfo, false, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown while _terminal is still null, ends up only
                // as a message on the Debug point.
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(ex), false, false);
            }
        }

        /// <summary>
        /// Sends the command with channel ID -1, so the asynchronous result goes to the shared
        /// Response point and not to a channel.
        /// </summary>
        private void SPHandler_Command_Assync(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false)
            {
                return;
            }

            // Values that are not strings are silently ignored, as they are when the terminal has
            // not been created yet.
            if (SydefenValueChecker.IsString(value))
            {
                string command = SydefenValueConverter.ConvertToStringDotNetType(value);

                if (_terminal != null)
                {
                    string resultErrorInfo;
                    if (_terminal.SendCommandAssync(command, out resultErrorInfo, -1))
                    {
                        PrintMessageToDebugSp("Command sent." + resultErrorInfo, false, false);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending command: " + resultErrorInfo, false, false);
                    }
                }
            }
        }

        private void SPHandler_Command(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false)
            {
                return;
            }

            if (SydefenValueChecker.IsString(value))
            {
                string command = SydefenValueConverter.ConvertToStringDotNetType(value);

                if (_terminal != null)
                {
                    string resultOutput;
                    string resultErrorInfo;

                    if (_terminal.SendCommand(command, out resultOutput, out resultErrorInfo))
                    {
                        if (_spOutResponse != null)
                        {
                            _spOutResponse.SendValue(resultOutput);
                        }
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error sending command: " + resultErrorInfo, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Values that are not Boolean leave Verbose unchanged.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                this.Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Acts only when the value changes the state: turning on starts a connection, and turning
        /// off starts a cleanup, both on background tasks.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool turnOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (turnOn == true && DriverActivated == false)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() => { InitRemoteTerminal(); });
                }
                else if (turnOn == false && DriverActivated == true)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp(); });
                }

                // The flag is set right away, before the background task finishes, so handlers
                // that run in between already see the new state.
                DriverActivated = turnOn;
            }
        }
        #endregion

        #region RemoteTerminal
        /// <summary>
        /// Builds a Telnet terminal from the Connection property and subscribes to its events, then
        /// connects. It publishes the outcome on the ConnectionState and Debug points.
        /// </summary>
        private void InitRemoteTerminal()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int t = System.Environment.TickCount;

            try
            {
                _terminal = new Sydefen.Utils.RemoteTerminal.RemoteTerminal(TermianlType.Telnet,
                                                                            _Property_Connection.Host,
                                                                            _Property_Connection.Port,
                                                                            _Property_Connection.UserName,
                                                                            _Property_Connection.Password);

                // The handlers are attached before Connect so that connection events raised during
                // the connect are not missed.
                _terminal.OnAssyncResult += new RemoteTerminalResultDelegate(_terminal_OnAssyncResult);
                _terminal.OnConnection += new RemoteTerminalConnectionDelegate(_terminal_OnConnection);

                string errorInfo;

                // On failure, errorInfo holds the reason, which is forwarded to the Debug point.
                if (_terminal.Connect(out errorInfo, 10000))
                {
                    PrintMessageToDebugSp("Init done - Component initialized.", false, false);

                    _spOutConnectionState.SendValue(true);
                }
                else
                {
                    PrintMessageToDebugSp("Init failed. Can not connect to remote host: " + errorInfo, false, false);

                    _spOutConnectionState.SendValue(false);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing RemoteTerminal: " + ex.Message, false, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, System.Environment.TickCount - t));
        }

        /// <summary>
        /// Passes connection changes reported by the terminal straight on to the ConnectionState
        /// point.
        /// </summary>
        private void _terminal_OnConnection(RemoteTerminalConnectiontEventArgs args)
        {
            if (_spOutConnectionState != null)
            {
                _spOutConnectionState.SendValue(args.connected);
            }
        }

        private void _terminal_OnAssyncResult(RemoteTerminalResultEventArgs args)
        {
            // An ID of -1 marks a command from the CommandAssync point, so its result goes to the
            // shared Response point.
            if (args.channelId == -1)
            {
                if (_spOutResponse != null)
                {
                    _spOutResponse.SendValue(args.result);
                }
            }
            else if (_Property_Channels.Contains(args.channelId.ToString()))
            {
                RemoteTerminalChannel channel = _Property_Channels[args.channelId.ToString()];
                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixCommandResponse"));

                if (sp != null)
                {
                    sp.SendValue(args.result);
                }
            }
        }

        public override bool ShowInDataPointListWindow()
        {
            return false;
        }
        #endregion

        #region HELPER
        /// <summary>
        /// Messages flagged as verboseOnly are dropped unless Verbose is on. When traceLog is true,
        /// the message is also written to the trace at error level.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            if (verboseOnly == false || this.Verbose == true)
            {
                string txt = message;

                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(txt);
                }

                if (traceLog)
                {
                    SimpleTrace.Error("RemoteTerminal: " + message);
                }
            }
        }

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }
        #endregion

        #region MQTT helper
        private void FillChannelMap()
        {

        }
        #endregion
    }
}
