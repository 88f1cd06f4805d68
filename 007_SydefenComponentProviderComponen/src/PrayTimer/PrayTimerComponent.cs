/*
 * Computes the day's prayer and sun times for a configured position, time zone and set of
 * calculation methods, and publishes them, with derived window states, over shared properties.
 * Configuration edits arrive through TriggerValue and go into the base property store; the two
 * offsets can also be fed at runtime through their own shared properties. Once all components are
 * on, SendValuesAfterAllComponentsAreTurnedOn creates the calculator and two timers and runs a
 * first UpdatePrayTimesSPs. The minute timer repeats that update at each clock-minute boundary,
 * and the midnight timer at local midnight. Each run sends changed start times, a start or end
 * value for each time's plain and offset window, then the next prayer's name and a countdown,
 * skipping outputs whose LastValue already matches. TurnOff, SimulationOff and Dispose stop the
 * timers on a background task through CleanUp.
 */
using System;
using System.Linq;
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Utils;
using Sydefen.Definitions.PrayTimer;
using Sydefen.Definitions.DataPoint;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using System.Timers;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Trace;
using System.Globalization;

namespace Sydefen.ComponentProvider.Components.PrayTimer
{
    /// <summary>
    /// Builds on SydefenComponent's property store (AddProperty, GetValue, SetValue), its shared
    /// property collection and its lifecycle overrides; state set up in InitStaticProperties is
    /// used by the later lifecycle calls.
    /// </summary>
    public class PrayTimerComponent : SydefenComponent
    {
        #region Property Names

        /// <summary>
        /// Keys for configuration values: each is registered in InitStaticProperties, read and
        /// written through its matching accessor, and matched by name in the switch of
        /// TriggerValue.
        /// </summary>
        private const string Property_Timezone = "Timezone";
        private const string Property_Position = "Position";
        /// <summary>
        /// The constant needs a different name from the accessor Property_CalculationMethod because
        /// C# allows no two members with one name in a class; the juristic and adjustment keys
        /// carry the same Name suffix for the same reason.
        /// </summary>
        private const string Property_CalculationMethodName = "CalculationMethod";
        private const string Property_JuristicMethodName = "JuristicMethod";
        private const string Property_AdjustmentMethodName = "AdjustmentMethod";
        /// <summary>
        /// Length in minutes of each time window; TriggerActiveTimes and TriggerActiveOffsetTimes
        /// turn it into new TimeSpan(0, dur, 0) and add it to the calculated time.
        /// </summary>
        private const string Property_Duration = "Duration";
        /// <summary>
        /// Keys of the values sent on a time's Active and ActiveOffset outputs while the current
        /// time lies inside that output's window, one key per calculated time.
        /// </summary>
        private const string Property_ValueToSendOnStartAsr = "ValueToSendOnStartAsr";
        private const string Property_ValueToSendOnStartDhuhr = "ValueToSendOnStartDhuhr";
        private const string Property_ValueToSendOnStartFajr = "ValueToSendOnStartFajr";
        private const string Property_ValueToSendOnStartIsha = "ValueToSendOnStartIsha";
        private const string Property_ValueToSendOnStartMaghrib = "ValueToSendOnStartMaghrib";
        private const string Property_ValueToSendOnStartSunrise = "ValueToSendOnStartSunrise";
        private const string Property_ValueToSendOnStartSunset = "ValueToSendOnStartSunset";
        /// <summary>
        /// Keys of the values sent on the same outputs while the current time lies outside the
        /// window.
        /// </summary>
        private const string Property_ValueToSendOnEndAsr = "ValueToSendOnEndAsr";
        private const string Property_ValueToSendOnEndDhuhr = "ValueToSendOnEndDhuhr";
        private const string Property_ValueToSendOnEndFajr = "ValueToSendOnEndFajr";
        private const string Property_ValueToSendOnEndIsha = "ValueToSendOnEndIsha";
        private const string Property_ValueToSendOnEndMaghrib = "ValueToSendOnEndMaghrib";
        private const string Property_ValueToSendOnEndSunrise = "ValueToSendOnEndSunrise";
        private const string Property_ValueToSendOnEndSunset = "ValueToSendOnEndSunset";
        /// <summary>
        /// Minutes added to the window start (StartOffset) and end (EndOffset) for the ActiveOffset
        /// outputs; TimeOffset subtracts the absolute value for negative numbers, moving the bound
        /// earlier.
        /// </summary>
        private const string Property_StartOffset = "StartOffset";
        private const string Property_EndOffset = "EndOffset";

        /// <summary>
        /// Names of the shared properties this component creates; the two offset names carry a
        /// prefix, so they differ from the configuration keys StartOffset and EndOffset above.
        /// </summary>
        private const string Sharedproperty_NextPrayTimeName = "NextPrayTimeName";
        private const string Sharedproperty_NextPrayTimeCountdown = "NextPrayTimeCountdown";
        private const string Sharedproperty_StartOffset = "SpStartOffset";
        private const string Sharedproperty_EndOffset = "SpEndOffset";
        /// <summary>
        /// Each calculated time has three outputs: its start time, a value for its plain window and
        /// a value for its offset window.
        /// </summary>
        private const string Sharedproperty_FajrStartTime = "FajrStartTime";
        private const string Sharedproperty_FajrActive = "FajrActive";
        private const string Sharedproperty_FajrActiveOffset = "FajrActiveOffset";
        private const string Sharedproperty_SunriseStartTime = "SunriseStartTime";
        private const string Sharedproperty_SunriseActive = "SunriseActive";
        private const string Sharedproperty_SunriseActiveOffset = "SunriseActiveOffset";
        private const string Sharedproperty_DhuhrStartTime = "DhuhrStartTime";
        private const string Sharedproperty_DhuhrActive = "DhuhrActive";
        private const string Sharedproperty_DhuhrActiveOffset = "DhuhrActiveOffset";
        private const string Sharedproperty_AsrStartTime = "AsrStartTime";
        private const string Sharedproperty_AsrActive = "AsrActive";
        private const string Sharedproperty_AsrActiveOffset = "AsrActiveOffset";
        private const string Sharedproperty_SunsetStartTime = "SunsetStartTime";
        private const string Sharedproperty_SunsetActive = "SunsetActive";
        private const string Sharedproperty_SunsetActiveOffset = "SunsetActiveOffset";
        private const string Sharedproperty_MaghribStartTime = "MaghribStartTime";
        private const string Sharedproperty_MaghribActive = "MaghribActive";
        private const string Sharedproperty_MaghribActiveOffset = "MaghribActiveOffset";
        private const string Sharedproperty_IshaStartTime = "IshaStartTime";
        private const string Sharedproperty_IshaActive = "IshaActive";
        private const string Sharedproperty_IshaActiveOffset = "IshaActiveOffset";

        #endregion Property Names

        #region Private Fields

        /// <summary>
        /// Scheduled for the next local midnight; created by StartMidnightTimer, given a fresh
        /// interval after each firing, and null once StopMidnightTimer has run.
        /// </summary>
        private System.Timers.Timer _midnightTimer;
        /// <summary>
        /// Scheduled for the next minute boundary; timerElapsed_Minute replaces it with a new
        /// instance after each firing unless a stop was requested.
        /// </summary>
        private System.Timers.Timer _minuteTimer;
        /// <summary>
        /// Set by CleanUp and cleared by InitPrayTimer; checked at the end of each minute tick so
        /// that a tick running during shutdown does not create a new timer.
        /// </summary>
        private Boolean _StopRequested = false;
        /// <summary>
        /// True until UpdateCountdown has sent once; the first countdown keeps its seconds, later
        /// ones are cut down to whole minutes.
        /// </summary>
        private Boolean _initialCountdown = true;
        /// <summary>
        /// Runtime offsets in minutes used by TriggerActiveOffsetTimes; loaded from configuration
        /// on start and overwritten both by configuration edits and by values arriving on the
        /// offset shared properties, whichever comes last.
        /// </summary>
        private int _startOffset;
        private int _endOffset;
        /// <summary>
        /// Compared with the current day of month in timerElapsed_Midnight; no code in this class
        /// assigns it.
        /// </summary>
        private int _dayOfLastDayReset;
        /// <summary>
        /// Created by InitPrayTimer and set to null by CleanUp; CalcPrayTimes configures and calls
        /// it, and UpdateCountdown calls it again for the after-Isha case.
        /// </summary>
        private PrayTime _prayTimeCalculator;

        #region Shared Properties

        /// <summary>
        /// Outputs for the name of the next prayer (string) and the time left until it (TimeSpan),
        /// both sent from UpdatePrayTimesSPs.
        /// </summary>
        SharedProperty _spOutNextPrayTimeName;
        SharedProperty _spOutNextPrayTimeCountdown;

        /// <summary>
        /// Two-way offset properties: incoming values go to SPHandler_StartOffset and
        /// SPHandler_EndOffset, and SendValuesAfterAllComponentsAreTurnedOn sends a value on each
        /// once at start.
        /// </summary>
        SharedProperty _spInOutStartOffset;
        SharedProperty _spInOutEndOffset;

        /// <summary>
        /// Fajr outputs: the start time as DateTime, plus DataPointValue outputs for the plain
        /// window and the offset window; each group below follows the same pattern for its own
        /// time.
        /// </summary>
        SharedProperty _spOutFajrStartTime;
        SharedProperty _spOutFajrActive;
        SharedProperty _spOutFajrActiveOffset;

        SharedProperty _spOutSunriseStartTime;
        SharedProperty _spOutSunriseActive;
        SharedProperty _spOutSunriseActiveOffset;

        SharedProperty _spOutDhuhrStartTime;
        SharedProperty _spOutDhuhrActive;
        SharedProperty _spOutDhuhrActiveOffset;

        SharedProperty _spOutAsrStartTime;
        SharedProperty _spOutAsrActive;
        SharedProperty _spOutAsrActiveOffset;

        SharedProperty _spOutSunsetStartTime;
        SharedProperty _spOutSunsetActive;
        SharedProperty _spOutSunsetActiveOffset;

        SharedProperty _spOutMaghribStartTime;
        SharedProperty _spOutMaghribActive;
        SharedProperty _spOutMaghribActiveOffset;

        SharedProperty _spOutIshaStartTime;
        SharedProperty _spOutIshaActive;
        SharedProperty _spOutIshaActiveOffset;

        #endregion Shared Properties

        #endregion Private Fields

        #region Serialized Properties

        #region Properties Configuration

        /// <summary>
        /// Gets or sets the property timezone.
        /// </summary>
        /// <value>
        /// The property timezone.
        /// </value>
        public TimeZoneInfoSurrogate PropertyTimezone
        {
            get
            {
                // Casts the stored object; its Tzi is the zone used to derive the current time in
                // the calculation, the windows, the next prayer and the countdown, and
                // TriggerTimezone swaps that Tzi in place.
                return (TimeZoneInfoSurrogate)(GetValue(Property_Timezone));
            }
            set
            {
                SetValue(Property_Timezone, value);
            }
        }

