/*
 * Exception subclass that adds no data; its four constructors mirror the standard Exception ones
 * and only forward their arguments.
 */
using System;
using System.Runtime.Serialization;

namespace Dorrero.InsightII.DataClient.Exceptions
{
    [Serializable()]
    public class UnKnownDataTypeException : Exception
    {
        public UnKnownDataTypeException() { }

        public UnKnownDataTypeException(string message) : base(message) { }

        public UnKnownDataTypeException(string message, Exception inner) : base(message, inner) { }

        protected UnKnownDataTypeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
