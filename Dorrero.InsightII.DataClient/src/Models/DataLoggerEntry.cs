using Dorrero.InsightII.Interfaces;
using System;

namespace Dorrero.InsightII.DataClient.Models
{
    /// <summary>
    /// Instances are built by code inside the assembly; the internal setters keep outside callers
    /// from changing them.
    /// </summary>
    [Serializable]
    public class DataLoggerEntry
    {
        internal DataLoggerEntry()
        {
        }

        /// <summary>
        /// The data-logger type is the first parameter, while the name and ID follow in the reverse
        /// of their property order.
        /// </summary>
        internal DataLoggerEntry(DataLoggerType dataLogType, UInt16 moduleID, string dataLoggerID, string dataLoggerName)
        {
            ModuleID = moduleID;
            LogType = dataLogType;
            DataLoggerDisplayName = dataLoggerName;
            DataLoggerID = dataLoggerID;
        }

        /// <summary>
        /// Type of the data logger module.
        /// </summary>
        public DataLoggerType LogType { get; internal set; }

        /// <summary>
        /// Id of the data logger module.
        /// </summary>
        public UInt16 ModuleID { get; internal set; }

        /// <summary>
        /// Display name of the data logger module.
        /// </summary>
        public string DataLoggerDisplayName { get; internal set; }

        /// <summary>
        /// ID of the data logger module.
        /// </summary>
        public string DataLoggerID { get; internal set; }
    }
}
