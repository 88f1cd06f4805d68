/*
 * Performs one arithmetic operation on two operand signals and produces a result signal and an
 * error signal. The outer calculator reads the operator parameter once, builds the matching
 * concrete calculator and forwards every call to it. Each concrete class pairs a static overflow
 * check with the operation and passes both to the shared ConcreteCalculator base. The base reads
 * the data type, the output points, default operand signals and the use-value-2 flag. On each call
 * it finds the operands by point name, picks which right value to use, runs the check, then
 * computes, clamps or falls back to the default result.
 */
using System;

using Definitions;
using LorviTor;

namespace SELDATRO.RuntimeEngine
{
    public class ArithmeticOperatorCalculator:ICalculationStrategy
    {
        private ICalculationStrategy _concreteStrategy;
                
        public ArithmeticOperatorCalculator(IElement element)
        {
            string operatorTypeString = element.GetParameter(ParameterDefinitions.ArithmeticOperator.ParameterOperatorTypeName).Value;
            // The parse ignores case, so "addition" matches Addition; a name that is not in the
            // enum throws ArgumentException.
            ParameterDefinitions.ArithmeticOperator.OperatorTypes operatorType = (ParameterDefinitions.ArithmeticOperator.OperatorTypes)Enum.Parse(typeof(ParameterDefinitions.ArithmeticOperator.OperatorTypes), operatorTypeString, true);

            switch(operatorType)
            {
                case ParameterDefinitions.ArithmeticOperator.OperatorTypes.Addition:
                    _concreteStrategy = new AdditionCalculator(element);
                    break;
                case ParameterDefinitions.ArithmeticOperator.OperatorTypes.Subtraction:
                    _concreteStrategy = new SubstractionCalculator(element);
                    break;
                case ParameterDefinitions.ArithmeticOperator.OperatorTypes.Multiplication:
                    _concreteStrategy = new MultiplikationCalculator(element);
                    break;
                case ParameterDefinitions.ArithmeticOperator.OperatorTypes.Division:
                    _concreteStrategy = new DivisionCalculator(element);
                    break;
            }
        }
        #region ICalculationStrategy Members

        public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
        {
            // The concrete calculators ignore the clock: the result depends only on the input
            // signals and on the right operand kept from earlier calls.
            return _concreteStrategy.CalculateSignals(clock, inputSignals);
        }

        public PointSignals InitialSignals
        {
            get
            {
                return _concreteStrategy.InitialSignals;
            }
        }

        #endregion

        #region ConcreteCalculators

        /// <summary>
        /// The check is kept separate from the operation so that an out-of-range result is detected
        /// before computing; only ErrorCode.OK lets Calculate run.
        /// </summary>
        private delegate Value.ErrorCode WouldSucceed(Value leftSide, Value rightSide);
        private delegate Value Calculate(Value leftSide, Value rightSide);

        /// <summary>
        /// Constructed only through subclasses, because its constructor is protected; each subclass
        /// supplies the check and operation delegates.
        /// </summary>
        private class ConcreteCalculator
        {
            private TypeCode _type;
            private IOutPoint _errorOut;
            private IOutPoint _resultOut;
            private WouldSucceed _wouldSucceed;
            private Calculate _calculate;
            private PointSignal _defaultLeftSide;
            private PointSignal _defaultRightSide;
            /// <summary>
            /// Right operand from the last calculation, kept between calls so that it can be reused
            /// while the left operand is not new.
            /// </summary>
            private Signal _lastRightSignalUsedForCalc;
            private bool _useValue2OnlyIfValue1New;

            protected ConcreteCalculator(IElement element, WouldSucceed wouldSucceed, Calculate calculate)
            {
                _wouldSucceed = wouldSucceed;
                _calculate = calculate;
                // TypeCode is parsed case-sensitively, for example "Int32". It sets the type of
                // the default operands, the initial result and the fallback result.
                _type = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.ArithmeticOperator.ParameterDataTypeName).Value);
                _errorOut = element.GetOutPoint(ParameterDefinitions.ArithmeticOperator.NameOfErrorOut);
                _resultOut = element.GetOutPoint(ParameterDefinitions.ArithmeticOperator.NameOfResultOut);
                // An operand missing from the incoming signals is replaced by the type's default
                // value, marked not new.
                _defaultLeftSide = new PointSignal(new Signal(Value.CreateDefault(_type), false), (IElementPoint)element.GetInPoint(ParameterDefinitions.ArithmeticOperator.NameOfLeftOperandIn));
                _defaultRightSide = new PointSignal(new Signal(Value.CreateDefault(_type), false), (IElementPoint)element.GetInPoint(ParameterDefinitions.ArithmeticOperator.NameOfRightOperandIn));
                // Starts at the default right side, so a first call with an old left operand in
                // use-value-2 mode computes against the default value.
                _lastRightSignalUsedForCalc = _defaultRightSide.Signal;
                _useValue2OnlyIfValue1New = System.Xml.XmlConvert.ToBoolean(element.GetParameter(ParameterDefinitions.ArithmeticOperator.ParameterUseValue2OnlyIfValue1IsNewName).Value);
            }

