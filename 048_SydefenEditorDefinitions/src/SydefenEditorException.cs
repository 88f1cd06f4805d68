/*
 * Exception type for editor errors whose constructors chain to System.Exception with the given
 * message and inner exception, so callers can catch editor failures apart from other exceptions.
 */
using System;


using System.Runtime.Serialization;

namespace Sydefen.Editor.Definitions
{
    public class SydefenEditorException : System.Exception
    {
        public SydefenEditorException()
            : base()
        {
        }

        public SydefenEditorException(string message)
            : base(message)
        {
        }

        public SydefenEditorException(string  message, System.Exception inner)
            : base(message, inner)
        {
        }

        protected SydefenEditorException(SerializationInfo info, StreamingContext context)
            : base()
        {
        }
    }
}
