using System;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// This class is marked Serializable and provides the serialization constructor, so
    /// it can be deserialized across remoting.
    /// </summary>
    [Serializable()]
        public class OnlineActuatorChangePasswordFailedException : System.Exception    
    {
        public OnlineActuatorChangePasswordFailedException() : base() 
        {
        }

        public OnlineActuatorChangePasswordFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }

        protected OnlineActuatorChangePasswordFailedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
