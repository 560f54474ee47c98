/*
 * Exception that carries the name of the failed constraint in ConstraintName next to the message.
 * The parameterless constructor and the serialization constructor leave ConstraintName unset.
 */
using System;
using System.Runtime.Serialization;

namespace Dorrero.InsightII.DataClient.Exceptions
{
    [Serializable()]
    public class ConstraintFailedException : Exception
    {
        public string ConstraintName 
        {
            get;
            internal set;
        }
        public ConstraintFailedException() { }

        public ConstraintFailedException(string constraintName, string message) : base(message) 
        {
            this.ConstraintName = constraintName;
        }

        public ConstraintFailedException(string constraintName, string message, Exception inner) : base(message, inner) 
        {
            this.ConstraintName = constraintName;
        }

        protected ConstraintFailedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
