/*
 * Drives a network-connected kettle as a component. Static properties hold the connection settings
 * (address, port, polling interval, water sensor bounds), and shared properties carry commands in
 * and status out. When the driver is active, InitiKettle runs on a background task: it builds an
 * iKettleWrapper from those settings, subscribes to its debug and status events and starts its
 * status thread. CleanUp undoes this on turn-off, dispose, simulation-off or an incoming
 * driver-off value. Boil, interrupt and heat-temperature values reach the wrapper only while
 * DriverActivated is true and a wrapper exists. Each status event is fanned out to the output
 * shared properties.
 */
using System;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Conversion;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Resources;
using Sydefen.Utils.Conversion;
using Sydefen.ComponentUtils.iKettle;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.iKettle
{
    /// <summary>
    /// General Driver Component for a iKettle
    /// </summary>
    public class iKettleComponent : SydefenComponent
    {
        public iKettleComponent() : base() { }

        #region SharedProperty

        private bool? _lastResult;

        #endregion SharedProperty

        #region Fields & Properties
        
        /// <summary>
        /// Run-time on/off state of the driver, starting at true. TurnOn and TriggerDriverOnOff
        /// overwrite it from the DriverOnOff property, and SPHandler_DriverOnOff sets it after
        /// starting init or cleanup. The command handlers return early while it is false.
        /// </summary>
        private bool DriverActivated = true;
        private bool StopRequested;

        /// <summary>
        /// Set only through the DebugVerbose shared property and false until then. While false,
        /// PrintMessageToDebugSp drops messages sent with verboseOnly, which are the status and
        /// wrapper debug messages.
        /// </summary>
        bool Verbose;

        /// <summary>
        /// Shared property handles are assigned in InitStaticProperties and stay null until that
        /// runs, or if it throws before reaching them.
        /// </summary>
        SharedProperty _spOutDebug;
        SharedProperty _spInVerbose;

        SharedProperty _spInOutDriverOnOff;

        SharedProperty _spInBoil;
        SharedProperty _spInInterrupt;
        SharedProperty _spInHeatTemp;

        SharedProperty _spInHeatKeepWarmDuration;
        SharedProperty _spInHeatFormularTemp;

        /// <summary>
        /// Outputs written only by _iKettle_OnStatus, each once per status event.
        /// </summary>
        SharedProperty _spOutStateStateString;
        SharedProperty _spOutStateStateNumber;
        SharedProperty _spOutStateTemperature;
        SharedProperty _spOutStateWaterSensor;
        SharedProperty _spOutStateWaterLevel;
        SharedProperty _spOutStateOnBase;

        /// <summary>
        /// Keep-warm time stored by the HeatKeepWarmMinutes handler and passed with every later
        /// heat command. It starts at 0 and nothing resets it, so it keeps its last value across
        /// heat commands.
        /// </summary>
        byte keepWarmMinutes = 0;

        /// <summary>
        /// Created by InitiKettle and set back to null by CleanUp. The command handlers treat null
        /// as not connected and do nothing.
        /// </summary>
        private iKettleWrapper _iKettle;
        #region Properties as memberalias

        /// <summary>
        /// Typed accessors over the component property store. Each key must match one registered in
        /// InitStaticProperties. Each getter casts the stored object directly, so a stored value of
        /// another type throws InvalidCastException.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get
            {
                return (bool)GetValue("DriverOnOff");
            }
            set
            {
                SetValue("DriverOnOff", value
                    );
            }
        }

        public string _Property_Ip
        {
            get
            {
                return (string)GetValue("Ip");
            }
            set
            {
                SetValue("Ip", value);
            }
        }

        public int _Property_Port
        {
            get
            {
                return (int)GetValue("Port");
            }
            set
            {
                SetValue("Port", value);
            }
        }

        public int _Property_Interval
        {
            get
            {
                return (int)GetValue("Interval");
            }
            set
            {
                SetValue("Interval", value);
            }
        }

        public int _Property_WaterSensorMax
        {
            get
            {
                return (int)GetValue("WaterSensorMax");
            }
            set
            {
                SetValue("WaterSensorMax", value);
            }
        }

        public int _Property_WaterSensorMin
        {
            get
            {
                return (int)GetValue("WaterSensorMin");
            }
            set
            {
                SetValue("WaterSensorMin", value);
            }
        }

        public bool _Property_KeepConnectionOpen
        {
            get
            {
                return (bool)GetValue("KeepConnectionOpen");
            }
            set
            {
                SetValue("KeepConnectionOpen", value);
            }
        }

        #endregion Properties as memberalias
        #endregion Fields & Properties

        #region InitStaticProperties

        public override void InitStaticProperties()
        {
            try
            {
                base.InitStaticProperties();
            
                // Registers the configuration with defaults: an empty address, port 2081, interval
                // 5, water sensor bounds 2048 to 4096, driver off and connection kept open.
                AddProperty("Ip", typeof(String), (UInt16)0, "");
                AddProperty("Port", typeof(Int32), (UInt16)0, 2081);
                AddProperty("Interval", typeof (Int32), (UInt16)0, 5);
                AddProperty("WaterSensorMin", typeof(Int32), (UInt16)0, 2048);
                AddProperty("WaterSensorMax", typeof(Int32), (UInt16)0, 4096);
                // Because this default is false, TurnOn sets DriverActivated to false unless the
                // property was changed.
                AddProperty("DriverOnOff", typeof(Boolean), (UInt16)0, false);
                AddProperty("KeepConnectionOpen", typeof(Boolean), (UInt16)0, true);

                // SharedProperties
                List<Type> validTypesforDriverOnOff = new List<Type>();
                validTypesforDriverOnOff.Add(typeof(Boolean));
                validTypesforDriverOnOff.Add(typeof(DataPointBooleanValue));
                // Accepts a plain bool or a DataPointBooleanValue, and SPHandler_DriverOnOff
                // handles each incoming value.
                _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff",
                                                                            typeof(DataPointBooleanValue), validTypesforDriverOnOff.ToArray(),
                                                                            SPHandler_DriverOnOff, null, true, false);

                _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(String), null, true);

                List<Type> validTypesforDebugVerbose = new List<Type>();
                validTypesforDebugVerbose.Add(typeof(Boolean));
                validTypesforDebugVerbose.Add(typeof(DataPointBooleanValue));
                _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", validTypesforDebugVerbose.ToArray(), SPHandler_DebugVerbose, null, true, false);

                // The Boil handler ignores the value itself, so any incoming value sends the boil
                // command.
                List<Type> validTypesforBoil = new List<Type>();
                validTypesforBoil.Add(typeof(Object));// to allow any datatype
                _spInBoil = SharedProperties.AddSharedProperty(GetID, "Boil", validTypesforBoil.ToArray(), SPHandler_Boil, null, true, false);

                // As with Boil, the handler ignores the value, and any incoming value sends the
                // interrupt.
                List<Type> validTypesforInterrupt = new List<Type>();
                validTypesforInterrupt.Add(typeof(Object));// to allow any datatype
                _spInInterrupt = SharedProperties.AddSharedProperty(GetID, "Interrupt", validTypesforInterrupt.ToArray(), SPHandler_Interrupt, null, true, false);

                List<Type> validTypesforHeatKeepWarmDuration = new List<Type>();
                validTypesforHeatKeepWarmDuration.Add(typeof(byte));
                // Only byte is listed here, but the handler checks the value numerically and
                // enforces the 255 upper bound itself.
                _spInHeatKeepWarmDuration = SharedProperties.AddSharedProperty(GetID, "HeatKeepWarmMinutes", validTypesforHeatKeepWarmDuration.ToArray(), SPHandler_HeatKeepWarmDuration, null, true, false);

                List<Type> validTypesforHeatTemperatureTrigger = new List<Type>();
                validTypesforHeatTemperatureTrigger.Add(typeof(byte));
                // Each incoming value starts heating to that temperature, using the stored
                // keep-warm minutes.
                _spInHeatTemp = SharedProperties.AddSharedProperty(GetID, "HeatTemperatureTrigger", validTypesforHeatTemperatureTrigger.ToArray(), SPHandler_HeatTemperatureTrigger, null, true, false);
                
                // Output-only properties with no handler. They are filled by _iKettle_OnStatus.
                _spOutStateStateString = SharedProperties.AddSharedProperty(GetID, "Status", typeof(string), null, true);
                _spOutStateStateNumber = SharedProperties.AddSharedProperty(GetID, "StatusNumber", typeof(int), null, true);
                _spOutStateTemperature = SharedProperties.AddSharedProperty(GetID, "Temperature", typeof(float), null, true);
                _spOutStateWaterSensor = SharedProperties.AddSharedProperty(GetID, "WaterSensor", typeof(int), null, true);
                _spOutStateWaterLevel = SharedProperties.AddSharedProperty(GetID, "WaterPercent", typeof(float), null, true);
                _spOutStateOnBase = SharedProperties.AddSharedProperty(GetID, "OnBase", typeof(bool), null, true);

            }
            catch (Exception ex)
            {
                // A failure is traced and swallowed. Shared properties after the failing call are
                // not created, and their fields stay null.
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion
        #region SendValues

        /// <summary>
        /// Runs after TurnOn, so DriverActivated already reflects the stored DriverOnOff property.
        /// The connection starts on a background task, and the current state is published on
        /// Sp_DriverOnOff without waiting for init to finish.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (DriverActivated)
            {
                Task.Factory.StartNew(() => { InitiKettle(); });
            }

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));

        }
        #endregion SendValues

        #region GetAdditionalInfo
        /// <summary>
        /// Copies a non-empty display name onto the shared property with the given internal name.
        /// It does nothing for an empty name, a null info object or an unknown property.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (String.IsNullOrEmpty(spName) || spinf == null) return;

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            if (sp != null && (!String.IsNullOrEmpty(spinf.DisplayName)))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Replaces everything from the last underscore onward with "#" plus the string
        /// PDRes.GetString returns for resKeySuffix. For example, "Level_3" gives "Level#" followed
        /// by that string. If the string is empty or null, spName is returned unchanged. A name
        /// without an underscore makes Substring throw, and the catch also returns spName.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string strInfo;
            try
            {
                int posLastLeftParentheses = spName.LastIndexOf("_", StringComparison.Ordinal);
                strInfo = spName.Substring(0, posLastLeftParentheses) + "#";
                String sRes = PDRes.GetString(resKeySuffix);
                if (!String.IsNullOrEmpty(sRes))
                {
                    strInfo = strInfo + sRes;
                }
                else
                {
                    strInfo = spName;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                strInfo = spName;
            }
            return strInfo;
        }
        #endregion GetAdditionalInfo

        #region SimulationOff
        /// <summary>
        /// Cleanup runs on a background task, and the base call does not wait for it.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => { CleanUp();  });
            base.SimulationOff();
        }

        /// <summary>
        /// Stops polling, detaches both event handlers and drops the wrapper. A later call finds
        /// _iKettle null and only logs. If StopStatusThread throws, the remaining steps are
        /// skipped, so the handlers stay attached and _iKettle keeps its value.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            // TickCount is in milliseconds. The difference logged below is the elapsed cleanup
            // time.
            int startTick = Environment.TickCount;
            try
            {
                if (_iKettle != null)
                {
                    _iKettle.StopStatusThread();
                    _iKettle.OnDebug -= _iKettle_OnDebug;
                    _iKettle.OnStatus -= _iKettle_OnStatus;
                    _iKettle = null;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - startTick));

            // Sent without verboseOnly, so it reaches the Debug property even when Verbose is off.
            PrintMessageToDebugSp("Clean up done.", false, false);
        }
        #endregion

        #region InitDynamicProperties

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }
        #endregion  InitDynamicProperties

        public override void AfterLoad()
        {
            base.AfterLoad();
        }


        #region Interface
        /// <summary>
        /// Cleanup is started in the background before base disposal, which does not wait for it.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }

        /// <summary>
        /// Copies the persisted DriverOnOff property into the run-time flag after base start-up.
        /// SendValuesAfterAllComponentsAreTurnedOn reads this flag later.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// Disconnects in the background regardless of DriverActivated. CleanUp tolerates a missing
        /// wrapper.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.TurnOff();
        }

        /// <summary>
        /// The base class gets the first chance. Only when it returns false are this component's
        /// property names checked, and an unknown name leaves the result false. On a failed
        /// conversion, the matching helper puts the exception message into errorMessage.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!result)
            {
                if (sInternalPropertyName == "DriverOnOff") result = TriggerDriverOnOff(value, ref errorMessage);
                if (sInternalPropertyName == "Ip") result = TriggerIp(value, ref errorMessage);
                if (sInternalPropertyName == "Port") result = TriggerPort(value, ref errorMessage);
                if (sInternalPropertyName == "Interval") result = TriggerInterval(value, ref errorMessage);
                if (sInternalPropertyName == "WaterSensorMin") result = TriggerWaterSensorMin(value, ref errorMessage);
                if (sInternalPropertyName == "WaterSensorMax") result = TriggerWaterSensorMax(value, ref errorMessage);
                if (sInternalPropertyName == "KeepConnectionOpen") result = TriggerKeepConnectionOpen(value, ref errorMessage);
            }
            return result;
        }

        /// <summary>
        /// Each Trigger helper converts the incoming value with Convert and stores it. It returns
        /// true on success, or false with the exception message on failure, e.g. "abc" for Int32
        /// throws FormatException. Ip, Port, Interval and the water sensor bounds are read only in
        /// InitiKettle, so changes take effect on the next connection.
        /// </summary>
        private bool TriggerKeepConnectionOpen(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_KeepConnectionOpen = Convert.ToBoolean(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private bool TriggerInterval(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_Interval = Convert.ToInt32(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private bool TriggerWaterSensorMin(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_WaterSensorMin = Convert.ToInt32(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private bool TriggerWaterSensorMax(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_WaterSensorMax = Convert.ToInt32(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private bool TriggerIp(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_Ip = Convert.ToString(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        private bool TriggerPort(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                _Property_Port = Convert.ToInt32(Value);
                result = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Updates both the stored property and the run-time flag, but does not start or stop the
        /// connection, unlike SPHandler_DriverOnOff.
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
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return result;
        }
        #endregion //Interface

        #region SPHandler
        /// <summary>
        /// The boil command is sent only with an active driver and an existing wrapper. Otherwise
        /// the value is dropped without a message.
        /// </summary>
        private void SPHandler_Boil(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;
            if (_iKettle == null) return;

            var result = _iKettle.Boil();
            // The wrapper's result is written to the Debug property as text via string.Format.
            PrintMessageToDebugSp(string.Format("Boil command sent. Result: {0}", result), false);
        }

        private void SPHandler_Interrupt(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;
            if (_iKettle == null) return;

            var result = _iKettle.Interrupt();
            PrintMessageToDebugSp(string.Format("Interrupt command sent. Result: {0}", result), false);
        }

        /// <summary>
        /// Not gated by DriverActivated, because it only stores the minutes for the next heat
        /// command. Non-numeric values are ignored without a message. A value above 255, e.g. 300,
        /// is rejected with a debug message and the previous value is kept.
        /// </summary>
        private void SPHandler_HeatKeepWarmDuration(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                int inputValue = SydefenValueConverter.ConvertToInt32(value).Value;
                if (inputValue <= 255)
                {
                    keepWarmMinutes = (byte)inputValue;
                    PrintMessageToDebugSp(string.Format("Keep warm time ({0}min) stored. Use the Heat(Temperature/Trigger) datapoint to start heating.", inputValue), false);
                }
                else
                {
                    PrintMessageToDebugSp("max 255 minutes allowed.", false);
                }
            }
        }

        /// <summary>
        /// A numeric value up to 100 is sent as the target temperature together with
        /// keepWarmMinutes. For example, 80 after a keep-warm value of 15 calls Heat(80, 15). A
        /// value such as 101 is rejected with a debug message, and non-numeric values are ignored.
        /// </summary>
        private void SPHandler_HeatTemperatureTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;
            if (_iKettle == null) return;

            if (SydefenValueChecker.IsNumeric(value))
            {
                int inputValue = SydefenValueConverter.ConvertToInt32(value).Value;
                if (inputValue <= 100)
                {
                    var result = _iKettle.Heat((byte)inputValue, keepWarmMinutes);
                    PrintMessageToDebugSp(string.Format("Heat command (temperature={0}°C / keepWarmTime = {1}min) sent. Result: {2}", inputValue,keepWarmMinutes, result), false);
                }
                else
                {
                    PrintMessageToDebugSp("max 100°C allowed.", false);
                }                
            }
        }

        /// <summary>
        /// Applies the same gating and 100-degree bound as the heat trigger, but calls HeatFormular
        /// and writes no debug message on success.
        /// </summary>
        private void SPHandler_HeatFormularTemperatureTrigger(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false) return;
            if (_iKettle == null) return;

            if (SydefenValueChecker.IsNumeric(value))
            {
                int inputValue = SydefenValueConverter.ConvertToInt32(value).Value;
                if (inputValue <= 100)
                {
                    _iKettle.HeatFormular((byte)inputValue);
                }
                else
                {
                    PrintMessageToDebugSp("max 100°C allowed.", false);
                }                
            }
        }

        /// <summary>
        /// Non-boolean values are ignored and leave Verbose unchanged.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Only a change of state starts work: true while inactive starts init, and false while
        /// active starts cleanup. A repeated value only reassigns the flag. The flag is set before
        /// the background task finishes, so commands arriving during init still find _iKettle null
        /// and return. The DriverOnOff property itself is not updated.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool locValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if ((locValue)&&((DriverActivated==false)))
                {
                    Task.Factory.StartNew(() => { InitiKettle(); });
                }
                else if ((!locValue)&&(DriverActivated))
                {
                    Task.Factory.StartNew(() => { CleanUp(); });
                }
                DriverActivated = locValue; 
            }
        }
        #endregion SPHandler

        /// <summary>
        /// Reads the connection properties at call time. Event handlers are attached before
        /// StartStatusThread, so events raised once polling starts reach this component. On an
        /// exception, the message goes to the Debug property and the error trace, and _iKettle
        /// keeps whatever was assigned before the failure.
        /// </summary>
        private void InitiKettle()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int startTick = Environment.TickCount;

            StopRequested = false;

            try
            {
                _iKettle = new iKettleWrapper(_Property_Ip, _Property_Port);
                _iKettle.OnDebug += _iKettle_OnDebug;
                _iKettle.OnStatus += _iKettle_OnStatus;
                _iKettle.StartStatusThread(_Property_Interval, _Property_WaterSensorMax, _Property_WaterSensorMin);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing iKettle: " + ex.Message, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - startTick));
        }

        /// <summary>
        /// Publishes each field of the status details. The status goes out both as text and as its
        /// integer value. A temperature of exactly 127 is sent as null instead of a number.
        /// </summary>
        private void _iKettle_OnStatus(StatusEventArgs Args)
        {
            PrintMessageToDebugSp(string.Format("Status received: {0}", Args.Details.Status), false, true);

            //need to convert the status flags to discrete value, as EIBaser cant show these flags correctly in the widget
            _spOutStateStateString.SendValue(Args.Details.Status.ToString());
            _spOutStateStateNumber.SendValue(Convert.ToInt32(Args.Details.Status));

            if (Args.Details.Temperature != 127)
                _spOutStateTemperature.SendValue(Args.Details.Temperature);
            else 
                _spOutStateTemperature.SendValue(null);

            _spOutStateWaterSensor.SendValue(Args.Details.WaterSensor);
            // WaterPercent is scaled by 100 before sending, e.g. 0.42 becomes 42.
            _spOutStateWaterLevel.SendValue((float)Args.Details.WaterPercent * 100.0f);
            _spOutStateOnBase.SendValue(Args.Details.OnBase);
        }

        /// <summary>
        /// Wrapper debug text is forwarded only while Verbose is on.
        /// </summary>
        private void _iKettle_OnDebug(DebugEventArgs Args)
        {
            PrintMessageToDebugSp(Args.Message, false, true);
        }

        /// <summary>
        /// Returning false keeps this component out of the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// Messages marked verboseOnly are dropped while Verbose is false. Others go to the Debug
        /// shared property if it exists. With traceLog set, a message is also written to the error
        /// trace with an "iKettle: " prefix, though every call in this class passes false.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly = false)
        {
            if (verboseOnly==true && Verbose == false)
            {
                return;
            }

            string msg = message;
            if (_spOutDebug != null)
            {
                _spOutDebug.SendValue(msg);
            }
            if (traceLog)
            {
                SimpleTrace.Error("iKettle: " + message);
            }
        }

        #region RuntimeValues
        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }
        #endregion RuntimeValues

        private void FillChannelMap()
        {
        }
    }
}
