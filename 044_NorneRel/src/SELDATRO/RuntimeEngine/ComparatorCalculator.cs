/*
 * Turns a comparator element into a calculation strategy that compares a left input with a right
 * input and emits one boolean. The constructor parses the comparator type parameter without regard
 * to case and builds a ConcreteCalculator bound to the matching private comparison method. The
 * outer class then forwards CalculateSignals and InitialSignals to that calculator.
 * ConcreteCalculator finds the two inputs by point name, uses the configured data type's default
 * for a missing input, and flips the result when the output point is inverted.
 */
using System;

using LorviTor;
using Definitions;

namespace SELDATRO.RuntimeEngine
{
    public class ComparatorCalculator : ICalculationStrategy
    {
        private ConcreteCalculator _concreteCalculator;
        public ComparatorCalculator(IElement element)
        {
            string text = element.GetParameter(ParameterDefinitions.Comparator.ParameterComparatorTypeName).Value;
            // The true argument makes the match ignore case, so differently cased names in the
            // parameter select the same comparison.
            ParameterDefinitions.Comparator.ComparatorTypes comparatorType = (ParameterDefinitions.Comparator.ComparatorTypes)
                System.Enum.Parse(typeof(ParameterDefinitions.Comparator.ComparatorTypes), text, true);

            switch (comparatorType)
            {
                case ParameterDefinitions.Comparator.ComparatorTypes.Equal:
                    _concreteCalculator = new ConcreteCalculator(element, new Compare(this.AreEqual));
                    break;

                case ParameterDefinitions.Comparator.ComparatorTypes.Greater:
                    _concreteCalculator = new ConcreteCalculator(element, new Compare(this.IsGreater));
                    break;

                case ParameterDefinitions.Comparator.ComparatorTypes.GreaterOrEqual:
                    _concreteCalculator = new ConcreteCalculator(element, new Compare(this.IsGreaterOrEqual));
                    break;

                case ParameterDefinitions.Comparator.ComparatorTypes.Inequal:
                    _concreteCalculator = new ConcreteCalculator(element, new Compare(this.AreInequal));
                    break;

                case ParameterDefinitions.Comparator.ComparatorTypes.Less:
                    _concreteCalculator = new ConcreteCalculator(element, new Compare(this.IsLess));
                    break;

                case ParameterDefinitions.Comparator.ComparatorTypes.LessOrEqual:
                    _concreteCalculator = new ConcreteCalculator(element, new Compare(this.IsLessOrEqual));
                    break;

                default:
                    break;
            }
        }
        #region ICalculationStrategy

        public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
        {
            return _concreteCalculator.CalculateSignals(clock, inputSignals);
        }

        public PointSignals InitialSignals
        {
            get { return _concreteCalculator.InitialSignals; }
        }
        #endregion

        /// <summary>
        /// Signature shared by all six comparison methods, each of which applies one of the
        /// operators defined by Value.
        /// </summary>
        private delegate bool Compare(Value leftSide, Value rightSide);

        #region comparators
        private bool AreEqual(Value leftSide, Value rightSide)
        {
            return leftSide == rightSide;
        }

        private bool IsGreater(Value leftSide, Value rightSide)
        {
            return leftSide > rightSide;
        }

        private bool IsLess(Value leftSide, Value rightSide)
        {
            return leftSide < rightSide;
        }

        private bool IsLessOrEqual(Value leftSide, Value rightSide)
        {
            return leftSide <= rightSide;
        }

        private bool IsGreaterOrEqual(Value leftSide, Value rightSide)
        {
            return leftSide >= rightSide;
        }

        private bool AreInequal(Value leftSide, Value rightSide)
        {
            return leftSide != rightSide;
        }
        #endregion

        #region helpers
        /// <summary>
        /// Holds the per-element state: the output point, the data type used for missing inputs,
        /// and the bound comparison.
        /// </summary>
        private class ConcreteCalculator : ICalculationStrategy
        {
            private IOutPoint _resultOutPoint;
            private TypeCode _datatype;
            private Compare _comparer;
            public ConcreteCalculator(IElement element, Compare comparer)
            {
                _comparer = comparer;
                _resultOutPoint = element.GetOutPoint(ParameterDefinitions.Comparator.NameOfOut);
                // The data type parameter must be a TypeCode member name; this Enum.Parse is
                // case-sensitive and throws on any other text.
                _datatype = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Comparator.ParameterDataTypeName).Value);
            }

            private Value GetLeftSideValue(PointSignals inputSignals)
            {
                return GetSignalByPointName(inputSignals, ParameterDefinitions.Comparator.NameOfLeftSideIn);
            }
            private Value GetRightSideValue(PointSignals inputSignals)
            {
                return GetSignalByPointName(inputSignals, ParameterDefinitions.Comparator.NameOfRightSideIn);
            }

            private Value GetSignalByPointName(PointSignals inputSignals, string name)
            {
                // Linear search that returns the value of the first input with the given point
                // name.
                foreach (PointSignal pointSignal in inputSignals)
                {
                    if (pointSignal.NameOfPoint == name)
                        return pointSignal.Signal.Value;
                }
                // An unwired side still takes part in the comparison, as the data type's default
                // value.
                return Value.CreateDefault(_datatype);
            }

            private bool AdjustResultToInversion(bool result)
            {
                // Example: IsLess with left 3 and right 5 gives true, and an inverted output point
                // turns that into false.
                if (_resultOutPoint.Inverted)
                    return !result;
                else return result;
            }
            #region ICalculationStrategy
            public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
            {
                PointSignals retval = new PointSignals();
                // Both sides are read and compared on every step, even when neither has changed.
                bool result = _comparer(GetLeftSideValue(inputSignals), GetRightSideValue(inputSignals));
                // The output is flagged new whenever any input is new, even if the boolean result
                // is the same as before.
                retval.Add(new PointSignal(
                    new SELDATRO.RuntimeEngine.Signal(
                        new SELDATRO.RuntimeEngine.Value(AdjustResultToInversion(result)),inputSignals.AnyIsNew), _resultOutPoint));
                return retval;
            }

            public PointSignals InitialSignals
            {
                get 
                {
                    // Starts as false before inversion, so an inverted output begins as true.
                    PointSignals retval = new PointSignals();
                    retval.Add(new PointSignal(
                        new SELDATRO.RuntimeEngine.Signal(
                            new SELDATRO.RuntimeEngine.Value(AdjustResultToInversion(false))), _resultOutPoint));
                    return retval;
                }
            }
            #endregion
        }
        #endregion
    }
}
