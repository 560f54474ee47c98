/*
 * Stores an actuator's assets, asset files and objects in lists and keeps ID-keyed maps over them
 * for lookup. Only the lists are serialized; OnDeserialization rebuilds the maps and clears the
 * name cache. AddObject and RemoveObject clear both the dynamic-index cache and the name cache, so
 * lookups made after a change scan the objects again. Assigning DataSource pushes raw index values
 * from a config data provider into the matching actuator indexes. It flags every file, object or
 * index in the provider that has no match in this model as unused.
 */
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Dorrero.InsightII.DataClient.ConfigurationBlocks;



namespace Dorrero.InsightII.DataClient.Models
{
    /// <summary>
    /// Represents a container for all the objects defined in an actuator.
    /// </summary>
    [Serializable]
    public sealed class DataModel : IEnumerable<Asset>, IEnumerable<ActuatorObject>, IDeserializationCallback
    {
        #region Instance data.
        /// <summary>
        /// Not serialized, so it is null after deserialization until DataSource is assigned again.
        /// </summary>
        [NonSerialized]
        private ConfigDataProvider _configDataProvider;
        /// <summary>
        /// Guards the object lookup by ID and the creation of enumerators; other members take no
        /// lock.
        /// </summary>
        private readonly Object _syncRoot = new Object();
        private List<Asset> _assetList;
        [NonSerialized]
        private Dictionary<UInt16, Asset> _assetMap;
        private List<AssetFile> _assetFileList;
        [NonSerialized]
        private Dictionary<ushort, AssetFile> _assetFileMap;
        [NonSerialized]
        private Dictionary<UInt16, ActuatorObject> _objectIdMap;
        private List<ActuatorObject> _objectList;
        [NonSerialized]
        private Dictionary<String, ActuatorIndex> _indexQueryCache;
        /// <summary>
        /// Serialized; cleared when objects are added or removed, so the next
        /// GetDynamicIndexes call rebuilds it.
        /// </summary>
        private ReadOnlyCollection<ActuatorIndex> _dynamicIndexList;
        #endregion

        #region Constructor.
        internal DataModel()
        {
            _assetList = new List<Asset>();
            _assetMap = new Dictionary<UInt16, Asset>();
            _assetFileList = new List<AssetFile>();
            _assetFileMap = new Dictionary<UInt16, AssetFile>();
            _objectIdMap = new Dictionary<UInt16, ActuatorObject>();
            _objectList = new List<ActuatorObject>();
            _indexQueryCache = new Dictionary<String, ActuatorIndex>();
        }
        #endregion
        #region Properties.

        public ReadOnlyCollection<ActuatorObject> ObjectCollection { get { return _objectList.AsReadOnly(); } }
        public ReadOnlyCollection<Asset> AssetCollection { get { return _assetList.AsReadOnly(); } }

        public ActuatorObject this[UInt16 objectID]
        {
            get
            {
                // Returns null when no object has the ID, and callers test for that.
                ActuatorObject objectFound = null;
                lock (_syncRoot)
                {
                    LogWriter.Write(LogWriter.Level.Diag, "Entering ActuatorObject[object id ].");
                    _objectIdMap.TryGetValue(objectID, out objectFound);
                    LogWriter.Write(LogWriter.Level.Diag, "Exit ActuatorObject[object id ].");
                }
                return objectFound;
            }
        }

