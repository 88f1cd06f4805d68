/*
 * Computes one boolean output for an AND, OR or XOR logic element. It runs the operator chosen
 * from the element's template type over the element's in-points, then flips the result if the
 * out-point is inverted. Input values are looked up by in-point name, and an in-point without a
 * matching input signal reads as false. The output is marked new whenever any input signal is new.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LorviTor;
using Definitions;

namespace SELDATRO.RuntimeEngine
{
    public class LogicOperatorCalculator : ICalculationStrategy
    {
        #region Privates

        private IOutPoint _outPoint;
        private LogicSignalOperator _operator;
        private IElement _element;
        private delegate bool LogicSignalOperator(PointSignals inputSignals);
        private SortedList _listOfInPoints = new SortedList();

        #endregion


        #region ctor/init
        public LogicOperatorCalculator(IElement element)
        {
            _element = element;
            _outPoint = element.GetOutPoint(ParameterDefinitions.LogicElement.NameOfOut);
            // Any other element type throws NotSupportedException, so only the three logic
            // templates can be constructed.
            TemplateDefinitions.ElementTypes type = TemplateDefinitions.GetElementTypeFromTemplateId(element.TemplateId);
            switch (type)
            {
                case TemplateDefinitions.ElementTypes.LogicalAnd:
                    _operator = new LogicSignalOperator(AndOperator);
                    break;
                case TemplateDefinitions.ElementTypes.LogicalOr:
                    _operator = new LogicSignalOperator(OrOperator);
                    break;
                case TemplateDefinitions.ElementTypes.LogicalXor:
                    _operator = new LogicSignalOperator(XorOperator);
                    break;
                default:
                    throw new NotSupportedException(string.Format("Element type '{0}'is not supported by this calculator", type.ToString()));
            }
            foreach (IInPoint point in element.GetInPoints())
            {
                // SortedList rejects duplicate keys, so two in-points with the same name make the
                // constructor throw ArgumentException.
                _listOfInPoints.Add(point.GetName(), point);
            }
        }
        #endregion

        #region Private methods

        private bool AndOperator(PointSignals inputSignals)
        {
            // AnyIsTrue returns true only when every in-point reads true, so this yields a logical
            // AND; with no in-points it is true.
            return AdjustOutSignalToPointInversion(AnyIsTrue(inputSignals));
        }

        private bool OrOperator(PointSignals inputSignals)
        {
            // AnyIsFalse returns false as soon as one in-point reads true, so negating it gives a
            // logical OR; with no in-points the result is false.
            return AdjustOutSignalToPointInversion(!AnyIsFalse(inputSignals));
        }

        private bool XorOperator(PointSignals inputSignals)
        {
            int count = 0;
            IEnumerator enumTerm = _element.GetInPoints().GetEnumerator();                    
            // move to first position in structure for sequential iteration
            while (enumTerm.MoveNext() == true)
            {                    
                // get straight access via enumerator
                IInPoint myPoint = (IInPoint)enumTerm.Current;

                if (GetValueOfInPoint(myPoint.GetName(), inputSignals).AsBoolean == true)
                    count++;
            }            
            // True for an odd count of true inputs. Example: true, true, false gives count 2 and
            // false; a single true gives true.
            return AdjustOutSignalToPointInversion((count > 0 && count % 2 == 1));
        }

        private bool AnyIsFalse(PointSignals inputSignals)
        {          
            IEnumerator enumTerm = _element.GetInPoints().GetEnumerator();                    
            // move to first position in structure for sequential iteration
            while (enumTerm.MoveNext() == true)
            {                    
                // get straight access via enumerator
                IInPoint myPoint = (IInPoint)enumTerm.Current;
                
                if (GetValueOfInPoint(myPoint.GetName(), inputSignals).AsBoolean == true)
                    return false;
            }            
            return true;
        }

        private bool AnyIsTrue(PointSignals inputSignals)
        {
            IEnumerator enumTerm = _element.GetInPoints().GetEnumerator();                    
            // move to first position in structure for sequential iteration
            while (enumTerm.MoveNext() == true)
            {                    
                // get straight access via enumerator
                IInPoint myPoint = (IInPoint)enumTerm.Current;
             
                if (GetValueOfInPoint(myPoint.GetName(), inputSignals).AsBoolean == false)
                    return false;
            }            
            return true;
        }

        /// <summary>
        /// Linear search by point name, where the first match wins. An absent input counts as
        /// false, so an unconnected in-point pulls AND to false but leaves OR unchanged.
        /// </summary>
        private Value GetValueOfInPoint(string nameOfIn, PointSignals inputSignals)
        {
            foreach (PointSignal signal in inputSignals)
            {
                if (signal.NameOfPoint == nameOfIn)
                    return signal.Signal.Value;
            }
            return new Value(false);   
        }

        private bool AdjustOutSignalToPointInversion(bool outValue)
        {
            if (_outPoint.Inverted)
                return !outValue;
            return outValue;
        }
        #endregion

        #region ICalculationStrategy Members

        PointSignals ICalculationStrategy.CalculateSignals(Clock clock, PointSignals inputSignals)
        {
            PointSignals outSignals = new PointSignals();
            // The value is recomputed on every call; only the new/old flag depends on whether any
            // input is new.
            if (inputSignals.AnyIsNew == true)
                outSignals.Add(new PointSignal(Signal.CreateNew(new Value(_operator(inputSignals))), _outPoint));
            else
                outSignals.Add(new PointSignal(Signal.CreateOld(new Value(_operator(inputSignals))), _outPoint));
            return outSignals;
        }

        public PointSignals InitialSignals
        {
            get
            {
                PointSignals outSignals = new PointSignals();
                // Starts as false adjusted for inversion, so an inverted out-point starts true;
                // either way it is not marked new.
                outSignals.Add(new PointSignal(new Signal(new Value(AdjustOutSignalToPointInversion(false)), false), _outPoint));
                return outSignals;
            }
        }
        #endregion
    }
}
