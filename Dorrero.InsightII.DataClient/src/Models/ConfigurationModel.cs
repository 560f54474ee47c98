/*
 * Holds one actuator configuration as a device description, a data model and a UI model, and loads
 * data logger settings from the configuration client the first time an asset needs them. The
 * constructor and the deserialization callback both build an AssetDataLoggerInfo for each asset in
 * the data model. Each of these is kept in a list and in a map keyed by asset ID, and the model
 * subscribes to its fetch-request event. GetDataLogBaseModel and that event handler share the map:
 * whichever runs first stores the fetched provider on the asset's entry. ConfigurationClient must
 * be assigned before any method that reads from the device is called. Clone makes a
 * binary-serialization round trip, so the logger list and map are rebuilt on the copy rather than
 * copied.
 */
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.DataClient.Models.DataLoggers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Dorrero.InsightII.DataClient.ConfigurationBlocks;

namespace Dorrero.InsightII.DataClient.Models
{
    /// <summary>
    /// Represents the data container for storing 
    /// all the information required to provide configuration services.
    /// </summary>
    [Serializable]
    public class ConfigurationModel : ICloneable, IDeserializationCallback
    {
        #region Instance data.
        private DataModel _dataModel;
        private DeviceInfo _deviceInfo;
        private UIModel _uiModel;
        /// <summary>
        /// Not serialized because each entry holds an event subscription back to this instance;
        /// OnDeserialization rebuilds the list from the data model's assets.
        /// </summary>
        [NonSerialized]
        private List<AssetDataLoggerInfo> _assetDataLoggers;
        /// <summary>
        /// Lookup by asset ID over the same AssetDataLoggerInfo instances held in the list, so a
        /// provider stored through the map is also seen through AssetDataLoggerCollection.
        /// </summary>
        [NonSerialized]
        private Dictionary<UInt16, AssetDataLoggerInfo> _mapAssetDataLoggers;

        /// <summary>
        /// Serialized, and starts at the enum's default value; ToggleDisplayValueForUnitSystem
        /// compares it with the application-wide unit system to decide whether a pass over the
        /// parameters is needed.
        /// </summary>
        private UnitSystem _currentlyActiveUnitSystem;
        #endregion


        #region Constructor.
        internal ConfigurationModel(DeviceInfo deviceInfo,
                                    DataModel dataModel,
                                    UIModel uiModel, ADFMetaData adfInfo)
        {
            _dataModel = dataModel;
            _uiModel = uiModel;
            _deviceInfo = deviceInfo;
            ADFInfo = adfInfo;
            // Both collections must exist before PopulateAssetDataLoggerCollection runs, because
            // it adds to them.
            _assetDataLoggers = new List<AssetDataLoggerInfo>();
            _mapAssetDataLoggers = new Dictionary<ushort, AssetDataLoggerInfo>();

            // build collection of AssetDataLogger information instances.
            PopulateAssetDataLoggerCollection();
        }
        #endregion

        #region Properties.
        /// <summary>
        /// Gets or sets the configuration client to use.
        /// </summary>
        public IConfigurationClient ConfigurationClient { get; internal set; }

        /// <summary>
        /// Gets the instance of configuration service runtime mode used to create this model.
        /// </summary>
        public ModelCreationMode CreationMode { get; internal set; }

        /// <summary>
        /// Gets the information pertaing to the ADF associated a given configuration.
        /// </summary>
        public ADFMetaData ADFInfo { get; internal set; }

        #endregion
        #region Operations.
        /// <summary>
        /// Returns the device information.
        /// </summary>
        /// <returns></returns>
        public DeviceInfo GetDeviceInfo()
        {
            return _deviceInfo;
        }

        /// <summary>
        /// Returns the data model information.
        /// </summary>
        /// <returns></returns>
        public DataModel GetDataModel()
        {
            return _dataModel;
        }

        /// <summary>
        /// Returns the UI model information.
        /// </summary>
        /// <returns></returns>
        public UIModel GetUIModel()
        {
            return _uiModel;
        }

        /// <summary>
        /// Returns a read-only collection of information pertaining to all the asset data loggers.
        /// </summary>
        public ReadOnlyCollection<AssetDataLoggerInfo> AssetDataLoggerCollection
        {
            get
            {
                // The wrapper is read-only but not a snapshot, so it reflects the current list.
                return _assetDataLoggers.AsReadOnly();
            }
        }

