/*
 * Starts and stops an appliance-cloud driver when a boolean on/off input changes, and feeds the
 * wrapper's request and event callbacks into per-minute, per-hour and per-day counters that are
 * published as outputs. Initialization resets those counters, creates and subscribes the wrapper,
 * and then starts a one-minute statistics timer, the wrapper's event thread and a low-priority
 * drain thread. Incoming events are logged and counted, and all except keep-alives go onto a
 * queue. A flag taken under a lock lets only one caller of ProcessEvents drain that queue.
 * ExecuteIn batches deferred actions onto one shared one-shot timer.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Controlling;
using Sydefen.ComponentUtils.HomeConnect;
using Sydefen.Definitions;
using Sydefen.Definitions.Drawing;
using Sydefen.Definitions.HomeConnect;
using Sydefen.Resources.Controls;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using static Sydefen.ComponentUtils.HomeConnect.HomeConnectTranslator;

namespace Sydefen.ComponentProvider.Components.HomeConnect
{
    public partial class HomeConnectComponent : SydefenComponent
    {
        #region EventHandler

        /// <summary>
        /// Only boolean values are handled. A false-to-true change runs init and a true-to-false
        /// change runs CleanUp, each on a worker task so the caller is not blocked. DriverActivated
        /// is updated after the task is started, so repeating the current value starts nothing.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool valueBool = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (valueBool == true && DriverActivated == false)
                {
                    Task.Factory.StartNew(() =>
                    {
                        this.InitHomeConnect();
                    });
                }
                else if (valueBool == false && DriverActivated == true)
                {
                    Task.Factory.StartNew(() =>
                    {
                        this.CleanUp();
                    });
                }

                DriverActivated = valueBool;
            }
        }
        #endregion
        #region Private

        /// <summary>
        /// Counters and outputs are zeroed before the wrapper exists, so a new session never shows
        /// totals from an earlier one. If Init reports failure, the statistics timer and event
        /// threads are still started. An exception skips the remaining steps and is logged, and the
        /// elapsed time is traced in both cases.
        /// </summary>
        private void InitHomeConnect()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int t1 = Environment.TickCount;
            // ProcessEvents loops only while this is false, so it must be cleared before the drain
            // thread or any event task starts.
            this.StopRequested = false;

            _spOutRequestsCurrentMinute.SendValue(0);
            _spOutRequestsCurrentHour.SendValue(0);
            _spOutRequestsCurrentDay.SendValue(0);
            _spOutRequestsLastMinute.SendValue(0);
            _spOutRequestsLastHour.SendValue(0);
            _spOutRequestsLastDay.SendValue(0);

            requestsCurrentMinute = 0;
            requestsCurrentHour = 0;
            requestsCurrentDay = 0;

            _spOutEventsCurrentMinute.SendValue(0);
            _spOutEventsCurrentHour.SendValue(0);
            _spOutEventsCurrentDay.SendValue(0);
            _spOutEventsLastMinute.SendValue(0);
            _spOutEventsLastHour.SendValue(0);
            _spOutEventsLastDay.SendValue(0);

            eventsCurrentMinute = 0;
            eventsCurrentHour = 0;
            eventsCurrentDay = 0;

            try
            {
                foreach (HomeConnectChannel channel in _Property_Channels.Values)
                {
                    // Each channel's stored last values are dropped on every init.
                    channel.LastValues.Clear();
                }

                this._HomeConnect = new HomeConnectWrapper(_Property_Connection);
                this._HomeConnect.OnDebug += new HomeConnectDebugDelegate(this._HomeConnect_OnDebug);
                this._HomeConnect.OnEventStreamConnection += new HomeConnectEventStreamConnectionDelegate(this._HomeConnect_OnEventStreamConnection);
                // All handlers are attached before Init is called, so debug and connection
                // callbacks raised during Init already reach this component.
                this._HomeConnect.OnConnection += new HomeConnectConnectionDelegate(this._HomeConnect_OnConnection);

                this._HomeConnect.OnEventStream += new HomeConnectEventStreamDelegate(this._HomeConnect_OnEventStream);
                this._HomeConnect.OnRequestedUrl += new HomeConnectSentRequestsDelegate(this._HomeConnect_OnRequestedUrl);

                string sErrorMessage;
                if (this._HomeConnect.Init(out sErrorMessage))
                {
                    this.PrintMessageToDebugSp("Init done - Component initialized.", false, false);
                    // The driver state output is sent only after a successful Init.
                    _spOutDriverState.SendValue(this.UpdateData());
                }
                else
                {
                    this.PrintMessageToDebugSp("Init failed:" + sErrorMessage, true, false);
                }

                StartStatisticTimer();

                this._HomeConnect.StartEventThread();
                // The drain thread is created only while the field is null. If it is already set,
                // no new thread starts here, and draining falls to the tasks started per event.
                if(_EventHanldlerThread == null)
                {
                    _EventHanldlerThread = new Thread(new ThreadStart(ProcessEvents));
                    _EventHanldlerThread.Priority = ThreadPriority.Lowest;
                    _EventHanldlerThread.Start();
                }
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("Error initializing HomeConnect: " + e.Message, false, false);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + e.Message);
            }

            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, System.Environment.TickCount - t1));
        }

        /// <summary>
        /// Any existing timer is stopped first, so two timers can never roll the minute counters
        /// twice. The new timer fires every 60000 ms and repeats, because AutoReset is left at its
        /// default.
        /// </summary>
        private void StartStatisticTimer()
        {
            if (_StatisticsTimer != null)
            {
                StopStatisticTimer();
            }

            _StatisticsTimer = new System.Timers.Timer();            
            _StatisticsTimer.Interval = 60000;
            _StatisticsTimer.Elapsed += _StatisticsTimer_Elapsed;
            _StatisticsTimer.Start();
        }

        private void StopStatisticTimer()
        {
            if (_StatisticsTimer != null)
            {
                // The handler is detached before Stop and Dispose, so a tick that arrives late
                // cannot touch counters after the timer is gone.
                _StatisticsTimer.Elapsed -= _StatisticsTimer_Elapsed;
                _StatisticsTimer.Stop();
                _StatisticsTimer.Dispose();
                _StatisticsTimer = null;
            }
        }

        /// <summary>
        /// Minute counters roll over on every tick. Hour and day counters roll over only when the
        /// clock hour or day of month differs from the stored one. Example: a tick at 14:00:40 with
        /// lastHour 13 moves the hour totals to the last-hour outputs and stores 14. Because ticks
        /// are a minute apart, a rollover can land up to a minute after the boundary.
        /// </summary>
        private void _StatisticsTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            DateTime now = DateTime.Now;

            //Minute
            _spOutRequestsLastMinute.SendValue(requestsCurrentMinute);
            _spOutRequestsCurrentMinute.SendValue(0);
            requestsCurrentMinute = 0;

            _spOutEventsLastMinute.SendValue(eventsCurrentMinute);
            _spOutEventsCurrentMinute.SendValue(0);
            eventsCurrentMinute = 0;

            //Hour
            if (now.Hour != lastHour)
            {
                PrintMessageToDebugSp(string.Format("Statistics: Hour elapsed -> set last hour counter to {0}/{1}", requestsCurrentHour, eventsCurrentHour), false, true);
                _spOutRequestsLastHour.SendValue(requestsCurrentHour);
                _spOutRequestsCurrentHour.SendValue(0);
                requestsCurrentHour = 0;

                _spOutEventsLastHour.SendValue(eventsCurrentHour);
                _spOutEventsCurrentHour.SendValue(0);
                eventsCurrentHour = 0;

                lastHour = now.Hour;
            }


            //Day
            if (now.Day != lastDay)
            {
                PrintMessageToDebugSp(string.Format("Statistics: Day elapsed -> set last day counter to {0}/{1}", requestsCurrentDay, eventsCurrentDay), false, true);
                _spOutRequestsLastDay.SendValue(requestsCurrentDay);
                _spOutRequestsCurrentDay.SendValue(0);
                requestsCurrentDay = 0;

                _spOutEventsLastDay.SendValue(eventsCurrentDay);
                _spOutEventsCurrentDay.SendValue(0);
                eventsCurrentDay = 0;

                // Only the day of month is compared, so a change from 31 to 1 also counts as a new
                // day.
                lastDay = now.Day;
            }
        }

        /// <summary>
        /// All pending actions share one timer whose interval is set only when that timer is first
        /// created. Example: ExecuteIn(500, a) followed by ExecuteIn(2000, b) leaves the interval
        /// at 500 ms, and b runs in the same batch as a.
        /// </summary>
        public void ExecuteIn(int milliseconds, Action action)
        {
            lock(_delayedActions)
            {
                _delayedActions.Add(action);
            }

            if (_delayedRequestTimer == null)
            {
                _delayedRequestTimer = new System.Timers.Timer();
                _delayedRequestTimer.Elapsed += _delayedRequestTimer_Elapsed;
                _delayedRequestTimer.AutoReset = false;
                _delayedRequestTimer.Interval = milliseconds;
            }

            _delayedRequestTimer.Start();
        }

        /// <summary>
        /// The actions are run and the list is cleared under the same lock, so an action added
        /// meanwhile waits and is not lost by the Clear. AutoReset is false, so the timer fires
        /// once per Start.
        /// </summary>
        private void _delayedRequestTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_delayedActions)
            {
                foreach (Action action in _delayedActions)
                {
                    action?.Invoke();
                }

                _delayedActions.Clear();
            }
        }

        /// <summary>
        /// Each sent request increments all three current counters and publishes the new values.
        /// The requested URL goes to the debug output only when that output exists.
        /// </summary>
        private void _HomeConnect_OnRequestedUrl(HomeConnectSentRequestsEventArgs Args)
        {
            if (_spOutDebugRequests != null)
            {
                _spOutDebugRequests.SendValue(Args.requestedUrl);
            }

            _spOutRequestsCurrentMinute.SendValue(++requestsCurrentMinute);
            _spOutRequestsCurrentHour.SendValue(++requestsCurrentHour);
            _spOutRequestsCurrentDay.SendValue(++requestsCurrentDay);            
        }

        /// <summary>
        /// A debug line is built from the appliance id, the type and the data, skipping data that
        /// is only a pair of quote characters. The raw text is appended with newlines replaced by "
        /// | ". Events that could not be parsed, or that have no type, stop after logging.
        /// </summary>
        private void _HomeConnect_OnEventStream(HomeConnectEventStreamEventArgs Args)
        {
            string debugText = "Event received -> ";

            if (Args.Event != null)
            {
                if (!string.IsNullOrEmpty(Args.Event.applianceId))
                {
                    debugText += "for appliance " + Args.Event.applianceId + ": ";
                }

                if (!string.IsNullOrEmpty(Args.Event.type))
                {
                    debugText += Args.Event.type;
                }

                if (!string.IsNullOrEmpty(Args.Event.data) && !Args.Event.data.Equals("\"\""))
                {
                    debugText += " -> " + Args.Event.data;
                }
            }
            else
            {
                debugText += "Could not be parsed";
            }
            debugText += "(received message was: " + Args.Text.Replace("\n", " | ") + ")";

            PrintMessageToDebugSp(debugText, false, true);

            if (Args.Event == null || Args.Event.type == null)
            {
                return;
            }

            // Keep-alive events are counted only when the setting is on, while every other typed
            // event is always counted. Keep-alives are never queued.
            if (_Property_CountAliveEvents || Args.Event.type.Equals("event:KEEP-ALIVE") == false)
            {
                _spOutEventsCurrentMinute.SendValue(++eventsCurrentMinute);
                _spOutEventsCurrentHour.SendValue(++eventsCurrentHour);
                _spOutEventsCurrentDay.SendValue(++eventsCurrentDay);
            }

            if(!Args.Event.type.Equals("event:KEEP-ALIVE"))
            {
                try
                {
                    _events.Enqueue(Args.Event);

                    // A task is started for every queued event. Only one caller passes the flag
                    // check in ProcessEvents, and the others return at once.
                    Task.Factory.StartNew(() =>
                    {
                        this.ProcessEvents();
                    });

                }
                catch { }
            }
        }

        /// <summary>
        /// The flag is checked and set under the queue's lock, so at most one caller loops. That
        /// caller drains the queue one event at a time until StopRequested is set, and an exception
        /// from a single event is swallowed so the loop goes on.
        /// </summary>
        private void ProcessEvents()
        {
            lock (_events)
            {
                if(_EventHanldlerThreadWorking)
                {
                    return;
                }

                _EventHanldlerThreadWorking = true;
            }

            while (StopRequested == false)
            {
                while (_events.Count > 0)
                {
                    try
                    {
                        EventObject theEvent = null;
                        if (_events.TryDequeue(out theEvent))
                        {
                            ProcessEvent(theEvent);
                        }
                    }
                    catch { }
                }

                // The loop sleeps for 50 ms after each drained batch and keeps the flag set, so
                // tasks started for newly queued events return and leave draining to this loop.
                Thread.Sleep(50);
            }

            // The flag is cleared only after a stop request, so a later init can let a new caller
            // take over draining.
            _EventHanldlerThreadWorking = false;
        }
        #endregion
    }
}
