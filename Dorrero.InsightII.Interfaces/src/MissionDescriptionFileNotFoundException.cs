using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Raised when a mission description file is missing. It is serializable, so it can pass across
    /// remoting.
    /// </summary>
    [Serializable()]
    public class MissionDescriptionFileNotFoundException : System.Exception
    {
        public MissionDescriptionFileNotFoundException() : base()
        {
        }

        public MissionDescriptionFileNotFoundException(string message) : base(message)
        {
        }

        public MissionDescriptionFileNotFoundException(string message, System.Exception inner) : base(message, inner)
        {
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected MissionDescriptionFileNotFoundException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
