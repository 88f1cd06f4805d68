/*
 * Computes a controller output on each timed calculation from the error input E: an integral term
 * and a derivative term, each switched on by the configured controller type, plus E scaled by the
 * PFAK input. TTC divides both the integral and derivative steps, and a true RES input clears the
 * accumulated terms. The result is clamped to the range of the configured data type. Changes below
 * a small threshold against the last sent value are suppressed and sent as not new, and that last
 * value also backs the periodic and initial signals.
 */
using System;
using LorviTor;
using Definitions;
using SELDATRO.RuntimeEngine;
using static Definitions.ParameterDefinitions;
using System.Xml;

namespace NorneRel.Runtime
{
  public class PidControllerCalculator : TimerCalculatorBase
  {
    private double _lastValueSentOut;
    private double _lastE, _lastY, _lastD;
    private bool _isIntegralActive;
    private bool _isDifferentialActive;
    private IOutPoint _outPoint;
    private System.TypeCode _dataType;

    private TimeSpan _delay;
    public PidControllerCalculator(IElement element, bool eventDriven)
      : base(element, eventDriven)
    {
      _outPoint = element.GetOutPoint(Definitions.ParameterDefinitions.PidController.NameOfOut);

      // Enum.Parse with ignoreCase true accepts any casing of a TypeCode name and throws on an
      // unknown one, so a bad parameter fails construction.
      _dataType = (TypeCode)Enum.Parse(typeof(TypeCode),
                                         element.GetParameter(Definitions.ParameterDefinitions.PidController.ParameterDataTypeName).Value,
                                         true);
      // The frequency parameter is an XML Schema duration, e.g. PT0.5S gives 500 ms, and becomes
      // the fixed delay for every cycle.
      _delay = XmlConvert.ToTimeSpan(element.GetParameter(Definitions.ParameterDefinitions.PidController.ParameterFrequencyName).Value);

      var controllerType = (ParameterDefinitions.PidController.ControllerType)Enum.Parse(typeof(ParameterDefinitions.PidController.ControllerType),
                                    element.GetParameter(ParameterDefinitions.PidController.ParameterControllerTypeName).Value,
                                    true);

      // Integral and derivative are enabled independently; any other controller type leaves both
      // off, so only E times PFAK remains.
      if (controllerType == ParameterDefinitions.PidController.ControllerType.Integrate || controllerType == ParameterDefinitions.PidController.ControllerType.Both)
      {
        _isIntegralActive = true;
      }
      if (controllerType == ParameterDefinitions.PidController.ControllerType.Differentiate || controllerType == ParameterDefinitions.PidController.ControllerType.Both)
      {
        _isDifferentialActive = true;
      }
    }

    protected override PointSignals InternalCalculateSignals(Clock clock, PointSignals inputSignals)
    {
      //y = y + e * dt / ti
      //d = de / dt * td
      //out = y + d + e * PFak

      var inValue = GetInputSignal(inputSignals);

      
      double y = 0;
      double d = 0;
      if(!GetResetSignal(inputSignals))
      {
        // A TTC of zero or below holds the previous term instead of dividing, which avoids
        // dividing by zero.
        double ttc = GetTtcSignal(inputSignals);
        if (_isIntegralActive)
        {          
          if (ttc <= 0)
          {
            y = _lastY;
          }
          else
          {
            // Example: with _lastY 2, E 4 and TTC 2, y becomes 2 + 4 / 2 = 4.
            y = _lastY + inValue / ttc;
          }

          _lastY = y;
        }

        if (_isDifferentialActive)
        {
          if (ttc <= 0)
          {
            d = _lastD;
          }
          else
          {
            // Uses E from the previous call; with _lastE 1, E 4 and TTC 2, d is 1.5, and with PFAK
            // 0.5 the output is 4 + 1.5 + 2 = 7.5.
            d = (inValue - _lastE) / ttc;
          }
          _lastD = d;
        }
      }
      else
      {
        // Reset zeroes both accumulators, but _lastE is still updated below, so the first
        // derivative after reset compares against the last input seen during reset.
        _lastY = 0;
        _lastD = 0;
      }

      var pFak = GetPfakSignal(inputSignals);

      // A negative PFAK counts as zero, so the proportional part never has the opposite sign to E.
      if(pFak < 0)
      {
        pFak = 0;
      }

      var dirtySendValue = y + d + inValue * pFak;

      bool isNew = true;
      // The compare is against the last sent value, not the last computed one: 5.0 then 5.0002
      // resends 5.0 as not new, but a later 5.0004 exceeds the threshold, so slow drift is still
      // sent eventually.
      if (Math.Abs(dirtySendValue - _lastValueSentOut) < 313.0 / 1000000)
      {
        dirtySendValue = _lastValueSentOut;
        isNew = false;
      }
      else
      {
        _lastValueSentOut = dirtySendValue;
      }

      // Must follow the derivative step, otherwise d would compare E with itself and always be
      // zero.
      _lastE = inValue;

      var outputSignals = new PointSignals();

      outputSignals.Add(new PointSignal(new Signal(new Value(_dataType, ClampToDataType(dirtySendValue)), isNew), _outPoint));

      return outputSignals;
    }

