using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Raised when uploading to a connected actuator fails. It is serializable for remoting.
    /// </summary>
    [Serializable()]
    public class OnlineActuatorUploadFailedException : System.Exception
    {
        public OnlineActuatorUploadFailedException() : base()
        {
        }

        public OnlineActuatorUploadFailedException(string message) : base(message)
        {
        }

        public OnlineActuatorUploadFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected OnlineActuatorUploadFailedException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
