using System;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers
{
    [Serializable]
    public abstract class DataLoggerBaseModel
    {
        /// <summary>
        /// Not serialized, so after deserialization FieldDataProvider is null until it is set
        /// again.
        /// </summary>
        [NonSerialized]
        private IFieldDataProvider _fieldDataProvider = null;
        protected DataLoggerBaseModel(DataLoggerEntry dataLoggerEntry)
        {
            // The entry is stored as given; the base class does no validation.
            DataLogEntry = dataLoggerEntry;
        }

        /// <summary>
        /// Gets the data log entry associated with this model.
        /// </summary>
        /// <value>The data log entry.</value>
        public DataLoggerEntry DataLogEntry { get; internal set; }

        public IFieldDataProvider FieldDataProvider
        {
            get { return _fieldDataProvider; }
            set { _fieldDataProvider = value; }
        }
    }
}
