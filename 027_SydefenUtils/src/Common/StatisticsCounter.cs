/*
 * Counts events for each named instance over minute, hour, day, week, month, year and total spans,
 * and keeps a current and a last value for each span. Increment adds to the current value of every
 * span at once. A cyclic timer callback compares the clock with the previous tick, moves current
 * into last for each span whose calendar boundary has passed, and raises OnUpdate once per
 * instance. After each tick the counts are flattened into a name-keyed dictionary and passed to an
 * optional store callback. LoadRuntimeData reads such a dictionary back and ages the spans whose
 * stored timestamp lies in an earlier period.
 */
using System;
using System.Collections.Generic;
using Sydefen.Utils.TimeTools;
using System.Runtime.CompilerServices;
using Sydefen.Definitions;

namespace Sydefen.Utils.Common
{
    /// <summary>
    /// Until Dispose runs, the registered timer keeps elapsing spans and making store requests.
    /// </summary>
    public class StatisticsCounter : IDisposable
    {
        /// <summary>
        /// Created in the constructor and set to null in Dispose.
        /// </summary>
        private CyclicTimerProvider _cyclicTimerProvider;
        /// <summary>
        /// Handle returned by RegisterTimer, which is needed to unregister the tick callback.
        /// </summary>
        private Guid _timerGuid;
        /// <summary>
        /// Clock reading from the previous tick, or from construction. Each tick compares its hour,
        /// day, weekday, month and year with the new reading to decide which spans elapse.
        /// </summary>
        private DateTime _lastMinuteTimestamp;
        /// <summary>
        /// Receives the dictionary built by GetDbStorageList. When this is null, nothing is stored.
        /// </summary>
        private Action<Dictionary<string, object>> _runtimeDbStoreRequestCallback;
        /// <summary>
        /// Built once in the constructor. GetRuntimeValueKeys returns this same list object.
        /// </summary>
        private List<string> _runtimeValueNames;
        private string _name;
        /// <summary>
        /// Instance created when no instance list is given, and the default for every instanceName
        /// parameter.
        /// </summary>
        private const string SingleCounterName = "single";
        private const string Timestamp = "Timestamp";

        /// <summary>
        /// Total is never elapsed, either by the timer or by loading, so its Current value only
        /// returns to zero through a Reset.
        /// </summary>
        public enum SpanType
        {
            Minute,
            Hour,
            Day,
            Week,
            Month,
            Year,
            Total
        }

        public enum PeriodType
        {
            Current,
            Last
        }

        /// <summary>
        /// The constructor adds an entry for every PeriodType, so the indexer reads in Elapsed and
        /// Increment find their keys.
        /// </summary>
        public class TimeSpanData
        {
            public Dictionary<PeriodType, Int64> PeriodValues;
            public TimeSpanData()
            {
                PeriodValues = new Dictionary<PeriodType, long>();
                foreach (PeriodType periodType in Enum.GetValues(typeof(PeriodType)))
                {
                    PeriodValues.Add(periodType, 0);
                }
            }

            /// <summary>
            /// Example: Current 7 and Last 3 become Last 7 and Current 0, and the old Last is
            /// discarded.
            /// </summary>
            public void Elapsed()
            {
                PeriodValues[PeriodType.Last] = PeriodValues[PeriodType.Current];
                PeriodValues[PeriodType.Current] = 0;
            }
            public void Reset()
            {
                foreach (PeriodType periodType in Enum.GetValues(typeof(PeriodType)))
                {
                    PeriodValues[periodType] = 0;
                }
            }
            public Int64 Increment(Int64 incrementBy = 1)
            {
                PeriodValues[PeriodType.Current] += incrementBy;
                return PeriodValues[PeriodType.Current];
            }

