/*
 * Runs a lighting curve that changes colour temperature and brightness over a cycle and publishes
 * the result, split across a lower and a higher channel, as shared-property outputs. InitHCL
 * starts a System.Timers.Timer that fires every UpdateIntervall seconds and calls UpdateLighting.
 * UpdateLighting takes the cycle position either from a tick count (FreePeriod mode) or from the
 * local clock (Local24h mode), evaluates CalcColorTemp and CalcBrightness, and passes the result
 * to CalcAndUpdateDimValues. That method can regulate brightness against measured light, splits it
 * between the two channels with CalculateDimValues, converts each channel to a logarithmic level
 * and sends only the channels whose integer value changed. Input handlers change run state, manual
 * values, presence and timing, and many of them recompute at once through UpdateLighting; CleanUp
 * stops the timer and is started on a background task by TurnOff, SimulationOff, Dispose and a
 * driver-off input.
 */
namespace Sydefen.ComponentProvider.Components.HCL
{
    #region using

    using System;
    using System.Linq;
    using System.Text;
    using System.Timers;
    using Sydefen.Definitions;
    using Sydefen.Definitions.DataPoint;
    using System.Threading.Tasks;
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Utils.Conversion;

    #endregion using

    /// <summary>
    /// The class keeps two kinds of settings: stored settings read and written by key through
    /// GetValue and SetValue, and runtime copies such as _Type, _Endless, _KonstantLichtRegelung
    /// and _UsePresence. The calculations use the runtime copies, which are loaded from the stored
    /// settings at startup and can then be changed by shared-property input without touching the
    /// stored values.
    /// </summary>
    public class HCLComponent : SydefenComponent
    {
        /// <summary>
        /// InitHCL recreates this timer through StartUpdateTimer, and StopUpdateTimer sets it back
        /// to null. The Elapsed handler stops it before each update and starts it again afterwards,
        /// so the next tick is only scheduled once the current update has finished.
        /// </summary>
        private System.Timers.Timer _UpdateTimer;
        /// <summary>
        /// Runtime curve shape used by CalcColorTemp and CalcBrightness. It is loaded from the Type
        /// setting at startup and changed by the SpType input; TriggerVerlauf changes only the
        /// stored setting.
        /// </summary>
        private Definitions.HCL.Types _Type;

        /// <summary>
        /// Holds STOP, RUN or PAUSE. UpdateLighting evaluates the curve only in RUN without manual
        /// mode; in PAUSE it either sends zero output or sends nothing, depending on PauseMode.
        /// </summary>
        private RunState runState;
        /// <summary>
        /// Number of timer ticks since the current FreePeriod cycle began. The position in seconds
        /// is _CycleCount × UpdateIntervall, so 4 ticks at a 30 s interval put the cycle at 120 s.
        /// Stop, Reset, InitHCL and the end of each period set it back to 0.
        /// </summary>
        private uint _CycleCount;
        /// <summary>
        /// CleanUp sets this before it stops the timer, and InitHCL clears it. The Elapsed handler
        /// checks it after its update, so a tick that was already running does not restart the
        /// timer after a stop.
        /// </summary>
        private bool _StopRequested;
        /// <summary>
        /// Cycle length in minutes; UpdateLighting multiplies it by 60. Every handler that changes
        /// it, and InitHCL, keeps _ActiveTime no larger than this value.
        /// </summary>
        private int _Period;
        /// <summary>
        /// Minutes of the cycle during which the curve advances. Past this point the output stays
        /// at the curve's end value until the period is over.
        /// </summary>
        private int _ActiveTime;

        /// <summary>
        /// Free-text diagnostics that PrintMessageToDebugSp writes to.
        /// </summary>
        private SharedProperty _spOutDebug;
        /// <summary>
        /// Receives true or false when the cycle position moves into or out of the active time, and
        /// null when that is unknown or the run has ended; it is only sent when the value changes.
        /// </summary>
        private SharedProperty _spOutWithinActiveRange;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spInOutEndless;
        private SharedProperty _spInOutKonstantLichtRegelung;
        private SharedProperty _spInOutType;
        private SharedProperty _spInMeassuredLight;
        private SharedProperty _spInReset;
        private SharedProperty _spInStart;
        private SharedProperty _spInStop;
        private SharedProperty _spInPause;
        private SharedProperty _spInHandwert;
        private SharedProperty _spOutColorTemp;
        private SharedProperty _spOutBrightness;
        private SharedProperty _spOutBrightness255;
        private SharedProperty _spOutBrightnessCompensated;
        private SharedProperty _spOutBrightnessCalculated;
        private SharedProperty _spOutBrightnessRegulated;
        private SharedProperty _spOutDimmLowerDaliLog;
        private SharedProperty _spOutDimmHigherDaliLog;
        private SharedProperty _spOutDimmLowerLinear;
        private SharedProperty _spOutDimmHigherLinear;
        private SharedProperty _spOutDimmLowerDaliLog255;
        private SharedProperty _spOutDimmHigherDaliLog255;
        private SharedProperty _spOutDimmLowerLinear255;
        private SharedProperty _spOutDimmHigherLinear255;
        /// <summary>
        /// The state handlers send 0 for stop, 1 for run and 2 for pause.
        /// </summary>
        private SharedProperty _spOutCurrentState;
        private SharedProperty _spInOutActiveTime;
        private SharedProperty _spInOutPeriod;
        /// <summary>
        /// Position in seconds within the cycle. It is sent on every UpdateLighting call that
        /// computes, and SPHandler_Position accepts it back as input.
        /// </summary>
        private SharedProperty _spInOutCurrentPosition;
        private SharedProperty _spInPresence;
        private SharedProperty _spInOutUsePresence;
        private SharedProperty _spInExternalConstantLightRegulatorTargetValue;
        private SharedProperty _spInOutHandwertBrightness;
        private SharedProperty _spInOutHandwertBrightness255;
        private SharedProperty _spInOutHandwertColorTemp;
        private SharedProperty _spInOutLuxCorrection;
        private SharedProperty _spInOutStartTime24Mode;
        private SharedProperty _spInOutEndTime24Mode;

        /// <summary>
        /// While true, the curve is not evaluated and the manual colour temperature and brightness
        /// are sent instead. SpHandwert sets it, and so does any numeric manual brightness or
        /// colour temperature input.
        /// </summary>
        private bool _HandwertActive;
        /// <summary>
        /// Runtime copy of UsePresence. InitHCL loads it from the stored setting and SpUsePresence
        /// changes it; when it is false, presence input is only logged.
        /// </summary>
        private bool _UsePresence;
        /// <summary>
        /// Null means no valid presence value is known, either because none has arrived yet or
        /// because the last input was not boolean. In that case presence never switches the output
        /// off.
        /// </summary>
        private Nullable<bool> _Presence;
        /// <summary>
        /// Latch for constant light regulation. Once the compensated brightness has dropped to
        /// HysteresisLowerThreshold or below, new compensated values are held back until brightness
        /// reaches HysteresisUpperThreshold again.
        /// </summary>
        private bool WasBelow;
        /// <summary>
        /// Lower edge of the hysteresis band, in percent of compensated brightness.
        /// </summary>
        private float HysteresisLowerThreshold;

        #region Static_Properties

        /// <summary>
        /// Each accessor reads or writes the stored setting under the key registered in
        /// InitStaticProperties. The getter casts to the registered type, so the key string, the
        /// registered type and the cast must always be changed together.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }

        /// <summary>
        /// CalculateDimValues reads this every time it runs, so a change takes effect at the next
        /// calculation without a restart.
        /// </summary>
        public bool _Property_ExternalConstantLightRegulation
        {
            get { return (bool)GetValue("ExterneKonstantLichtRegelung"); }
            set
            {
                SetValue("ExterneKonstantLichtRegelung", value);
            }
        }

        /// <summary>
        /// Copied into _KonstantLichtRegelung in SendValuesAfterAllComponentsAreTurnedOn; the
        /// regulation reads the copy, not this setting.
        /// </summary>
        public bool _Property_KonstantLichtRegelung
        {
            get { return (bool)GetValue("KonstantLichtRegelung"); }
            set
            {
                SetValue("KonstantLichtRegelung", value);
            }
        }

        /// <summary>
        /// InitHCL reads this to decide whether the component starts in RUN or in STOP.
        /// </summary>
        public bool _Property_Autostart
        {
            get { return (bool)GetValue("AutoStart"); }
            set
            {
                SetValue("AutoStart", value);
            }
        }
        
        /// <summary>
        /// Multiplied with Lumenpacket to turn a brightness percentage into the light level that is
        /// expected and compared with the measured light.
        /// </summary>
        public double _Property_LuxCorrection
        {
            get { return (double)GetValue("LuxCorrection"); }
            set
            {
                SetValue("LuxCorrection", value);
            }
        }

