/*
 * Keeps an on/off lock for an activator element and exposes it as a locking component.
 * ActivatorCalculator reads its starting unlocked state from the element's default-behaviour
 * parameter. Each Trigger with a Boolean value then replaces that state. ActivatorComponent builds
 * the calculator, hands it to the base class as its strategy, forwards Trigger calls to it and
 * reports IsLocked as the inverse of the calculator's flag. The calculator emits no point signals,
 * either initially or per cycle, so its only effect is the lock state.
 */
using System;

using Definitions;
using LorviTor;

namespace SELDATRO.RuntimeEngine
{
    public class ActivatorCalculator : ICalculationStrategy
    {
        private bool _isUnlocked = true;

        public ActivatorCalculator(IElement element)
        {
            // XmlConvert.ToBoolean accepts "true", "false", "1" or "0" and throws FormatException
            // for anything else, so a malformed parameter fails construction.
            _isUnlocked = System.Xml.XmlConvert.ToBoolean(element.GetParameter(ParameterDefinitions.Activator.ParameterDefaultBehaviourName).Value);
        }

        PointSignals ICalculationStrategy.CalculateSignals(Clock clock, PointSignals inputSignals)
        {
            return new PointSignals { };
        }

        public PointSignals InitialSignals
        {
            get
            {
                return new PointSignals { };
            }
        }

        internal bool IsUnlocked 
        {
            get
            {
                return _isUnlocked;
            }
        }

        /// <summary>
        /// A non-Boolean value is rejected with ArgumentException before the flag is touched, so
        /// the state only changes on a Boolean: true unlocks and false locks.
        /// </summary>
        internal void Trigger(Value theValue)
        {
            if (theValue.ValueType != TypeCode.Boolean)
            {
                throw new ArgumentException("boolean expected", "theValue");
            }

            _isUnlocked = theValue.AsBoolean;
        }
    }

    public class ActivatorComponent : Component, IInputComponent, ILockingComponent
    {
        public ActivatorComponent(IElement element, IFindComponent finder, Simulator simulator) : base(new ActivatorCalculator(element), element, finder) { }

        /// <summary>
        /// The 'as' cast depends on Strategy being the ActivatorCalculator passed to the base
        /// constructor above; any other strategy would give null here.
        /// </summary>
        public void Trigger(Value newValue)
        {
            (Strategy as ActivatorCalculator).Trigger(newValue);
        }

        public bool IsTriggerValueActive
        {
            get { throw new NotImplementedException(); }
        }

        public Value LastTriggerValue
        {
            get { throw new NotImplementedException(); }
        }

        public System.TypeCode DataType
        {
            // Fixed to Boolean, matching the only type Trigger accepts.
            get { return TypeCode.Boolean; }
        }

        public void AdviseRequestValueCallback(IRequestValue callback)
        {
            throw new NotImplementedException();
        }

        public void UnadviseRequestValueCallback(IRequestValue callback)
        {
            throw new NotImplementedException();
        }

        IElement IComponent.Element
        {
            get
            {
                return base.Element;
            }
        }

        public bool IsLocked
        {
            get
            {
                // Locked exactly when the calculator's flag is false, so with the default
                // behaviour parameter "false" the component starts locked.
                return (!((Strategy as ActivatorCalculator).IsUnlocked));
            }
        }
    }
}
