/*
 * Converts one input value from a configured input data type to a configured output type and
 * reports an overflow flag on a second output. The constructor reads both TypeCodes and the two
 * output values used for boolean input. It then picks a single conversion rule: pass-through for
 * equal types, mapping from boolean, testing to boolean, or clamping between numeric types.
 * CalculateSignals applies that rule on each step and emits both outputs.
 */
using System;
using System.Xml;

using LorviTor;
using Definitions;

namespace SELDATRO.RuntimeEngine
{
    public class ConverterCalculator : ICalculationStrategy
    {
        #region helpers
        /// <summary>
        /// The out flag reports clamping, and only BetweenNumerics ever sets it to true.
        /// </summary>
        private delegate Value ConversionRule(Value inValue, out bool overflow);
        #endregion

        private IOutPoint _overflowOutPoint;
        private IOutPoint _outPoint;
        private TypeCode _datatypeIn;
        private TypeCode _datatypeOut;
        private ConversionRule _conversionRule;
        private Value _outValueTrue, _outValueFalse;

        public ConverterCalculator(IElement element)
        {
            _overflowOutPoint = element.GetOutPoint(ParameterDefinitions.Converter.NameOfOverflowOut);
            _outPoint = element.GetOutPoint(ParameterDefinitions.Converter.NameOfOut);
            _datatypeIn = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Converter.ParameterDataTypeInName).Value);
            _datatypeOut = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Converter.ParameterDataTypeOutName).Value);
            // Values are stored invariant (XmlConvert), whatever the machine's culture.
            _outValueFalse = new Value(_datatypeOut, XmlConvert.ToDouble(element.GetParameter(ParameterDefinitions.Converter.ParameterOutValueFalse).Value));
            _outValueTrue = new Value(_datatypeOut, XmlConvert.ToDouble(element.GetParameter(ParameterDefinitions.Converter.ParameterOutValueTrue).Value));

            // Equal types are checked first, so Boolean to Boolean passes straight through instead
            // of using the boolean rules.
            if (_datatypeIn == _datatypeOut)
                _conversionRule = new ConversionRule(NoConversion);
            else 
            {
                if (_datatypeIn == TypeCode.Boolean)
                    _conversionRule = new ConversionRule(ConvertFromBoolean);
                else if (_datatypeOut == TypeCode.Boolean)
                    _conversionRule = new ConversionRule(ConvertToBoolean);
                else
                    _conversionRule = new ConversionRule(BetweenNumerics);
            }
        }

        private Value GetInValue(PointSignals inputSignals)
        {
            foreach (PointSignal pointSignal in inputSignals)
            {
                if (pointSignal.NameOfPoint == ParameterDefinitions.Converter.NameOfIn)
                    return pointSignal.Signal.Value;
            }
            // An unwired input reads as the input type's default value.
            return Value.CreateDefault(_datatypeIn);
        }

        #region ICalculationStrategy

        public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
        {
            PointSignals retval = new PointSignals();
            bool overflow;
            Value result = _conversionRule(GetInValue(inputSignals), out overflow);
            retval.Add(new PointSignal(new Signal(result,inputSignals.AnyIsNew), _outPoint));
            // Both outputs are flagged new whenever any input is new.
            retval.Add(new PointSignal(new Signal(new Value(AdjustOverflowToInversion(overflow)),inputSignals.AnyIsNew), _overflowOutPoint));
            return retval;
        }

        public PointSignals InitialSignals
        {
            get 
            {
                PointSignals retval = new PointSignals();
                retval.Add(new PointSignal(new Signal(new Value(AdjustOverflowToInversion(false))), _overflowOutPoint));
                retval.Add(new PointSignal(new Signal(Value.CreateDefault(_datatypeOut)), _outPoint));
                return retval;
            }
        }
        #endregion

        #region conversions
        private bool AdjustOverflowToInversion(bool overflow)
        {
            if (_overflowOutPoint.Inverted)
                return !overflow;
            else return overflow;
        }

        private Value BetweenNumerics(Value inValue, out bool overflow)
        {
            Value minValue, maxValue;
            // The bounds come from the output type's default Value, and every comparison is made
            // on doubles.
            minValue = Value.CreateDefault(_datatypeOut).MinValue;
            maxValue = Value.CreateDefault(_datatypeOut).MaxValue;
            // Example: converting to Int16, an input of 40000 exceeds 32767, so the output is
            // 32767 with overflow true; an input of -40000 gives -32768.
            if (inValue.AsDouble < minValue.AsDouble)
            {
                overflow = true;
                return minValue;
            }
            if (inValue.AsDouble > maxValue.AsDouble)
            {
                overflow = true;
                return maxValue;
            }
            overflow = false;
            return new Value(_datatypeOut, inValue.AsDouble);
        }

        private Value ConvertToBoolean(Value inValue, out bool overflow)
        {
            overflow = false;
            // Any input that is unequal to the input type's default value becomes true.
            return new Value(inValue != Value.CreateDefault(_datatypeIn));
        }

        private Value ConvertFromBoolean(Value inValue, out bool overflow)
        {
            overflow = false;
            if (inValue.AsBoolean)
                return new Value(_datatypeOut, _outValueTrue.AsDouble);
            else return new Value(_datatypeOut, _outValueFalse.AsDouble);
        }

        private Value NoConversion(Value inValue, out bool overflow)
        {
            overflow = false;
            return inValue;
        }

        #endregion

    }
}
