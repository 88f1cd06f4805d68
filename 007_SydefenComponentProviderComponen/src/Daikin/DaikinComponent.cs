/*
 * Drives an air-conditioning unit reached over the network through a DaikinWrapper and mirrors its
 * settings onto shared properties of the host system. Writes to the setting properties are
 * checked, folded into one cached ControlInfo, and that whole object is sent to the unit. Status
 * events from the wrapper replace the cache, and only the fields whose value differs from the last
 * published one are sent out again. The wrapper is built on a background task when the driver is
 * active and all components are on, or when the driver is switched on at run time. It is torn down
 * on another task on turn-off, simulation-off, dispose or driver switch-off. Debug text goes to
 * the Debug shared property, and lines flagged verbose appear only while DebugVerbose is true.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Threading.Tasks;
using System.Threading;

using PD_Language.Resources.Language;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Daikin;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using Sydefen.Utils;
using Sydefen.Definitions.DataPoint.Common;
using Sydefen.Definitions.Info;

namespace Sydefen.ComponentProvider.Components.Daikin {
    /// <summary>
    /// Holds at most one wrapper at a time in _daikin; InitDaikin creates and subscribes it, and
    /// CleanUp unsubscribes, closes and clears it, each running on its own thread-pool task.
    /// </summary>
    public class DaikinComponent : SydefenComponent {

        /// <summary>
        /// Starts true, but AfterLoad, TurnOn and TriggerDriverOnOff overwrite it from the
        /// persisted DriverOnOff property, and the Sp_DriverOnOff handler overwrites it from
        /// incoming values. While it is false, SPHandler_SettingChanged ignores every write.
        /// </summary>
        private bool DriverActivated = true;
        private bool? _lastResult;
        private bool StopRequested = false;
        /// <summary>
        /// Set only by the DebugVerbose handler; while it is false, PrintMessageToDebugSp drops
        /// every message passed with verboseOnly set.
        /// </summary>
        private bool Verbose = false;
        /// <summary>
        /// Null until InitDaikin runs and again after CleanUp; while it is null, setting changes
        /// are kept in the cache but not sent.
        /// </summary>
        private DaikinWrapper _daikin;
        /// <summary>
        /// Cached full set of unit settings. Each write changes one field and then sends the whole
        /// object, so untouched fields keep whatever Init or the last status event reported. Init
        /// and status events replace the object outright rather than merging into it.
        /// </summary>
        private ControlInfo _currentControlInfo = new ControlInfo();

        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spOutConnectionState;
        private SharedProperty _spInOutPower;
        private SharedProperty _spInOutMode;
        /// <summary>
        /// Each boolean shortcut property stands for one Mode, FanRate or FanDirection value. A
        /// write to one selects that value, and UpdateSps sends true to the matching shortcut and
        /// false to its siblings.
        /// </summary>
        private SharedProperty _spInOutModeDehum;
        private SharedProperty _spInOutModeCold;
        private SharedProperty _spInOutModeHot;
        private SharedProperty _spInOutModeFan;
        private SharedProperty _spInOutModeAuto0;
        private SharedProperty _spInOutModeAuto1;
        private SharedProperty _spInOutModeAuto7;
        private SharedProperty _spInOutTargetTemperature;
        private SharedProperty _spInOutTargetHumidity;
        private SharedProperty _spInOutFanRate;
        private SharedProperty _spInOutFanRateAuto;
        private SharedProperty _spInOutFanRateSilence;
        private SharedProperty _spInOutFanRate3;
        private SharedProperty _spInOutFanRate4;
        private SharedProperty _spInOutFanRate5;
        private SharedProperty _spInOutFanRate6;
        private SharedProperty _spInOutFanRate7;
        private SharedProperty _spInOutFanDirection;
        private SharedProperty _spInOutFanDirectionStopped;
        private SharedProperty _spInOutFanDirectionVertical;
        private SharedProperty _spInOutFanDirectionHorizontal;
        private SharedProperty _spInOutFanDirectionBoth;

        /// <summary>
        /// Last value published for each field name; ValueChanged reads and updates it so UpdateSps
        /// resends only fields that differ from the previous status.
        /// </summary>
        private Dictionary<String, Object> LastValues = new Dictionary<string, Object>();

        #region Properties

        /// <summary>
        /// Backed by the "StatusCheckInterval" entry registered in InitStaticProperties; the cast
        /// throws if the stored object is not a boxed Int32. InitDaikin passes it to the
        /// DaikinWrapper constructor along with the address.
        /// </summary>
        public int _Property_StatusCheckInterval {
            get {
                return (int)GetValue("StatusCheckInterval");
            }
            set {
                SetValue("StatusCheckInterval", value);
            }
        }

        /// <summary>
        /// Backed by the "IpAddress" entry, whose default is set in InitStaticProperties;
        /// InitDaikin reads it only when it builds a wrapper, so a new address takes effect on the
        /// next initialisation.
        /// </summary>
        public String _Property_IpAddress {
            get {
                return (String)GetValue("IpAddress");
            }
            set {
                SetValue("IpAddress", value);
            }
        }
                
        /// <summary>
        /// Persisted driver switch with default false; its value is copied into DriverActivated at
        /// load, at turn-on and when it is changed through TriggerValue.
        /// </summary>
        public bool _Property_DriverOnOff {
            get {
                return (bool)GetValue("DriverOnOff");
            }
            set {
                SetValue("DriverOnOff", value);
            }
        }
        #endregion

        public DaikinComponent() { }

        /// <summary>
        /// Registers the three persisted settings, then the shared properties. Every setting
        /// property routes to SPHandler_SettingChanged, which tells them apart only by Name, so the
        /// names here must match the strings compared there. Debug and ConnectionState get no
        /// handler and are only sent by this component.
        /// </summary>
        public override void InitStaticProperties() {
            base.InitStaticProperties();

            //--- Referenz auf Innengerät
            AddProperty("IpAddress", typeof(string), 0, "http://0.0.0.0");
            //--- Intervall für Abfrage des Status
            AddProperty("StatusCheckInterval", typeof(Int32), 0, 5);
            // Treiber On/Off 
            AddProperty("DriverOnOff", typeof(bool), 0, false);

            // Accepts either a plain bool or a DataPointBooleanValue, and SPHandler_DriverOnOff
            // starts or stops the wrapper when the value changes.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(this.GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null);

            _spOutDebug = SharedProperties.AddSharedProperty(this.GetID, "Debug", typeof(String), null);
            _spInVerbose = SharedProperties.AddSharedProperty(this.GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null);

            _spOutConnectionState = SharedProperties.AddSharedProperty(this.GetID, "ConnectionState", typeof(bool), null);

            _spInOutPower = SharedProperties.AddSharedProperty(this.GetID, "Power", typeof(bool), new Type[] { typeof(bool) }, SPHandler_SettingChanged, null);
            _spInOutMode = SharedProperties.AddSharedProperty(this.GetID, "Mode", typeof(int), new Type[] { typeof(int) }, SPHandler_SettingChanged, null);
            // Shortcut inputs accept typeof(object) because the handler never reads their value;
            // any write, even false, selects the value they stand for.
            _spInOutModeDehum = SharedProperties.AddSharedProperty(this.GetID, "ModeDehum", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutModeCold = SharedProperties.AddSharedProperty(this.GetID, "ModeCold", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutModeHot = SharedProperties.AddSharedProperty(this.GetID, "ModeHot", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutModeFan = SharedProperties.AddSharedProperty(this.GetID, "ModeFan", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutModeAuto0 = SharedProperties.AddSharedProperty(this.GetID, "ModeAuto0", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutModeAuto1 = SharedProperties.AddSharedProperty(this.GetID, "ModeAuto1", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutModeAuto7 = SharedProperties.AddSharedProperty(this.GetID, "ModeAuto7", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);

            _spInOutTargetTemperature = SharedProperties.AddSharedProperty(this.GetID, "TargetTemperature", typeof(int), new Type[] { typeof(int)}, SPHandler_SettingChanged, null);
            _spInOutTargetHumidity = SharedProperties.AddSharedProperty(this.GetID, "TargetHumidity", typeof(int), new Type[] { typeof(int)}, SPHandler_SettingChanged, null);
                        
            _spInOutFanRate = SharedProperties.AddSharedProperty(this.GetID, "FanRate", typeof(int), new Type[] { typeof(int) }, SPHandler_SettingChanged, null);
            _spInOutFanRateAuto = SharedProperties.AddSharedProperty(this.GetID, "FanRateAuto", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutFanRateSilence = SharedProperties.AddSharedProperty(this.GetID, "FanRateSilence", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutFanRate3 = SharedProperties.AddSharedProperty(this.GetID, "FanRate3", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutFanRate4 = SharedProperties.AddSharedProperty(this.GetID, "FanRate4", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutFanRate5 = SharedProperties.AddSharedProperty(this.GetID, "FanRate5", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutFanRate6 = SharedProperties.AddSharedProperty(this.GetID, "FanRate6", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutFanRate7 = SharedProperties.AddSharedProperty(this.GetID, "FanRate7", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutFanDirection = SharedProperties.AddSharedProperty(this.GetID, "FanDirection", typeof(int), new Type[] { typeof(int) }, SPHandler_SettingChanged, null);
            _spInOutFanDirectionStopped = SharedProperties.AddSharedProperty(this.GetID, "FanDirectionStopped", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutFanDirectionVertical = SharedProperties.AddSharedProperty(this.GetID, "FanDirectionVertical", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutFanDirectionHorizontal = SharedProperties.AddSharedProperty(this.GetID, "FanDirectionHorizontal", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
            _spInOutFanDirectionBoth = SharedProperties.AddSharedProperty(this.GetID, "FanDirectionBoth", typeof(bool), new Type[] { typeof(object) }, SPHandler_SettingChanged, null);
        }

        /// <summary>
        /// Initialisation runs on a thread-pool task so this call returns before the unit is
        /// contacted. The driver state is published immediately, whether or not the later init
        /// succeeds.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn() {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (DriverActivated) {
                Task.Factory.StartNew(() => {
                    InitDaikin();
                });
            }
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        /// <summary>
        /// more description via form.
        /// </summary>
        /// <param name="spName">the name of the shared property to create a new description</param>
        /// <param name="spinf">the new description of the shared property</param>
        public override void GetAdditionalInfo(String spName, SharedPropertyInfo spinf) {
            // Null or empty arguments leave everything unchanged. The display name is replaced
            // only when the new one is non-empty, so an empty name never blanks an existing one.
            if (String.IsNullOrEmpty(spName) || spinf == null) {
                return;
            }           
            var sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName)) {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Builds a display name from spName up to its last underscore, then '#', then the resource
        /// text for resKeySuffix. For example, "Fan_2" becomes "Fan#" followed by that text.
        /// Without an underscore, LastIndexOf returns -1 and Substring throws
        /// ArgumentOutOfRangeException; that is caught and logged, and spName is returned
        /// unchanged, as it is for any other exception.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix) {
            string result;
            try {
                var pos = spName.LastIndexOf("_", StringComparison.Ordinal);
                result = spName.Substring(0, pos) + "#";

                result += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
                result = spName;
            }
            return result;
        }
                        
        /// <summary>
        /// Cleanup is queued on a thread-pool task and base.SimulationOff runs without waiting for
        /// it, so the wrapper can still be open for a moment after this returns.
        /// </summary>
        public override void SimulationOff() {
            Task.Factory.StartNew(() => {
                CleanUp();
            });
            base.SimulationOff();
        }
       
        /// <summary>
        /// Detaches the three event handlers before Close, so events raised while closing no longer
        /// reach this component. Setting _daikin to null stops SPHandler_SettingChanged from
        /// sending to the unit. Exceptions are logged at info level and swallowed, and the elapsed
        /// milliseconds come from a difference of Environment.TickCount values.
        /// </summary>
        private void CleanUp() {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            var startTick = Environment.TickCount;
            try {
                StopRequested = true;
                if(_daikin != null) {
                    _daikin.OnConnection -= _daikin_OnConnection;
                    _daikin.OnDebug -= _daikin_OnDebug;
                    _daikin.OnStatus -= _daikin_OnStatus;
                    _daikin.Close();
                    _daikin = null;
                }
                
            }
            catch (Exception ex) {
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", this.Name, (Environment.TickCount - startTick)));

            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        /// <summary>
        /// Calls FillChannelMap after the base class has set up its dynamic properties.
        /// </summary>
        public override void InitDynamicProperties() {
            base.InitDynamicProperties();

            FillChannelMap();
        }

        /// <summary>
        /// Restores DriverActivated from the persisted switch before
        /// SendValuesAfterAllComponentsAreTurnedOn reads it to decide whether to start the wrapper.
        /// </summary>
        public override void AfterLoad() {
            base.AfterLoad();

            DriverActivated = _Property_DriverOnOff;

            RuntimeValuesLoad();
        }

        /// <summary>
        /// Queues the same background cleanup as TurnOff and SimulationOff, and then lets the base
        /// class dispose without waiting for it.
        /// </summary>
        public override void Dispose() {
            Task.Factory.StartNew(() => {
                CleanUp();
            });
            base.Dispose();
        }

        /// <summary>
        /// Re-reads the persisted switch so a value changed while the component was off is used on
        /// the next start.
        /// </summary>
        public override void TurnOn() {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff() {
            Task.Factory.StartNew(() => {
                CleanUp();
            });
            base.TurnOff();
        }

        /// <summary>
        /// The base class gets the first chance at every name, and only names it rejects are tried
        /// here. Names not listed return false, with errorMessage as the base left it.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName,
            object value, ref string errorMessage) {
            var result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!result) {
                if (sInternalPropertyName == "IpAddress") {
                    result = TriggerIp(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "StatusCheckInterval") {
                    result = TriggerStatusCheckInterval(value, ref errorMessage);                   
                }
                else if (sInternalPropertyName == "DriverOnOff") {
                    result = TriggerDriverOnOff(value, ref errorMessage);
                }
            }
            return result;
        }

        /// <summary>
        /// Convert.ToString turns any value into text, and a null value becomes an empty string.
        /// Any exception is caught, logged and returned through ErrorMessage.
        /// </summary>
        private bool TriggerIp(object Value, ref String ErrorMessage) {
            bool result = false;
            try {
                _Property_IpAddress = Convert.ToString(Value);
                result = true;
            }
            catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Convert.ToInt16 throws OverflowException outside -32768..32767 and FormatException for
        /// non-numeric text. Both are caught, the message is returned through ErrorMessage, and the
        /// stored interval stays as it was.
        /// </summary>
        private bool TriggerStatusCheckInterval(object Value, ref String ErrorMessage) {
            bool result = false;
            try {
                _Property_StatusCheckInterval = Convert.ToInt16(Value);
                result = true;
            }
            catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Changes DriverActivated right away but neither starts nor stops the wrapper; only
        /// SPHandler_DriverOnOff and the lifecycle hooks do that.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref String ErrorMessage) {
            bool result = false;
            try {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                result = true;
            }
            catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return result;
        }
                                                                                                          
        /// <summary>
        /// Single handler for all setting properties. It picks a branch by property name, checks
        /// the value, updates one field of the cached ControlInfo and, if that succeeded, sends the
        /// whole object to the unit. An invalid type or an out-of-range value leaves the cache
        /// untouched and only writes a message to Debug. A name that no branch matches changes
        /// nothing.
        /// </summary>
        private void SPHandler_SettingChanged(object value, DateTime timestamp, SharedProperty sharedProperty) {
            if (!DriverActivated)
                return;

            var shouldUdpateDevice = false;
            
            // Recreates the cache if it is missing, so the field writes below never hit a null
            // reference. This case is also written to the trace log.
            if(_currentControlInfo == null) {
                PrintMessageToDebugSp("_currentControlInfo object is null", true, false);
                _currentControlInfo = new ControlInfo();
            }

            if (sharedProperty.Name.Equals("Power")) {
                if (SydefenValueChecker.IsBoolean(value)) {
                    PrintMessageToDebugSp(string.Format("Try to set power to {0}", value), false, true);
                    // Any boolean true becomes Power 1 and false becomes 0, the same encoding that
                    // UpdateSps reads back.
                    if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                        _currentControlInfo.Power = 1;
                    else
                        _currentControlInfo.Power = 0;
                    shouldUdpateDevice = true;
                } else {
                    PrintMessageToDebugSp("Invalid Value type for mode (has to be boolean)", false, false);
                }
            }
            else if (sharedProperty.Name.Equals("Mode")) {
                if (SydefenValueChecker.IsNumeric(value)) {
                    PrintMessageToDebugSp(string.Format("Try to set mode to {0}", value), false, true);
                    var mode = SydefenValueConverter.ConvertToInt32(value).Value;
                    // Range is 0 to 7 inclusive. For example, 7 is stored and sent, while 8 or -1
                    // is rejected with a message.
                    if (mode >= 0 && mode <= 7) {
                        _currentControlInfo.Mode = mode;
                        shouldUdpateDevice = true;
                    }
                    else {
                        PrintMessageToDebugSp("Invalid Value for Mode. Allowed values are 0 - 7 (except 5)", false, false);
                    }
                }
                else {
                    PrintMessageToDebugSp("Invalid Value type for mode (has to be numeric)", false, false);
                }
            }
            else if (sharedProperty.Name.Equals("ModeAuto0")) {
                // The shortcut branches map names to fixed modes: Auto0 is 0, Auto1 is 1, Dehum is
                // 2, Cold is 3, Hot is 4, Fan is 6 and Auto7 is 7. UpdateSps uses the same numbers
                // to pick which shortcut to set true.
                _currentControlInfo.Mode = 0;
                PrintMessageToDebugSp(string.Format("Try to set mode to {0}", _currentControlInfo.Mode), false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("ModeAuto1")) {
                _currentControlInfo.Mode = 1;
                PrintMessageToDebugSp(string.Format("Try to set mode to {0}", _currentControlInfo.Mode), false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("ModeAuto7")) {
                _currentControlInfo.Mode = 7;
                PrintMessageToDebugSp(string.Format("Try to set mode to {0}", _currentControlInfo.Mode), false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("ModeCold")) {
                _currentControlInfo.Mode = 3;
                PrintMessageToDebugSp(string.Format("Try to set mode to {0}", _currentControlInfo.Mode), false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("ModeDehum")) {
                _currentControlInfo.Mode = 2;
                PrintMessageToDebugSp(string.Format("Try to set mode to {0}", _currentControlInfo.Mode), false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("ModeFan")) {
                _currentControlInfo.Mode = 6;
                PrintMessageToDebugSp(string.Format("Try to set mode to {0}", _currentControlInfo.Mode), false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("ModeHot")) {
                _currentControlInfo.Mode = 4;
                PrintMessageToDebugSp(string.Format("Try to set mode to {0}", _currentControlInfo.Mode), false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("FanRate")) {
                if (SydefenValueChecker.IsNumeric(value)) {
                    PrintMessageToDebugSp(string.Format("Try to set fan mode to {0}", value), false, true);
                    var fanMode = SydefenValueConverter.ConvertToInt32(value).Value;
                    // Numeric rates map to the unit's text codes: 1 becomes "A", 2 becomes "B",
                    // and 3 to 7 become their digit, so 5 is stored as "5". UpdateSps performs the
                    // reverse mapping.
                    if (fanMode >= 1 && fanMode <= 7) {
                        if (fanMode == 1)
                            _currentControlInfo.FanRate = "A";
                        else if (fanMode == 2)
                            _currentControlInfo.FanRate = "B";
                        else
                            _currentControlInfo.FanRate = fanMode.ToString();

                        shouldUdpateDevice = true;
                    }
                    else {
                        PrintMessageToDebugSp("Invalid Value for Fan Rate. Allowed values are 1-7", false, false);
                    }
                }
                else {
                    PrintMessageToDebugSp("Invalid Value type for fan rate (has to be numeric)", false, false);
                }
            }
            else if (sharedProperty.Name.Equals("FanRateAuto")) {
                // The FanRateAuto and FanRateSilence shortcuts write "A" and "B" directly, and
                // FanRate3 to FanRate7 write the matching digit, so they agree with the numeric
                // branch above.
                _currentControlInfo.FanRate = "A";
                PrintMessageToDebugSp("Try to set fan rate to " + _currentControlInfo.FanRate, false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("FanRateSilence")) {
                _currentControlInfo.FanRate = "B";
                PrintMessageToDebugSp("Try to set fan rate to " + _currentControlInfo.FanRate, false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("FanRate3")) {
                _currentControlInfo.FanRate = "3";
                PrintMessageToDebugSp("Try to set fan rate to " + _currentControlInfo.FanRate, false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("FanRate4")) {
                _currentControlInfo.FanRate = "4";
                PrintMessageToDebugSp("Try to set fan rate to " + _currentControlInfo.FanRate, false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("FanRate5")) {
                _currentControlInfo.FanRate = "5";
                PrintMessageToDebugSp("Try to set fan rate to " + _currentControlInfo.FanRate, false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("FanRate6")) {
                _currentControlInfo.FanRate = "6";
                PrintMessageToDebugSp("Try to set fan rate to " + _currentControlInfo.FanRate, false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("FanRate7")) {
                _currentControlInfo.FanRate = "7";
                PrintMessageToDebugSp("Try to set fan rate to " + _currentControlInfo.FanRate, false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("FanDirection")) {
                if (SydefenValueChecker.IsNumeric(value)) {
                    PrintMessageToDebugSp(string.Format("Try to set fan direction to {0}", value), false, true);
                    var fanDir = SydefenValueConverter.ConvertToInt32(value).Value;
                    // Values 0 to 3 follow the shortcut order below: Stopped, Vertical,
                    // Horizontal, Both.
                    if (fanDir >= 0 && fanDir <= 3) {
                        _currentControlInfo.FanDirection = fanDir;
                        shouldUdpateDevice = true;
                    }
                    else {
                        PrintMessageToDebugSp("Invalid Value for Fan Direction. Allowed values 0-3", false, false);
                    }
                }
                else {
                    PrintMessageToDebugSp("Invalid Value type for fan direction (has to be numeric)", false, false);
                }
            }
            else if (sharedProperty.Name.Equals("FanDirectionStopped")) {
                _currentControlInfo.FanDirection = 0;
                PrintMessageToDebugSp(string.Format("Try to set fan mode to {0}", _currentControlInfo.FanDirection), false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("FanDirectionVertical")) {
                _currentControlInfo.FanDirection = 1;
                PrintMessageToDebugSp(string.Format("Try to set fan mode to {0}", _currentControlInfo.FanDirection), false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("FanDirectionHorizontal")) {
                _currentControlInfo.FanDirection = 2;
                PrintMessageToDebugSp(string.Format("Try to set fan mode to {0}", _currentControlInfo.FanDirection), false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("FanDirectionBoth")) {
                _currentControlInfo.FanDirection = 3;
                PrintMessageToDebugSp(string.Format("Try to set fan mode to {0}", _currentControlInfo.FanDirection), false, true);
                shouldUdpateDevice = true;
            }
            else if (sharedProperty.Name.Equals("TargetTemperature")) {
                if (SydefenValueChecker.IsNumeric(value)) {
                    PrintMessageToDebugSp(string.Format("Try to set temperature to {0}", value), false, true);
                    var temp = SydefenValueConverter.ConvertToInt32(value).Value;
                    // Only whole degrees from 10 to 41 inclusive are stored. For example, 9 is
                    // rejected, and any fraction is handled by ConvertToInt32 before this check.
                    if (temp >= 10 && temp <= 41) {
                        _currentControlInfo.TargetTemperature = temp;
                        shouldUdpateDevice = true;
                    }
                    else {
                        PrintMessageToDebugSp("Invalid Value for Temperature. Allowed values 10-41", false, false);
                    }
                }
                else {
                    PrintMessageToDebugSp("Invalid Value type for Temperature (has to be numeric)", false, false);
                }
            }
            else if (sharedProperty.Name.Equals("TargetHumidity")) {
                if (SydefenValueChecker.IsNumeric(value)) {
                    PrintMessageToDebugSp(string.Format("Try to set humidity to {0}", value), false, true);
                    var humid = SydefenValueConverter.ConvertToInt32(value).Value;
                    // Range is 0 to 100 inclusive.
                    if (humid >= 0 && humid <= 100) {
                        _currentControlInfo.TargetHumidity = humid;
                        shouldUdpateDevice = true;
                    }
                    else {
                        PrintMessageToDebugSp("Invalid Value for Humidity. Allowed values 0-100", false, false);
                    }
                }
                else {
                    PrintMessageToDebugSp("Invalid Value type for Humidity (has to be numeric)", false, false);
                }
            }

            // Sends only when a branch accepted the value and a wrapper exists. When no wrapper
            // exists, the change stays only in the cache, and the next InitDaikin replaces the
            // cache with what the unit reports. If sending fails, the cache keeps the new value
            // until a status event overwrites it.
            if(shouldUdpateDevice && _daikin != null) {
                string response;
                HttpStatusCode statusCode;
                String Request;    
                if (_daikin.SetControlInfo(_currentControlInfo, out response, out statusCode, out Request)) {
                    PrintMessageToDebugSp("Successfully sent control info. Request was " + Request, false, true);

                }
                else {
                    PrintMessageToDebugSp(string.Format("Error sending control info. Code was {0}. Request was {1}. Response was: ", statusCode, Request) + response, false, false);
                }
            }
        }

        /// <summary>
        /// Non-boolean values are ignored and Verbose keeps its previous state.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty) {
            if (SydefenValueChecker.IsBoolean(value)) {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Acts only on a change of state: a true value while the driver is off starts InitDaikin,
        /// and a false value while it is on starts CleanUp. Repeating the current value queues
        /// nothing.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty) {
            if (SydefenValueChecker.IsBoolean(value)) {
                var b = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (b && !DriverActivated) {
                    Task.Factory.StartNew(() => {
                        InitDaikin();
                    });
                }
                else if (!b && DriverActivated) {
                    Task.Factory.StartNew(() => {
                        CleanUp();
                    });
                }
                // The flag is updated on the calling thread right after the task is queued, so the
                // gate in SPHandler_SettingChanged changes even before the queued work runs.
                DriverActivated = b;
            }
        }

        /// <summary>
        /// Clears StopRequested, builds a wrapper from the current address and interval, and
        /// attaches handlers before Init so that events raised during Init are already received. On
        /// success, the cache becomes whatever Init returned. ConnectionState is then set to true
        /// and every field is published through UpdateSps. A false result sends ConnectionState
        /// false, and an exception is only reported and traced.
        /// </summary>
        private void InitDaikin() {
            SimpleTrace.Info("Component Init started: " + this.Name); var startTick = Environment.TickCount;

            StopRequested = false;
            String response;
            Dictionary<string, string> Keys;
            try {
                _daikin = new DaikinWrapper(_Property_IpAddress, _Property_StatusCheckInterval);
                _daikin.OnConnection += _daikin_OnConnection;
                _daikin.OnDebug += _daikin_OnDebug;
                _daikin.OnStatus += _daikin_OnStatus;
                // Init writes straight into _currentControlInfo through its out parameter,
                // replacing any settings written while no wrapper existed.
                if (_daikin.Init(out response, out _currentControlInfo, out Keys)) {
                    PrintMessageToDebugSp("Init done - Component initialized.", false, false);
                    String Keyvalue = "";
                    // Joins the returned pairs as "key=value" separated by " | ". For example, two
                    // entries a=1 and b=2 give "a=1 | b=2"; an empty map gives "".
                    foreach (string Key in Keys.Keys) {
                        if (Keyvalue != "") {
                            Keyvalue += " | ";
                        }
                        Keyvalue += Key + "=" + Keys[Key];
                    }
                    PrintMessageToDebugSp("complete response was: " + response, false, true);
                    PrintMessageToDebugSp("Key-Value-Pairs: " + Keyvalue, false, true);
                    _spOutConnectionState.SendValue(true);

                    UpdateSps();
                }
                else {
                    PrintMessageToDebugSp("Init failed: " + response, false, false);
                    _spOutConnectionState.SendValue(false);
                }
            }
            catch (Exception ex) {
                PrintMessageToDebugSp("Error initializing Daikin: " + ex.Message, false, false);
                SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", this.Name, (Environment.TickCount - startTick)));
        }

        /// <summary>
        /// Returns true when a value differs from the one last recorded under valueName and stores
        /// the new one. The first call for a name always returns true, so the first status
        /// publishes every field. Null compared with null returns false. For example, recording
        /// Mode 3 and then 3 again returns true and then false, and a later 4 returns true.
        /// </summary>
        public bool ValueChanged(String valueName, Object value) {
            bool result = true;
            if (LastValues.ContainsKey(valueName)) {
                if (LastValues[valueName] == null && value != null) {
                    result = true;
                    LastValues[valueName] = value;
                }
                else if (LastValues[valueName] != null && value == null) {
                    result = true;
                    LastValues[valueName] = value;
                }
                else if (LastValues[valueName] == null && value == null) {
                    result = false;
                }
                else if (LastValues[valueName].Equals(value)) {
                    result = false;
                }
                else {
                    LastValues[valueName] = value;
                }
            }
            else {
                LastValues.Add(valueName, value);
            }
            return result;
        }

        /// <summary>
        /// Status events without a ControlInfo are ignored. Otherwise the reported object replaces
        /// the cache, so settings written since the last status are overwritten by what the unit
        /// reports.
        /// </summary>
        private void _daikin_OnStatus(DaikinStatusEventArgs Args) {
            if (Args.controlInfo != null) {
                _currentControlInfo = Args.controlInfo;
                String Keyvalue = "";
                foreach (string Key in Args.values.Keys) {
                    if (Keyvalue != "") {
                        Keyvalue += " | ";
                    }
                    Keyvalue += Key + "=" + Args.values[Key];
                }
                PrintMessageToDebugSp("complete response was: " + Args.response, false, true);
                PrintMessageToDebugSp("Key-Value-Pairs: " + Keyvalue, false, true);

                UpdateSps();
            }
        }

        

        /// <summary>
        /// Publishes the cached ControlInfo, one field group at a time, and only where ValueChanged
        /// reports a difference. For each group it sends the value property and sets the shortcut
        /// booleans to match it.
        /// </summary>
        private void UpdateSps() {
            PrintMessageToDebugSp(string.Format("Status received: Power={0} / mode={1} / stemp={2} / shum={3} / frate={4} / fdir={5}",
                    _currentControlInfo.Power,
                    _currentControlInfo.Mode,
                    _currentControlInfo.TargetTemperature,
                    _currentControlInfo.TargetHumidity,
                    _currentControlInfo.FanRate,
                    _currentControlInfo.FanDirection), false, true);


            // Only Power 0 or 1 is sent. Any other value is still recorded by ValueChanged, so it
            // is not compared again until it changes.
            if (ValueChanged("Power", _currentControlInfo.Power)) {
                if (_currentControlInfo.Power == 1) {
                    _spInOutPower.SendValue(true);
                }
                else if (_currentControlInfo.Power == 0) {
                    _spInOutPower.SendValue(false);
                }
            }

            if (ValueChanged("TargetTemperature", _currentControlInfo.TargetTemperature)) {
                _spInOutTargetTemperature.SendValue(_currentControlInfo.TargetTemperature);
            }

            if (ValueChanged("TargetHumidity", _currentControlInfo.TargetHumidity)) {
                _spInOutTargetHumidity.SendValue(_currentControlInfo.TargetHumidity);
            }

            // Mode 5 has no shortcut, so it is sent as Mode 5 with every shortcut false.
            if (ValueChanged("Mode", _currentControlInfo.Mode)) {
                _spInOutMode.SendValue(_currentControlInfo.Mode);
                _spInOutModeAuto0.SendValue(_currentControlInfo.Mode == 0);
                _spInOutModeAuto1.SendValue(_currentControlInfo.Mode == 1);
                _spInOutModeAuto7.SendValue(_currentControlInfo.Mode == 7);
                _spInOutModeDehum.SendValue(_currentControlInfo.Mode == 2);
                _spInOutModeCold.SendValue(_currentControlInfo.Mode == 3);
                _spInOutModeHot.SendValue(_currentControlInfo.Mode == 4);                
                _spInOutModeFan.SendValue(_currentControlInfo.Mode == 6);
            }

            // Reverses the mapping in SPHandler_SettingChanged: "A" sends 1, "B" sends 2, and
            // digits are parsed. int.TryParse writes 0 on failure, so a rate of "X" sends 0 with
            // every shortcut false.
            if (ValueChanged("FanRate", _currentControlInfo.FanRate)) {
                int value = -1;
                if (_currentControlInfo.FanRate == "A") {
                    value = 1;
                }
                else if (_currentControlInfo.FanRate == "B") {
                    value = 2;
                }
                else {
                    int.TryParse(_currentControlInfo.FanRate, out value);
                }
                _spInOutFanRate.SendValue(value);
                _spInOutFanRateAuto.SendValue(_currentControlInfo.FanRate == "A");
                _spInOutFanRateSilence.SendValue(_currentControlInfo.FanRate == "B");
                _spInOutFanRate3.SendValue(_currentControlInfo.FanRate == "3");
                _spInOutFanRate4.SendValue(_currentControlInfo.FanRate == "4");
                _spInOutFanRate5.SendValue(_currentControlInfo.FanRate == "5");
                _spInOutFanRate6.SendValue(_currentControlInfo.FanRate == "6");
                _spInOutFanRate7.SendValue(_currentControlInfo.FanRate == "7");
            }

            // Sends the raw direction and sets exactly one of the four shortcuts true when the
            // value is 0 to 3; any other value leaves all four false.
            if (ValueChanged("FanDirection", _currentControlInfo.FanDirection)) {
                _spInOutFanDirection.SendValue(_currentControlInfo.FanDirection);
                _spInOutFanDirectionStopped.SendValue(_currentControlInfo.FanDirection == 0);
                _spInOutFanDirectionVertical.SendValue(_currentControlInfo.FanDirection == 1);
                _spInOutFanDirectionHorizontal.SendValue(_currentControlInfo.FanDirection == 2);
                _spInOutFanDirectionBoth.SendValue(_currentControlInfo.FanDirection == 3);
            }
        }

        /// <summary>
        /// Messages the wrapper marks as non-verbose are also written to the trace error log.
        /// Verbose ones reach Debug only while Verbose is true.
        /// </summary>
        private void _daikin_OnDebug(DaikinDebugEventArgs Args) {
            PrintMessageToDebugSp(Args.info, !Args.Verbose, Args.Verbose);
        }

        /// <summary>
        /// Forwards connection changes reported by the wrapper directly to ConnectionState,
        /// separate from the value that InitDaikin sends.
        /// </summary>
        private void _daikin_OnConnection(DaikinConnectionEventArgs Args) {
            _spOutConnectionState.SendValue(Args.Connected);
        }

        public override bool ShowInDataPointListWindow() {
            return false;
        }

        /// <summary>
        /// Messages with verboseOnly set are dropped entirely while Verbose is false, including
        /// from the trace log. The rest go to Debug if it exists, and to the trace error log when
        /// traceLog is set.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly) {
            if (verboseOnly && !this.Verbose) return;
            var text = message;
            if (_spOutDebug != null) _spOutDebug.SendValue(text);
            if (traceLog) SimpleTrace.Error("Daikin: " + message);
        }

        #region Volatile Data

        private void RuntimeValuesStore() {

        }

        private void RuntimeValuesLoad() {

        }

        #endregion Volatile Data

        #region FillChannelMap
        private void FillChannelMap() {
        }

        #endregion FillChannelMap
    }
}
