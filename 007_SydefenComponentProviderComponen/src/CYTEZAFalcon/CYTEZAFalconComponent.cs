/*
 * Connects the component to a CYTEZA bus through the Falcon CytezaBus and feeds it into shared
 * properties. Settings live in the component's property store, while runtime output goes to shared
 * properties for monitor text, connection state and debug. StartConnection calls OpenDriver with
 * the runtime flag _IsActive, which starts, without awaiting, either a disconnect or a connect
 * that replaces any earlier bus with one built from the stored interface configuration. Once
 * connected, bus events drive the rest: state changes publish true or false, and each group
 * telegram becomes one text line on the monitor property. The SPActive shared property opens or
 * closes the driver at once, whereas the "Active" trigger only updates the stored flag and
 * _IsActive for the next start.
 */
using System;
using System.Management.Automation;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.CYTEZAFalcon;
using Sydefen.CYTEZA;
using Sydefen.Resources;
using Cyteza.Falcon;
using Cyteza.Falcon.ManufacturerSdk;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Sydefen.Component.Communication.Facade;

namespace Sydefen.ComponentProvider.Components.CYTEZAFalcon
{
	/// <summary>
	/// Component that opens a CYTEZA bus connection through the Falcon CytezaBus, publishes its
	/// connection state and writes each group telegram as a text line to the monitor output.
	/// </summary>
	public class CYTEZAFalconComponent : SydefenComponent
	{
		private SharedProperty _SPMonitor;
        private SharedProperty _SPActive;
        private SharedProperty _SpDebug;
        private SharedProperty _SPConnectionState;
        private SharedProperty _SPInitializeDevices;
        private SharedProperty _SPInitializing;
        private SharedProperty _SPInitializeOnActivate;
		private SharedProperty _SPSendActive;
		private SharedProperty _SpConnectionInfo;
		private SharedProperty _SpDriverConnectMqtt;
		private SharedProperty _SpDriverConnectBacnet;
		private SharedProperty _SpIpTunnelingConfigDefaultActive;
		private SharedProperty _SpIpTunnelingConfigFallBackActive;
		private SharedProperty _SpIpRoutingConfigActive;
		private SharedProperty _SpUsbConfigActive;
		private SharedProperty _SpIpRoutingConfig;
		private SharedProperty _SpIpTunnelingConfigDefault;
		private SharedProperty _SpIpTunnelingConfigFallback;
		private SharedProperty _SpGenericConfig;

        #region properties


        /// <summary>
        /// Backed by the property store key "CYTEZAInterfaceConfiguration", whose default is a new
        /// instance, while TriggerValue sets it under the name "ConfigurationData". The getter
        /// casts, so a stored null comes back as null.
        /// </summary>
        private CYTEZAInterfaceConfiguration _CYTEZAInterfaceConfiguration
        {
            get
            {
                return (CYTEZAInterfaceConfiguration)GetValue("CYTEZAInterfaceConfiguration");
            }
            set
            {
                SetValue("CYTEZAInterfaceConfiguration", value);
            }
        }

        /// <summary>
        /// Persisted activation setting. _IsActive holds the runtime copy, which SPActive changes
        /// without writing back here.
        /// </summary>
        private bool Active
        {
            get { return (bool)GetValue("Active"); }
            set { SetValue("Active", value); }
        }

        private bool SendActive
		{
            get { return (bool)GetValue("SendActive"); }
            set { SetValue("SendActive", value); }
        }

		private bool ETS4Log
		{
			get { return (bool)GetValue("ETS4Log"); }
			set { SetValue("ETS4Log", value); }
		}

		private bool SetUndefinedOnConnectionBreak
		{
			get { return (bool)GetValue("SetUndefinedOnConnectionBreak"); }
			set { SetValue("SetUndefinedOnConnectionBreak", value); }
		}

		private int TelegramDelay
		{
			get { return (int)GetValue("TelegramDelay"); }
			set { SetValue("TelegramDelay", value); }
		}

