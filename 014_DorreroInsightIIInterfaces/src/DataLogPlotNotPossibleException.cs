using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Records which logger type could not be plotted.
    /// </summary>
    [Serializable()]
    public class DataLogPlotNotPossibleException : System.Exception
    {
        public DataLogPlotNotPossibleException(string message, DataLoggerType dataLoggerType) : base(message)
        {
            this.LogType = dataLoggerType;
        }

        public DataLogPlotNotPossibleException(string message, DataLoggerType dataLoggerType, System.Exception inner) : base(message, inner)
        {
            this.LogType = dataLoggerType;
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected DataLogPlotNotPossibleException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// LogType is not serialized. After remoting it reads as Event, the zero value.
        /// </summary>
        public DataLoggerType LogType { get; internal set; }
    }
}