        /// <summary>
        /// Returns a provider which represents the configuration model
        /// in the data layer.
        /// </summary>
        /// <returns></returns>
        public ConfigDataProvider GetConfigDataProvider()
        {
            // The data source is not serialized in DataModel, so on a cloned model this returns
            // null until a new source is assigned.
            return _dataModel.DataSource;
        }

        /// <summary>
        /// Returns a raw value bytes for all dynamic indices.
        /// </summary>
        /// <returns></returns>
        public ReadOnlyCollection<IndexMetaData> GetDynamicIndexMetadata()
        {
            List<IndexMetaData> indexMetaDataList = new List<IndexMetaData>();

            // The dynamic-index list is cached by DataModel and rebuilt only after objects are
            // added or removed.
            foreach (ActuatorIndex index in _dataModel.GetDynamicIndexes())
            {
                // Reads the current bytes from the device through ConfigurationClient, which must
                // already be set; the index ID is narrowed to UInt16 for the call.
                byte[] rawValue = ConfigurationClient.GetRawDynamicIndexData(index.ObjectID,
                    (UInt16)index.ID,
                    index.Length);

                // An index that returns null is left out, so the result can be shorter than the
                // dynamic-index list or empty.
                if (rawValue != null)
                {
                    // File and object IDs are converted to byte form for the metadata, while the
                    // index ID is passed unchanged.
                    IndexMetaData metaData = new IndexMetaData(CustomBitConverter.GetBytes(index.FileID),
                        CustomBitConverter.GetBytes(index.ObjectID),
                        index.ID,
                        rawValue);
                    indexMetaDataList.Add(metaData);
                }
            }

            return new ReadOnlyCollection<IndexMetaData>(indexMetaDataList);
        }

        /// <summary>
        /// Returns a set of list of indexes that are readonly or dynamic.
        /// </summary>
        /// <returns></returns>
        public Dictionary<UInt16, Dictionary<UInt16, List<UInt16>>> GetReadonly_dynamic_File_Object_Indices(ReadOnlyCollection<ActuatorObject> objectCollection)
        {
            // Builds a file ID to object ID to index ID map from the given objects, not from this
            // model's own data model.
            Dictionary<UInt16, Dictionary<UInt16, List<UInt16>>> indexListMapForFilesAndObjects = new Dictionary<ushort, Dictionary<ushort, List<ushort>>>();

            foreach (ActuatorObject actObject in objectCollection)
            {
                foreach (ActuatorIndex actIndex in actObject.IndexCollection)
                {
                    // Only read-only or dynamic indexes are taken; an empty object collection
                    // yields an empty map.
                    if (actIndex.IsReadOnly || actIndex.IsDynamic)
                    {
                        // Missing levels are created on demand. For example, read-only (file 1,
                        // object 5, index 3), dynamic (1, 5, 7) and dynamic (1, 6, 2) give {1: {5:
                        // [3, 7], 6: [2]}}; a repeated index ID is appended again.
                        if (indexListMapForFilesAndObjects.ContainsKey(actIndex.FileID))
                        {
                            if (indexListMapForFilesAndObjects[actIndex.FileID].ContainsKey(actIndex.ObjectID))
                            {
                                indexListMapForFilesAndObjects[actIndex.FileID][actIndex.ObjectID].Add((UInt16)actIndex.ID);
                            }
                            else
                            {
                                indexListMapForFilesAndObjects[actIndex.FileID].Add(actIndex.ObjectID, new List<ushort>());
                                indexListMapForFilesAndObjects[actIndex.FileID][actIndex.ObjectID].Add((UInt16)actIndex.ID);
                            }
                        }
                        else
                        {
                            indexListMapForFilesAndObjects.Add(actIndex.FileID, new Dictionary<ushort, List<ushort>>());
                            indexListMapForFilesAndObjects[actIndex.FileID].Add(actIndex.ObjectID, new List<ushort>());
                            indexListMapForFilesAndObjects[actIndex.FileID][actIndex.ObjectID].Add((UInt16)actIndex.ID);
                        }
                    }
                }
            }
            return indexListMapForFilesAndObjects;

        }

