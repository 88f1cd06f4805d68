/*
 * Wraps one of two interchangeable timers behind a single TimedOut event used by the runtime's
 * calculators. The constructor picks SyncTimer when eventDriven is false and AsyncTimer when it is
 * true, and re-raises each inner TimedOut with the CalculationTimer as sender. SyncTimer fires
 * only from Check, by comparing the supplied Clock's time with its last firing, so the caller must
 * call CheckNextStep on each step. AsyncTimer ignores Check and fires from a System.Timers.Timer.
 * In both cases Start must come before any timeout, and Stop ends them.
 */
using System;
using System.Timers;

using LorviTor;

using SELDATRO.RuntimeEngine;

namespace NorneRel.Runtime
{
    public class CalculationTimer : IDisposable
    {
        #region classes
        /// <summary>
        /// Polled timer that holds no OS timer, only the time of its last firing, so it advances
        /// only as often as Check is called.
        /// </summary>
        public class SyncTimer : ICalculationTimer, IDisposable
        {
            private bool _isStarted;
            private double _delay;
            private DateTime _lastEvented = DateTime.MinValue;

            #region ICalculationTimer
            public bool IsActive
            {
                get { return _isStarted; }
            }
            public double Delay
            {
                get { return _delay; }
                set { _delay = value; }
            }
            public void Start(Clock clock)
            {
                _isStarted = true;
                // Timing starts at the start time, so the first timeout comes one Delay after
                // Start rather than on the first Check.
                _lastEvented = clock.Current;
            }
            public void Stop()
            {
                _isStarted = false;
                _lastEvented = DateTime.MinValue;
            }
            public void Check(Clock clock)
            {
                if (IsActive)
                {
                    // Example: started at 12:00:00.000 with Delay 500, a Check at .400 does
                    // nothing and one at .600 fires and restarts the interval from .600. Late
                    // checks therefore push later firings back instead of catching up. With Delay
                    // 0, every Check while active fires.
                    if (_lastEvented + TimeSpan.FromMilliseconds(Delay) <= clock.Current)
                    {
                        _lastEvented = clock.Current;
                        if (TimedOut != null)
                            TimedOut(this, clock);
                    }
                }
            }
            public event TimedOutHandler TimedOut;
            #endregion

            public void Dispose()
            {
                Stop();
            }
        }
        /// <summary>
        /// Wall-clock timer in which Delay maps straight to the System.Timers.Timer interval in
        /// milliseconds. Elapsed is raised on a thread-pool thread, so TimedOut handlers do not run
        /// on the thread that called Start.
        /// </summary>
        public class AsyncTimer : ICalculationTimer, IDisposable
        {
            private System.Timers.Timer _timer;

            public AsyncTimer()
                : base()
            {
                _timer = new Timer();
                _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
            }

            #region ICalculationTimer
            public bool IsActive
            {
                get { return _timer.Enabled; }
            }
            public double Delay
            {
                get { return _timer.Interval; }
                set { _timer.Interval = value; }
            }
            public void Start(Clock clock)
            {
                _timer.Start();
            }
            public void Stop()
            {
                _timer.Stop();
            }
            /// <summary>
            /// Left empty because timeouts come from the Elapsed event rather than from polling.
            /// </summary>
            public void Check(Clock clock)
            {
            }
            public event TimedOutHandler TimedOut;
            #endregion

            public void Dispose()
            {
                _timer.Elapsed -= new ElapsedEventHandler(_timer_Elapsed);
                _timer.Dispose();
            }
            private void _timer_Elapsed(object sender, ElapsedEventArgs e)
            {
                if (TimedOut != null)
                    TimedOut(this, new Clock());
            }
        }
        
        public interface ICalculationTimer
        {
            bool IsActive { get; }
            double Delay { get; set; }

            void Start(Clock clock);
            void Stop();
            void Check(Clock clock);
            event TimedOutHandler TimedOut;
        }

        public delegate void TimedOutHandler(object sender, Clock clock);
        #endregion
        
        private ICalculationTimer _timer;
        public CalculationTimer(bool eventDriven)
            :base()
        {
            if (eventDriven) _timer = new AsyncTimer();
            else _timer = new SyncTimer();
            _timer.TimedOut += new TimedOutHandler(_timer_TimedOut);
        }

        public bool IsActive
        {
            get { return _timer.IsActive; }
        }
        public double Delay
        {
            get { return _timer.Delay; }
            set { _timer.Delay = value; }

        }
        public event TimedOutHandler TimedOut;

        // called, when the timer is strted and no async timer is used (runtime)
        public void CheckNextStep(Clock clock)
        {
            _timer.Check(clock);
        }
        public void Start(Clock clock)
        {
            _timer.Start(clock);
        }
        public void Stop()
        {
            _timer.Stop();
        }

        public void Dispose()
        {
            // Only the inner timer is disposed; for AsyncTimer this detaches the Elapsed handler
            // and releases the System.Timers.Timer.
            if (_timer is IDisposable) (_timer as IDisposable).Dispose();
        }
        private void _timer_TimedOut(object sender, Clock clock)
        {
            if (TimedOut != null)
                TimedOut(this, clock);
        }
    }
}
