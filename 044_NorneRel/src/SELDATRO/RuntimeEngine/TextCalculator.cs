/*
 * Produces no signals: both the calculation and the initial signals return an empty collection,
 * and the element given to the constructor is ignored.
 */
using LorviTor;
using static Definitions.ParameterDefinitions;
using Definitions;

namespace SELDATRO.RuntimeEngine
{
  public class TextCalculator: ICalculationStrategy
  {
    public TextCalculator(IElement element)
    {
    }

    #region ICalculationStrategy Member

    PointSignals ICalculationStrategy.CalculateSignals(Clock clock, PointSignals inputSignals)
    {
      return new PointSignals();
    }

    #endregion

    #region ICalculationStrategy Member


    public PointSignals InitialSignals
    {
      get { return new PointSignals(); }
    }

    #endregion
  }
}
