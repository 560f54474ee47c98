/*
 * Exception subclass with no extra fields; its constructors cover the cases of no arguments, a
 * message, a message with an inner exception, and deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Dorrero.InsightII.DataClient.Exceptions
{
    [Serializable()]
    public class InvalidDataDefinitionException : Exception
    {
        public InvalidDataDefinitionException() { }

        public InvalidDataDefinitionException(string message) : base(message) { }

        public InvalidDataDefinitionException(string message, Exception inner) : base(message, inner) { }

        protected InvalidDataDefinitionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
