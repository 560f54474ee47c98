/*
 * Exception subclass with no state of its own; its four constructors pass a message, an inner
 * exception or serialization data straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Dorrero.InsightII.DataClient.Exceptions
{
    [Serializable()]
    public class DataTypeMismatchException : Exception
    {
        public DataTypeMismatchException() { }

        public DataTypeMismatchException(string message) : base(message) { }

        public DataTypeMismatchException(string message, Exception inner) : base(message, inner) { }

        protected DataTypeMismatchException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
