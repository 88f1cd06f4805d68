/*
 * Makes a network device reachable through AbbTerraWrapper, at a configured IP address and port,
 * available as a framework component with stored settings and shared properties.
 * InitStaticProperties registers both kinds of property. AfterLoad and TurnOn copy the DriverOnOff
 * setting into _DriverActivated. When that flag is set, SendValuesAfterAllComponentsAreTurnedOn
 * starts InitAbbTerra on a background task; InitAbbTerra creates the wrapper, subscribes to its
 * events and connects. CleanUp detaches and closes the wrapper, and it is queued on TurnOff,
 * SimulationOff, Dispose or when the system switches the driver off. UI edits pass through
 * TriggerValue to per-property converters, system values arrive in the SPHandler_ callbacks, and
 * results go out through the Debug and DriverState shared properties.
 */
using System;
using System.Xml.Serialization;
using Sydefen.Utils.Conversion;
using System.Threading.Tasks;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPacket;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Info.Types;
using Sydefen.Definitions.BACnet;
using Sydefen.Definitions.Enums.BACnet;
using Sydefen.Definitions.Template;

using Sydefen.ComponentUtils.AbbTerra;

namespace Sydefen.ComponentProvider.Components.AbbTerra
{
    /// <summary>
    /// Holds one AbbTerraWrapper at a time. InitAbbTerra and CleanUp usually run on thread-pool
    /// tasks, so their order depends on scheduling.
    /// </summary>
    public class AbbTerraComponent : SydefenComponent
    {
        /// <summary>
        /// Null until InitAbbTerra runs and again after CleanUp. SetCurrentDirect and the DLM
        /// handler use it directly, so they expect the driver to be initialized.
        /// </summary>
        private AbbTerraWrapper _AbbTerra;

		/// <summary>
		/// CleanUp sets this to true, and InitAbbTerra resets it to false when it starts.
		/// </summary>
		bool _StopRequested = false;
        private volatile bool _StopRequestedConnectionTimer = false;
        /// <summary>
        /// Holds the result of the last Connect made outside a connection check. It is volatile
        /// because a background task writes it.
        /// </summary>
        private volatile bool _Connected = false;

        //#########################################
        //# Received shared Properties
        //#########################################
        SharedProperty _spInDebugVerbose = null; 
        //#########################################
        //# Send Shared Properties
        //#########################################
        SharedProperty _spOutDebug = null;
        /// <summary>
        /// Receives true or false after init and on wrapper connection events, and receives null
        /// from CleanUp.
        /// </summary>
        SharedProperty _spOutDriverState = null;
        /// <summary>
        /// Both receives values, handled by SPHandler_DriverOnOff, and sends them: the activation
        /// state is published through it at startup.
        /// </summary>
        SharedProperty _spInOutDriverOnOff = null;
        SharedProperty _spInOutDlm = null;
        
        //########################################
        //# Properties
        //########################################


        public bool _Property_DriverOnOff
        {
            // Each accessor casts the stored value to the type given at AddProperty. The key
            // strings must match exactly in InitStaticProperties, TriggerValue and here.
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        public string _Property_RemoteIp
        {
            get { return (string)GetValue("RemoteIpAddress"); }
            set { SetValue("RemoteIpAddress", value); }
        }

        public int _Property_RemotePort
        {
            get { return (int)GetValue("RemotePort"); }
            set { SetValue("RemotePort", value); }
        }

        public int _Property_UpdateInterval
        {
            get { return (int)GetValue("UpdateInterval"); }
            set { SetValue("UpdateInterval", value); }
        }

        public int _Property_ReportConnectionCheckInterval
        {
            // The key is spelled with a lower-case 'c' (ConnectioncheckInterval), as in
            // AddProperty and TriggerValue.
            get { return (int)GetValue("ConnectioncheckInterval"); }
            set { SetValue("ConnectioncheckInterval", value); }
        }

        public int _Property_ReplyTimeout
        {
            get { return (int)GetValue("ReplyTimeout"); }
            set { SetValue("ReplyTimeout", value); }
        }

        /// <summary>
        /// Set through the DebugVerbose shared property. While it is false, messages received from
        /// the wrapper are not echoed to Debug.
        /// </summary>
        private bool Verbose = false;

        /// <summary>
        /// Starts as true, but AfterLoad and TurnOn overwrite it from DriverOnOff.
        /// SPHandler_DriverOnOff compares against it to decide whether to start or stop the driver.
        /// </summary>
        private bool _DriverActivated = true;

        private DLMStationData DlmData = new DLMStationData(DLMStationData.DlmDataSender.Standalone, "", 1);


        public override void InitStaticProperties()
		{
            base.InitStaticProperties();
            //#########################################
            //# Create all static Properties
            //########################################

            AddProperty("RemoteIpAddress", typeof(string), 0, "");
            // These defaults (port 8080, intervals 10 and 30, timeout 2) are passed unchanged to
            // the AbbTerraWrapper constructor on each init.
            AddProperty("RemotePort", typeof(int), 0, 8080);
            AddProperty("UpdateInterval", typeof(int), 0, 10);
            AddProperty("ConnectioncheckInterval", typeof(int), 0, 30);
            AddProperty("ReplyTimeout", typeof(int), 0, 2);
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            //#########################################
            //# Create all static SharedProperties
            //########################################
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            
            // Registered without a receive handler, so these two only carry values out of the
            // component.
            _spOutDriverState = SharedProperties.AddSharedProperty(GetID, "DriverState", typeof(DataPointBooleanValue), null, true);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            
            // Accepts a bool or a DataPointBooleanValue, and SPHandler_DebugVerbose turns it into
            // the Verbose flag.
            _spInDebugVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
        }

		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();

            // The driver starts only after every component is on. InitAbbTerra runs on its own
            // task, so a slow Connect does not block this call.
            if (this._DriverActivated)
            {
                Task.Factory.StartNew(() => InitAbbTerra(false));
            }
            
            // Publishes the activation state even when the driver was not started, so other
            // components also see false.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(this._DriverActivated));
        }


