using System;

namespace Dorrero.InsightII.Utilities
{
    /// <summary>
    /// Logs the raw frames exchanged with a device, as hex, through LogWriter.
    /// </summary>
    public static class CommunicationLogger
    {
        public static void LogSentMessage(byte[] message)
        {
            LogWriter.Write(LogWriter.Level.Verbose, "Sent: " + BitConverter.ToString(message));
        }

        public static void LogReceivedMessage(byte[] message)
        {
            LogWriter.Write(LogWriter.Level.Verbose, "Received: " + BitConverter.ToString(message));
        }
    }
}
