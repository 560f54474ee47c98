using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Raised when the store of actuator definition files cannot be found. It is serializable, so
    /// it can cross a remoting boundary.
    /// </summary>
    [Serializable()]
    public class ADFStoreNotFoundException : System.Exception
    {
        public ADFStoreNotFoundException() : base()
        {
        }

        public ADFStoreNotFoundException(string message) : base(message)
        {
        }

        public ADFStoreNotFoundException(string message, System.Exception inner) : base(message, inner)
        {
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected ADFStoreNotFoundException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
