/*
 * Produces an oscillator element's output and inverted output using two CalculationTimers. Each
 * cycle-timer timeout restarts the pulse timer, each pulse-timer timeout stops it, and the output
 * is true while the pulse timer is active. Periods come from element parameters in 100 ms steps
 * and can be changed at run time through the cycle-time and pulse-width inputs. Each
 * CalculateSignals call applies such changes first. It then chooses a constant false, a constant
 * true or the timer-driven level, and marks the output new only when the level differs from the
 * last one sent.
 */
using System;
using System.Xml;

using LorviTor;
using Definitions;
using SELDATRO.RuntimeEngine;
using Editor.Standards;

namespace NorneRel.Runtime
{
    /// <summary>
    /// Calculates the output signals for the Oscillator
    /// </summary>
    public class OscillatorCalculator : ICalculationStrategy, ITimerComponent
    {
        #region Private/Protected fields
        private PointSignals _signals;
        private IOutPoint _out;
        private IOutPoint _outInverted;
        private ushort _cycleTime;
        private ushort _pulseWidth;
        private CalculationTimer _pulseTimer;
        private CalculationTimer _cycleTimer;
        private IElement _element;
        /// <summary>
        /// Level sent by the latest calculation. _lastOutputSentValid stays false until the first
        /// calculation and after ResetState, which forces the next output to be marked new.
        /// </summary>
        private bool _lastOutputSent;
        private bool _lastOutputSentValid;
        private const ushort _taskCycleBase = 100;
        #endregion


        #region Private Properties
        private static ushort TaskCycleBase
        {
            get { return _taskCycleBase; }
        } 
        #endregion


        #region ctor/init

        public OscillatorCalculator(IElement element, bool eventDriven)
        {
            _element = element;
            _out = element.GetOutPoint(ParameterDefinitions.Oscillator.NameOfOut);
            _outInverted = element.GetOutPoint(ParameterDefinitions.Oscillator.NameOfOutInverted);
            // Parsed as XML unsigned shorts, so a missing or non-numeric value throws; both values
            // count steps of TaskCycleBase.
            _cycleTime = XmlConvert.ToUInt16(element.GetParameter(ParameterDefinitions.Oscillator.ParameterCycleTimeName).Value);     // in perhaps 100 ms steps in runtime calculator
            _pulseWidth = XmlConvert.ToUInt16(element.GetParameter(ParameterDefinitions.Oscillator.ParameterPulseWidthName).Value);    // in perhaps 100 ms steps in runtime calculator

            _pulseTimer = new CalculationTimer(eventDriven);
            _pulseTimer.Delay = MakeDelayFromValue(_pulseWidth);
            _pulseTimer.TimedOut += new CalculationTimer.TimedOutHandler(_pulseTimer_TimedOut);

            _cycleTimer = new CalculationTimer(eventDriven);
            _cycleTimer.Delay = MakeDelayFromValue(_cycleTime);
            _cycleTimer.TimedOut += new CalculationTimer.TimedOutHandler(_cycleTimer_TimedOut);
            Clock clock = new Clock();
            _cycleTimer.Start(clock);
            _pulseTimer.Start(clock);
            
        }

        /// <summary>
        /// Turns a step count into milliseconds, e.g. a cycle time of 15 gives 1500 ms. The product
        /// is an int, so even 65535 steps stay exact.
        /// </summary>
        private double MakeDelayFromValue(ushort value)
        {
            return TaskCycleBase * value; 
        }

        #endregion

        #region ICalculationStrategy Members

        public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
        {
            PointSignals outSignals = new PointSignals();

            // Applied before the branch choice, so a new cycle time or pulse width already counts
            // in this call.
            UpdateCycleTimeAndPulseWidthIfRequired(inputSignals);

            // output always send on startup
            bool isNew = !_lastOutputSentValid;

            // A pulse width of 0 gives constant false, marked new only on the first call or when
            // the previous level was true.
            if (_pulseWidth == 0)
            {
                Signal sig = new Signal(new Value(false), isNew || _lastOutputSent);
                _lastOutputSent = false;
                outSignals.Add(new PointSignal(sig, _out));
                outSignals.Add(new PointSignal(sig.Inverted, _outInverted));
            }
            else if (_pulseWidth >= _cycleTime || _cycleTime == 0)
            {
                // dauerhaft 1 ausgeben weil für die Zykluszeit, die Pulsdauer länger als die Zykluszeit ist.
                // Im wirklichen Sinne zeugt das von übler Programmierung eines Anwendungsprogramms
                Signal sig = new Signal(new Value(true), isNew || !_lastOutputSent);
                // This branch outputs constant true, e.g. for cycle 10 and pulse 12. It is marked
                // new only on the first call or when the previous level was false.
                _lastOutputSent = true;
                outSignals.Add(new PointSignal(sig, _out));
                outSignals.Add(new PointSignal(sig.Inverted, _outInverted));
            }
            else
            {
                // If stepping raises TimedOut, the cycle step runs first, so a pulse restarted in
                // _cycleTimer_TimedOut is already seen by IsActive below.
                _cycleTimer.CheckNextStep(clock);
                _pulseTimer.CheckNextStep(clock);

                // Example: cycle 10 and pulse 3 give 300 ms of true followed by 700 ms of false in
                // each cycle.
                bool value = _pulseTimer.IsActive;

                // Only mark as new if value other than last value
                if (_lastOutputSentValid == true)
                {
                    isNew = _lastOutputSent != value;
                }

                Signal sig = new Signal(new Value(value), isNew);
                _lastOutputSent = sig.Value.AsBoolean;
                outSignals.Add(new PointSignal(sig, _out));
                outSignals.Add(new PointSignal(sig.Inverted, _outInverted));
            }
            // Set in every branch. The constant-level branches also mark their output new only on
            // the first call or when the level flips.
            _lastOutputSentValid = true;

            // _signals is assigned only here, so GetSignalFor needs at least one prior
            // calculation.
            _signals = outSignals;

            return outSignals;
        }

