using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Raised when communication with the actuator fails. It is serializable, so it can propagate
    /// through a remoting boundary.
    /// </summary>
    [Serializable()]
    public class CommunicationFailedException : System.Exception
    {
        public CommunicationFailedException() : base()
        {
        }

        public CommunicationFailedException(string message) : base(message)
        {
        }

        public CommunicationFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected CommunicationFailedException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
