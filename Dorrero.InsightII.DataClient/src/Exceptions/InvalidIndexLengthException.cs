/*
 * Typed exception with no added state; each constructor, including the protected one used during
 * deserialization, simply forwards its arguments to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Dorrero.InsightII.DataClient.Exceptions
{
    [Serializable()]
    public class InvalidIndexLengthException : Exception
    {
        public InvalidIndexLengthException() { }

        public InvalidIndexLengthException(string message) : base(message) { }

        public InvalidIndexLengthException(string message, Exception inner) : base(message, inner) { }

        protected InvalidIndexLengthException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