        public PointSignals InitialSignals
        {
            get 
            {
                PointSignals outSignals = new PointSignals();
                // Before any calculation the output is true and the inverted output false, and
                // both are marked new.
                Signal sig = new Signal(new Value(true), true);
                outSignals.Add(new PointSignal(sig, _out));
                outSignals.Add(new PointSignal(sig.Inverted, _outInverted));

                return outSignals; 
            }
        }

        #endregion

        #region Private methods
        private void UpdateCycleTimeAndPulseWidthIfRequired(PointSignals inputSignals)
        {
            // Adjust cycle time in running system...
            if (inputSignals.Has(ParameterDefinitions.Oscillator.NameOfCyclaTimeIn))
            {
                PointSignal signal = inputSignals.Get(ParameterDefinitions.Oscillator.NameOfCyclaTimeIn);
                // A value of 0 is stored but leaves the timer delay unchanged. CalculateSignals
                // then takes a constant branch, so the timers are not used.
                if (signal.Signal.Value.AsUInt16 != _cycleTime)
                {
                    _cycleTime = signal.Signal.Value.AsUInt16;
                    if (_cycleTime > 0)
                    {
                        _cycleTimer.Delay = MakeDelayFromValue(_cycleTime);
                    }
                }
            }

            // Adjust pulse width in running system...
            if (inputSignals.Has(ParameterDefinitions.Oscillator.NameOfPulseWidthIn))
            {
                PointSignal signal = inputSignals.Get(ParameterDefinitions.Oscillator.NameOfPulseWidthIn);
                // Same rule as for the cycle time: 0 keeps the old delay and selects constant
                // false.
                if (signal.Signal.Value.AsUInt16 != _pulseWidth)
                {
                    _pulseWidth = signal.Signal.Value.AsUInt16;
                    if (_pulseWidth > 0)
                    {
                        _pulseTimer.Delay = MakeDelayFromValue(_pulseWidth);
                    }
                }
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (_pulseTimer != null)
            {
                // A new delegate for the same target and method compares equal, so this removes
                // the handler added in the constructor.
                _pulseTimer.TimedOut -= new CalculationTimer.TimedOutHandler(_pulseTimer_TimedOut);
                _pulseTimer.Dispose();
            }
            if (_cycleTimer != null)
            {
                _cycleTimer.TimedOut -= new CalculationTimer.TimedOutHandler(_cycleTimer_TimedOut);
                _cycleTimer.Dispose();
            }
        }
        #endregion

        #region ITimerComponent Members

        /// <summary>
        /// Ends the pulse so the next timer-driven calculation reads false, then raises TimedOut.
        /// </summary>
        private void _pulseTimer_TimedOut(object sender, Clock clock)
        {
            _pulseTimer.Stop();
            RaiseTimedOut();
        }

        /// <summary>
        /// Restarts the pulse at each cycle boundary. With a pulse width of 0, or one larger than
        /// the cycle time, nothing restarts, which matches the constant branches of
        /// CalculateSignals.
        /// </summary>
        void _cycleTimer_TimedOut(object sender, Clock clock)
        {
            // Start a new cycle if cycle time is larger than pulse width!
            if (_cycleTime >= _pulseWidth && _pulseWidth > 0)
            {
                _pulseTimer.Start(clock);
                RaiseTimedOut();
            }
        }

        private void RaiseTimedOut()
        {
            if (TimedOut != null)
                TimedOut(this, System.EventArgs.Empty);
        }

        public TimeSpan Delay
        {
            get { return TimeSpan.FromMilliseconds(MakeDelayFromValue(_cycleTime)); }
        }

        public bool IsStarted
        {
            // True because both timers are started in the constructor.
            get { return true; }
        }

        public event System.EventHandler TimedOut;

        #endregion

        #region ICalculationComponent Members

        public Signal GetSignalFor(string outPointName)
        {
            return _signals.Get(outPointName).Signal;
        }

        public IElement Element
        {
            [DebuggerHide(StandardActions.CCodeGeneration_DontPublish)]
            get { return _element; }
        }

        public PointSignals Signals
        {
            [DebuggerHide(StandardActions.CCodeGeneration_DontPublish)]
            get { return _signals; }
        }
        #endregion

        #region IComponent Members

        public void ResetState()
        {
            // Only forces the next output to be marked new; timers and periods keep running.
            _lastOutputSentValid = false;
        }

        #endregion
    }
}
