using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Carries the actuator type name that was not recognised.
    /// </summary>
    [Serializable()]
    public class UnknownActuatorTypeException : System.Exception
    {
        /// <summary>
        /// The internal setter lets only this assembly change the type after construction. The
        /// value is written into SerializationInfo, so it survives remoting.
        /// </summary>
        public string ActuatorType { get; internal set; }

        public UnknownActuatorTypeException(string message, string actuatorType) : base(message)
        {
            ActuatorType = actuatorType;
        }

        public UnknownActuatorTypeException(string message, string actuatorType, System.Exception inner) : base(message, inner)
        {
            ActuatorType = actuatorType;
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected UnknownActuatorTypeException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            ActuatorType = info.GetString("ActuatorType");
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ActuatorType", ActuatorType);
        }
    }
}
