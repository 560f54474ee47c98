using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Raised when the actuator rejects authentication. It is serializable, and the protected
    /// constructor below restores it after remoting.
    /// </summary>
    [Serializable()]
    public class ActuatorAuthenticationFailedException : System.Exception
    {
        public ActuatorAuthenticationFailedException() : base()
        {
        }

        public ActuatorAuthenticationFailedException(string message) : base(message)
        {
        }

        public ActuatorAuthenticationFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected ActuatorAuthenticationFailedException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
