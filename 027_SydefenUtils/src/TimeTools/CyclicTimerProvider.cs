/*
 * Runs one shared one-second timer and uses it to call registered callbacks every N seconds.
 * RegisterTimer starts the System.Timers.Timer on the first registration and stores a ReceiverInfo
 * per Guid. Each tick increments a second counter and, under the dictionary lock, collects the
 * receivers whose interval has passed. It then leaves the lock and starts each collected callback
 * on the thread pool with an empty string. UnregisterRegisterTimer removes entries and stops and
 * drops the timer once none remain, so the next registration creates a new one. The dictionary is
 * the lock object for every access to the receivers and to the timer field.
 */
using Sydefen.Definitions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;

namespace Sydefen.Utils.TimeTools
{
    public sealed class CyclicTimerProvider
    {
        /// <summary>
        /// Schedule for one registration; lastCallSecondTick holds the counter value at the last
        /// call, or at registration, and the next due tick is measured from it.
        /// </summary>
        private class ReceiverInfo
        {
            public Guid guid;
            public int interval;
            public Action<string> callback;
            /// <summary>
            /// A receiver still holding Int64.MinValue would fire on the next tick whatever its
            /// interval. RegisterTimer overwrites it with the current counter, so registered
            /// receivers start counting from their registration.
            /// </summary>
            public Int64 lastCallSecondTick = Int64.MinValue;

            public ReceiverInfo(Guid guid, int interval, Action<string> callback)
            {
                this.guid = guid;
                this.interval = interval;
                this.callback = callback;
            }
        }

        private Timer _SecondTimer;

        /// <summary>
        /// Counts elapsed one-second ticks. It is not reset when the timer is stopped, so all
        /// schedules compare against one running count.
        /// </summary>
        private Int64 _SecondTick;

        private Dictionary<Guid, ReceiverInfo> _RegisteredReceivers = new Dictionary<Guid, ReceiverInfo>();

        /// <summary>
        /// Lazily created shared instance: the nested class's static constructor delays creating it
        /// until Instance is first read.
        /// </summary>
        public static CyclicTimerProvider Instance
        {
            get { return Nested.instance; }
        }

        public CyclicTimerProvider()
        {
        }

        private class Nested
        {
            static Nested()
            {
            }

            internal static readonly CyclicTimerProvider instance = new CyclicTimerProvider();
        }

        /// <summary>
        /// Registers or replaces a receiver and returns its Guid; a duplicate Guid replaces the old
        /// entry and restarts its schedule. Example: registering with interval 3 while the counter
        /// is 10 sets lastCallSecondTick to 10, so the callback runs at ticks 13, 16 and so on. An
        /// interval of 0 or less makes it run on every tick.
        /// </summary>
        public Guid RegisterTimer(int interval, Action<string> callback, Guid? guid = null)
        {
            lock (this._RegisteredReceivers)
            {
                if (this._SecondTimer == null)
                {
                    this._SecondTimer = new Timer();
                    this._SecondTimer.Interval = 1000;
                    this._SecondTimer.Elapsed += _SecondTimer_Elapsed;
                    this._SecondTimer.Start();
                }

                // generate a default Guid incase the given one is null
                if (guid == null)
                    guid = Guid.NewGuid();

                // add receiver to list
                if (!this._RegisteredReceivers.ContainsKey((Guid)guid))
                    this._RegisteredReceivers.Add((Guid)guid, new ReceiverInfo((Guid)guid, interval, callback));
                else
                    this._RegisteredReceivers[(Guid)guid] = new ReceiverInfo((Guid)guid, interval, callback);

                this._RegisteredReceivers[(Guid)guid].lastCallSecondTick = this._SecondTick;
                return (Guid)guid;
            }
        }

        /// <summary>
        /// Removing an unknown Guid changes nothing; the timer is torn down only when the
        /// dictionary becomes empty.
        /// </summary>
        public void UnregisterRegisterTimer(Guid guid)
        {
            lock (this._RegisteredReceivers)
            {
                try
                {

                    // remove receiver from list
                    if (this._RegisteredReceivers.ContainsKey(guid))
                        this._RegisteredReceivers.Remove(guid);

                    // stop internal timer if all receivers are unregistered
                    if ((this._RegisteredReceivers.Count == 0) && (this._SecondTimer != null))
                    {
                        this._SecondTimer.Stop();
                        this._SecondTimer.Elapsed -= _SecondTimer_Elapsed;
                        this._SecondTimer = null;

                    }
                }
                catch
                { }
            }
        }
        private void _SecondTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // increment internal second counter
                this._SecondTick++;

                List<Action<String>> callbacksToCall = new List<Action<String>>();

                // get list of callbacks to be call, this is done in this way to let the callbacks subscribe and unsuscribe
                lock (this._RegisteredReceivers)
                {
                    try
                    {
                        foreach (ReceiverInfo r in _RegisteredReceivers.Values)
                        {
                            // Due when at least interval ticks have passed since the last call.
                            // Example: last call at 13, interval 3: tick 15 gives 2 and is
                            // skipped, while tick 16 gives 3 and fires.
                            if ((r.lastCallSecondTick == Int64.MinValue) || (this._SecondTick - r.lastCallSecondTick >= r.interval))
                            {
                                callbacksToCall.Add(r.callback);
                                // Recording the tick while it is collected means the next call is
                                // measured from this tick, not from when the callback finishes.
                                r.lastCallSecondTick = this._SecondTick;
                            }
                        }
                    }
                    catch (Exception fillDataEx)
                    {
                        SimpleTrace.Error("CyclicTimerProvider-> _SecondTimeElapsed fill callbacksToCall Loop: " + fillDataEx.Message);
                    }
                }

                // call the callbacks in a separate thread
                foreach (Action<String> callback in callbacksToCall)
                {
                    if (callback != null)
                    {
                        try
                        {
                            // Each callback runs as its own task, so the timer thread does not
                            // wait for it, and a callback that takes longer than its interval can
                            // overlap its next run.
                            Task.Factory.StartNew(() => callback(""));
                        }
                        catch (Exception sendEx)
                        {
                            SimpleTrace.Error("CyclicTimerProvider-> _SecondTimeElapsed call callbacks Loop: " + sendEx.Message);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error("CyclicTimerProvider-> _SecondTimeElapsed: " + ex.Message);
            }
        }
    }
}
