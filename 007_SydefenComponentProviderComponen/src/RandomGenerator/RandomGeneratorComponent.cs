/*
 * Publishes random integers on a shared output at a fixed period while a timer runs. TurnOn wires
 * the elapsed handler and applies ValueInterval. Once every component is on, AutoStart decides
 * whether the timer starts, and that choice is echoed on the Start shared property. After that,
 * the Start input starts or stops the timer on each boolean it receives, and SimulationOff,
 * TurnOff and Dispose stop it. An interval change through TriggerValue is applied to the timer at
 * once, and ValueRange is read again on every tick.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using System;
using System.Threading;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.RandomGenerator
{
    /// <summary>
    /// RandomGeneratorComponent
    /// </summary>
    public class RandomGeneratorComponent : SydefenComponent
    {
        public RandomGeneratorComponent()
        {
        }
        private System.Timers.Timer _RandomTimer = new System.Timers.Timer();
        /// <summary>
        /// Seeded from the clock ticks, truncated to int; the elapsed handler is its only user.
        /// </summary>
        private Random _Rnd = new Random((int)DateTime.Now.Ticks);

        private SharedProperty _SPOutput = null;
        private SharedProperty _SPStart = null;

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("ValueRange", typeof(int), 0, 100);
            AddProperty("AutoStart", typeof(bool), 0, false);
            AddProperty("ValueInterval", typeof(int), 0, 1000);
            
            _SPOutput = SharedProperties.AddSharedProperty(GetID, "Output", typeof(int), null, true);
            // Start accepts a plain bool or a boolean data-point value and routes each update to
            // StartReceived.
            _SPStart = SharedProperties.AddSharedProperty(GetID, "Start", typeof(bool),
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
 
                StartReceived, null, true, false);
        }

        private void InitRandomTimer()
        {
            // Removing before adding keeps exactly one subscription when TurnOn runs more than
            // once, so each tick produces a single output value.
            _RandomTimer.Elapsed -= new ElapsedEventHandler(_RandomTimer_Elapsed);
            _RandomTimer.Elapsed += new ElapsedEventHandler(_RandomTimer_Elapsed);
            // Takes the stored interval, default 1000, which System.Timers.Timer treats as
            // milliseconds.
            _RandomTimer.Interval = ValueInterval;
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
        }

        public override void TurnOn()
        {
            base.TurnOn();
            InitRandomTimer();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (AutoStart)
            {
                _RandomTimer.Start();
            }
            else
            {
                _RandomTimer.Stop();
            }

            // The AutoStart choice is published on Start so that connected components see the
            // initial running state.
            _SPStart.SendValue(AutoStart);
        }

        public override void SimulationOff()
        {
            base.SimulationOff();
            _RandomTimer.Stop();
        }

        public override void TurnOff()
        {
            base.TurnOff();
            _RandomTimer.Stop();
        }

        public int ValueRange
        {
            get 
            {
                return (int)GetValue("ValueRange"); 
            }
            set
            {
                SetValue("ValueRange", value);
            }
        }

        public bool AutoStart
        {
            get
            {
                return (bool)GetValue("AutoStart");
            }
            set
            {
                SetValue("AutoStart", value);
            }
        }

        public int ValueInterval
        {
            get
            {
                return (int)GetValue("ValueInterval");
            }
            set
            {
                SetValue("ValueInterval", value);
            }
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool Handled = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
       
            // Names the base already handled are not dispatched again, and an unknown name leaves
            // Handled false.
            if (!Handled)
            {
                switch(sInternalPropertyName)
                {
                    case "ValueRange":
                        Handled = TriggerValueRange(value, ref errorMessage);
                        break;
                    case "AutoStart":
                        Handled = TriggerAutoStart(value, ref errorMessage);
                        break;
                    case "ValueInterval":
                        Handled = TriggerValueInterval(value, ref errorMessage);
                        break;
                }
            }
    
            return Handled;
        }

        public bool TriggerValueRange(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                // Convert.ToInt32 turns null into 0 and "12" into 12. Text such as "abc" raises
                // FormatException, which is traced and returned in ErrorMessage along with false.
                ValueRange = Convert.ToInt32(Value);
                ok = true;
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
            return ok;
        }

        public bool TriggerAutoStart(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                // Accepts bool values and strings such as "True" or "false". A string like "1"
                // raises FormatException and leaves AutoStart unchanged.
                AutoStart = Convert.ToBoolean(Value);
                ok = true;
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

        return ok;
        }

        public bool TriggerValueInterval(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                int Interval = Convert.ToInt32(Value);
                // The timer is set before the stored property. A value of 0 or less, which the
                // timer rejects with ArgumentException, therefore leaves ValueInterval unchanged.
                _RandomTimer.Interval = Interval;
                ValueInterval = Interval;
                ok = true;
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
            catch (ArgumentException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return ok;
        }

        private void _RandomTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The upper bound of Next is exclusive, so adding one makes ValueRange itself
                // reachable: with 100, the output lies between 0 and 100 inclusive. A ValueRange
                // below -1 makes Next throw, and that exception is traced below.
                int Val = _Rnd.Next(0, ValueRange + 1);
                _SPOutput.SendValue(Val);
            }
            catch(ThreadAbortException)
            {
                // Cancels the pending abort so that the exception does not propagate further from
                // this handler.
                Thread.ResetAbort();
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void StartReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Values that are not boolean are ignored and leave the timer as it is; any
                // exception stops the timer.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool Trigger = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (Trigger)
                    {
                        _RandomTimer.Start();
                    }
                    else
                    {
                        _RandomTimer.Stop();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                _RandomTimer.Stop();
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // Unsubscribing and stopping ensure that no further ticks publish output after
            // disposal.
            _RandomTimer.Elapsed -= new ElapsedEventHandler(_RandomTimer_Elapsed);
                _RandomTimer.Stop();
        }
    }
}
