/*
 * Gives derived calculators timer-gated calculation. CalculateSignals calls
 * InternalCalculateSignals only once the timer strategy reports a timeout. Otherwise it starts the
 * timer when the subclass asks for it and returns the last signals. An event-driven element gets
 * an AsyncStrategy backed by a one-shot System.Timers.Timer, whose timeout also raises TimedOut.
 * Other elements get a SyncStrategy that compares the engine Clock against a remembered start
 * time. Both strategies read their period from the calculator's Delay, which the subclass supplies
 * through InternalDelay.
 */
using System;
using LorviTor;
using SELDATRO.RuntimeEngine;
using System.Timers;
using System.ComponentModel;
using Editor.Standards;


namespace NorneRel.Runtime
{
    public abstract class TimerCalculatorBase : ICalculationStrategy, ITimerComponent
    {
        #region Private fields and properties
        private readonly IElement _element;
        private TimerStrategy _concreteStrategy;
        #endregion


        #region Abstract methods and properties

        /// <summary>
        /// Read only on calls that see no timeout while the timer is not started; true makes
        /// CalculateSignals start it.
        /// </summary>
        protected abstract bool TimerNeedsToBeStarted { get; }
        
        /// <summary>
        /// returns the <see cref="TimeSpan"/> for the next <see cref="Delay"/>.
        /// </summary>
        protected abstract TimeSpan NextDelay { get; }

        /// <summary>
        /// Does the real calculation on the calculators level. Called after the time is elapsed.
        /// </summary>
        protected abstract PointSignals InternalCalculateSignals(Clock clock, PointSignals inputSignals);

        /// <summary>
        /// If true, the <see cref="TimerStrategy"/> will be reset via <see cref="TimerStrategy.ResetState"/> 
        /// before <see cref="InternalCalculateSignals"/> is called.
        /// </summary>
        protected abstract bool StopAfterTimedOut { get; }

        protected abstract PointSignals InternalInitialSignals { get; }

        protected abstract TimeSpan InternalDelay { get; }
        
        protected abstract PointSignals InternalSignals { get; }
        #endregion


        #region ctor/init
        /// <summary>
        /// The strategy is chosen once here and kept for the calculator's whole life.
        /// </summary>
        public TimerCalculatorBase(IElement element, bool eventDriven)
        {
            _element = element;
            if (eventDriven)
                _concreteStrategy = new AsyncStrategy(this);
            else
                _concreteStrategy = new SyncStrategy(this);
        }
        #endregion


        #region ICalculationStrategy Members

        public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
        {
            // The check consumes the timeout: AsyncStrategy clears its flag and SyncStrategy
            // advances its start time, so one elapsed period yields one InternalCalculateSignals
            // call.
            if (_concreteStrategy.IsTimedOut(clock) == true)
            {
                // Resetting makes IsStarted false. A later call can then restart the timer through
                // TimerNeedsToBeStarted, which gives one-shot behaviour instead of a continuing
                // period.
                if (this.StopAfterTimedOut == true)
                    this._concreteStrategy.ResetState();
                return this.InternalCalculateSignals(clock, inputSignals);
            }
            else if (this.IsStarted == false && this.TimerNeedsToBeStarted == true)
            {
                // Starting and timing out never happen in the same call, so the first computed
                // result arrives on a later call after the period has passed.
                _concreteStrategy.ActivateTimer();
            }

            // no new calculation, currently.
            return this.Signals;
        }

        /// <summary>
        /// Called from AsyncStrategy's Elapsed handler while it holds its lock. BeginInvoke queues
        /// the TimedOut handlers asynchronously, so they do not run inside that lock.
        /// </summary>
        protected internal void OnTimedOut()
        {
            if (TimedOut != null)
                TimedOut.BeginInvoke(this, EventArgs.Empty, null, null);
        }



        public PointSignals InitialSignals
        {
            get { return InternalInitialSignals; }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            _concreteStrategy.Dispose();
        }

        #endregion

        #region ITimerComponent Members

        public TimeSpan Delay
        {
            get { return InternalDelay; }
        }

        /// <summary>
        /// For AsyncStrategy this is the timer's Enabled flag, which the one-shot timer clears
        /// after Elapsed. For SyncStrategy it is whether a start time is recorded.
        /// </summary>
        public bool IsStarted
        {
            get { return _concreteStrategy.IsStarted; }
        }

        public event EventHandler TimedOut;

        #endregion

        #region ICalculationComponent Members

        public Signal GetSignalFor(string outPointName)
        {
            return this.Signals.Get(outPointName).Signal;
        }

        public IElement Element
        {
            [DebuggerHide(StandardActions.CCodeGeneration_DontPublish)]
            get { return _element; }
        }

        public PointSignals Signals
        {
            [DebuggerHide(StandardActions.CCodeGeneration_DontPublish)]
            get { return InternalSignals; }
        }

        #endregion

        

        #region IComponent Members

        /// <summary>
        /// Stops or forgets the running timer. The next CalculateSignals call with
        /// TimerNeedsToBeStarted true starts it again.
        /// </summary>
        public void ResetState()
        {
            _concreteStrategy.ResetState();
        }
        #endregion


