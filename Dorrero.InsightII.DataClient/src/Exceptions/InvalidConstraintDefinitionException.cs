/*
 * Adds nothing beyond its type to Exception, so callers tell it apart only by catching this type;
 * each of its constructors forwards its arguments to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Dorrero.InsightII.DataClient.Exceptions
{
    [Serializable()]
    public class InvalidConstraintDefinitionException : Exception
    {
        public InvalidConstraintDefinitionException() { }

        public InvalidConstraintDefinitionException(string message) : base(message) { }

        public InvalidConstraintDefinitionException(string message, Exception inner) : base(message, inner) { }

        protected InvalidConstraintDefinitionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
