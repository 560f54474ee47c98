using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Raised when a data log provider cannot be created. It is serializable for remoting.
    /// </summary>
    [Serializable()]
    public class DataLogProviderCreationFailedException : System.Exception
    {
        public DataLogProviderCreationFailedException() : base()
        {
        }

        public DataLogProviderCreationFailedException(string message) : base(message)
        {
        }

        public DataLogProviderCreationFailedException(string message, System.Exception inner) : base(message, inner)
        {
        } 
        
        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected DataLogProviderCreationFailedException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
