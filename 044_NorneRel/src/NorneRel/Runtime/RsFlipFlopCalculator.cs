/*
 * Keeps a set/reset latch: each calculation reads the SET and reset inputs, updates one stored
 * bit, and emits it on the output and its inverse on the second out point. The bit persists
 * between calls and starts false, matching the initial signals.
 */
using LorviTor;
using Definitions;
using SELDATRO.RuntimeEngine;
using static Definitions.ParameterDefinitions;

namespace NorneRel.Runtime
{
	public class RsFlipFlopCalculator : ICalculationStrategy
	{

    IOutPoint _outPoint;
    IOutPoint _outPointInverted;

    bool _oldValue = false;

    public RsFlipFlopCalculator(IElement element)
		{
      _outPoint = element.GetOutPoint(ParameterDefinitions.RsFlipFlop.NameOfOut);
      _outPointInverted = element.GetOutPoint(ParameterDefinitions.RsFlipFlop.NameOfOutInv);
		}

    public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
    {
      var setSignal = GetSetSignal(inputSignals);
      var resetSignal = GetResetSignal(inputSignals);

      // The result is marked new whenever any input is new, even if the latch state did not
      // change.
      Signal newSignal = CalculateSignal(setSignal, resetSignal, inputSignals.AnyIsNew);

      var signals = new PointSignals();
      signals.Add(new PointSignal(newSignal, _outPoint));
      signals.Add(new PointSignal(newSignal.Inverted, _outPointInverted));

      return signals;
    }

    private Signal CalculateSignal(bool setSignal, bool resetSignal, bool isNew)
    {
      
      // Reset is checked first, so with both inputs true the latch goes false; with neither true
      // it keeps its previous state.
      if (resetSignal == true)
      {
        _oldValue = false;
      }
      else if(setSignal == true)
      {
        _oldValue = true;
      }

      return new Signal(new Value(_oldValue), isNew);
    }

    private bool GetResetSignal(PointSignals inputSignals)
    {
      // A missing reset input reads as false, as does a missing SET input below, so a latch with
      // neither connected stays false.
      if (inputSignals.Has(ParameterDefinitions.RsFlipFlop.NameOfReset))
      {
        return inputSignals.Get(ParameterDefinitions.RsFlipFlop.NameOfReset).Signal.Value.AsBoolean;
      }
      else
      {
        return false;
      }
    }

    private bool GetSetSignal(PointSignals inputSignals)
    {
      if (inputSignals.Has(ParameterDefinitions.RsFlipFlop.NameOfSET))
      {
        return inputSignals.Get(ParameterDefinitions.RsFlipFlop.NameOfSET).Signal.Value.AsBoolean;
      }
      else
      {
        return false;
      }
    }

    public PointSignals InitialSignals
    {
      get
      {
        var signals = new PointSignals();
        // Initial output false and inverse true, both marked not new.
        signals.Add(new PointSignal(new Signal(new Value(false), false), _outPoint));
        signals.Add(new PointSignal(new Signal(new Value(true), false), _outPointInverted));
        return signals;
      }
    }
  }
}