		private int LogInterval
		{
			get { return (int)GetValue("LogInterval"); }
			set { SetValue("LogInterval", value); }
		}

		/// <summary>
		/// Runtime activation state. It is seeded from Active in InitStaticProperties and read by
		/// StartConnection. Each SPActive value is compared with it, so a repeated value causes no
		/// reconnect.
		/// </summary>
		private bool _IsActive;
		/// <summary>
		/// Records the state last requested through OpenDriver. It is set before the connect or
		/// disconnect has finished, so it does not reflect the bus's actual connection state.
		/// </summary>
		public bool _IsOpened = false;
		/// <summary>
		/// Null until the first connect; each connect replaces it with a new instance.
		/// </summary>
		private CytezaBus _CytezaBus;

		#endregion

		public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            
            AddProperty("TelegramDelay", typeof(int), (ushort)PropertyFlags.ePF_ReadAllowed, 50);
            AddProperty("CYTEZAInterfaceConfiguration", typeof(CYTEZAInterfaceConfiguration), (ushort)PropertyFlags.ePF_ReadAllowed, new CYTEZAInterfaceConfiguration());
            AddProperty("Active", typeof(bool), (ushort)PropertyFlags.ePF_ReadAllowed, true);
            AddProperty("SendActive", typeof(bool), (ushort)PropertyFlags.ePF_ReadAllowed, true);
			AddProperty("ETS4Log", typeof(bool), (ushort)PropertyFlags.ePF_ReadAllowed, false);
			AddProperty("SetUndefinedOnConnectionBreak", typeof(bool), (ushort)PropertyFlags.ePF_ReadAllowed, false);
			AddProperty("LogInterval", typeof(int), (ushort)PropertyFlags.ePF_ReadAllowed, 5);
			