    private bool GetResetSignal(PointSignals inputSignals)
    {
      if (inputSignals.Has(ParameterDefinitions.PidController.NameOfRES))
      {
        return inputSignals.Get(ParameterDefinitions.PidController.NameOfRES).Signal.Value.AsBoolean;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Returns true unconditionally, and NextDelay and InternalDelay both return the constructor's
    /// fixed frequency, so the interval never depends on controller state.
    /// </summary>
    protected override bool TimerNeedsToBeStarted
    {
      get { return true; }
    }

    protected override TimeSpan NextDelay
    {
      get { return _delay; }
    }

    protected override TimeSpan InternalDelay
    {
      get { return NextDelay; }
    }

    protected override PointSignals InternalSignals
    {
      get
      {
        var signals = new PointSignals();
        signals.Add(new PointSignal(new Signal(new Value(_dataType, ClampToDataType(_lastValueSentOut)), false), _outPoint));
        return signals;
      }
    }

    protected override PointSignals InternalInitialSignals
    {
      get
      {
        var signals = new PointSignals();
        signals.Add(new PointSignal(new Signal(new Value(_dataType, ClampToDataType(_lastValueSentOut)), false), _outPoint));
        return signals;
      }
    }

    /// <summary>
    /// Bounds come from a default Value of the configured type, read as doubles; the stored last
    /// value stays unclamped, only the sent value is clamped.
    /// </summary>
    private double ClampToDataType(double value)
    {
      Value val = Value.CreateDefault(_dataType);
      if (value > val.MaxValue.AsDouble)
      {
        return val.MaxValue.AsDouble;
      }
      if (value < val.MinValue.AsDouble)
      {
        return val.MinValue.AsDouble;
      }
      return value;
    }

    private double GetInputSignal(PointSignals inputSignals)
    {
      return inputSignals.Get(ParameterDefinitions.PidController.NameOfE).Signal.Value.AsDouble;
    }

    private double GetPfakSignal(PointSignals inputSignals)
    {
      return inputSignals.Get(ParameterDefinitions.PidController.NameOfPFAK).Signal.Value.AsDouble;
    }

    private double GetTtcSignal(PointSignals inputSignals)
    {
      return inputSignals.Get(ParameterDefinitions.PidController.NameOfTTC).Signal.Value.AsDouble;
    }

    private double GetOutputSignal(PointSignals inputSignals)
    {
      return inputSignals.Get(ParameterDefinitions.PidController.NameOfOut).Signal.Value.AsDouble;
    }

    protected override bool StopAfterTimedOut
    {
      get { return false; }
    }

    #region internal timer strategies

    private abstract class PidTimerStrategy
    {
      public abstract TimeSpan Delay { get; }
    }

    private class AsyncStrategy : PidTimerStrategy
    {
      public override TimeSpan Delay
      {
        get { return new TimeSpan(); }
      }
    }

    private class SyncStrategy : PidTimerStrategy
    {
      public override TimeSpan Delay
      {
        get { return new TimeSpan(); }
      }
    }

    #endregion internal timer strategies

  }
}
