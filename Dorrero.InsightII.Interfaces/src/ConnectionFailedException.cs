/*
 * Signals that a connection attempt failed. It carries only a message and an optional inner
 * exception.
 */
using System;

namespace Dorrero.InsightII.Interfaces
{
    public class ConnectionFailedException : System.Exception
    {
        public ConnectionFailedException() : base()
        {
        }

        public ConnectionFailedException(string message) : base(message)
        {
        }

        public ConnectionFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }
    }
}
