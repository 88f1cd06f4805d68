/*
 * Provides three minute-oriented timing helpers built on Stopwatch and System.Threading.Timer.
 * StaticStopWatch is one stopwatch shared by the whole process. StopWatchTimerSingleton and
 * StopWatchTimer both delay their first timer tick to the next full minute and anchor a start time
 * to the wall clock on that tick. From then on they compute the current time as that anchor plus
 * the stopwatch's elapsed milliseconds. The singleton reports that time on every tick, while
 * StopWatchTimer raises its event once for each minute that is a multiple of its recurrence
 * interval.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Sydefen.Utils.TimeTools
{
    public class StaticStopWatch
    {
        public static Stopwatch sp = new Stopwatch();

        public static void sp_Start()
        {
            sp.Start();
        }

        /// <summary>
        /// Stops the stopwatch and returns its total milliseconds. Because sp_Start does not reset
        /// it, a later start resumes it, and the total keeps growing across start and stop pairs.
        /// </summary>
        public static long sp_Elapsed()
        {
            sp.Stop();

            return sp.ElapsedMilliseconds;
        }
    }

    public class StopWatchTimerSingleton
    {
        public event RecurrenceEventDel OnReccurenceEvent;

        private Stopwatch stopWatch = new Stopwatch();

        private System.Threading.Timer _Timer;

        private int _Interval = 60000;

        DateTime InitialDate = DateTime.MinValue;

        private bool _IsRunning;

        public bool IsRunning
        {
            get
            {
                return _IsRunning;
            }
        }

        private DateTime _CurrentDate;

        DateTime dtMinute = DateTime.MinValue;

        /// <summary>
        /// Created on first access under _lock, so concurrent first calls get the same instance.
        /// </summary>
        public static StopWatchTimerSingleton Singleton
        {
            get
            {
                lock (_lock)
                {
                    if (_StopWatchTimerSingleton == null)
                    {
                        _StopWatchTimerSingleton = new StopWatchTimerSingleton();
                    }
                }
                return _StopWatchTimerSingleton;
            }
        }

        private static object _lock = new object();
        private static StopWatchTimerSingleton _StopWatchTimerSingleton = null;

        private StopWatchTimerSingleton()
        {

        }

        /// <summary>
        /// Does nothing while already running. Example: starting at 12:00:45 gives startsec 15, so
        /// the first tick comes about 15 s later at the minute boundary and then every 60000 ms. At
        /// second 0 the first tick waits a full 60 s.
        /// </summary>
        public void Start()
        {
            if (!_IsRunning)
            {
                // Clearing the anchor makes the first tick of this run capture the wall clock
                // again.
                this.InitialDate = DateTime.MinValue;
                _IsRunning = true;

                int startsec = 60 - DateTime.Now.Second;                                                              // Seconds to next Minute!

                _Timer = new System.Threading.Timer((x) =>
                {
                    TimerElapsed();
                }, null, 1000 * startsec, _Interval);
            }
        }

        private void TimerElapsed()
        {
            if (this.InitialDate == DateTime.MinValue)
            {
                this.InitialDate = DateTime.Now;
                this.stopWatch.Restart();
            }

            // Time is advanced by the stopwatch instead of reading the clock again, so wall-clock
            // changes after the first tick do not affect the reported values.
            _CurrentDate = this.InitialDate.AddMilliseconds(this.stopWatch.ElapsedMilliseconds);

            this.OnReccurenceEvent?.Invoke(this._CurrentDate);
        }

        public void Stop()
        {
            if (_IsRunning)
            {
                _IsRunning = false;
                this.stopWatch.Stop();
                _Timer?.Dispose();
            }
        }
    }

    public class StopWatchTimer
    {
        private DateTime InitialDate = DateTime.MinValue;

        private Stopwatch stopWatch = new Stopwatch();

        private int RecurrenceInterval = 15;

        DateTime dtTmp = DateTime.MinValue;
        DateTime _CurrentDate;

        public event RecurrenceEventDelegate OnReccurenceEvent;

        bool _IsRunning;

        public bool IsRunning
        {
            get
            {
                return _IsRunning;
            }
        }

        public DateTime CurrentDate
        {
            get
            {
                return _CurrentDate;
            }

        }

        Timer timer;

        /// <summary>
        /// The first tick waits for the next full minute, and later ticks follow every Interval
        /// milliseconds. RecurrenceInterval is used as a minute divisor and must be non-zero, or
        /// the modulo in TimerElapsed throws.
        /// </summary>
        public void Start(int Interval, int RecurrenceInterval = 15)
        {
            int startsec = 60 - DateTime.Now.Second;                                                              // Seconds to next Minute!

            timer = new Timer((x) =>
            {
                TimerElapsed();
            }, null, 1000 * startsec, Interval);

            this.RecurrenceInterval = RecurrenceInterval;

            _IsRunning = true;
        }

        /// <summary>
        /// Resetting the stopwatch and the anchor lets a later Start re-anchor on its first tick.
        /// Stop needs a prior Start because it disposes the timer without a null check.
        /// </summary>
        public void Stop()
        {
            stopWatch.Reset();
            this.InitialDate = DateTime.MinValue;
            timer.Dispose();

            _IsRunning = false;
        }

        private void TimerElapsed()
        {
            if (this.InitialDate == DateTime.MinValue)
            {
                this.InitialDate = DateTime.Now;
                this.stopWatch.Start();
            }

            _CurrentDate = this.InitialDate.AddMilliseconds(this.stopWatch.ElapsedMilliseconds);

            // Example: with RecurrenceInterval 15 and Interval 10000, every tick during minute 15
            // matches. dtTmp is MinValue only on the first of them, so the event fires once, and
            // the first tick in minute 16 clears dtTmp to re-arm it for minute 30.
            if (_CurrentDate.Minute % this.RecurrenceInterval == 0)
            {
                if (this.OnReccurenceEvent != null && dtTmp == DateTime.MinValue)
                {
                    this.OnReccurenceEvent();

                    dtTmp = this._CurrentDate;
                }

                // After a match, the stopwatch-derived time is replaced by a fresh wall-clock
                // reading.
                this._CurrentDate = DateTime.Now;
            }
            else
            {
                this.dtTmp = DateTime.MinValue;
            }
        }
    }
}
