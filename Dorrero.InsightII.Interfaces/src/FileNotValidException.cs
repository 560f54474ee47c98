using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Raised when a file fails validation. It is serializable, so it can cross a remoting
    /// boundary.
    /// </summary>
    [Serializable()]
    public class FileNotValidException : System.Exception
    {
        public FileNotValidException() : base()
        {
        }

        public FileNotValidException(string message) : base(message)
        {
        }

        public FileNotValidException(string message, System.Exception inner) : base(message, inner)
        {
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected FileNotValidException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