        /// <summary>
        /// Returns a base model of datalog defined under the given section key.
        /// </summary>
        /// <param name="dataLoggerSectionKey"></param>
        /// <param name="dataLoggerKey"></param>
        /// <returns></returns>
        public DataLoggerBaseModel GetDataLogBaseModel(string dataLoggerSectionKey, string dataLoggerKey)
        {
            // Both keys are checked up front, so a null or empty key fails before anything is
            // logged or fetched.
            if (string.IsNullOrEmpty(dataLoggerSectionKey))
            {
                throw new ArgumentNullException("dataLoggerSectionKey", "DataLogger section key cannot be empty.");
            }

            if (string.IsNullOrEmpty(dataLoggerKey))
            {
                throw new ArgumentNullException("dataLoggerType", "DataLogger type specifier cannot be empty.");
            }

            try
            {
                LogWriter.Write(LogWriter.Level.Diag, "Enter function 'GetDataLogBaseModel'.");
                // The section key resolves to the asset that owns the section; an unknown key or
                // asset ends up in the general catch, where it is logged and rethrown.
                UInt16 assetID = _uiModel.GetDataLoggerSection(dataLoggerSectionKey).AssetID;
                // An asset with no data logger defined fails with a
                // DataLogProviderCreationFailedException, which the first catch logs as an error
                // and rethrows.
                if (!_mapAssetDataLoggers[assetID].IsDataLoggerDefined)
                {
                    throw new DataLogProviderCreationFailedException(Dorrero.Resources.CommonAppResources.DATA_LOGGER_FILE_NOT_EXISTS);
                }

                // The configuration is fetched lazily, the first time it is needed; after that the
                // provider stored on the asset's entry is reused.
                if (!_mapAssetDataLoggers[assetID].AreDataLoggersFetched)
                {
                    // The file ID is nullable; Value throws InvalidOperationException when the
                    // asset has no data logger file, and the general catch logs and rethrows it.
                    UInt16? dataLoggerRegionFileID = _dataModel.GetAsset(assetID).DataLoggerFileID;
                    //fetch data from the actuator
                    DataLoggerDataProvider dataLoggers = ConfigurationClient.GetDataLoggerConfig(dataLoggerRegionFileID.Value, assetID);
                    // Storing the provider on the shared entry means the event handler and later
                    // calls both see the fetched provider.
                    _mapAssetDataLoggers[assetID].DataLoggers = dataLoggers;
                }

                // The section's logger is looked up by key and bound to the asset's provider on
                // every call, so it always points at the current provider.
                DataLoggerBaseModel dataLogger = _uiModel.GetDataLoggerSection(dataLoggerSectionKey)[dataLoggerKey];
                dataLogger.FieldDataProvider = _mapAssetDataLoggers[assetID].DataLoggers;
                return dataLogger;
            }
            catch (DataLogProviderCreationFailedException dataLogEx)
            {
                LogWriter.Write(LogWriter.Level.Error, dataLogEx.Message);
                throw;
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Diag, "Exit function 'GetDataLogBaseModel'.");
            }
        }

        public void ToggleDisplayValueForUnitSystem()
        {
            LogWriter.Write(LogWriter.Level.Diag, "Entering function 'ToggleDisplayValueForUnitSystem'.");
            // Returns early when the active unit system already matches the application setting,
            // so repeated calls do no work.
            if (_currentlyActiveUnitSystem == GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM)
                return;

            // The new system is recorded before the traversal, so a failure partway through still
            // counts as a completed switch.
            _currentlyActiveUnitSystem = GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM;
            ConfigurationLevel1Node configNode = GetUIModel().GetConfigurationNode();

            ConfigurationNode node = configNode.ConfigNode;
            if (node.IsConfigurationPresent)
            {
                ToggleDisplayValueForParameterGroupsSection(node.ParameterGroupsView);
            }

            // Up to four levels of configuration nodes are visited; at each level only nodes with
            // configuration present have their parameter groups switched.
            if (!configNode.HasSubNodes)
                return;

            foreach (ConfigurationLevel2Node lvl2Node in configNode.ConfigLevel2NodeCollection)
            {
                node = lvl2Node.ConfigNode;
                if (node.IsConfigurationPresent)
                {
                    ToggleDisplayValueForParameterGroupsSection(node.ParameterGroupsView);
                }
                if (lvl2Node.HasSubNodes)
                {
                    foreach (ConfigurationLevel3Node lvl3Node in lvl2Node.ConfigLevel3NodeCollection)
                    {
                        node = lvl3Node.ConfigNode;
                        if (node.IsConfigurationPresent)
                        {
                            ToggleDisplayValueForParameterGroupsSection(node.ParameterGroupsView);
                        }

                        if (lvl3Node.HasSubNodes)
                        {
                            foreach (ConfigurationLevel4Node lvl4Node in lvl3Node.ConfigLevel4NodeCollection)
                            {
                                node = lvl4Node.ConfigNode;
                                if (node.IsConfigurationPresent)
                                {
                                    ToggleDisplayValueForParameterGroupsSection(node.ParameterGroupsView);
                                }
                            }
                        }
                    }
                }
            }
            LogWriter.Write(LogWriter.Level.Diag, "Exit function 'ToggleDisplayValueForUnitSystem'.");
        }

