/*
 * Turns a boolean Start signal into a timed pulse on the Output shared property, which resets on
 * its own after Delay seconds. A start sets the counter to zero, publishes the full remaining
 * time, restarts a one-second System.Timers timer and drives Output to the active level, the
 * inverse of Negate Output. Each timer tick raises the counter and publishes the remaining
 * seconds, both as a number and as a TimeSpan, until the counter reaches Delay. Then Output
 * returns to the Negate Output level and the timer stops. Restartable lets a new start reset a
 * running pulse, and Stoppable lets a false Start end it early. Delay can change through a
 * property trigger or the Delay input, the latter also stored as a runtime value that AfterLoad
 * reads back on the server.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using System;
using System.Timers;



namespace Sydefen.ComponentProvider.Components.AutoReset
{
    /// <summary>
    /// Lifecycle order: InitStaticProperties registers properties and inputs and hooks the timer,
    /// AfterLoad restores Delay, TurnOn rehooks the tick handler, and TurnOff and Dispose halt it.
    /// </summary>
    public class AutoResetComponent : SydefenComponent
    {
        /// <summary>
        /// Number of one-second ticks since the last accepted start; the tick handler compares it
        /// against Delay.
        /// </summary>
        int _DelayCounter = 0;
        /// <summary>
        /// True while a pulse is running; it decides whether a new true Start is ignored (unless
        /// Restartable) and whether a false Start may stop the pulse.
        /// </summary>
        bool _Active = false;
        /// <summary>
        /// Ticks once per second, and only runs between an accepted start and the end or stop of
        /// the pulse.
        /// </summary>
        private Timer _AutoResetTimer = new Timer();
        /// <summary>
        /// Serializes tick handlers, since System.Timers.Timer may raise Elapsed on different
        /// thread-pool threads.
        /// </summary>
        private object _lock = new object();
       
        #region SharedProperties

        private SharedProperty _SPOut_Output;
        private SharedProperty _SPOut_Remaining;
        /// <summary>
        /// Inputs: Start accepts DataPointBooleanValue or bool, and Delay accepts float; the
        /// outputs are Output, Remaining and RemainingTimeSpan.
        /// </summary>
        private SharedProperty _SPIn_Start;
        private SharedProperty _SPIn_Delay;
        private SharedProperty _SPOut_Remaining_TimeSpan;
        #endregion
        #region Constructor

        public AutoResetComponent()
        {
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Delay is counted in timer ticks of one second each and may be fractional.
        /// </summary>
        public double _Property_Delay
        {
            get { return (double)GetValue("Delay"); }
            set { SetValue("Delay", value); }
        }

        public bool _Property_NegateOutput
        {
            get { return (bool)GetValue("Negate Output"); }
            set { SetValue("Negate Output", value); }
        }

        public bool _Property_Restartable
        {
            get { return (bool)GetValue("Restartable"); }
            set { SetValue("Restartable", value); }
        }

        public bool _Property_Stopable
        {
            get { return (bool)GetValue("Stoppable"); }
            set { SetValue("Stoppable", value); }
        }

        #endregion

        #region InitProperties

        public override void InitStaticProperties()
        {
            //----------- Call Init of base class BEFORE all components --------
            base.InitStaticProperties();


            //-------------------------------Normal Properties----------------------------------------
            AddProperty("Delay", typeof(double), 0, 10.0);
            // Each property is stored under its display name, and the accessors above and
            // TriggerValue use the same strings; "Stoppable" is the stored name behind
            // _Property_Stopable.
            AddProperty("Negate Output", typeof(bool), 0, false);
            AddProperty("Restartable", typeof(bool), 0, false);
            AddProperty("Stoppable", typeof(bool), 0, false);
            //-------------------------------Normal Properties----------------------------------------


            //------------------------- SharedProperties----------------------------------------------------


            _SPIn_Start = SharedProperties.AddSharedProperty(
                (GetID),
                "Start",
                new Type[] { typeof(DataPointBooleanValue),
                            typeof(bool), },
                SPStartStopReceived,
                null,
                true,
                false);

            // The Delay input shares its name with the Delay property; values arriving here pass
            // through SPDelayReceived.
            _SPIn_Delay = SharedProperties.AddSharedProperty(
                (GetID),
                "Delay",
                new Type[] { typeof(float) },
                SPDelayReceived,
                null,
                true,
                false);

            _SPOut_Output = SharedProperties.AddSharedProperty(
                (GetID),
                "Output",
                typeof(bool),
                null,
                true);

            _SPOut_Remaining = SharedProperties.AddSharedProperty(
                (GetID),
                "Remaining",
                typeof(int),
                null,
                true);

            _SPOut_Remaining_TimeSpan = SharedProperties.AddSharedProperty(
                (GetID),
                "RemainingTimeSpan",
                typeof(TimeSpan),
                null,
                true);

            


            // Hooks the tick handler here so the timer is ready before any Start arrives; the
            // timer itself is not started.
            InitAutoResetTimer();
           
            //------------------------- SharedProperties----------------------------------------------------
        }

        private void InitAutoResetTimer()
        {
          
            // Removing before adding keeps exactly one subscription even when this runs from both
            // InitStaticProperties and TurnOn.
            _AutoResetTimer.Elapsed -= AutoResetTimer_Event;
            _AutoResetTimer.Elapsed += AutoResetTimer_Event;
            _AutoResetTimer.Interval = 1000;
        }
        #endregion
        #region Runtime functions

        /// <summary>
        /// Restores a persisted Delay after the component's settings are loaded.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            InitRuntimeValues();

        }
        public override void TurnOn()
        {
            base.TurnOn();
            InitAutoResetTimer();


        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
        }
        /// <summary>
        /// Disables the timer and detaches the handler, which TurnOn reattaches; _Active and the
        /// counter keep their values.
        /// </summary>
        public override void TurnOff()
        {
            base.TurnOff();
            _AutoResetTimer.Enabled = false;
            _AutoResetTimer.Elapsed -= AutoResetTimer_Event;
        }
        public override void Dispose()
        {
            base.Dispose();
            _AutoResetTimer.Stop();
            _AutoResetTimer.Elapsed -= AutoResetTimer_Event;
            _AutoResetTimer.Dispose();

        }
        #endregion

        #region Triggers

        /// <summary>
        /// The base class gets the first chance; only names it does not handle are routed here, and
        /// an unknown name leaves the result false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool tmpReturn = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!tmpReturn)
            {
                switch (sInternalPropertyName)
                {
                    case "Delay":
                        tmpReturn = TriggerDelay(value, ref errorMessage);
                        break;
                    case "Negate Output":
                        tmpReturn = TriggerNegateOutput(value, ref errorMessage);
                        break;
                    case "Restartable":
                        tmpReturn = TriggerRestartable(value, ref errorMessage);
                        break;
                    case "Stoppable":
                        tmpReturn = TriggerStoppable(value, ref errorMessage);
                        break;
                }
            }
            return tmpReturn;
        }

        /// <summary>
        /// Trigger handler for property Delay.
        /// </summary>
        /// <param name="Value">New property value of Delay.</param>
        /// <param name="ErrorMessage">Error message that will be sent back to LinkStore.</param>
        /// <returns>True if Trigger was successful, else false. Also false if the message does not concern the component.</returns>
        public bool TriggerDelay(object Value, ref string ErrorMessage)
        {
            bool tmpErg = false;
            try
            {
                _Property_Delay = Convert.ToDouble(Value);
                tmpErg = true;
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
            return tmpErg;
        }

        /// <summary>
        /// Trigger handler for property Negate Output.
        /// </summary>
        /// <param name="Value">New property value of Negate Output.</param>
        /// <param name="ErrorMessage">Error message that will be sent back to LinkStore.</param>
        /// <returns>True if Trigger was successful, else false. Also false if the message does not concern the component.</returns>
        public bool TriggerNegateOutput(object Value, ref string ErrorMessage)
        {
            bool tmpErg = false;
            try
            {
                // Unboxing cast: the value must already be a boxed bool, and anything else raises
                // InvalidCastException.
                _Property_NegateOutput = (bool)Value;
                tmpErg = true;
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
            return tmpErg;
        }

        /// <summary>
        /// Trigger handler for property Restartable.
        /// </summary>
        /// <param name="Value">New property value of Restartable.</param>
        /// <param name="ErrorMessage">Error message that will be sent back to LinkStore.</param>
        /// <returns>True if Trigger was successful, else false. Also false if the message does not concern the component.</returns>
        public bool TriggerRestartable(object Value, ref string ErrorMessage)
        {
            bool tmpErg = false;
            try
            {
                _Property_Restartable = (bool)Value;
                tmpErg = true;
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
            return tmpErg;
        }

        /// <summary>
        /// Trigger handler for property Stopable.
        /// </summary>
        /// <param name="Value">New property value of Stopable.</param>
        /// <param name="ErrorMessage">Error message that will be sent back to LinkStore.</param>
        /// <returns>True if Trigger was successful, else false. Also false if the message does not concern the component.</returns>
        public bool TriggerStoppable(object Value, ref string ErrorMessage)
        {
            bool tmpErg = false;
            try
            {
                _Property_Stopable = (bool)Value;
                tmpErg = true;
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
            return tmpErg;
        }

        #endregion
        #region additional Functions

        /// <summary>
        /// Only a server reads the runtime value; elsewhere tmpValue stays null and the configured
        /// Delay is kept. Any failure is logged and leaves Delay unchanged.
        /// </summary>
        private void InitRuntimeValues()
        {
            try
            {
                object tmpValue = null;

                #region Delay
                if (AppFunctions.IsServer())
                {
                    tmpValue = GetRTValue("Delay");
                }
                if (tmpValue != null)
                {

                    _Property_Delay = Convert.ToDouble(tmpValue);
                }
                #endregion

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion
        #region EventHandler
        /// <summary>
        /// Event Method for turn off component when timer time elapsed
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void AutoResetTimer_Event(object source, ElapsedEventArgs e)
        {
            try
            {
                lock (_lock)
                {
                    _DelayCounter++;
                    // With Delay 3 the first two ticks give counter 1 and 2 (remaining 2 and 1),
                    // and the third tick ends the pulse about three seconds after start. With
                    // Delay 0 or less the first tick still ends it, so the pulse lasts at least
                    // one tick.
                    if (_DelayCounter >= _Property_Delay)
                    {
                        // Output goes back to its idle level: false normally, true when Negate
                        // Output is set.
                        _SPOut_Output.SendValue(_Property_NegateOutput);
                        _SPOut_Remaining.SendValue(0); // Time is over
                        _SPOut_Remaining_TimeSpan.SendValue(new TimeSpan(0, 0, 0));
                        _Active = false;
                        _AutoResetTimer.Stop();
                    }
                    else
                    {
                        _SPOut_Remaining.SendValue(_Property_Delay - _DelayCounter);
                        int i = Convert.ToInt32(_Property_Delay - _DelayCounter);
                        // Convert.ToInt32 rounds to the nearest whole second with ties to even, so
                        // a remaining 1.5 becomes 2 seconds.
                        TimeSpan ts = new TimeSpan(0, 0, Convert.ToInt32(_Property_Delay - _DelayCounter))
                            ;
                        _SPOut_Remaining_TimeSpan.SendValue(ts);
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Cancels a pending thread abort so the thread running this tick is not torn down.
                System.Threading.Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion

        #region SharedProperties

        private void SPStartStopReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Values that are not recognized as boolean are ignored without any output.
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool tmpValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (tmpValue)
                {
                    // A true Start while already running is ignored unless Restartable. When a
                    // start is accepted, the counter and remaining outputs reset, and the timer is
                    // stopped and then started so the next tick comes a full interval later.
                    if (!_Active || _Property_Restartable)
                    {
                        _DelayCounter = 0;
                        _SPOut_Remaining.SendValue(_Property_Delay);
                        _SPOut_Remaining_TimeSpan.SendValue(new TimeSpan(0, 0, Convert.ToInt32(_Property_Delay)));
                        _AutoResetTimer.Stop();
                        _AutoResetTimer.Start();
                        _SPOut_Output.SendValue(!_Property_NegateOutput);
                    }
                    // Set even when the start was ignored, which leaves the running pulse
                    // unchanged.
                    _Active = true;
                }
                else
                {
                    // A false Start ends a running pulse only when Stoppable; otherwise the pulse
                    // runs until Delay elapses.
                    if (_Active && _Property_Stopable)
                    {
                        _AutoResetTimer.Stop();
                        _SPOut_Output.SendValue(_Property_NegateOutput);
                        _SPOut_Remaining.SendValue(0); // Time is over
                        _SPOut_Remaining_TimeSpan.SendValue(new TimeSpan(0, 0, 0, 0)); // Time is over
                        _Active = false;
                    }
                }
            }
        }
        /// <summary>
        /// Null is ignored; a value that does not convert is logged as a warning and leaves Delay
        /// as it was.
        /// </summary>
        public void SPDelayReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (value != null)
            {
                try
                {
                    _Property_Delay = Convert.ToDouble(value);
                    // Persisting the value lets InitRuntimeValues restore it after the next load.
                    SetRTValue("Delay", _Property_Delay);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
            }
        }


        #endregion
    }
}