        /// <summary>
        /// Gets or sets the settings to set the position
        /// </summary>
        /// <value> the current long and lat </value>
        public Sydefen.Definitions.PrayTimer.LocationSettings PropertyPosition
        {
            get
            {
                // Latitude and Longitude are read from this object as strings and turned into
                // numbers by ConvertStringToDouble, with 0 for text that does not parse.
                return (Sydefen.Definitions.PrayTimer.LocationSettings)(GetValue(Property_Position));
            }
            set
            {
                SetValue(Property_Position, value);
            }
        }

        /// <summary>
        /// Gets or sets the calculation method.
        /// </summary>
        /// <value>
        /// The calculation method.
        /// </value>
        public Sydefen.Definitions.PrayTimer.CalculationMethod Property_CalculationMethod
        {
            get
            {
                // The enum's integer value is handed to the calculator's setCalcMethod on each
                // CalcPrayTimes call, so a change applies from the next tick.
                return (Sydefen.Definitions.PrayTimer.CalculationMethod)(GetValue(Property_CalculationMethodName));
            }
            set
            {
                SetValue(Property_CalculationMethodName, value);
            }
        }

        /// <summary>
        /// Gets or sets the juristic method.
        /// </summary>
        /// <value>
        /// The juristic method.
        /// </value>
        public Sydefen.Definitions.PrayTimer.JuristicMethod Property_JuristicMethod
        {
            get
            {
                // Its integer value goes to setAsrMethod on each CalcPrayTimes call.
                return (Sydefen.Definitions.PrayTimer.JuristicMethod)(GetValue(Property_JuristicMethodName));
            }
            set
            {
                SetValue(Property_JuristicMethodName, value);
            }
        }

