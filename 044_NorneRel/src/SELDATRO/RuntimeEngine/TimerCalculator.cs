/*
 * Implements a Boolean timer element with on-delay, off-delay and pulse behaviour, driven by
 * timestamps from the supplied Clock. TimerCalculator picks one of two strategies at construction:
 * AsyncStrategy arms a System.Timers.Timer for the next deadline and raises TimedOut when it
 * fires, while SyncStrategy keeps no timer and only reports through Delay and IsStarted when the
 * next check is due. Both share TimerStrategy, whose CalculateTimerAndSignal takes a new input,
 * advances the pending phases and recomputes the time to the earliest remaining deadline. Delays
 * are whole seconds, and zero disables a phase. All state lives in the strategy, so the outer
 * class forwards calls, settings and disposal to it.
 */
using System;
using System.Collections.Generic;
using LorviTor;
using Definitions;
using System.Threading;
using SELDATRO.RuntimeEngine;
using static Definitions.ParameterDefinitions;
using System.Xml;

namespace SELDATRO.RuntimeEngine
{
  public class TimerCalculator : 
    ICalculationStrategy, IDisposable, ITimerComponent
  {


    #region Subclasses

    #region TimerStrategy

    /// <summary>
    /// Holds the configuration and the state machine shared by both strategies; several phases can
    /// be pending at once, each with its own start timestamp.
    /// </summary>
    private abstract class TimerStrategy 
    {
      public TimerStrategy(IElement timer)
      {
        _delayOff = Convert.ToInt32(timer.GetParameter(ParameterDefinitions.Timer.ParameterDelayOffName).Value);
        _delayOn = Convert.ToInt32(timer.GetParameter(ParameterDefinitions.Timer.ParameterDelayOnName).Value);
        _pulseDuration = Convert.ToInt32(timer.GetParameter(ParameterDefinitions.Timer.ParameterPulseDurationName).Value);
        // The filter type is parsed case-sensitively, so a name in the wrong case throws during
        // construction.
        _filterType = (Definitions.ParameterDefinitions.Output.AdditionalBooleanSendTypes)Enum.Parse(typeof(Definitions.ParameterDefinitions.Output.AdditionalBooleanSendTypes), timer.GetParameter(ParameterDefinitions.Timer.ParameterFilterTypeName).Value);
        _outputNegated = timer.GetOutPoint(ParameterDefinitions.Timer.NameOfOut).Inverted;
        _retrigger = XmlConvert.ToBoolean(timer.GetParameter(ParameterDefinitions.Timer.ParameterRetriggerName).Value);
        _outPoint = timer.GetOutPoint(ParameterDefinitions.Delay.NameOfOut);
        // Calls the private reset rather than the virtual ResetState: the AsyncStrategy override
        // stops _timer, which is still unassigned while this base constructor runs, so it would
        // throw a NullReferenceException.
        LocalResetState();
      }

      public virtual void ResetState()
      {
        LocalResetState();  
      }

      private void LocalResetState()
      {
        _lastInputValueOfInterest = Value.CreateDefault(TypeCode.Boolean).AsBoolean;
        _lastOutputValueUnNegated = Value.CreateDefault(TypeCode.Boolean).AsBoolean;
        _isDelayOnActive = _isDelayOffActive = _isPulseActive = false;
      }

      public PointSignals InitialSignals
      {
        get
        {
          var sigs = new PointSignals();
          // Reports the last accepted input, not the output, and marks it not new.
          sigs.Add(new PointSignal(new Signal (new Value(_lastInputValueOfInterest), false), _outPoint));
          return sigs;
        }
      }

      public PointSignal CalculateTimerAndSignalOnTimeout(Clock clock)
      {
        // Re-evaluates with the last accepted input flagged not new, so no input is taken and only
        // pending phases advance.
        return CalculateTimerAndSignal(clock, new Value(_lastInputValueOfInterest), false);
      }

      public PointSignal CalculateTimerAndSignal(Clock clock, Value val, bool isValNew)
      {
        bool outBoolChanged = false;

        if (isValNew == true)
        {
          // An input is taken when it differs from the last accepted one or when retrigger is on;
          // with retrigger a repeated true restarts the on-delay from now. A filtered value
          // neither starts a phase nor updates the last accepted input.
          if (val.AsBoolean != _lastInputValueOfInterest
              || _retrigger == true)
          {
            if (IsNotFiltered(val))
            {
              if (val.AsBoolean == true)
              {
                // True starts the on-delay phase and false the off-delay phase; both can be
                // pending together, and their timestamps decide which one survives.
                _isDelayOnActive = true;                
                _timestampLastTrueIn = clock.Current;
              }
              else
              {
                _isDelayOffActive = true;
                _timestampLastFalseIn = clock.Current;
              }
              _lastInputValueOfInterest = val.AsBoolean;
            }
          }
        }

        if (_isDelayOnActive)
        {
          // A zero on-delay completes at once; otherwise, with delay 5 and a true at t=10 s, the
          // output goes true on the first call at t=15 s or later.
          if (IsDelayOnConfigured == false
              || (clock.Current >= _timestampLastTrueIn + TimerCalculator.TimerStrategy.GetTimeSpan(_delayOn)))
          {
            _lastOutputValueUnNegated = true;
            outBoolChanged = true;
            
            _isDelayOnActive = false;
            if (_isDelayOffActive == true)
            { 
              // An off-delay whose false came before this true is stale and is cancelled; one that
              // came after stays pending and will switch the output off later.
              if (_timestampLastFalseIn < _timestampLastTrueIn)
              {
                _isDelayOffActive = false;
              }
            }

            // A pulse starts only when no off-delay is still pending.
            if (IsPulseConfigured == true && _isDelayOffActive == false)
            {
              _isPulseActive = true;
              _timestampPulseActivated = clock.Current;
            }
          }
        }


        if (_isDelayOffActive)
        {
          if (IsDelayOffConfigured)
          {
            // While a configured off-delay is pending it cancels any running pulse, so the
            // off-delay alone decides when the output falls.
            _isPulseActive = false;
            if (clock.Current >= _timestampLastFalseIn + TimerCalculator.TimerStrategy.GetTimeSpan(_delayOff))
            {
              _lastOutputValueUnNegated = false;
              outBoolChanged = true;
              _isDelayOffActive = false;
              if (_isDelayOnActive == true)
              {
                // Cancels only an on-delay begun before this false; a later true keeps waiting.
                if (_timestampLastTrueIn < _timestampLastFalseIn)
                {
                  _isDelayOnActive = false;
                }
              }
            }
          }
          else
          {
            // Without an off-delay the phase ends at once; the output is forced false immediately
            // unless a pulse is running, in which case the pulse end below turns it off.
            _isDelayOffActive = false;
            if (IsPulseConfigured == false || (IsPulseConfigured == true && _isPulseActive == false))
            {
              _lastOutputValueUnNegated = false;
              outBoolChanged = true;
              if (_isDelayOnActive == true)
              {
                if (_timestampLastTrueIn < _timestampLastFalseIn)
                {
                  _isDelayOnActive = false;
                }
              }
            }
          }
        }

        // Example: a pulse of 3 started at t=20 s ends on the first call at t=23 s or later.
        if (_isPulseActive && clock.Current >= _timestampPulseActivated + TimerCalculator.TimerStrategy.GetTimeSpan(_pulseDuration))
        {
          _lastOutputValueUnNegated = false;
          outBoolChanged = true;
          _isPulseActive = false;
        }

        // Negation is applied only to the emitted value; all internal state stays un-negated.
        bool val2 = _lastOutputValueUnNegated;
        if (_outputNegated == true)
        {
          val2 = !val2;
        }

        CalculateNextDelay(clock);

        // Marked new whenever any phase completed in this call, even if the output value is
        // unchanged.
        return new PointSignal(new Signal(new Value(val2), outBoolChanged), _outPoint);
      }

      private bool IsNotFiltered(Value val)
      {
        if (_filterType == Definitions.ParameterDefinitions.Output.AdditionalBooleanSendTypes.TrueFalse)
        {
          return true;
        }
        // Filters name the input values to keep: OnlyFalse lets false inputs through, so an
        // off request is always processed, while true inputs are dropped; OnlyTrue does
        // the reverse.
        if (_filterType == Definitions.ParameterDefinitions.Output.AdditionalBooleanSendTypes.OnlyFalse && val.AsBoolean == false)
        {
          return true;
        }
        if (_filterType == Definitions.ParameterDefinitions.Output.AdditionalBooleanSendTypes.OnlyTrue && val.AsBoolean == true)
        {
          return true;
        }
        return false;
      }

      public TimeSpan Delay
      {
        get { return _nextDelay; }
      }

      private void CalculateNextDelay(Clock clock)
      {
        // Zero means nothing is pending; otherwise the result is the time to the earliest
        // deadline, e.g. an on-delay due in 3 s and an off-delay due in 2 s give 2 s.
        _nextDelay = new TimeSpan(0);

        if (_isDelayOnActive)
        {
          _nextDelay = _timestampLastTrueIn + TimerCalculator.TimerStrategy.GetTimeSpan(_delayOn) - clock.Current; //note: must not be negative due to logic in CalculateTimerAndSignal!
        }

        if (_isDelayOffActive)
        {
          TimeSpan time = _timestampLastFalseIn + TimerCalculator.TimerStrategy.GetTimeSpan(_delayOff) - clock.Current;
          if (_isDelayOnActive == false || time < _nextDelay)
          {
            _nextDelay = time;
          }
        }

        if (_isPulseActive)
        {
          TimeSpan time = _timestampPulseActivated + TimerCalculator.TimerStrategy.GetTimeSpan(_pulseDuration) - clock.Current;
          if ((_isDelayOnActive == false && _isDelayOffActive == false) || time < _nextDelay)
          {
            _nextDelay = time;
          }
        }

        // A phase still pending whose deadline has already passed gets one tick instead of zero,
        // so zero keeps meaning nothing is pending and the async timer is still armed.
        if (IsDelayActive)
        {
          if (_nextDelay.TotalMilliseconds <= 0)
          {
            _nextDelay = new TimeSpan(1);
          }
        }
      }

      #region properties
      /// <summary>
      /// Changing a delay does not restart running phases; deadlines are recomputed from the stored
      /// start timestamps, so the new value applies at the next calculation.
      /// </summary>
      public int DelayOn
      {
        set { _delayOn = value; }
        get { return _delayOn; }
      }

      public int DelayOff
      {
        set { _delayOff = value; }
        get { return _delayOff; }
      }

      public int DelayPulse
      {
        set { _pulseDuration = value; }
        get { return _pulseDuration; }
      }

      public bool IsDelayActive
      {
        get
        {
          return _isDelayOnActive || _isDelayOffActive || _isPulseActive;
        }
      }


      /// <summary>
      /// Zero disables the phase here and in the two properties below.
      /// </summary>
      private bool IsDelayOnConfigured
      {
        get { return _delayOn != 0; }
      }

      private bool IsDelayOffConfigured
      {
        get { return _delayOff != 0; }
      }

      private bool IsPulseConfigured
      {
        get { return _pulseDuration != 0; }
      }

      /// <summary>
      /// Splits whole seconds into hours, minutes and seconds, e.g. 3725 becomes 1 h 2 min 5 s.
      /// </summary>
      private static TimeSpan GetTimeSpan(int nTime)
      {
        int time = nTime;

        int hours, minutes, seconds;

        hours = time / 3600;
        time -= hours * 3600;
        minutes = time / 60;
        time -= minutes * 60;
        seconds = time;

        TimeSpan ts = new TimeSpan(hours, minutes, seconds);

        return ts;
      }
      #endregion properties


      private bool _outputNegated;

      bool _retrigger = true;

      Definitions.ParameterDefinitions.Output.AdditionalBooleanSendTypes _filterType;
      private int _delayOn;
      private int _delayOff;
      private int _pulseDuration;

      private IOutPoint _outPoint;

      #region private variables

      /// <summary>
      /// Last input that passed the change, retrigger and filter checks; used for change detection
      /// and by the timeout re-evaluation.
      /// </summary>
      bool _lastInputValueOfInterest;
      bool _lastOutputValueUnNegated;

      DateTime _timestampLastTrueIn;
      DateTime _timestampLastFalseIn;

      DateTime _timestampPulseActivated;

      /// <summary>
      /// Pending-phase flags; IsDelayActive is true while any of them is set.
      /// </summary>
      bool _isDelayOnActive;
      bool _isDelayOffActive;
      bool _isPulseActive;

      TimeSpan _nextDelay;

      #endregion private variables
    }
    #endregion TimerStrategy

    #region AsyncStrategy

    /// <summary>
    /// Event-driven strategy: after each calculation it arms a one-shot timer for the next
    /// deadline.
    /// </summary>
    private class AsyncStrategy : TimerStrategy, ICalculationStrategy, IDisposable
    {
      private System.Timers.Timer _timer;
      private ITimerComponent _timerComponent;

      /// <summary>
      /// Serializes CalculateSignals and InitialSignals so calls arriving on different threads do
      /// not interleave with the state changes.
      /// </summary>
      private Object _SignalLock = new Object();

      public AsyncStrategy(IElement element, ITimerComponent timerComponent)
        : base(element)
      {
        _timerComponent = timerComponent;

        _timer = new System.Timers.Timer();
        _timer.Enabled = false;
        _timer.AutoReset = false; //no repeated timing
        _timer.Elapsed += new System.Timers.ElapsedEventHandler(_timer_Elapsed);
      }

      public override void ResetState()
      {
        // Stops the timer first so no deadline from the old state stays armed.
        _timer.Stop();
        base.ResetState();
      }

      public bool DelayActivated
      {
        get { return _timer.Enabled; }
      }

      public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
      {
        lock (_SignalLock)
        {
          // Exactly one input signal is required; TimerCalculator.CalculateSignals supplies a
          // default one when called with none.
          if (inputSignals.Count == 0)
          {
            throw new ArgumentException("no input signal for Timer", "inputSignals");
          }
          else if (inputSignals.Count > 1)
          {
            throw new ArgumentException("more than one input signal for Timer", "inputSignals");
          }
          else
          {
            System.Collections.IEnumerator enumerator = inputSignals.GetEnumerator();
            enumerator.Reset();
            var outputSignals = new PointSignals();

            if (enumerator.MoveNext())
            {
              Signal signal = ((PointSignal)enumerator.Current).Signal;
              outputSignals.Add(CalculateTimerAndSignal(clock, signal.Value, signal.IsNew));
            }
            // Runs after every calculation, including timeout-driven ones, so the timer tracks the
            // latest deadline.
            StartTimerIfRequired();
            return outputSignals;
          }
        }
      }

      public PointSignals InitialSignals
      {
        get 
        {
          lock (_SignalLock)
          {
            return base.InitialSignals;
          }
        }
      }

      #region IDisposable Member

      public void Dispose()
      {
        //important! when TimerCalculator gets disposed and the delay is running, the TimedOut will be called at some point
        //which would lead to a calculation for a timer that does not exist any more 

        if (_timer != null)
        {
          // Unsubscribing with a new delegate instance works because delegates with the same
          // target and method compare equal; setting _timer to null makes a second Dispose do
          // nothing.
          _timer.Elapsed -= new System.Timers.ElapsedEventHandler(_timer_Elapsed);
          _timer.Dispose();
          _timer = null;
        }
      }

      #endregion IDisposable Member

      /// <summary>
      /// With AutoReset false this fires once per arming; since no SynchronizingObject is set it
      /// runs on a thread-pool thread, and as a nested class it may call the enclosing class's
      /// private OnTimedOut.
      /// </summary>
      void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
      {
        _timer.Stop();
        ((TimerCalculator)_timerComponent).OnTimedOut();
      }

      private void StartTimerIfRequired()
      {
        // Disabling first cancels any countdown already running, so only the newest deadline is
        // timed; a zero delay leaves the timer stopped.
        _timer.Enabled = false;

        TimeSpan timeSpan = Delay;
        if (timeSpan.TotalMilliseconds > 0)
        {
          _timer.Interval = timeSpan.TotalMilliseconds;
          _timer.Start();
        }
      }
    }
    #endregion AsyncStrategy

    #region SyncStrategy

    /// <summary>
    /// Strategy without its own timer; DelayActivated reports pending phases instead of a running
    /// timer.
    /// </summary>
    private class SyncStrategy : TimerStrategy, ICalculationStrategy
    {

      public SyncStrategy(IElement element)
        : base(element)
      {
      }

      public override void ResetState()
      {
        base.ResetState();
      }


      public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
      {
        if (inputSignals.Count == 0)
        {
          throw new ArgumentException("no input signal for Timer", "inputSignals");
        }
        else if (inputSignals.Count > 1)
        {
          throw new ArgumentException("more than one input signal for Timer", "inputSignals");
        }
        else
        {
          System.Collections.IEnumerator enumerator = inputSignals.GetEnumerator();
          enumerator.Reset();
          PointSignals outputSignals = new PointSignals();

          if (enumerator.MoveNext())
          {
            Signal signal = ((PointSignal)enumerator.Current).Signal;
            outputSignals.Add(CalculateTimerAndSignal(clock, signal.Value, signal.IsNew));
          }
          return outputSignals;
        }
      }

      public PointSignals InitialSignals
      {
        get { return base.InitialSignals; }
      }

      public bool DelayActivated
      {
        get { return IsDelayActive; }
      }
    }
    #endregion SyncStrategy

    #endregion subclasses

    private ICalculationStrategy _concreteStrategy;
    private IElement _element;

    /// <summary>
    /// eventDriven selects the strategy once, and nothing here switches it later.
    /// </summary>
    public TimerCalculator(IElement element, bool eventDriven)
		{
      _element = element;
      if (eventDriven)
      {
        _concreteStrategy = new AsyncStrategy(element, this);
      }
      else
      {
        _concreteStrategy = new SyncStrategy(element);
      }
    }

    #region ITimerComponent Member

    public int DelayOn
    {
      // Write-only here; the change reaches the strategy's TimerStrategy setting and applies from
      // the next calculation.
      set
      {
        if (_concreteStrategy != null)
        {
          if (_concreteStrategy is AsyncStrategy)
          {
            var asyncStrategy = (AsyncStrategy)_concreteStrategy;
            asyncStrategy.DelayOn = value;
          }
          else
          {
            var syncStrategy = (SyncStrategy)_concreteStrategy;
            syncStrategy.DelayOn = value;
          }
        }
      }
    }

    public int DelayOff
    {
      set
      {
        if (_concreteStrategy != null)
        {
          if (_concreteStrategy is AsyncStrategy)
          {
            var asyncStrategy = (AsyncStrategy)_concreteStrategy;
            asyncStrategy.DelayOff = value;
          }
          else
          {
            var syncStrategy = (SyncStrategy)_concreteStrategy;
            syncStrategy.DelayOff = value;
          }
        }
      }
    }

    public int DelayPulse
    {
      set
      {
        if (_concreteStrategy != null)
        {
          if (_concreteStrategy is AsyncStrategy)
          {
            var asyncStrategy = (AsyncStrategy)_concreteStrategy;
            asyncStrategy.DelayPulse = value;
          }
          else
          {
            var syncStrategy = (SyncStrategy)_concreteStrategy;
            syncStrategy.DelayPulse = value;
          }
        }
      }
    }
    #endregion

    #region eventhandling

    /// <summary>
    /// Raised only from the async strategy's timer callback, on that callback's thread.
    /// </summary>
    public event EventHandler TimedOut;

    public ICalculationStrategy ConcreteStrategy
    {
      get { return _concreteStrategy; }
    }


    private void OnTimedOut()
    {
      if (TimedOut != null)
      {
        TimedOut(this, EventArgs.Empty);
      }
    }

    #endregion

    #region ICalculationStrategy Member

    public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
    {
      // An empty input set gets a default Boolean signal at the In point, marked not new, so the
      // one-signal check passes and only pending phases advance; this adds to the caller's
      // collection.
      if (inputSignals.Count == 0)
      {
        inputSignals.Add(new PointSignal(new Signal(Value.CreateDefault(TypeCode.Boolean), false), Element.GetInPoint(ParameterDefinitions.Timer.NameOfIn)));
      }
      return _concreteStrategy.CalculateSignals(clock, inputSignals);
    }

    #endregion

    #region ICalculationStrategy Member


    public PointSignals InitialSignals
    {
      get { return _concreteStrategy.InitialSignals; }
    }

    public TimeSpan Delay
    {
      // Both strategies derive from TimerStrategy, so the cast always succeeds; the value is zero
      // when nothing is pending.
      get { return (_concreteStrategy as TimerStrategy).Delay; }
    }

    public bool IsStarted
    {
      get 
      {
        // Async reports whether its timer is armed, sync whether any phase is pending.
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

    #endregion

    public Signal GetSignalFor(string outPointName)
    {
      return default(Signal);
    }

    public IElement Element
    {
      get { return _element; }
    }

    public PointSignals Signals
    {
      get { return InitialSignals; }
    }

    /// <summary>
    /// For the async strategy this also stops its timer.
    /// </summary>
    public void ResetState()
    {
      (_concreteStrategy as TimerStrategy).ResetState();
    }

    #region IDisposable Member

    public void Dispose()
    {
      // Only the async strategy owns a timer and implements IDisposable.
      if (_concreteStrategy is IDisposable)
      {
        (_concreteStrategy as IDisposable).Dispose();
      }
    }

    #endregion
  }
}