        private void ToggleDisplayValueForParameterGroupsSection(ParameterGroups parameterGroups)
        {
            LogWriter.Write(LogWriter.Level.Diag, "Entering function 'ToggleDisplayValueForParameterGroupsSection'.");
            // Each parameter changes its own display value; this method only walks the groups.
            foreach (ParameterGroup parameterGroup in parameterGroups)
            {
                foreach (ParamDefinition.Parameter parameter in parameterGroup)
                {
                    parameter.ToggleDisplayValueForUnitSystem();
                }
            }
            LogWriter.Write(LogWriter.Level.Diag, "Exit function 'ToggleDisplayValueForParameterGroupsSection'.");
        }

        /// <summary>
        /// Form a list of asset data logger information instances from asset collection.
        /// </summary>
        private void PopulateAssetDataLoggerCollection()
        {
            // Called from the constructor and after deserialization, each time on freshly created
            // collections.
            foreach (Asset asset in _dataModel.AssetCollection)
            {
                AssetDataLoggerInfo assetDataLoggerInfo = new AssetDataLoggerInfo(asset);
                // Each entry can raise a fetch request, which is handled by loading its asset's
                // logger configuration.
                assetDataLoggerInfo.OnDataLoggerFetchRequest += new EventHandler(AssetDataLoggerInfo_OnDataLoggerFetchRequest);
                _assetDataLoggers.Add(assetDataLoggerInfo);
                // Indexer assignment means a repeated asset ID replaces the map entry while both
                // entries stay in the list.
                _mapAssetDataLoggers[asset.ID] = assetDataLoggerInfo;
            }
        }

        private void AssetDataLoggerInfo_OnDataLoggerFetchRequest(object sender, EventArgs e)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Diag, "Enter function 'AssetDataLoggerInfo_OnDataLoggerFetchRequest'.");
                // The sender is the AssetDataLoggerInfo that raised the request; the same
                // defined-logger check as GetDataLogBaseModel applies.
                AssetDataLoggerInfo assetDataLogger = sender as AssetDataLoggerInfo;
                if (!assetDataLogger.IsDataLoggerDefined)
                {
                    throw new DataLogProviderCreationFailedException(Dorrero.Resources.CommonAppResources.DATA_LOGGER_FILE_NOT_EXISTS);
                }

                // As in GetDataLogBaseModel, a null file ID makes Value throw, and the exception
                // is logged and rethrown to the raiser.
                UInt16? dataLoggerRegionFileID = _dataModel.GetAsset(assetDataLogger.AssetObject.ID).DataLoggerFileID;
                //fetch data from the actuator
                DataLoggerDataProvider dataLoggers = ConfigurationClient.GetDataLoggerConfig(dataLoggerRegionFileID.Value, assetDataLogger.AssetObject.ID);
                // Writes through the map rather than the sender, so the map entry for that asset
                // ID is the one updated.
                _mapAssetDataLoggers[assetDataLogger.AssetObject.ID].DataLoggers = dataLoggers;
            }
            catch (DataLogProviderCreationFailedException dataLogEx)
            {
                LogWriter.Write(LogWriter.Level.Error, dataLogEx.Message);
                throw;
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Diag, "Exit function 'AssetDataLoggerInfo_OnDataLoggerFetchRequest'.");
            }
        }

        /// <summary>
        /// Creates a deep copy of the present instance. 
        /// </summary>
        /// <returns>A reference to a newly created copy of the current instance.</returns>
        public object Clone()
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                memoryStream.Seek(0, SeekOrigin.Begin);
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // Serializes the whole object graph, including the data and UI models; fields
                // marked NonSerialized are not written.
                binaryFormatter.Serialize(memoryStream, this);
                memoryStream.Seek(0, SeekOrigin.Begin);

                // Deserialization creates new instances and runs the IDeserializationCallback
                // methods, which rebuild the lookup maps and logger entries on the copy.
                return binaryFormatter.Deserialize(memoryStream);
            }
        }
        #endregion

        #region IDeserializationCallback Members
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Reads only the serialized asset list of the data model, not its rebuilt maps, so
            // this does not depend on the order in which the models' callbacks run.
            _assetDataLoggers = new List<AssetDataLoggerInfo>();
            _mapAssetDataLoggers = new Dictionary<ushort, AssetDataLoggerInfo>();
            // build collection of AssetDataLogger information instances.
            PopulateAssetDataLoggerCollection();
        }
        #endregion
    }
}
