/*
 * Reports the smallest and largest value among the linked inputs of a min/max finder element on
 * two out-points, typed by the element's data type parameter.
 */
using System;

using LorviTor;
using Definitions;

namespace SELDATRO.RuntimeEngine
{
    public class MinMaxFinderCalculator : ICalculationStrategy
    {
        private TypeCode _type;
        private IOutPoint _minOut;
        private IOutPoint _maxOut;

        public MinMaxFinderCalculator(IElement element)
        {
            _minOut = element.GetOutPoint(ParameterDefinitions.MinMaxFinder.NameOfMinOut);
            _maxOut = element.GetOutPoint(ParameterDefinitions.MinMaxFinder.NameOfMaxOut);
            // The type name must match a TypeCode member exactly, otherwise Enum.Parse throws.
            _type = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.ArithmeticOperator.ParameterDataTypeName).Value);
        }

        #region ICalculationStrategy Members

        public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
        {
            bool first = true;
            Value currMin = Value.CreateDefault(_type);
            Value currMax = Value.CreateDefault(_type);
            foreach (PointSignal signal in inputSignals)
            {
                // Unlinked inputs are skipped, and the first linked value seeds both results.
                // Example: inputs 5, unlinked, 2, 9 give min 2 and max 9. With no linked input
                // both outputs keep the type's default.
                if (signal.NotLinked == false)
                {
                    if (first == true)
                    {
                        currMin = currMax = signal.Signal.Value;
                        first = false;
                    }
                    else
                    {
                        if (currMin > signal.Signal.Value)
                            currMin = signal.Signal.Value;
                        if (currMax < signal.Signal.Value)
                            currMax = signal.Signal.Value;
                    }
                }
            }
            {
                PointSignals outSignals = new PointSignals();
                // Both outputs are marked new when any input is new, even if the extremes did not
                // change.
                outSignals.Add(new PointSignal(new Signal(currMin, inputSignals.AnyIsNew), _minOut));
                outSignals.Add(new PointSignal(new Signal(currMax, inputSignals.AnyIsNew), _maxOut));
                return outSignals;
                
            }
        }

        public PointSignals InitialSignals
        {
            get 
            {
                PointSignals outSignals = new PointSignals();
                // Until the first calculation both outputs hold the type's default and are not
                // marked new.
                outSignals.Add(new PointSignal(new Signal(Value.CreateDefault(_type), false), _minOut));
                outSignals.Add(new PointSignal(new Signal(Value.CreateDefault(_type), false), _maxOut));
                return outSignals;
            }
        }

        #endregion
    }
}
