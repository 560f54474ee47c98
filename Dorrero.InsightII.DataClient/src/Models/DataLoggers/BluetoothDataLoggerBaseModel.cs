using Dorrero.InsightII.Interfaces;
using System;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers
{
    /// <summary>
    /// Represents an instance of a datalogger model for Bluetooth data logs.
    /// </summary>
    [Serializable]
    public class BluetoothDataLoggerBaseModel : DataLoggerBaseModel
    {
        /// <summary>
        /// All state comes from the entry through the base class; this type adds no members of its
        /// own.
        /// </summary>
        internal BluetoothDataLoggerBaseModel(DataLoggerEntry dataLoggerEntry)
            : base(dataLoggerEntry)
        {

        }
    }
}
