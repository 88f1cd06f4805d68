/*
 * Forwards one of two input values to the output, chosen by a Boolean selector input, and falls
 * back to a default value of the configured data type when the input set is incomplete.
 */
using System;
using LorviTor;
using SELDATROParameterDefinitions = Definitions.ParameterDefinitions;
using Definitions;

namespace SELDATRO.RuntimeEngine
{
	public class SwitchCalculator:ICalculationStrategy
	{
    private System.TypeCode _dataType;
    private IElement _element;

    public SwitchCalculator(IElement element)
		{
      _element = element;

      string val = _element.GetParameter(Definitions.ParameterDefinitions.Switch.ParameterDataTypeName).Value;
        _dataType = (System.TypeCode)Enum.Parse(typeof(System.TypeCode), val, true);
		}

    public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
    {
      var resultSignals = new PointSignals();
      // Only a full set of three inputs is evaluated; any other count returns InitialSignals.
      if (inputSignals.Count == 3)
      {
        var selectorSignal = inputSignals[SELDATROParameterDefinitions.Switch.NameOfSelectorIn];

        Signal signal = selectorSignal.Signal;
        // True selects Value2 and false selects Value1; the value is passed through without
        // conversion to the configured type and is marked new if any input is new.
        if (signal.Value.AsBoolean == true)
        {
          resultSignals.Add(new PointSignal(new Signal(inputSignals[SELDATROParameterDefinitions.Switch.NameOfValue2In].Signal.Value, inputSignals.AnyIsNew),
            (IOutPoint)_element.GetOutPoint(SELDATROParameterDefinitions.Switch.NameOfOut)));
        }
        else
        {
          resultSignals.Add(new PointSignal(new Signal(inputSignals[SELDATROParameterDefinitions.Switch.NameOfValue1In].Signal.Value, inputSignals.AnyIsNew),
            (IOutPoint)_element.GetOutPoint(SELDATROParameterDefinitions.Switch.NameOfOut)));
        }

        return resultSignals;
      }
      else
      {
        return InitialSignals;
      }
    }


    public PointSignals InitialSignals
    {
      get
      {
        var resultSignals = new PointSignals();
        // Default value of the configured data type, marked not new.
        Signal signal = new Signal(Value.CreateDefault(_dataType), false);
        resultSignals.Add(new PointSignal(signal, (IOutPoint)_element.GetOutPoint("Out")));

        return resultSignals;
      }
    }
  }
}
