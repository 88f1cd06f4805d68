/*
 * Implements a signed 16-bit counter element as a calculation strategy. The constructor reads the
 * counter type parameter and binds one of two step routines, edge triggered or pulse triggered. On
 * each step CalculateSignals calls that routine with the CLK, reset and direction inputs, then
 * stores the new CLK and reset levels for the next step's tests. Counting in either direction
 * wraps around at the Int16 limits, and the output signal is marked new only on a step that
 * counted or reset.
 */
using System;

using SELDATRO.RuntimeEngine;
using LorviTor;
using Definitions;

namespace NorneRel.Runtime
{
    public class CounterCalculator : ICalculationStrategy
    {
        private delegate void TypedCalculator(Signal clkSignal, Signal resetSignal, bool isCountingDown);
        
        private IOutPoint _outPoint;
        /// <summary>
        /// Previous CLK and reset levels, each updated only when the matching input is new; the
        /// pulse-triggered routine compares against them.
        /// </summary>
        private bool _oldCLK, _oldRES;
        private short _count;
        private TypedCalculator _calculator;
        /// <summary>
        /// Set during a step when the count changed or was reset, and passed on as the new flag of
        /// the output signal.
        /// </summary>
        private bool _countIsNew;

        public CounterCalculator(IElement element)
        {
            _outPoint = element.GetOutPoint(ParameterDefinitions.Counter.NameOfOut);
            switch (GetCounterType(element))
            {
                case ParameterDefinitions.Counter.CounterTypes.EdgeTriggered:
                    _calculator = new TypedCalculator(this.EdgeTriggeredCalculation);
                    break;
                case ParameterDefinitions.Counter.CounterTypes.PulseTriggered:
                    _calculator = new TypedCalculator(this.PulseTriggeredCalculation);
                    break;
                default:
                    // GetCounterType already throws for names that match no enum member, so this
                    // branch is reached only by an enum member that has no routine.
                    throw new NotSupportedException(String.Format("unsupported counter type {0}", GetCounterType(element).ToString()));
            }
        }

        private void PulseTriggeredCalculation(Signal clkSignal, Signal resetSignal, bool isCountingDown)
        {
            Value resetValue = resetSignal.Value;
            // A reset happens when the reset input reads false while the stored reset level is
            // true, that is, on its high-to-low transition. On that step nothing is counted.
            if (resetValue.AsBoolean == false && this._oldRES == true)
            {
                PerformReset(false, isCountingDown);
                // Clearing the stored CLK level means a clock that stayed high across the reset
                // cannot count on its next low until a new high is seen. If CLK is new in this
                // same step, CalculateSignals overwrites this value afterwards anyway.
                this._oldCLK = false;
                return;
            }

            if (clkSignal.IsNew == true)
            {
                // Counts on a new low CLK after a stored high, so one full high-then-low pulse
                // gives exactly one count.
                if (clkSignal.Value.AsBoolean == false && this._oldCLK == true)
                {
                    CalculateCountAfterConditionCheck(isCountingDown);
                }
            }
        }

        private void EdgeTriggeredCalculation(Signal clkSignal, Signal resetSignal, bool isCountingDown)
        {
            Value resetValue = resetSignal.Value;
            // reset handling
            if (resetValue.AsBoolean == true && resetSignal.IsNew == true)
            {
                // A new high reset clears the count at once and skips the clock for this step. A
                // reset held high but no longer new does not block counting.
                this.PerformReset(false, isCountingDown);
                return;
            }

            if (clkSignal.IsNew == true)
            {
                // we react on onedge of the CLK
                if (clkSignal.Value.AsBoolean == true)
                {
                    // Counts on any new CLK that reads high, without checking the stored previous
                    // level.
                    CalculateCountAfterConditionCheck(isCountingDown);
                }
            }
        }

        private void CalculateCountAfterConditionCheck(bool isCountingDown)
        {
            if (!isCountingDown)
            {
                // Example: counting up from 32767 gives -32768, and counting down from -32768
                // gives 32767, instead of overflowing.
                if (_count == Int16.MaxValue)
                    _count = Int16.MinValue;
                else _count++;
            }
            else
            {
                if (_count == Int16.MinValue)
                    _count = Int16.MaxValue;
                else _count--;
            }
            _countIsNew = true;
        }

        private ParameterDefinitions.Counter.CounterTypes GetCounterType(IElement theElement)
        {
            // This parse is case-sensitive, and Enum.Parse throws for a name that matches no
            // counter type.
            return (ParameterDefinitions.Counter.CounterTypes)System.Enum.Parse(typeof(ParameterDefinitions.Counter.CounterTypes), theElement.GetParameter(ParameterDefinitions.Counter.ParameterCounterTypeName).Value);
        }

        #region ICalculationStrategy Member
        public PointSignals CalculateSignals(SELDATRO.RuntimeEngine.Clock clock, SELDATRO.RuntimeEngine.PointSignals inputSignals)
        {
            // Without a CLK input nothing is recalculated, and the current count is reported
            // again.
            if (inputSignals.Has(ParameterDefinitions.Counter.NameOfCLK))
            {
                SELDATRO.RuntimeEngine.Signal clkSignal = GetCLKSignal(inputSignals);
                SELDATRO.RuntimeEngine.Signal resetSignal = GetResetSignal(inputSignals);
                bool isCountingDown = GetDirectionSignal(inputSignals);
                // Cleared before the routine runs, so only a count or reset in this step marks the
                // output as new.
                _countIsNew = false;
                _calculator(clkSignal, resetSignal, isCountingDown);
                
                // These levels are stored after the routine runs, so its edge tests see the
                // previous step's levels.
                if (clkSignal.IsNew == true)
                {
                    _oldCLK = clkSignal.Value.AsBoolean;
                }

                if (resetSignal.IsNew == true)
                {
                    _oldRES = resetSignal.Value.AsBoolean;
                }
            }
            
            PointSignals retval = new PointSignals();
            retval.Add(new PointSignal(new Signal(new Value(_count), _countIsNew), _outPoint));
            return retval;
        }

        private void PerformReset(bool performInitialCount, bool isCountingDown)
        {
            _count = 0;
            _countIsNew = true;

            // performe an initial count agter reset (important for event based counter)
            if (performInitialCount)
            {
                if (isCountingDown == false)
                {
                    _count++;
                }
                else
                {
                    _count--;
                }
            }
        }

        private bool GetDirectionSignal(PointSignals inputSignals)
        {
            if (inputSignals.Has(ParameterDefinitions.Counter.NameOfDirection))
                return inputSignals.Get(ParameterDefinitions.Counter.NameOfDirection).Signal.Value.AsBoolean;
            // With no direction input the counter counts up.
            return false;
        }

        private Signal GetResetSignal(PointSignals inputSignals)
        {
            if (inputSignals.Has(ParameterDefinitions.Counter.NameOfReset))
                return inputSignals.Get(ParameterDefinitions.Counter.NameOfReset).Signal;
            // A missing reset input reads as false, so it never causes a reset.
            return new Signal(new Value(false));
        }

        private Signal GetCLKSignal(PointSignals intputSignals)
        {
            if (intputSignals.Has(ParameterDefinitions.Counter.NameOfCLK))
                return intputSignals.Get(ParameterDefinitions.Counter.NameOfCLK).Signal;
            return new Signal(new Value(false));
        }

        public PointSignals InitialSignals
        {
            get 
            {
                PointSignals retval = new PointSignals();
                // The initial output carries the current count, which is zero for a new counter.
                retval.Add(new PointSignal(new Signal(new Value(_count)), _outPoint));
                return retval;
            }
        }
        #endregion
    }
}