            #region public interface

            /// <summary>
            /// returns a collection of there output signals (result, error)
            /// </summary>
            /// <param name="inputSignals"></param>
            /// <returns></returns>
            protected PointSignals CalculateSignals(PointSignals inputSignals)
            {
                // if one of the input-signals is new, then the output-signals will be new too.
                bool signalsWereNew = (inputSignals.AnyIsNew);

                // get the values from the input-Signals
                PointSignal signalViaLeftSide = GetLeftSideSignal(inputSignals);
                PointSignal signalViaRightSide = GetRightSideSignal(inputSignals);

                // check, if the right side must be used for calculation
                if (_useValue2OnlyIfValue1New)
                {
                    // Example in this mode: left 5 (new) with right 3 stores 3. On the next call
                    // the right changes to 7 but the left is old, so 5 op 3 is computed again and
                    // both outputs are marked not new.
                    Signal leftSignal = signalViaLeftSide.Signal;
                    if (leftSignal.IsNew)
                    {
                        // the left value is new, so the right value can be new to and so it
                        // must be used for calculation.
                        _lastRightSignalUsedForCalc = signalViaRightSide.Signal;
                    }
                    else
                    {
                        // the signal signals are old now
                        signalsWereNew = false;
                    }
                }
                else
                {
                    // Without the mode, every call takes the current right signal, whether or not
                    // it is new.
                    _lastRightSignalUsedForCalc = signalViaRightSide.Signal;
                }

                // Both operands' values go to the check first; the chosen branch below depends on
                // the returned code.
                Value.ErrorCode calcSucceeded = _wouldSucceed(signalViaLeftSide.Signal.Value, _lastRightSignalUsedForCalc.Value);
                // This default of the configured type stays the result for any error code other
                // than OK, GreaterMax or SmallerMin.
                Value res = Value.CreateDefault(Type);
                switch (calcSucceeded)
                {
                    case Value.ErrorCode.OK:
                        {
                            res = _calculate(signalViaLeftSide.Signal.Value, _lastRightSignalUsedForCalc.Value);
                            break;
                        }
                    case Value.ErrorCode.GreaterMax:
                        {
                            // The result is clamped to the left operand's maximum; the error
                            // output still fires because the code is not OK.
                            res = signalViaLeftSide.Signal.Value.MaxValue;
                            break;
                        }
                    case Value.ErrorCode.SmallerMin:
                        {
                            // The result is clamped to the left operand's minimum, with the error
                            // output set as for GreaterMax.
                            res = signalViaLeftSide.Signal.Value.MinValue;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                // The kept right signal loses its new state once used, so reusing it later does
                // not present it as new again.
                _lastRightSignalUsedForCalc.SetNewState(false);
                
                PointSignals resultPointSignals = new PointSignals();
                // add result signal
                resultPointSignals.Add(new PointSignal(new Signal(res, signalsWereNew), ResultOutPoint));

                // add error-Signal depending on the inversion of the error out
                bool error = AdjustErrorOutToInversion(calcSucceeded != Value.ErrorCode.OK);
                // Result and error carry the same newness flag, so consumers see both outputs
                // update together.
                resultPointSignals.Add(new PointSignal(new Signal(new Value(error), signalsWereNew), ErrorOutPoint));
                
                // return the result
                return resultPointSignals;
            }

            #endregion

            /// <summary>
            /// Initial state: no error (adjusted for inversion) and the type's default result, both
            /// marked not new.
            /// </summary>
            public PointSignals GetInitialSignals()
            {
                // create initial signals
                PointSignals result = new PointSignals();
                    
                // create initial signal for ErrorOut
                result.Add(new PointSignal(new Signal(new Value(AdjustErrorOutToInversion(false)), false), _errorOut));

                // create initial signal for ResultOut
                result.Add(new PointSignal(new Signal(Value.CreateDefault(_type), false), _resultOut));

                return result;
            }

            private bool AdjustErrorOutToInversion(bool error)
            {
                // Example: with an inverted error point, a successful calculation (error false)
                // emits true, and a failure emits false.
                if (ErrorOutPoint.Inverted)
                {
                    return (!error);
                }

                return error;
            }

            #region private helpers

            /// <summary>
            /// Linear search in which the first signal with a matching point name wins. When
            /// nothing matches, the left operand's name gets the left default and any other name
            /// gets the right default.
            /// </summary>
            private PointSignal GetInSignalByName(string name, PointSignals inputSignals)
            {
                // search for the signal by the given name
                foreach (PointSignal pSignal in inputSignals)
                {
                    if (pSignal.NameOfPoint == name)
                    {
                        return pSignal;
                    }
                }

                // the correspondent signal could not be found, so we use the default
                if (name == ParameterDefinitions.ArithmeticOperator.NameOfLeftOperandIn)
                {
                    return _defaultLeftSide;
                }
                else
                {
                    return _defaultRightSide;
                }
            }

            #endregion

            #region properties
            protected PointSignal GetLeftSideSignal(PointSignals inputSignals)
            {
                return GetInSignalByName(ParameterDefinitions.ArithmeticOperator.NameOfLeftOperandIn, inputSignals);
            }

            protected PointSignal GetRightSideSignal(PointSignals inputSignals)
            {
                return GetInSignalByName(ParameterDefinitions.ArithmeticOperator.NameOfRightOperandIn, inputSignals);
            }

            protected IOutPoint ResultOutPoint
            {
                get
                {
                    return _resultOut;
                }
            }

            protected IOutPoint ErrorOutPoint
            {
                get
                {
                    return _errorOut;
                }
            }

            protected TypeCode Type
            {
                get
                {
                    return _type;
                }
            }

            #endregion
        }

        private class AdditionCalculator: ConcreteCalculator, ICalculationStrategy
        {
            /// <summary>
            /// Passes its static check and addition to the base. The public two-argument
            /// CalculateSignals below drops the clock and calls the base's protected one-argument
            /// overload.
            /// </summary>
            public AdditionCalculator(IElement element) : base(element, WouldSucceed, Calculate) { }

            #region predidates

            private static Value.ErrorCode WouldSucceed(Value leftSide, Value rightSide)
            {
                return leftSide.WouldAddSucceed(rightSide);
            }
            #endregion

            #region calculate

            private static Value Calculate(Value leftSide, Value rightSide)
            {
                // Uses Value's + operator; it only runs after WouldAddSucceed returned OK.
                return leftSide + rightSide;
            }
            #endregion

            #region ICalculationStrategy Members

            public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
            {
                return CalculateSignals(inputSignals);
            }

            public PointSignals InitialSignals
            {
                get
                {
                    return base.GetInitialSignals();
                }
            }

            #endregion
        }

        private class SubstractionCalculator : ConcreteCalculator, ICalculationStrategy
        {
            /// <summary>
            /// Same structure as addition, but checks with WouldSubtractSucceed and computes left
            /// minus right.
            /// </summary>
            public SubstractionCalculator(IElement element) : base(element, WouldSucceed, Calculate) { }

            #region predidates

            private static Value.ErrorCode WouldSucceed(Value leftSide, Value rightSide)
            {
                return leftSide.WouldSubtractSucceed(rightSide);
            }
            #endregion

            #region calculate

            private static Value Calculate(Value leftSide, Value rightSide)
            {
                return leftSide - rightSide;
            }
            #endregion

            #region ICalculationStrategy Members

            public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
            {
                return CalculateSignals(inputSignals);
            }

            public PointSignals InitialSignals
            {
                get
                {
                    return base.GetInitialSignals();
                }
            }

            #endregion
        }

        private class MultiplikationCalculator : ConcreteCalculator, ICalculationStrategy
        {
            /// <summary>
            /// Same structure as addition, but checks with WouldMultipliSucceed and computes left
            /// times right.
            /// </summary>
            public MultiplikationCalculator(IElement element) : base(element, WouldSucceed, Calculate) { }

            #region predidates

            private static Value.ErrorCode WouldSucceed(Value leftSide, Value rightSide)
            {
                return leftSide.WouldMultipliSucceed(rightSide);
            }
            #endregion

            #region calculate

            private static Value Calculate(Value leftSide, Value rightSide)
            {
                return leftSide * rightSide;
            }
            #endregion

            #region ICalculationStrategy Members

            public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
            {
                return CalculateSignals(inputSignals);
            }

            public PointSignals InitialSignals
            {
                get
                {
                    return base.GetInitialSignals();
                }
            }

            #endregion
        }

        private class DivisionCalculator : ConcreteCalculator, ICalculationStrategy
        {
            public DivisionCalculator(IElement element) : base(element, WouldSucceed, Calculate) { }

            #region predidates

            private static Value.ErrorCode WouldSucceed(Value leftSide, Value rightSide)
            {
                // Value decides which divisions fail; a failing code other than GreaterMax or
                // SmallerMin yields the type's default result with the error output set.
                return leftSide.WouldDevideSucceed(rightSide);
            }
            #endregion

            #region calculate

            private static Value Calculate(Value leftSide, Value rightSide)
            {
                // Left is divided by right, and only after the check returned OK.
                return leftSide/rightSide;
            }
            #endregion

            #region ICalculationStrategy Members

            public PointSignals CalculateSignals(Clock clock, PointSignals inputSignals)
            {
                return CalculateSignals(inputSignals);
            }

            public PointSignals InitialSignals
            {
                get
                {
                    return base.GetInitialSignals();
                }
            }

            #endregion
        }

        #endregion
    }
}