		public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
		{
			// An empty name or null info is ignored. Otherwise only a non-empty DisplayName is
			// copied onto the matching shared property.
			if (string.IsNullOrEmpty(spName) || spinf == null)
			{
				return;
			}

			SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
			if (sp != null)
			{
				if (!string.IsNullOrEmpty(spinf.DisplayName))
				{
					sp.DisplayName = spinf.DisplayName;
				}

			}
		}

		private static string TranslateDynSpName(string spName, string resKey)
		{
			string newName;
			try
			{
				// Keeps the text up to and including the last '#' and appends the resource text:
				// 'Meter#Old' with key K becomes 'Meter#' plus the text for K. With no '#',
				// LastIndexOf gives -1 and Substring throws, so the catch returns spName
				// unchanged.
				int idx = spName.LastIndexOf("#", StringComparison.Ordinal);
				newName = spName.Substring(0, idx) + "#";
				newName += PDRes.GetString(resKey);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				newName = spName;
			}
			return newName;
		}

		public override void SimulationOff()
		{
            // CleanUp is only queued here, so it may finish before or after base.SimulationOff.
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }

		private void CleanUp()
		{
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int start = Environment.TickCount;

            try
            {
                // The handlers are detached before Close. Any exception is traced, and the "Clean
                // up done." message is still sent afterwards.
                this._StopRequested = true;

                // Clears DriverState by sending null instead of true or false.
                _spOutDriverState.SendValue(null);

                if (_AbbTerra != null)
                {
                    _AbbTerra.OnMessageReceived -= _AbbTerra_OnMessageReceived;
                    _AbbTerra.OnStatusReceived -= _AbbTerra_OnStatusReceived;
                    _AbbTerra.OnConnection -= _AbbTerra_OnConnection;
                    _AbbTerra.Close();

                    // Cleared so that a repeated CleanUp skips the detach and Close steps.
                    _AbbTerra = null;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, (Environment.TickCount - start)));

            PrintMessageToDebugSp("Clean up done.");
        }

        public override void InitDynamicProperties()
		{
            base.InitDynamicProperties();
        }

		public override void AfterLoad()
		{
            base.AfterLoad();

            // Loads the restored DriverOnOff setting into the runtime flag.
            _DriverActivated = _Property_DriverOnOff;
        }

		public override void Dispose()
		{
            Task.Factory.StartNew(() => CleanUp());

            base.Dispose();
        }

		public override void TurnOn()
		{
            base.TurnOn();
            _DriverActivated = _Property_DriverOnOff;
        }

		public override void TurnOff()
		{
            Task.Factory.StartNew(() => CleanUp());

            base.TurnOff();
        }

