/*
 * Input components accept triggered values, expose the last one and its data type, and register or
 * remove callbacks that request values.
 */
using System;

namespace SELDATRO.RuntimeEngine
{
    public interface IInputComponent : IComponent
    {
        void Trigger(Value newValue);
        bool IsTriggerValueActive { get; }
        Value LastTriggerValue { get; }
        TypeCode DataType { get;  }

        void AdviseRequestValueCallback(IRequestValue callback);
        void UnadviseRequestValueCallback(IRequestValue callback);
    }
}
