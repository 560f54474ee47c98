using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Raised when a configuration provider cannot be created. It is serializable for remoting.
    /// </summary>
    [Serializable()]
    public class ConfigProviderCreationFailedException : System.Exception
    {
        public ConfigProviderCreationFailedException() : base()
        {
        }

        public ConfigProviderCreationFailedException(string message) : base(message)
        {
        }

        public ConfigProviderCreationFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected ConfigProviderCreationFailedException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
