/*
 * Distinct exception type with no members of its own; message, inner exception and serialization
 * data all go straight to the base Exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Dorrero.InsightII.DataClient.Exceptions
{
    [Serializable()]
    public class InvalidParameterDefinitionException : Exception
    {
        public InvalidParameterDefinitionException() { }

        public InvalidParameterDefinitionException(string message) : base(message) { }

        public InvalidParameterDefinitionException(string message, Exception inner) : base(message, inner) { }

        protected InvalidParameterDefinitionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