            /// <summary>
            /// Returns 0 instead of throwing when the period has no entry.
            /// </summary>
            public Int64 GetValue(PeriodType period)
            {
                if (PeriodValues.ContainsKey(period))
                {
                    return PeriodValues[period];
                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// A period with no entry is ignored, so this never adds keys.
            /// </summary>
            public void SetValue(PeriodType period, Int64 value)
            {
                if (PeriodValues.ContainsKey(period))
                {
                    PeriodValues[period] = value;
                }
            }
        }
        public class CounterInstance
        {
            Dictionary<SpanType, TimeSpanData> CounterValues;
            public CounterInstance()
            {
                CounterValues = new Dictionary<SpanType, TimeSpanData>();
                foreach (SpanType spanType in Enum.GetValues(typeof(SpanType)))
                {
                    CounterValues.Add(spanType, new TimeSpanData());
                }
            }
            /// <summary>
            /// Example: incrementBy 2 adds 2 to the Current value of all seven spans, from Minute
            /// through Total.
            /// </summary>
            public void Increment(Int64 incrementBy = 1)
            {
                foreach (SpanType spanType in Enum.GetValues(typeof(SpanType)))
                {
                    CounterValues[spanType].Increment(incrementBy);
                }
            }
            /// <summary>
            /// Clears both Current and Last of every span, including Total.
            /// </summary>
            public void Reset()
            {
                foreach (SpanType spanType in Enum.GetValues(typeof(SpanType)))
                {
                    CounterValues[spanType].Reset();
                }
            }

            /// <summary>
            /// Returns the live object, not a copy, so callers and OnUpdate handlers see later
            /// increments and elapses. It returns null only for an absent span.
            /// </summary>
            public TimeSpanData GetValues(SpanType span)
            {
                if (CounterValues.ContainsKey(span))
                {
                    return CounterValues[span];
                }
                else
                {
                    return null;
                }
            }

            public Int64 GetCounter(SpanType span, PeriodType period = PeriodType.Current)
            {
                if (CounterValues.ContainsKey(span))
                {
                    return CounterValues[span].GetValue(period);
                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// Shifts Current into Last for one span and returns that same object. It returns null
            /// when the span is absent.
            /// </summary>
            internal TimeSpanData Elapse(SpanType span)
            {
                TimeSpanData span2Return = null;
                if (CounterValues.ContainsKey(span))
                {
                    CounterValues[span].Elapsed();
                    span2Return = CounterValues[span];
                }
                return span2Return;
            }

            internal void SetCounterValue(SpanType span, PeriodType period, long value)
            {
                if (CounterValues.ContainsKey(span))
                {
                    CounterValues[span].SetValue(period, value);
                }
            }
        }

        public delegate void UpdateEventDelegate(UpdateEventArgs Args);
        /// <summary>
        /// Raised once per instance after every timer tick, and again after LoadRuntimeData.
        /// </summary>
        public event UpdateEventDelegate OnUpdate;

        /// <summary>
        /// EventData maps each span the event concerns to the live TimeSpanData of that instance.
        /// </summary>
        public class UpdateEventArgs : EventArgs
        {
            public StatisticsCounter Instance;
            public Dictionary<SpanType, TimeSpanData> EventData = new Dictionary<SpanType, TimeSpanData>();
            public string InstanceName = "";
            public UpdateEventArgs(StatisticsCounter instance)
            {
                Instance = instance;    
            }
        }

        /// <summary>
        /// Keys are fixed in the constructor, so Increment, Reset and loading ignore any name not
        /// given there.
        /// </summary>
        private Dictionary<string, CounterInstance> Counters = new Dictionary<string, CounterInstance>();
        /// <summary>
        /// A duplicate name in counterInstances makes Dictionary.Add throw. An empty list creates
        /// no instances, so every later Increment is ignored.
        /// </summary>
        public StatisticsCounter(string name = "MyStatisticsCounter", Action<Dictionary<string, object>> runtimeDbStoreRequestCallback = null, List<string> counterInstances = null)
        {
            _name = name;
            _runtimeDbStoreRequestCallback = runtimeDbStoreRequestCallback;
            _cyclicTimerProvider = new CyclicTimerProvider();
            _timerGuid = _cyclicTimerProvider.RegisterTimer(60, _minuteTimerCallback);
            // Starting point for the boundary checks of the first tick.
            _lastMinuteTimestamp = DateTime.Now;
            
            if (counterInstances == null)
            {
                Counters.Add(SingleCounterName, new CounterInstance());
            }
            else
            {
                foreach (string c in counterInstances)
                {
                    Counters.Add(c, new CounterInstance());    
                }
            }

            // construct list of runtime value names
            _runtimeValueNames = new List<string>();
            // Mirrors the keys that GetDbStorageList writes with no span filter: Minute is skipped
            // and Total has no Last. With the default name this gives
            // MyStatisticsCounter_Timestamp, then names such as MyStatisticsCounter_Hour_Current,
            // twelve names in all.
            _runtimeValueNames.Add(_name + "_" + Timestamp);
            foreach (SpanType span in Enum.GetValues(typeof(SpanType)))
            {
                foreach (PeriodType period in Enum.GetValues(typeof(PeriodType)))
                {
                    if (span == SpanType.Minute)
                    {
                        continue;
                    }
                    if (span == SpanType.Total && period == PeriodType.Last)
                    {
                        continue;
                    }
                    _runtimeValueNames.Add(string.Format("{0}_{1}_{2}", name, span, period));
                }
            }
        }

        public void Dispose()
        {
            _cyclicTimerProvider.UnregisterRegisterTimer(_timerGuid);
            _cyclicTimerProvider = null;
        }

        /// <summary>
        /// The boundary flags are computed from the old timestamp, then the timestamp advances,
        /// then each instance elapses. Example: a previous tick at 23:59 on the last day of a year
        /// and this tick at 00:00 flags Hour, Day, Month and Year, plus Week only if the new day is
        /// a Monday.
        /// </summary>
        private void _minuteTimerCallback(string obj)
        {
            DateTime now = DateTime.Now;
            UpdateEventArgs args = null;

            List<SpanType> lastSpansToStore = new List<SpanType>();

            if (now.Hour != _lastMinuteTimestamp.Hour)
            {
                // Elapse hour
                lastSpansToStore.Add(SpanType.Hour);
            }

            if (now.Day != _lastMinuteTimestamp.Day)
            {
                // Elapse day
                lastSpansToStore.Add(SpanType.Day);
            }

            // A week ends only when the weekday changes into Monday, so weeks run from Monday to
            // Sunday.
            if (now.DayOfWeek != _lastMinuteTimestamp.DayOfWeek)
            {
                if (now.DayOfWeek == DayOfWeek.Monday)
                {
                    // Elapse week
                    lastSpansToStore.Add(SpanType.Week);
                }
            }

            if (now.Month != _lastMinuteTimestamp.Month)
            {
                // Elapse month
                lastSpansToStore.Add(SpanType.Month);
            }

            if (now.Year != _lastMinuteTimestamp.Year)
            {
                // Elapse year
                lastSpansToStore.Add(SpanType.Year);
            }

            // Updated before elapsing so that the next tick compares against this tick.
            _lastMinuteTimestamp = now;

            foreach (string key in Counters.Keys)
            {
                args = new UpdateEventArgs(this);
                args.InstanceName = key;
                args.EventData = new Dictionary<SpanType, TimeSpanData>();
                // Elapse minute
                CounterInstance counterInstance = Counters[key];
                // Minute elapses on every tick, so Minute Last holds the count from the previous
                // tick interval.
                args.EventData.Add(SpanType.Minute, counterInstance.Elapse(SpanType.Minute));
                foreach (SpanType spanType in Enum.GetValues(typeof(SpanType)))
                {
                    if (lastSpansToStore.Contains(spanType))
                    {
                        // Elapse span
                        args.EventData.Add(spanType, counterInstance.Elapse(spanType));
                    }
                }

                // Handlers receive each elapsed span with Last set to the period that just ended
                // and Current at zero.
                OnUpdate?.Invoke(args);
            }

            // Current values of every span except Minute are written on each tick, but Last values
            // only for the spans that just elapsed.
            CallRunteimeStoreRequest(lastSpansToStore);
        }

        /// <summary>
        /// Wraps each instance/count pair for storage. GetFromSerializableKvp performs the reverse
        /// conversion.
        /// </summary>
        private SerializableStringLongKeyValuePairList GetSerializableKvp(Dictionary<string, long> list)
        {
            SerializableStringLongKeyValuePairList serialxList = new SerializableStringLongKeyValuePairList();
            foreach (string key in list.Keys)
            {
                serialxList.Add(new Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(key, list[key])));
            }
            return serialxList;
        }

        /// <summary>
        /// A null list yields an empty dictionary. For a repeated key, the first value is kept.
        /// </summary>
        private Dictionary<string, long> GetFromSerializableKvp(SerializableStringLongKeyValuePairList kvpl)
        {
            Dictionary<string, long> dict = new Dictionary<string, long>();
            if (kvpl != null)
            {
                foreach (Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair skvp in kvpl)
                {
                    if (!dict.ContainsKey(skvp.Key))
                        dict.Add(skvp.Key, skvp.Value);
                }
            }
            return dict;
        }

        /// <summary>
        /// Count a event for the given instance.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        public void Increment(string instanceName = SingleCounterName, Int64 incrementBy = 1)
        {
            if (Counters.ContainsKey(instanceName))
            {
                CounterInstance instance = Counters[instanceName];
                instance.Increment(incrementBy);
            }
        }

        /// <summary>
        /// Delete counter values for all Instances in memory.
        /// </summary>
        public void ResetAll(Boolean store)
        {
            foreach (string key in Counters.Keys)
            {
                Reset(false, key);
            }
            if (store)
            {
                CallRunteimeStoreRequest();
            }
        }

        /// <summary>
        /// Delete counter values for the given instance in memory.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        public void Reset(Boolean store, string instanceName = SingleCounterName)
        {
            if (Counters.ContainsKey(instanceName))
            {
                CounterInstance instance = Counters[instanceName];
                instance.Reset();
                if (store)
                {
                    CallRunteimeStoreRequest();
                }
            }
        }

        /// <summary>
        /// The built dictionary always contains the timestamp entry, so the callback runs whenever
        /// one is set. Exceptions from building the dictionary or from the callback are traced and
        /// swallowed, so the timer tick continues.
        /// </summary>
        public void CallRunteimeStoreRequest(List<SpanType> lastSpansToStore = null)
        {
            try
            {
                Dictionary<string, object> kvpList = GetDbStorageList(lastSpansToStore);
                if (kvpList != null)
                {
                    if (kvpList.Count > 0)
                    {
                        _runtimeDbStoreRequestCallback?.Invoke(kvpList);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Statistics counter exception on runtime db store callback: " + ex.Message);
            }
        }

        public List<string> GetRuntimeValueKeys()
        {
            return _runtimeValueNames;
        }

        /// <summary>
        /// Example: a tick that flagged only Hour yields the timestamp, six Current entries from
        /// Hour to Total, and Hour_Last, eight entries in all. Each counts entry maps instance
        /// names to values.
        /// </summary>
        private Dictionary<string, object> GetDbStorageList(List<SpanType> lastSpansToStore = null)
        {
            Dictionary<string, object> returnList = new Dictionary<string, object>();
            returnList.Add(_name + "_" + Timestamp, DateTime.Now);
            foreach (SpanType span in Enum.GetValues(typeof(SpanType)))
            {
                if (span == SpanType.Minute)
                {
                    continue;
                }
                returnList.Add(string.Format("{0}_{1}_{2}", this._name, span, PeriodType.Current), GetSerializableKvp(GetCountsForAllInstances(span, PeriodType.Current)));
                if (span != SpanType.Total)
                {
                    if (lastSpansToStore == null || lastSpansToStore.Contains(span))
                    {
                        returnList.Add(string.Format("{0}_{1}_{2}", this._name, span, PeriodType.Last), GetSerializableKvp(GetCountsForAllInstances(span, PeriodType.Last)));
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// Returns null for an unknown name.
        /// </summary>
        public CounterInstance GetInstance(string instanceName = SingleCounterName)
        {
            if (Counters.ContainsKey(instanceName))
            {
                return Counters[instanceName];
            }
            return null;
        }

        /// <summary>
        /// Holds one entry per instance with its count for the requested span and period.
        /// </summary>
        public Dictionary<string, Int64> GetCountsForAllInstances(SpanType spanType, PeriodType period = PeriodType.Current)
        {
            Dictionary<string, Int64> retList = new Dictionary<string, Int64>();
            foreach (string key in Counters.Keys)
            {
                retList.Add(key, Counters[key].GetCounter(spanType, period));
            }
            return retList;
        }

        /// <summary>
        /// Nothing is loaded unless the timestamp key is present and its text parses. On failure
        /// TryParse leaves DateTime.MinValue, which the next check rejects. Every span/period key
        /// is looked up, and any value that is missing, null or not a
        /// SerializableStringLongKeyValuePairList is skipped by the empty catch.
        /// </summary>
        public void LoadRuntimeData(Dictionary<string, object> runtimeData)
        {
            DateTime lastTimeStamp = DateTime.MinValue;
            string key = _name + "_" + Timestamp;
            if (runtimeData.ContainsKey(key) && runtimeData[key] != null)
            {
                DateTime.TryParse(Convert.ToString(runtimeData[key]), out lastTimeStamp);
                if (lastTimeStamp != DateTime.MinValue)
                {
                    foreach (SpanType spanType in Enum.GetValues(typeof(SpanType)))
                    {
                        foreach (PeriodType period in Enum.GetValues(typeof(PeriodType)))
                        {
                            try
                            {
                                key = _name + "_" + spanType.ToString() + "_" + period.ToString();
                                if (runtimeData.ContainsKey(key) && runtimeData[key] != null)
                                {
                                    // A value of another type throws InvalidCastException here,
                                    // and the catch below swallows it.
                                    SetCounterValues(spanType, period, GetFromSerializableKvp((SerializableStringLongKeyValuePairList)runtimeData[key]));
                                }
                            }
                            catch
                            { }
                        }
                    }

                    // Ageing runs per instance only after all stored values have been set. Minute
                    // and Total are not adjusted.
                    foreach (string instanceKey in Counters.Keys)
                    {
                        try
                        {
                            UpdateEventArgs args = new UpdateEventArgs(this);
                            args.InstanceName = instanceKey;
                            args.EventData = new Dictionary<SpanType, TimeSpanData>();

                            CounterInstance counterInstance = Counters[instanceKey];

                            // If the stored time falls in the previous period, that span elapses.
                            // Otherwise only that span is cleared; Total is kept.
                            if (!TimeFunctions.IsCurrentHour(lastTimeStamp))
                            {
                                if (TimeFunctions.IsLastHour(lastTimeStamp))
                                {
                                    counterInstance.Elapse(SpanType.Hour);
                                }
                                else
                                {
                                    // Reset clears both Current and Last of this span.
                                    counterInstance.GetValues(SpanType.Hour).Reset();
                                }
                            }

                            if (!TimeFunctions.IsCurrentDay(lastTimeStamp))
                            {
                                if (TimeFunctions.IsLastDay(lastTimeStamp))
                                {
                                    counterInstance.Elapse(SpanType.Day);
                                }
                                else
                                {
                                    counterInstance.GetValues(SpanType.Day).Reset();
                                }
                            }

                            if (!TimeFunctions.IsCurrentWeek(lastTimeStamp))
                            {
                                if (TimeFunctions.IsLastWeek(lastTimeStamp))
                                {
                                    counterInstance.Elapse(SpanType.Week);
                                }
                                else
                                {
                                    counterInstance.GetValues(SpanType.Week).Reset();
                                }
                            }

                            if (!TimeFunctions.IsCurrentMonth(lastTimeStamp))
                            {
                                if (TimeFunctions.IsLastMonth(lastTimeStamp))
                                {
                                    counterInstance.Elapse(SpanType.Month);
                                }
                                else
                                {
                                    counterInstance.GetValues(SpanType.Month).Reset();
                                }
                            }

                            if (!TimeFunctions.IsCurrentYear(lastTimeStamp))
                            {
                                if (TimeFunctions.IsLastYear(lastTimeStamp))
                                {
                                    counterInstance.Elapse(SpanType.Year);
                                }
                                else
                                {
                                    counterInstance.GetValues(SpanType.Year).Reset();
                                }
                            }

                            // The event reports every span of the instance, not only the spans
                            // that were adjusted.
                            foreach (SpanType spanType in Enum.GetValues(typeof(SpanType)))
                            {
                                TimeSpanData data = counterInstance.GetValues(spanType);
                                if (data != null)
                                {
                                    args.EventData.Add(spanType, data);
                                }
                            }
                            OnUpdate?.Invoke(args);
                        }
                        catch (Exception)
                        {
                            // A failure for one instance skips only that instance's event. The
                            // other instances continue.
                            continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stored names without a matching instance are dropped, and instances absent from the data
        /// keep their current values.
        /// </summary>
        private void SetCounterValues(SpanType span, PeriodType period, Dictionary<string, Int64> valuesByInstance)
        {
            foreach (string instanceKey in valuesByInstance.Keys)
            {
                if (Counters.ContainsKey(instanceKey))
                {
                    Counters[instanceKey].SetCounterValue(span, period, valuesByInstance[instanceKey]);
                }
            }
        }
    }
}
