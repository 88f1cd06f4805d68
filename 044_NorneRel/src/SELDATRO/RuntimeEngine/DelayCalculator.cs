/*
 * Holds an element's input value back for a configured time before it reaches the Out point. The
 * constructor picks one of two strategies by the eventDriven flag, and DelayCalculator forwards
 * CalculateSignals, InitialSignals, Delay, IsStarted, ResetState and Dispose to that strategy.
 * Both strategies share DelayStrategy. It parses the delay, the data type and the out point from
 * the element and keeps two values: CurrentValue, which is sent out, and TriggeredValue, which is
 * captured when a delay begins and becomes CurrentValue when it ends. AsyncStrategy times the
 * delay with a System.Timers.Timer and reports its end through the TimedOut event. SyncStrategy
 * compares the Clock passed to each calculation against a computed deadline.
 */
using System;
using System.Collections.Generic;
using LorviTor;
using Definitions;
using static Definitions.ParameterDefinitions;
using System.Xml;
using System.Threading;
using System.Timers;

namespace SELDATRO.RuntimeEngine
    {
    /// <summary>
    /// Implements the calculation and timer interfaces by delegation; the strategy is fixed in the
    /// constructor and never replaced afterwards.
    /// </summary>
    public class DelayCalculator : ICalculationStrategy, IDisposable, ITimerComponent
        {
        /// <summary>
        /// State shared by both strategies, built once from the element; Enum.Parse and XmlConvert
        /// throw when a parameter string does not parse.
        /// </summary>
        private abstract class DelayStrategy
            {
            private TimeSpan _delay;
            private TypeCode _valueType;
            private Value _currentValue;
            private Value _triggeredValue; // should be taken over to current value after delay time
            private IOutPoint _outPoint;

            public DelayStrategy( IElement element)
                {
                // Delay type and data type are parsed ignoring case; the delay value must be an
                // integer in XML number format, so a string such as "2.5" makes XmlConvert.ToInt32
                // throw.
                Delay.DelayTypes delayType = (Delay.DelayTypes)Enum.Parse(typeof(Delay.DelayTypes), element.GetParameter(Definitions.ParameterDefinitions.Delay.ParameterDelayTypeName).Value, true);                
                int delayValue = XmlConvert.ToInt32(element.GetParameter(Definitions.ParameterDefinitions.Delay.ParameterDelayValueName).Value);
                _delay = GetDelayAsTimeSpan(delayType, delayValue);
                _valueType = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(Definitions.ParameterDefinitions.Delay.ParameterDataTypeName).Value, true);
                // Both values start at the type default, so the output before the first completed
                // delay is that default.
                CurrentValue = Value.CreateDefault(ValueType);
                TriggeredValue = Value.CreateDefault(ValueType);
                _outPoint = element.GetOutPoint(Definitions.ParameterDefinitions.Delay.NameOfOut);
                }

            /// <summary>
            /// Only CurrentValue is reset; TriggeredValue keeps its content, and both strategies
            /// overwrite it when the next delay starts.
            /// </summary>
            public virtual void ResetState()
                {
                CurrentValue = Value.CreateDefault(ValueType);
                }

            /// <summary>
            /// Maps unit and count to a TimeSpan; for example, Minutes with 90 gives 1 h 30 min,
            /// and a negative count gives a negative span. An enum value outside the five cases
            /// ends in the ArgumentException below.
            /// </summary>
            private TimeSpan GetDelayAsTimeSpan(Delay.DelayTypes delayType, int delayValue)
                {
                switch (delayType)
                    {
                    case Definitions.ParameterDefinitions.Delay.DelayTypes.Milliseconds :
                        return new TimeSpan(0, 0, 0, 0, delayValue);
                    case Definitions.ParameterDefinitions.Delay.DelayTypes.Days:
                        return new TimeSpan(delayValue, 0, 0, 0, 0);
                    case Definitions.ParameterDefinitions.Delay.DelayTypes.Hours:
                        return new TimeSpan(0, delayValue, 0, 0, 0);
                    case Definitions.ParameterDefinitions.Delay.DelayTypes.Minutes:
                        return new TimeSpan(0, 0, delayValue, 0, 0);
                    case Definitions.ParameterDefinitions.Delay.DelayTypes.Seconds:
                        return new TimeSpan(0, 0, 0, delayValue, 0);
                    }
                throw new ArgumentException(string.Format("Invalid delay type '{0}' found", delayType.ToString()), "delayType");
                }

            public TimeSpan Delay
                {
                get
                    {
                    return _delay;
                    }
                }

            public TypeCode ValueType
                {
                get
                    {
                    return _valueType;
                    }
                }

            public Value CurrentValue
                {
                get
                    {
                    return _currentValue;
                    }
                set
                    {
                    _currentValue = value;
                    }
                }

            public Value TriggeredValue
                {
                get
                    {
                    return _triggeredValue;
                    }
                set
                    {
                    _triggeredValue = value;
                    }
                }

            public IOutPoint OutPoint
                {
                get
                    {
                    return _outPoint;
                    }
                }
            }

        private class AsyncStrategy : DelayStrategy, ICalculationStrategy, IDisposable
            {
            /// <summary>
            /// Runs only while a delay is pending: it is started by CalculateSignals, stopped by
            /// its own Elapsed handler, by ResetState and by Dispose, and set to null by Dispose.
            /// </summary>
            private System.Timers.Timer _timer;
            /// <summary>
            /// Set when the delay has elapsed so that the next calculation marks CurrentValue as
            /// new exactly once.
            /// </summary>
            private bool _firstCalculationAfterTimeout;
            /// <summary>
            /// The owning DelayCalculator, through which the Elapsed handler raises TimedOut.
            /// </summary>
            private ITimerComponent _timerComponent;

            public AsyncStrategy(IElement element, ITimerComponent timerComponent) : base(element)
                {
                _timerComponent = timerComponent;
                double millisec = Delay.TotalMilliseconds;
                const double _minimumIntervall = 0.0;
                // System.Timers.Timer rejects an interval of zero or less, so a zero or negative
                // delay is run as 1 ms.
                if (millisec <= _minimumIntervall)
                    {
                    millisec = 1.0;
                    }
                _timer = new System.Timers.Timer(millisec);
                // Elapsed fires on a thread-pool thread, which is why every member that touches
                // the timer or the values locks on this instance.
                _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
                }

            /// <summary>
            /// Stops the timer, clears the pending "new" flag and, through the base reset, puts
            /// CurrentValue back to the type default.
            /// </summary>
            public override void ResetState()
                {
                lock (this)
                    {
                    _timer.Stop();
                    _firstCalculationAfterTimeout = false;
                    base.ResetState();
                    }
                }

            /// <summary>
            /// True from construction until Dispose sets the timer to null; it does not tell
            /// whether the timer is currently running.
            /// </summary>
            public bool DelayActivated
                {
                get
                    {
                    return !(_timer == null);
                    }
                }

            public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
                {
                lock (this)
                    {
                    // A new input starts a delay only when none is running, and inputs arriving
                    // while the timer runs are dropped. A burst of new values 1, 2, 3 within one
                    // delay therefore outputs only 1.
                    if (!_timer.Enabled && inputSignals.AnyIsNew)
                        {
                        TriggeredValue = GetInValue(inputSignals);
                        _timer.Start();
                        }
                    PointSignals outSignals = new PointSignals();
                    // Between timeouts the output repeats CurrentValue as old; the first call
                    // after Elapsed carries IsNew true, and the flag is cleared right after.
                    outSignals.Add( new PointSignal( new Signal( CurrentValue, _firstCalculationAfterTimeout), OutPoint));
                    _firstCalculationAfterTimeout = false;
                    return outSignals;
                    }
                }

            public PointSignals InitialSignals
                {
                get
                    {
                    lock(this)
                        {        
                        PointSignals result = new PointSignals();
                        // The initial output is the type default marked old, regardless of
                        // CurrentValue.
                        result.Add(new PointSignal(new Signal(Value.CreateDefault(ValueType), false), OutPoint));
                        return result;
                        }

                    }
                }

            /// <summary>
            /// Takes the first signal in enumeration order without checking its point name; it is
            /// only called when AnyIsNew holds.
            /// </summary>
            private Value GetInValue(PointSignals inputSignals)
                {
                System.Collections.IEnumerator enumerator = inputSignals.GetEnumerator();
                enumerator.MoveNext();
                return ((PointSignal)enumerator.Current).Signal.Value;
                }

            public void Dispose()
                {
                // A second call does nothing because the timer is already null.
                if (_timer != null)
                    {
                    _timer.Stop();
                    _timer.Elapsed -= new ElapsedEventHandler(_timer_Elapsed);
                    _timer.Dispose();
                    _timer = null;
                    }
                }


            /// <summary>
            /// Ends a delay: publishes TriggeredValue as CurrentValue, flags it new for the next
            /// calculation and raises TimedOut; subscribers run on the timer thread while this lock
            /// is held.
            /// </summary>
            private void _timer_Elapsed(object sender, ElapsedEventArgs e)
                {
                lock (this )
                    {
                    // AutoReset is true by default, so the timer is stopped here to make it fire
                    // only once per start.
                    _timer.Stop();
                    CurrentValue = TriggeredValue;
                    _firstCalculationAfterTimeout = true;
                    (_timerComponent as DelayCalculator).OnTimedOut();
                    }
                }
            }

        /// <summary>
        /// Measures the delay against the Clock handed to each calculation, so it needs no thread
        /// and raises no event; a delay can only end during a CalculateSignals call.
        /// </summary>
        private class SyncStrategy : DelayStrategy, ICalculationStrategy
            {
            private bool _delayActivated;
            /// <summary>
            /// Deadline of the running delay.
            /// </summary>
            private Clock _timedOutAt;

            public SyncStrategy(IElement element)
                : base(element)
                {
                }

            public override void ResetState()
                {
                base.ResetState();
                _delayActivated = false;
                // Clock is a class; it stays null until the first delay starts.
                if (_timedOutAt != null)
                    {
                    _timedOutAt.Reset();
                    }
                }

            public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
                {
                // Accepts zero or one input signal: none gives an empty result, and more than one
                // throws.
                if (inputSignals.Count > 1)
                    {
                    throw new ArgumentException("more than one input signal for Timer", "inputSignals");
                    }
                System.Collections.IEnumerator enumerator = inputSignals.GetEnumerator();
                enumerator.Reset();
                PointSignals outSignals = new PointSignals();
                if (enumerator.MoveNext())
                {
                    Signal signal = ((PointSignal)enumerator.Current).Signal;
                    // A new input may start a delay; an old one only lets a running delay finish.
                    if (signal.IsNew)
                        {
                        outSignals.Add(CalculateForNewSignal(clock, signal.Value));
                        }
                    else
                        {
                        outSignals.Add(CalculateForOldSignal(clock, signal.Value));
                        }
                    }
                return outSignals;
                }

            public PointSignals InitialSignals
                {
                get
                    {
                    PointSignals result = new PointSignals();
                    result.Add(new PointSignal( new Signal(CurrentValue, false), OutPoint));
                    return result;
                    }
                }

            public bool DelayActivated
                {
                get
                    {
                    return _delayActivated;
                    }
                }

            /// <summary>
            /// While a delay runs, a new value is ignored apart from the timeout check. Otherwise a
            /// deadline is set and the value stored. For example, Delay 2 s and value 5 at clock 10
            /// s give a deadline of 12 s, and the output stays the old CurrentValue until a call at
            /// 12 s or later.
            /// </summary>
            private PointSignal CalculateForNewSignal(Clock now, Value value)
                {
                if (DelayActivated)
                    {
                    return GetSignalForCurrerntDelayState(now);
                    }
                else
                    {
                    // The deadline is its own Clock, started at now.Current and advanced by Delay,
                    // separate from the caller's clock.
                    _timedOutAt = new Clock(now.Current);
                    _timedOutAt.Pass(Delay);
                    _delayActivated = true;
                    TriggeredValue = value;
                    return new PointSignal(new Signal(CurrentValue, false), OutPoint);  
                    }
                }

            private PointSignal GetSignalForCurrerntDelayState(Clock now)
                {
                // On timeout the stored value is emitted once with IsNew true and the delay is
                // closed, so the next new input can start another.
                if (TimedOut(now))
                    {
                    CurrentValue = TriggeredValue;
                    _delayActivated = false;
                    return new PointSignal(new Signal(TriggeredValue, true), OutPoint);
                    }
                return new PointSignal(new Signal(CurrentValue, false), OutPoint);                     
                }

            private PointSignal CalculateForOldSignal(Clock now, Value value)
                {
                if (DelayActivated)
                    {
                    return GetSignalForCurrerntDelayState(now);
                    }
                else
                    {
                    return new PointSignal( new Signal(CurrentValue, false), OutPoint);
                    }
                }

            private bool TimedOut(Clock now)
                {
                // The comparison is inclusive, so a call exactly at the deadline counts as timed
                // out. With a zero Delay the deadline equals the start, yet the value comes out
                // only on the next call, because starting a delay returns the old value.
                if (now.Current >= _timedOutAt.Current)
                    {
                    return true;
                    }
                return false;
                }
            }

      
        /// <summary>
        /// Raised only by the asynchronous strategy, from the timer thread.
        /// </summary>
        public event EventHandler TimedOut;

        private ICalculationStrategy _concreteStrategy;

        public DelayCalculator(IElement element, bool eventDriven)
            {
            // eventDriven selects the timer-based strategy; otherwise delays follow the Clock
            // passed to CalculateSignals.
            if (eventDriven)
                {
                _concreteStrategy = new AsyncStrategy(element, this);
                }
            else
                {
                _concreteStrategy = new SyncStrategy(element);
                }
            }

        private void OnTimedOut()
            {
            if (TimedOut != null)
                {
                TimedOut(this, EventArgs.Empty);
                }
            }

        public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
            {
            return _concreteStrategy.CalculateSignals(clock, inputSignals);
            }

        public PointSignals InitialSignals
            {
            get
                {
                return _concreteStrategy.InitialSignals;
                }
            }

        public TimeSpan Delay
            {
            get
                {
                // Both strategies derive from DelayStrategy, so this cast cannot yield null.
                DelayStrategy delayCalc = _concreteStrategy as DelayStrategy;
                return delayCalc.Delay;
                }
            }
        public bool IsStarted
            {
            get
                {
                // For the asynchronous strategy this reports whether the timer still exists; for
                // the synchronous one, whether a delay is pending.
                if (_concreteStrategy is AsyncStrategy)
                    {
                    return (_concreteStrategy as AsyncStrategy).DelayActivated;
                    }
                else
                    {
                    return (_concreteStrategy as SyncStrategy).DelayActivated;
                    }
                }
            }
        #region IComponent Members

        public Signal GetSignalFor(string outPointName)
            {
            // not needed; value stored in strategy
            return new Signal();
            }

        public IElement Element
            {
            // not needed; Component works 
            get { return null; }
            }

        public PointSignals Signals
            {
            // not needed; Component works 
            get { return null; }
            }

        public void ResetState()
            {
            DelayStrategy delayCalc = _concreteStrategy as DelayStrategy;
            // Calls the strategy's override, so the asynchronous version also stops a pending
            // timer.
            delayCalc.ResetState();
            }

        #endregion
        #region IDisposable Members

        public void Dispose()
            {
            // Only AsyncStrategy implements IDisposable; with the synchronous strategy nothing
            // happens here.
            if (_concreteStrategy is IDisposable)
                {
                (_concreteStrategy as IDisposable).Dispose();
                }
            }

        #endregion
        }
    }
