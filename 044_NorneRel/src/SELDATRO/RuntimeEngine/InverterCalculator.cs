/*
 * Outputs the boolean negation of the In signal and passes on its new state.
 */
using LorviTor;
using Editor.Extensions;

namespace SELDATRO.RuntimeEngine
    {
    public class InverterCalculator : ICalculationStrategy
        {

        private IElement _element;

        public InverterCalculator(IElement element)
            {
            _element = element;
            }

        #region ICalculationStrategy Members

        public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
            {
            // Only exactly one input is inverted; for example, In false and new gives Out true and
            // new. With no inputs or several, the initial signal, true and old, is returned.
            if (inputSignals.Count == 1)
                {
                PointSignals results = new PointSignals();
                results.Add(new PointSignal(new Signal(new Value(!inputSignals["In"].Signal.Value.AsBoolean), inputSignals.AnyIsNew), _element.GetOutPoint("Out")));
                return results;                
                }
            return InitialSignals;
            }

        public PointSignals InitialSignals
            {
            get
                {
                PointSignals results = new PointSignals();
                results.Add(new PointSignal(new Signal(new Value(true), false), _element.GetOutPoint("Out")));
                return results;
                }
            }

        #endregion
        }
    }
