/*
 * Connects a device driver wrapper (CommeoCcuHVWrapper) to the component framework. It registers
 * two configurable properties and a set of shared properties, starts the wrapper on a background
 * task once all components are on, and tears it down on turn-off, simulation end or dispose.
 * Wrapper events flow back in: state events are routed by state kind to the matching output shared
 * property, connection changes go to ConnectionState, and debug text goes to the Debug output.
 * Inbound shared properties switch the driver on or off, toggle verbose debug output and forward
 * relay commands, and the DriverActivated flag decides whether init runs and whether relay
 * commands are sent.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using Sydefen.Utils.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Component.Communication.Definitions;
using Sydefen.Component.Communication.Layer1.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication.Layer1;
using Sydefen.DataPackets;
using Sydefen.Layer.Communication.Definitions.Layer1;
using Sydefen.Definitions;

using Sydefen.Utils.Conversion;
using Sydefen.ComponentUtils.CommeoCcuHV;


namespace Sydefen.ComponentProvider.Components.CommeoCcuHV
{
    // Inside the namespace, so that the alias is found before the namespace Sydefen.Communication.
    using Communication = Sydefen.Component.Definitions.Communication;

    public class CommeoCcuHVComponent : SydefenComponent
    {
        /// <summary>
        /// Starts true, but AfterLoad and TurnOn overwrite it from the DriverOnOff property, and
        /// SPHandler_DriverOnOff and TriggerDriverOnOff change it at runtime;
        /// SendValuesAfterAllComponentsAreTurnedOn reads it to decide whether to start the driver.
        /// </summary>
        private bool DriverActivated = true;

        #region Properties

        /// <summary>
        /// Read by InitCommeoCcuHV each time it builds a new wrapper, so a changed address only
        /// takes effect at the next init, not on the current connection.
        /// </summary>
        public string _Property_IpAddress
        {
            get { return (string)GetValue("IpAddress"); }
            set { SetValue("IpAddress", value); }
        }

        /// <summary>
        /// The getter unboxes with a bool cast, so it relies on the store holding a bool; the
        /// registration in InitStaticProperties gives it the default false.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// The output fields below stay null until this method has run, which is why every event
        /// handler and PrintMessageToDebugSp checks them for null before sending. The handlers
        /// passed here are the entry points for values written to the inbound shared properties.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            //Various
            AddProperty("IpAddress", typeof(string), 0, "");
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            // Shared Properties
            _spInOutDriverOnOff = base.SharedProperties.AddSharedProperty(GetID,
                                                                          "Sp_DriverOnOff",
                                                                          typeof(DataPointBooleanValue),
                                                                          new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                                                                          SPHandler_DriverOnOff,
                                                                          null, true, false);

            // Output only: PrintMessageToDebugSp sends every non-suppressed debug line here.
            _spOutDebug = base.SharedProperties.AddSharedProperty(GetID,
                                                            "Debug",
                                                            typeof(string),
                                                            null,
                                                            true);
            // Accepts bool or DataPointBooleanValue; SPHandler_DebugVerbose turns the value into
            // the Verbose flag, which lets verbose-only wrapper messages through to Debug.
            _spInVerbose =
                base.SharedProperties.AddSharedProperty(GetID,
                                                        "DebugVerbose",
                                                        new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                                                        SPHandler_DebugVerbose, null, true, false);


            // Written by _commeo_OnConnection with the wrapper's connected flag.
            _spOutConnectionState = base.SharedProperties.AddSharedProperty(GetID,
                                                            "ConnectionState",
                                                            typeof(bool),
                                                            null,
                                                            true);


            // Values written here are forwarded to the wrapper by SPHandler_RelayOnOff, using the
            // controller ID from the latest state event.
            _spInOutRelayOnOff = base.SharedProperties.AddSharedProperty(GetID,
                                                         "RelayOnOff",
                                                         typeof(DataPointBooleanValue),
                                                         new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                                                         SPHandler_RelayOnOff,
                                                         null, true, false);

            // States

            _spOutVoltage = base.SharedProperties.AddSharedProperty(GetID,
                                                                "Voltage",
                                                                typeof(double),
                                                                null,
                                                                true);
            _spOutCurrent = base.SharedProperties.AddSharedProperty(GetID,
                                                                "Current",
                                                                typeof(double),
                                                                null,
                                                                true);
            _spOutSoC = base.SharedProperties.AddSharedProperty(GetID,
                                                                "SoC",
                                                                typeof(double),
                                                                null,
                                                                true);
            _spOutPower = base.SharedProperties.AddSharedProperty(GetID,
                                                                "Power",
                                                                typeof(double),
                                                                null,
                                                                true);
            // _commeo_OnState passes Args.Value for the matching state through unchanged, for this
            // and every state output below.
            _spOutSystemState = base.SharedProperties.AddSharedProperty(GetID,
                                                                "SystemState",
                                                                typeof(byte),
                                                                null,
                                                                true);
            _spOutRelayState = base.SharedProperties.AddSharedProperty(GetID,
                                                                "RelayState",
                                                                typeof(byte),
                                                                null,
                                                                true);
            _spOutTemperatureMin = base.SharedProperties.AddSharedProperty(GetID,
                                                                "TemperatureMin",
                                                                typeof(double),
                                                                null,
                                                                true);
            _spOutTemperatureMax = base.SharedProperties.AddSharedProperty(GetID,
                                                                "TemperatureMax",
                                                                typeof(double),
                                                                null,
                                                                true);
            _spOutTemperatureAvg = base.SharedProperties.AddSharedProperty(GetID,
                                                                "TemperatureAvg",
                                                                typeof(double),
                                                                null,
                                                                true);
            _spOutSopDischarge = base.SharedProperties.AddSharedProperty(GetID,
                                                                "SopDischarge",
                                                                typeof(double),
                                                                null,
                                                                true);
            _spOutSopCharge = base.SharedProperties.AddSharedProperty(GetID,
                                                                "SopCharge",
                                                                typeof(double),
                                                                null,
                                                                true);
            _spOutMaxChargeCurrent = base.SharedProperties.AddSharedProperty(GetID,
                                                                "MaxChargeCurrent",
                                                                typeof(double),
                                                                null,
                                                                true);
            _spOutErrors_Crit = base.SharedProperties.AddSharedProperty(GetID,
                                                                "Errors_Crit",
                                                                typeof(ulong),
                                                                null,
                                                                true);
            _spOutErrors_Op = base.SharedProperties.AddSharedProperty(GetID,
                                                                "Errors_Op",
                                                                typeof(ulong),
                                                                null,
                                                                true);
            _spOutWarnings = base.SharedProperties.AddSharedProperty(GetID,
                                                                "Warnings",
                                                                typeof(ulong),
                                                                null,
                                                                true);
            _spOutInfos = base.SharedProperties.AddSharedProperty(GetID,
                                                                "Infos",
                                                                typeof(ulong),
                                                                null,
                                                                true);
        }

        #endregion

        #region Communication

        /// <summary>
        /// The wrapper is started on a thread-pool task so connecting does not block this call; the
        /// DriverOnOff value is then sent right away, before that task has finished initializing.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            // common settings
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (DriverActivated)
                System.Threading.Tasks.Task.Factory.StartNew(() => InitCommeoCcuHV());

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <summary>
        /// Returns without change when the name is empty, the info is null, the property is not
        /// found or the info has no display name; otherwise copies the display name onto the shared
        /// property.
        /// </summary>
        public override void GetAdditionalInfo(string spName, Sydefen.Definitions.Info.SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Replaces the text after the last underscore with "#" plus the resource string for
        /// resKeySuffix: "Temp_3" with suffix "Min" gives "Temp#Min". If the resource is empty the
        /// name is returned as is, and a name with no underscore makes Substring(0, -1) throw,
        /// which is caught, logged and also returns the name unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string retVal;
            try
            {
                int i = spName.LastIndexOf("_", StringComparison.Ordinal);

                retVal = spName.Substring(0, i) + "#";
                string resSuffix = PDRes.GetString(resKeySuffix);

                if (!string.IsNullOrEmpty(resSuffix))
                {
                    retVal += resSuffix;
                }
                else
                {
                    retVal = spName;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                retVal = spName;
            }

            return retVal;
        }

        /// <summary>
        /// Cleanup is only queued; base.SimulationOff runs at once without waiting for it.
        /// </summary>
        public override void SimulationOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => this.CleanUp());

            base.SimulationOff();
        }

        #endregion


        #region Component

        /// <summary>
        /// Raises StopRequested, detaches the three wrapper events before Close so no further
        /// events reach this component during or after closing, then drops the wrapper reference.
        /// Any exception, including one from a wrapper that was never created, is caught and logged
        /// at Info level rather than rethrown.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            // TickCount is in milliseconds; the difference logged at the end is the cleanup
            // duration.
            int t = Environment.TickCount;

            try
            {
                StopRequested = true;

                _commeo.OnDebug -= _commeo_OnDebug;
                _commeo.OnConnection -= _commeo_OnConnection;
                _commeo.OnState -= _commeo_OnState;

                _commeo.Close();

                _commeo = null;
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - t));

            // Sent whether or not the try block above threw.
            PrintMessageToDebugSp("Clean up done.");
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            FillChannelMap();
        }

        /// <summary>
        /// Copies the loaded DriverOnOff setting into DriverActivated, so that setting rather than
        /// the field's initial true decides later whether init runs.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            DriverActivated = _Property_DriverOnOff;

            RuntimeValuesLoad();
        }



        /// <summary>
        /// Cleanup is queued on a task and base.Dispose continues without waiting for it.
        /// </summary>
        public override void Dispose()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => this.CleanUp());

            base.Dispose();
        }

        /// <summary>
        /// Refreshes DriverActivated from the stored property on each turn-on.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// As with Dispose, cleanup runs on a task while base.TurnOff proceeds immediately.
        /// </summary>
        public override void TurnOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => this.CleanUp());

            base.TurnOff();
        }

        #endregion

        #region Trigger

        /// <summary>
        /// The base class gets the first chance; only when it returns false are the two own
        /// properties handled, and any other name returns false with errorMessage left to the base.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!retVal)
            {
                if (sInternalPropertyName == "DriverOnOff")
                {
                    retVal = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "IpAddress")
                {
                    retVal = TriggerIpAddress(value, ref errorMessage);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string; only the stored value changes, the
        /// running wrapper keeps its address until the next init.
        /// </summary>
        private bool TriggerIpAddress(object Value, ref string ErrorMessage)
        {
            bool retVal = false;

            try
            {
                _Property_IpAddress = Convert.ToString(Value);

                retVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return retVal;
        }

        /// <summary>
        /// Convert.ToBoolean accepts bools, "true"/"false" strings and numbers (non-zero is true)
        /// and maps null to false; other strings throw FormatException, which is reported through
        /// ErrorMessage with a false return. Unlike SPHandler_DriverOnOff, this only updates the
        /// flag and neither starts nor stops the driver.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool retVal = false;

            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;

                retVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return retVal;
        }

        #endregion

        #region SP-Handler

        /// <summary>
        /// Non-boolean values are ignored and Verbose keeps its previous value.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
                this.Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }


        /// <summary>
        /// Acts only on transitions: off to on queues an init, on to off queues a cleanup, and a
        /// repeated value only reassigns the flag. The flag is set after the task is queued, so the
        /// queued work does not depend on it.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool val = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (val && !DriverActivated)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() => InitCommeoCcuHV());
                }
                else if (!val && DriverActivated)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() => this.CleanUp());
                }

                DriverActivated = val;
            }
        }

        /// <summary>
        /// The command is sent only while the driver is active and a wrapper exists; otherwise the
        /// value is dropped silently. The outcome of RelayControl is reported on Debug.
        /// </summary>
        private void SPHandler_RelayOnOff(object value, DateTime timestamp, Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool val = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (DriverActivated && _commeo != null)
                {
                    string errorMessage = null;
                    // _ccuhvID is the controller ID from the latest state event, or 0 if no state
                    // event has arrived yet.
                    bool val2 = _commeo.RelayControl(val, _ccuhvID, out errorMessage);
                    if (val2)
                        PrintMessageToDebugSp("relay control command sent.");
                    else
                        PrintMessageToDebugSp("Error sending relay control command: " + errorMessage);
                }
            }
        }

        #endregion

        #region Driver spezific code section

        //Implementation

        private void InitCommeoCcuHV()
        {
            // Builds a fresh wrapper from the current IpAddress and subscribes the three events
            // before Init, so events raised during Init are already handled. Init failures and
            // exceptions are both reported on Debug and in the error trace log instead of being
            // thrown.
            SimpleTrace.Info("Component Init started: " + this.Name);
            int t = Environment.TickCount;

            StopRequested = false;

            try
            {
                _commeo = new CommeoCcuHVWrapper(_Property_IpAddress);

                _commeo.OnDebug += _commeo_OnDebug;
                _commeo.OnConnection += _commeo_OnConnection;
                _commeo.OnState += _commeo_OnState;

                string errMsg;
                if (_commeo.Init(false, out errMsg))
                    PrintMessageToDebugSp("Init done");
                else
                    PrintMessageToDebugSp("Error initializing: " + errMsg, true);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing CommeoCcuHV: " + ex.Message, true);
            }

            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - t));
        }

        /// <summary>
        /// Each state event first records its controller ID for later relay commands, then its
        /// value goes to the output for its state kind; states without a case here are ignored.
        /// </summary>
        private void _commeo_OnState(StateEventArgs Args)
        {
            _ccuhvID = Args.CcuhvId;

            switch (Args.State)
            {
                case States.Voltage:

                    if (_spOutVoltage != null)
                        _spOutVoltage.SendValue(Args.Value);

                    break;

                case States.Current:

                    if (_spOutCurrent != null)
                        _spOutCurrent.SendValue(Args.Value);

                    break;

                case States.SoC:

                    if (_spOutSoC != null)
                        _spOutSoC.SendValue(Args.Value);

                    break;

                case States.Power:

                    if (_spOutPower != null)
                        _spOutPower.SendValue(Args.Value);

                    break;

                case States.SystemState:

                    if (_spOutSystemState != null)
                        _spOutSystemState.SendValue(Args.Value);

                    break;

                case States.RelayState:

                    if (_spOutRelayState != null)
                        _spOutRelayState.SendValue(Args.Value);

                    break;

                case States.TemperatureMin:

                    if (_spOutTemperatureMin != null)
                        _spOutTemperatureMin.SendValue(Args.Value);

                    break;

                case States.TemperatureMax:

                    if (_spOutTemperatureMax != null)
                        _spOutTemperatureMax.SendValue(Args.Value);

                    break;

                case States.TemperatureAvg:

                    if (_spOutTemperatureAvg != null)
                        _spOutTemperatureAvg.SendValue(Args.Value);

                    break;

                case States.SopDischarge:

                    if (_spOutSopDischarge != null)
                        _spOutSopDischarge.SendValue(Args.Value);

                    break;

                case States.SopCharge:

                    if (_spOutSopCharge != null)
                        _spOutSopCharge.SendValue(Args.Value);

                    break;

                case States.MaxChargeCurrent:

                    if (_spOutMaxChargeCurrent != null)
                        _spOutMaxChargeCurrent.SendValue(Args.Value);

                    break;

                case States.Errors_Crit:

                    if (_spOutErrors_Crit != null)
                        _spOutErrors_Crit.SendValue(Args.Value);

                    break;

                case States.Errors_Op:

                    if (_spOutErrors_Op != null)
                        _spOutErrors_Op.SendValue(Args.Value);

                    break;

                case States.Warnings:

                    if (_spOutWarnings != null)
                        _spOutWarnings.SendValue(Args.Value);

                    break;

                case States.Infos:

                    if (_spOutInfos != null)
                        _spOutInfos.SendValue(Args.Value);

                    break;

            }
        }

        /// <summary>
        /// The connected flag is both logged on Debug and published on ConnectionState.
        /// </summary>
        private void _commeo_OnConnection(ConnectionEventArgs Args)
        {
            PrintMessageToDebugSp("Connection state changed to " + Args.Connected.ToString());

            if (_spOutConnectionState != null)
                _spOutConnectionState.SendValue(Args.Connected);
        }

        /// <summary>
        /// Messages the wrapper marks verbose are dropped by PrintMessageToDebugSp unless
        /// DebugVerbose is on.
        /// </summary>
        private void _commeo_OnDebug(DebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message, false, Args.verbose);
        }

        /// <summary>
        /// Keeps this component out of the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        #region Runtime values

        /// <summary>
        /// Set true by CleanUp and reset to false at the start of InitCommeoCcuHV.
        /// </summary>
        private bool StopRequested = false;
        /// <summary>
        /// Set only by SPHandler_DebugVerbose and read by PrintMessageToDebugSp.
        /// </summary>
        private bool Verbose = false;
        private Communication.SharedProperty _spOutDebug = null;
        private Communication.SharedProperty _spOutConnectionState = null;
        private Communication.SharedProperty _spInVerbose = null;
        private Communication.SharedProperty _spInOutDriverOnOff = null;

        private System.Nullable<bool> _lastResult = null;
        private CommeoCcuHVWrapper _commeo;
        private Communication.SharedProperty _spOutVoltage;
        private Communication.SharedProperty _spOutCurrent;
        private Communication.SharedProperty _spOutSoC;
        private Communication.SharedProperty _spOutPower;
        private Communication.SharedProperty _spOutSystemState;
        private Communication.SharedProperty _spOutRelayState;
        private Communication.SharedProperty _spOutTemperatureMin;
        private Communication.SharedProperty _spOutTemperatureMax;
        private Communication.SharedProperty _spOutTemperatureAvg;
        private Communication.SharedProperty _spOutSopDischarge;
        private Communication.SharedProperty _spOutSopCharge;
        private Communication.SharedProperty _spOutMaxChargeCurrent;
        private Communication.SharedProperty _spOutErrors_Crit;
        private Communication.SharedProperty _spOutErrors_Op;
        private Communication.SharedProperty _spOutWarnings;
        private Communication.SharedProperty _spOutInfos;
        private Communication.SharedProperty _spInOutRelayOnOff;
        /// <summary>
        /// Overwritten by every state event and passed to RelayControl.
        /// </summary>
        private byte _ccuhvID;

        /// <summary>
        /// Verbose-only messages return early unless Verbose is set; the Debug send is skipped
        /// while the shared property is still null, and traceLog true additionally writes the
        /// message to the error trace log with a prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            if (verboseOnly && !Verbose)
                return;


            string debugStr = message;
            if (_spOutDebug != null)
                _spOutDebug.SendValue(debugStr);

            if (traceLog)
                SimpleTrace.Error("CommeoCcuHV: " + message);
        }

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }

        private void FillChannelMap()
        {
        }

        #endregion Runtime values

        #endregion Driver spezific code section
    }
}
