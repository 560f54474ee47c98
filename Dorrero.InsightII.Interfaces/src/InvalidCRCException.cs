/*
 * Signals a CRC mismatch. It carries only a message and an optional inner exception, with no extra
 * data.
 */
using System;

namespace Dorrero.InsightII.Interfaces
{
    public class InvalidCRCException  : System.Exception
    {
        public InvalidCRCException() : base()
        {
        }

        public InvalidCRCException(string message) : base(message)
        {
        }

        public InvalidCRCException(string message, System.Exception inner) : base(message, inner)
        {
        }
    }
}
