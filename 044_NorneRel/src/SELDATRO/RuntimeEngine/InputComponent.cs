/*
 * Component that owns an InputCalculator and exposes it to the application; Trigger, the trigger
 * state, the data type and the value callback are all forwarded to that calculator.
 */
using System;
using LorviTor;

namespace SELDATRO.RuntimeEngine
    {
    public class InputComponent : Component, IInputComponent
        {
        public InputComponent(IElement element, IFindComponent finder, IRequestValue requestValueCallback) : base(new InputCalculator(element), element, finder)
            {
                // The callback is set during construction, so a ReadValue initialization can
                // already request a value when the initial signals are taken.
                AdviseRequestValueCallback(requestValueCallback);
            }

        #region IInputComponent Members

        /// <summary>
        /// Throws ArgumentException when the value's type differs from DataType, and leaves the
        /// calculator unchanged in that case.
        /// </summary>
        public void Trigger(Value newValue)
            {
            (Strategy as InputCalculator).Trigger(newValue);
            }
        public bool IsTriggerValueActive
            {
            get
                {
                return (Strategy as InputCalculator).IsTriggerValueActive;
                }
            }

        public Value LastTriggerValue
            {
            get
                {
                return (Strategy as InputCalculator).LastTriggerValue;
                }
            }

        #endregion
        #region IComponent Explizite

        IElement IComponent.Element
            {
            get { return Element; }
            }

        #endregion

        #region IInputComponent Members


        public TypeCode DataType
            {
            get
                {
                return (Strategy as InputCalculator).DataType;
                }
            }

        public void AdviseRequestValueCallback(IRequestValue callback)
            {
            (Strategy as InputCalculator).RequestValueCallback = callback;
            }

        /// <summary>
        /// The argument is not compared; whichever callback is registered is cleared.
        /// </summary>
        public void UnadviseRequestValueCallback(IRequestValue callback)
            {
            (Strategy as InputCalculator).RequestValueCallback = null;
            }
        #endregion
    }
    }
