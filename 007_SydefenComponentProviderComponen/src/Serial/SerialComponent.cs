/*
 * Drives one serial device as a Sydefen component. InitStaticProperties registers the
 * configuration properties (command list, driver config, CR/LF flags, on/off, cyclic polling) and
 * the shared properties, and InitSerial creates the SerialWrapper. Data received through the
 * wrapper's OnDataReceived event goes to the text, byte and hex outputs, and also out as
 * name/value packets while a gateway NETID is set. Outgoing requests arrive through
 * shared-property handlers; each checks _DriverActivated and a non-null wrapper before sending,
 * and most publish ErrorState changes through the shared lastErrorValue. An update timer replays
 * commands flagged CyclicTrigger, a five-second connection timer rebuilds the wrapper when the
 * link is lost, and CleanUp closes the wrapper and sets _StopRequested so polling is not
 * restarted.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Text;

using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Serial;

using Sydefen.Component.Definitions.Communication;

using Sydefen.Utils.Serial;
using Sydefen.Utils.DataFilter;

namespace Sydefen.ComponentProvider.Components.Serial
{
    /// <summary>
    /// Configuration values live in the base property store under string keys. The _Property_
    /// wrappers cast on read, so each key must be registered in InitStaticProperties with a
    /// matching type.
    /// </summary>
    public class SerialComponent : SydefenComponent
    {
        //Eigenschaften
        public SerialCommandList _Property_Commands
        {
            get { return (SerialCommandList)GetValue("Commands"); }
            set { SetValue("Commands", value); }
        }

        public Definitions.Serial.DriverAndDeviceConfig _Property_Driver
        {
            get { return (Definitions.Serial.DriverAndDeviceConfig)GetValue("Driver"); }
            set { SetValue("Driver", value); }
        }

		public bool _Property_DriverOnOff
		{
			get { return (Boolean)GetValue("DriverOnOff"); }
			set { SetValue("DriverOnOff", value); }
		}

		public int _Property_CyclicTriggerInterval
		{
            // Value is in seconds; StartUpdateTimer multiplies it by 1000.
            get { return (Int32)GetValue("CyclicTriggerInterval"); }
			set { SetValue("CyclicTriggerInterval", value); }
		}
        
		public Boolean _Property_CyclicTrigger
		{
			get { return (Boolean)GetValue("CyclicTrigger"); }
			set { SetValue("CyclicTrigger", value); }
		}

		public Boolean _Property_AddCr
		{
			// The stored key is SerialAddCr, not AddCr, and TriggerValue dispatches on these
			// stored keys.
			get { return (Boolean)GetValue("SerialAddCr"); }
			set { SetValue("SerialAddCr", value); }
		}

		public Boolean _Property_AddLf
		{
			get { return (Boolean)GetValue("SerialAddLf"); }
			set { SetValue("SerialAddLf", value); }
		}

        /// <summary>
        /// Runtime on/off flag read by every send handler and timer. It starts true, AfterLoad and
        /// TurnOn copy DriverOnOff into it, and SPHandler_DriverOnOff and TriggerDriverOnOff change
        /// it at runtime.
        /// </summary>
        private Boolean _DriverActivated = true;

		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			// Defaults are an empty command list, a default driver config, CR and LF appended,
			// driver off, a 10 s polling interval and polling off. Commands is flagged
			// IsDynamicComponent, which matches the per-command shared properties built in
			// InitDynamicProperties.
			AddProperty("Commands", typeof(SerialCommandList), ComponentPropertyFlags.IsDynamicComponent, new SerialCommandList());
            AddProperty("Driver", typeof(Definitions.Serial.DriverAndDeviceConfig), ComponentPropertyFlags.None, new Definitions.Serial.DriverAndDeviceConfig());            
			AddProperty("SerialAddCr", typeof(Boolean), ComponentPropertyFlags.None, true);
			AddProperty("SerialAddLf", typeof(Boolean), ComponentPropertyFlags.None, true);
			AddProperty("DriverOnOff", typeof(Boolean), ComponentPropertyFlags.None, false);
            AddProperty("CyclicTriggerInterval", typeof(Int32), ComponentPropertyFlags.None, 10);
            AddProperty("CyclicTrigger", typeof(Boolean), ComponentPropertyFlags.None, false);


            // DriverOnOff and CyclicTrigger accept a plain bool or a DataPointBooleanValue. Their
            // handlers act only on changes of the value, and
            // SendValuesAfterAllComponentsAreTurnedOn echoes the current state back through them.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(this.GetID, "SpDriverOnOff", typeof(DataPointBooleanValue),
               new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) },
               SPHandler_DriverOnOff, null, true, false);

            //register the shared property and the type, the receive handle needs an 'bool', or a standard 'SydefenBoolean' - datapoint value,
            _spInOutCyclicTrigger = SharedProperties.AddSharedProperty(this.GetID, "SpCyclicTrigger", typeof(DataPointBooleanValue),
               new Type[] { typeof(Boolean), typeof(DataPointBooleanValue) },
               SPHandler_CyclicTrigger, null, true, false);

			// Output-only status. DriverState carries connected or not, and is null at startup and
			// after CleanUp. ErrorState is sent when send success changes, and ErrorTrigger is
			// sent true on each failed send.
			_spOutDriverState = SharedProperties.AddSharedProperty(this.GetID, "DriverState", typeof(DataPointBooleanValue), null, true);
			_spOutErrorState = SharedProperties.AddSharedProperty(this.GetID, "ErrorState", typeof(DataPointBooleanValue), null, true);
            _spOutErrorTrigger = SharedProperties.AddSharedProperty(this.GetID, "ErrorTrigger", typeof(DataPointBooleanValue), null, true);

            //Debug-String
            _spOutDebug = SharedProperties.AddSharedProperty(this.GetID, "Debug", typeof(string), null, true);

            //Serial Out
            _spInSerialDataText = SharedProperties.AddSharedProperty(this.GetID, "SerialOutputText", new Type[] { typeof(string) },
                SPHandler_SerialOutput, null, true, false);
            // The byte input handler also accepts a raw byte[] besides DataPointByteArrayValue.
            _spInSerialDataByte = SharedProperties.AddSharedProperty(this.GetID, "SerialOutputByte", new Type[] { typeof(DataPointByteArrayValue) },
                SPHandler_SerialOutputByte, null, true, false);

            _spInSerialDataBytesAsHexString = SharedProperties.AddSharedProperty(this.GetID, "SerialOutputBytesAsHexString", new Type[] { typeof(string) },
                SPHandler_SerialOutputByteAsHex, null, true, false);

            //Serial In
            _spOutSerialDataText = SharedProperties.AddSharedProperty(this.GetID, "SerialInputText", typeof(string), null, true);
            // _SerialWrapper_OnDataReceived publishes each received chunk on all three of these
            // outputs.
            _spOutSerialDataBytes = SharedProperties.AddSharedProperty(this.GetID, "SerialInputBytes", typeof(DataPointByteArrayValue), null, true);
            _spOutSerialDataBytesAsHexString = SharedProperties.AddSharedProperty(this.GetID, "SerialInputBytesAsHexString", typeof(string), null, true);

            // Gateway works in both directions. Incoming DriverConnectNetPacket values are written
            // to the port as Name=Value, and received Name=Value pieces go out as packets while
            // NETID is non-zero.
            _SpInOutGateway = SharedProperties.AddSharedProperty(this.GetID, "Gateway", typeof(DriverConnectNetPacket),
                new Type[] { typeof(DriverConnectNetPacket) }, SPHandler_Gateway, null, true, true);
		}

        /// <summary>
        /// DriverState is set to null first, so consumers see an undefined state until InitSerial,
        /// running on a pool thread, publishes the real result. This init is started directly, not
        /// through _DriverTask.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_spOutDriverState != null) _spOutDriverState.SendValue(null);
            if (_DriverActivated)
            {
                Task.Factory.StartNew(() =>
                {
                    InitSerial(false);
                });
            }

            FillChannelMaps();

            // Echoes the loaded flags so that connected components start from the same on/off and
            // polling state.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
            _spInOutCyclicTrigger.SendValue(new DataPointBooleanValue(_CyclicTrigger));
		}

        /// <summary>
        /// Builds display names for the dynamic command properties. For example,
        /// "PowerSuffix_Response" becomes "Power " plus the localized response text. A name
        /// containing WithCrLf has that token removed, and WithoutCrLf is replaced by a localized
        /// folder text. This second step edits spinf.DisplayName, so it works on the result of the
        /// first.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null) return;
            SharedProperty _sp = SharedProperties.GetSharedPropertyByInternalName(spName);
			
            if (spName.Contains("Suffix_Response"))
            {
                spinf.DisplayName = spName.Replace("Suffix_Response", " " + PDRes.GetString("Serial.Suffix_Response"));
			}
						
			if (spName.Contains("WithCrLf"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("WithCrLf", "");
            }
            else if (spName.Contains("WithoutCrLf"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("WithoutCrLf", PDRes.GetString("Serial.FolderWithoutCrLf"));
            }
			
			// The name is also stored on the live shared property, if one with that internal name
			// exists.
			if (_sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
			{
                _sp.DisplayName = spinf.DisplayName;
			}
		}


        /// <summary>
        /// Keeps everything up to and including the last '#' and appends the localized text for
        /// resKey, so "A#B#C" gives "A#B#" plus that text. Without a '#', LastIndexOf returns -1
        /// and Substring throws; the error is traced and the original name is returned.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
		{
			string sName;
			try
			{
				int lastIndex = spName.LastIndexOf("#", StringComparison.Ordinal);
				sName = spName.Substring(0, lastIndex) + "#";

				sName = sName + PDRes.GetString(resKey);
			}
			catch (Exception lExc) 
			{				
				SimpleTrace.Error(lExc.ToString());			
				sName = spName;
			}
			return sName;
		}


		/// <summary>
		/// CleanUp runs on a pool thread, so base.SimulationOff can return before the port is
		/// closed.
		/// </summary>
		public override void SimulationOff()
		{
			Task.Factory.StartNew(() => 
            {
                CleanUp();
            });
			base.SimulationOff();
		}

        /// <summary>
        /// Stops the reconnect timer first, so its tick does not rebuild the wrapper during
        /// teardown. It then sets _StopRequested, which stops the update timer handler and
        /// TriggerAllEnabledCommands from restarting polling; the update timer itself is not
        /// disposed here. The handler is detached before Close, so later data events no longer
        /// reach this component. Exceptions are only logged, and DriverState is reset to null in
        /// every case.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            // TickCount is used only to log the duration in milliseconds.
            int t1 = Environment.TickCount;
            try
            {
                StopConnectionTimer();
                _StopRequested = true;
                if (_SerialWrapper != null)
                {
                    _SerialWrapper.OnDataReceived -= new DataReceivedDelegate(_SerialWrapper_OnDataReceived);
                    _SerialWrapper.Close();
                    _SerialWrapper = null;
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + exc.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, (Environment.TickCount - t1)));
            if (_spOutDriverState != null) _spOutDriverState.SendValue(null);
            PrintMessageToDebugSp("Clean up done.", false);
        }

        /// <summary>
        /// Publishes each chunk as text, then hex string, then byte array. Any exception, including
        /// one from the gateway split below, is swallowed, and the outputs after the failing step
        /// are skipped for that chunk.
        /// </summary>
        void _SerialWrapper_OnDataReceived(DataReceivedEventArgs Args)
        {
            try
            {
                //Text - Output
                _spOutSerialDataText.SendValue(Args.Text);
                //byte
                _spOutSerialDataBytesAsHexString.SendValue(Args.RawHexString);

                DataPointByteArrayValue dpbaVal = new DataPointByteArrayValue();
                dpbaVal.SetDataPointByteArrayValue(Args.RAW);
                _spOutSerialDataBytes.SendValue(dpbaVal);

                // Example: "VOL=10", CR, "MUTE=1", CR splits into "VOL=10", "MUTE=1" and an empty
                // piece, which gives two packets. "A=B=C" has three parts and is dropped. An LF
                // that follows a CR stays at the start of the next name.
                if (_SpInOutGateway.NETID != 0)
                {
                    //at least one client is connected, split commands for gateway
                    string[] commands = Args.Text.Split(new char[] { '\r' });
                    foreach (string command in commands)
                    {
                        if (string.IsNullOrEmpty(command)) continue;
                        string[] pair = command.Split(new char[] { '=' });
                        if (pair.Length == 2)
                        {
                            DriverConnectNetPacket packet = new DriverConnectNetPacket();
                            packet.AutoIdSender = AutoIncrementID;
                            packet.Name = pair[0];
                            packet.Value = pair[1];

                            _SpInOutGateway.SendValue(packet);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates one trigger property per configured command, all routed to
        /// SPHandler_SerialWithNewlineTriggered, which finds the command from the text after '#' in
        /// the property name. Commands with HasAnswer also get a Suffix_Response property typed by
        /// GetTypeSending; TriggerCommand fills it with the filtered answer.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            foreach (SerialCommand command in _Property_Commands.Values)
            {
                SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetCommandSpNameFromChannelName(command.Name, true, ""),
                    null, new Type[] { typeof(Object) }, SPHandler_SerialWithNewlineTriggered, null, 
                    false, false);
                if (command.HasAnswer)
                {
                    SharedProperties.AddSharedProperty(this.GetID, HelperFunctions.GetCommandSpNameFromChannelName(command.Name, true, "Suffix_Response"),
                        command.GetTypeSending(), null, null, null, false, false);
                }
            }
        }
        /// <summary>
        /// Links each command to the shared property registered under its plain Name, if there is
        /// one, by storing that SPID. It then copies the persisted flags into the runtime fields
        /// used by the handlers.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            foreach (SerialCommand command in _Property_Commands.Values)
			{
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(command.Name);
                if (sp != null) command.SPID = sp.SPID;
			}

            _CyclicTrigger = _Property_CyclicTrigger;
			
			_DriverActivated = _Property_DriverOnOff;
		}

        public override void Dispose()
        {
            // As in SimulationOff, CleanUp runs on a pool thread and base.Dispose does not wait
            // for it.
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.Dispose();
        }


        /// <summary>
        /// Only reloads the runtime flags; the port is opened later, in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
		{
			base.TurnOn();
			_DriverActivated = this._Property_DriverOnOff;
            _CyclicTrigger = _Property_CyclicTrigger;
            
        }
        public override void TurnOff()
		{
            // TurnOff returns before the background CleanUp has closed the port.
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.TurnOff();
        }

		/// <summary>
		/// The base class gets the first chance. Only when it returns false is the name matched
		/// against this component's keys, and unknown names keep the base result false.
		/// </summary>
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

			if (!result)
			{
                if (sInternalPropertyName == "Commands")
                {
                    result = TriggerCommands(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Driver")
                {
                    result = TriggerDriver(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    result = TriggerDriverOnOff(value, ref errorMessage);
                } 
                else if (sInternalPropertyName == "SerialAddCr")
                {
                    result = TriggerAddCr(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SerialAddLf")
                {
                    result = TriggerAddLf(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CyclicTriggerInterval")
                {
                    result = TriggerCyclicTriggerInterval(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CyclicTrigger")
                {
                    result = TriggerCyclicTrigger(value, ref errorMessage);
                }
			}

			return result;
		}

        /// <summary>
        /// Stores the flag and mirrors it into _CyclicTrigger, but does not start or stop the
        /// update timer; that happens in SPHandler_CyclicTrigger or InitSerial.
        /// </summary>
        private Boolean TriggerCyclicTrigger(object Value, ref string ErrorMessage)
        {
            Boolean result = false;
            try
            {
                this._Property_CyclicTrigger = Convert.ToBoolean(Value);
                _CyclicTrigger = _Property_CyclicTrigger;
                result = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private Boolean TriggerCyclicTriggerInterval(object Value, ref string ErrorMessage)
        {
            Boolean result = false;
            try
            {
                // Convert.ToInt16 throws above 32767 or for non-numeric text, and then the
                // property stays unchanged and the message is reported. A new interval takes
                // effect at the next StartUpdateTimer call.
                this._Property_CyclicTriggerInterval = Convert.ToInt16(Value);
                result = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private Boolean TriggerAddCr(object Value, ref string ErrorMessage)
        {
            Boolean result = false;
            try
            {
                this._Property_AddCr = Convert.ToBoolean(Value);
                result = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private Boolean TriggerAddLf(object Value, ref string ErrorMessage)
        {
            Boolean result = false;
            try
            {
                this._Property_AddLf = Convert.ToBoolean(Value);
                result = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private Boolean TriggerDriver(object Value, ref string ErrorMessage)
        {
            Boolean result = false;
            try
            {
                // This is a direct cast, so any other type throws and yields false. The new config
                // is used when InitSerial next builds a wrapper.
                this._Property_Driver = (Definitions.Serial.DriverAndDeviceConfig)Value;
                result = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private Boolean TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            Boolean result = false;
            try
            {
                // Changes _DriverActivated without opening or closing the port, unlike
                // SPHandler_DriverOnOff.
                this._Property_DriverOnOff = Convert.ToBoolean(Value);
                _DriverActivated = _Property_DriverOnOff;
                result = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private Boolean TriggerCommands(object Value, ref string ErrorMessage)
        {
            Boolean result = false;
            try
            {
                // A value that is not a SerialCommandList throws here and yields false, as does an
                // exception from the trimmer.
                SerialCommandList newList = (SerialCommandList)Value;
                result = SetDynamicSharedPropertiesIrCodes(newList);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private bool SetDynamicSharedPropertiesIrCodes(SerialCommandList newList)
		{
			bool result = true;
			try
			{
                // Trim receives the new list, the current list and the trigger handler, and does
                // the shared-property work itself.
                SerialCommandsSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_SerialWithNewlineTriggered,
                    newList, _Property_Commands, Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton);
			}
			catch (Exception lExc) 
			{				
				SimpleTrace.Error(lExc.ToString());
                result = false;
			}
			return result;
		}

        /// <summary>
        /// Acts only on a change: off to on queues InitSerial, and on to off queues CleanUp. Each
        /// step is chained on _DriverTask under the lock, so quick toggles run in order; for
        /// example, on, off, on gives Init, CleanUp, Init. The flag itself is updated at once,
        /// before the queued work runs. Non-boolean values are ignored.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (Sydefen.Utils.Conversion.SydefenValueChecker.IsBoolean(value))
            {
                bool DriverActivatedNew = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (DriverActivatedNew == true && _DriverActivated == false)
                {
                    //Device on
                    lock (_DriverTaskLock) { _DriverTask = _DriverTask.ContinueWith(t => { InitSerial(false); }); }
                } 
                else if (DriverActivatedNew == false && _DriverActivated == true)
                {
                    //Device off
                    lock (_DriverTaskLock) { _DriverTask = _DriverTask.ContinueWith(t => { CleanUp(); }); }
                }

                _DriverActivated = DriverActivatedNew;
            }
        }

        /// <summary>
        /// A rising edge while the driver is on starts the timer and runs all flagged commands once
        /// on a pool thread, and a falling edge stops the timer. With the driver off only the flag
        /// is stored, and InitSerial starts polling later if the flag is still set.
        /// </summary>
        private void SPHandler_CyclicTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (Sydefen.Utils.Conversion.SydefenValueChecker.IsBoolean(value))
            {
                bool CyclicTriggerNew = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (_DriverActivated)
                {
                    if (CyclicTriggerNew == true && _CyclicTrigger == false)
                    {
                        //start timer
                        StartUpdateTimer();
                        //send all commands once
                        Task.Factory.StartNew(() =>
                        {
                            TriggerAllEnabledCommands();
                        });
                    }
                    else if (CyclicTriggerNew == false && _CyclicTrigger == true)
                    {
                        //stop timer
                        StopUpdateTimer();
                    }
                }
                _CyclicTrigger = CyclicTriggerNew;
            }
        }

        /// <summary>
        /// Sends each command whose CyclicTrigger is set, passing its response property, and skips
        /// commands while no wrapper exists. At the end it recreates the update timer through
        /// StartUpdateTimer when polling is still wanted and no stop is pending.
        /// </summary>
        private void TriggerAllEnabledCommands()
        {
            if (!_DriverActivated) return;
            foreach (SerialCommand command in this._Property_Commands.Values)
            {
                if (command.CyclicTrigger)
                {
                    SharedProperty sharedProperty =null;
                    if (_SerialWrapper != null)
                    {
                        sharedProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetCommandSpNameFromChannelName(command.Name, true, "Suffix_Response"));
                        TriggerCommand(command, sharedProperty);
                    }
                }
            }
            if (_DriverActivated && _CyclicTrigger && !_StopRequested)
            {
                StartUpdateTimer();
            }
        }

        Dictionary<string, string> MapCodeNameToCodeChannelId = new Dictionary<string, string>();	//ir-code-name zu driver-channel-id
        private void FillChannelMaps()
        {
        }


        /// <summary>
        /// Writes Name=Value with CR and LF always appended, whatever the AddCr/AddLf settings, and
        /// does not wait for an answer. Values of other types are ignored.
        /// </summary>
        private void SPHandler_Gateway(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _SerialWrapper == null) return;

            if (value != null && value.GetType() == typeof(DriverConnectNetPacket))
            {
                DriverConnectNetPacket dcnp = (DriverConnectNetPacket)value;

                string errorMessage = "";
                byte[] answer = null;
                bool blnOk = _SerialWrapper.SendText(dcnp.Name + "=" + dcnp.Value.ToString(), true, true, false, ref answer, ref errorMessage);
                if (!blnOk)
                {
                    //Error
                    PrintMessageToDebugSp("Error sending gateway data " + dcnp.Name + "=" + dcnp.Value.ToString() + ": " + errorMessage, true);
                }
                bool blnError = !blnOk;
                // lastErrorValue starts as null, so the first send always publishes ErrorState.
                // After that only changes are sent, while ErrorTrigger fires on every failure.
                if (blnError != lastErrorValue)
                {
                    _spOutErrorState.SendValue(blnError);
                }
                if (blnError) _spOutErrorTrigger.SendValue(true);
                lastErrorValue = blnError;
            }
        }

        private void SPHandler_SerialOutput(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _SerialWrapper == null) return;

            string errorMessage = "";
            byte[] answer = null;
            // value.ToString() is written, so any value arriving here is sent as its string form
            // with the configured line endings.
            bool blnOk = _SerialWrapper.SendText(value.ToString(), _Property_AddCr, _Property_AddLf, false, ref answer, ref errorMessage);
            if (!blnOk)
            {
                //Error
                PrintMessageToDebugSp("Error sending command " + value.ToString() + ": " + errorMessage, true);
            }
            bool blnError = !blnOk;
            if (blnError != lastErrorValue)
            {
                _spOutErrorState.SendValue(blnError);
            }
            if (blnError) _spOutErrorTrigger.SendValue(true);
            lastErrorValue = blnError;
        }

        /// <summary>
        /// A DataPointByteArrayValue is sent without the first element of its Data, so a Data of
        /// length 3 writes only its last 2 bytes. A plain byte[] is sent whole. Failures here go
        /// only to Debug and the trace; ErrorState and lastErrorValue are left unchanged.
        /// </summary>
        private void SPHandler_SerialOutputByte(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _SerialWrapper == null) return;

            string errorMessage = "";
            bool blnOk = false;
            if (value.GetType() == typeof(DataPointByteArrayValue))
            {
                DataPointByteArrayValue dpValue = (DataPointByteArrayValue)value;
                byte[] data = new byte[dpValue.Data.Length - 1];
                Array.Copy(dpValue.Data, 1, data, 0, data.Length);
                blnOk = _SerialWrapper.SendBytes(data, _Property_AddCr, _Property_AddLf, ref errorMessage);
            }
            else if (value.GetType() == typeof(byte[]))
            {
                blnOk = _SerialWrapper.SendBytes((byte[])value, _Property_AddCr, _Property_AddLf, ref errorMessage);
            }
            else
            {
                return;
            }
            if (blnOk != true)
            {
                //Error
                PrintMessageToDebugSp("Error sending command " + value.ToString() + ": " + errorMessage, true);
            }
        }

        private void SPHandler_SerialOutputByteAsHex(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _SerialWrapper == null) return;

            string errorMessage = "";
            bool blnOk = false;
            // Only string values are handled, and parsing the hex text is left to SendHex.
            if (Sydefen.Utils.Conversion.SydefenValueChecker.IsString(value))
            {
                string hexStr = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToStringDotNetType(value);
                byte[] answer = null;
                blnOk = _SerialWrapper.SendHex(hexStr, _Property_AddCr, _Property_AddLf, false, ref answer, ref errorMessage);
                if (blnOk != true)
                {
                    //Error
                    PrintMessageToDebugSp("Error sending command " + value.ToString() + ": " + errorMessage, true);
                }
                bool blnError = !blnOk;
                if (blnError != lastErrorValue)
                {
                    _spOutErrorState.SendValue(blnError);
                }
                if (blnError) _spOutErrorTrigger.SendValue(true);
                lastErrorValue = blnError;
            }
        }


        private void SPHandler_SerialWithNewlineTriggered(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated || _SerialWrapper == null) return;

            // The command name is the text after the first '#', so a property named "Cmd#Power"
            // triggers every command whose Name equals "Power". Each match is sent on its own pool
            // task, so the caller does not wait for the answer.
            if (sharedProperty.Name.Contains("#"))
            {
                string name = sharedProperty.Name;
                int index = name.IndexOf("#");

                string commandName = name.Substring(index + 1, name.Length - index - 1);

                foreach (SerialCommand command in this._Property_Commands.Values)
                {
                    if (command.Name.Equals(commandName))
                    {
                        Task.Factory.StartNew(() =>
                        {
                            SharedProperty responseProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetCommandSpNameFromChannelName(command.Name, true, "Suffix_Response"));
                            TriggerCommand(command, responseProperty);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Sends text or hex, and waits for an answer when HasAnswer is set. Any other CommandType
        /// leaves blnOk false and counts as an error. The error-state bookkeeping runs before the
        /// answer is filtered.
        /// </summary>
        private void TriggerCommand(SerialCommand command, SharedProperty sharedProperty)
        {
            string errorMessage = "";
            bool blnOk = false;
            byte[] answer = null;
            if (command.CommandType == SerialCommandType.SerialCommandTypeText)
            {
                blnOk = _SerialWrapper.SendText(command.Command, _Property_AddCr, _Property_AddLf, command.HasAnswer, ref answer, ref errorMessage);
            }
            else if (command.CommandType == SerialCommandType.SerialCommandTypeHex)
            {
                blnOk = _SerialWrapper.SendHex(command.Command, _Property_AddCr, _Property_AddLf, command.HasAnswer, ref answer, ref errorMessage);
            }

            bool blnError = !blnOk;
            if (blnError != lastErrorValue)
            {
                _spOutErrorState.SendValue(blnError);
            }
            if (blnError) _spOutErrorTrigger.SendValue(true);
            lastErrorValue = blnError;

            //Filter the answer
            if (command.HasAnswer && blnOk && answer != null)
            {
                try
                {
                    // If no filter type matches, or a filter throws or returns null, the answer is
                    // published as a string decoded with Encoding.Default.
                    object result = Encoding.Default.GetString(answer); //default raw data if no filter available
                    switch (command.FilterType)
                    {
                        case Sydefen.Definitions.DataFilter.FilterTypes.FilterTypeCsharpRegExp:
                        case Sydefen.Definitions.DataFilter.FilterTypes.FilterTypeLuaRegExp:
                            {
                                //filter is text
                                try
                                {
                                    Sydefen.Utils.DataFilter.IFilter filter = _FilterFactory.GetFilter(command.FilterType);
                                    filter.Document = Encoding.Default.GetString(answer);
                                    filter.FilterPattern = command.FilterExpression;
                                    string filterResult = filter.GetValue();
                                    if (filterResult != null)
                                    {
                                        // With a Condition, a match replaces the result with
                                        // Substitution, and no match leaves the raw decoded answer
                                        // rather than filterResult. Without a Condition,
                                        // filterResult is converted to the command's DataType.
                                        if (!string.IsNullOrEmpty(command.Condition))
                                        {
                                            try
                                            {
                                                Sydefen.Utils.DataFilter.ICondition condition = _ConditionFactory.GetConditionImpl();
                                                if (condition.Match(command.Condition, filterResult))
                                                {
                                                    //condition is true, so we need to replace buffer with substitution
                                                    result = command.Substitution;
                                                }
                                            }
                                            catch (Sydefen.Utils.DataFilter.ConditionException cExc)
                                            {
                                                PrintMessageToDebugSp("Condition Substitution specific exeption: " + cExc.Message, true);
                                            }
                                            catch (Exception exc)
                                            {
                                                PrintMessageToDebugSp("Condition Substitution common exeption: " + exc.Message, true);
                                            }
                                        }
                                        else
                                        {
                                            result = Sydefen.Utils.MultiIO.MultiIODataTypeConverter.Singleton.Convert(filterResult, command.DataType);
                                        }
                                    }
                                }
                                catch
                                { }
                            }
                            break;
                        case Sydefen.Definitions.DataFilter.FilterTypes.FilterTypeCsharpRegExpByte:
                        case Sydefen.Definitions.DataFilter.FilterTypes.FilterTypeLuaRegExpByte:
                            {
                                //filter on byte level
                                try
                                {
                                    Sydefen.Utils.DataFilter.IFilterBinary filter = _FilterFactory.GetFilterBinary(command.FilterType);
                                    filter.FilterPattern = command.FilterExpression;
                                    filter.Buffer = answer;
                                    byte[] filterResult = filter.GetValue();
                                    if (filterResult != null)
                                    {
                                        result = Sydefen.Utils.MultiIO.MultiIODataTypeConverter.Singleton.ByteArray2DataPointValue(filterResult, filterResult.Length, command.DataType, Encoding.Default);
                                    }
                                }
                                catch
                                { }
                            }
                            break;
                    }
                    // Any exception in this block, including one from sending to the response
                    // property, is swallowed.
                    sharedProperty.SendValue(result);
                }
                catch
                { }
            }
            if (!blnOk)
            {
                //Error
                PrintMessageToDebugSp("Error sending command " + command.Name + ": " + errorMessage, true);
            }
        }

        /// <summary>
        /// Builds and opens a new wrapper from the Driver config. calledByConnectioncheck = true
        /// means the caller is the reconnect timer. In that case the DriverState publish and the
        /// connection timer restart are skipped here; the tick restarts the timer itself.
        /// </summary>
        private void InitSerial(bool calledByConnectioncheck)
        {
            // _StopRequested is cleared first, so the timers started from here may restart
            // themselves.
            SimpleTrace.Info("Component Init started: " + Name);
            int t1 = Environment.TickCount;
            _StopRequested = false;
            bool successfulCreated = false;
            string msg = "";
            try
            {
                _SerialWrapper = new SerialWrapper(_Property_Driver);
                successfulCreated = _SerialWrapper.Init(ref msg);
                if (successfulCreated)
                {
                    // The handler and polling are set up only after Init succeeds. On failure the
                    // field still holds the uninitialised wrapper, which the connection timer then
                    // polls.
                    _SerialWrapper.OnDataReceived += new DataReceivedDelegate(_SerialWrapper_OnDataReceived);
                    PrintMessageToDebugSp("Init done.", false);
                    if (_CyclicTrigger)
                    {
                        StartUpdateTimer();
                    }
                }
                else
                {
                    PrintMessageToDebugSp("Error initializing the driver: " + msg, true);
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Error initializing the driver: " + msg, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + e.Message);
            }
            // For example, a first Init that fails publishes DriverState false and still starts
            // the connection timer, which retries every five seconds.
            if (!calledByConnectioncheck)
            {
                _Connected = successfulCreated;
                _spOutDriverState.SendValue(_Connected);
                StartConnectionTimer();
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, (Environment.TickCount - t1)));
        }

        bool _StopRequested = false;

        /// <summary>
        /// Runs the on/off init and cleanup work one after another, in the order requested.
        /// </summary>
        Task _DriverTask = Task.CompletedTask;
        /// <summary>
        /// Guards reading and replacing _DriverTask, so two toggles cannot both chain onto the same
        /// predecessor.
        /// </summary>
        readonly object _DriverTaskLock = new object();

        #region Update timer
        System.Timers.Timer _UpdateTimer = null;
        /// <summary>
        /// Always builds a fresh timer and disposes any existing one. The interval is in seconds:
        /// 10 gives 10000 ms, and 0 is raised to 100 ms.
        /// </summary>
        private void StartUpdateTimer()
        {
            if (_UpdateTimer != null)
            {
                StopUpdateTimer();
            }

            int timerInterval = _Property_CyclicTriggerInterval * 1000;
            if (timerInterval == 0) timerInterval = 100; //avoid invalid argument error

            _UpdateTimer = new System.Timers.Timer();
            _UpdateTimer.Interval = timerInterval;
            _UpdateTimer.Elapsed += new System.Timers.ElapsedEventHandler(_UpdateTimer_Elapsed);
            _UpdateTimer.Start();
        }

        private void StopUpdateTimer()
        {
            if (_UpdateTimer != null)
            {
                _UpdateTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_UpdateTimer_Elapsed);
                _UpdateTimer.Stop();
                _UpdateTimer.Dispose();
                _UpdateTimer = null;
            }
        }

        void _UpdateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The timer is stopped first, so a slow round of commands cannot overlap the next
            // tick. When polling continues, TriggerAllEnabledCommands has already replaced
            // _UpdateTimer through StartUpdateTimer, so the Start below acts on that new instance.
            _UpdateTimer.Stop();
            Task.Factory.StartNew(() =>
            {
                if (_DriverActivated && _CyclicTrigger && !_StopRequested)
                {
                    TriggerAllEnabledCommands();
                }

                if (_DriverActivated && _CyclicTrigger && !_StopRequested)
                {
                    //Only restart if still enabled to prevent error on shutdown
                    _UpdateTimer.Start();
                }
            });
        }
        #endregion

        #region regular connection timer
        volatile bool _StopRequestedConnectionTimer = false;
        volatile bool _Connected = false;
        System.Timers.Timer _CyclicCheckAndReconnectTimer = null;
        /// <summary>
        /// Replaces any running check timer with one that ticks every 5000 ms.
        /// </summary>
        private void StartConnectionTimer()
        {
            _StopRequestedConnectionTimer = false;
            if (_CyclicCheckAndReconnectTimer != null)
            {
                StopConnectionTimer();
            }

            _CyclicCheckAndReconnectTimer = new System.Timers.Timer();
            _CyclicCheckAndReconnectTimer.Interval = 5000;
            _CyclicCheckAndReconnectTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_CyclicCheckAndReconnectTimer_Elapsed);
            _CyclicCheckAndReconnectTimer.Elapsed += new System.Timers.ElapsedEventHandler(_CyclicCheckAndReconnectTimer_Elapsed);
            _CyclicCheckAndReconnectTimer.Start();
        }

        private void StopConnectionTimer()
        {
            _StopRequestedConnectionTimer = true;
            if (_CyclicCheckAndReconnectTimer != null)
            {
                _CyclicCheckAndReconnectTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_CyclicCheckAndReconnectTimer_Elapsed);
                _CyclicCheckAndReconnectTimer.Stop();
                _CyclicCheckAndReconnectTimer.Dispose();
                _CyclicCheckAndReconnectTimer = null;
            }
        }

        private void _CyclicCheckAndReconnectTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            string lastError;
            // Each tick asks the wrapper whether the link is up. If it is down, the wrapper is
            // torn down and rebuilt, and DriverState is then published only when _Connected
            // changes.
            bool isConnected = _SerialWrapper.Connected(out lastError);
            if (!isConnected)
            {
                //try a reconnect
                CleanUp();
                // CleanUp stops and disposes this connection timer, and InitSerial(true) does not
                // start it again, so it is restarted here for further reconnect attempts.
                InitSerial(true);
                StartConnectionTimer();
                if (_SerialWrapper != null)
                {
                    isConnected = _SerialWrapper.Connected(out lastError);
                }
                // CleanUp has sent null as DriverState, so the result is sent again below.
                _Connected = !isConnected;
            }
            // After a reconnect, success gives isConnected true and _Connected false, so true is
            // sent; failure gives _Connected true, so false is sent. When the link was already up,
            // true is sent only if the previous tick recorded it as down.
            if (!_Connected && isConnected == true)
            {
                _spOutDriverState.SendValue(true);
            }
            else if (_Connected && isConnected == false)
            {
                _spOutDriverState.SendValue(false);
            }

            _Connected = isConnected;
        }
        #endregion


        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }

        /// <summary>
        /// Every message goes to the Debug output. With traceLog set, it is also logged as an error
        /// prefixed with "Serial: ".
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            string sMessage = message;
            if (_spOutDebug != null)
            {
                _spOutDebug.SendValue(sMessage);
            }
            if (traceLog)
            {
                SimpleTrace.Error("Serial: " + message);
            }
        }

        /// <summary>
        /// Null whenever the port is closed; the send handlers and TriggerAllEnabledCommands check
        /// it before use.
        /// </summary>
        private SerialWrapper _SerialWrapper = null;
        private FilterFactory _FilterFactory = new FilterFactory();
        private ConditionFactory _ConditionFactory = new ConditionFactory();
        Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();	//driver-channel-name to driver-channel-id

        private SharedProperty _spOutDebug;
        private SharedProperty _spOutDriverState;
		private SharedProperty _spInOutDriverOnOff;

        private SharedProperty _spInOutCyclicTrigger;
        private bool _CyclicTrigger = false;

        private SharedProperty _spInSerialDataText;
        private SharedProperty _spInSerialDataByte;
        private SharedProperty _spInSerialDataBytesAsHexString;

        private SharedProperty _spOutSerialDataText;
        private SharedProperty _spOutSerialDataBytes;
        private SharedProperty _spOutSerialDataBytesAsHexString;

        private SharedProperty _spOutErrorState;
        private SharedProperty _spOutErrorTrigger;

        private SharedProperty _SpInOutGateway;

        /// <summary>
        /// Last published error outcome, shared by the text, hex, gateway and command send paths;
        /// it is null until the first send.
        /// </summary>
        bool? lastErrorValue = null;
        public override bool IsConnection()
        {
            return true;
        }
    }
}
