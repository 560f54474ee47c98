/*
 * Signals that a command could not be created. It carries only a message and an optional inner
 * exception, with no extra data.
 */
using System;

namespace Dorrero.InsightII.Interfaces
{
    public class CommandCreationFailedException : System.Exception
    {
        public CommandCreationFailedException() : base()
        {
        }

        public CommandCreationFailedException(string message) : base(message)
        {
        }

        public CommandCreationFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }
    }
}
