/*
 * Keeps an ordered list of data logger models and a lookup keyed by each model's
 * DataLogEntry.DataLoggerID, so callers can enumerate the section or fetch one logger by ID. The
 * list is serialized but the lookup is not. The constructor builds the lookup, and
 * OnDeserialization rebuilds it from the list with the same loop, so any change to how keys are
 * formed must be made in both places.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

using Dorrero.InsightII.DataClient.Models.DataLoggers;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models
{
    /// <summary>
    /// Logger section is a group of data loggers mentioned in the ADF with proper meta data
    /// </summary>
    [Serializable]
    public class DataLoggerSection : IEnumerable<DataLoggerBaseModel>, IDeserializationCallback
    {
        #region Private Members Region

        /// <summary>
        /// Keeps the order of the collection given to the constructor and may hold several models
        /// with the same ID; only the lookup collapses them.
        /// </summary>
        private List<DataLoggerBaseModel> _listDataLoggerModels = new List<DataLoggerBaseModel>();
        /// <summary>
        /// Deserialization leaves this field null because its initializer does not run, so
        /// OnDeserialization must recreate it before the indexer is used.
        /// </summary>
        [NonSerialized()]
        private Dictionary<string, DataLoggerBaseModel> _mapDataLoggerIdToBaseModel = new Dictionary<string, DataLoggerBaseModel>();
        private readonly object _syncRoot = new object();

        #endregion


        #region Constructor Region

        internal DataLoggerSection(string dataLoggerSectionId, ushort assetID, string displayName, ICollection<DataLoggerBaseModel> dataLoggerModels)
        {
            this.ID = dataLoggerSectionId;
            this.AssetID = assetID;
            this.DisplayName = displayName;

            // Copies the caller's collection, so later changes to that collection do not reach
            // this section.
            _listDataLoggerModels = new List<DataLoggerBaseModel>(dataLoggerModels);
            foreach (DataLoggerBaseModel model in _listDataLoggerModels)
            {
                // With duplicate IDs the last model wins: two models with ID "A" both stay in the
                // list, but the indexer returns the second one.
                _mapDataLoggerIdToBaseModel[model.DataLogEntry.DataLoggerID] = model;
            }
        }

        #endregion



        public DataLoggerBaseModel this[string dataLoggerID]
        {
            get
            {
                DataLoggerBaseModel result = null;
                // For an unknown ID, TryGetValue leaves result null, so the indexer returns null
                // instead of throwing.
                _mapDataLoggerIdToBaseModel.TryGetValue(dataLoggerID, out result);
                return result;
            }
        }


        #region Public Properties Region

        public ushort AssetID { get; internal set; }

        public string ID { get; internal set; }

        public string DisplayName { get; internal set; }

        #endregion Public Properties Region


        #region Public API

        public ReadOnlyCollection<DataLoggerBaseModel> GetDefinedDataLoggerModels()
        {
            // Returns a read-only wrapper over the live list, not a copy.
            return _listDataLoggerModels.AsReadOnly();
        }

        #endregion 


        #region IEnumerable<DataLoggerBaseModel> Members

        public IEnumerator<DataLoggerBaseModel> GetEnumerator()
        {
            // The lock covers only the creation of the enumerator; iteration runs after the lock
            // is released.
            lock (_syncRoot)
            {
                return _listDataLoggerModels.GetEnumerator();
            }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            lock (_syncRoot)
            {
                return _listDataLoggerModels.GetEnumerator();
            }
        }

        #endregion



        #region IDeserializationCallback Members

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            _mapDataLoggerIdToBaseModel = new Dictionary<string, DataLoggerBaseModel>();
            foreach (DataLoggerBaseModel model in _listDataLoggerModels)
            {
                _mapDataLoggerIdToBaseModel[model.DataLogEntry.DataLoggerID] = model;
            }
        }

        #endregion
    }
}
