/*
 * Exception for an unusable condition expression; its message is the type name, followed by a
 * colon and the given text when one is supplied.
 */
using System;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    public class MultiIOConditionException : Exception
    {
        public enum MultiIOConditionExceptionType
        {
            ConditionExpressionNotValid
        };

        public MultiIOConditionException(MultiIOConditionExceptionType Type, string Message) : base(Type.ToString() + ":" + Message) { }
        public MultiIOConditionException(MultiIOConditionExceptionType Type) : base(Type.ToString()) { }
    }
}
