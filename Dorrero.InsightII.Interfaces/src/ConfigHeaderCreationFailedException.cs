using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Raised when a configuration header cannot be created. It is serializable for remoting.
    /// </summary>
    [Serializable()]
    public class ConfigHeaderCreationFailedException : System.Exception
    {
        public ConfigHeaderCreationFailedException() : base()
        {
        }

        public ConfigHeaderCreationFailedException(string message) : base(message)
        {
        }

        public ConfigHeaderCreationFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected ConfigHeaderCreationFailedException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
