using System;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    /// <summary>
    /// type of exeption
    /// </summary>
    public class MultiIOFilterException : Exception
    {
        /// <summary>
        /// Reasons a filter can fail to take a value out of an incoming message.
        /// </summary>
        public enum FilterExceptionType
        {
            /// <summary>
            /// in the filter expression there is no starting symbol, therefore it is not possible to retrieve
            /// the requested value from incoming message.
            /// </summary>
            ValueNotFound,
            FilterExpressionNotValid
        }

        private FilterExceptionType _Type;
        public MultiIOFilterException(FilterExceptionType Type)
        {
            _Type = Type;
        }
        /// <summary>
        /// Reports only the failure type, because the constructor passes no message to the base
        /// class.
        /// </summary>
        public override string ToString()
        {
            return "MultiIOFilterException, Type=" + _Type.ToString();
        }

    }
}
