using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Signals an action command that failed. It is serializable, so it can cross a remoting
    /// boundary, and the protected constructor below restores it.
    /// </summary>
    [Serializable()]
    public class ActionCommandFailedException : System.Exception
    {
        public ActionCommandFailedException() : base()
        {
        }

        public ActionCommandFailedException(string message) : base(message)
        {
        }

        public ActionCommandFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected ActionCommandFailedException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