        #region TimerStrategy

        /// <summary>
        /// Common base of the two timing modes; the calculator owns its instance and disposes it in
        /// Dispose.
        /// </summary>
        private abstract class TimerStrategy : IDisposable
        {
            #region Fields and properties
            private TimeSpan _delay;
            readonly TimerCalculatorBase _timerCalculator;
            public abstract Boolean IsTimedOut(Clock clock);
            public abstract Boolean IsStarted { get; }

            public TimerCalculatorBase TimerComponent
            {
                get { return _timerCalculator; }
            }
            #endregion


            #region ctor/init
            public TimerStrategy(TimerCalculatorBase timerCalculator)
            {
                _timerCalculator = timerCalculator;
            }
            #endregion


            #region Public and protected methods
            public TimeSpan Delay
            {
                set { _delay = value; }
                // Reads the calculator's current Delay on each use, so a changed InternalDelay
                // applies at the next check or start.
                get { return _timerCalculator.Delay; }
            }

            public abstract void ActivateTimer();

            public abstract void ResetState();
            
            #endregion


            #region IDisposable Members
            public void Dispose()
            {
                InternalDispose();
            }

            protected abstract void InternalDispose();
            #endregion

        }
        #endregion


        #region SyncStrategy
        private class SyncStrategy : TimerStrategy
        {
            /// <summary>
            /// DateTime.MinValue marks the not-started state that IsStarted tests.
            /// </summary>
            private DateTime _startedAt = DateTime.MinValue;
            
            public SyncStrategy(TimerCalculatorBase timerCalculator)
                : base(timerCalculator)
            {}

            #region Public and protected methods
            public override void ResetState()
            {
                _startedAt = DateTime.MinValue;
            }

            public override bool IsTimedOut(Clock clock)
            {
                if (IsStarted == true)
                {
                    bool timedOut = false;
                    // Advancing by exactly one Delay instead of jumping to the current time keeps
                    // periods from drifting. Example: started at t=0 with a 1000 ms delay, a check
                    // at t=1250 times out and moves the start to t=1000, so the next timeout comes
                    // after t=2000.
                    if (_startedAt + Delay < clock.Current)
                    {
                        timedOut = true;

                        // Times out - consider carefully the exact start of the timer!
                        _startedAt += Delay;
                    }
                    return timedOut;
                }
                return false;
            }

            public override void ActivateTimer()
            {
                // The start comes from the wall clock, while IsTimedOut compares against the
                // engine Clock's Current.
                _startedAt = DateTime.Now;
            }

            protected override void InternalDispose()
            {
                // Nothing todo here...
            }
            #endregion


            #region Public and protected properties
            public override bool IsStarted
            {
                get { return _startedAt != DateTime.MinValue; }
            }
            #endregion


        }
        #endregion


        #region AsyncStrategy
        private class AsyncStrategy : TimerStrategy
        {
            private System.Timers.Timer _timer;
            private bool _timedOut;
            
            public AsyncStrategy(TimerCalculatorBase timerCalculator)
                : base(timerCalculator)
            {
               // AutoReset false makes the timer fire once per start; Enabled then becomes false,
               // which IsStarted reports.
               _timer = new System.Timers.Timer();
               _timer.Enabled = false;
               _timer.AutoReset = false;
               _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);           
            }

            
            #region Public and protected methods
            public override void ResetState()
            {
                _timer.Stop();
                lock (this)
                {
                    _timedOut = false;
                }
            }

            public bool DelayActivated
            {
                get { return _timer.Enabled; }
            }
            
            private void _timer_Elapsed(object sender, ElapsedEventArgs e)
            {
                // Elapsed runs on a thread-pool thread, so the flag is set under the same lock
                // that IsTimedOut uses to read and clear it.
                lock (this)
                {
                    _timedOut = true;
                    TimerComponent.OnTimedOut();
                }
            }

            private void StartTimerIfRequired()
            {
                // Disabling first restarts the countdown if the timer is already running. A delay
                // of zero or less leaves the timer off, so IsStarted stays false and each later
                // calculation tries again.
                _timer.Enabled = false;
                if (Delay.TotalMilliseconds > 0)
                {
                    _timer.Interval = Delay.TotalMilliseconds;
                    _timer.Start();
                }
            }

            public override bool IsTimedOut(Clock clock)
            {
                // Returns true once per Elapsed and clears the flag, so a timeout is reported to a
                // single caller.
                lock (this)
                {
                    bool timedOut = _timedOut;
                    _timedOut = false;
                    return timedOut;
                }
            }

            public override void ActivateTimer()
            {
                StartTimerIfRequired();
            }

            protected override void InternalDispose()
            {
                // The null check makes a second Dispose do nothing.
                if (_timer != null)
                {
                    _timer.Elapsed -= new ElapsedEventHandler(_timer_Elapsed);
                    _timer.Dispose();
                    _timer = null;
                }
            }
            #endregion


            #region Public and protected properties
            public override bool IsStarted
            {
                get { return _timer.Enabled; }
            }
            #endregion

        } 
        #endregion
    }
}
