using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Raised when updating a connected actuator fails. It is serializable for remoting.
    /// </summary>
    [Serializable()]
    public class OnlineActuatorUpdateFailedException : System.Exception
    {
        public OnlineActuatorUpdateFailedException() : base()
        {
        }

        public OnlineActuatorUpdateFailedException(string message) : base(message)
        {
        }

        public OnlineActuatorUpdateFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected OnlineActuatorUpdateFailedException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