        /// <summary>
        /// Use this to set the internal value of the index
        /// read from device.
        /// Set the configuration data for a given method that is used to synchronize the configuration
        /// across file, object and index within a data model.
        /// </summary>
        internal ConfigDataProvider DataSource
        {
            get { return _configDataProvider; }
            set
            {
                // Checked before anything is assigned, so a null value leaves the previous
                // provider in place.
                if (value == null)
                    throw new ArgumentNullException("Config data provider for a data model cannot be null.");

                _configDataProvider = value;

                Dictionary<ushort, List<byte>> fileObjectindexMap = new Dictionary<ushort, List<byte>>(); //no need to serialize
                foreach (ConfigFileMetaData file in _configDataProvider)
                {
                    // A provider file is used only if an asset file with the same ID is
                    // registered; otherwise the file is flagged unused.
                    if (_assetFileMap.ContainsKey(file.ID))
                    {
                        // The provider file takes the calibration file ID of the matching asset
                        // file.
                        file.CalID = _assetFileMap[file.ID].CalibrationFileID;
                        foreach (ObjectMetaData metaDataItem in file)
                        {
                            // An object in the file that is unknown to this model is flagged
                            // unused and its indexes are skipped.
                            if (this[metaDataItem.ID] != null)
                            {
                                fileObjectindexMap[metaDataItem.ID] = new List<byte>();

                                foreach (IndexMetaData index in metaDataItem)
                                {
                                    // The object's indexer returns a list of actuator indexes for
                                    // one ID, or null, in which case the provider index is flagged
                                    // unused.
                                    List<ActuatorIndex> indexList = this[metaDataItem.ID][index.ID];

                                    if (indexList != null)
                                    {
                                        // One copy is made for each provider index, so the
                                        // actuator indexes do not hold the provider's array; all
                                        // indexes in the list share that copy.
                                        byte[] rawValueCopy = new byte[index.Value.Length];
                                        Array.Copy(index.Value, rawValueCopy, rawValueCopy.Length);
                                        foreach (ActuatorIndex actIndex in indexList)
                                        {
                                            try
                                            {
                                                // An actuator index may reject the value with
                                                // InvalidOperationException.
                                                actIndex.SetInternalValue(rawValueCopy);
                                                if (!fileObjectindexMap[metaDataItem.ID].Contains(actIndex.ID))
                                                    fileObjectindexMap[metaDataItem.ID].Add(index.ID);
                                            }
                                            catch (InvalidOperationException ex)
                                            {
                                                // A rejected value is logged as a warning, and the
                                                // provider index is flagged unused.
                                                LogWriter.Write(LogWriter.Level.Warning, ex.Message);
                                                if (fileObjectindexMap[metaDataItem.ID].Contains(actIndex.ID))
                                                    fileObjectindexMap[metaDataItem.ID].Remove(actIndex.ID);
                                                index.IsUnUsed = true;
                                                // Stops at the first rejection, so later actuator
                                                // indexes with the same ID keep their previous
                                                // values.
                                                break;
                                            }
                                        }
                                    }
                                    else
                                        index.IsUnUsed = true;
                                }
                            }
                            else
                                metaDataItem.IsUnUsed = true;
                        }
                    }
                    else
                        file.IsUnUsed = true;
                }
            }
        }

        #endregion
        #region Operations.

        public ReadOnlyCollection<ActuatorIndex> GetDynamicIndexes()
        {
            // Built on first call and reused until AddObject or RemoveObject sets it back to null.
            if (_dynamicIndexList == null)
            {
                List<ActuatorIndex> dynamicIndices = new List<ActuatorIndex>();
                foreach (ActuatorObject actObject in _objectList)
                {
                    foreach (ActuatorIndex actIndex in actObject)
                    {
                        if (actIndex.IsDynamic)
                        {
                            dynamicIndices.Add(actIndex);
                        }
                    }
                }
                _dynamicIndexList = dynamicIndices.AsReadOnly();
            }

            return _dynamicIndexList;
        }

        public ActuatorIndex GetIndex(String indexName)
        {
            LogWriter.Write(LogWriter.Level.Diag, "Entering ActuatorObject=>GetIndex(..).");

            // Names found earlier are answered from the cache without a scan.
            if (_indexQueryCache.ContainsKey(indexName))
            {
                return _indexQueryCache[indexName];
            }

            // A name that is not found leaves null and is not cached, so each such lookup scans
            // again.
            ActuatorIndex actIndex = null;
            foreach (ActuatorObject actObject in _objectList)
            {
                foreach (ActuatorIndex index in actObject)
                {
                    // The break ends only the scan of the current object; if several objects have
                    // an index of that name, the last one found is returned and cached.
                    if (index.Name == indexName)
                    {
                        actIndex = index;
                        _indexQueryCache[indexName] = actIndex;
                        break;
                    }
                }
            }
            LogWriter.Write(LogWriter.Level.Diag, "Exit ActuatorObject=>GetIndex(..).");

            return actIndex;
        }

        public Asset GetAsset(UInt16 assetID)
        {
            LogWriter.Write(LogWriter.Level.Diag, "Entering ActuatorObject=>GetAsset(..).");
            Asset asset = null;
            // Returns null for an unknown asset ID.
            _assetMap.TryGetValue(assetID, out asset);
            LogWriter.Write(LogWriter.Level.Diag, "Exit ActuatorObject=>GetAsset(..).");
            return asset;
        }

        internal void AddAsset(Asset asset)
        {
            LogWriter.Write(LogWriter.Level.Diag, "Entering ActuatorObject=>AddAsset(..).");
            _assetList.Add(asset);
            // Indexer assignment means a repeated ID replaces the map entry while the list keeps
            // both assets.
            _assetMap[asset.ID] = asset;

            // Each file of the asset is registered too, so DataSource can match provider files by
            // ID.
            foreach (AssetFile assetFile in asset)
            {
                AddAssetFile(assetFile);
            }
            LogWriter.Write(LogWriter.Level.Diag, "Exit ActuatorObject=>AddAsset(..).");
        }

