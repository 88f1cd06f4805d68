/*
 * Counts changes of a boolean input, measures how long the input has been on and off, and adds up
 * a numeric input. It publishes every result through shared properties and keeps the results in
 * the runtime value store. Input messages reach ValueReceivedProcessing through SPInputReceived,
 * which switches between two TimeCounter instances on each state change and raises the counters; a
 * periodic timer then calls Update to read the running counter and publish the elapsed on or off
 * time. A reset zeroes everything, after which Send republishes and StoreValuesInRtDb persists the
 * zeroes. TurnOn restores stored values and wires the timer, which starts only after the first
 * Send once all components are on; TurnOff stops it and saves both times.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.DataPoint;
using System.Threading;
using Sydefen.Utils;
using Sydefen.Definitions.Conversion;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.Counter
{
    public class CounterComponent : SydefenComponent
    {
        #region Properties
        /// <summary>
        /// When false, a change to on increments Count; when true, a change to off does. CountAbs
        /// counts both directions either way.
        /// </summary>
        public bool CounterDirectionOnToOff
        {
            get => (bool)GetValue("CounterDirectionOnToOff");
            set => SetValue("CounterDirectionOnToOff", value);
        }

        /// <summary>
        /// Hour threshold for BorderReached; 0 or less disables it. The check reads this property.
        /// </summary>
        public int BorderForTrigger
        {
            get => (int)GetValue("BorderForTrigger");
            set => SetValue("BorderForTrigger", value);
        }

        /// <summary>
        /// Period of the Update timer, default 60000 ms. In this class the timer interval is copied
        /// from it only in TurnOn, so a later change applies from the next TurnOn.
        /// </summary>
        public int TriggerTimeInMs
        {
            get => (int)GetValue("TriggerTimeInMs");
            set => SetValue("TriggerTimeInMs", value);
        }
        #endregion Properties

        #region private Attributes
        /// <summary>
        /// Last on-time read from TimeValueOnCounter; stored as a TimeSpan.ToString string so
        /// RuntimeValuesLoad can parse it back.
        /// </summary>
        private TimeSpan _TimeOn = new TimeSpan(0);

        private TimeSpan _TimeOff = new TimeSpan(0);

        /// <summary>
        /// Running sum of every numeric value received on AccumulatorValueInput; only a reset sets
        /// it back to 0.
        /// </summary>
        private double _Value = 0;

        /// <summary>
        /// Changes of Input in the direction chosen by CounterDirectionOnToOff.
        /// </summary>
        private int _Counter = 0;

        /// <summary>
        /// Every change of Input in either direction; the first message after startup also counts
        /// as a change.
        /// </summary>
        private int _CounterAbs = 0;

        /// <summary>
        /// Every non-null Input message, whether or not the state changed.
        /// </summary>
        private int _CounterStateLess = 0;

        /// <summary>
        /// Static, so a single lock is shared by all instances of this component rather than one
        /// per instance.
        /// </summary>
        private static readonly object _LockUpdate = new object();

        private Sydefen.Utils.TimeCounter TimeValueOnCounter = new Sydefen.Utils.TimeCounter();

        private Sydefen.Utils.TimeCounter TimeValueOffCounter = new Sydefen.Utils.TimeCounter();

        /// <summary>
        /// Null until the first Input message; compared with each new message to detect a change.
        /// </summary>
        private bool? _LastInputReceived = null;

        /// <summary>
        /// Stays MinValue until an input change or a reset sets it, and Update publishes nothing
        /// while it does.
        /// </summary>
        private DateTime _LastMessage = DateTime.MinValue;

        private int _BorderForTrigger = 0;
        #endregion private Attributes

        #region Timer
        /// <summary>
        /// Drives the periodic Update calls: wired in TurnOn, started in
        /// SendValuesAfterAllComponentsAreTurnedOn, stopped in TurnOff and SimulationOff.
        /// </summary>
        private System.Timers.Timer _UpDateTimer = new System.Timers.Timer();

        private int _TriggerTimeInMs = 1000;
        #endregion Timer

        #region SharedProperties

        private SharedProperty _SPAccumulatorValueInput;

        private SharedProperty _SPValue;

        private SharedProperty _SPInput;

        private SharedProperty _SPReset;

        private SharedProperty _SPCount;

        private SharedProperty _SPCountAbs;

        private SharedProperty _SPCountStateLess;

        private SharedProperty _SPTimeOn;

        private SharedProperty _SPTimeOff;

        private SharedProperty _SPTimeOnSeconds;

        private SharedProperty _SPTimeOffSeconds;

        private SharedProperty _SPBorderReached;

        private SharedProperty _SpDeactivate;
        #endregion SharedProperties

        /// <summary>
        /// Set through the Deactivate shared property; while true, Input messages are dropped
        /// before any counting.
        /// </summary>
        private bool _Deactivate = false;

        /// <summary>
        /// Registers three configurable properties with their defaults. It then registers the
        /// inputs AccumulatorValueInput, Input, Reset and Deactivate, each bound to its handler,
        /// and the outputs that Send and Update publish.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("CounterDirectionOnToOff", typeof(bool), 0, false);
            AddProperty("BorderForTrigger", typeof(int), 0, 0);
            AddProperty("TriggerTimeInMs", typeof(int), 0, 60000);
            _SPAccumulatorValueInput = SharedProperties.AddSharedProperty(GetID, "AccumulatorValueInput", new Type[] { typeof(int), typeof(uint),  typeof(DataPointValue) }, SPValueReceived, null, true, false);
            _SPValue = SharedProperties.AddSharedProperty(GetID, "Value", typeof(double), null, true);
            _SPInput = SharedProperties.AddSharedProperty(GetID, "Input", new Type[] { typeof(bool) }, SPInputReceived, null, true, false);
            _SPReset = SharedProperties.AddSharedProperty(GetID, "Reset", new Type[] { typeof(bool) }, SPResetReceived, null, true, false);
            _SPCount = SharedProperties.AddSharedProperty(GetID, "Count", typeof(int), null, true);
            _SPCountAbs = SharedProperties.AddSharedProperty(GetID, "CountAbs", typeof(int), null, true);
            _SPCountStateLess = SharedProperties.AddSharedProperty(GetID, "CountStateLess", typeof(int), null, true);
            _SPTimeOn = SharedProperties.AddSharedProperty(GetID, "TimeOn", typeof(TimeSpan), null, true);
            _SPTimeOff = SharedProperties.AddSharedProperty(GetID, "TimeOff", typeof(TimeSpan), null, true);
            _SPTimeOnSeconds = SharedProperties.AddSharedProperty(GetID, "TimeOnSeconds", typeof(uint), null, true);
            _SPTimeOffSeconds = SharedProperties.AddSharedProperty(GetID, "TimeOffSeconds", typeof(uint), null, true);
            _SPBorderReached = SharedProperties.AddSharedProperty(GetID, "BorderReached", typeof(bool), null, true);
            _SpDeactivate = SharedProperties.AddSharedProperty(GetID, "Deactivate", new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SpHandlerDeactivate), null, true, false);
        }


        /// <summary>
        /// The interval is set and the handler attached here, before the timer is started later.
        /// RuntimeValuesLoad fills the counters and times so that the first Send reports the
        /// restored state and not zeros.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            _UpDateTimer.Interval = TriggerTimeInMs;
            _UpDateTimer.Elapsed += new ElapsedEventHandler(_UpDateTimer_Elapsed);
            RuntimeValuesLoad();

        }
     
        /// <summary>
        /// Publishes the restored values once, then starts the timer so Update runs every
        /// TriggerTimeInMs.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            Send();
            _UpDateTimer.Start();
        }

        public override void TurnOff()
        {
            base.TurnOff();
            _UpDateTimer.Enabled = false;
            // Removing a newly created delegate for the same method and instance detaches the
            // handler added in TurnOn, since delegate equality compares target and method.
            _UpDateTimer.Elapsed -= new ElapsedEventHandler(_UpDateTimer_Elapsed);

            // Both times are saved before the counters are disposed, so the next TurnOn resumes
            // from these values.
            SetRTValue("TimeOn", _TimeOn.ToString());
            SetRTValue("TimeOff", _TimeOff.ToString());

            TimeValueOnCounter.TimeCounterDispose();
            TimeValueOffCounter.TimeCounterDispose();
        }

        #region TriggerValue Methods

        /// <summary>
        /// The base class gets the first chance; only names it does not handle are dealt with here,
        /// and an unknown name returns false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool Ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if(Ret == false)
            {
                switch (sInternalPropertyName)
                {
                    case "CounterDirectionOnToOff":
                        Ret = TriggerCounterDirectionOnToOff(value, ref errorMessage);
                        break;

                     case "BorderForTrigger":
                        Ret = TriggerBorderForTrigger(value, ref errorMessage);
                        break;

                    case "TriggerTimeInMs":
                        Ret = TriggerTriggerTimeInMs(value, ref errorMessage);
                        break;
                    default:
                        break;
                }
            }

            return Ret;
        }
        /// <summary>
        /// Catches every exception, so a value that is not a bool returns false with the exception
        /// text in ErrorMessage.
        /// </summary>
        public bool TriggerCounterDirectionOnToOff(object Value, ref string ErrorMessage)
        {
            bool Ret = false;

            try
            {
                CounterDirectionOnToOff = (bool)Value;
                Ret = true;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.ToString();
                SimpleTrace.Error(ex.ToString());
            }

            return Ret;
        }

        /// <summary>
        /// Only FormatException and InvalidCastException are caught; any other exception goes to
        /// the caller. Unboxing needs a boxed int, so a boxed long returns false.
        /// </summary>
        public bool TriggerBorderForTrigger(object Value, ref string ErrorMessage)
        {
            bool Ret = false;

            try
            {
                BorderForTrigger = (int)Value;
                Ret = true;
            }
            catch (FormatException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            catch (InvalidCastException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return Ret;
        }

        /// <summary>
        /// Values under 1000 are ignored but still return true: 500 leaves the property unchanged,
        /// 5000 stores 5000.
        /// </summary>
        public bool TriggerTriggerTimeInMs(object Value, ref string ErrorMessage)
        {
            bool Ret = false;

            try
            {
                if((int)Value >= 1000)
                {
                    TriggerTimeInMs = (int)Value;
                }
                Ret = true;
            }
            catch (FormatException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            catch (InvalidCastException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return Ret;
        }
        #endregion TriggerValue Methods

        /// <summary>
        /// Returns TimeSpan.Zero when parsing fails, since TryParse sets its out value to default;
        /// "1.02:00:00" gives one day and two hours.
        /// </summary>
        private TimeSpan ConvertStringToTimeSpan(string s)
        {
            TimeSpan ts;
            TimeSpan.TryParse(s, out ts);
            return ts;
        }

        #region State Method
        /// <summary>
        /// Restores each value only if the stored object has the expected type, so a missing or
        /// mismatched key keeps the field's initial value. TimeOn and TimeOff come back as strings
        /// and also seed their TimeCounter, so timing continues from the stored time. One catch
        /// covers all keys, so an exception skips every key after it.
        /// </summary>
        private void RuntimeValuesLoad()
        {
            try
            {
                object value = GetRTValue("Counter");
                if (value is int)
                {
                    _Counter = ((int)value);
                }

                value = GetRTValue("BorderForTrigger");
                if (value is int)
                {
                    _BorderForTrigger = ((int)value);
                }

                value = GetRTValue("CounterAbs");
                if (value is int)
                {
                    _CounterAbs = ((int)value);
                }

                value = GetRTValue("CounterStateLess");
                if (value is int)
                {
                    _CounterStateLess = ((int)value);
                }

                value = GetRTValue("TimeOn");
                if (value is string)
                {
                    if (value != null)
                    {
                        _TimeOn = ConvertStringToTimeSpan((string)value);
                        TimeValueOnCounter.SetValue(_TimeOn);
                    }
                }

                value = GetRTValue("TimeOff");
                if (value is string)
                {
                    if (value != null)
                    {
                        _TimeOff = ConvertStringToTimeSpan((string)value);
                        TimeValueOffCounter.SetValue(_TimeOff);
                    }
                }

                value = GetRTValue("Value");
                if (value is double)
                {
                    _Value = ((double)value);
                }

                value = GetRTValue("LastMessage");
                if (value is DateTime)
                {
                    _LastMessage = ((DateTime)value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Halts the periodic updates and both time counters; counts and times keep their current
        /// values.
        /// </summary>
        public override void SimulationOff()
        {
            base.SimulationOff();
            _UpDateTimer.Stop();
            TimeValueOffCounter.Stop();
            TimeValueOnCounter.Stop();
        }

        #endregion State Method

        #region Timer Methods

        /// <summary>
        /// Runs on a timer thread, so exceptions from Update are logged here. A
        /// ThreadAbortException is reset so the abort does not carry on through the callback.
        /// </summary>
        void _UpDateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                Update();
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }
        #endregion Timer Methods

        #region SharedProperty Methods
        /// <summary>
        /// Publishes only the side that is currently timing: on-time, its seconds and BorderReached
        /// while Input is true, otherwise off-time. Each tick also persists the time it read.
        /// </summary>
        public void Update()
        {
            lock (_LockUpdate)
            {
                DateTime time = DateTime.Now;
                // While _LastInputReceived is still null, for example after a reset before any
                // input, the else branch runs and reports off-time.
                if (_LastMessage != DateTime.MinValue)
                {
                    if (_LastInputReceived.HasValue && _LastInputReceived == true)
                    {
                        _TimeOn = TimeValueOnCounter.GetValue();
                        SetRTValue("TimeOn", _TimeOn.ToString());
                        _SPTimeOn.SendValue(_TimeOn);
                        // Seconds are truncated: a TimeOn of 00:01:30.9 sends 90.
                        _SPTimeOnSeconds.SendValue((uint)_TimeOn.TotalSeconds);
                        _SPBorderReached.SendValue(CheckIfSPBorderReached((int)_TimeOn.TotalHours));
                    }
                    else
                    {
                        _TimeOff = TimeValueOffCounter.GetValue();
                        SetRTValue("TimeOff", _TimeOff.ToString());
                        _SPTimeOff.SendValue(_TimeOff);
                        _SPTimeOffSeconds.SendValue((uint)_TimeOff.TotalSeconds);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the list outside the lock and writes it in one call under the lock; LastMessage
        /// and BorderForTrigger are not part of it.
        /// </summary>
        public void StoreValuesInRtDb()
        {
            RTValuesList entries = new RTValuesList();

            entries.Add(new KeyValuePair<string, object>("Counter", _Counter));
            entries.Add(new KeyValuePair<string, object>("CounterAbs", _CounterAbs));
            entries.Add(new KeyValuePair<string, object>("CounterStateLess", _CounterStateLess));
            entries.Add(new KeyValuePair<string, object>("TimeOn", _TimeOn.ToString()));
            entries.Add(new KeyValuePair<string, object>("TimeOff", _TimeOff.ToString()));
            entries.Add(new KeyValuePair<string, object>("Value", _Value));

            lock (_LockUpdate)
            {
                SetRTValueList(entries);
            }
        }

        /// <summary>
        /// Publishes every output from the fields as they stand, without reading the time counters.
        /// It is called at startup and after a reset.
        /// </summary>
        public void Send()
        {
            _SPTimeOn.SendValue(_TimeOn);
            _SPTimeOff.SendValue(_TimeOff);

            _SPCount.SendValue(_Counter);
            _SPCountAbs.SendValue(_CounterAbs);
            _SPCountStateLess.SendValue(_CounterStateLess);

            _SPValue.SendValue(_Value);

            // Uses the total whole hours; 1.02:00:00 gives 26 against the border.
            _SPBorderReached.SendValue(CheckIfSPBorderReached((int)_TimeOn.TotalHours));
        }

        /// <summary>
        /// Every non-null message raises CountStateLess; Count and CountAbs change only when the
        /// converted boolean differs from the previous one. With CounterDirectionOnToOff false, the
        /// inputs true, true, false give CountStateLess 3, CountAbs 2 and Count 1.
        /// </summary>
        public void ValueReceivedProcessing(object message, DateTime ValueTimeStamp)
        {
            if ( message != null)
            {
                _CounterStateLess++;

                lock (_LockUpdate)
                {
                    SetRTValue("CounterStateLess", _CounterStateLess);
                }
                _SPCountStateLess.SendValue(_CounterStateLess);

                bool isInputOn = SydefenValueConverter.ConvertToBooleanDotNetType(message);

                // The first message after startup always counts as a change, because
                // _LastInputReceived is still null.
                if ( _LastInputReceived != isInputOn  || !_LastInputReceived.HasValue)
                {
                    _LastInputReceived = isInputOn;
                    _LastMessage = ValueTimeStamp;

                    // The counter of the old state is stopped before the counter of the new state
                    // starts, so only one is running while Update reads it.
                    if (_LastInputReceived.Value == true)
                    {
                        TimeValueOffCounter.Stop();
                        TimeValueOnCounter.Start();
                        if (CounterDirectionOnToOff == false)
                        {
                            _Counter++;
                            lock (_LockUpdate)
                            {
                                SetRTValue("Counter", _Counter);
                                _SPCount.SendValue(_Counter);
                            }
                        }
                    }
                    else
                    {
                        TimeValueOnCounter.Stop();
                        TimeValueOffCounter.Start();
                        if (CounterDirectionOnToOff == true)
                        {
                            _Counter++;
                            lock (_LockUpdate)
                            {
                                SetRTValue("Counter", _Counter);
                            }
                            _SPCount.SendValue(_Counter);
                        }
                    }

                    _CounterAbs++;
                    lock (_LockUpdate)
                    {
                        SetRTValue("CounterAbs", _CounterAbs);
                    }
                    _SPCountAbs.SendValue(_CounterAbs);
                }
            }
        }

        /// <summary>
        /// Zeroes every counter and time but keeps _LastInputReceived, so an Input equal to the
        /// level before the reset is not counted as a change. Setting _LastMessage keeps Update
        /// publishing, and the caller publishes and persists the result.
        /// </summary>
        public void ResetReceived(object message, DateTime ValueTimeStamp)
        {
            _LastMessage = ValueTimeStamp;

            TimeValueOnCounter.Reset();
            TimeValueOffCounter.Reset();
            _TimeOn = new TimeSpan(0, 0, 0, 0, 0);
            _TimeOff = new TimeSpan(0, 0, 0, 0, 0);
            _Counter = 0;
            _CounterAbs = 0;
            _CounterStateLess = 0;
            _Value = 0;
        }

        /// <summary>
        /// Adds each numeric value to the running sum: receiving 5 then 3 from zero gives 8. A
        /// value that the converter turns into null is skipped.
        /// </summary>
        public void SPValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            object convertedValue = SydefenValueConverter.ConvertToNumericDotNetType(value);

            try
            {
                if ( convertedValue != null)
                {
                    _Value += Convert.ToDouble(convertedValue);

                    lock(_LockUpdate)
                    {
                        SetRTValue("Value", _Value);
                    }

                    _SPValue.SendValue(_Value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// A BorderForTrigger of 0 or less always returns false. With a border of 24, 23 hours
        /// gives false and 24 gives true.
        /// </summary>
        public bool CheckIfSPBorderReached(int HoursTimeOn)
        {
            if (BorderForTrigger <= 0)
            {
                return false;
            }
            
            if (HoursTimeOn >= BorderForTrigger)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Drops the message while deactivated; otherwise it counts directly on the calling thread,
        /// and errors are logged.
        /// </summary>
        public void SPInputReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (_Deactivate == false)
                {
                    ValueReceivedProcessing(value, timestamp);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The received value is not inspected, so any message resets. Send then publishes the
        /// zeroes and StoreValuesInRtDb persists them.
        /// </summary>
        public void SPResetReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                ResetReceived(value, timestamp);
                Send();
                StoreValuesInRtDb();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        
        /// <summary>
        /// A value that is not boolean leaves the flag unchanged.
        /// </summary>
        public void SpHandlerDeactivate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if( SydefenValueChecker.IsBoolean(value))
                {
                    _Deactivate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion SharedProperty Methods
    }
}