        /// <summary>
        /// Gets or sets the high latitude method.
        /// </summary>
        /// <value>
        /// The high latitude method.
        /// </value>
        public Sydefen.Definitions.PrayTimer.AdjustmentMethod Property_AdjustmentMethod
        {
            get
            {
                // Its integer value goes to setHighLatsMethod on each CalcPrayTimes call.
                return (Sydefen.Definitions.PrayTimer.AdjustmentMethod)(GetValue(Property_AdjustmentMethodName));
            }
            set
            {
                SetValue(Property_AdjustmentMethodName, value);
            }
        }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        /// <value>
        /// The duration.
        /// </value>
        public int PropertyDuration
        {
            get
            {
                // Unboxes an int; values stored by TriggerDuration have passed Convert.ToUInt16,
                // so they lie in 0..65535.
                return (int)(GetValue(Property_Duration));
            }
            set
            {
                SetValue(Property_Duration, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on start asr.
        /// </summary>
        /// <value>
        /// The value to send on start asr.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnStartAsr
        {
            get
            {
                // Read on each minute tick by both window methods, so a new value takes effect at
                // the next tick; its DataPointValue is what gets sent.
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnStartAsr));
            }
            set
            {
                SetValue(Property_ValueToSendOnStartAsr, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on start dhuhr.
        /// </summary>
        /// <value>
        /// The value to send on start dhuhr.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnStartDhuhr
        {
            get
            {
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnStartDhuhr));
            }
            set
            {
                SetValue(Property_ValueToSendOnStartDhuhr, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on start fajr.
        /// </summary>
        /// <value>
        /// The value to send on start fajr.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnStartFajr
        {
            get
            {
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnStartFajr));
            }
            set
            {
                SetValue(Property_ValueToSendOnStartFajr, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on start isha.
        /// </summary>
        /// <value>
        /// The value to send on start isha.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnStartIsha
        {
            get
            {
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnStartIsha));
            }
            set
            {
                SetValue(Property_ValueToSendOnStartIsha, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on start maghrib.
        /// </summary>
        /// <value>
        /// The value to send on start maghrib.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnStartMaghrib
        {
            get
            {
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnStartMaghrib));
            }
            set
            {
                SetValue(Property_ValueToSendOnStartMaghrib, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on start sunrise.
        /// </summary>
        /// <value>
        /// The value to send on start sunrise.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnStartSunrise
        {
            get
            {
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnStartSunrise));
            }
            set
            {
                SetValue(Property_ValueToSendOnStartSunrise, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on start sunset.
        /// </summary>
        /// <value>
        /// The value to send on start sunset.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnStartSunset
        {
            get
            {
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnStartSunset));
            }
            set
            {
                SetValue(Property_ValueToSendOnStartSunset, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on end asr.
        /// </summary>
        /// <value>
        /// The value to send on end asr.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnEndAsr
        {
            get
            {
                // Sent while the current time is outside the Asr window; its DataPointValue
                // replaces the start value on both Asr window outputs.
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnEndAsr));
            }
            set
            {
                SetValue(Property_ValueToSendOnEndAsr, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on end dhuhr.
        /// </summary>
        /// <value>
        /// The value to send on end dhuhr.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnEndDhuhr
        {
            get
            {
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnEndDhuhr));
            }
            set
            {
                SetValue(Property_ValueToSendOnEndDhuhr, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on end fajr.
        /// </summary>
        /// <value>
        /// The value to send on end fajr.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnEndFajr
        {
            get
            {
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnEndFajr));
            }
            set
            {
                SetValue(Property_ValueToSendOnEndFajr, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on end isha.
        /// </summary>
        /// <value>
        /// The value to send on end isha.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnEndIsha
        {
            get
            {
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnEndIsha));
            }
            set
            {
                SetValue(Property_ValueToSendOnEndIsha, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on end maghrib.
        /// </summary>
        /// <value>
        /// The value to send on end maghrib.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnEndMaghrib
        {
            get
            {
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnEndMaghrib));
            }
            set
            {
                SetValue(Property_ValueToSendOnEndMaghrib, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on end sunrise.
        /// </summary>
        /// <value>
        /// The value to send on end sunrise.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnEndSunrise
        {
            get
            {
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnEndSunrise));
            }
            set
            {
                SetValue(Property_ValueToSendOnEndSunrise, value);
            }
        }

        /// <summary>
        /// Gets or sets the value to send on end sunset.
        /// </summary>
        /// <value>
        /// The value to send on end sunset.
        /// </value>
        public DataPointDataEdit PropertyValueToSendOnEndSunset
        {
            get
            {
                return (DataPointDataEdit)(GetValue(Property_ValueToSendOnEndSunset));
            }
            set
            {
                SetValue(Property_ValueToSendOnEndSunset, value);
            }
        }

        /// <summary>
        /// Gets or sets the start offset.
        /// </summary>
        /// <value>
        /// The start offset.
        /// </value>
        public int PropertyStartOffset
        {
            get
            {
                // Configured start offset in minutes; the windows use the runtime copy
                // _startOffset, which shared property input can change without touching this
                // value.
                return (int)(GetValue(Property_StartOffset));
            }
            set
            {
                SetValue(Property_StartOffset, value);
            }
        }

        /// <summary>
        /// Gets or sets the end offset.
        /// </summary>
        /// <value>
        /// The end offset.
        /// </value>
        public int PropertyEndOffset
        {
            get
            {
                // Configured end offset in minutes; the windows use the runtime copy _endOffset.
                return (int)(GetValue(Property_EndOffset));
            }
            set
            {
                SetValue(Property_EndOffset, value);
            }
        }

        #endregion Properties Configuration

        #endregion Serialized Properties

        /// <summary>
        /// Registers the configuration properties with their defaults and creates each shared
        /// property; the _sp fields assigned here are dereferenced by the update methods, so this
        /// must have run before SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            //************* Trigger Property
            AddProperty(Property_Timezone, typeof(TimeZoneInfoSurrogate), 0, TimeZoneInfoSurrogate.Create(System.TimeZoneInfo.Local.Id));

            // A new LocationSettings with whatever coordinates its constructor gives;
            // GetBreitengrad and GetLaengengrad turn those strings into numbers, 0 when they do
            // not parse.
            AddProperty(Property_Position, typeof(LocationSettings), 0, new LocationSettings());

            // These enum defaults are later cast to int and passed to the calculator on each
            // calculation.
            AddProperty(Property_CalculationMethodName, typeof(CalculationMethod), 0, CalculationMethod.MuslimWorldLeague);

            AddProperty(Property_JuristicMethodName, typeof(JuristicMethod), 0, JuristicMethod.Standard);

            AddProperty(Property_AdjustmentMethodName, typeof(AdjustmentMethod), 0, AdjustmentMethod.None);

            // Default window length of 10 minutes: with Dhuhr at 13:05 the Dhuhr Active window
            // runs from 13:05 through 13:15.
            AddProperty(Property_Duration, typeof(int), 0, 10);

            // Each AddProperty registers a default and the setter on the next line stores the
            // starting value; for the Start entries both are true.
            AddProperty(Property_ValueToSendOnStartAsr, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnStartAsr = new DataPointDataEdit(new DataPointBooleanValue(true));

            AddProperty(Property_ValueToSendOnStartDhuhr, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnStartDhuhr = new DataPointDataEdit(new DataPointBooleanValue(true));

            AddProperty(Property_ValueToSendOnStartFajr, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnStartFajr = new DataPointDataEdit(new DataPointBooleanValue(true));

            AddProperty(Property_ValueToSendOnStartIsha, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnStartIsha = new DataPointDataEdit(new DataPointBooleanValue(true));

            AddProperty(Property_ValueToSendOnStartMaghrib, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnStartMaghrib = new DataPointDataEdit(new DataPointBooleanValue(true));

            AddProperty(Property_ValueToSendOnStartSunrise, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnStartSunrise = new DataPointDataEdit(new DataPointBooleanValue(true));

            AddProperty(Property_ValueToSendOnStartSunset, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnStartSunset = new DataPointDataEdit(new DataPointBooleanValue(true));

            // For the End entries the default argument is true while the setter just after stores
            // false, so a new component sends false outside each window.
            AddProperty(Property_ValueToSendOnEndAsr, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnEndAsr = new DataPointDataEdit(new DataPointBooleanValue(false));

            AddProperty(Property_ValueToSendOnEndDhuhr, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnEndDhuhr = new DataPointDataEdit(new DataPointBooleanValue(false));

            AddProperty(Property_ValueToSendOnEndFajr, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnEndFajr = new DataPointDataEdit(new DataPointBooleanValue(false));

            AddProperty(Property_ValueToSendOnEndIsha, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnEndIsha = new DataPointDataEdit(new DataPointBooleanValue(false));

            AddProperty(Property_ValueToSendOnEndMaghrib, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnEndMaghrib = new DataPointDataEdit(new DataPointBooleanValue(false));

            AddProperty(Property_ValueToSendOnEndSunrise, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnEndSunrise = new DataPointDataEdit(new DataPointBooleanValue(false));

            AddProperty(Property_ValueToSendOnEndSunset, typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnEndSunset = new DataPointDataEdit(new DataPointBooleanValue(false));

            // With both offsets at 0, each ActiveOffset window matches its Active window.
            AddProperty(Property_StartOffset, typeof(int), 0, 0);

            AddProperty(Property_EndOffset, typeof(int), 0, 0);

            //************* Trigger Shared Properties

            _spOutNextPrayTimeName = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_NextPrayTimeName, typeof(string), null, true);
            // Output properties are created with no handler and a null value argument; their
            // LastValue checks in the update methods decide when anything is sent.
            _spOutNextPrayTimeCountdown = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_NextPrayTimeCountdown, typeof(TimeSpan), null, true);

            // Accepts int, float or DataPointValue input and routes it to SPHandler_StartOffset;
            // the declared value type is int.
            _spInOutStartOffset = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_StartOffset, typeof(int), new Type[] { typeof(int), typeof(float), typeof(DataPointValue) }, SPHandler_StartOffset, null, true, false);
            _spInOutEndOffset = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_EndOffset, typeof(int), new Type[] { typeof(int), typeof(float), typeof(DataPointValue) }, SPHandler_EndOffset, null, true, false);

            // Start times are published as DateTime, while the Active and ActiveOffset outputs
            // carry DataPointValue, matching the configured send values.
            _spOutFajrStartTime = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_FajrStartTime, typeof(DateTime), null, true);
            _spOutFajrActive = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_FajrActive, typeof(DataPointValue), null, true);
            _spOutFajrActiveOffset = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_FajrActiveOffset, typeof(DataPointValue), null, true);

            _spOutSunriseStartTime = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_SunriseStartTime, typeof(DateTime), null, true);
            _spOutSunriseActive = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_SunriseActive, typeof(DataPointValue), null, true);
            _spOutSunriseActiveOffset = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_SunriseActiveOffset, typeof(DataPointValue), null, true);

            _spOutDhuhrStartTime = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_DhuhrStartTime, typeof(DateTime), null, true);
            _spOutDhuhrActive = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_DhuhrActive, typeof(DataPointValue), null, true);
            _spOutDhuhrActiveOffset = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_DhuhrActiveOffset, typeof(DataPointValue), null, true);

            _spOutAsrStartTime = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_AsrStartTime, typeof(DateTime), null, true);
            _spOutAsrActive = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_AsrActive, typeof(DataPointValue), null, true);
            _spOutAsrActiveOffset = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_AsrActiveOffset, typeof(DataPointValue), null, true);

            _spOutSunsetStartTime = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_SunsetStartTime, typeof(DateTime), null, true);
            _spOutSunsetActive = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_SunsetActive, typeof(DataPointValue), null, true);
            _spOutSunsetActiveOffset = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_SunsetActiveOffset, typeof(DataPointValue), null, true);

            _spOutMaghribStartTime = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_MaghribStartTime, typeof(DateTime), null, true);
            _spOutMaghribActive = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_MaghribActive, typeof(DataPointValue), null, true);
            _spOutMaghribActiveOffset = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_MaghribActiveOffset, typeof(DataPointValue), null, true);

            _spOutIshaStartTime = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_IshaStartTime, typeof(DateTime), null, true);
            _spOutIshaActive = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_IshaActive, typeof(DataPointValue), null, true);
            _spOutIshaActiveOffset = this.SharedProperties.AddSharedProperty(base.GetID, Sharedproperty_IshaActiveOffset, typeof(DataPointValue), null, true);
        }

        /// <summary>
        /// This Method is called immediately after the property is changed by the GUI
        /// If the Value is OK the return true, and in the serialized Property Class
        /// the shadow Property for this Property is also changed.
        /// If the Property has a invalid Value the method returns false, the Config GUI
        /// shows a Error and all other Components which are connected to this Component have
        /// the same Error
        /// </summary>
        /// Pre:
        /// - InitStaticProperties must always called firstly in the new Component Class Model
        /// 
        /// Events: PropertyChanged
        /// 
        /// - *
        /// 
        /// Post:
        /// - *
        /// - The Connected Components will be supported for changed linking
        /// <param name="sInternalPropertyName">The Name of the Property which has be changed by user, has been linked or by
        /// copy&paste(do not confuse with copycomponent)</param>
        /// <param name="value">True if change Value
        /// False if property has not changed</param>
        /// <param name="errorMessage">If return code is false take this Value as system error message </param>
        /// <returns> true: set value is okay and was accepted
        /// false: set value was not accepted -> error
        /// </returns>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // do not remove next line
            bool bRetVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            // Only when the base class did not accept the name is it dispatched here; a name not
            // listed below leaves the result false.
            if (bRetVal == false)
            {
                switch (sInternalPropertyName)
                {
                    // Each case delegates to a Trigger method that stores the value and reports
                    // success; a cast error inside one of them is logged and turned into false.
                    case Property_Timezone:
                        bRetVal = TriggerTimezone(value, ref errorMessage);
                        break;
                    case Property_CalculationMethodName:
                        bRetVal = TriggerCalculationMethod(value, ref errorMessage);
                        break;
                    case Property_JuristicMethodName:
                        bRetVal = TriggerJuristicMethod(value, ref errorMessage);
                        break;

                    case Property_AdjustmentMethodName:
                        bRetVal = TriggerHighLatitudeAdjustment(value, ref errorMessage);
                        break;

                    case Property_Position:
                        bRetVal = TriggerPosition(value, ref errorMessage);
                        break;

                    case Property_Duration:
                        bRetVal = TriggerDuration(value, ref errorMessage);
                        break;

                    // The offset cases also update the runtime fields, so the next minute tick
                    // uses the new minutes without a restart.
                    case Property_EndOffset:
                        bRetVal = TriggerEndOffset(value, ref errorMessage);
                        break;

                    case Property_StartOffset:
                        bRetVal = TriggerStartOffset(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnStartAsr:
                        bRetVal = TriggerValueToSendOnStartAsr(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnStartDhuhr:
                        bRetVal = TriggerValueToSendOnStartDhuhr(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnStartFajr:
                        bRetVal = TriggerValueToSendOnStartFajr(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnStartIsha:
                        bRetVal = TriggerValueToSendOnStartIsha(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnStartMaghrib:
                        bRetVal = TriggerValueToSendOnStartMaghrib(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnStartSunrise:
                        bRetVal = TriggerValueToSendOnStartSunrise(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnStartSunset:
                        bRetVal = TriggerValueToSendOnStartSunset(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnEndAsr:
                        bRetVal = TriggerValueToSendOnEndAsr(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnEndDhuhr:
                        bRetVal = TriggerValueToSendOnEndDhuhr(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnEndFajr:
                        bRetVal = TriggerValueToSendOnEndFajr(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnEndIsha:
                        bRetVal = TriggerValueToSendOnEndIsha(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnEndMaghrib:
                        bRetVal = TriggerValueToSendOnEndMaghrib(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnEndSunrise:
                        bRetVal = TriggerValueToSendOnEndSunrise(value, ref errorMessage);
                        break;

                    case Property_ValueToSendOnEndSunset:
                        bRetVal = TriggerValueToSendOnEndSunset(value, ref errorMessage);
                        break;
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Trigger the value of Calculation Method.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        private bool TriggerCalculationMethod(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                // A null value is accepted without changing the stored method; a value of another
                // type makes the cast throw, which is logged and returns false while errorMessage
                // stays unchanged.
                if (value != null)
                {
                    this.Property_CalculationMethod = (CalculationMethod)value;
                }

                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return bRetVal;
        }

        /// <summary>
        /// Trigger the value of Juristic Method.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        private bool TriggerJuristicMethod(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                // Same handling as TriggerCalculationMethod: null keeps the stored value, a wrong
                // type returns false without an error message.
                if (value != null)
                {
                    this.Property_JuristicMethod = (JuristicMethod)value;
                }

                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return bRetVal;
        }

        /// <summary>
        /// Trigger the value of High Latitude Adjustment.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        private bool TriggerHighLatitudeAdjustment(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                // Same handling as TriggerCalculationMethod, for the adjustment method passed to
                // setHighLatsMethod.
                if (value != null)
                {
                    this.Property_AdjustmentMethod = (AdjustmentMethod)value;
                }

                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return bRetVal;
        }

        private bool TriggerTimezone(object value, ref string errorMessage)
        {
            bool bRetVal = false;
            try
            {
                // Replaces the zone inside the existing surrogate instead of storing a new one. A
                // null value is accepted without change. The editor sends a TimeZoneInfo; a stored
                // value, as an undo gives it back, is a TimeZoneInfoSurrogate.
                if (value != null)
                {
                    // For a TimeZoneInfoSurrogate the inner zone is taken; any other type falls to
                    // the TimeZoneInfo cast, which throws on a mismatch and leads to false.
                    this.PropertyTimezone.Tzi = value is TimeZoneInfoSurrogate ? ((TimeZoneInfoSurrogate)value).Tzi : (TimeZoneInfo)value;
                }

                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return bRetVal;
        }

        public bool TriggerPosition(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                // The incoming object is cloned, so later edits to the caller's instance do not
                // change the stored position; a null or wrongly typed value throws here and its
                // message is handed back in errorMessage. The new position is used from the next
                // calculation.
                this.PropertyPosition = (Sydefen.Definitions.PrayTimer.LocationSettings)((Sydefen.Definitions.PrayTimer.LocationSettings)value).Clone();
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        public bool TriggerDuration(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                // Convert.ToUInt16 rejects values below 0 or above 65535 with an
                // OverflowException, so such input returns false; a fractional number is rounded,
                // e.g. 10.6 becomes 11. The new length applies from the next minute tick.
                this.PropertyDuration = Convert.ToUInt16(value);
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        public bool TriggerValueToSendOnStartAsr(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                // The cast accepts a DataPointDataEdit or null; any other type throws and returns
                // false with the exception message.
                this.PropertyValueToSendOnStartAsr = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern as TriggerValueToSendOnStartAsr, for the value sent inside the Dhuhr
        /// windows.
        /// </summary>
        public bool TriggerValueToSendOnStartDhuhr(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                this.PropertyValueToSendOnStartDhuhr = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern, for the value sent inside the Fajr windows.
        /// </summary>
        public bool TriggerValueToSendOnStartFajr(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                this.PropertyValueToSendOnStartFajr = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern, for the value sent inside the Isha windows.
        /// </summary>
        public bool TriggerValueToSendOnStartIsha(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                this.PropertyValueToSendOnStartIsha = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern, for the value sent inside the Maghrib windows.
        /// </summary>
        public bool TriggerValueToSendOnStartMaghrib(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                this.PropertyValueToSendOnStartMaghrib = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern, for the value sent inside the Sunrise windows.
        /// </summary>
        public bool TriggerValueToSendOnStartSunrise(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                this.PropertyValueToSendOnStartSunrise = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern, for the value sent inside the Sunset windows.
        /// </summary>
        public bool TriggerValueToSendOnStartSunset(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                this.PropertyValueToSendOnStartSunset = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern, for the value sent outside the Asr windows.
        /// </summary>
        public bool TriggerValueToSendOnEndAsr(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                this.PropertyValueToSendOnEndAsr = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern, for the value sent outside the Dhuhr windows.
        /// </summary>
        public bool TriggerValueToSendOnEndDhuhr(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                this.PropertyValueToSendOnEndDhuhr = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern, for the value sent outside the Fajr windows.
        /// </summary>
        public bool TriggerValueToSendOnEndFajr(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                this.PropertyValueToSendOnEndFajr = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern, for the value sent outside the Isha windows.
        /// </summary>
        public bool TriggerValueToSendOnEndIsha(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                this.PropertyValueToSendOnEndIsha = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern, for the value sent outside the Maghrib windows.
        /// </summary>
        public bool TriggerValueToSendOnEndMaghrib(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                this.PropertyValueToSendOnEndMaghrib = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern, for the value sent outside the Sunrise windows.
        /// </summary>
        public bool TriggerValueToSendOnEndSunrise(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                this.PropertyValueToSendOnEndSunrise = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern, for the value sent outside the Sunset windows.
        /// </summary>
        public bool TriggerValueToSendOnEndSunset(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                this.PropertyValueToSendOnEndSunset = (DataPointDataEdit)value;
                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        public bool TriggerEndOffset(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {
                // (int)value unboxes, so only a boxed int is accepted; a long, double or string
                // throws and returns false with the message.
                this.PropertyEndOffset = (int)value;
                // Copying into _endOffset makes the next minute tick use the new offset; it also
                // replaces any value received earlier on the EndOffset shared property.
                _endOffset = this.PropertyEndOffset;

                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        public bool TriggerStartOffset(object value, ref string errorMessage)
        {
            bool bRetVal = false;

            try
            {

                // Only a boxed int passes this unboxing cast; other types return false.
                this.PropertyStartOffset = (int)value;
                // The runtime copy is what TriggerActiveOffsetTimes reads; it replaces any value
                // received on the StartOffset shared property.
                _startOffset = this.PropertyStartOffset;


                bRetVal = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.Message;
            }
            return bRetVal;
        }

        #region Handler for Shared Properties

        /// <summary>
        /// Shared Property StartOffset
        /// </summary>
        /// <param name="value">The Value sending from other Components or the Communication Framework, when the Value of shared paremeter has
        /// changed or requested over the Communication Framework.</param>
        /// <param name="timestamp">Timestamp, when the Value is sent from Communication Framework.</param>
        /// <param name="sharedProperty">The shared property that received the value.</param>
        private void SPHandler_StartOffset(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Non-numeric input is ignored without error; numeric input is converted to whole
                // minutes.
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // The value lives only in _startOffset: PropertyStartOffset is not changed,
                    // and SendValuesAfterAllComponentsAreTurnedOn reloads the configured value on
                    // the next start.
                    _startOffset = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Shared Property EndOffset
        /// </summary>
        /// <param name="value">The Value sending from other Components or the Communication Framework, when the Value of shared paremeter has
        /// changed or requested over the Communication Framework.</param>
        /// <param name="timestamp">Timestamp, when the Value is sent from Communication Framework.</param>
        /// <param name="sharedProperty">The shared property that received the value.</param>
        private void SPHandler_EndOffset(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Non-numeric input is ignored; numeric input becomes the end offset in minutes.
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Like the start handler, this changes only the runtime field, not
                    // PropertyEndOffset.
                    _endOffset = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion Handler for Shared Properties

        public override void AfterLoad()
        {
            base.AfterLoad();
        }

        /// <summary>
        /// Starts the component's work once all components are on; the steps below depend on their
        /// order.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // Must come before UpdatePrayTimesSPs: it creates the calculator that CalcPrayTimes
            // calls and starts both timers.
            InitPrayTimer();
            // Offsets are loaded before the first update so that the first ActiveOffset values
            // already use the configured minutes.
            _startOffset = PropertyStartOffset;
            _endOffset = PropertyEndOffset;
            // The first update sends each output whose LastValue is still null, giving connected
            // components an initial state without waiting for a minute tick.
            UpdatePrayTimesSPs();
            _spInOutStartOffset.SendValue(_endOffset); //Start & End is switched here because of an error
            _spInOutEndOffset.SendValue(_startOffset);
        }

        /// <summary>
        /// Calcs the pray times.
        /// </summary>
        /// <returns></returns>
        private PrayTimes CalcPrayTimes()
        {
            try
            {
                // Coordinates come from the position strings; unparsable text gives 0.
                double dLaengengrad = GetLaengengrad();
                double dBreitengrad = GetBreitengrad();

                int year = 0;
                int month = 0;
                int day = 0;
                int utcOffsetinHour = 0;

                PrayTimes prayTimesSPs = new PrayTimes();

                //Current DateTimeSpecifities
                DateTime now = DateTime.UtcNow;
                // The date used for the calculation is the date in the configured zone, which can
                // differ from the machine's date near midnight.
                now = TimeZoneInfo.ConvertTime(now, PropertyTimezone.Tzi);
                year = now.Year;
                month = now.Month;
                day = now.Day;
                // The offset is looked up for 00:00 of that date in the configured zone and passed
                // as hours to the calculator.
                TimeSpan offset = PropertyTimezone.Tzi.GetUtcOffset(new DateTime(year, month, day));
                utcOffsetinHour = offset.Hours;

                // The three method settings are applied on each call, so configuration changes
                // reach the calculator at the next tick.
                _prayTimeCalculator.setCalcMethod((int)this.Property_CalculationMethod);
                _prayTimeCalculator.setAsrMethod((int)this.Property_JuristicMethod);
                _prayTimeCalculator.setHighLatsMethod((int)this.Property_AdjustmentMethod);

                // The result is expected to hold seven strings in HH:mm form; latitude is passed
                // before longitude.
                string[] PrayTime = _prayTimeCalculator.getDatePrayerTimes(year, month, day, dBreitengrad, dLaengengrad, utcOffsetinHour);

                // Index order is Fajr, Sunrise, Dhuhr, Asr, Sunset, Maghrib, Isha.
                if (PrayTime.Length == 7)
                {
                    // ParseExact with a time only fills in the machine's current date, so each
                    // DateTime carries that date; a string not matching HH:mm throws and ends in
                    // the catch below.
                    prayTimesSPs.Fajr = DateTime.ParseExact(PrayTime[0], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    prayTimesSPs.Sunrise = DateTime.ParseExact(PrayTime[1], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    prayTimesSPs.Dhuhr = DateTime.ParseExact(PrayTime[2], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    prayTimesSPs.Asr = DateTime.ParseExact(PrayTime[3], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    prayTimesSPs.Sunset = DateTime.ParseExact(PrayTime[4], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    prayTimesSPs.Maghrib = DateTime.ParseExact(PrayTime[5], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    prayTimesSPs.Isha = DateTime.ParseExact(PrayTime[6], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    return prayTimesSPs;
                }
                else
                {
                    // A wrong count is logged and falls through to the null return.
                    SimpleTrace.Error("PrayTimer CalcPrayTimes() Error: number of prayer times is " + PrayTime.Length.ToString() + ". Expected 7");
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("PrayTimer CalcPrayTimes() Error: " + e.Message);
            }

            // Callers get null on any failure; UpdatePrayTimesSPs then throws at its first use of
            // the result and logs it, so nothing is sent for that tick.
            return null;
        }

        /// <summary>
        /// Inits dynamic properties of this component.
        /// Called after TurnOn, allways when the component is initialized,
        /// independ of the Loading mode.
        /// </summary>
        /// <returns></returns>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }

        /// <summary>
        /// Called internal to setup all resources or start timer or other task, after all other components are turned on
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
        }

        public override void TurnOff()
        {
            // CleanUp runs on a pool task, so the base TurnOff does not wait for the timers to
            // stop; CleanUp can run more than once because both Stop methods check for null.
            Task.Factory.StartNew(() => CleanUp()); //parallel thread
            base.TurnOff();
        }

        public override void SimulationOff()
        {
            // Same background CleanUp as TurnOff, ending the timers when simulation stops.
            Task.Factory.StartNew(() => CleanUp()); //parallel thread
            base.SimulationOff();
        }

        public override void Dispose()
        {
            // Same background CleanUp before base disposal.
            Task.Factory.StartNew(() => CleanUp()); //parallel thread
            base.Dispose();
        }

        /// <summary>
        /// Stops the timers and releases the calculator.
        /// </summary>
        private void CleanUp()
        {
            Sydefen.Definitions.SimpleTrace.Info("Component CleanUp started: " + base.Name);
            int tick = Environment.TickCount;

            // Set first, so a minute tick already running does not create a new timer after the
            // ones below are stopped.
            _StopRequested = true;

            StopMidnightTimer();
            StopMinuteTimer();

            // After this, InitPrayTimer must run again before any calculation.
            _prayTimeCalculator = null;

            // clean up component
            Sydefen.Definitions.SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - tick));
        }

        public override bool ShowInDataPointListWindow()
        {
            return false;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return null;
        }

        #region Initializing Timer and Calculation

        /// <summary>
        /// Initializes the component to calculate the pray times and send them to the Shared Properties
        /// </summary>
        private void InitPrayTimer()
        {
            Sydefen.Definitions.SimpleTrace.Info("Component Init started: " + base.Name);
            int tick = Environment.TickCount;

            // A fresh calculator on each start; its method settings are applied later in
            // CalcPrayTimes.
            _prayTimeCalculator = new PrayTime();
            // Clearing the flags lets the minute loop run again after an earlier CleanUp and makes
            // the next countdown keep its seconds.
            _StopRequested = false;
            _initialCountdown = true;

            //Init Minute and Midnight Timer
            StartMidnightTimer();
            StartMinuteTimer();


            Sydefen.Definitions.SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - tick));
        }

        /// <summary>
        /// Aims the midnight timer at the next 00:00 of the machine's local clock (DateTime.Now),
        /// not of the configured zone; does nothing when the timer is null.
        /// </summary>
        private void SetDayTimerToMidnight()
        {

            if (_midnightTimer != null)
            {
                // Stopping before changing Interval and starting again makes the countdown run
                // from now.
                _midnightTimer.Stop();
                //Set Timer to Midnight
                TimeSpan diff;
                DateTime now = DateTime.Now;
                DateTime day = now.AddDays(1);
                // Example: at 21:15:00 on the 3rd, midnight is 00:00 on the 4th and the interval
                // becomes 2 h 45 min, 9,900,000 ms.
                DateTime midnight = new DateTime(day.Year, day.Month, day.Day);
                diff = midnight - now;
                _midnightTimer.Interval = diff.TotalMilliseconds;
                _midnightTimer.Start();
            }

        }

        /// <summary>
        /// Aims the minute timer at the start of the next clock minute on the machine's local
        /// clock; does nothing when the timer is null.
        /// </summary>
        private void SetMinuteTimerToNextMinuteSwitch()
        {
            if (_minuteTimer != null)
            {
                _minuteTimer.Stop();
                // set Timer to Next Minute Switch
                TimeSpan tsDiff;
                DateTime now = DateTime.Now;
                DateTime day = now.AddMinutes(1);
                // Seconds and fractions are cut off the time one minute ahead, giving the next
                // whole minute: at 12:34:20.5 that is 12:35:00, 39.5 s away.
                DateTime dtNextMinuteSwitch = new DateTime(day.Year, day.Month, day.Day, day.Hour, day.Minute, 0);
                tsDiff = (dtNextMinuteSwitch - now);
                // Under one second left pushes the target a full minute further, so the timer gets
                // no tiny interval: at 12:34:59.4 the gap of 0.6 s becomes 60.6 s.
                if (tsDiff.TotalSeconds < 1)
                {
                    tsDiff = tsDiff.Add(new TimeSpan(0, 0, 1, 0));
                }

                _minuteTimer.Interval = tsDiff.TotalMilliseconds;
                _minuteTimer.Start();
            }
        }

        private void StartMidnightTimer()
        {
            // An existing timer is stopped and disposed first, so only one midnight timer stays
            // subscribed.
            if (_midnightTimer != null)
                StopMidnightTimer();

            _midnightTimer = new System.Timers.Timer();
            _midnightTimer.Elapsed += new System.Timers.ElapsedEventHandler(timerElapsed_Midnight);
            // The new timer has no interval until this call sets one and starts it.
            SetDayTimerToMidnight();
        }

        private void StopMidnightTimer()
        {
            if (_midnightTimer != null)
            {
                // Removing with a new delegate works because delegates for the same method and
                // target compare equal.
                _midnightTimer.Elapsed -= new System.Timers.ElapsedEventHandler(timerElapsed_Midnight);
                _midnightTimer.Stop();
                _midnightTimer.Dispose();
                // Null marks the timer as stopped for SetDayTimerToMidnight and
                // StartMidnightTimer.
                _midnightTimer = null;
            }
        }

        private void StartMinuteTimer()
        {
            // Replacing an existing timer here is what timerElapsed_Minute relies on to move to
            // the next minute.
            if (_minuteTimer != null)
                StopMinuteTimer();

            _minuteTimer = new System.Timers.Timer();
            // The handler is attached before scheduling, so the first firing already reaches
            // timerElapsed_Minute.
            _minuteTimer.Elapsed += new System.Timers.ElapsedEventHandler(timerElapsed_Minute);
            SetMinuteTimerToNextMinuteSwitch();
        }

        private void StopMinuteTimer()
        {
            if (_minuteTimer != null)
            {
                _minuteTimer.Elapsed -= new System.Timers.ElapsedEventHandler(timerElapsed_Minute);
                _minuteTimer.Stop();
                _minuteTimer.Dispose();
                // Null marks the timer as stopped for SetMinuteTimerToNextMinuteSwitch and
                // StartMinuteTimer.
                _minuteTimer = null;
            }
        }

        /// <summary>
        /// Handles the Elapsed event of the timer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Timers.ElapsedEventArgs" /> instance containing
        /// the event data.</param>
        private void timerElapsed_Minute(object sender, ElapsedEventArgs e)
        {
            // Stopping first keeps the timer, which repeats by default, from firing again while
            // the update runs on this pool thread.
            _minuteTimer.Stop();
            // Exceptions from the update are swallowed so the minute loop keeps going.
            try
            {
                //update pray times
                UpdatePrayTimesSPs();
            }
            catch { }

            // StartMinuteTimer disposes this timer and creates the next one, aimed at the
            // following minute boundary.
            if (!_StopRequested)
                StartMinuteTimer();
        }

        #endregion Initializing Timer and Calculation

        /// <summary>
        /// Runs one publication cycle: calculate, send changed start times, then window values,
        /// then next prayer name and countdown; called on start, on each minute tick and at
        /// midnight, from timer threads for the last two.
        /// </summary>
        private void UpdatePrayTimesSPs()
        {
            try
            {
                // Calculated anew on each call; nothing is cached between ticks.
                PrayTimes prayTimes = CalcPrayTimes();
                #region Sending PrayTimes

                //Send Asr Time
                if (_spOutAsrStartTime.LastValue != null)
                {
                    // A start time is sent only when it differs from the last sent value; since
                    // the parsed DateTime carries the machine's date, the value changes after
                    // midnight even when the clock time is the same.
                    if ((DateTime)_spOutAsrStartTime.LastValue != prayTimes.Asr)
                    {
                        _spOutAsrStartTime.SendValue(prayTimes.Asr);
                        _spOutAsrStartTime.LastValue = prayTimes.Asr;
                    }
                }
                else
                {
                    // With no recorded last value, the time is sent unconditionally and recorded.
                    _spOutAsrStartTime.SendValue(prayTimes.Asr);
                    _spOutAsrStartTime.LastValue = prayTimes.Asr;
                }

                //Send Dhuhr Time
                if (_spOutDhuhrStartTime.LastValue != null)
                {
                    if ((DateTime)_spOutDhuhrStartTime.LastValue != prayTimes.Dhuhr)
                    {
                        _spOutDhuhrStartTime.SendValue(prayTimes.Dhuhr);
                        _spOutDhuhrStartTime.LastValue = prayTimes.Dhuhr;
                    }
                }
                else
                {
                    _spOutDhuhrStartTime.SendValue(prayTimes.Dhuhr);
                    _spOutDhuhrStartTime.LastValue = prayTimes.Dhuhr;
                }

                //Send Fajr Time
                if (_spOutFajrStartTime.LastValue != null)
                {
                    if ((DateTime)_spOutFajrStartTime.LastValue != prayTimes.Fajr)
                    {
                        _spOutFajrStartTime.SendValue(prayTimes.Fajr);
                        _spOutFajrStartTime.LastValue = prayTimes.Fajr;
                    }
                }
                else
                {
                    _spOutFajrStartTime.SendValue(prayTimes.Fajr);
                    _spOutFajrStartTime.LastValue = prayTimes.Fajr;
                }

                //Send Isha Time
                if (_spOutIshaStartTime.LastValue != null)
                {
                    if ((DateTime)_spOutIshaStartTime.LastValue != prayTimes.Isha)
                    {
                        _spOutIshaStartTime.SendValue(prayTimes.Isha);
                        _spOutIshaStartTime.LastValue = prayTimes.Isha;
                    }
                }
                else
                {
                    _spOutIshaStartTime.SendValue(prayTimes.Isha);
                    _spOutIshaStartTime.LastValue = prayTimes.Isha;
                }

                //Send Maghrib Time
                if (_spOutMaghribStartTime.LastValue != null)
                {
                    if ((DateTime)_spOutMaghribStartTime.LastValue != prayTimes.Maghrib)
                    {
                        _spOutMaghribStartTime.SendValue(prayTimes.Maghrib);
                        _spOutMaghribStartTime.LastValue = prayTimes.Maghrib;
                    }
                }
                else
                {
                    _spOutMaghribStartTime.SendValue(prayTimes.Maghrib);
                    _spOutMaghribStartTime.LastValue = prayTimes.Maghrib;
                }

                //Send Sunrise Time
                if (_spOutSunriseStartTime.LastValue != null)
                {
                    if ((DateTime)_spOutSunriseStartTime.LastValue != prayTimes.Sunrise)
                    {
                        _spOutSunriseStartTime.SendValue(prayTimes.Sunrise);
                        _spOutSunriseStartTime.LastValue = prayTimes.Sunrise;
                    }
                }
                else
                {
                    _spOutSunriseStartTime.SendValue(prayTimes.Sunrise);
                    _spOutSunriseStartTime.LastValue = prayTimes.Sunrise;
                }

                //Send Sunset Time
                if (_spOutSunsetStartTime.LastValue != null)
                {
                    if ((DateTime)_spOutSunsetStartTime.LastValue != prayTimes.Sunset)
                    {
                        _spOutSunsetStartTime.SendValue(prayTimes.Sunset);
                        _spOutSunsetStartTime.LastValue = prayTimes.Sunset;
                    }
                }
                else
                {
                    _spOutSunsetStartTime.SendValue(prayTimes.Sunset);
                    _spOutSunsetStartTime.LastValue = prayTimes.Sunset;
                }
                #endregion Sending PrayTimes

                #region Current PrayTime Active
                // Plain windows run from each time to that time plus Duration.
                TriggerActiveTimes(prayTimes);
                #endregion Current PrayTime Active

                #region Current PrayTime Active Offset
                // Offset windows shift both bounds by the current runtime offsets.
                TriggerActiveOffsetTimes(prayTimes);
                #endregion Current PrayTime Active Offset

                #region NextPrayTime + Countdown
                // The name is worked out before the countdown, which uses it to pick the target
                // time.
                string nextPrayer = TriggerNextPrayer(prayTimes);
                UpdateCountdown(prayTimes, nextPrayer);
                #endregion NextPrayTime + Countdown
            }
            catch (Exception e)
            {
                SimpleTrace.Error("PrayTime Component Error: " + e.Message);
            }
        }

        /// <summary>
        /// Sends the time left until the next prayer as a TimeSpan, measured on the configured
        /// zone's clock.
        /// </summary>
        private void UpdateCountdown(PrayTimes prayTimes, string nextPrayer)
        {
            DateTime now = DateTime.UtcNow;
            now = TimeZoneInfo.ConvertTime(now, PropertyTimezone.Tzi);
            TimeSpan timeDifference;
            timeDifference = new TimeSpan();

            #region Calculating CountdownTimeSpan
            // After Isha the target is the next morning's Fajr; before it, nextPrayer picks one of
            // today's times, and Fajr there means the early hours before today's Fajr.
            if (now.TimeOfDay > prayTimes.Isha.TimeOfDay)
            {
                #region After Isha time
                double dLaengengrad = GetLaengengrad();
                double dBreitengrad = GetBreitengrad();

                now = TimeZoneInfo.ConvertTime(DateTime.UtcNow, PropertyTimezone.Tzi);
                int year = now.Year;
                int month = now.Month;
                int day = now.Day;
                TimeSpan offset = PropertyTimezone.Tzi.GetUtcOffset(new DateTime(year, month, day));
                int utcOffsetinHour = offset.Hours;

                // The times are fetched again for today's date with the settings last applied in
                // CalcPrayTimes; they overwrite the fields of the passed object, and only Fajr's
                // clock time is used below.
                string[] PrayTime = _prayTimeCalculator.getDatePrayerTimes(year, month, day, dBreitengrad, dLaengengrad, utcOffsetinHour);
                if (PrayTime.Length == 7)
                {
                    //Update Pray Times
                    prayTimes.Fajr = DateTime.ParseExact(PrayTime[0], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    prayTimes.Sunrise = DateTime.ParseExact(PrayTime[1], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    prayTimes.Dhuhr = DateTime.ParseExact(PrayTime[2], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    prayTimes.Asr = DateTime.ParseExact(PrayTime[3], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    prayTimes.Sunset = DateTime.ParseExact(PrayTime[4], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    prayTimes.Maghrib = DateTime.ParseExact(PrayTime[5], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    prayTimes.Isha = DateTime.ParseExact(PrayTime[6], "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                }


                // Today's date with Fajr's clock time plus one day: at 22:30 with Fajr at 04:15
                // the target is 04:15 tomorrow and the difference 5 h 45 min.
                DateTime fajr = new DateTime(year, month, day, prayTimes.Fajr.Hour, prayTimes.Fajr.Minute, prayTimes.Fajr.Second).AddDays(1);
                fajr = TimeZoneInfo.ConvertTime(fajr, PropertyTimezone.Tzi, PropertyTimezone.Tzi);
                timeDifference = fajr - now;
                #endregion After Isha time
            }
            else
            {
                #region Before Isha Time
                switch (nextPrayer)
                {
                    case "Fajr":
                        // The parsed times carry the machine's date, so subtracting now gives the
                        // time left, e.g. Fajr 04:30 at 03:00 gives 1 h 30 min.
                        timeDifference = prayTimes.Fajr - now;
                        break;
                    case "Dhuhr":
                        timeDifference = prayTimes.Dhuhr - now;
                        break;
                    case "Asr":
                        timeDifference = prayTimes.Asr - now;
                        break;
                    case "Maghrib":
                        timeDifference = prayTimes.Maghrib - now;
                        break;
                    case "Isha":
                        timeDifference = prayTimes.Isha - now;
                        break;
                    default:
                        timeDifference = prayTimes.Isha - now;
                        break;
                }
                #endregion Before Isha Time
            }
            #endregion Calculating CountdownTimeSpan

            #region Cleanup and Send Countdown

            // Days are dropped and fractions cut: the first send keeps seconds, e.g. 1:23:45.6
            // becomes 1:23:45; later sends keep whole minutes, 1:23:00, matching the
            // minute-boundary ticks.
            if (_initialCountdown)
            {
                timeDifference = new TimeSpan(timeDifference.Hours, timeDifference.Minutes, timeDifference.Seconds);
            }
            else
            {
                timeDifference = new TimeSpan(timeDifference.Hours, timeDifference.Minutes, 0);
            }
            // Cleared after the first send, so later ticks drop the seconds.
            _initialCountdown = false;
            //Send CountdownValue
            _spOutNextPrayTimeCountdown.SendValue(timeDifference);

            #endregion Cleanup and Send Countdown
        }

        /// <summary>
        /// Publishes the next prayer's name when it changed and returns it; each GetNextPrayer call
        /// reads the clock again, so the returned name is computed separately from the one sent.
        /// </summary>
        private string TriggerNextPrayer(PrayTimes prayTimes)
        {
            #region Send NextPrayerName
            // With no recorded last value the name is sent unconditionally; otherwise only a
            // changed name is sent.
            if (_spOutNextPrayTimeName.LastValue != null)
            {
                if (!((string)_spOutNextPrayTimeName.LastValue).Equals(GetNextPrayer(prayTimes)))
                {
                    _spOutNextPrayTimeName.SendValue(GetNextPrayer(prayTimes));
                    _spOutNextPrayTimeName.LastValue = GetNextPrayer(prayTimes);
                }
            }
            else
            {
                _spOutNextPrayTimeName.SendValue(GetNextPrayer(prayTimes));
                _spOutNextPrayTimeName.LastValue = GetNextPrayer(prayTimes);
            }
            #endregion Send NextPrayerName
            return GetNextPrayer(prayTimes);
        }

        /// <summary>
        /// Picks the next of Dhuhr, Asr, Maghrib, Isha or Fajr from today's times; Sunrise and
        /// Sunset are never returned.
        /// </summary>
        private string GetNextPrayer(PrayTimes prayTimes)
        {
            // Uses the clock of the configured time zone, like the countdown.
            DateTime currentTime = TimeZoneInfo.ConvertTime(DateTime.UtcNow, PropertyTimezone.Tzi);

            // determine the next next namaz and its time
            if (TimeBetween(currentTime, prayTimes.Fajr.TimeOfDay, prayTimes.Dhuhr.TimeOfDay))
                return "Dhuhr";
            // Bounds are inclusive and checked in order, so exactly at Dhuhr the first test still
            // matches and the result stays Dhuhr.
            if (TimeBetween(currentTime, prayTimes.Dhuhr.TimeOfDay, prayTimes.Asr.TimeOfDay))
                return "Asr";
            if (TimeBetween(currentTime, prayTimes.Asr.TimeOfDay, prayTimes.Maghrib.TimeOfDay))
                return "Maghrib";
            if (TimeBetween(currentTime, prayTimes.Maghrib.TimeOfDay, prayTimes.Isha.TimeOfDay))
                return "Isha";

            // Reached after Isha and before Fajr; at 23:00 or 03:00 the result is Fajr.
            return "Fajr";
        }

        /// <summary>
        /// For each of the seven times, sends the configured start value while now lies in the
        /// shifted window and the end value outside it, only when that differs from the last sent
        /// value.
        /// </summary>
        private void TriggerActiveOffsetTimes(PrayTimes prayTimes)
        {
            // Duration is read once per call; each window spans time plus startOffset to time plus
            // Duration plus endOffset, in minutes.
            int dur = this.PropertyDuration;
            DateTime now = TimeZoneInfo.ConvertTime(DateTime.UtcNow, PropertyTimezone.Tzi);
            bool isActive = false;

            //Asr TimeWindow
            isActive = TimeBetween(now, TimeOffset(prayTimes.Asr.TimeOfDay, _startOffset), TimeOffset(prayTimes.Asr.TimeOfDay.Add(new TimeSpan(0, dur, 0)), _endOffset));
            // Example: Asr 15:30, Duration 10, start offset -5, end offset 5 gives 15:25 through
            // 15:45, both bounds included.
            if (_spOutAsrActiveOffset.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutAsrActiveOffset.LastValue != this.PropertyValueToSendOnStartAsr.DataPointValue)
                    {
                        _spOutAsrActiveOffset.SendValue(this.PropertyValueToSendOnStartAsr.DataPointValue);
                        _spOutAsrActiveOffset.LastValue = this.PropertyValueToSendOnStartAsr.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutAsrActiveOffset.LastValue != this.PropertyValueToSendOnEndAsr.DataPointValue)
                    {
                        _spOutAsrActiveOffset.SendValue(this.PropertyValueToSendOnEndAsr.DataPointValue);
                        _spOutAsrActiveOffset.LastValue = this.PropertyValueToSendOnEndAsr.DataPointValue;
                    }
                }
            }
            else
            {
                // With no recorded last value, the current state's value is sent unconditionally.
                if (isActive)
                {
                    _spOutAsrActiveOffset.SendValue(this.PropertyValueToSendOnStartAsr.DataPointValue);
                    _spOutAsrActiveOffset.LastValue = this.PropertyValueToSendOnStartAsr.DataPointValue;
                }
                else
                {
                    _spOutAsrActiveOffset.SendValue(this.PropertyValueToSendOnEndAsr.DataPointValue);
                    _spOutAsrActiveOffset.LastValue = this.PropertyValueToSendOnEndAsr.DataPointValue;
                }
            }

            //Dhuhr TimeWindow
            isActive = TimeBetween(now, TimeOffset(prayTimes.Dhuhr.TimeOfDay, _startOffset), TimeOffset(prayTimes.Dhuhr.TimeOfDay.Add(new TimeSpan(0, dur, 0)), _endOffset));
            // Dhuhr, Fajr, Isha, Maghrib, Sunrise and Sunset repeat the Asr logic with their own
            // outputs and configured values.
            if (_spOutDhuhrActiveOffset.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutDhuhrActiveOffset.LastValue != this.PropertyValueToSendOnStartDhuhr.DataPointValue)
                    {
                        _spOutDhuhrActiveOffset.SendValue(this.PropertyValueToSendOnStartDhuhr.DataPointValue);
                        _spOutDhuhrActiveOffset.LastValue = this.PropertyValueToSendOnStartDhuhr.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutDhuhrActiveOffset.LastValue != this.PropertyValueToSendOnEndDhuhr.DataPointValue)
                    {
                        _spOutDhuhrActiveOffset.SendValue(this.PropertyValueToSendOnEndDhuhr.DataPointValue);
                        _spOutDhuhrActiveOffset.LastValue = this.PropertyValueToSendOnEndDhuhr.DataPointValue;
                    }
                }
            }
            else
            {
                if (isActive)
                {
                    _spOutDhuhrActiveOffset.SendValue(this.PropertyValueToSendOnStartDhuhr.DataPointValue);
                    _spOutDhuhrActiveOffset.LastValue = this.PropertyValueToSendOnStartDhuhr.DataPointValue;
                }
                else
                {
                    _spOutDhuhrActiveOffset.SendValue(this.PropertyValueToSendOnEndDhuhr.DataPointValue);
                    _spOutDhuhrActiveOffset.LastValue = this.PropertyValueToSendOnEndDhuhr.DataPointValue;
                }
            }

            //Fajr TimeWindow
            isActive = TimeBetween(now, TimeOffset(prayTimes.Fajr.TimeOfDay, _startOffset), TimeOffset(prayTimes.Fajr.TimeOfDay.Add(new TimeSpan(0, dur, 0)), _endOffset));
            if (_spOutFajrActiveOffset.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutFajrActiveOffset.LastValue != this.PropertyValueToSendOnStartFajr.DataPointValue)
                    {
                        _spOutFajrActiveOffset.SendValue(this.PropertyValueToSendOnStartFajr.DataPointValue);
                        _spOutFajrActiveOffset.LastValue = this.PropertyValueToSendOnStartFajr.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutFajrActiveOffset.LastValue != this.PropertyValueToSendOnEndFajr.DataPointValue)
                    {
                        _spOutFajrActiveOffset.SendValue(this.PropertyValueToSendOnEndFajr.DataPointValue);
                        _spOutFajrActiveOffset.LastValue = this.PropertyValueToSendOnEndFajr.DataPointValue;
                    }
                }
            }
            else
            {
                if (isActive)
                {
                    _spOutFajrActiveOffset.SendValue(this.PropertyValueToSendOnStartFajr.DataPointValue);
                    _spOutFajrActiveOffset.LastValue = this.PropertyValueToSendOnStartFajr.DataPointValue;
                }
                else
                {
                    _spOutFajrActiveOffset.SendValue(this.PropertyValueToSendOnEndFajr.DataPointValue);
                    _spOutFajrActiveOffset.LastValue = this.PropertyValueToSendOnEndFajr.DataPointValue;
                }
            }

            //Isha TimeWindow
            isActive = TimeBetween(now, TimeOffset(prayTimes.Isha.TimeOfDay, _startOffset), TimeOffset(prayTimes.Isha.TimeOfDay.Add(new TimeSpan(0, dur, 0)), _endOffset));
            if (_spOutIshaActiveOffset.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutIshaActiveOffset.LastValue != this.PropertyValueToSendOnStartIsha.DataPointValue)
                    {
                        _spOutIshaActiveOffset.SendValue(this.PropertyValueToSendOnStartIsha.DataPointValue);
                        _spOutIshaActiveOffset.LastValue = this.PropertyValueToSendOnStartIsha.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutIshaActiveOffset.LastValue != this.PropertyValueToSendOnEndIsha.DataPointValue)
                    {
                        _spOutIshaActiveOffset.SendValue(this.PropertyValueToSendOnEndIsha.DataPointValue);
                        _spOutIshaActiveOffset.LastValue = this.PropertyValueToSendOnEndIsha.DataPointValue;
                    }
                }
            }
            else
            {
                if (isActive)
                {
                    _spOutIshaActiveOffset.SendValue(this.PropertyValueToSendOnStartIsha.DataPointValue);
                    _spOutIshaActiveOffset.LastValue = this.PropertyValueToSendOnStartIsha.DataPointValue;
                }
                else
                {
                    _spOutIshaActiveOffset.SendValue(this.PropertyValueToSendOnEndIsha.DataPointValue);
                    _spOutIshaActiveOffset.LastValue = this.PropertyValueToSendOnEndIsha.DataPointValue;
                }
            }

            //Maghrib TimeWindow
            isActive = TimeBetween(now, TimeOffset(prayTimes.Maghrib.TimeOfDay, _startOffset), TimeOffset(prayTimes.Maghrib.TimeOfDay.Add(new TimeSpan(0, dur, 0)), _endOffset));
            if (_spOutMaghribActiveOffset.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutMaghribActiveOffset.LastValue != this.PropertyValueToSendOnStartMaghrib.DataPointValue)
                    {
                        _spOutMaghribActiveOffset.SendValue(this.PropertyValueToSendOnStartMaghrib.DataPointValue);
                        _spOutMaghribActiveOffset.LastValue = this.PropertyValueToSendOnStartMaghrib.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutMaghribActiveOffset.LastValue != this.PropertyValueToSendOnEndMaghrib.DataPointValue)
                    {
                        _spOutMaghribActiveOffset.SendValue(this.PropertyValueToSendOnEndMaghrib.DataPointValue);
                        _spOutMaghribActiveOffset.LastValue = this.PropertyValueToSendOnEndMaghrib.DataPointValue;
                    }
                }
            }
            else
            {
                if (isActive)
                {
                    _spOutMaghribActiveOffset.SendValue(this.PropertyValueToSendOnStartMaghrib.DataPointValue);
                    _spOutMaghribActiveOffset.LastValue = this.PropertyValueToSendOnStartMaghrib.DataPointValue;
                }
                else
                {
                    _spOutMaghribActiveOffset.SendValue(this.PropertyValueToSendOnEndMaghrib.DataPointValue);
                    _spOutMaghribActiveOffset.LastValue = this.PropertyValueToSendOnEndMaghrib.DataPointValue;
                }
            }

            //Sunrise TimeWindow
            isActive = TimeBetween(now, TimeOffset(prayTimes.Sunrise.TimeOfDay, _startOffset), TimeOffset(prayTimes.Sunrise.TimeOfDay.Add(new TimeSpan(0, dur, 0)), _endOffset));
            if (_spOutSunriseActiveOffset.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutSunriseActiveOffset.LastValue != this.PropertyValueToSendOnStartSunrise.DataPointValue)
                    {
                        _spOutSunriseActiveOffset.SendValue(this.PropertyValueToSendOnStartSunrise.DataPointValue);
                        _spOutSunriseActiveOffset.LastValue = this.PropertyValueToSendOnStartSunrise.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutSunriseActiveOffset.LastValue != this.PropertyValueToSendOnEndSunrise.DataPointValue)
                    {
                        _spOutSunriseActiveOffset.SendValue(this.PropertyValueToSendOnEndSunrise.DataPointValue);
                        _spOutSunriseActiveOffset.LastValue = this.PropertyValueToSendOnEndSunrise.DataPointValue;
                    }
                }
            }
            else
            {
                if (isActive)
                {
                    _spOutSunriseActiveOffset.SendValue(this.PropertyValueToSendOnStartSunrise.DataPointValue);
                    _spOutSunriseActiveOffset.LastValue = this.PropertyValueToSendOnStartSunrise.DataPointValue;
                }
                else
                {
                    _spOutSunriseActiveOffset.SendValue(this.PropertyValueToSendOnEndSunrise.DataPointValue);
                    _spOutSunriseActiveOffset.LastValue = this.PropertyValueToSendOnEndSunrise.DataPointValue;
                }
            }

            //Sunset TimeWindow
            isActive = TimeBetween(now, TimeOffset(prayTimes.Sunset.TimeOfDay, _startOffset), TimeOffset(prayTimes.Sunset.TimeOfDay.Add(new TimeSpan(0, dur, 0)), _endOffset));
            if (_spOutSunsetActiveOffset.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutSunsetActiveOffset.LastValue != this.PropertyValueToSendOnStartSunset.DataPointValue)
                    {
                        _spOutSunsetActiveOffset.SendValue(this.PropertyValueToSendOnStartSunset.DataPointValue);
                        _spOutSunsetActiveOffset.LastValue = this.PropertyValueToSendOnStartSunset.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutSunsetActiveOffset.LastValue != this.PropertyValueToSendOnEndSunset.DataPointValue)
                    {
                        _spOutSunsetActiveOffset.SendValue(this.PropertyValueToSendOnEndSunset.DataPointValue);
                        _spOutSunsetActiveOffset.LastValue = this.PropertyValueToSendOnEndSunset.DataPointValue;
                    }
                }
            }
            else
            {
                if (isActive)
                {
                    _spOutSunsetActiveOffset.SendValue(this.PropertyValueToSendOnStartSunset.DataPointValue);
                    _spOutSunsetActiveOffset.LastValue = this.PropertyValueToSendOnStartSunset.DataPointValue;
                }
                else
                {
                    _spOutSunsetActiveOffset.SendValue(this.PropertyValueToSendOnEndSunset.DataPointValue);
                    _spOutSunsetActiveOffset.LastValue = this.PropertyValueToSendOnEndSunset.DataPointValue;
                }
            }
        }

        /// <summary>
        /// Moves a time of day by offset minutes in either direction: 15:30 with -5 gives 15:25,
        /// with 5 gives 15:35.
        /// </summary>
        private TimeSpan TimeOffset(TimeSpan timeSpan, int offset)
        {
            if (offset >= 0)
            {
                return timeSpan.Add(new TimeSpan(0, offset, 0));
            }
            else
            {
                return timeSpan.Subtract(new TimeSpan(0, Math.Abs(offset), 0));
            }

        }

        /// <summary>
        /// Same send logic as TriggerActiveOffsetTimes, but with unshifted windows from each time
        /// to that time plus Duration, bounds included; the offsets play no part here.
        /// </summary>
        private void TriggerActiveTimes(PrayTimes prayTimes)
        {
            int dur = this.PropertyDuration;
            DateTime now = TimeZoneInfo.ConvertTime(DateTime.UtcNow, PropertyTimezone.Tzi);
            bool isActive = false;

            //Asr TimeWindow
            isActive = TimeBetween(now, prayTimes.Asr.TimeOfDay, prayTimes.Asr.TimeOfDay.Add(new TimeSpan(0, dur, 0)));
            // When a last value is recorded, only a change of state or of the configured value
            // leads to a send; otherwise the current value is sent outright.
            if (_spOutAsrActive.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutAsrActive.LastValue != this.PropertyValueToSendOnStartAsr.DataPointValue)
                    {
                        _spOutAsrActive.SendValue(this.PropertyValueToSendOnStartAsr.DataPointValue);
                        _spOutAsrActive.LastValue = this.PropertyValueToSendOnStartAsr.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutAsrActive.LastValue != this.PropertyValueToSendOnEndAsr.DataPointValue)
                    {
                        _spOutAsrActive.SendValue(this.PropertyValueToSendOnEndAsr.DataPointValue);
                        _spOutAsrActive.LastValue = this.PropertyValueToSendOnEndAsr.DataPointValue;
                    }
                }
            }
            else
            {
                if (isActive)
                {
                    _spOutAsrActive.SendValue(this.PropertyValueToSendOnStartAsr.DataPointValue);
                    _spOutAsrActive.LastValue = this.PropertyValueToSendOnStartAsr.DataPointValue;
                }
                else
                {
                    _spOutAsrActive.SendValue(this.PropertyValueToSendOnEndAsr.DataPointValue);
                    _spOutAsrActive.LastValue = this.PropertyValueToSendOnEndAsr.DataPointValue;
                }
            }

            //Dhuhr TimeWindow
            isActive = TimeBetween(now, prayTimes.Dhuhr.TimeOfDay, prayTimes.Dhuhr.TimeOfDay.Add(new TimeSpan(0, dur, 0)));
            // Example: Dhuhr 13:05 with Duration 10 is active from 13:05 through 13:15; the tick
            // at 13:16 sends the end value.
            if (_spOutDhuhrActive.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutDhuhrActive.LastValue != this.PropertyValueToSendOnStartDhuhr.DataPointValue)
                    {
                        _spOutDhuhrActive.SendValue(this.PropertyValueToSendOnStartDhuhr.DataPointValue);
                        _spOutDhuhrActive.LastValue = this.PropertyValueToSendOnStartDhuhr.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutDhuhrActive.LastValue != this.PropertyValueToSendOnEndDhuhr.DataPointValue)
                    {
                        _spOutDhuhrActive.SendValue(this.PropertyValueToSendOnEndDhuhr.DataPointValue);
                        _spOutDhuhrActive.LastValue = this.PropertyValueToSendOnEndDhuhr.DataPointValue;
                    }
                }
            }
            else
            {
                if (isActive)
                {
                    _spOutDhuhrActive.SendValue(this.PropertyValueToSendOnStartDhuhr.DataPointValue);
                    _spOutDhuhrActive.LastValue = this.PropertyValueToSendOnStartDhuhr.DataPointValue;
                }
                else
                {
                    _spOutDhuhrActive.SendValue(this.PropertyValueToSendOnEndDhuhr.DataPointValue);
                    _spOutDhuhrActive.LastValue = this.PropertyValueToSendOnEndDhuhr.DataPointValue;
                }
            }

            //Fajr TimeWindow
            isActive = TimeBetween(now, prayTimes.Fajr.TimeOfDay, prayTimes.Fajr.TimeOfDay.Add(new TimeSpan(0, dur, 0)));
            if (_spOutFajrActive.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutFajrActive.LastValue != this.PropertyValueToSendOnStartFajr.DataPointValue)
                    {
                        _spOutFajrActive.SendValue(this.PropertyValueToSendOnStartFajr.DataPointValue);
                        _spOutFajrActive.LastValue = this.PropertyValueToSendOnStartFajr.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutFajrActive.LastValue != this.PropertyValueToSendOnEndFajr.DataPointValue)
                    {
                        _spOutFajrActive.SendValue(this.PropertyValueToSendOnEndFajr.DataPointValue);
                        _spOutFajrActive.LastValue = this.PropertyValueToSendOnEndFajr.DataPointValue;
                    }
                }
            }
            else
            {
                if (isActive)
                {
                    _spOutFajrActive.SendValue(this.PropertyValueToSendOnStartFajr.DataPointValue);
                    _spOutFajrActive.LastValue = this.PropertyValueToSendOnStartFajr.DataPointValue;
                }
                else
                {
                    _spOutFajrActive.SendValue(this.PropertyValueToSendOnEndFajr.DataPointValue);
                    _spOutFajrActive.LastValue = this.PropertyValueToSendOnEndFajr.DataPointValue;
                }
            }

            //Isha TimeWindow
            isActive = TimeBetween(now, prayTimes.Isha.TimeOfDay, prayTimes.Isha.TimeOfDay.Add(new TimeSpan(0, dur, 0)));
            if (_spOutIshaActive.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutIshaActive.LastValue != this.PropertyValueToSendOnStartIsha.DataPointValue)
                    {
                        _spOutIshaActive.SendValue(this.PropertyValueToSendOnStartIsha.DataPointValue);
                        _spOutIshaActive.LastValue = this.PropertyValueToSendOnStartIsha.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutIshaActive.LastValue != this.PropertyValueToSendOnEndIsha.DataPointValue)
                    {
                        _spOutIshaActive.SendValue(this.PropertyValueToSendOnEndIsha.DataPointValue);
                        _spOutIshaActive.LastValue = this.PropertyValueToSendOnEndIsha.DataPointValue;
                    }
                }
            }
            else
            {
                if (isActive)
                {
                    _spOutIshaActive.SendValue(this.PropertyValueToSendOnStartIsha.DataPointValue);
                    _spOutIshaActive.LastValue = this.PropertyValueToSendOnStartIsha.DataPointValue;
                }
                else
                {
                    _spOutIshaActive.SendValue(this.PropertyValueToSendOnEndIsha.DataPointValue);
                    _spOutIshaActive.LastValue = this.PropertyValueToSendOnEndIsha.DataPointValue;
                }
            }

            //Maghrib TimeWindow
            isActive = TimeBetween(now, prayTimes.Maghrib.TimeOfDay, prayTimes.Maghrib.TimeOfDay.Add(new TimeSpan(0, dur, 0)));
            if (_spOutMaghribActive.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutMaghribActive.LastValue != this.PropertyValueToSendOnStartMaghrib.DataPointValue)
                    {
                        _spOutMaghribActive.SendValue(this.PropertyValueToSendOnStartMaghrib.DataPointValue);
                        _spOutMaghribActive.LastValue = this.PropertyValueToSendOnStartMaghrib.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutMaghribActive.LastValue != this.PropertyValueToSendOnEndMaghrib.DataPointValue)
                    {
                        _spOutMaghribActive.SendValue(this.PropertyValueToSendOnEndMaghrib.DataPointValue);
                        _spOutMaghribActive.LastValue = this.PropertyValueToSendOnEndMaghrib.DataPointValue;
                    }
                }
            }
            else
            {
                if (isActive)
                {
                    _spOutMaghribActive.SendValue(this.PropertyValueToSendOnStartMaghrib.DataPointValue);
                    _spOutMaghribActive.LastValue = this.PropertyValueToSendOnStartMaghrib.DataPointValue;
                }
                else
                {
                    _spOutMaghribActive.SendValue(this.PropertyValueToSendOnEndMaghrib.DataPointValue);
                    _spOutMaghribActive.LastValue = this.PropertyValueToSendOnEndMaghrib.DataPointValue;
                }
            }

            //Sunrise TimeWindow
            isActive = TimeBetween(now, prayTimes.Sunrise.TimeOfDay, prayTimes.Sunrise.TimeOfDay.Add(new TimeSpan(0, dur, 0)));
            if (_spOutSunriseActive.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutSunriseActive.LastValue != this.PropertyValueToSendOnStartSunrise.DataPointValue)
                    {
                        _spOutSunriseActive.SendValue(this.PropertyValueToSendOnStartSunrise.DataPointValue);
                        _spOutSunriseActive.LastValue = this.PropertyValueToSendOnStartSunrise.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutSunriseActive.LastValue != this.PropertyValueToSendOnEndSunrise.DataPointValue)
                    {
                        _spOutSunriseActive.SendValue(this.PropertyValueToSendOnEndSunrise.DataPointValue);
                        _spOutSunriseActive.LastValue = this.PropertyValueToSendOnEndSunrise.DataPointValue;
                    }
                }
            }
            else
            {
                if (isActive)
                {
                    _spOutSunriseActive.SendValue(this.PropertyValueToSendOnStartSunrise.DataPointValue);
                    _spOutSunriseActive.LastValue = this.PropertyValueToSendOnStartSunrise.DataPointValue;
                }
                else
                {
                    _spOutSunriseActive.SendValue(this.PropertyValueToSendOnEndSunrise.DataPointValue);
                    _spOutSunriseActive.LastValue = this.PropertyValueToSendOnEndSunrise.DataPointValue;
                }
            }

            //Sunset TimeWindow
            isActive = TimeBetween(now, prayTimes.Sunset.TimeOfDay, prayTimes.Sunset.TimeOfDay.Add(new TimeSpan(0, dur, 0)));
            if (_spOutSunsetActive.LastValue != null)
            {
                if (isActive)
                {
                    if (_spOutSunsetActive.LastValue != this.PropertyValueToSendOnStartSunset.DataPointValue)
                    {
                        _spOutSunsetActive.SendValue(this.PropertyValueToSendOnStartSunset.DataPointValue);
                        _spOutSunsetActive.LastValue = this.PropertyValueToSendOnStartSunset.DataPointValue;
                    }
                }
                else
                {
                    if (_spOutSunsetActive.LastValue != this.PropertyValueToSendOnEndSunset.DataPointValue)
                    {
                        _spOutSunsetActive.SendValue(this.PropertyValueToSendOnEndSunset.DataPointValue);
                        _spOutSunsetActive.LastValue = this.PropertyValueToSendOnEndSunset.DataPointValue;
                    }
                }
            }
            else
            {
                if (isActive)
                {
                    _spOutSunsetActive.SendValue(this.PropertyValueToSendOnStartSunset.DataPointValue);
                    _spOutSunsetActive.LastValue = this.PropertyValueToSendOnStartSunset.DataPointValue;
                }
                else
                {
                    _spOutSunsetActive.SendValue(this.PropertyValueToSendOnEndSunset.DataPointValue);
                    _spOutSunsetActive.LastValue = this.PropertyValueToSendOnEndSunset.DataPointValue;
                }
            }
        }



        /// <summary>
        /// Tests whether the time of day of datetime lies within start..end, both included, also
        /// for windows that cross midnight. Example: start 23:55, end 00:05; at 00:02 the test end
        /// &lt; now fails, so the result is true, and at 12:00 both end &lt; now and now &lt; start
        /// hold, so it is false.
        /// </summary>
        private bool TimeBetween(DateTime datetime, TimeSpan start, TimeSpan end)
        {
            // convert datetime to a TimeSpan
            TimeSpan now = datetime.TimeOfDay;
            // see if start comes before end
            if (start < end)
                return start <= now && now <= end;
            // start is after end, so do the inverse comparison
            return !(end < now && now < start);
        }

        /// <summary>
        /// Runs on a timer thread at local midnight: recalculates and sends if the day of month
        /// differs from _dayOfLastDayReset, then aims the timer at the next midnight.
        /// </summary>
        private void timerElapsed_Midnight(object sender, ElapsedEventArgs e)
        {
            //if new day send the new times
            if (this._dayOfLastDayReset != DateTime.Now.Day)
            {
                UpdatePrayTimesSPs();
            }

            // re-schedule timer for next midnight
            SetDayTimerToMidnight();
        }

        /// <summary>
        /// Parses a coordinate string, accepting a comma or a dot as decimal separator; text that
        /// fails to parse gives 0.
        /// </summary>
        private double ConvertStringToDouble(string sVal)
        {
            // Example: "48,137" becomes "48.137" and parses to 48.137; "1,234.5" becomes
            // "1.234.5", fails and yields 0.
            sVal = sVal.Replace(",", ".");

            double res = 0;
            if (!double.TryParse(sVal,
                               System.Globalization.NumberStyles.Float,
                               System.Globalization.CultureInfo.CreateSpecificCulture("en-US"),
                               out res))
            {
                res = 0;
            }
            return res;
        }

        /// <summary>
        /// Latitude as a number; CalcPrayTimes and UpdateCountdown pass it as the calculator's
        /// latitude argument.
        /// </summary>
        private double GetBreitengrad()
        {
            return ConvertStringToDouble(this.PropertyPosition.Latitude);
        }

        /// <summary>
        /// Longitude as a number, parsed the same way as the latitude.
        /// </summary>
        private double GetLaengengrad()
        {
            return ConvertStringToDouble(this.PropertyPosition.Longitude);
        }
    }
}