        internal void RemoveAsset(UInt16 assetID)
        {
            LogWriter.Write(LogWriter.Level.Diag, "Entering ActuatorObject=>RemoveAsset(..).");
            if (_assetMap.ContainsKey(assetID))
            {
                Asset asset = _assetMap[assetID];

                // The asset's files are removed by ID before the asset itself; an unknown asset ID
                // does nothing.
                foreach (AssetFile assetFile in asset)
                {
                    RemoveAssetFile(assetFile.ID);
                }

                _assetList.Remove(asset);
                _assetMap.Remove(assetID);
            }
            LogWriter.Write(LogWriter.Level.Diag, "Exit ActuatorObject=>RemoveAsset(..).");
        }

        internal void AddAssetFile(AssetFile assetFile)
        {
            LogWriter.Write(LogWriter.Level.Diag, "Entering ActuatorObject=>AddAssetFile(..).");
            _assetFileList.Add(assetFile);
            _assetFileMap[assetFile.ID] = assetFile;
            LogWriter.Write(LogWriter.Level.Diag, "Exit ActuatorObject=>AddAssetFile(..).");
        }

        internal void RemoveAssetFile(UInt16 assetFileID)
        {
            LogWriter.Write(LogWriter.Level.Diag, "Entering ActuatorObject=>RemoveAssetFile(..).");
            // An unknown file ID is ignored.
            if (_assetFileMap.ContainsKey(assetFileID))
            {
                AssetFile assetFile = _assetFileMap[assetFileID];
                _assetFileList.Remove(assetFile);
                _assetFileMap.Remove(assetFileID);
            }
            LogWriter.Write(LogWriter.Level.Diag, "Exit ActuatorObject=>RemoveAssetFile(..).");
        }

        internal void AddObject(ActuatorObject actuatorObject)
        {
            LogWriter.Write(LogWriter.Level.Diag, "Entering ActuatorObject=>AddObject(..).");
            _objectList.Add(actuatorObject);
            _objectIdMap[actuatorObject.Id] = actuatorObject;
            // Clears both caches because a new object can add dynamic indexes or indexes with
            // existing names.
            _dynamicIndexList = null;
            _indexQueryCache.Clear();
            LogWriter.Write(LogWriter.Level.Diag, "Exit ActuatorObject=>AddObject(..).");
        }

        internal void RemoveObject(UInt16 objectID)
        {
            LogWriter.Write(LogWriter.Level.Diag, "Entering ActuatorObject=>RemoveObject(..).");
            // The caches are cleared only when an object was actually removed.
            if (_objectIdMap.ContainsKey(objectID))
            {
                ActuatorObject obj = _objectIdMap[objectID];
                _objectList.Remove(obj);
                _objectIdMap.Remove(objectID);
                _dynamicIndexList = null;
                _indexQueryCache.Clear();
            }
            LogWriter.Write(LogWriter.Level.Diag, "Exit ActuatorObject=>RemoveObject(..).");
        }
        #endregion
        #region IDeserializationCallback Members

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The maps are not serialized, so they are rebuilt from the lists; a repeated ID keeps
            // the last item in the list.
            _objectIdMap = new Dictionary<ushort, ActuatorObject>();
            foreach (ActuatorObject actObj in _objectList)
            {
                _objectIdMap[actObj.Id] = actObj;
            }
            _assetMap = new Dictionary<ushort, Asset>();
            foreach (Asset asset in _assetList)
            {
                _assetMap[asset.ID] = asset;
            }

            _assetFileMap = new Dictionary<ushort, AssetFile>();
            foreach (AssetFile assetFile in _assetFileList)
            {
                _assetFileMap[assetFile.ID] = assetFile;
            }
            // The name cache starts empty, so the first lookups rescan the objects.
            _indexQueryCache = new Dictionary<String, ActuatorIndex>();
        }

        #endregion


        #region IEnumerable Members

        public IEnumerator<ActuatorObject> GetEnumerator()
        {
            // The lock covers only creating the enumerator, not the enumeration that follows.
            lock (_syncRoot)
            {
                return _objectList.GetEnumerator();
            }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            lock (_syncRoot)
            {
                return _objectList.GetEnumerator();
            }
        }

        #endregion

        #region IEnumerable<Asset> Members

        IEnumerator<Asset> IEnumerable<Asset>.GetEnumerator()
        {
            lock (_syncRoot)
            {
                return _assetList.GetEnumerator();
            }
        }

        #endregion
    }
}
