/*
 * Computes each day's sunrise and sunset for a configured location and time zone, publishes these
 * times and their offset variants as shared properties, and sends configured switch values once a
 * day as each moment passes. Once every component is on, a background task starts two timers,
 * loads the offsets and computes the day's times. It then either fires the events that have
 * already passed or marks them done without sending. A one-minute timer recomputes the times when
 * the day of month changes and checks four per-day flags; a second timer, whose interval is a
 * configured number of minutes, publishes sun elevation, azimuth and moon data. The offset inputs
 * can change at run time through shared-property handlers, and turning off, stopping simulation or
 * disposing stops both timers on a background task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.DataPoint;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Resources;
using Sydefen.Definitions.AstroTimer;

namespace Sydefen.ComponentProvider.Components.AstroTimer
{
    /// <summary>
    /// Keeps the day's computed times, the current offsets and four once-per-day flags, which are
    /// read and written by the startup task, the minute timer thread and the offset handlers.
    /// </summary>
    public class AstroTimerComponent : SydefenComponent
    {

        #region Constants

        /// <summary>
        /// Publishes sun position on each tick; StartUpdateTimer creates it and StopUpdateTimer
        /// sets it back to null.
        /// </summary>
        private Timer _updateTimer = null;
        /// <summary>
        /// Ticks every 60 s to detect a new day and to fire due switch events.
        /// </summary>
        private Timer _minuteTimer = null;
        /// <summary>
        /// Today's sunrise as local time in the configured zone, set by CalcSunriseSunset; the
        /// offset moment is this value plus _sunriseOffset minutes.
        /// </summary>
        private DateTime _sunrise;
        private DateTime _sunset;
        /// <summary>
        /// Minutes added to sunrise and may be negative, giving a moment before sunrise. It is
        /// loaded from PropertySunriseOffset at startup and replaced by the SunriseOffset input.
        /// </summary>
        private int _sunriseOffset;
        private int _sunsetOffset;
        /// <summary>
        /// Once-per-day guards: true means the matching switch value was sent, or deliberately
        /// skipped, today; all four are cleared when the day changes.
        /// </summary>
        private bool _sunriseSet = false;
        private bool _sunriseOffsetSet = false;
        private bool _sunsetSet = false;
        private bool _sunsetOffsetSet = false;
        /// <summary>
        /// Day of month last seen by the minute timer, captured when the instance is built; a
        /// change triggers the daily reset and recomputation.
        /// </summary>
        private int LastDay = DateTime.Now.Day;
        /// <summary>
        /// Outputs registered in InitStaticProperties; switch outputs carry the configured data
        /// point values and time outputs carry DateTime values.
        /// </summary>
        private SharedProperty _spOutSunriseSwitch;
        private SharedProperty _spOutSunriseSwitchOffset;
        private SharedProperty _spOutSunriseTime;
        private SharedProperty _spOutSunsetSwitch;
        private SharedProperty _spOutSunsetSwitchOffset;
        private SharedProperty _spOutSunsetTime;

        // property in
        private SharedProperty _spInOutSunriseOffset;
        /// <summary>
        /// Both offset properties are inputs whose handlers update the offsets, and also outputs on
        /// which the startup task echoes the current offsets when send-at-startup is on.
        /// </summary>
        private SharedProperty _spInOutSunsetOffset;

        // property out
        private SharedProperty _spOutSunriseOffsetTime;
        /// <summary>
        /// Carry sunrise and sunset shifted by the current offsets, sent by PrintSunriseSunset.
        /// </summary>
        private SharedProperty _spOutSunsetOffsetTime;
        /// <summary>
        /// Sun and moon outputs, sent only by CalcAndPrintSunPosition.
        /// </summary>
        private SharedProperty _spOutSunPosition;
        private SharedProperty _spOutSunAzimuth;
        private SharedProperty _spOutSunHours;
        private SharedProperty _spOutSunAzimuthNorth;
        private SharedProperty _spOutMoonVisibleArea;
        private SharedProperty _spOutMoonPhaseNumber;

        #endregion



        #region Component Propeties



        /// <summary>
        /// Zone used to convert the UTC sunrise and sunset into local times; it defaults to the
        /// machine's local zone.
        /// </summary>
        public TimeZoneInfoSurrogate PropertyTimezone
        {
            get { return (TimeZoneInfoSurrogate)GetValue("Timezone"); }
            set { SetValue("Timezone", value); }
        }

        /// <summary>
        /// Latitude and longitude held as strings and parsed by GetBreitengrad and GetLaengengrad.
        /// </summary>
        public LocationSettings PropertyPosition
        {
            get { return (LocationSettings)GetValue("Position"); }
            set { SetValue("Position", value); }

        }

        /// <summary>
        /// Interval in minutes between sun position outputs; 0 leaves the update timer unstarted.
        /// It is read only when StartUpdateTimer runs.
        /// </summary>
        public int PropertyUpdateInterval
        {
            get { return (int)GetValue("SunPositionOutputInterval"); }
            set { SetValue("SunPositionOutputInterval", value); }
        }

        /// <summary>
        /// Value sent on SunriseSwitch when sunrise passes; it defaults to true, while the sunset
        /// counterparts default to false.
        /// </summary>
        public DataPointDataEdit PropertyValueToSendOnSunrise
        {
            get { return (DataPointDataEdit)GetValue("ValueToSendOnSunrise"); }
            set { SetValue("ValueToSendOnSunrise", value); }
        }

        public DataPointDataEdit PropertyValueToSendOnSunriseOffset
        {
            get { return (DataPointDataEdit)GetValue("ValueToSendOnSunriseOffset"); }
            set { SetValue("ValueToSendOnSunriseOffset", value); }
        }

        public DataPointDataEdit PropertyValueToSendOnSunset
        {
            get { return (DataPointDataEdit)GetValue("ValueToSendOnSunset"); }
            set { SetValue("ValueToSendOnSunset", value); }
        }

        public DataPointDataEdit PropertyValueToSendOnSunsetOffset
        {
            get { return (DataPointDataEdit)GetValue("ValueToSendOnSunsetOffset"); }
            set { SetValue("ValueToSendOnSunsetOffset", value); }
        }

        /// <summary>
        /// Minutes added to sunset; copied into _sunsetOffset only at startup.
        /// </summary>
        public int PropertySunsetOffset
        {
            get { return (int)GetValue("PropertySunsetOffset"); }
            set { SetValue("PropertySunsetOffset", value); }
        }

        public int PropertySunriseOffset
        {
            get { return (int)GetValue("PropertySunriseOffset"); }
            set { SetValue("PropertySunriseOffset", value); }
        }

        /// <summary>
        /// When true, startup fires at once every event that has already passed today; when false,
        /// such events are marked done without sending.
        /// </summary>
        public bool PropertySendAtStartup
        {
            get { return (bool)GetValue("PropertySendAtStartup"); }
            set { SetValue("PropertySendAtStartup", value); }
        }

        #endregion



        #region Constructor

        public AstroTimerComponent()
            : base()
        {

        }

        #endregion

        #region Init

        /// <summary>
        /// Registers the persisted properties with defaults, then the shared outputs and the two
        /// offset inputs.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // The default is built from the local zone's id.
            AddProperty("Timezone",typeof(TimeZoneInfoSurrogate),0,TimeZoneInfoSurrogate.Create(TimeZoneInfo.Local.Id));
            AddProperty("Position", typeof(LocationSettings), 0, new LocationSettings());       
            AddProperty("SunPositionOutputInterval", typeof(int), 0, 10);
            AddProperty("ValueToSendOnSunrise", typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            // Assigning through the setter stores a second instance, distinct from the one passed
            // as the default.
            PropertyValueToSendOnSunrise = new DataPointDataEdit(new DataPointBooleanValue(true));
            AddProperty("ValueToSendOnSunriseOffset", typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(true)));
            PropertyValueToSendOnSunriseOffset = new DataPointDataEdit(new DataPointBooleanValue(true));
            AddProperty("ValueToSendOnSunset", typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(false)));
            PropertyValueToSendOnSunset = new DataPointDataEdit(new DataPointBooleanValue(false));
            AddProperty("ValueToSendOnSunsetOffset", typeof(DataPointDataEdit), 0, new DataPointDataEdit(new DataPointBooleanValue(false)));
            PropertyValueToSendOnSunsetOffset = new DataPointDataEdit(new DataPointBooleanValue(false));            
            AddProperty("PropertySunsetOffset", typeof(int), 0, 0);
            AddProperty("PropertySunriseOffset", typeof(int), 0, 0);
            AddProperty("PropertySendAtStartup", typeof(bool), 0, false);

            // Each output is registered under this component's ID, and its handle is kept in a
            // field for later SendValue calls.
            _spOutSunriseSwitch = SharedProperties.AddSharedProperty(GetID, "SunriseSwitch", typeof(DataPointValue), null, true);
            _spOutSunriseSwitchOffset = SharedProperties.AddSharedProperty(GetID, "SunriseOffsetSwitch", typeof(DataPointValue), null, true);
            _spOutSunriseTime = SharedProperties.AddSharedProperty(GetID, "SunriseTime", typeof(DateTime), null, true);

            _spOutSunsetSwitch = SharedProperties.AddSharedProperty(GetID, "SunsetSwitch", typeof(DataPointValue), null, true);
            _spOutSunsetSwitchOffset = SharedProperties.AddSharedProperty(GetID, "SunsetOffsetSwitch", typeof(DataPointValue), null, true);
            _spOutSunsetTime = SharedProperties.AddSharedProperty(GetID, "SunsetTime", typeof(DateTime), null, true);

            _spOutSunPosition = SharedProperties.AddSharedProperty(GetID, "SunPosition", typeof(double), null, true);
            _spOutSunAzimuth = SharedProperties.AddSharedProperty(GetID, "SunAzimuth", typeof(double), null, true);
            _spOutSunAzimuthNorth = SharedProperties.AddSharedProperty(GetID, "SunAzimuthNorth", typeof(double), null, true);
            _spOutMoonVisibleArea = SharedProperties.AddSharedProperty(GetID, "MoonVisibleArea", typeof(double), null, true);
            _spOutMoonPhaseNumber = SharedProperties.AddSharedProperty(GetID, "MoonPhaseNumber", typeof(int), null, true);
            _spOutSunHours = SharedProperties.AddSharedProperty(GetID, "SunHours", typeof(float), null, true);

            // The offset inputs accept int, float or DataPointValue and pass incoming values to
            // SPHandler_SunriseOffset and SPHandler_SunsetOffset.
            _spInOutSunriseOffset = SharedProperties.AddSharedProperty(GetID, "SunriseOffset", typeof(int), new Type[] { typeof(int), typeof(float), typeof(DataPointValue) }, SPHandler_SunriseOffset, null, true, false);
            _spInOutSunsetOffset = SharedProperties.AddSharedProperty(GetID, "SunsetOffset", typeof(int), new Type[] { typeof(int), typeof(float), typeof(DataPointValue) }, SPHandler_SunsetOffset, null, true, false);
            _spOutSunriseOffsetTime = SharedProperties.AddSharedProperty(GetID, "SunriseOffsetTime", typeof(DateTime), null, true);
            _spOutSunsetOffsetTime = SharedProperties.AddSharedProperty(GetID, "SunsetOffsetTime", typeof(DateTime), null, true);
        }

        /// <summary>
        /// Lets the base class handle the property first; the name is dispatched here only when the
        /// base returns false. An unknown name leaves the result false, and each handler returns
        /// false and traces the exception when the value can't be converted.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool bRes = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!bRes)
            {
                switch (sInternalPropertyName)
                {
                    case "Timezone":
                        bRes = TriggerTimezone(value, ref errorMessage);
                        break;
                    case "Position":
                        bRes = TriggerPosition(value, ref errorMessage);
                        break;
                    case "SunPositionOutputInterval":
                        bRes = TriggerUpdateInterval(value, ref errorMessage);
                        break;
                    case "ValueToSendOnSunrise":
                        bRes = TriggerValueToSendOnSunrise(value, ref errorMessage);
                        break;
                    case "ValueToSendOnSunriseOffset":
                        bRes = TriggerValueToSendOnSunriseOffset(value, ref errorMessage);
                        break;
                    case "ValueToSendOnSunset":
                        bRes = TriggerValueToSendOnSunset(value, ref errorMessage);
                        break;
                    case "ValueToSendOnSunsetOffset":
                        bRes = TriggerValueToSendOnSunsetOffset(value, ref errorMessage);
                        break;
                    case "PropertySunsetOffset":
                        bRes = TriggerSunsetOffset(value, ref errorMessage);
                        break;
                    case "PropertySunriseOffset":
                        bRes = TriggerSunriseOffset(value, ref errorMessage);
                        break;
                    case "PropertySendAtStartup":
                        bRes = TriggerSendAtStartup(value, ref errorMessage);
                        break;
                }
            }

            return bRes;
        }

        /// <summary>
        /// A null value is accepted and leaves the setting unchanged; any non-bool value throws on
        /// the cast and yields false without an error message.
        /// </summary>
        private bool TriggerSendAtStartup(object value, ref string errorMessage)
        {
            bool bRes = false;
            try
            {
                if (value != null)
                {
                    PropertySendAtStartup = (bool)value;
                }

                bRes = true;

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bRes;
        }


        /// <summary>
        /// Accepts either a surrogate or a raw TimeZoneInfo and always stores a new surrogate that
        /// wraps it. Null returns true without a change; any other type fails the cast and returns
        /// false.
        /// </summary>
        private bool TriggerTimezone(object value, ref string errorMessage)
        {
            bool bRes = false;
            try
            {
                if (value != null)
                {
                    // The editor sends a TimeZoneInfo; a stored value is a TimeZoneInfoSurrogate.
                    TimeZoneInfo tzi = value is TimeZoneInfoSurrogate ? ((TimeZoneInfoSurrogate)value).Tzi : (TimeZoneInfo)value;
                    PropertyTimezone = new TimeZoneInfoSurrogate() { Tzi = tzi };
                }

                bRes = true;

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bRes;
        }

        /// <summary>
        /// A null or wrongly typed value throws inside the try, so false is returned together with
        /// the exception message in errorMessage.
        /// </summary>
        public bool TriggerPosition(object value, ref string errorMessage)
        {
            bool bRes = false;

            try
            {
                // Der Default Wert wird nur einmalig gesetzt.
                // Da aber, das Objekt per Referenz aufbewahrt wird, wird jede Änderung auch am Originalobjekt gemacht
                // Deswegen, hier ein Clone machen, so daß das Default Object immer auf die initialen Werte gesetzt erhalten bleibt
                PropertyPosition = (LocationSettings)((LocationSettings)value).Clone();
                bRes = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return bRes;
        }

        /// <summary>
        /// Convert.ToUInt16 throws for negative values or values above 65535, so these return
        /// false. The running update timer isn't restarted here; the stored interval is read at the
        /// next StartUpdateTimer.
        /// </summary>
        public bool TriggerUpdateInterval(object value, ref string errorMessage)
        {
            bool bRes = false;

            try
            {
                PropertyUpdateInterval = Convert.ToUInt16(value);
                bRes = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return bRes;
        }

        /// <summary>
        /// Stores the edited value directly; CheckSunriseSunset reads its DataPointValue each time
        /// an event fires, so a change applies to the next event.
        /// </summary>
        public bool TriggerValueToSendOnSunrise(object value, ref string errorMessage)
        {
            bool bRes = false;

            try
            {
                PropertyValueToSendOnSunrise = (DataPointDataEdit)value;
                bRes = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return bRes;
        }

        public bool TriggerValueToSendOnSunriseOffset(object value, ref string errorMessage)
        {
            bool bRes = false;

            try
            {
                PropertyValueToSendOnSunriseOffset = (DataPointDataEdit)value;
                bRes = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return bRes;
        }

        public bool TriggerValueToSendOnSunset(object value, ref string errorMessage)
        {
            bool bRes = false;

            try
            {
                PropertyValueToSendOnSunset = (DataPointDataEdit)value;
                bRes = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return bRes;
        }

        public bool TriggerValueToSendOnSunsetOffset(object value, ref string errorMessage)
        {
            bool bRes = false;

            try
            {
                PropertyValueToSendOnSunsetOffset = (DataPointDataEdit)value;
                bRes = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return bRes;
        }

        /// <summary>
        /// Only a boxed int passes the cast. The running _sunsetOffset stays as it is until the
        /// next startup or the next SunsetOffset input.
        /// </summary>
        public bool TriggerSunsetOffset(object value, ref string errorMessage)
        {
            bool bRes = false;

            try
            {
                PropertySunsetOffset = (int)value;
                bRes = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return bRes;
        }

        /// <summary>
        /// Sunrise counterpart of TriggerSunsetOffset; the value must be a boxed int, and the
        /// running offset isn't touched.
        /// </summary>
        public bool TriggerSunriseOffset(object value, ref string errorMessage)
        {
            bool bRes = false;

            try
            {
                PropertySunriseOffset = (int)value;
                bRes = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.Message;
            }

            return bRes;
        }



        #endregion

        #region event handlers


        /// <summary>
        /// Handles a new sunrise offset from the shared input and ignores non-numeric values. It
        /// stores the offset and republishes all times; when the new offset moment is still ahead,
        /// it clears the flag so the offset switch fires again today. Example: sunrise 06:30, now
        /// 07:00, offset changed from 0 to 45 gives 07:15, so the flag is cleared and the switch
        /// fires on the first minute tick after 07:15.
        /// </summary>
        private void SPHandler_SunriseOffset(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (value.IsNumeric())
                {
                    _sunriseOffset = Convert.ToInt32(value.ConvertToInt32());
                    PrintSunriseSunset();
                    // If the new moment has already passed, the flag keeps its value, so nothing
                    // is sent for it now.
                    if (DateTime.Now < _sunrise.AddMinutes(_sunriseOffset))
                    {
                        _sunriseOffsetSet = false;
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Sunset counterpart of SPHandler_SunriseOffset; conversion exceptions are only traced.
        /// </summary>
        private void SPHandler_SunsetOffset(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (value.IsNumeric())
                {
                    _sunsetOffset = Convert.ToInt32(value.ConvertToInt32());
                    PrintSunriseSunset();
                    if (DateTime.Now < _sunset.AddMinutes(_sunsetOffset))
                    {
                        _sunsetOffsetSet = false;
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        #endregion

        #region ISydefenComponent Member

        public override void AfterLoad()
        {
            base.AfterLoad();
        }

        /// <summary>
        /// Runs the start sequence on a thread-pool task, so the caller isn't blocked.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            Task.Factory.StartNew(() =>
            {
                // Resets the four flags and starts both timers; the minute timer first ticks after
                // 60 s, by which time the times below have been computed.
                InitAstroTimer();

                // The offsets are loaded before CalcSunriseSunset and PrintSunriseSunset, so the
                // offset times printed there and the checks below use the configured offsets.
                _sunriseOffset = PropertySunriseOffset;
                _sunsetOffset = PropertySunsetOffset;

                // Computes today's times from the configured location and zone; the offset lines
                // above must come first so that PrintSunriseSunset publishes offset times with
                // them.
                CalcSunriseSunset();

                PrintSunriseSunset();


                // check if sunrise or sunset has already passed
                if (!PropertySendAtStartup)
                {
                    // Without send-at-startup, each event whose moment is already behind is
                    // flagged as done, so later ticks fire only events still ahead.
                    if (!_sunriseSet && DateTime.Now > _sunrise)
                    {
                        _sunriseSet = true;
                    }
                    if (!_sunsetSet && DateTime.Now > _sunset)
                    {
                        _sunsetSet = true;
                    }
                    if (!_sunriseOffsetSet && DateTime.Now > _sunrise.AddMinutes(_sunriseOffset))
                    {
                        _sunriseOffsetSet = true;
                    }
                    if (!_sunsetOffsetSet && DateTime.Now > _sunset.AddMinutes(_sunsetOffset))
                    {
                        _sunsetOffsetSet = true;
                    }
                }
                else
                {
                    // With send-at-startup, each event already passed fires now, the sun position
                    // is published without waiting for the first update tick, and the current
                    // offsets are echoed on their properties.
                    CheckSunriseSunset();
                    CalcAndPrintSunPosition();
                    _spInOutSunsetOffset.SendValue(_sunsetOffset);
                    _spInOutSunriseOffset.SendValue(_sunriseOffset);
                }
            });
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }

        public override void TurnOn()
        {
            base.TurnOn();
        }

        /// <summary>
        /// The last method called on a component before it is stopped.
        /// Could be used to release resources. The component can't be started again.
        /// </summary>
        public override void TurnOff()
        {
            // CleanUp runs on a separate task, so base.TurnOff can run before the timers are
            // stopped.
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.TurnOff();
        }

        /// <summary>
        /// In stopped mode (not to confuse with turned off) the communication
        /// properties are switched off (simulated) and will not trigger the datapoints
        /// anymore.
        /// </summary>
        public override void SimulationOff()
        {
            // Same stop sequence as TurnOff; the timers are stopped on a background task.
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.SimulationOff();
        }

        /// <summary>
        /// A not recoverable end of life state of the component. A new instance of
        /// the component has to be created be the containing container (factory). This
        /// component instance is unusable after this method is called.
        /// </summary>
        public override void Dispose()
        {
            // Same background CleanUp as TurnOff, followed by base disposal.
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.Dispose();
        }

        /// <summary>
        /// Stops both timers; each stop method does nothing when its timer is already null, so
        /// repeated calls from TurnOff, SimulationOff and Dispose have no further effect.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);

            // Environment.TickCount gives the elapsed milliseconds shown in the trace line.
            int nStartTicks = Environment.TickCount;

            StopUpdateTimer();
            StopMinuteTimer();

            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - nStartTicks));
   
        }

        #endregion

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override Sydefen.Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(Lazy<Sydefen.Definitions.Info.SharedPropertyInfoList> lst)
        {
            // Delegates the description of connection data points to
            // AstroTimerConnectionComponentInfoCreator.
            return AstroTimerConnectionComponentInfoCreator.Create(this, lst);
        }

        #region timer

        /// <summary>
        /// Clearing the flags first makes every event eligible again before the startup task
        /// decides which ones to skip.
        /// </summary>
        private void InitAstroTimer()
        {
            SimpleTrace.Info("Component Init started: " + Name);

            _sunriseSet = false;
            _sunriseOffsetSet = false;
            _sunsetSet = false;
            _sunsetOffsetSet = false;

            StartUpdateTimer();
            StartMinuteTimer();

            SimpleTrace.Info("Component Init done: " + Name);
        }


        private void StartMinuteTimer()
        {
            // Replaces any existing timer, so only one minute handler is attached.
            if (_minuteTimer != null)
            {
                StopMinuteTimer();
            }
            // A System.Timers.Timer raises Elapsed on a thread-pool thread and repeats by default.
            _minuteTimer = new Timer();
            _minuteTimer.Elapsed += new ElapsedEventHandler(this.timerElapsed_Minute);
            _minuteTimer.Interval = 60000;
            _minuteTimer.Start();
        }



        private void StopMinuteTimer()
        {
            if (_minuteTimer != null)
            {
                // Removing a newly created delegate works because delegate removal compares target
                // and method.
                _minuteTimer.Elapsed -= new ElapsedEventHandler(this.timerElapsed_Minute);
                _minuteTimer.Stop();
                _minuteTimer.Dispose();
                _minuteTimer = null;
            }
        }
        private void StartUpdateTimer()
        {
            if (_updateTimer != null)
            {
                StopUpdateTimer();
            }
            _updateTimer = new Timer();
            _updateTimer.Elapsed += new ElapsedEventHandler(this.timerElapsed_Update);

            // Example: the default of 10 minutes gives 10 * 60 * 1000 = 600000 ms. A value of 0
            // leaves the timer created but stopped, so it publishes nothing.
            if (PropertyUpdateInterval > 0)
            {
                _updateTimer.Interval = PropertyUpdateInterval * 60 * 1000;  // minuten to milisekunden
                _updateTimer.Start();
            }
        }

        private void StopUpdateTimer()
        {
            if (_updateTimer != null)
            {
                _updateTimer.Elapsed -= new ElapsedEventHandler(this.timerElapsed_Update);
                _updateTimer.Stop();
                _updateTimer.Dispose();
                _updateTimer = null;
            }
        }


        /// <summary>
        /// Runs every minute. On the first tick whose day of month differs from LastDay, it clears
        /// the flags and computes and publishes the new day's times; every tick then checks the
        /// events.
        /// </summary>
        private void timerElapsed_Minute(object sender, ElapsedEventArgs e)
        {
            // Comparing only the day of month detects a change between consecutive days, since
            // adjacent days never share it.
            if (LastDay != DateTime.Now.Day)
            {
                LastDay = DateTime.Now.Day;

                _sunriseSet = false;
                _sunriseOffsetSet = false;
                _sunsetSet = false;
                _sunsetOffsetSet = false;

                CalcSunriseSunset();

                PrintSunriseSunset();
            }
            CheckSunriseSunset();
        }

        /// <summary>
        /// Fires each event at most once per day, setting the flag before sending. Because it runs
        /// on the minute tick, a send can lag the exact moment by up to a minute. Example: sunset
        /// 20:10 with offset -30 fires SunsetOffsetSwitch on the first tick after 19:40.
        /// </summary>
        private void CheckSunriseSunset()
        {
            if (!_sunriseSet && DateTime.Now > _sunrise)
            {
                _sunriseSet = true;
                // Reads the configured value at send time, so edits take effect on the next event.
                _spOutSunriseSwitch.SendValue(PropertyValueToSendOnSunrise.DataPointValue);
            }
            if (!_sunsetSet && DateTime.Now > _sunset)
            {
                _sunsetSet = true;
                _spOutSunsetSwitch.SendValue(PropertyValueToSendOnSunset.DataPointValue);
            }
            if (!_sunriseOffsetSet && DateTime.Now > _sunrise.AddMinutes(_sunriseOffset))
            {
                _sunriseOffsetSet = true;
                _spOutSunriseSwitchOffset.SendValue(PropertyValueToSendOnSunriseOffset.DataPointValue);
            }
            if (!_sunsetOffsetSet && DateTime.Now > _sunset.AddMinutes(_sunsetOffset))
            {
                _sunsetOffsetSet = true;
                _spOutSunsetSwitchOffset.SendValue(PropertyValueToSendOnSunsetOffset.DataPointValue);
            }
        }

        /// <summary>
        /// Publishes the four times and the day length. The day length uses only the Hours and
        /// Minutes of the span, so sunrise 06:15 and sunset 21:00 give 14 + 45/60 = 14.75, and
        /// seconds are dropped.
        /// </summary>
        private void PrintSunriseSunset()
        {
            _spOutSunriseTime.SendValue(_sunrise);
            _spOutSunsetTime.SendValue(_sunset);

            _spOutSunriseOffsetTime.SendValue(_sunrise.AddMinutes(_sunriseOffset));
            _spOutSunsetOffsetTime.SendValue(_sunset.AddMinutes(_sunsetOffset));

            System.TimeSpan diff = _sunset - _sunrise;
            _spOutSunHours.SendValue(diff.Hours + diff.Minutes / 60f);
        }

        /// <summary>
        /// Takes the day of year from local now, computes UTC rise and set on today's date, then
        /// converts both into the configured zone. It must run before PrintSunriseSunset and
        /// CheckSunriseSunset, which read the results.
        /// </summary>
        private void CalcSunriseSunset()
        {

            int dayOfYear = DateTime.Now.DayOfYear;

            double laenge = GetLaengengrad();
            double breite = GetBreitengrad();

            DateTime sunRiseUtc = CalcSunRiseUtc(dayOfYear, laenge, breite);
            DateTime sunSetUtc = CalcSunSetUtc(dayOfYear, laenge, breite);

            // ConvertTimeFromUtc is given DateTimeKind.Utc values, which CorrectforLength
            // produces.
            _sunrise = TimeZoneInfo.ConvertTimeFromUtc(sunRiseUtc, PropertyTimezone.Tzi);
            _sunset = TimeZoneInfo.ConvertTimeFromUtc(sunSetUtc, PropertyTimezone.Tzi);

        }

        /// <summary>
        /// Computes the sun's elevation and azimuth in degrees at dateTime for a longitude and
        /// latitude in degrees. The azimuth ends within -180..180 and the elevation includes a
        /// refraction term.
        /// </summary>
        private void CalcSunPosition(DateTime dateTime, double laenge, double breite, out double hoehe, out double azimuth)
        {
            // Works in UTC: the Julian date comes from dateTime converted to universal time.
            double jd = ToJulianDate(dateTime.ToUniversalTime());

            // n counts days from Julian date 2451545.0. The angles derived from it are reduced
            // with %, which in C# keeps the sign, so a negative n gives negative angles; the sine
            // terms accept them.
            double n = jd - 2451545.0;
            double l = (280.460 + 0.9856474 * n) % 360;
            double g = (357.528 + 0.9856003 * n) % 360;
            double lambda = (l + 1.915 * Math.Sin(Rad(g)) + 0.01997 * Math.Sin(2 * Rad(g))) % 360;
            double epsilon = (23.439 - 0.0000004 * n) % 360;

            // Rektaszension in Grad
            double alpha = (Rektascension(epsilon, lambda) * 180 / Math.PI) % 360;

            // Deklination der Sonne
            double delta = (Math.Asin(Math.Sin(Rad(epsilon)) * Math.Sin(Rad(lambda))) * 180 / Math.PI) % 360;

            // Midnight of dateTime's calendar date, tagged UTC, gives the day part used for T0;
            // the hours past it form T.
            DateTime dateTime_TimePart = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0, DateTimeKind.Utc);
            double jd_OhneStundeMinSek = ToJulianDate(dateTime_TimePart);

            //Julian date starting from the epoch on the day before 01.01.2000 = 31.12.1999 at day time 000000.000
            double T0 = (jd_OhneStundeMinSek - 2451545.0) / 36525;

            // Zeit, die am gewünschten Ort vergangen ist
            TimeSpan dateDiff = dateTime.ToUniversalTime() - dateTime_TimePart;
            double T = (dateDiff.TotalHours);

            // Sternzeit in Stunden
            double theta0 = StarTime(T0, T) % 24;

            // Sternzeit in Grad
            double theta = (theta0 * 15) % 360;

            // Stundenwinkel des Frühlingspunkts
            double tau_gamma = (theta + laenge);

            // Stundenwinkel der Sonne
            double tau = (tau_gamma - alpha);

            // Azimuth
            azimuth = calc_azimuth(Rad(tau), Rad(breite), Rad(delta));

            // calc_azimuth can return values up to 270, so angles above 180 are shifted down by
            // 360 to keep the result within -180..180.
            if (azimuth > 180)
            {
                azimuth = azimuth - 360;
            }
            // Höhe
            double h = calc_height(Rad(delta), Rad(tau), Rad(breite));

            // Refraktion
            double R = 1.02 / Math.Tan(Rad(h + 10.3 / (h + 5.11)));


            // atmosphärische Refraktion
            double R1 = (h + (R / 60));
            // R is in arcminutes, so R / 60 degrees is added to the geometric height. Example: h =
            // 0 gives tan(2.016 degrees) of about 0.0352, so R is about 29.0 and about 0.48
            // degrees is added.
            hoehe = R1;

        }

        /// <summary>
        /// Takes radians, returns degrees via asin of the spherical product; note the argument
        /// order differs from calc_azimuth.
        /// </summary>
        private double calc_height(double delta, double tau, double breite)
        {
            double hoehe = Math.Asin(Math.Cos(delta) * Math.Cos(tau) * Math.Cos(breite) + Math.Sin(delta) * Math.Sin(breite)) * 180 / Math.PI;
            return hoehe;
        }

        /// <summary>
        /// Math.Atan alone covers only -90..90 degrees; adding 180 degrees when cos(lambda) is
        /// negative moves the result to the correct half of the circle. The result is in radians
        /// and the caller converts it to degrees.
        /// </summary>
        private double Rektascension(double epsilon, double lambda)
        {
            if (Math.Cos(Rad(lambda)) < 0)
            {
                return Math.Atan(Math.Cos(Rad(epsilon)) * Math.Sin(Rad(lambda)) / Math.Cos(Rad(lambda))) + Rad(180);
            }

            return Math.Atan(Math.Cos(Rad(epsilon)) * Math.Sin(Rad(lambda)) / Math.Cos(Rad(lambda)));
        }


        private double ToJulianDate(DateTime date)
        {
            // Adds a fixed day offset to the OLE Automation day count from ToOADate; the date kind
            // isn't adjusted, so callers pass UTC.
            double d = date.ToOADate() + (double)2415018.5;
            return d;
        }

        /// <summary>
        /// Takes radians and returns degrees. The arctangent covers only a half circle, so 180 is
        /// added when the denominator is negative, and results lie within -90..270. A zero
        /// denominator gives an infinite ratio, for which Atan returns plus or minus 90.
        /// </summary>
        double calc_azimuth(double tau, double breite, double delta)
        {
            double az;
            if (Math.Cos(tau) * Math.Sin(breite) - Math.Tan(delta) * Math.Cos(breite) < 0)
            {
                az = Math.Atan(Math.Sin(tau) / (Math.Cos(tau) * Math.Sin(breite) - Math.Tan(delta) * Math.Cos(breite)));
                az = az * 180 / Math.PI + 180;
            }
            else
            {
                az = Math.Atan(Math.Sin(tau) / (Math.Cos(tau) * Math.Sin(breite) - Math.Tan(delta) * Math.Cos(breite)));
                az = az * 180 / Math.PI;
            }
            return az;
        }

        /// <summary>
        /// Returns sidereal time in hours from Julian centuries T_0 and hours T; callers reduce it
        /// with % 24.
        /// </summary>
        double StarTime(double T_0, double T)
        {
            return 6.697376 + 2400.05134 * T_0 + 1.002738 * T;
        }

        /// <summary>
        /// Degrees to radians, e.g. 180 gives pi.
        /// </summary>
        double Rad(double deg)
        {
            return Math.PI * deg / 180;
        }



        /// <summary>
        /// Turns commas into dots and parses with en-US rules, so '48,5' and '48.5' both give 48.5.
        /// Text holding both separators, or any other unparsable text, gives 0.0, and a null string
        /// throws on Replace.
        /// </summary>
        private double ConvertStringToDouble(string sVal)
        {
            // Wenn ein Punkt enthalten ist, dann ist das ein Dezimaltrennzeichen, wenn ein Komma enthalten ist
            // wird es aber auch nur als Dezimaltrennzeichen genommen.
            sVal = sVal.Replace(",", ".");
            double dValue = 0.0;

            if (!double.TryParse(sVal, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out dValue))
            {
                dValue = 0.0;
            }

            return dValue;
        }

        /// <summary>
        /// Returns the value of Property Position.Latitude as double value of degree or 0 when no valid value is defined
        /// </summary>
        private double GetBreitengrad()
        {
            return ConvertStringToDouble(PropertyPosition.Latitude);
        }

        /// <summary>
        /// Longitude counterpart of GetBreitengrad; it returns 0 for unparsable text.
        /// </summary>
        private double GetLaengengrad()
        {
            return ConvertStringToDouble(PropertyPosition.Longitude);
        }

        /// <summary>
        /// Runs once per update interval to publish sun and moon values.
        /// </summary>
        private void timerElapsed_Update(object sender, ElapsedEventArgs e)
        {
            CalcAndPrintSunPosition();
        }


        /// <summary>
        /// Publishes the sun elevation and both azimuths rounded to one decimal, then the moon
        /// data.
        /// </summary>
        private void CalcAndPrintSunPosition()
        {
            double hoehe, azimuth;
            CalcSunPosition(DateTime.Now, GetLaengengrad(), GetBreitengrad(), out hoehe, out azimuth);

            _spOutSunPosition.SendValue(Math.Round(hoehe, 1));

            // The north-based value is derived before ConvertToFullCircle, because GetNorthAzimuth
            // expects the -180..180 range.
            var azimuthNorth = GetNorthAzimuth(azimuth);

            azimuth = ConvertToFullCircle(azimuth);
            azimuthNorth = ConvertToFullCircle(azimuthNorth);

            _spOutSunAzimuth.SendValue(Math.Round(azimuth, 1));
            _spOutSunAzimuthNorth.SendValue(Math.Round(azimuthNorth, 1));


            // Moon

            try
            {
                // A moon failure is only traced, so the sun outputs already sent stand. The engine
                // receives latitude before longitude, the reverse of the CalcSunPosition order.
                SunMoonEngine sme = new SunMoonEngine(GetBreitengrad(), GetLaengengrad(), 12, System.DateTime.Now);
                SunMoonEngine.SunMoonRiseSet psmrs = sme.Compute();
                var visibleArea = psmrs.visibleAreaPercentage;
                // The moon age is converted to an int day count for MoonPhaseNumber.
                var ageindays = Convert.ToInt32(psmrs.moonAgeInDays);
                _spOutMoonVisibleArea.SendValue(visibleArea);
                _spOutMoonPhaseNumber.SendValue(ageindays);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(DateTime.Now.ToLongTimeString() + "AstroTimerComponent: CalcAndPrintSunPosition(): Compute Moonphase" + ex.ToString());

            }
        }

        /// <summary>
        /// Maps -180..180 onto the full circle: -90 gives 270, and 30 gives 390 then 30. Because
        /// the test is &gt; 360, an input of 0 yields 360.
        /// </summary>
        private double ConvertToFullCircle(double azimuth)
        {
            azimuth = azimuth + 360;
            if (azimuth > 360)
            {
                azimuth = azimuth - 360;
            }
            return azimuth;
        }

        // Calculates the northbound azimuth based on the input azimuth as southbound
        // returns a value between -180 and 180
        private double GetNorthAzimuth(double azimuth)
        {
            // Example: 0 (south) gives 180; 90 gives 270, folded to -90; -90 gives 90.
            double azimuthNorth = azimuth + 180;
            if (azimuthNorth > 180)
            {
                azimuthNorth = azimuthNorth - 360;
            }
            return azimuthNorth;
        }

        #endregion

        #region sunrise/sunset calculation (LHopital)

        /// <summary>
        /// Quelle:
        /// http://lexikon.astronomie.info/java/sunpos/
        /// http://lexikon.astronomie.info/zeitgleichung/
        /// </summary>
        private DateTime CalcSunRiseUtc(int dayOfYear, double laenge, double breite)
        {
            // upper part of the sun passes horizont
            // http://de.wikipedia.org/wiki/Sonnenauf-_und_-untergang#Brechungshebungapx
            double sunposition = -50.0;
            // -50 arcminutes divided by 60 gives about -0.833 degrees, which is then converted to
            // radians for calc_deltaT.
            double sunpositionDegree = sunposition / 60;
            double horizonthoeheSonneRad = Math.PI * sunpositionDegree / 180;

            // deltaT is half the day length in hours; at latitude 0 with zero declination it is
            // about 6.055, so true local sunrise is 12 - 6.055 = 5.945 h.
            double deltaT = calc_deltaT(breite, dayOfYear, horizonthoeheSonneRad);

            double wahreOrtszeitAufgang = 12.0 - deltaT;

            // Converts true local time to mean local time; CorrectforLength then shifts it by
            // longitude to give UTC on today's date.
            double mittlereOrtszeitAufgangStunden = calc_mittlere_ortszeit(wahreOrtszeitAufgang, dayOfYear);

            TimeSpan mittlereOrtszeitAufgangTimespan = System.TimeSpan.FromHours(mittlereOrtszeitAufgangStunden);

            DateTime mittlereOrtszeitAufgangDateTime = CorrectforLength(mittlereOrtszeitAufgangTimespan, laenge);

            return mittlereOrtszeitAufgangDateTime;

        }



        /// <summary>
        /// Quelle:
        /// http://lexikon.astronomie.info/java/sunpos/
        /// http://lexikon.astronomie.info/zeitgleichung/
        /// </summary>
        private DateTime CalcSunSetUtc(int dayOfYear, double laenge, double breite)
        {
            // upper part of the sun passes horizont
            // http://de.wikipedia.org/wiki/Sonnenauf-_und_-untergang#Brechungshebungapx
            double sunposition = -50.0;
            double sunpositionDegree = sunposition / 60;
            double horizonthoeheSonneRad = Math.PI * sunpositionDegree / 180;

            double deltaT = calc_deltaT(breite, dayOfYear, horizonthoeheSonneRad);

            // Sunset mirrors sunrise, taking noon plus half the day length; the variable names are
            // reused from the sunrise version.
            double wahreOrtszeitAufgang = 12.0 + deltaT;

            double mittlereOrtszeitAufgangStunden = calc_mittlere_ortszeit(wahreOrtszeitAufgang, dayOfYear);

            TimeSpan mittlereOrtszeitAufgangTimespan = System.TimeSpan.FromHours(mittlereOrtszeitAufgangStunden);

            DateTime mittlereOrtszeitAufgangDateTime = CorrectforLength(mittlereOrtszeitAufgangTimespan, laenge);

            return mittlereOrtszeitAufgangDateTime;

        }

        /// <summary>
        /// Builds a UTC DateTime on today's local calendar date from the span's Hours, Minutes and
        /// Seconds, dropping whole days and fractions of a second, then subtracts longitude/15
        /// hours. Example: mean local time 6.5 h at longitude 15 gives 06:30 minus 1 h, i.e. 05:30
        /// UTC.
        /// </summary>
        private DateTime CorrectforLength(System.TimeSpan sunRiseAvgTime, double laenge)
        {

            DateTime dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, sunRiseAvgTime.Hours, sunRiseAvgTime.Minutes, sunRiseAvgTime.Seconds, DateTimeKind.Utc);


            TimeSpan ts = TimeSpan.FromHours(laenge / 15);
            DateTime dts = dt - ts;

            return dts;

        }


        /// <summary>
        /// deltaT - halbe Tageslaenge in Sonnenstunden?
        /// </summary>
        private double calc_deltaT(double breite, int dayOfYear, double horizonthoeheSonneRad)
        {
            double breiteRadian = Math.PI * breite / 180;
            // Declination in radians, as a sine of the day of year; near day 80 the argument is
            // about zero, so the declination is close to zero.
            double deklinationSonne = 0.4095 * Math.Sin(0.016906 * (dayOfYear - 80.086)); ;

            //nach 
            //http://de.wikipedia.org/wiki/Sonnenauf-_und_-untergang#Zeitgleichung
            // halbe Tageslänge im Sinne der Sonnenstunden
            double deltaT = 12 * (Math.Acos((Math.Sin(horizonthoeheSonneRad) - Math.Sin(breiteRadian) * Math.Sin(deklinationSonne)) / (Math.Cos(breiteRadian) * Math.Cos(deklinationSonne)))) / Math.PI;
            // When the Acos argument leaves -1..1, as where the sun stays above or below the
            // horizon all day, deltaT is NaN and TimeSpan.FromHours in the callers throws.
            return deltaT;
        }

        //http://lexikon.astronomie.info/zeitgleichung/index.html
        private double calc_mittlere_ortszeit(double wahreOrtszeit, int dayOfYear)
        {
            // 	wahreOrtszeit(T) - gT - ( -0.171*SIN(0.0337*T + 0.465) - 0.1299*SIN(0.01787 * T - 0.168) )
            // 	-0.171 * SINUS(0.0337 * Tag + 0.465) - 0.1299 * SINUS(0.01787 * Tag - 0.168) 
            double mittlereOrtszeit = wahreOrtszeit - (-0.171 * Math.Sin(0.0337 * dayOfYear + 0.465) - 0.1299 * Math.Sin(0.01787 * dayOfYear - 0.168));
            // Subtracts the equation-of-time term in hours. Example: day 1 gives a term of about
            // -0.0624, so the mean time is about 3.7 minutes later than the true time.
            return mittlereOrtszeit;

        }

        private double correct_laenge(double mittlereOrtszeit, double laenge)
        {
            return mittlereOrtszeit - laenge / 15;
        }

        #endregion


    }
}