			// Outputs: monitor text lines, the connection state (true, false, or null while
			// inactive) and debug text. These three are registered without an input callback.
			_SPMonitor = SharedProperties.AddSharedProperty(GetID, "SpMonitor", typeof(string), null, true);
            _SPConnectionState = SharedProperties.AddSharedProperty(GetID, "SpConnectionState", typeof(bool), null, true);
            _SpDebug = SharedProperties.AddSharedProperty(GetID, "SpDebug", typeof(string), null, true);
            // Unlike the three above, this one registers ActivateReceived for incoming bool
            // values, so the bus can be switched on or off at runtime.
            _SPActive = SharedProperties.AddSharedProperty(GetID, "SPActive", typeof(bool), new Type[] { typeof(bool) }, ActivateReceived, null, true);
			// Seeds the runtime flag from the stored setting, whose default is true.
			_IsActive = Active;
		}

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }

		public override void AfterLoad()
		{
			base.AfterLoad();
		}

		#region SimulationFunctions

		public override void TurnOn()
        {
            base.TurnOn();
        }
        public override void StartConnection()
        {
            base.StartConnection();
            base.StartConnection();

            #region Connect to CYTEZA via Falcon driver
            AppFunctions.IsServer();

            try
            {
				// With _IsActive false this starts a disconnect, which returns at once when no bus
				// exists yet. The try only covers the synchronous call; failures inside the
				// started task are stored in that task and do not reach this catch.
				OpenDriver(_IsActive);
			}
			catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            #endregion
        }
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
        }

		/// <summary>
		/// Sets _IsOpened, then starts CytezaBusConnectAsync or CytezaBusDisconnectAsync without
		/// awaiting it. The caller therefore returns before the bus has changed state.
		/// </summary>
		private void OpenDriver(bool bOpen)
		{
			_IsOpened = bOpen;
			if (bOpen)
			{
				Task t = CytezaBusConnectAsync();
			}
			else
			{
				Task t = CytezaBusDisconnectAsync();
			}
		}

		/// <summary>
		/// Handles values sent to SPActive. A null value is ignored, and Convert.ToBoolean accepts
		/// bools, numbers and "true"/"false" strings (1 gives true). A value equal to _IsActive
		/// returns early, so sending true twice connects once. Only _IsActive changes; the stored
		/// Active setting keeps its value.
		/// </summary>
		private void ActivateReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (value == null)
				{
					return;
				}

				bool bActive = Convert.ToBoolean(value);

				if (_IsActive == bActive)
				{
					return;
				}

				_IsActive = bActive;

				if (_IsActive)
				{
					try
					{
						OpenDriver(true);
					}
					catch (Exception Ex)
					{
						SimpleTrace.DebugError(Ex.ToString());
					}

					_SPSendActive?.SendValue(SendActive);
				}
				else
				{
					OpenDriver(false);
					// On deactivation the state is published as null rather than false.
					_SPConnectionState.SendValue(null);
				}
			}
			catch (System.Exception ex)
			{
				SimpleTrace.DebugError(ex.ToString());
			}
		}

		/// <summary>
		/// Connect sequence: dispose any previous bus, build a new CytezaBus from the selected
		/// connector parameters, attach the three event handlers, then connect.
		/// </summary>
		private async Task CytezaBusConnectAsync()
		{
			if (_CytezaBus != null)
			{
				//Disconnects the _knxbus and close sockets
				//its important to call the CytezaBusDisconnectAsync
				//in case of a recoonection where there has been a connection active
				await CytezaBusDisconnectAsync();
            }

			// Parameters come from the stored interface configuration, so a configuration set
			// through the "ConfigurationData" trigger takes effect on the next connect.
			var param = _CYTEZAInterfaceConfiguration.GetSelectedConnectorParams();

			_CytezaBus = new CytezaBus(param);

            // Removing before adding keeps exactly one subscription per handler. On a freshly
            // created bus the removal has nothing to remove.
            _CytezaBus.ConnectionStateChanged -= _CytezaBus_ConnectionStateChanged;
            _CytezaBus.ConnectionStateChanged += _CytezaBus_ConnectionStateChanged;

            _CytezaBus.GroupMessageReceived -= _CytezaBus_GroupMessageReceived;
            _CytezaBus.GroupMessageReceived += _CytezaBus_GroupMessageReceived;

            _CytezaBus.CytezaMessageReceived -= _CytezaBus_CytezaMessageReceived;
            _CytezaBus.CytezaMessageReceived += _CytezaBus_CytezaMessageReceived;

            // Connect to bus device using configured connector parameters
            await _CytezaBus?.ConnectAsync();
        }

		/// <summary>
		/// Handlers are detached before disposal so late events from the old bus cannot reach this
		/// component. _CytezaBus keeps pointing at the disposed instance until the next connect
		/// replaces it.
		/// </summary>
		private async Task CytezaBusDisconnectAsync()
		{
			if (_CytezaBus == null)
			{
				return;
			}
			_CytezaBus.ConnectionStateChanged -= _CytezaBus_ConnectionStateChanged;
			_CytezaBus.GroupMessageReceived -= _CytezaBus_GroupMessageReceived;
			_CytezaBus.CytezaMessageReceived -= _CytezaBus_CytezaMessageReceived;

            // Releases unused resources from a knxbus object.
            // indirectly closes ethernet ports for next connection
            await _CytezaBus.DisposeAsync();
        }

		/// <summary>
		/// Runs for each group telegram from the bus. The monitor line is built only from the
		/// string forms of source, destination, value and event type, and any exception is logged
		/// as a debug error.
		/// </summary>
		private void _CytezaBus_GroupMessageReceived(object sender, GroupEventArgs e)
        {
            try
            {
                // In the IpRoutingCytezaProj mode, telegrams whose source is 0.0.0 are dropped before
                // they reach the monitor.
                if (_CYTEZAInterfaceConfiguration.SelectedConfigType == CYTEZAFalconConfigType.IpRoutingCytezaProj)
                {
                    if (e.SourceAddress.ToString().Equals("0.0.0"))
                        return;
                }
                bool bHandled = false;

                IndividualAddress sourceAddr = e.SourceAddress;
                string sourceAddrs = sourceAddr.ToString();
                UInt16 sourceAddrRaw = sourceAddr.FullAddress;
                
                GroupAddress destinationAddr = e.DestinationAddress;
                GroupEventType eventType = e.EventType;

                GroupValue groupaddrval = e.Value;
                
                Object rt = groupaddrval.TypedValue;

                string destinationAddrs = destinationAddr.ToString();

				// Just in case we need routines for non DPT
				var groupaddeib = EIBGroupAddr.Create(destinationAddrs);

				GroupValue v = e.Value;
				var xxvv = e.Value.Value; //get the byte array
				var i = e.Value.TypedValue;

				var temp = v.ToString();

                SendTelegramInfoToMonitorOutput(sourceAddr.ToString(), e.DestinationAddress.ToString(), v.ToString(), e.EventType.ToString());
            }
            catch (Exception Ex)
            {
				SimpleTrace.DebugError($"Error: {Ex}");
			}
        }

        /// <summary>
        /// Builds one monitor line per telegram. "ValueRead" takes a concatenated form with no
        /// separators, where "read" is joined directly to the value; every other event type goes
        /// through sFormat.
        /// </summary>
        void SendTelegramInfoToMonitorOutput(string sPhysAddress, string sDestGroupAddr, string Value, string eventType)
        {
			// Eight slots: source label, source address, destination label, group address, two
			// resource texts, the short event type and the value. The space before the last slot
			// puts the value after ", ".
			string sFormat = "{0},{1},{2},{3},{4},{5},{6}, {7}";
			
            try
            {
				string sOutput = string.Empty;

				if (eventType != null && eventType.Equals("ValueRead"))
				{
					sOutput = ComponentsEIBRes.TELEGRAM_SOURCE + sPhysAddress + ComponentsEIBRes.TELEGRAM_DESTINATION + sDestGroupAddr + ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1309_0_von_eibt + "read" + Value;
				}
				else
				{
					// Null becomes empty, "ValueWrite" maps to "write" and "ValueResponse" maps to
					// "resp". Any other name passes through unchanged. Example: a write of value 1
					// ends the line with ",write, 1".
					string sType = eventType ?? string.Empty;
                    switch(sType)
					{
						case "ValueWrite":
							{
								sType = "write";
							}
							break;
						case "ValueResponse":
							{
								sType = "resp";
							}
							break;
						case "ValueRead":
							{
								sType = "read";
							}
							break;
					}
					sOutput = string.Format(sFormat, ComponentsEIBRes.TELEGRAM_SOURCE, sPhysAddress, ComponentsEIBRes.TELEGRAM_DESTINATION, sDestGroupAddr, ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1117_1_twertt, ComponentsEIBRes.ELT_EIBComponent_EIBComponent_1309_0_von_eibt, sType, Value);
				}
				// Any exception while building or sending the line is logged with
				// SimpleTrace.Error and not rethrown into the bus event.
				_SPMonitor.SendValue(sOutput);
			}
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        //ConnectionStateChanged (automatic state change)
        private void _CytezaBus_ConnectionStateChanged(object sender, EventArgs e)
        {
            try
            {
                if(_CytezaBus == null)
                {
                    return;
                }
                bool bConnected = false;
                // Reads the state from _CytezaBus rather than from sender. Only Connected
                // publishes true; Connecting, Idle, Switching and any other state publish false.
                switch (_CytezaBus?.ConnectionState)
                {
                    case BusConnectionState.Connected:
                        _SPConnectionState.SendValue(true);
                        bConnected = true;
                        break;

                    case BusConnectionState.Connecting:
                    case BusConnectionState.Idle:
                    case BusConnectionState.Switching:
                        _SPConnectionState.SendValue(false);
                        bConnected = false;
                        break;

                    default:
                        _SPConnectionState.SendValue(false);
                        bConnected = false;
                        break;
                }
            }
            catch (Exception)
            {
                
            }
        }

        private void _CytezaBus_CytezaMessageReceived(object sender, CytezaMessageEventArgs e)
        {

        }
		#endregion

		#region trigger functions
		/// <summary>
		/// The base class handles the name first, and only names it leaves unhandled reach the
		/// switch. A name not listed there returns false.
		/// </summary>
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			bool bHandled = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			if (!bHandled)
			{
				switch (sInternalPropertyName)
				{
					case "TelegramDelay":
						bHandled = TriggerTelegramDelay(value, ref errorMessage);
						break;
					case "Active":
						bHandled = TriggerActive(value, ref errorMessage);
						break;
					case "InitializeDevices":
						bHandled = TriggerInitializeDevices(value, ref errorMessage);
						break;
					case "InitializeDevicesComplete":
						bHandled = TriggerInitializeDevicesComplete(value, ref errorMessage);
						break;
					case "ConfigurationData":
						bHandled = TriggerInterfaceConfiguration(value, ref errorMessage);
						break;
					case "SendActive":
						bHandled = TriggerSendActive(value, ref errorMessage);
						break;
					case "DeviceList":
						bHandled = TriggerDeviceList(value, ref errorMessage);
						break;
					case "ETS4Log":
						bHandled = TriggerETS4Log(value, ref errorMessage);
						break;
					case "LogInterval":
						bHandled = TriggerLogInterval(value, ref errorMessage);
						break;
					case "SetUndefinedOnConnectionBreak":
						bHandled = TriggerSetUndefinedOnConnectionBreak(value, ref errorMessage);
						break;
				}
			}
			return bHandled;
		}


		#region Trigger Alternative

		/// <summary>
		/// Any value Convert.ToInt32 accepts is stored without a range check; for example, "12"
		/// gives 12. Any exception is logged, its message returned, and the method returns false.
		/// </summary>
		private bool TriggerLogInterval(object Value, ref string ErrorMessage)
		{
			bool bSuccess = false;
			try
			{
				int iLogInterval = Convert.ToInt32(Value);
				LogInterval = iLogInterval;
				bSuccess = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return bSuccess;
		}

		/// <summary>
		/// Uses a direct cast, so only a boxed bool succeeds. Unlike the Convert-based triggers,
		/// the string "true" throws InvalidCastException here and the method returns false.
		/// </summary>
		public bool TriggerSetUndefinedOnConnectionBreak(object Value, ref string errMsg)
		{
			var result = true;
			try
			{
				var castedValue = (bool)Value;
				SetUndefinedOnConnectionBreak = castedValue;
				
			}
			catch (Exception ex)
			{
				result = false;
				errMsg = ex.Message;
				SimpleTrace.DebugError(ex.ToString());
			}
			return result;
		}

		/// <summary>
		/// Updates the stored setting and _IsActive but does not open or close the driver; the new
		/// value takes effect at the next StartConnection. Convert.ToBoolean(null) gives false, so
		/// a null value deactivates. Only format and cast errors are caught; other exceptions reach
		/// the caller.
		/// </summary>
		public bool TriggerActive(object Value, ref string ErrorMessage)
		{
			bool bSuccess = false;
			try
			{
				Active = Convert.ToBoolean(Value);
				_IsActive = Active;
				bSuccess = true;
			}
			catch (System.FormatException fex)
			{
				SimpleTrace.Error(fex.ToString());
				ErrorMessage = fex.Message;
			}
			catch (System.InvalidCastException icex)
			{
				SimpleTrace.Error(icex.ToString());
				ErrorMessage = icex.Message;
			}
			return bSuccess;
		}

		/// <summary>
		/// Converts only to check that the value is a boolean, then discards the result. Success
		/// starts true, so only a failed conversion returns false.
		/// </summary>
		public bool TriggerInitializeDevicesComplete(object Value, ref string ErrorMessage)
		{
			bool bSuccess = true;
			try
			{
				bool tempInitComplete = Convert.ToBoolean(Value);
			}
			catch (System.Exception ex)
			{
				SimpleTrace.DebugError(ex.ToString());
				bSuccess = false;
				ErrorMessage = ex.Message;
			}
			return bSuccess;
		}

		/// <summary>
		/// Same check as above, but success starts false; the converted flag is not stored.
		/// </summary>
		public bool TriggerInitializeDevices(object Value, ref string ErrorMessage)
		{
			bool bSuccess = false;
			try
			{
				bool tempInit = Convert.ToBoolean(Value);
				bSuccess = true;
			}
			catch (System.FormatException fex)
			{
				SimpleTrace.Error(fex.ToString());
				ErrorMessage = fex.Message;
			}
			catch (System.InvalidCastException icex)
			{
				SimpleTrace.Error(icex.ToString());
				ErrorMessage = icex.Message;
			}
			return bSuccess;
		}

		/// <summary>
		/// Negative values pass the conversion and return true but are not stored: -5 leaves
		/// TelegramDelay unchanged. A value beyond the int range, such as 3000000000, raises
		/// OverflowException and returns false.
		/// </summary>
		public bool TriggerTelegramDelay(object Value, ref string ErrorMessage)
		{
			bool bSuccess = false;
			try
			{
				int iDelay = Convert.ToInt32(Value);
				if (iDelay >= 0)
				{
					TelegramDelay = iDelay;
				}
				bSuccess = true;
			}
			catch (System.FormatException fex)
			{
				SimpleTrace.Error(fex.ToString());
				ErrorMessage = fex.Message;
			}
			catch (System.InvalidCastException icex)
			{
				SimpleTrace.Error(icex.ToString());
				ErrorMessage = icex.Message;
			}
			catch (System.OverflowException oex)
			{
				SimpleTrace.Error(oex.ToString());
				ErrorMessage = oex.Message;
			}
			return bSuccess;
		}

		public bool TriggerInterfaceConfiguration(object Value, ref string ErrorMessage)
		{
			bool bSuccess = true;
			try
			{
				// A value that is not a CYTEZAInterfaceConfiguration becomes null through "as" and is
				// stored without an error. The next connect then dereferences it.
				_CYTEZAInterfaceConfiguration = Value as CYTEZAInterfaceConfiguration;
			}
			catch (System.Exception ex)
			{
				bSuccess = false;
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bSuccess;
		}

		/// <summary>
		/// Stores the flag only; ActivateReceived reads it when activating.
		/// </summary>
		public bool TriggerSendActive(object Value, ref string ErrorMessage)
		{
			bool bSuccess = false;
			try
			{
                SendActive = Convert.ToBoolean(Value);
				bSuccess = true;
			}
			catch (System.FormatException fex)
			{
				SimpleTrace.Error(fex.ToString());
				ErrorMessage = fex.Message;
			}
			catch (System.InvalidCastException icex)
			{
				SimpleTrace.Error(icex.ToString());
				ErrorMessage = icex.Message;
			}
			return bSuccess;
		}

		/// <summary>
		/// Any value, including null, returns true and is not stored.
		/// </summary>
		public bool TriggerDeviceList(object Value, ref string ErrorMessage)
		{
			bool bSuccess = false;
			try
			{
				bSuccess = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}
			return bSuccess;
		}

		/// <summary>
		/// Stored only. An error of any kind is logged, its message returned, and the method
		/// returns false.
		/// </summary>
		private bool TriggerETS4Log(object Value, ref string ErrorMessage)
		{
			bool bSuccess = false;
			try
			{
				ETS4Log = Convert.ToBoolean(Value);
				bSuccess = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return bSuccess;
		}
		#endregion

		#endregion

		#region off functions
		/// <summary>
		/// The disconnect is started before the base turn-off and is not awaited, so base.TurnOff
		/// runs while the bus may still be disposing.
		/// </summary>
		public override void TurnOff()
        {
            OpenDriver(false);
            base.TurnOff();
        }
        public override void SimulationOff()
        {
            
            base.SimulationOff();
        }
        #endregion

        #region dispose
        public override void Dispose()
        {
			// Starts the same unawaited disconnect as TurnOff before the base disposal.
			OpenDriver(false);
			base.Dispose();
        }
        #endregion


    }
}