        /// <summary>
        /// Light level at 100 % brightness. With 500, a brightness of 40 % is expected to give 200
        /// before lux correction.
        /// </summary>
        public double _Property_Lumenpacket
        {
            get { return (double)GetValue("Lumenpacket"); }
            set
            {
                SetValue("Lumenpacket", value);
            }
        }

        /// <summary>
        /// Upper bound of the colour temperature curve. It is also the colour at which
        /// CalculateDimValues puts all brightness on the higher channel.
        /// </summary>
        public int _Property_MaxFTemp
        {
            get { return (int)GetValue("MaxFTemp"); }
            set
            {
                SetValue("MaxFTemp", value);
            }
        }

        /// <summary>
        /// Brightness percent at the peak of the curve.
        /// </summary>
        public int _Property_MaxHWert
        {
            get { return (int)GetValue("MaxHWert"); }
            set
            {
                SetValue("MaxHWert", value);
            }
        }

        /// <summary>
        /// Lower bound of the colour temperature curve. It is also the colour at which
        /// CalculateDimValues puts all brightness on the lower channel.
        /// </summary>
        public int _Property_MinFTemp
        {
            get { return (int)GetValue("MinFTemp"); }
            set
            {
                SetValue("MinFTemp", value);
            }
        }

        /// <summary>
        /// Brightness percent at the start and end of the curve.
        /// </summary>
        public int _Property_MinHWert
        {
            get { return (int)GetValue("MinHWert"); }
            set
            {
                SetValue("MinHWert", value);
            }
        }

        /// <summary>
        /// Stored manual colour temperature. SendValuesAfterAllComponentsAreTurnedOn copies it into
        /// _HandwertColorTemp, which the manual mode then uses.
        /// </summary>
        public int _Property_HandwertColorTemp
        {
            get { return (int)GetValue("HandwertColorTemp"); }
            set
            {
                SetValue("HandwertColorTemp", value);
            }
        }

        public int _Property_HandwertBrightness
        {
            get { return (int)GetValue("HandwertBrightness"); }
            set
            {
                SetValue("HandwertBrightness", value);
            }
        }

        /// <summary>
        /// Compensated brightness, in percent, that must be reached before the hysteresis latch is
        /// released.
        /// </summary>
        public int _Property_HysteresisUpperThreshold
        {
            get { return (int)GetValue("HysteresisUpperThreshold"); }
            set
            {
                SetValue("HysteresisUpperThreshold", value);
            }
        }

        /// <summary>
        /// The stored key is spelled UpdateIntervall. The value is the number of seconds between
        /// timer ticks, and also the number of seconds that one _CycleCount step stands for.
        /// </summary>
        public int _Property_UpdateInterval
        {
            get { return (int)GetValue("UpdateIntervall"); }
            set
            {
                SetValue("UpdateIntervall", value);
            }
        }

        public Definitions.HCL.Types _Property_Type
        {
            get { return (Definitions.HCL.Types)GetValue("Type"); }
            set
            {
                SetValue("Type", value);
            }
        }

        /// <summary>
        /// UpdateLighting tests only for PauseMode.OffSwitching. With that mode, pause and manual
        /// mode send zero output; with any other value they send nothing and the last outputs stay
        /// in place.
        /// </summary>
        public Definitions.HCL.PauseMode _Property_PauseMode
        {
            get { return (Definitions.HCL.PauseMode)GetValue("PauseMode"); }
            set
            {
                SetValue("PauseMode", value);
            }
        }

        /// <summary>
        /// Only InitHCL copies this into _UsePresence; the SpUsePresence input changes the runtime
        /// copy and leaves this setting as it is.
        /// </summary>
        public bool _Property_UsePresence
        {
            get { return (bool)GetValue("UsePresence"); }
            set
            {
                SetValue("UsePresence", value);
            }
        }

        /// <summary>
        /// Holds the mode, the endless flag, the FreePeriod active time and period, and the
        /// Local24h start and end times. The time handlers write straight into the object this
        /// getter returns.
        /// </summary>
        public Definitions.HCL.ModeConfig _Property_ModeConfig
        {
            get { return (Definitions.HCL.ModeConfig)GetValue("ModeConfig"); }
            set
            {
                SetValue("ModeConfig", value);
            }
        }

        #endregion Static_Properties

        /// <summary>
        /// Registers every stored setting with its default (for example a 3000–6500 K colour range,
        /// 40–100 % brightness and a 30 s interval), then every shared property. Inputs are bound
        /// to a handler together with the value types they accept; outputs are registered with
        /// their own type only and are written through SendValue.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Changing a key here breaks the matching accessor above, because that accessor looks
            // the setting up by the same string.
            AddProperty("DriverOnOff", typeof(bool), 0, false);
            AddProperty("AutoStart", typeof(bool), 0, false);
            AddProperty("KonstantLichtRegelung", typeof(bool), 0, true);
            AddProperty("ExterneKonstantLichtRegelung", typeof(bool), 0, false);
            AddProperty("LuxCorrection", typeof(double), 0, 1.0);
            AddProperty("Lumenpacket", typeof(double), 0, 1.0);
            AddProperty("MaxFTemp", typeof(int), 0, 6500);
            AddProperty("MaxHWert", typeof(int), 0, 100);
            AddProperty("MinFTemp", typeof(int), 0, 3000);
            AddProperty("MinHWert", typeof(int), 0, 40);
            AddProperty("HandwertColorTemp", typeof(int), 0, 4000);
            AddProperty("HandwertBrightness", typeof(int), 0, 100);
            AddProperty("HysteresisUpperThreshold", typeof(int), 0, 5);
            AddProperty("UpdateIntervall", typeof(int), 0, 30);
            AddProperty("Type", typeof(Sydefen.Definitions.HCL.Types), 0, Definitions.HCL.Types.Diurnal);
            AddProperty("PauseMode", typeof(Sydefen.Definitions.HCL.PauseMode), 0, Definitions.HCL.PauseMode.Last);
            AddProperty("UsePresence", typeof(bool), 0, false);
            AddProperty("ModeConfig", typeof(Sydefen.Definitions.HCL.ModeConfig), 0, new Definitions.HCL.ModeConfig());

            // Its handler starts InitHCL or CleanUp when the value changes.
            _spInOutDriverOnOff = base.SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
               SPHandler_DriverOnOff, null, true, false);

