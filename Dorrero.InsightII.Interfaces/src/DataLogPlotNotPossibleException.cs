/*
 * An exception that a data log could not be plotted, tagged with the DataLoggerType of that log.
 * Every public constructor requires the log type, and serialization stores it under "LogType" and
 * restores it in the protected constructor.
 */
using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    [Serializable()]
    public class DataLogPlotNotPossibleException : System.Exception
    {
        /// <summary>
        /// No constructor lacks a log type, so LogType always comes from a caller or from
        /// deserialization.
        /// </summary>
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
        {
            // The key must match the one written at the end of GetObjectData, or GetValue throws
            // SerializationException.
            LogType = (DataLoggerType)info.GetValue("LogType", typeof(DataLoggerType));
        }

        /// <summary>
        /// LogType is serialized, so it survives remoting.
        /// </summary>
        public DataLoggerType LogType { get; internal set; }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            // The base data is written before LogType, so the message and inner exception
            // round-trip too.
            base.GetObjectData(info, context);
            info.AddValue("LogType", LogType);
        }
    }
}