        //Input from UI
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first try. Only when it returns false does the name pick a
            // converter, and an unknown name keeps the base result.
            bool bRetVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!bRetVal)
            {
                if (sInternalPropertyName == "RemoteIpAddress")
                {
                    bRetVal = TriggerRemoteIp(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "RemotePort")
                {
                    bRetVal = TriggerRemotePort(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    bRetVal = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UpdateInterval")
                {
                    bRetVal = TriggerUpdateInterval(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ConnectioncheckInterval")
                {
                    bRetVal = TriggerConnectionCheckInterval(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ReplyTimeout")
                {
                    bRetVal = TriggerReplyTimeout(value, ref errorMessage);
                }
            }
            return bRetVal;
        }

        private bool TriggerUpdateInterval(object Value, ref string ErrorMessage)
        {
            Boolean bRetVal = false;

            try
            {
                // Convert.ToUInt16 limits the value to 0–65535: "30" becomes 30, while -1 or 70000
                // throws OverflowException. The exception is traced, returned as the error
                // message, and the property keeps its old value.
                _Property_UpdateInterval = Convert.ToUInt16(Value);
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        private bool TriggerConnectionCheckInterval(object Value, ref string ErrorMessage)
        {
            Boolean bRetVal = false;

            try
            {
                // Converted the same way as UpdateInterval, so negative or oversized values are
                // rejected.
                _Property_ReportConnectionCheckInterval = Convert.ToUInt16(Value);
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        private bool TriggerReplyTimeout(object Value, ref string ErrorMessage)
        {
            Boolean bRetVal = false;

            try
            {
                // Converted the same way as UpdateInterval; a new timeout only reaches a wrapper
                // created by a later InitAbbTerra.
                _Property_ReplyTimeout = Convert.ToUInt16(Value);
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        private bool TriggerRemoteIp(object Value, ref string ErrorMessage)
        {
            Boolean bRetVal = false;

            try
            {
                // No address format is checked here, and Convert.ToString turns a null value into
                // an empty string.
                _Property_RemoteIp = Convert.ToString(Value);
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }

        private bool TriggerRemotePort(object Value, ref string ErrorMessage)
        {
            Boolean bRetVal = false;

            try
            {
                // UInt16 matches the range of TCP port numbers, so 65536 or higher fails with an
                // overflow.
                _Property_RemotePort = Convert.ToUInt16(Value);
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }


        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            Boolean bRetVal = false;

            try
            {
                // Only the stored setting and the flag change here. Unlike SPHandler_DriverOnOff,
                // this path does not open or close any connection.
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                this._DriverActivated = _Property_DriverOnOff;
                bRetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bRetVal;
        }


        //Input from System
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Non-boolean values are ignored, and Verbose keeps its value.
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        //Input from System
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool onOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // Acts only on a change: true while inactive queues InitAbbTerra, and false while
                // active queues CleanUp. A repeated value starts nothing.
                if (onOff && !_DriverActivated)
                {
                    Task.Factory.StartNew(() => InitAbbTerra(false));
                }
                else if ((onOff == false) && (_DriverActivated == true))
                {
                    Task.Factory.StartNew(() => CleanUp());
                }

                // The flag is updated as soon as the task is queued, before it runs, so a quick
                // second toggle is judged against the new state.
                _DriverActivated = onOff;
            }
        }

        // Command execution via DLM protocol
        private void SPHandler_Dlm(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // DLM commands are ignored while the driver is deactivated.
            if (!this._DriverActivated)
                return;

            DLMStationData dlmData = null;
            try
            {
                // A value of any other type makes the cast throw. The error is traced, and dlmData
                // stays null, so nothing is sent.
                dlmData = (DLMStationData)value;
            }
            catch
            {
                SimpleTrace.Error("AbbTerra - Error converting Shared Property <DLM>");
            }
            if (dlmData != null)
            {
                try
                {
                    // Messages whose sender is Standalone are dropped without any action.
                    if (dlmData.Sender == DLMStationData.DlmDataSender.Standalone)
                        return;

                    if (dlmData.Command == DLMStationData.DlmDataCommand.SetCurrentInAmpere)
                    {
                        // The parameter is taken as amperes, and SetCurrentDirect checks its
                        // range.
                        double currentToSet = Convert.ToDouble(dlmData.Parameter);
                        SetCurrentDirect(currentToSet);
                    }
                    else if(dlmData.Command == DLMStationData.DlmDataCommand.ConnectOrDisconnectVehicle)
                    {
                        bool enableCharging = Convert.ToBoolean(dlmData.Parameter);
                        // A parameter of true sends "ena 1" and false sends "ena 0".
                        // Convert.ToBoolean also accepts strings such as "True".
                        string command = "ena 0";
                        if (enableCharging)
                            command = "ena 1";

                        string responsedata = "";
                        if (this._AbbTerra.SendMessage(command, out responsedata))
                        {
                            PrintMessageToDebugSp("Sucessfully send command <" + command + ">");
                        }
                        else
                        {
                            PrintMessageToDebugSp("Error sending command <" + command + ">: " + responsedata, true);
                        }
                    }
                }
                catch
                {
                    // Failures in converting or sending are traced together with the command and
                    // its parameter.
                    SimpleTrace.Error("AbbTerra - Error executing DLM command: " + dlmData.Command.ToString() + "(" + dlmData.Parameter.ToString() + ")");
                }
            }
        }

        private void SetCurrentDirect(double currentToSet)
        {
            // 0 for powering off
            // 6 to 63 for effectively charging
            if (currentToSet == 0 || (currentToSet >= 6 && currentToSet <= 63))
            {
                // Amperes become milliamperes and are truncated: 16 gives "curr 16000", 6.5 gives
                // "curr 6500" and 0 gives "curr 0". A value such as 5 or 64 fails the range test
                // above and only produces an error message.
                string command = "curr " + ((int)(currentToSet * 1000)).ToString();
                string responsedata = "";
                if (this._AbbTerra.SendMessage(command, out responsedata))
                {
                    PrintMessageToDebugSp("Sucessfully send command <" + command + ">");
                }
                else
                {
                    PrintMessageToDebugSp("Error sending report1 command <" + command + ">: " + responsedata, true);
                }
            }
            else
            {
                PrintMessageToDebugSp("Invalid current value given. Allowed values are between 6000mA and 63000 mA (or 0 mA)", true);
            }
        }

        private void InitAbbTerra(bool calledByConnectioncheck)
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int start = Environment.TickCount;

            this._StopRequested = false;
            
            bool bConnected = false;
            string response = "";
            try
            {
                // The wrapper is built from the current property values, so changes to the IP,
                // port, intervals or timeout take effect only on the next init.
                this._AbbTerra = new AbbTerraWrapper(this._Property_RemoteIp, this._Property_RemotePort, this._Property_UpdateInterval, this._Property_ReplyTimeout, this._Property_ReportConnectionCheckInterval);
                this._AbbTerra.OnConnection += _AbbTerra_OnConnection;
                this._AbbTerra.OnMessageReceived += _AbbTerra_OnMessageReceived;
                this._AbbTerra.OnStatusReceived += _AbbTerra_OnStatusReceived;
                this._AbbTerra.OnDebugMessage += _AbbTerra_OnDebugMessage;
                
                // Connect reports failure through its return value and response text. Exceptions
                // go to the catch instead, which traces them and still reaches the timing trace
                // below.
                bConnected = this._AbbTerra.Connect(out response);

                if (bConnected)
                {
                    PrintMessageToDebugSp("Init done.");
                }
                else
                {
                    PrintMessageToDebugSp("Error initializing the driver: " + response, true);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing the driver: " + response);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, (Environment.TickCount - start)));

            // With calledByConnectioncheck true, _Connected and DriverState are left unchanged.
            // Every call in this class passes false.
            if (calledByConnectioncheck == false)
            {
                _Connected = bConnected;
                _spOutDriverState.SendValue(_Connected);
            }
        }

        private void _AbbTerra_OnConnection(AbbTerraConnectionStateReceivedEventArgs Args)
        {
            // Forwards the wrapper's connection state directly to DriverState, so it can later
            // override the value set by InitAbbTerra.
            _spOutDriverState.SendValue(Args.deviceConnected);

            string receivedValues = "Received Connection Event: deviceConnecteD=" + Args.deviceConnected.ToString() + " / receiverRunning=" + Args.receiverRunning.ToString();
            PrintMessageToDebugSp(receivedValues);
        }

        private void _AbbTerra_OnStatusReceived(AbbTerraStatusReceivedEventArgs Args)
        {
        }

        private void _AbbTerra_OnMessageReceived(AbbTerraMessageReceivedEventArgs Args)
        {
            // Received messages reach Debug only while Verbose is on.
            if (this.Verbose == true)
                PrintMessageToDebugSp("Message received: " + Args.message);
        }

        private void _AbbTerra_OnDebugMessage(AbbTerraDebugMessageReceivedEventArgs Args)
        {
            // Wrapper debug messages always go to Debug and are also written to the error trace.
            PrintMessageToDebugSp("Debug Message received: " + Args.message, true);
        }

        public override bool ShowInDataPointListWindow()
		{
			// Keeps this component out of the data point list window.
			return false;
		}

		public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
		{
			// Offers no connection data points.
			return null;
		}

		private void RuntimeValuesStore()
		{
		}
		private void RuntimeValuesLoad()
		{
		}

        private void PrintMessageToDebugSp(string message, bool traceLog = false)
        {          
            string sDebugMessage = message;
            
            // _spOutDebug stays null until InitStaticProperties runs, so earlier messages are
            // dropped. With traceLog set, the text is also written as an error trace prefixed with
            // "AbbTerra: ".
            if (_spOutDebug != null)
            {
                _spOutDebug.SendValue(sDebugMessage);
            }

            if (traceLog)
            {
                SimpleTrace.Error("AbbTerra: " + message);
            }
        }

        #region "Component.Definitions:SydefenComponent"

        public override bool IsConnection()
        {
            // Reports this component to the framework as a connection.
            return true;
        }

        public override int GetComponentLicenseValue()
        {
            return 150;
        }

        #endregion
    }
}
