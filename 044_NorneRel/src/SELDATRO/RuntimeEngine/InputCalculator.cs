using System;
using LorviTor;
using static Definitions.ParameterDefinitions;
using Editor.Extensions;

namespace SELDATRO.RuntimeEngine
    {
    /// <summary>
    /// The value comes from outside through Trigger and is sent out on the next clock step. It is
    /// marked new once per Trigger.
    /// </summary>
    public class InputCalculator : ICalculationStrategy
        {
        private IOutPoint _outPoint;
        private IRequestValue _requestValueCallback;
        private Input.InitializationTypes _initialiaztionType;
        private double _initialValue;
        private TypeCode _type;
        private IElement _element;

        private Value _inputValue;
        private bool _hasBeenTriggeredAfterCalculation = false;


        public InputCalculator(IElement element)
            {
            _element = element;
            _outPoint = _element.GetOutPoint(Input.NameOfOut);
            // Unlike the other parsers here, these enum names must match case exactly.
            _type = (TypeCode)Enum.Parse(typeof(TypeCode), _element.GetParameter(Input.ParameterDataTypeName).Value);
            _initialiaztionType = (Input.InitializationTypes)Enum.Parse(typeof(Input.InitializationTypes), _element.GetParameter(Input.ParameterInitializationTypeName).Value);
            _inputValue = Value.CreateDefault(_type);
            _initialValue = System.Xml.XmlConvert.ToDouble(_element.GetParameter(Definitions.ParameterDefinitions.Input.ParameterInitialValueName).Value);
            }


        #region ICalculationStrategy Members

        PointSignals ICalculationStrategy.CalculateSignals(Clock clock, PointSignals inputSignals)
            {
            PointSignals outSignals = new PointSignals();
            
            // The new flag is cleared after one output, so each Trigger shows as new exactly once.
            outSignals.Add( new PointSignal( new Signal( _inputValue, _hasBeenTriggeredAfterCalculation), _outPoint));

            _hasBeenTriggeredAfterCalculation = false;

            return outSignals;
            }

        public PointSignals InitialSignals
            {
            get
                {
                PointSignals results = new PointSignals();
                switch (_initialiaztionType)
                    {
                    // No initial signal until the UI supplies a value.
                    case Input.InitializationTypes.WaitForNewValue:
                        // do nothing. set signal when Ui value is set
                        break;
                    case Input.InitializationTypes.InitialValueWithoutTrigger:
                        results.Add(new PointSignal(new Signal(new Value(_type, _initialValue), false), _outPoint));                       
                        break;                        
                    case Input.InitializationTypes.InitialValueWithTrigger:
                        // save value that we're pretending to be new for the first signal. set signal when the value is accessed
                        Trigger(new Value(_type, _initialValue));
                        results.Add(new PointSignal(new Signal(_inputValue, true), _outPoint));
                        break;
                    case Input.InitializationTypes.ReadValue:
                        // Without a callback this mode sends no initial signal at all.
                        if (_requestValueCallback != null)
                            {
                            Trigger(_requestValueCallback.RequestValueFor(_element.GetId()));
                            results.Add(new PointSignal(new Signal(_inputValue, true), _outPoint));
                            }
                        break;
                    }

                return results;
                }
            }

        #endregion

        /// <summary>
        /// trigger a new output value
        /// </summary>
        /// <remarks>every input component has to have its own output value so that the result value 
        /// of one clock for one input point is the same throughout system. otherwise a next input element could
        /// return a different value after trigger has been called by the application. unfortunatly, the Element
        /// doesn't stores its results so the component must store the values.</remarks>
        internal void Trigger(Value theValue)
            {
            // The type must match exactly, and no conversion is done.
            if (theValue.ValueType != _type)
                {
                throw new ArgumentException(string.Format("Value has TypeCode {0}, but must be {1}", theValue.ValueType.ToString(), _type.ToString()), "newValue");
                }
            _inputValue = theValue;
            _hasBeenTriggeredAfterCalculation = true;
            }

        internal TypeCode DataType
            {
            get
                {
                return _type;
                }
            }

        internal IRequestValue RequestValueCallback
            {
            get
                {
                return _requestValueCallback;
                }
            set
                {
                _requestValueCallback = value;
                }
            }

        public Value LastTriggerValue
            {
            get
                {
                return _inputValue;
                }
            }

        public bool IsTriggerValueActive
            {
            get
                {
                return _hasBeenTriggeredAfterCalculation;
                }
            }
        }
    }
