using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Raised when a file cannot be decrypted. It is serializable for remoting.
    /// </summary>
    [Serializable()]
    public class FileDecryptionFailedException : System.Exception
    {
        public FileDecryptionFailedException() : base()
        {
        }

        public FileDecryptionFailedException(string message) : base(message)
        {
        }

        public FileDecryptionFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected FileDecryptionFailedException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
