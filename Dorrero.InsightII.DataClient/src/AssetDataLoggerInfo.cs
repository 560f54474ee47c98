using System;
using Dorrero.InsightII.ConfigurationManager;

namespace Dorrero.InsightII.DataClient
{
    /// <summary>
    /// Represents a datalogger for an asset.
    /// </summary>
    public class AssetDataLoggerInfo
    {
        // The asset to which this datalogger belongs to.
        private Asset _asset;
        // The datalogger for the asset. Starts as null, and populated
        // when data logger is fetched for the first time.
        private DataLoggerDataProvider _dataLoggers;

        /// <summary>
        /// Event which will be raised when the first attempt to 
        /// fetch the data logger is made. For internal use.
        /// </summary>
        internal event EventHandler OnDataLoggerFetchRequest;

        /// <summary>
        /// Constructs an asset data logger instance.
        /// </summary>
        /// <param name="asset">Associated asset instance</param>
        internal AssetDataLoggerInfo(Asset asset)
        {
            // The other members read _asset without checking it, so it is required here.
            if (asset == null)
            {
                throw new ArgumentNullException("asset");
            }

            this._asset = asset;
        }
        
        /// <summary>
        /// Indicates if a data logger is defined.
        /// </summary>
        public bool IsDataLoggerDefined
        {
            get
            {
                // Reflects the asset's current value on each read; it is not cached.
                return _asset.DataLoggerFileID.HasValue;
            }
        }

        /// <summary>
        /// Gets the associated asset instance.
        /// </summary>
        public Asset AssetObject
        {
            get
            {
                return this._asset;
            }
        }

        /// <summary>
        /// Data logger objects collection. Null if none defined.
        /// </summary>
        public DataLoggerDataProvider DataLoggers
        {
            get
            {
                return _dataLoggers;
            }
            internal set
            {
                _dataLoggers = value;
            }
        }

        /// <summary>
        /// Loads the datalogger into memory, and makes it available
        /// in the DataLogger collection property. 
        /// </summary>
        /// <param name="reloadIfExisting">Specifies whether to reload
        /// the datalogger if it already exists in memory.</param>
        public void LoadDataLogger(bool reloadIfExisting)
        {
            // Loaded state means only that DataLoggers is non-null. Setting it back to null makes
            // the next call fetch again.
            if (!reloadIfExisting && this.AreDataLoggersFetched)
            {
                // Not need to reload.
                return;
            }

            // The fetch is done entirely by the event subscriber, which is expected to set
            // DataLoggers. With no subscriber, the call does nothing and DataLoggers stays as it
            // was.
            if (OnDataLoggerFetchRequest != null)
            {
                OnDataLoggerFetchRequest(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Indicates if the datalogger has been fetched.
        /// </summary>
        public bool AreDataLoggersFetched
        {
            get
            {
                return _dataLoggers != null;
            }
        }


        /// <summary>
        /// Throws if the asset's name is null only in callers that dereference the result; null
        /// itself is returned unchanged.
        /// </summary>
        public override string ToString()
        {
            return _asset.Name;
        }
    }
}
