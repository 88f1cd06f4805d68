/*
 * Lets the value at the In point through to Out only while the control input is linked and carries
 * true; an additional function decides what happens around opening. Each call first remembers any
 * new In value in _savedLastNewInSignal, even while the gate is closed. If the gate is open, it
 * then updates and emits _savedLastOutSignal according to the function; a closed gate repeats the
 * saved output. _lastGateOpenedState records the gate state at the end of each call, so the next
 * call can detect an opening edge.
 */
using System;
using LorviTor;
using static Definitions.ParameterDefinitions;
using Editor.Extensions;

namespace SELDATRO.RuntimeEngine
    {
    public class GateCalculator : ICalculationStrategy
        {
        private IOutPoint _outPoint;
        private TypeCode _datatype;
        private IInPoint _controlInPoint;
        /// <summary>
        /// Value last sent to Out; repeated whenever nothing new passes.
        /// </summary>
        private Signal _savedLastOutSignal = new Signal();
        /// <summary>
        /// Last new value seen on In, kept while the gate is closed so it can be released later.
        /// </summary>
        private Signal _savedLastNewInSignal = new Signal();
        private bool _lastGateOpenedState;
        private Gate.AdditionalFunction _additionalFunc;

        public GateCalculator(IElement element)
            {

            _outPoint = element.GetOutPoint(Gate.NameOfOut);
            _controlInPoint = element.GetInPoint(Definitions.ParameterDefinitions.Gate.NameOfControlIn);
            _datatype = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(Definitions.ParameterDefinitions.Filter.ParameterDataTypeName).Value, true);

            _savedLastOutSignal = Signal.CreateOld(Value.CreateDefault(_datatype));
            _savedLastNewInSignal = Signal.CreateOld(Value.CreateDefault(_datatype));

            string funcName = element.GetParameter(Definitions.ParameterDefinitions.Gate.ParameterAdditionalFunctionName).Value;
            // Unlike the data type, the function name is parsed case-sensitively.
            _additionalFunc = (Gate.AdditionalFunction)Enum.Parse(typeof(Gate.AdditionalFunction), funcName);

            }

        #region ICalculationStrategy Members

        PointSignals ICalculationStrategy.CalculateSignals(Clock clock, PointSignals inputSignals)
            {
            PointSignals outSignals = new PointSignals();

            // Recorded before the gate test so that values arriving while the gate is closed are
            // not lost.
            if (IsInValueNew(inputSignals))
                {
                _savedLastNewInSignal = new Signal(GetInValue(inputSignals), true);
                }

            if (GateIsOpen(inputSignals))
                {
                // In SendTrigger mode input does not flow through. Only a change on the control input
                // releases it.
                if (IsInValueNew(inputSignals) && _additionalFunc!= Gate.AdditionalFunction.SendTrigger)
                    {
                    _savedLastOutSignal = new Signal(GetInValue(inputSignals), true);
                    }

                switch (_additionalFunc)
                    {
                    // With None, a new In value goes out once as new, and after that the same
                    // value repeats as old.
                    case Gate.AdditionalFunction.None:
                        outSignals.Add(new PointSignal(_savedLastOutSignal, _outPoint));
                        _savedLastOutSignal.SetNewState(false);
                        break;

                    // With SaveLocked, the first open call after a closed one releases the value
                    // that arrived while locked, unless In is new in that call. For example, while
                    // closed In gets 7; when the control becomes true with In unchanged, Out gives
                    // 7.
                    case Gate.AdditionalFunction.SaveLocked:                      
                        if ((_lastGateOpenedState == false) && (IsInValueNew(inputSignals) == false))
                            {
                            _savedLastOutSignal = _savedLastNewInSignal;
                            }
                        outSignals.Add(new PointSignal(_savedLastOutSignal, _outPoint));
                        _savedLastOutSignal.SetNewState(false);
                        break;
                    
                    // With SendTrigger, a new signal on the control input releases the last new In
                    // value; otherwise the saved output repeats.
                    case Gate.AdditionalFunction.SendTrigger:
                        if (IsUnlockValueNew(inputSignals))
                            {
                            _savedLastOutSignal = _savedLastNewInSignal;
                            outSignals.Add(new PointSignal(_savedLastOutSignal, _outPoint));                            
                            } 
                        else
                            {
                            outSignals.Add(new PointSignal(_savedLastOutSignal, _outPoint));
                            }

                        _savedLastOutSignal.SetNewState(false);
                        break;
                    }
                }
            else
                {
                // The last output is repeated; its new flag was cleared after it was last sent, or
                // it was created old.
                outSignals.Add(new PointSignal(_savedLastOutSignal, _outPoint));
                }

            // Stored for the SaveLocked edge test on the next call.
            _lastGateOpenedState = GateIsOpen(inputSignals);
            return outSignals;
            }

        /// <summary>
        /// True only when the control signal itself is new, for example when it has just changed;
        /// false if it is absent.
        /// </summary>
        private bool IsUnlockValueNew(PointSignals signals)
            {
            foreach (PointSignal signal in signals)
                {
                if (signal.NameOfPoint == Gate.NameOfControlIn)
                    {
                    return signal.Signal.IsNew;
                    }
                }

            return false;
            }
        
        public PointSignals InitialSignals
            {
            get
                {
                PointSignals result = new PointSignals();
                result.Add(new PointSignal(new Signal(Value.CreateDefault(_datatype), false), _outPoint));
                return result;
                }
            }

        #endregion

        private Value GetInValue(PointSignals inputSignals)
            {
            foreach (PointSignal signal in inputSignals)
                {
                if (signal.NameOfPoint == Gate.NameOfIn)
                    {
                    return signal.Signal.Value;
                    }
                }
            return Value.CreateDefault(_datatype);  
            }

        private bool IsInValueNew(PointSignals inputSignals)
            {
            foreach (PointSignal signal in inputSignals)
                {
                if (signal.NameOfPoint == Gate.NameOfIn)
                    {
                    return signal.Signal.IsNew;
                    }
                }

            return false;
            }

        private bool GateIsOpen(PointSignals inputSignals)
            {
            // An unlinked control input or a missing control signal keeps the gate closed, so Out
            // keeps its saved value.
            if (_controlInPoint.IsLinked())
                {
                foreach (PointSignal signal in inputSignals)
                    {
                    if (signal.NameOfPoint == Gate.NameOfControlIn)
                        {
                        return signal.Signal.Value == new Value(true);
                        }
                    }
                }

            return false;
            } 
        }
    }
