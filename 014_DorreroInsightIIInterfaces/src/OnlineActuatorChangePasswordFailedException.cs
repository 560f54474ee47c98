using System;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// This class is marked Serializable, but it lacks the serialization constructor, so
    /// deserializing it across remoting would fail.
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
    }
}