            // Written by PrintMessageToDebugSp.
            _spOutDebug = base.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _spInOutEndless = base.SharedProperties.AddSharedProperty(GetID, "SpEndless", typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue),
                new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_Endless, null,
                readable: true, writeable: false);
            _spInOutKonstantLichtRegelung = base.SharedProperties.AddSharedProperty(GetID, "SpKonstantLichtRegelung", typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue),
                new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_KonstantLichtRegelung, null,
                readable: true, writeable: false);
            // Accepts plain numbers or 4-octet float data points. The value is only stored here
            // and is used by the next CalcAndUpdateDimValues call.
            _spInMeassuredLight = base.SharedProperties.AddSharedProperty(GetID, "SpMeassuredLight", null,
                new Type[] { typeof(double), typeof(Sydefen.Definitions.DataPoint.DataPoint4OctetFloatValue) }, SPHandler_MeassuredBrightness, null,
                readable: true, writeable: false);
            _spInOutType = base.SharedProperties.AddSharedProperty(GetID, "SpType", typeof(DataPoint8BitUnsignedValue),
                new Type[] { typeof(byte), typeof(Sydefen.Definitions.DataPoint.DataPoint8BitUnsignedValue) }, SPHandler_Type, null,
                readable: true, writeable: false);         
            // The Start, Stop, Pause and Reset inputs act only on a true value, and only while the
            // driver is on.
            _spInStart = base.SharedProperties.AddSharedProperty(GetID, "SpStart", new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) },
                SPHandler_Start, null, readable: true, writeable: false);
            _spInStop = base.SharedProperties.AddSharedProperty(GetID, "SpStop", new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) },
                SPHandler_Stop, null, readable: true, writeable: false);
            _spInPause = base.SharedProperties.AddSharedProperty(GetID, "SpPause", new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) },
                SPHandler_Pause, null, readable: true, writeable: false);
            _spInReset = base.SharedProperties.AddSharedProperty(GetID, "SpReset", new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) },
                SPHandler_Reset, null, readable: true, writeable: false);
            _spInHandwert = base.SharedProperties.AddSharedProperty(GetID, "SpHandwert", typeof(bool),
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_Handwert, null, readable: true, writeable: false);
            _spOutColorTemp = base.SharedProperties.AddSharedProperty(GetID, "SpColorTemperature", typeof(float), null, true);
            _spOutBrightness = base.SharedProperties.AddSharedProperty(GetID, "SpBrightness", typeof(float), null, true);
            _spOutBrightness255 = base.SharedProperties.AddSharedProperty(GetID, "SpBrightness255", typeof(byte), null, true);
            _spOutBrightnessCompensated = base.SharedProperties.AddSharedProperty(GetID, "SpBrightnessCompensated", typeof(float), null, true);
            _spOutBrightnessCalculated = base.SharedProperties.AddSharedProperty(GetID, "SpBrightnessCalculated", typeof(float), null, true);
            _spOutBrightnessRegulated = base.SharedProperties.AddSharedProperty(GetID, "SpBrightnessRegulated", typeof(float), null, true);
            _spOutDimmLowerDaliLog = base.SharedProperties.AddSharedProperty(GetID, "SpDimmValueLowerDaliLog", typeof(Sydefen.Definitions.DataPoint.DataPoint8BitUnsignedValue), null, true);
            _spOutDimmHigherDaliLog = base.SharedProperties.AddSharedProperty(GetID, "SpDimmValueHigherDaliLog", typeof(Sydefen.Definitions.DataPoint.DataPoint8BitUnsignedValue), null, true);
            _spOutDimmLowerLinear = base.SharedProperties.AddSharedProperty(GetID, "SpDimmValueLowerLinear", typeof(Sydefen.Definitions.DataPoint.DataPoint8BitUnsignedValue), null, true);
            _spOutDimmHigherLinear = base.SharedProperties.AddSharedProperty(GetID, "SpDimmValueHigherLinear", typeof(Sydefen.Definitions.DataPoint.DataPoint8BitUnsignedValue), null, true);
            _spOutDimmLowerDaliLog255 = base.SharedProperties.AddSharedProperty(GetID, "SpDimmValueLowerDaliLog255", typeof(Sydefen.Definitions.DataPoint.DataPoint8BitUnsignedValue), null, true);
            _spOutDimmHigherDaliLog255 = base.SharedProperties.AddSharedProperty(GetID, "SpDimmValueHigherDaliLog255", typeof(Sydefen.Definitions.DataPoint.DataPoint8BitUnsignedValue), null, true);
            _spOutDimmLowerLinear255 = base.SharedProperties.AddSharedProperty(GetID, "SpDimmValueLowerLinear255", typeof(Sydefen.Definitions.DataPoint.DataPoint8BitUnsignedValue), null, true);
            _spOutDimmHigherLinear255 = base.SharedProperties.AddSharedProperty(GetID, "SpDimmValueHigherLinear255", typeof(Sydefen.Definitions.DataPoint.DataPoint8BitUnsignedValue), null, true);
            // Carries the run state as 0, 1 or 2.
            _spOutCurrentState = base.SharedProperties.AddSharedProperty(GetID, "SpCurrentState", typeof(byte), null, true);
            _spOutWithinActiveRange = base.SharedProperties.AddSharedProperty(GetID, "SpIsInActiveRange", typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue), null, true);
            _spInOutActiveTime = base.SharedProperties.AddSharedProperty(GetID, "SpCurrentActiveTime", typeof(Sydefen.Definitions.DataPoint.DataPoint2OctetUnsignedValue),
                new Type[] { typeof(ushort), typeof(Sydefen.Definitions.DataPoint.DataPoint2OctetUnsignedValue) }, SPHandler_ActiveTime, null, readable: true, writeable: false);
            _spInOutPeriod = base.SharedProperties.AddSharedProperty(GetID, "SpCurrentPeriod", typeof(Sydefen.Definitions.DataPoint.DataPoint2OctetUnsignedValue),
                new Type[] { typeof(ushort), typeof(Sydefen.Definitions.DataPoint.DataPoint2OctetUnsignedValue) }, SPHandler_Period, null, readable: true, writeable: false);
            // Position input and output in seconds.
            _spInOutCurrentPosition = base.SharedProperties.AddSharedProperty(GetID, "SpCurrentPosition", typeof(Sydefen.Definitions.DataPoint.DataPoint2OctetUnsignedValue),
                new Type[] { typeof(uint), typeof(Sydefen.Definitions.DataPoint.DataPoint4OctetUnsignedValue) }, SPHandler_Position, null, readable: true, writeable: false);
            _spInPresence = base.SharedProperties.AddSharedProperty(GetID, "SpPresence", new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) },
                SPHandler_Presence, null, readable: true, writeable: false);
            // Accepts only byte values; the value scales both linear channels when external
            // regulation is on.
            _spInExternalConstantLightRegulatorTargetValue = base.SharedProperties.AddSharedProperty(GetID, "ExternalConstantLightRegulatorTargetValue", new Type[] { typeof(byte) },
                SPHandler_ExternalConstantLightRegulatorTargetValue, null, readable: true, writeable: false);
            _spInOutUsePresence = base.SharedProperties.AddSharedProperty(GetID, "SpUsePresence", typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue),
                new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_UsePresence, null, readable: true, writeable: false);

            // Both manual brightness inputs share one handler. The handler tells them apart by the
            // property name "HandwertBrightness255" and rescales that one from 0–255 to percent.
            _spInOutHandwertBrightness = base.SharedProperties.AddSharedProperty(GetID, "SpHandwertBrightness", typeof(byte), new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                SPHandler_HandwertBrightness, null, true, false);
            _spInOutHandwertBrightness255 = base.SharedProperties.AddSharedProperty(GetID, "HandwertBrightness255", typeof(byte), new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue) },
                SPHandler_HandwertBrightness, null, true, false);
            _spInOutHandwertColorTemp = base.SharedProperties.AddSharedProperty(GetID, "SpHandwertColorTemp", typeof(ushort), new Type[] { typeof(ushort), typeof(DataPoint2OctetUnsignedValue) },
                SPHandler_HandwertColorTemp, null, true, false);
            _spInOutLuxCorrection = base.SharedProperties.AddSharedProperty(GetID, "SpLuxCorrection", typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue), new Type[] { typeof(float), typeof(Sydefen.Definitions.DataPoint.DataPoint4OctetFloatValue) },
                SPHandler_LuxCorrection, null, true, false);

            // Start and end of the Local24h window. Their handlers accept a TimeSpan or any value
            // that Convert.ToDateTime can read.
            _spInOutStartTime24Mode = base.SharedProperties.AddSharedProperty(GetID, "Mode24hStartTime", typeof(DateTime), new Type[] { typeof(DateTime) },
                SPHandler_StartTime24hMode, null, readable: true, writeable: false);
            _spInOutEndTime24Mode = base.SharedProperties.AddSharedProperty(GetID, "Mode24hEndTime", typeof(DateTime), new Type[] { typeof(DateTime) },
                SPHandler_EndTime24hMode, null, readable: true, writeable: false);
        }

        /// <summary>
        /// Copies stored settings into the runtime fields, starts InitHCL on a background task if
        /// the driver is on, and then publishes the starting value of every in/out property so that
        /// connected components see the current configuration.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // The runtime copies are taken from the stored settings here. Later input on
            // SpEndless, SpKonstantLichtRegelung and SpType changes only these copies.
            _Endless = _Property_ModeConfig.EndlessLoop;
            _KonstantLichtRegelung = _Property_KonstantLichtRegelung;
            _Type = _Property_Type;

            // InitHCL runs on a background task, so this method carries on without waiting for the
            // timer to be set up.
            if (_DriverActivated)
                Task.Factory.StartNew(() => InitHCL());

            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));

            _spInOutEndless.SendValue(new DataPointBooleanValue(_Endless));
            _spInOutKonstantLichtRegelung.SendValue(new DataPointBooleanValue(_KonstantLichtRegelung));
            _spInOutType.SendValue(new DataPoint8BitUnsignedValue((byte)_Type));
            // Clearing the last active-range value and sending null means the next UpdateLighting
            // publishes true or false as soon as it has one, because UpdateLighting only sends on
            // a change.
            lastWithinActiveTime = null;
            _spOutWithinActiveRange.SendValue(null);
            _spOutCurrentState.SendValue((byte)(int)runState);
            _spInOutActiveTime.SendValue(new DataPoint2OctetUnsignedValue((ushort)_ActiveTime));
            _spInOutPeriod.SendValue(new DataPoint2OctetUnsignedValue((ushort)_Period));
            // Position in seconds, which is the tick count times the interval.
            _spInOutCurrentPosition.SendValue(new DataPoint4OctetUnsignedValue((uint)(_CycleCount * _Property_UpdateInterval)));
            _spInOutUsePresence.SendValue(new DataPointBooleanValue(_UsePresence));

            //Initialize HandWert
            _HandwertBrightness = _Property_HandwertBrightness;
            _HandwertColorTemp = _Property_HandwertColorTemp;
            // LuxCorrection is stored as a double, while the runtime factor is a float.
            _LuxCorrection = Convert.ToSingle(_Property_LuxCorrection);
            _spInOutHandwertBrightness.SendValue(_HandwertBrightness);
            // Converts percent to 0–255 with truncation: 100 % gives 255, and 40 % gives 102.
            _spInOutHandwertBrightness255.SendValue((byte)((_HandwertBrightness * 255f) / 100f));
            _spInOutHandwertColorTemp.SendValue(_HandwertColorTemp);
            _spInOutLuxCorrection.SendValue((float)_LuxCorrection);

            // Publishes the configured Local24h start and end so that the in/out properties show
            // the current window.
            _spInOutStartTime24Mode.SendValue(_Property_ModeConfig.Period24_StartTime);
            _spInOutEndTime24Mode.SendValue(_Property_ModeConfig.Period24_EndTime);
        }

        /// <summary>
        /// Copies a non-empty display name from the info object onto the matching shared property.
        /// An empty name, a null info object or an unknown property leaves everything as it is.
        /// </summary>
        public override void GetAdditionalInfo(string spName, Sydefen.Definitions.Info.SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            var sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null)
                if (!string.IsNullOrEmpty(spinf.DisplayName))
                    sp.DisplayName = spinf.DisplayName;
        }

        /// <summary>
        /// Keeps the name up to and including its last '#' and appends the localized text for
        /// resKey, so "Out#Old" becomes "Out#" followed by that text. If the name has no '#',
        /// LastIndexOf returns -1, Substring throws, and the catch returns the name unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string tmpStr;
            
            try
            {
                int pos = spName.LastIndexOf("#", StringComparison.Ordinal);
                tmpStr = spName.Substring(0, pos) + "#";
                tmpStr += Sydefen.Resources.PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                tmpStr = spName;
            }

            return tmpStr;
        }
        
        #region ISydefenComponent Members

        /// <summary>
        /// CleanUp is started on a background task, and the base call runs straight away without
        /// waiting for it.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => { CleanUp(); } );
            base.SimulationOff();
        }

        /// <summary>
        /// Sets _StopRequested before it stops the timer, so an Elapsed handler that is already
        /// running does not start the timer again. Exceptions are logged and not rethrown, and the
        /// time taken is traced in milliseconds.
        /// </summary>
        private void CleanUp()
        {          
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int tickStart = System.Environment.TickCount;

            try
            {
                _StopRequested = true;
                StopUpdateTimer();
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, System.Environment.TickCount - tickStart));
            PrintMessageToDebugSp("Clean up done.", false);
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }

        /// <summary>
        /// After loading, the runtime driver flag is reset from the stored DriverOnOff setting, so
        /// it starts from the configured value.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            _DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// As in SimulationOff, CleanUp is queued and the base Dispose does not wait for it.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }

        public override void TurnOn()
        {
            base.TurnOn();
            // TurnOn reads the stored DriverOnOff setting again, replacing any runtime change made
            // by SpDriverOnOff.
            _DriverActivated = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(() => { CleanUp(); });
            base.TurnOff();
        }

        /// <summary>
        /// The base class is asked first; only if it reports failure is the internal name matched
        /// against this component's settings, and an unknown name leaves success false. Each
        /// Trigger method converts and stores the value, and reports a failed conversion through
        /// errorMessage. Settings the calculations read directly, such as Lumenpacket, the min and
        /// max limits, PauseMode and the hysteresis threshold, apply at the next update. Settings
        /// that are copied into runtime fields wait for the next copy.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {           
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!success)
            {
                if (sInternalPropertyName == "DriverOnOff")
                    success = TriggerDriverOnOff(value, ref errorMessage);

                else if (sInternalPropertyName == "ModeConfig")
                    success = TriggerModeConfig(value, ref errorMessage);
                else if (sInternalPropertyName == "KonstantLichtRegelung")
                    success = TriggerKlr(value, ref errorMessage);
                else if (sInternalPropertyName == "ExterneKonstantLichtRegelung")
                    success = TriggereKlr(value, ref errorMessage);

                else if (sInternalPropertyName == "Lumenpacket")
                    success = TriggerLumenpacket(value, ref errorMessage);
                else if (sInternalPropertyName == "LuxCorrection")
                    success = TriggerLuxCorrection(value, ref errorMessage);
                else if (sInternalPropertyName == "MaxFTemp")
                    success = TriggerMaxFTemp(value, ref errorMessage);
                else if (sInternalPropertyName == "MaxHWert")
                    success = TriggerMaxHWert(value, ref errorMessage);
                else if (sInternalPropertyName == "HandwertColorTemp")
                    success = TriggerHandwertColorTemp(value, ref errorMessage);
                else if (sInternalPropertyName == "HandwertBrightness")
                    success = TriggerHandwertBrightness(value, ref errorMessage);
                else if (sInternalPropertyName == "MinFTemp")
                    success = TriggerMinFTemp(value, ref errorMessage);
                else if (sInternalPropertyName == "MinHWert")
                    success = TriggerMinHWert(value, ref errorMessage);
                else if (sInternalPropertyName == "UpdateIntervall")
                    success = TriggerUpdateInterval(value, ref errorMessage);
                else if (sInternalPropertyName == "Type")
                    success = TriggerVerlauf(value, ref errorMessage);
                else if (sInternalPropertyName == "PauseMode")
                    success = TriggerPauseMode(value, ref errorMessage);
                else if (sInternalPropertyName == "UsePresence")
                    success = TriggerUsePresence(value, ref errorMessage);

                else if (sInternalPropertyName == "HysteresisUpperThreshold")
                    success = TriggerHysteresis(value, ref errorMessage);
                else if (sInternalPropertyName == "AutoStart")
                    success = TriggerAutostart(value, ref errorMessage);
            }
            return success;
        }

        /// <summary>
        /// Convert.ToBoolean accepts bools, numbers (any non-zero value is true) and the strings
        /// "True" or "False". Any other value throws, and the method reports failure with the
        /// exception message.
        /// </summary>
        private bool TriggerAutostart(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_Autostart = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// A direct cast: only a ModeConfig instance gets through, and any other object type throws
        /// InvalidCastException and is reported as failure.
        /// </summary>
        private bool TriggerModeConfig(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_ModeConfig = (Definitions.HCL.ModeConfig)Value;
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        private bool TriggerUsePresence(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_UsePresence = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        private bool TriggereKlr(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_ExternalConstantLightRegulation = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        private bool TriggerKlr(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_KonstantLichtRegelung = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// The value is converted to float first and then widened to double when stored, so the
        /// stored value has only float precision.
        /// </summary>
        private bool TriggerLumenpacket(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_Lumenpacket = Convert.ToSingle(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Like Lumenpacket, this goes through float. The runtime _LuxCorrection is only refreshed
        /// from it in SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        private bool TriggerLuxCorrection(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_LuxCorrection = Convert.ToSingle(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Convert.ToUInt16 throws OverflowException for negative values or values above 65535,
        /// which this method reports as failure. Accepted values are stored widened to int.
        /// </summary>
        private bool TriggerMaxFTemp(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_MaxFTemp = Convert.ToUInt16(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Same 0–65535 limit. The manual mode uses _HandwertColorTemp, which is only copied from
        /// this setting at startup.
        /// </summary>
        private bool TriggerHandwertColorTemp(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_HandwertColorTemp = Convert.ToUInt16(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Accepts values up to 65535 even though brightness is in percent; capping to 100 happens
        /// only in the runtime handler.
        /// </summary>
        private bool TriggerHandwertBrightness(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_HandwertBrightness = Convert.ToUInt16(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        private bool TriggerMaxHWert(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_MaxHWert = Convert.ToUInt16(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        private bool TriggerMinFTemp(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_MinFTemp = Convert.ToUInt16(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        private bool TriggerMinHWert(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_MinHWert = Convert.ToUInt16(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Changes the seconds per tick used in position arithmetic at once. A running timer keeps
        /// its old interval until InitHCL calls StartUpdateTimer again.
        /// </summary>
        private bool TriggerUpdateInterval(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_UpdateInterval = Convert.ToUInt16(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Percent threshold that CalcAndUpdateDimValues reads on every call.
        /// </summary>
        private bool TriggerHysteresis(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_HysteresisUpperThreshold = Convert.ToUInt16(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// The byte is cast to the enum without a range check. A value that matches no member makes
        /// both curve calculations return 0, because their switch statements have no case for it.
        /// </summary>
        private bool TriggerVerlauf(object Value, ref string errorMessage)
        {
            bool success = false;

            try
            {
                _Property_Type = (Definitions.HCL.Types)Convert.ToByte(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Any value other than OffSwitching leaves the last outputs in place during pause or
        /// manual mode.
        /// </summary>
        private bool TriggerPauseMode(object Value, ref string errorMessage)
        {
            bool success = false;

            try
            {
                _Property_PauseMode = (Definitions.HCL.PauseMode)Convert.ToByte(Value);
                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Unlike SPHandler_DriverOnOff, this only updates the flag: it starts neither InitHCL nor
        /// CleanUp, so the timer stays in whatever state it is in.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string errorMessage)
        {
            bool success = false;

            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                _DriverActivated = _Property_DriverOnOff;
                success = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return success;
        }

        #region HandleCommunicationFrameworkValue

        #region SharedProperty-Handler

        /// <summary>
        /// When the value changes from off to on, InitHCL is started on a background task; when it
        /// changes from on to off, CleanUp is. Receiving the same value again only rewrites the
        /// flag.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!SydefenValueChecker.IsBoolean(value))
                return;

            bool onOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);

            if (onOff && !_DriverActivated)
            {
                Task.Factory.StartNew(() => InitHCL());
            }
            else if (!onOff && _DriverActivated)
            {
                Task.Factory.StartNew(() => { CleanUp(); });
            }

            _DriverActivated = onOff;
        }

        /// <summary>
        /// UpdateLighting, CalcAndUpdateDimValues, the run-state handlers and the position handler
        /// all return early while this is false.
        /// </summary>
        private bool _DriverActivated = true;

        /// <summary>
        /// When false, a FreePeriod cycle that reaches the end of its period switches to STOP; when
        /// true, the cycle starts again from 0.
        /// </summary>
        bool _Endless = false;
        private void SPHandler_Endless(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!SydefenValueChecker.IsBoolean(value))
                return;

            _Endless = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }

        /// <summary>
        /// Runtime switch that CalcAndUpdateDimValues reads to decide whether to regulate
        /// brightness against the measured light.
        /// </summary>
        bool _KonstantLichtRegelung = false;
        private void SPHandler_KonstantLichtRegelung(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!SydefenValueChecker.IsBoolean(value))
                return;

            _KonstantLichtRegelung = SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }

        /// <summary>
        /// Last measured light value. It starts at 0 and keeps its previous value when a
        /// non-numeric input arrives.
        /// </summary>
        float _MeassuredBrightness;
        private void SPHandler_MeassuredBrightness(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!SydefenValueChecker.IsNumeric(value))
                return;

            _MeassuredBrightness = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
        }

        DateTime DebugNow = DateTime.Now;
        float LastBrightnessRegulated = float.MinValue;

        /// <summary>
        /// A numeric input is narrowed to a byte and cast to the curve enum. A failed conversion is
        /// reported on the debug output and leaves _Type unchanged. There is no immediate
        /// recalculation; the new shape is used from the next update.
        /// </summary>
        private void SPHandler_Type(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!SydefenValueChecker.IsNumeric(value))
                return;

            try
            {
                byte typeValue = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                _Type = (Definitions.HCL.Types)typeValue;
            }
            catch
            {
                PrintMessageToDebugSp("Invalid type.", false);
            }
        }

        /// <summary>
        /// Entering RUN keeps _CycleCount, so starting again after a pause continues at the same
        /// position, while starting after Stop begins at 0 because Stop cleared the count. The
        /// immediate UpdateLighting(false) refreshes the outputs without moving the position.
        /// </summary>
        private void SPHandler_Start(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value))
            {
                if (runState != RunState.RUN)
                {
                    runState = RunState.RUN;
                    _spOutCurrentState.SendValue((byte)1);
                }
                UpdateLighting(false);
            }
        }

        /// <summary>
        /// Clears the position even when the component is already stopped, but reports the state
        /// change only once. No new dim values are sent, so the outputs keep their last values.
        /// </summary>
        private void SPHandler_Stop(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value))
            {
                _CycleCount = 0;
                if (runState == RunState.STOP)
                    return;

                runState = RunState.STOP;
                _spOutCurrentState.SendValue((byte)0);
            }
        }

        /// <summary>
        /// Only RUN can become PAUSE. In PAUSE, timer ticks move the count forward only when
        /// PauseMode is OffSwitching, because only then does UpdateLighting enter its body; the
        /// zero output then arrives with the next tick, since this handler does not recompute.
        /// </summary>
        private void SPHandler_Pause(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value))
            {
                if (runState != RunState.RUN)
                    return;

                runState = RunState.PAUSE;
                _spOutCurrentState.SendValue((byte)2);
            }
        }

        /// <summary>
        /// Jumps back to position 0 in any run state and refreshes the outputs; the run state
        /// itself does not change.
        /// </summary>
        private void SPHandler_Reset(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value))
            {
                _CycleCount = 0;
                UpdateLighting(false);
            }
        }

        /// <summary>
        /// True turns manual mode on and sends the current manual values directly. False returns to
        /// the curve through UpdateLighting, which sends nothing new while the component is
        /// stopped.
        /// </summary>
        private void SPHandler_Handwert(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (SydefenValueChecker.IsBoolean(value))
            {
                if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                {
                    _HandwertActive = true;
                    CalcAndUpdateDimValues(_HandwertColorTemp, _HandwertBrightness);

                    PrintMessageToDebugSp("Manual Setting triggered.", false);
                }
                else
                {
                    PrintMessageToDebugSp("Don't use Manual Setting anymore.", false);
                    _HandwertActive = false;
                    UpdateLighting(false);
                }
            }
        }

        /// <summary>
        /// Turning presence use on while absence is already known sends zero at once. The
        /// UpdateLighting that follows computes again, and in RUN with absence it also ends in
        /// zero. Turning presence use off lets that UpdateLighting bring the curve back.
        /// </summary>
        private void SPHandler_UsePresence(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                _UsePresence = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (_UsePresence)
                {
                    PrintMessageToDebugSp("Now using presence input.", false);
                    if (_Presence != null && !_Presence.Value)
                    {
                        PrintMessageToDebugSp("No presence was detected.", false);
                        CalcAndUpdateDimValues(0, 0);
                    }
                }
                else
                {
                    PrintMessageToDebugSp("Don't using presence input anymore.", false);
                }
                UpdateLighting(false);
            }
        }

        /// <summary>
        /// The 255 input is rescaled to percent with truncation, so 128 becomes 50, and results
        /// above 100 are capped at 100. Because the method has already returned for non-numeric
        /// input, the IsNumeric test always holds here, so every accepted value turns manual mode
        /// on and echoes SpHandwert when that state changes. UpdateLighting runs before the manual
        /// values are sent, so the manual values are the last ones written.
        /// </summary>
        private void SPHandler_HandwertBrightness(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!SydefenValueChecker.IsNumeric(value))
                return;

            int brightnessAsInt = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
            if (sharedProperty.Name == "HandwertBrightness255")
                brightnessAsInt = (int)((float)brightnessAsInt / 255f * 100f);

            _HandwertBrightness = brightnessAsInt < 100 ? brightnessAsInt : 100;

            bool hwOriginalValue = _HandwertActive;
            _HandwertActive = value != null && SydefenValueChecker.IsNumeric(value);
            if (hwOriginalValue != _HandwertActive)
                _spInHandwert.SendValue(_HandwertActive);

            UpdateLighting(false);
            if (_HandwertActive)
                CalcAndUpdateDimValues(_HandwertColorTemp, _HandwertBrightness);
        }

        /// <summary>
        /// Manual brightness in percent, at most 100 when set through the handler above.
        /// </summary>
        private int _HandwertBrightness;
        /// <summary>
        /// Same flow as the brightness handler: stores the Kelvin value without a cap, turns manual
        /// mode on, recomputes, then sends the manual pair.
        /// </summary>
        private void SPHandler_HandwertColorTemp(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!SydefenValueChecker.IsNumeric(value))
                return;

            _HandwertColorTemp = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));

            bool hwOriginalValue = _HandwertActive;
            _HandwertActive = value != null && SydefenValueChecker.IsNumeric(value);
            if (hwOriginalValue != _HandwertActive)
                _spInHandwert.SendValue(_HandwertActive);

            UpdateLighting(false);
            if (_HandwertActive)
                CalcAndUpdateDimValues(_HandwertColorTemp, _HandwertBrightness);
        }

        /// <summary>
        /// Manual colour temperature in Kelvin.
        /// </summary>
        private int _HandwertColorTemp;
        float _LuxCorrection = 1.0f;
        /// <summary>
        /// The new factor scales both the expected light and the regulation deviation.
        /// UpdateLighting is called so that it applies at once, but UpdateLighting only computes in
        /// RUN or in a switch-off case.
        /// </summary>
        private void SPHandler_LuxCorrection(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!SydefenValueChecker.IsNumeric(value))
                return;

            _LuxCorrection = Convert.ToSingle(value);
            UpdateLighting(false);
        }

        /// <summary>
        /// Only the time of day is kept: a DateTime on any date becomes its hours, minutes and
        /// seconds, so 06:30:15 becomes 6:30:15. Null is ignored and conversion failures are only
        /// traced. Nothing is recomputed here; the Local24h position uses the new start from the
        /// next timer tick.
        /// </summary>
        private void SPHandler_StartTime24hMode(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (value != null)
            {
                Type type = value.GetType();
                try
                {
                    if (type == typeof(TimeSpan))
                    {
                        _Property_ModeConfig.Period24_StartTime = (TimeSpan)value;
                    }
                    else
                    {
                        DateTime myDateTimeValue = Convert.ToDateTime(value);
                        _Property_ModeConfig.Period24_StartTime = new TimeSpan(myDateTimeValue.Hour, myDateTimeValue.Minute, myDateTimeValue.Second);
                    }
                }
                catch
                {
                    SimpleTrace.Error($"HCL SPHandler_StartTime24hMode() exception converting value. value type is {type}");
                }
            }
        }

        /// <summary>
        /// Same conversion as the start-time handler, applied to the end of the Local24h window.
        /// </summary>
        private void SPHandler_EndTime24hMode(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (value != null)
            {
                Type type = value.GetType();
                try
                {
                    if (type == typeof(TimeSpan))
                    {
                        _Property_ModeConfig.Period24_EndTime = (TimeSpan)value;
                    }
                    else
                    {
                        DateTime myDateTimeValue = Convert.ToDateTime(value);
                        _Property_ModeConfig.Period24_EndTime = new TimeSpan(myDateTimeValue.Hour, myDateTimeValue.Minute, myDateTimeValue.Second);
                    }
                }
                catch
                {
                    SimpleTrace.Error($"HCL SPHandler_EndTime24hMode() exception converting value. value type is {type}");
                }
            }
        }

        /// <summary>
        /// A boolean updates _Presence. With presence use on, presence recomputes the curve and
        /// absence sends zero at once; with it off, both are only logged. Any non-boolean value
        /// sets presence to unknown (null), which UpdateLighting does not treat as a reason to
        /// switch off.
        /// </summary>
        private void SPHandler_Presence(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                _Presence = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (_Presence.Value)
                {
                    if (_UsePresence)
                    {
                        PrintMessageToDebugSp("Presence detected.", false);
                        UpdateLighting(false);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Presence detected - but ignoring as presence usage is disabled.", false);
                    }
                }
                else
                {
                    if (_UsePresence)
                    {
                        PrintMessageToDebugSp("No presence detected.", false);
                        CalcAndUpdateDimValues(0, 0);
                    }
                    else
                    {
                        PrintMessageToDebugSp("No presence detected - but ignoring as presence usage is disabled.", false);
                    }
                }
            }
            else
            {
                PrintMessageToDebugSp("Presence unknown.", false);
                _Presence = null;
                UpdateLighting(false);
            }
        }

        /// <summary>
        /// Numerator of the external regulation factor: 255 means full output, and 128 gives 128 /
        /// 255 ≈ 0.502.
        /// </summary>
        private byte ExternalConstantLightRegulationTargetValue = 255;
        /// <summary>
        /// The value has to fit into a byte for Convert.ToByte. The new factor is applied through
        /// UpdateLighting.
        /// </summary>
        private void SPHandler_ExternalConstantLightRegulatorTargetValue(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                ExternalConstantLightRegulationTargetValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                UpdateLighting(false);
            }
        }

        /// <summary>
        /// Minutes. A value larger than the current period is cut down to the period, logged to the
        /// trace, and sent back so the sender sees the value actually in use.
        /// </summary>
        private void SPHandler_ActiveTime(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                _ActiveTime = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                if (_ActiveTime > _Period)
                {
                    PrintMessageToDebugSp("Active time is greater than current period. Limit activetime to the full period time.", true);
                    _ActiveTime = _Period;
                    _spInOutActiveTime.SendValue(new DataPoint2OctetUnsignedValue((ushort)_ActiveTime));
                }

                UpdateLighting(false);
            }
        }

        /// <summary>
        /// A shorter period can also shorten the active time: with an active time of 90 and a new
        /// period of 60, the active time becomes 60 and is echoed on SpCurrentActiveTime. The
        /// stored ModeConfig is not touched, so InitHCL restores the configured values.
        /// </summary>
        private void SPHandler_Period(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                _Period = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                if (_ActiveTime > _Period)
                {
                    PrintMessageToDebugSp("Period time is smaller than current active time. Limit activetime to the full period time.", true);
                    _ActiveTime = _Period;
                    _spInOutActiveTime.SendValue(new DataPoint2OctetUnsignedValue((ushort)_ActiveTime));
                }

                UpdateLighting(false);
            }
        }

        /// <summary>
        /// Input is in seconds. Integer division turns it into whole ticks, so 95 s at a 30 s
        /// interval gives 3 ticks, which is position 90 s. In STOP the value is refused and the
        /// current position is sent back. Only FreePeriod mode uses the tick count; Local24h takes
        /// its position from the clock.
        /// </summary>
        private void SPHandler_Position(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
                return;

            if (SydefenValueChecker.IsNumeric(value))
            {
                int newVal = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

                if (runState != RunState.STOP)
                {
                    _CycleCount = Convert.ToUInt32(Math.Floor((double)(newVal / _Property_UpdateInterval)));
                    UpdateLighting(false);
                }
                else
                {
                    PrintMessageToDebugSp("Position can only be set in RUN or PAUSE state.", true);
                    _spInOutCurrentPosition.SendValue(new DataPoint4OctetUnsignedValue((uint)(_CycleCount * _Property_UpdateInterval)));
                }
            }
        }

        #endregion SharedProperty-Handler

        #endregion HandleCommunicationFrameworkValue

        #endregion ISydefenComponent Members

        #region private functions

        /// <summary>
        /// Runs on a background task. It starts a fresh timer, restarts the cycle, picks RUN or
        /// STOP from AutoStart, and loads presence use, active time and period from the stored
        /// settings, cutting the active time down to the period if needed. An exception is reported
        /// on the debug output and trace and leaves the initialization only partly done.
        /// </summary>
        private void InitHCL()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int tickStart = System.Environment.TickCount;

            _StopRequested = false;

            try
            {
                StartUpdateTimer();
                _CycleCount = 0;

                if (_Property_Autostart)
                    runState = RunState.RUN;
                else
                    runState = RunState.STOP;

                _UsePresence = _Property_UsePresence;

                _ActiveTime = _Property_ModeConfig.FreePeriod_ActiveTime;
                _Period = _Property_ModeConfig.FreePeriod_Period;

                if (_ActiveTime > _Period)
                {
                    PrintMessageToDebugSp("Active time property is greater than period. Limit activetime to the full period time.", true);
                    _ActiveTime = _Period;
                }

                PrintMessageToDebugSp("Init Done.", false);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Exception initializing the device: " + ex.Message, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, System.Environment.TickCount - tickStart));
        }

        #region Timer Management

        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// Stops and replaces any existing timer so that a second one is not left running. The
        /// interval is UpdateIntervall converted to milliseconds, so 30 becomes 30000. Removing the
        /// handler before adding it keeps the subscription count at one.
        /// </summary>
        private void StartUpdateTimer()
        {
            if (_UpdateTimer != null)
                StopUpdateTimer();

            _UpdateTimer = new System.Timers.Timer();
            _UpdateTimer.Interval = (double)(_Property_UpdateInterval * 1000);
            _UpdateTimer.Elapsed -= _UpdateTimer_Elapsed;
            _UpdateTimer.Elapsed += _UpdateTimer_Elapsed;
            _UpdateTimer.Start();
        }

        /// <summary>
        /// Unsubscribes, stops and disposes the timer, then clears the field so that
        /// StartUpdateTimer and a repeated call here both see that no timer is running.
        /// </summary>
        private void StopUpdateTimer()
        {
            if (_UpdateTimer == null)
                return;

            _UpdateTimer.Elapsed -= _UpdateTimer_Elapsed;
            _UpdateTimer.Stop();
            _UpdateTimer.Dispose();
            _UpdateTimer = null;
        }

        /// <summary>
        /// Stops the timer for the duration of the update and starts it again afterwards, so the
        /// next tick comes one full interval after this update has finished. Errors are caught and
        /// reported so that a failing update does not end the cycle. This is the only caller that
        /// advances the position.
        /// </summary>
        private void _UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _UpdateTimer.Stop();
            try
            {
                UpdateLighting(true);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Update error: " + ex.Message, true);
            }

            if (!_StopRequested)
                _UpdateTimer.Start();
        }

        /// <summary>
        /// Last value sent on SpIsInActiveRange; null means nothing sent yet or unknown.
        /// </summary>
        private Nullable<bool> lastWithinActiveTime;
        /// <summary>
        /// Computes and publishes the curve for the current position. The timer passes true for
        /// incrementPosition; handlers pass false so that they recompute without moving the
        /// FreePeriod position. Nothing is sent unless the component is running (RUN without manual
        /// mode) or a switch-off case applies: pause or manual mode with PauseMode.OffSwitching, or
        /// presence in use, known and absent while in RUN.
        /// </summary>
        private void UpdateLighting(bool incrementPosition)
        {
            if (!_DriverActivated)
                return;

            Nullable<bool> withinActiveTime = null;

            // Example: PAUSE with OffSwitching gives running false and switchOff true, so zero is
            // sent. PAUSE with any other mode makes both false, so nothing is sent and the outputs
            // keep their last values.
            bool pauseSwitchesOff = _Property_PauseMode == Definitions.HCL.PauseMode.OffSwitching;
            bool running = runState == RunState.RUN && !_HandwertActive;
            bool switchOff = ((runState == RunState.PAUSE || _HandwertActive) && pauseSwitchesOff);

            // Presence can switch the output off only in RUN and only while it is known; an
            // unknown (null) presence never turns the light off.
            if (_UsePresence && _Presence != null)
                switchOff = switchOff || (runState == RunState.RUN && !_Presence.Value);

            if (running || switchOff)
            {
                // If the mode is neither FreePeriod nor Local24h, all four values stay 0.
                long cyclePos = 0;
                long position = 0;
                long activeTime = 0;
                long period = 0;

                if (_Property_ModeConfig.Mode == Definitions.HCL.Mode.FreePeriod)
                {
                    // Position in seconds comes from the tick count, and the active time and
                    // period are converted from minutes. The increment below happens after
                    // cyclePos is taken, so this call uses the count from before the increment.
                    cyclePos = _CycleCount * _Property_UpdateInterval;
                    activeTime = _ActiveTime * 60;
                    period = _Period * 60;
                }
                else if (_Property_ModeConfig.Mode == Definitions.HCL.Mode.Local24h)
                {
                    DateTime now = DateTime.Now;
                    period = 24 * 3600;

                    long mode24_StartSecond = (long)(_Property_ModeConfig.Period24_StartTime.TotalSeconds);
                    long mode24_EndSecond = (long)(_Property_ModeConfig.Period24_EndTime.TotalSeconds);
                    // Seconds since midnight on the local clock, for example 08:00:00 gives 28800.
                    long currentSecond = (((long)now.Hour) * 3600) + (((long)now.Minute) * 60) + ((long)now.Second);

                    // Seconds since the configured start, wrapping past midnight. With the start
                    // at 06:00 (21600), 08:00 gives 7200 and 05:00 gives 18000 + 86400 − 21600 =
                    // 82800. At exactly the start second the result is 86400, the full period.
                    if (currentSecond > mode24_StartSecond)
                        cyclePos = currentSecond - mode24_StartSecond;
                    else
                        cyclePos = (currentSecond + period) - mode24_StartSecond;

                    // The active length wraps the same way: 06:00 to 22:00 gives 57600 s, and
                    // 22:00 to 06:00 gives 21600 + 86400 − 79200 = 28800 s.
                    if (mode24_StartSecond < mode24_EndSecond)
                        activeTime = mode24_EndSecond - mode24_StartSecond;
                    else
                        activeTime = (mode24_EndSecond + period) - mode24_StartSecond;
                }

                if (incrementPosition)
                    _CycleCount++;

                // Past the active time the curve is held at its end value. For example, cyclePos
                // 700 with activeTime 600 is evaluated at 600 and reports withinActiveTime as
                // false.
                position = cyclePos;
                withinActiveTime = cyclePos <= activeTime;
                if (!(bool)withinActiveTime)
                    position = activeTime;

                // When switching off, zero output is sent, unless manual override is active and
                // supplies its own values.
                if (!switchOff)
                {
                    // The active time is passed as the curve length, so the whole shape is spread
                    // over the active part of the period.
                    float color = CalcColorTemp((uint)activeTime, (uint)position, _Property_MinFTemp,
                        _Property_MaxFTemp, _Type);
                    float brightness = CalcBrightness((uint)activeTime, (uint)position, _Property_MinHWert,
                        _Property_MaxHWert, _Type);

                    CalcAndUpdateDimValues(color, brightness);
                }
                else if (!_HandwertActive)
                {
                    CalcAndUpdateDimValues(0, 0);
                }

                // At the end of the period the tick count restarts in both modes. In FreePeriod
                // without endless the run stops and the active-range value is cleared, so null is
                // published. In Local24h the reset does not change the position, which comes from
                // the clock.
                if (cyclePos >= period)
                {
                    _CycleCount = 0;
                    if (_Property_ModeConfig.Mode == Definitions.HCL.Mode.FreePeriod && !_Endless)
                    {
                        runState = RunState.STOP;
                        _spOutCurrentState.SendValue((byte)0);
                        withinActiveTime = null;
                    }
                }

                // Reports the unclamped position, not the position used for evaluation.
                _spInOutCurrentPosition.SendValue(new DataPoint4OctetUnsignedValue((uint)cyclePos));
            }

            // Nullable Equals treats two nulls as equal, so the output is written only when the
            // value changes between true, false and null. A call that skips the computing block
            // above produces null.
            if (!lastWithinActiveTime.Equals(withinActiveTime))
            {
                if (withinActiveTime == null)
                    _spOutWithinActiveRange.SendValue(null);
                else
                    _spOutWithinActiveRange.SendValue(new DataPointBooleanValue((bool)withinActiveTime));
                lastWithinActiveTime = withinActiveTime;
            }
        }

        /// <summary>
        /// Publishes the colour temperature (rounded down) and the brightness, then works out the
        /// expected light, optionally regulates brightness against the measured light, splits
        /// brightness into the two channels and sends the channel values that changed. Callers pass
        /// Kelvin and percent; passing (0, 0) makes every channel value 0.
        /// </summary>
        private void CalcAndUpdateDimValues(float colorTemp, float brightness)
        {
            if (!_DriverActivated)
                return;

            _spOutColorTemp.SendValue(Math.Floor(colorTemp));
            _spOutBrightness.SendValue(brightness);
            // Percent to 0–255 with truncation: 40 % gives 102.
            _spOutBrightness255.SendValue((byte)((brightness * 255) / 100));

            // Expected light for this brightness: 40 % × Lumenpacket 500 × LuxCorrection 1.0 =
            // 200.
            float brightnessCalculated = brightness / 100f * (float)_Property_Lumenpacket * (float)_LuxCorrection;
            _spOutBrightnessCalculated.SendValue(brightnessCalculated);
          
            float brightnessRegulated = 0f;
            if (_KonstantLichtRegelung)
            {
                float logDeviation = 0;
                // Only surplus light lowers the brightness; a darker measurement leaves it
                // unchanged. Example: measured 260 against an expected 200 is a surplus of 60, and
                // 60 × 100 / 500 = 12 points, so 40 % becomes 28 %, never going below 0.
                float meassuredLightDeviation = _MeassuredBrightness - brightnessCalculated;
                if (meassuredLightDeviation > 0)
                {
                    logDeviation = (meassuredLightDeviation * 100) / ((float)_Property_Lumenpacket * (float)_LuxCorrection);
                }
                brightness = brightness - logDeviation;
                if (brightness < 0) brightness = 0;

                // While latched, values below the upper threshold are not published. The latch is
                // entered at or below the lower threshold and released once brightness rises above
                // the upper one. Example with an upper threshold of 5: latched at 3 % sends
                // nothing and stays latched; 6 % is sent and releases the latch.
                bool updateBrightness = (!WasBelow || brightness >= _Property_HysteresisUpperThreshold);
                if (WasBelow)
                    WasBelow = brightness <= _Property_HysteresisUpperThreshold;
                else
                    WasBelow = brightness <= HysteresisLowerThreshold;

                if (updateBrightness)
                {
                    _spOutBrightnessCompensated.SendValue(brightness);
                    brightnessRegulated = brightness / 100 * (float)_Property_Lumenpacket * (float)_LuxCorrection;
                    _spOutBrightnessRegulated.SendValue(brightnessRegulated);
                }
            }

            // The regulated brightness is used for the channel split even when the hysteresis held
            // back the compensated outputs.
            double dimValueLowerLinear;
            double dimValueHigherLinear;
            double dimValueLowerDaliLog;
            double dimValueHigherDaliLog;
            CalculateDimValues(colorTemp, brightness, out dimValueLowerLinear, out dimValueHigherLinear, out dimValueLowerDaliLog, out dimValueHigherDaliLog);

            // Each channel keeps its own record of the last value sent, so a channel that did not
            // change sends nothing.
            UpdateSp(ref _LastDimmLowerDaliLogValue, dimValueLowerDaliLog, _spOutDimmLowerDaliLog, _spOutDimmLowerDaliLog255);
            UpdateSp(ref _LastDimmHigherDaliLogValue, dimValueHigherDaliLog, _spOutDimmHigherDaliLog, _spOutDimmHigherDaliLog255);
            UpdateSp(ref _LastDimmLowerLinearValue, dimValueLowerLinear, _spOutDimmLowerLinear, _spOutDimmLowerLinear255);
            UpdateSp(ref _LastDimmHigherLinearValue, dimValueHigherLinear, _spOutDimmHigherLinear, _spOutDimmHigherLinear255);
        }

        /// <summary>
        /// -1 means nothing has been sent yet and forces the first UpdateSp call to send.
        /// </summary>
        private int _LastDimmLowerDaliLogValue = -1;
        private int _LastDimmHigherDaliLogValue = -1;
        private int _LastDimmLowerLinearValue = -1;
        private int _LastDimmHigherLinearValue = -1;

        /// <summary>
        /// Sends only when the integer part has changed or nothing has been sent yet, so 37.9
        /// followed by 37.2 counts as unchanged. The value is limited to 0–255 (anything at or
        /// below 0 sends 0) and sent as a byte, and the second property gets that byte × 255 / 100,
        /// so 40 gives 102.
        /// </summary>
        private void UpdateSp(ref int lastValue, double currentValue, SharedProperty sp, SharedProperty sp255)
        {
            bool update = false;
            if (lastValue == -1)
                update = true;
            else if (lastValue != (int)currentValue)
                update = true;
            lastValue = (int)currentValue;

            if (update)
            {
                byte tmpByteVal = 0;

                if (lastValue > 0 && lastValue <= 255)
                    tmpByteVal = Convert.ToByte(lastValue);
                else if (lastValue > 255)
                    tmpByteVal = 255;

                sp.SendValue(new DataPoint8BitUnsignedValue(tmpByteVal));

                float percentValue = (float)tmpByteVal;
                percentValue = (percentValue * 255f) / 100f;
                sp255.SendValue(new DataPoint8BitUnsignedValue((byte)percentValue));
            }
        }

        /// <summary>
        /// period is the curve length in seconds, and position lies between 0 and period. Diurnal
        /// is a raised cosine running from min at the start to max at the middle and back, so with
        /// 3000–6500 the start is 3000 and the middle 3000 + 2 × 1750 = 6500. Interference runs one
        /// complete min-max-min wave in the first half, another in the third quarter at 90 % of the
        /// span, and another in the last quarter at 50 %. Any other type returns 0.
        /// </summary>
        private float CalcColorTemp(uint period, uint position, int minColorTemp, int maxColorTemp, Definitions.HCL.Types type)
        {
            double colorValue = 0;

            switch (type)
            {
                case Definitions.HCL.Types.Diurnal:
                    colorValue = (Math.Sin(position * ((2 * Math.PI) / period) - (Math.PI / 2)) + 1) * ((maxColorTemp - minColorTemp) / 2) + minColorTemp;
                    break;
                case Definitions.HCL.Types.Interference:
                    if (position >= 0 && position <= period / 2)
                    {
                        colorValue = (Math.Sin(position * ((2 * (2 * Math.PI)) / period ) - (Math.PI / 2)) + 1) * ((maxColorTemp - minColorTemp) / 2) + minColorTemp;
                    }
                    else if (position > period / 2 && position <= (3 * period) / 4)
                    {
                        double fact = 0.9;
                        colorValue = (Math.Sin(position * ((4 * (2 * Math.PI)) / period) - (Math.PI / 2)) + 1) * ((maxColorTemp - minColorTemp) * fact) / 2 + minColorTemp;
                    }
                    else if (position > (3 * period) / 4 && position <= period)
                    {
                        double fact = 0.5;
                        colorValue = (Math.Sin(position * ((4 * (2 * Math.PI)) / period) - (Math.PI / 2)) + 1) * ((maxColorTemp - minColorTemp) * fact) / 2 + minColorTemp;
                    }
                    break;
            }

            return (float)(colorValue);
        }

        /// <summary>
        /// Diurnal uses |sin(position·π/period)|, which rises from min at the start to max at the
        /// middle and falls back. With 40–100, a quarter of the way in gives 40 + 0.707 × 60 ≈ 82.
        /// Interference uses |sin(position·2π/period)|, which makes two humps; the second is scaled
        /// by 0.7, so its peak at three quarters is 40 + 60 × 0.7 = 82. Any other type returns 0.
        /// </summary>
        private float CalcBrightness(uint period, uint position, int minBrightness, int maxBrightness, Definitions.HCL.Types type)
        {
            double brightnessValue = 0;
            double sinus = 0;

            switch (type)
            {
                case Definitions.HCL.Types.Diurnal:
                    sinus = Math.Sin(position * ((1 * Math.PI) / period));
                    if (sinus < 0)
                        sinus = -(sinus);
                    brightnessValue = sinus * (maxBrightness - minBrightness) + minBrightness;
                    break;
                case Definitions.HCL.Types.Interference:
                    sinus = Math.Sin(position * ((2 * Math.PI) / period));
                    if (sinus < 0)
                        sinus = -(sinus);

                    if(position >= 0 && position <= period / 2)
                        brightnessValue = sinus * (maxBrightness - minBrightness) + minBrightness;
                    else if(position <= period)
                    {
                        double factor = 0.7;
                        brightnessValue = sinus * (maxBrightness - minBrightness) * factor + minBrightness;
                    }

                    break;

            }

            return (float)brightnessValue;
        }

        /// <summary>
        /// Splits brightness so that the lower channel gets the share (MaxFTemp − colorTemp) /
        /// (MaxFTemp − MinFTemp). With 3000–6500 K, 4000 K and 70 %, k = (4000 − 6500) / (3000 −
        /// 4000) = 2.5, so higher = 70 / 3.5 = 20 and lower = 50. Both branches give the same
        /// split, lower = b·k/(k+1). At MaxFTemp everything goes to the higher channel; at MinFTemp
        /// the float division makes k infinite and everything goes to the lower channel.
        /// </summary>
        private void CalculateDimValues(float colorTemp, float brightness, out double dimValueLowerLinear, out double dimValueHigherLinear,
            out double dimValueLowerDaliLog, out double dimValueHigherDaliLog)
        {
            double a = 0;
            double b = 0;

            dimValueLowerLinear = dimValueHigherLinear = dimValueLowerDaliLog = dimValueHigherDaliLog = 0;

            try
            {
                double k = (colorTemp - _Property_MaxFTemp) / (_Property_MinFTemp - colorTemp);

                if (k > 0 && k < 1)
                {
                    dimValueLowerLinear = brightness / ((1 / k) + 1);
                    dimValueHigherLinear = brightness - dimValueLowerLinear;
                }
                else
                {
                    dimValueHigherLinear = brightness / (k + 1);
                    dimValueLowerLinear = brightness - dimValueHigherLinear;
                }

                // External regulation scales both linear values by target / 255 before they are
                // converted to log values.
                if (_Property_ExternalConstantLightRegulation)
                {
                    dimValueHigherLinear = dimValueHigherLinear * ((float)ExternalConstantLightRegulationTargetValue / 255f);
                    dimValueLowerLinear = dimValueLowerLinear * ((float)ExternalConstantLightRegulationTargetValue / 255f);
                }

                dimValueHigherDaliLog = GetLogFromLinear(dimValueHigherLinear);
                dimValueLowerDaliLog = GetLogFromLinear(dimValueLowerLinear);

                // Negative log results are set to 0.
                if (dimValueLowerDaliLog < 0)
                    dimValueLowerDaliLog = 0;
                if (dimValueHigherDaliLog < 0)
                    dimValueHigherDaliLog = 0;
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Exception calculating the dali dim values: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Turns the percentage into a 0–255 level n, truncating, then applies 10^((n − 1) / 84.333
        /// − 1), the exponential curve of DALI logarithmic dimming, where 84.333 = 253 / 3. Level 1
        /// gives 0.1 and level 254 gives 100; level 255 would give about 102.8 and is capped at
        /// 100. Example: 50 % becomes n = 127, and 10^(126 / 84.333 − 1) ≈ 3.1. Level 0 returns 0.
        /// </summary>
        private double GetLogFromLinear(double linearValuePercentage)
        {
            byte valueBetween0and255 = (byte)((255.0 * linearValuePercentage) / 100.0);

            if (valueBetween0and255 == 0)
                return 0;
            else
            {
                double y = (((double)valueBetween0and255 - 1)) / 84.33333333333333;
                double daliLogDimmWert = Math.Pow(10, y - 1);
                if (daliLogDimmWert < 0)
                    daliLogDimmWert = 0;
                if (daliLogDimmWert > 100)
                    daliLogDimmWert = 100;

                return daliLogDimmWert;
            }
        }

        #region RuntimeStorage

        private void RuntimeValuesStore()
        {
        }
        private void RuntimeValuesLoad()
        {
        }

        #endregion RuntimeStorage

        /// <summary>
        /// Writes the message to the Debug output if it exists. When traceLog is true, the message
        /// also goes to the error trace with an "HCL: " prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog)
        {
            string logMessage = message;

            if (_spOutDebug != null)
                _spOutDebug.SendValue(logMessage);

            if (traceLog)
                SimpleTrace.Error("HCL: " + message);
        }

        #endregion Timer Management

        #endregion private functions

        #region Interface Implementation

        public override bool IsConnection()
        {
            return true;
        }

        #endregion Interface Implementation
    }
}
