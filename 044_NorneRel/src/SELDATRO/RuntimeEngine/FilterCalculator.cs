/*
 * Passes the value of the In point to Out only when it lies in the configured range; otherwise it
 * keeps sending the last value that passed, marked as old. The range bounds are read once in the
 * constructor as doubles and converted to the element's data type. _currentOut carries the last
 * passed value from call to call.
 */
using System;
using LorviTor;
using static Definitions.ParameterDefinitions;
using Editor.Extensions;

namespace SELDATRO.RuntimeEngine
    {
    public class FilterCalculator : ICalculationStrategy
        {
        private IOutPoint _outPoint;
        private Filter.FilterTypes _type;
        private Value _lowRange;
        private Value _highRange;
        private TypeCode _dataType;
        private Value _currentOut;
        
        public FilterCalculator(IElement element)
            {
            _outPoint = element.GetOutPoint(Filter.NameOfOut);
            string typeName = element.GetParameter(Definitions.ParameterDefinitions.Filter.ParameterFilterTypeName).Value;
            _type = (Filter.FilterTypes)Enum.Parse(typeof(Filter.FilterTypes), typeName, true);
            _dataType = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(Definitions.ParameterDefinitions.Filter.ParameterDataTypeName).Value, true);
            // Bounds are parsed in XML number format, with a dot as decimal separator, before
            // being turned into Values of the data type.
            _lowRange = new Value(_dataType, System.Xml.XmlConvert.ToDouble(element.GetParameter(Filter.ParameterRangeLowName).Value));
            _highRange = new Value(_dataType, System.Xml.XmlConvert.ToDouble(element.GetParameter(Filter.ParameterRangeHighName).Value));
            _currentOut = Value.CreateDefault(_dataType);
            }        

        public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
            {
            PointSignals outSignals = new PointSignals();
            Value inValue = GetInValue(inputSignals);
            Value outValue = _currentOut;
            // Newness comes from all inputs, not only In, and is cleared whenever the value is
            // blocked. For example, with BandPass 10 to 20, a new 15 gives 15 new, and then a new
            // 25 gives 15 old.
            bool isOutValueNew = inputSignals.AnyIsNew;
            if (ValuePassesFilter(inValue))
                {
                outValue = inValue;
                _currentOut = outValue;
                }
            else
                {
                isOutValueNew = false;
                }
            outSignals.Add( new PointSignal( new Signal( outValue, isOutValueNew), _outPoint));
            return outSignals;
            }

        public PointSignals InitialSignals
            {
            get
                {
                PointSignals result = new PointSignals();
                result.Add(new PointSignal(new Signal(Value.CreateDefault(_dataType), false), _outPoint));
                return result;
                }
            }

        /// <summary>
        /// An absent In signal yields the type default, which is then filtered like any other
        /// value.
        /// </summary>
        private Value GetInValue(PointSignals inputSignals)
            {
            foreach (PointSignal signal in inputSignals)
                {
                if (signal.NameOfPoint == Filter.NameOfIn)
                    {
                    return signal.Signal.Value;
                    }
                }
            return Value.CreateDefault(_dataType);
            }
        /// <summary>
        /// Bounds are inclusive. HighPass only uses the low bound and LowPass only the high bound,
        /// and a filter type outside the three cases blocks every value.
        /// </summary>
        private bool ValuePassesFilter(Value inValue)
            {
            bool passesFilter = false;

            switch (_type)
                {
                case Filter.FilterTypes.BandPass:
                    if ((inValue >= _lowRange) && (inValue <= _highRange))
                        {
                        passesFilter = true;
                        }
                    break;
                case Filter.FilterTypes.HighPass:
                    if (inValue >= _lowRange)
                        {
                        passesFilter = true;
                        }
                    break;
                case Filter.FilterTypes.LowPass:
                    if (inValue <= _highRange)
                        {
                        passesFilter = true;
                        }
                    break;
                }

            return passesFilter;
            }
        }
    }
