using System;
using System.IO;

namespace Dorrero.InsightII.Utilities
{
    /// <summary>
    /// Appends time-stamped lines to InsightII.log in the "Logs" folder of
    /// GlobalConstants.GetFileCreationDirectory. Every level is written; a failure to log is
    /// swallowed so that logging never breaks the caller.
    /// </summary>
    public static class LogWriter
    {
        /// <summary>
        /// The level names the callers use. Several are spellings of the same severity.
        /// </summary>
        public enum Level
        {
            Always, Critical, FATAL, Exception, Error, ERROR, error, Errors, IIError,
            Major, High, HIGH, Warning, WARNING, Minor, Information, INFO, General,
            Detail, DETAIL, Low, Diag, Diagnostic, Debug, DEBUG, debug, Debug1, DebugFine,
            DebugInfo, Development, Verbose, EnterExit, LogArgsAndReturnValue
        }

        private static readonly object _sync = new object();
        private static StreamWriter _writer;

        public static void Write(Level level, string message)
        {
            lock (_sync)
            {
                try
                {
                    if (_writer == null)
                    {
                        string path = Path.Combine(GlobalConstants.GetFileCreationDirectory("Logs"), "InsightII.log");
                        _writer = new StreamWriter(new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
                        _writer.AutoFlush = true;
                    }
                    _writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, level, message);
                }
                catch (Exception)
                {
                }
            }
        }

        public static void Write(Exception ex)
        {
            Write(Level.Exception, ex == null ? string.Empty : ex.ToString());
        }
    }
}
