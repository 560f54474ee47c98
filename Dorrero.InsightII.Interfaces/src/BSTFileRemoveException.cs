using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Raised when a BST file cannot be removed. It is serializable, so it can cross remoting
    /// boundaries.
    /// </summary>
    [Serializable()]
    public class BSTFileRemoveException : System.Exception
    {
        public BSTFileRemoveException() : base()
        {
        }

        public BSTFileRemoveException(string message) : base(message)
        {
        }

        public BSTFileRemoveException(string message, System.Exception inner) : base(message, inner)
        {
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected BSTFileRemoveException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
