/*
 * Turns a parsed device description file into consumable models: a data model of assets, files,
 * objects and indices, device info, data logger sections and a configuration hierarchy of up to
 * four levels. Init must run first with a map from device type code and software version to
 * metadata. GetConfigurationModel then builds one model per type and version, keeps it in a static
 * cache and hands out clones. The data model is built first because device info, settings logs and
 * configuration parameters all resolve index references against it. Many parse errors are logged
 * and drop only the failing item, while others abort the build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Security.Permissions;

using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.Schema.ADFSchema;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.DataClient.ConfigurationBlocks;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer;
using Dorrero.InsightII.DataClient.Models.DataLoggers.SettingsLogViewer;
using Dorrero.InsightII.DataClient.Models.DataLoggers.GenericDataLogViewer;
using Dorrero.InsightII.DataClient.Models.DataLoggers;
using Dorrero.InsightII.DataClient.Models.DataLoggers.MiscAndMaintenanceLogViewer;
using Dorrero.InsightII.DataClient.Exceptions;
using Dorrero.InsightII.DataClient.UnitConversions;
namespace Dorrero.InsightII.DataClient.Models
{
    /// <summary>
    /// An utility class which is responsible to parse the configuration definition XML and create
    /// consumable objects.
    /// </summary>
    public static class ConfigurationModelParseUtil
    {

        #region PRIVATE MEMBERS
        /// <summary>
        /// Flag indicating that the client is initialized.
        /// By default it is <b>false</b>.
        /// </summary>
        private static bool _isInitialized = false;

        /// <summary>
        /// Stores the mapping between device name and its assosciated meta data
        /// </summary>
        private static Dictionary<byte,Dictionary<int,ADFMetaData>> _mapDeviceCodeToDeviceVersionMetaData = null;

        /// <summary>
        /// The actuator type for which the configuration model is initialized.
        /// </summary>
        private static string _currentActuatorType = string.Empty;

        /// <summary>
        /// The actuator version for which the configuration model is initialized.
        /// </summary>
        private static int _currentActuatorVersion = 0;

        /// <summary>
        /// Hashtable for caching the config Model for various actuators
        /// </summary>
        private static Dictionary<byte, Dictionary<int, ConfigurationModel>> _actuatorTypeToVersionModelCache = new Dictionary<byte, Dictionary<int, ConfigurationModel>>();
        #endregion

        #region PUBLIC APIs

        /// <summary>
        /// Initializes the parser utility.
        /// </summary>
        public static void Init(Dictionary<byte, Dictionary<int, ADFMetaData>> mapDeviceCodeToDeviceVersionMetaData)
        {
             // The map is stored by reference, and a later call to Init replaces it. Models
             // already in the cache are not cleared.
             _mapDeviceCodeToDeviceVersionMetaData = mapDeviceCodeToDeviceVersionMetaData;
            // The flag guards only GetConfigurationModel, and nothing in this class clears it. A
            // second Init swaps the metadata map while the flag stays true, and models already
            // cached under the old map keep being served. Passing null still sets the flag, and
            // the first cache miss then fails with a NullReferenceException when it indexes the
            // map.
            _isInitialized = true;
        }

        /// <summary>
        /// Gets the configuration model.
        /// </summary>
        /// <param name="actuatorTypeCode">The device type code.</param>
        /// <param name="actuatorVersion">The device version.</param>
        public static ConfigurationModel GetConfigurationModel(byte actuatorTypeCode, int actuatorVersion)
        {
            // Entry and exit messages at Low level bracket most steps in this utility, so a log at
            // that level traces the parse path from the configuration model down to single
            // indices.
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'GetConfigurationModel' to fetch configuration model.");

            //Check if the initialization is done.
            if (!_isInitialized)
            {
                // The check runs before any static state is touched, so an early call leaves the
                // recorded version and the cache unchanged. CreateDataModel and
                // GetHeaderLabelsTitles have no such check and index the map directly.
                throw new InvalidOperationException("Cannot fetch configuration model before initializing parser utility.");
            }

            #region STEP 0 : Make the supplied actuator type current
            // This records the requested version in static state. The build below takes its
            // version from the argument, not from this field.
            _currentActuatorVersion = actuatorVersion;
            #endregion

            #region STEP 1 : Get the configuration model.
            // Exceptions from the build are not caught here. An unknown type code or version
            // surfaces as KeyNotFoundException from the metadata map, and failures in device info,
            // data logger or hierarchy parsing also reach the caller. In each of these cases no
            // cache entry is made for this type and version, so the next call parses again from
            // the file.
            ConfigurationModel configModel =
                FillConfigurationModelCache(actuatorTypeCode, actuatorVersion);
            #endregion
            // The success message is written before SubscribeIndexData runs, so an exception from
            // the subscription follows a log line that already reports success.
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'GetConfigurationModel'. Function executed successfully.");

            // This subscribes on the clone handed to the caller, so every call subscribes again,
            // including calls served from the cache.
            configModel.GetDeviceInfo().SubscribeIndexData();
            return configModel;
        }


        /// <summary>
        ///  Creates the data model
        /// </summary>
        /// <param name="actuatorTypeCode">The device type code.</param>
        /// <param name="actuatorVersion">The device version.</param>
        public static DataModel CreateDataModel(byte actuatorTypeCode, int actuatorVersion)
        {
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'CreateDataModel'.");
            // The null is only a starting value. ExtractDataModel always replaces it with a new
            // DataModel before it returns.
            DataModel dataModel = null;
            // Unlike GetConfigurationModel, this neither checks that Init has run nor uses the
            // cache. It parses the description file again on every call.
            Actuator actuator = ADFDataProvider.GetADFData(_mapDeviceCodeToDeviceVersionMetaData[actuatorTypeCode][actuatorVersion].ADFFileName);
            // Only the asset, file, object and index tree is built here. No device info, data
            // logger sections or configuration hierarchy are created, and the result is never put
            // in the cache, so two calls return two separately parsed models.
            ExtractDataModel(actuator, out dataModel);
            LogWriter.Write(LogWriter.Level.Low, "Leaving function 'CreateDataModel'.");
            return dataModel;
        }
        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Returns a configuration model for one type code and version. On a cache miss it reads
        /// the description file once and builds the parts in a fixed order: data model, device
        /// info, data logger sections, configuration hierarchy, and then the UI model and
        /// configuration model that wrap them. The new model is cached under both keys before a
        /// clone is returned. Nothing is cached if any step throws.
        /// </summary>
        private static ConfigurationModel FillConfigurationModelCache(byte actuatorTypeCode, int actuatorVersion)
        {
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'FillConfigurationModelCache'.");
            // Both paths below assign this variable. The method can return null only if Clone
            // returns an object that is not a ConfigurationModel, in which case the as-cast yields
            // null.
            ConfigurationModel configurationModel = null;

            // The cache is keyed first by device type code and then by version. A hit returns a
            // clone, and only a miss goes on to read and parse the description file.
            if (_actuatorTypeToVersionModelCache.ContainsKey(actuatorTypeCode) && _actuatorTypeToVersionModelCache[actuatorTypeCode].ContainsKey(actuatorVersion))
            {
                //Extract the config model from the hashtable, if it is already cached
                // - important to clone, as otherwise results in disaster
                configurationModel = _actuatorTypeToVersionModelCache[actuatorTypeCode][actuatorVersion].Clone() as ConfigurationModel;
            }
            else
            {

                //Create the data model.
                DataModel dataModel = null;
                // Both indexers throw KeyNotFoundException when the type code or version is not in
                // the metadata map passed to Init. No fallback to another version is made.
                Actuator actuator = ADFDataProvider.GetADFData(_mapDeviceCodeToDeviceVersionMetaData[actuatorTypeCode][actuatorVersion].ADFFileName);
                // ExtractDataModel logs and drops failures inside single assets, files, objects or
                // indices, so a model can be cached with parts missing. The cache has no removal
                // in this class, so those parts stay missing for every later request for the same
                // type and version while the process runs.
                ExtractDataModel(actuator, out dataModel);

                //Create the device info.
                DeviceInfo deviceInfo = null;
                // The device info must be built after the data model, because it resolves the
                // serial-number and valve-tag index references against that model.
                GetDeviceInfo(_mapDeviceCodeToDeviceVersionMetaData[actuatorTypeCode][actuatorVersion], actuator, dataModel, out deviceInfo);

                #region Create the data logger entries.
                // Filled by ExtractDataLoggerSections and never null afterwards, because that
                // method returns an empty list when the file defines no sections.
                ICollection<DataLoggerSection> dataLoggerSections = null;
                // Receives the localized header of the data logger section collection, which
                // becomes the UI model's header name.
                string hdrDisplayName;
                // Data logger sections use the same data model, because settings-log parameters
                // look up their indices in it.
                ExtractDataLoggerSections(actuator, dataModel, out hdrDisplayName,out dataLoggerSections);
                #endregion


                #region Create the configuration hierarchy.
                // Assigned by CreateConfigurationHierarchy. If the root node's index is missing,
                // that method throws a plain Exception, which propagates out of this build and
                // leaves nothing cached.
                ConfigurationLevel1Node rootNode = null;
                // The configuration hierarchy is built last among the parts. It resolves parameter
                // index references against the finished data model, so every asset must already be
                // added.
                CreateConfigurationHierarchy(dataModel, actuator, out rootNode);
                #endregion

                #region Create UI Model
                // The header display name comes from the data logger section collection. It stays
                // empty when the file defines no such collection.
                UIModel uiModel = new UIModel(rootNode, hdrDisplayName, dataLoggerSections);
                #endregion

                #region Create configuration model.
                // The metadata entry that named the description file is stored on the model, so
                // the model and its metadata always describe the same type and version. The map is
                // indexed again here with the same keys, and this succeeds because the first
                // lookup did.
                configurationModel = new ConfigurationModel(deviceInfo, dataModel, uiModel, _mapDeviceCodeToDeviceVersionMetaData[actuatorTypeCode][actuatorVersion]);

                //Add to the collection
                if (!_actuatorTypeToVersionModelCache.ContainsKey(actuatorTypeCode))
                {
                    //Create a collection mapping the actuator version and its Config Model
                    // - map it to the current actuator type
                    _actuatorTypeToVersionModelCache[actuatorTypeCode] = new Dictionary<int, ConfigurationModel>();
                }
                //Add the updated version of the Actuator version and its Config Model to the hashtable
                _actuatorTypeToVersionModelCache[actuatorTypeCode].Add(actuatorVersion, configurationModel);
                // The caller gets a clone of the cached model, never the cached instance itself,
                // so changes made by one screen cannot leak into later requests for the same type
                // and version.
                configurationModel = _actuatorTypeToVersionModelCache[actuatorTypeCode][actuatorVersion].Clone() as ConfigurationModel;

                #endregion
            }
            // Each caller gets a clone whichever branch ran. The cached original is only ever read
            // through Clone.
            return configurationModel;
        }


        /// <summary>
        /// Builds the DeviceInfo for the configuration model from the file's device-info block. It
        /// uses the localized device type header, the help file path, the serial-number and
        /// valve-tag indices resolved in the data model, the type code, software version, language
        /// slot counts and firmware identifier. It must run after ExtractDataModel, because both
        /// index references are looked up in the finished data model.
        /// </summary>
        private static void GetDeviceInfo(ADFMetaData adfMetaData, Actuator actuatorData, DataModel dataModel, out DeviceInfo deviceInfo)
        {
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'GetDeviceInfo' to fetch device information for configuration model.");
            deviceInfo = new DeviceInfo();

            #region STEP 0 : Create references to various parameters, params, and elements.
            // All values below come from this one block. DeviceTypeDesc, SerialNo and ValveTag are
            // dereferenced without null checks, so the file must define each of them.
            ActuatorDeviceInfo actuatorDeviceInfo = actuatorData.DeviceInfo;
            string key = null;
            string actuatorTypeDesc = string.Empty;
            // The type description passed to DeviceInfo is the localized text. When no resource
            // exists for the current UI culture, it is the default text from the file.
            GetCultureSpecificInfo(actuatorDeviceInfo.DeviceTypeDesc.CS_DEVICE_TYPE_HEADER_NAME, out key, out actuatorTypeDesc);

            string serialNoDisplayID = null;
            string serialNoDisplayName = string.Empty;
            // Only the reference name is kept here. It becomes an ActuatorIndex through
            // dataModel.GetIndex when DeviceInfo is constructed below.
            string serialNoIndexRef = actuatorDeviceInfo.SerialNo.IndexReference;

            GetCultureSpecificInfo(actuatorDeviceInfo.SerialNo.CS_DISPLAY_ID,
                out serialNoDisplayID, out serialNoDisplayName);

            string valveTagDisplayID = null;
            string valveTagDisplayName = string.Empty;
            // Like the serial number, the valve tag is carried as an index reference and resolved
            // later against the data model.
            string valveTagRef = actuatorDeviceInfo.ValveTag.IndexReference;

            GetCultureSpecificInfo(actuatorDeviceInfo.ValveTag.CS_DISPLAY_ID,
                out valveTagDisplayID, out valveTagDisplayName);

            // Both slot counts default to 0, which is what DeviceInfo receives when the file has
            // no language-slot element.
            UInt16 mainLanguageSlots = 0;
            UInt16 auxLanguageSlots = 0;

            if (actuatorDeviceInfo.LanguageSlots != null)
            {
                mainLanguageSlots = actuatorDeviceInfo.LanguageSlots.MainLanguageSlots;
                auxLanguageSlots = actuatorDeviceInfo.LanguageSlots.AuxiliaryLanguageSlots;
            }

            #endregion

            // The help path is plain string concatenation of the store path, the platform's
            // directory separator and the file's HelpPath, so a store path of A and a HelpPath of
            // B give A\B on Windows. The software version from the file is cast to int before it
            // is passed on.
            deviceInfo = new DeviceInfo(adfMetaData,
                                        actuatorTypeDesc,
                                        GlobalConstants.ADF_STORE_PATH + Path.DirectorySeparatorChar + actuatorDeviceInfo.HelpPath,
                                        dataModel.GetIndex(serialNoIndexRef),
                                        dataModel.GetIndex(valveTagRef),
                actuatorDeviceInfo.DeviceTypeDesc.DeviceTypeCode,
                (int)actuatorDeviceInfo.DeviceTypeDesc.SwVersion,
                mainLanguageSlots,
                auxLanguageSlots);
            // The firmware identifier is copied straight from the device-info block as a property
            // after construction, not through the constructor call above.
            deviceInfo.FirmwareIdentifier = actuatorDeviceInfo.FirmwareIdentifier;

            LogWriter.Write(LogWriter.Level.Low, "Exit function 'GetDeviceInfo'.");
        }

        #region DATA MODEL EXTRACTION ACTIVITIES
        /// <summary>
        /// Builds a new DataModel from every asset in the file's data definition, in file order. It
        /// calls CreateAsset for each asset and adds only the assets that come back. Both the
        /// cached configuration-model build and CreateDataModel use it. It never returns null, but
        /// the model is empty when every asset fails.
        /// </summary>
        public static void ExtractDataModel(Actuator actuatorData, out DataModel dataModel)
        {
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'ExtractDataModel'.");

            #region STEP 0 : Initialize the actuator data model to be returned.
            // A new model on each call, so separate calls never share assets, objects or indices.
            dataModel = new DataModel();
            #endregion

            #region STEP 1 : Parse through all the assets.
            // If AssetCollection is null, the foreach throws a NullReferenceException outside the
            // per-asset try block. That error is not caught here and reaches the caller.
            foreach (ActuatorDataDefinitionAsset assetNode in
                actuatorData.DataDefinition.AssetCollection)
            {
                // The explicit null is required because CreateAsset may throw before it assigns
                // its out argument. The check after the catches then sees null and adds nothing.
                Asset asset = null;
                // A failure in one asset is logged and that asset is dropped, so the data model
                // holds only the assets that parsed. One bad asset does not abort the whole build.
                try
                {
                    CreateAsset(assetNode, dataModel, out asset);
                }
                catch (InvalidIndexLengthException invalidIndLenExcep)
                {
                    // The two typed catches log only the message at High level, while the general
                    // catch below logs the whole exception object. All three let the loop move on
                    // to the next asset.
                    LogWriter.Write(LogWriter.Level.High, invalidIndLenExcep.Message);
                }
                catch (InvalidDataDefinitionException invalidDataDefExcep)
                {
                    LogWriter.Write(LogWriter.Level.High, invalidDataDefExcep.Message);
                }
                catch (Exception exe)
                {
                    LogWriter.Write(exe);
                }

                // asset stays null when CreateAsset threw, which is what keeps a failed asset
                // out of the model.
                if (asset != null)
                {
                    // The asset is added only after all its files have been parsed, so the model
                    // receives it with every file that succeeded already attached.
                    dataModel.AddAsset(asset);
                }
            }
            #endregion


            LogWriter.Write(LogWriter.Level.Low, "Exit function 'ExtractDataModel'.");
        }
        #endregion

        #region EXTRACTION AT ASSET LEVEL
        /// <summary>
        /// Builds one Asset from its node. It converts the byte-array IDs, copies the device type,
        /// boot type, software version and firmware identifier, sets the firmware-upgrade flags,
        /// and then parses each file with CreateFile. The asset ID is passed down so every file,
        /// object and index records the asset it belongs to.
        /// </summary>
        private static void CreateAsset(ActuatorDataDefinitionAsset assetNode, DataModel dataModel, out Asset assetObject)
        {
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'CreateAsset'.");

            #region STEP 0 : Calculate asset ID.
            // Identifiers in the description file are byte arrays and are read as a 16-bit value
            // from offset 0.
            UInt16 assetId = CustomBitConverter.ToUInt16(assetNode.ID, 0);
            // Nullable so that an asset without a firmware-upgrade file can be told apart from one
            // whose file ID is 0. The data-logger file ID below follows the same rule.
            UInt16? firmwareFileID = null;
            UInt16? dataLoggerFileID = null;
            byte assetDeviceTypeCode = assetNode.AssetDeviceTypeCode;
            byte assetDeviceBootTypeCode = assetNode.AssetDeviceBootTypeCode;
            byte assetSWVersion = assetNode.AssetSwVersion;
            byte assetFirmwareIdentifier = assetNode.AssetFirmwareIdentifier;

            // The firmware-upgrade and data-logger file IDs are optional. Null means the asset has
            // no such file.
            if (assetNode.FirmwareUpgradeFileID != null)
            {
                // Converted with the same 16-bit reading from offset 0 as the asset ID.
                firmwareFileID = new UInt16?(
                    CustomBitConverter.ToUInt16(
                    assetNode.FirmwareUpgradeFileID,
                    0));
            }

            if (assetNode.DataLoggerFileID != null)
            {
                dataLoggerFileID = new UInt16?(
                    CustomBitConverter.ToUInt16(
                    assetNode.DataLoggerFileID,
                    0));
            }
            #endregion

            #region STEP 1 : Create asset object.
            // AssetFirmwareIdentifier is stored as the decimal text of the byte, so a value of 7
            // becomes "7" and 255 becomes "255".
            assetObject = new Asset()
                {
                    ID = assetId,
                    Name = assetNode.Name,
                    FirmwareFileID = firmwareFileID,
                    DataLoggerFileID = dataLoggerFileID,
                    AssetDeviceTypeCode = assetDeviceTypeCode,
                    AssetBootDeviceTypeCode = assetDeviceBootTypeCode,
                    AssetSWVersion = assetSWVersion,
                    AssetFirmwareIdentifier = assetFirmwareIdentifier.ToString()
            };

            // When the file gives no upgrade flags, both reconnect and authentication default to
            // required, so the stricter behaviour applies.
            if (assetNode.FirmwareUpgradeFlags != null)
            {
                // When the flags element is present, each flag is copied as written. A file can
                // therefore turn off reconnect while keeping authentication required.
                assetObject.FirmwareUpgrade_IsReconnectRequired
                    = assetNode.FirmwareUpgradeFlags.IsReconnectRequired;
                assetObject.FirmwareUpgrade_IsAuthenticationRequired
                    = assetNode.FirmwareUpgradeFlags.IsAuthenticationRequired;
            }
            else // Default.
            {
                assetObject.FirmwareUpgrade_IsReconnectRequired = true;
                assetObject.FirmwareUpgrade_IsAuthenticationRequired = true;
            }
            #endregion

            #region STEP 2 : Process all files.
            // If FileCollection is null, the foreach throws outside the per-file try block.
            // ExtractDataModel's general catch then logs it and drops the whole asset.
            foreach (ActuatorDataDefinitionAssetFile fileNode in assetNode.FileCollection)
            {
                // Null first for the same reason as in ExtractDataModel: a throwing CreateFile
                // leaves its out argument unassigned, and the check below must still see null.
                AssetFile assetFile = null;
                // A failing file is logged and skipped, but the asset itself is still kept with
                // its other files.
                try
                {
                    // The data model is passed down so that CreateFile can register each object in
                    // the model-wide lookup as soon as that object is parsed.
                    CreateFile(fileNode, dataModel, assetId, out assetFile);
                }
                catch (InvalidDataDefinitionException invalidDataDefExcep)
                {
                    // Only InvalidDataDefinitionException gets the short message-only log here.
                    // Any other exception, including one raised by a null collection further down,
                    // is logged in full by the general catch.
                    LogWriter.Write(LogWriter.Level.High, invalidDataDefExcep.Message);
                }
                catch (Exception exe)
                {
                    LogWriter.Write(exe);
                }

                if (assetFile != null)
                {
                    // Files are attached in file order. A file whose objects all failed is still
                    // attached, just without objects.
                    assetObject.AddFile(assetFile);
                }
            }
            #endregion

            LogWriter.Write(LogWriter.Level.Low, "Exit function 'CreateAsset'.");
        }
        #endregion
        #region EXTRACTION AT FILE LEVEL
        /// <summary>
        /// Builds one AssetFile with its own ID, the owning asset ID and a calibration file ID,
        /// then parses every object in it. Objects that parse are attached both to the file and to
        /// the model-wide lookup. Objects that throw are logged and skipped, and the file is
        /// returned either way.
        /// </summary>
        private static void CreateFile(ActuatorDataDefinitionAssetFile fileNode, DataModel dataModel,
                UInt16 assetId, out AssetFile assetFileObject)
        {
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'CreateFile'.");

            #region STEP 0 : Cal. file and calibration file IDs.
            // The file ID is passed on to every object and index in the file, so it must be
            // converted before the objects are parsed.
            UInt16 fileId = CustomBitConverter.ToUInt16(fileNode.ID, 0);
            // The calibration file ID is read without a null check, unlike the optional IDs on the
            // asset.
            UInt16 calibFileId = CustomBitConverter.ToUInt16(fileNode.CalibrationFileID, 0);
            #endregion

            #region STEP 1 : Parse objects.
            // The file is created before its objects are parsed so that each object can be
            // attached as soon as it succeeds.
            assetFileObject = new AssetFile()
            {
                ID = fileId,
                AssetID = assetId,
                CalibrationFileID = calibFileId
            };

            // A null ObjectCollection throws here, outside the per-object try block. CreateAsset's
            // general catch then logs it and drops this whole file.
            foreach (ActuatorDataDefinitionAssetFileObject objectNode
                in fileNode.ObjectCollection)
            {
                ActuatorObject actuatorObject = null;
                try
                {
                    // Asset and file IDs are passed down so each index can carry its full address:
                    // asset, file, object and index ID.
                    CreateActuatorObject(objectNode, assetId, fileId,
                        out actuatorObject);
                }
                catch (InvalidDataDefinitionException invalidDataDefExcep)
                {
                    // A failing object is logged and skipped. The objects before and after it in
                    // the same file are still kept.
                    LogWriter.Write(LogWriter.Level.High, invalidDataDefExcep.Message);
                }
                catch (Exception exe)
                {
                    LogWriter.Write(exe);
                }

                // Each object is registered in two places: the model-wide lookup and the file that
                // owns it. Both hold the same instance.
                if (actuatorObject != null)
                {
                    dataModel.AddObject(actuatorObject);
                    assetFileObject.AddObject(actuatorObject);
                }
            }
            #endregion

            LogWriter.Write(LogWriter.Level.Low, "Exit function 'CreateFile'.");
        }
        #endregion

        #region EXTRACTION AT OBJECT LEVEL
        /// <summary>
        /// Builds one ActuatorObject and fills it with the indices from every index definition in
        /// it. One definition can yield several ActuatorIndex entries, one per bit for a boolean
        /// type, or none for a type that matches no branch. An object can therefore hold more or
        /// fewer indices than the file lists.
        /// </summary>
        private static void CreateActuatorObject(ActuatorDataDefinitionAssetFileObject objectNode,
            UInt16 assetID, UInt16 fileID, out ActuatorObject actuatorObject)
        {
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'CreateObject'.");

            #region STEP 0 : Create base ID.
            UInt16 objectId = CustomBitConverter.ToUInt16(objectNode.ID, 0);
            #endregion

            #region STEP 1 : Parse indices.
            // The object is created before its indices so each parsed batch can be added to it
            // directly.
            actuatorObject = new ActuatorObject()
            {
                Id = objectId,
                AssetID = assetID,
                FileID = fileID
            };

            // A null IndexCollection throws here, outside the per-index try block. CreateFile's
            // general catch logs it and drops the whole object.
            foreach (ActuatorDataDefinitionAssetFileObjectIndex indexNode in
                     objectNode.IndexCollection)
            {
                ICollection<ActuatorIndex> actuatorIndexCollection = null;
                // A failing index definition is logged and its object keeps only the indices that
                // parsed.
                try
                {
                    // Asset, file and object IDs are passed down so each resulting index records
                    // where it sits in the hierarchy.
                    CreateActuatorIndexCollection(indexNode, assetID, fileID, objectId,
                        out actuatorIndexCollection);
                }
                catch (InvalidIndexLengthException invalidIndLenExcep)
                {
                    LogWriter.Write(LogWriter.Level.High, invalidIndLenExcep.Message);
                }
                catch (InvalidDataDefinitionException invalidDataDefExcep)
                {
                    LogWriter.Write(LogWriter.Level.High, invalidDataDefExcep.Message);
                }
                catch (Exception exe)
                {
                    LogWriter.Write(exe);
                }

                // An empty collection is skipped. This is the case when the data type matched none
                // of the branches below.
                if (actuatorIndexCollection != null && actuatorIndexCollection.Count != 0)
                {
                    // Indices are added in the order CreateActuatorIndexCollection produced them.
                    // For a boolean index this is the order of its bit entries, and all of them
                    // share one index ID.
                    foreach (ActuatorIndex index in actuatorIndexCollection)
                    {
                        actuatorObject.AddIndex(index);
                    }
                }
            }
            #endregion

            LogWriter.Write(LogWriter.Level.Low, "Exit function 'CreateObject'.");
        }
        #endregion

        #region EXTRACTION AT INDEX COLLECTION LEVEL
        /// <summary>
        /// Turns one index definition into a list of ActuatorIndex objects. The behaviour flag sets
        /// IsDynamic or IsReadOnly. The runtime type of the data type item picks the scalar type
        /// and constraint: boolean bit entries, string, hex string, or a signed or unsigned integer
        /// of 1 byte or of the short or integer byte length. A bit position past the index length,
        /// an unsupported width, or limits that do not fit the width throw
        /// InvalidDataDefinitionException, and CreateActuatorObject drops the whole definition.
        /// </summary>
        private static void CreateActuatorIndexCollection(ActuatorDataDefinitionAssetFileObjectIndex indexNode,
            UInt16 assetID, UInt16 fileID, UInt16 objectID,
            out ICollection<ActuatorIndex> actuatorIndexCollectionRef)
        {
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'CreateActuatorIndex'.");
            // A new list even when no branch matches, so for an unknown type the caller receives
            // an empty collection rather than null.
            List<ActuatorIndex> actuatorIndexCollection = new List<ActuatorIndex>();

            #region STEP 0 : Define index specific parameters.
            bool readOnly = false;
            bool isDynamic = false;

            // IndexBehaviour is read without a null check. A definition without one throws a
            // NullReferenceException here, which CreateActuatorObject's general catch logs before
            // it drops the definition.
            ActuatorDataDefinitionAssetFileObjectIndexIndexBehaviour indexBehaviour =
                indexNode.IndexBehaviour;

            // The schema allows only one behaviour flag per index: either IsDynamic or the
            // read-only flag. The other one keeps its default of false.
            if (indexBehaviour.ItemElementName == ItemChoiceType.IsDynamic)
            {
                isDynamic = indexBehaviour.Item;
            }
            else
            {
                readOnly = indexBehaviour.Item;
            }

            // TypeInt32 is only an initial value. Each data type branch below assigns its own
            // type, and an index whose type matches no branch produces no entries.
            DataTypeDefinition scalarType = DataTypeDefinition.Integer;
            // Null until a branch sets it. Every branch that adds an index assigns a constraint
            // first.
            IIndexConstraint baseDataTypeConstraint = null;
            #endregion

            #region STEP 1 : Define constraint details.
            // Only one of these branches can match a given item, since each tests the runtime type
            // of the same schema choice item. A type outside the five listed falls through and
            // adds nothing.
            if (indexNode.DataType.Item is DataTypeBooleanDataType)
            {
                DataTypeBooleanDataType dataBoolType = (DataTypeBooleanDataType)indexNode.DataType.Item;
                scalarType = DataTypeDefinition.Boolean;

                // One boolean index in the description file becomes one ActuatorIndex per bit
                // entry. All of these share the index ID and byte length and differ only in name
                // and bit position.
                foreach (DataTypeBooleanDataTypeBooleanEntry booleanEntry in
                    dataBoolType.BooleanCollection)
                {
                    // ByteIndex is zero-based, so a 2-byte index accepts byte indices 0 and 1
                    // only. A value of 2 or more throws, and the whole index is dropped.
                    if (booleanEntry.ByteIndex >= indexNode.NoOfBytes)
                    {
                        // Throwing from inside the loop also discards the entries already built
                        // for earlier bits, because the list is handed back only at the end of the
                        // method.
                        throw new InvalidDataDefinitionException(
                            string.Format("The zero based 'booleanByteIndex' : {0}, " +
                            "value exceeds/equals the defined index length field : {1}.",
                            booleanEntry.ByteIndex, indexNode.NoOfBytes));
                    }

                    // A separate constraint object for each bit, holding that bit's byte and bit
                    // position from the file.
                    baseDataTypeConstraint =
                            new IndexBooleanConstraint()
                            {
                                BitIndex = booleanEntry.BitIndex,
                                ByteIndex = booleanEntry.ByteIndex
                            };

                    // Each bit entry becomes its own ActuatorIndex with the index's ID and length.
                    // The bit name, not the index name, becomes Name, so a two-bit boolean yields
                    // two indices with one ID and two names.
                    ActuatorIndex actuatorIndex = new ActuatorIndex()
                    {
                        ID = indexNode.ID,
                        ObjectID = objectID,
                        AssetID = assetID,
                        FileID = fileID,
                        Name = booleanEntry.INDEX_BIT_NAME,
                        Length = indexNode.NoOfBytes,
                        IndexDataType = scalarType,
                        BaseDataTypeConstraint = baseDataTypeConstraint,
                        IsDynamic = isDynamic,
                        IsReadOnly = readOnly
                    };

                    actuatorIndexCollection.Add(actuatorIndex);
                }
            }
            else if (indexNode.DataType.Item is DataTypeStringDataType)
            {
                scalarType = DataTypeDefinition.String;
                DataTypeStringDataType stringDataType =
                    (DataTypeStringDataType)indexNode.DataType.Item;

                // Without explicit constraints a string accepts null and any characters. Its
                // maximum length is always the declared byte count.
                if (stringDataType.Constraints != null)
                {
                    baseDataTypeConstraint = new IndexStringConstraint()
                        {
                            InvalidCharacters =
                                stringDataType.Constraints.Item.InvalidCharacters,
                            IsNullAllowed = stringDataType.Constraints.Item.IsNullAllowed,
                            MaxLength=indexNode.NoOfBytes
                        };
                }
                else
                {
                    baseDataTypeConstraint = new IndexStringConstraint()
                        {
                            InvalidCharacters = null,
                            IsNullAllowed = true,
                            MaxLength = indexNode.NoOfBytes
                        };
                }


                // A string index yields exactly one entry, named after the index itself.
                ActuatorIndex actuatorIndex = new ActuatorIndex()
                {
                    ID = indexNode.ID,
                    ObjectID = objectID,
                    AssetID = assetID,
                    FileID = fileID,
                    Name = indexNode.NAME,
                    Length = indexNode.NoOfBytes,
                    IndexDataType = scalarType,
                    BaseDataTypeConstraint = baseDataTypeConstraint,
                    IsDynamic = isDynamic,
                    IsReadOnly = readOnly
                };

                actuatorIndexCollection.Add(actuatorIndex);
            }
            else if (indexNode.DataType.Item is DataTypeHexStringDataType)
            {
                scalarType = DataTypeDefinition.HexString;
                DataTypeHexStringDataType stringDataType =
                    (DataTypeHexStringDataType)indexNode.DataType.Item;

                if (stringDataType.Constraints != null)
                {
                    // Hex-string constraints from the file supply only IsNullAllowed. No
                    // invalid-character list is read for this type.
                    baseDataTypeConstraint = new IndexHexStringConstraint()
                    {
                        
                        IsNullAllowed = stringDataType.Constraints.Item.IsNullAllowed,
                        MaxLength = indexNode.NoOfBytes
                    };
                }
                else
                {
                    baseDataTypeConstraint = new IndexStringConstraint()
                    {
                        IsNullAllowed = true,
                        MaxLength = indexNode.NoOfBytes
                    };
                }


                // Like a string, a hex-string index yields one entry named after the index.
                ActuatorIndex actuatorIndex = new ActuatorIndex()
                {
                    ID = indexNode.ID,
                    ObjectID = objectID,
                    AssetID = assetID,
                    FileID = fileID,
                    Name = indexNode.NAME,
                    Length = indexNode.NoOfBytes,
                    IndexDataType = scalarType,
                    BaseDataTypeConstraint = baseDataTypeConstraint,
                    IsDynamic = isDynamic,
                    IsReadOnly = readOnly
                };

                actuatorIndexCollection.Add(actuatorIndex);
            }
            else if (indexNode.DataType.Item is DataTypeIntegerDataType)
            {
                DataTypeIntegerDataType intDataType =
                    (DataTypeIntegerDataType)indexNode.DataType.Item;

                // The limits are turned back into text so that parsing them as the target width
                // throws OverflowException when they do not fit. For example, a minimum of -200 on
                // a 1-byte index fails sbyte.Parse.
                string minValue = intDataType.Constraints.Item.Min.ToString();
                string maxValue = intDataType.Constraints.Item.Max.ToString();
                // The try covers both parsing and creation. Any OverflowException from sbyte,
                // Int16 or Int32 parsing is turned into InvalidDataDefinitionException below. An
                // unsupported width throws InvalidDataDefinitionException directly and passes
                // through the catch unchanged.
                try
                {
                    #region Index Definition & Creation
                    // Only widths of 1, 2 and 4 bytes are accepted. Any other width throws, and
                    // the index is dropped by the caller.
                    switch (indexNode.NoOfBytes)
                    {
                        // A 1-byte signed index maps to DataTypeDefinition.Byte, and both limits
                        // must lie in -128..127. A maximum of 200 overflows sbyte.Parse, and the
                        // definition is dropped.
                        case 1:
                            scalarType = DataTypeDefinition.Byte;
                            sbyte minValue_sbyte = sbyte.Parse(minValue);
                            sbyte maxValue_sbyte = sbyte.Parse(maxValue);

                            baseDataTypeConstraint =
                                new IndexIntegerRangeConstraint()
                                {
                                    MinValue = minValue_sbyte,
                                    MaxValue = maxValue_sbyte
                                };

                            break;
                        // For the short width, both limits must lie in -32768..32767.
                        case DataClientConstants.SHORT_BYTES_LENGTH:
                            scalarType = DataTypeDefinition.Short;
                            Int16 minValue_Int16 = Int16.Parse(minValue);
                            Int16 maxValue_Int16 = Int16.Parse(maxValue);

                            baseDataTypeConstraint =
                                new IndexIntegerRangeConstraint()
                                {
                                    MinValue = minValue_Int16,
                                    MaxValue = maxValue_Int16
                                };

                            break;
                        // For the integer width, both limits must fit Int32, that is
                        // -2147483648..2147483647.
                        case DataClientConstants.INTEGER_BYTES_LENGTH:
                            scalarType = DataTypeDefinition.Integer;
                            Int32 minValue_Int32 = Int32.Parse(minValue);
                            Int32 maxValue_Int32 = Int32.Parse(maxValue);

                            baseDataTypeConstraint =
                                new IndexIntegerRangeConstraint()
                                {
                                    MinValue = minValue_Int32,
                                    MaxValue = maxValue_Int32
                                };
                            break;
                        default:
                            // Widths outside the three cases throw before any index is created.
                            // The message carries the width and the index name, so the definition
                            // can be located.
                            throw new InvalidDataDefinitionException(string.Format(
                                "The NoOfBytes value : {0}, declared for the integer data type : {1} is invalid.",
                                indexNode.NoOfBytes, indexNode.NAME));
                    }

                    #endregion

                    // Built only after the switch succeeded, so the index always carries the
                    // scalar type and range that match its width.
                    ActuatorIndex actuatorIndex = new ActuatorIndex()
                    {
                        ID = indexNode.ID,
                        ObjectID = objectID,
                        AssetID = assetID,
                        FileID = fileID,
                        Name = indexNode.NAME,
                        Length = indexNode.NoOfBytes,
                        IndexDataType = scalarType,
                        BaseDataTypeConstraint = baseDataTypeConstraint,
                        IsDynamic = isDynamic,
                        IsReadOnly = readOnly
                    };

                    actuatorIndexCollection.Add(actuatorIndex);

                }
                catch (OverflowException exe)
                {
                    // The overflow is logged in full first, and the new exception keeps it as the
                    // inner exception.
                    LogWriter.Write(exe);
                    throw new InvalidDataDefinitionException(
                        "Range defined for the integer is not within the defined bytes length.", exe);
                }
            }
            else if (indexNode.DataType.Item is DataTypeUnsignedIntegerDataType)
            {
                DataTypeUnsignedIntegerDataType uintDataType =
                               (DataTypeUnsignedIntegerDataType)indexNode.DataType.Item;

                // Unsigned limits are checked the same way. A negative minimum or a value above
                // the width's maximum overflows during parsing.
                string minValue = uintDataType.Constraints.Item.Min.ToString();
                string maxValue = uintDataType.Constraints.Item.Max.ToString();

                try
                {
                    #region Index Definition & Creation
                    switch (indexNode.NoOfBytes)
                    {
                        // A 1-byte unsigned index maps to UnSignedByte, and both limits must lie
                        // in 0..255, so a maximum of 300 ends in InvalidDataDefinitionException.
                        case 1:
                            scalarType = DataTypeDefinition.UnSignedByte;
                            byte minValue_Byte = Byte.Parse(minValue);
                            byte maxValue_Byte = Byte.Parse(maxValue);

                            baseDataTypeConstraint =
                                new IndexUIntegerRangeConstraint()
                                {
                                    MinValue = minValue_Byte,
                                    MaxValue = maxValue_Byte
                                };

                            break;
                        // For the unsigned short width, both limits must lie in 0..65535.
                        case DataClientConstants.SHORT_BYTES_LENGTH:
                            scalarType = DataTypeDefinition.UnSignedShort;
                            UInt16 minValue_UInt16 = UInt16.Parse(minValue);
                            UInt16 maxValue_UInt16 = UInt16.Parse(maxValue);

                            baseDataTypeConstraint =
                                new IndexUIntegerRangeConstraint()
                                {
                                    MinValue = minValue_UInt16,
                                    MaxValue = maxValue_UInt16
                                };

                            break;
                        // For the unsigned integer width, both limits must lie in 0..4294967295.
                        case DataClientConstants.INTEGER_BYTES_LENGTH:
                            scalarType = DataTypeDefinition.UnSignedInteger;
                            UInt32 minValue_UInt32 = UInt32.Parse(minValue);
                            UInt32 maxValue_UInt32 = UInt32.Parse(maxValue);

                            baseDataTypeConstraint =
                                new IndexUIntegerRangeConstraint()
                                {
                                    MinValue = minValue_UInt32,
                                    MaxValue = maxValue_UInt32
                                };
                            break;
                        default:
                            throw new InvalidDataDefinitionException(string.Format(
                                "The NoOfBytes value : {0}, declared for the integer data type : {1} is invalid.",
                                indexNode.NoOfBytes, indexNode.NAME));
                    }

                    #endregion

                    ActuatorIndex actuatorIndex = new ActuatorIndex()
                    {
                        ID = indexNode.ID,
                        ObjectID = objectID,
                        AssetID = assetID,
                        FileID = fileID,
                        Name = indexNode.NAME,
                        Length = indexNode.NoOfBytes,
                        IndexDataType = scalarType,
                        BaseDataTypeConstraint = baseDataTypeConstraint,
                        IsDynamic = isDynamic,
                        IsReadOnly = readOnly
                    };

                    actuatorIndexCollection.Add(actuatorIndex);

                }
                catch (OverflowException exe)
                {
                    LogWriter.Write(exe);
                    throw new InvalidDataDefinitionException(
                        "Range defined for the integer is not within the defined bytes length.", exe);
                }
            }
            #endregion

            // Assigned only when nothing was thrown, so a failing definition never hands back a
            // partial list.
            actuatorIndexCollectionRef = actuatorIndexCollection;
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'CreateActuatorIndex'.");
        }
        #endregion
        #region DATALOG EXTRACTION ACTIVITIES
        /// <summary>
        /// Builds one DataLoggerSection per section in the UI definition's data logger collection.
        /// Each section holds the log models it defines, in a fixed order: event logs, generic
        /// graph viewers, settings logs, at most one Bluetooth log, then misc-and-maintenance logs.
        /// The method also returns the collection's localized header for the UI model. Nothing on
        /// this path swallows an error, so one failing log aborts the whole configuration-model
        /// build.
        /// </summary>
        private static void ExtractDataLoggerSections(Actuator actuatorData, DataModel dataModel,
            out string rootHeaderDisplayName, out ICollection<DataLoggerSection> dataLoggerSections)
        {
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'ExtractDataLoggerSections'.");
            // Set before the early return so callers always get a non-null header, which is empty
            // when the file has no collection.
            rootHeaderDisplayName = string.Empty;

            // A file without a data logger section collection yields an empty list and an empty
            // header name, never null.
            if (actuatorData.UIDefinition.ConfigNodeLevel1.DataLoggerSectionCollection == null)
            {
                dataLoggerSections = new List<DataLoggerSection>();
                return;
            }

            // UIDefinition and ConfigNodeLevel1 were already dereferenced in the check above, so
            // they must be present. Only the section collection itself is optional.
            ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollection loggerSecConNode = actuatorData.UIDefinition.ConfigNodeLevel1.DataLoggerSectionCollection;

            string rootHeaderKey = string.Empty;
            // The header key is read here, but only the localized text leaves the method.
            GetCultureSpecificInfo(loggerSecConNode.CS_DATA_LOGGER_SECTION_COLLECTION_HEADER, out rootHeaderKey, out rootHeaderDisplayName); 
            
            #region STEP 0 : Instantiate list to be returned.
            dataLoggerSections = new List<DataLoggerSection>();
            #endregion

            #region STEP 1 : If data logger section is not defined, return.
            // A collection that has a header but no sections still sets the header name, and
            // returns an empty list.
            if (loggerSecConNode.DataLoggerSection == null || loggerSecConNode.DataLoggerSection.Length == 0)
            {
                // No data log sections defined in the ADF. Simple return.
                LogWriter.Write(LogWriter.Level.Low, "Exit function 'ExtractDataLoggerEntries'.");
                return;
            }
            #endregion

            #region STEP 2 : Loop through each configuration node valid data logger sections and extract each data log entry.

            // Declared outside the loop and overwritten by every section before it is used, so no
            // section takes another section's name.
            string sectionDisplayID=string.Empty, secDisplayName=string.Empty;
            foreach (ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSection logSecNode in loggerSecConNode.DataLoggerSection)
            {
                // The section's asset reference is converted with the same 16-bit reading used for
                // asset IDs, so it can be compared with the IDs in the data model.
                UInt16 assetId = CustomBitConverter.ToUInt16(logSecNode.AssetReference, 0);
                GetCultureSpecificInfo(logSecNode.CS_DATA_LOGGER_SECTION_HEADER, out sectionDisplayID, out secDisplayName);

                #region STEP 2.A : Create a list of all the data logs.
                // A new list for each section, so log models never carry over from one section
                // into the next.
                List<DataLoggerBaseModel> dataLoggerModels = new List<DataLoggerBaseModel>();
                
                // Express the variables to holder the process data.
                string key = null, displayName=string.Empty;

                // ************ START - EVENT LOG BLOCK (Use non-generic view) ************
              #region EventLog
                if (logSecNode.UIDefinition.EventLog != null)
                {
                    // Each event log node becomes one event model. Its ID and name come from the
                    // display string of its logger details.
                    foreach (ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLog eventNode in logSecNode.UIDefinition.EventLog)
                    {
                        GetCultureSpecificInfo(eventNode.DataLoggerDetails.CS_DISPLAY_ID, out key, out displayName);

                        // DataLoggerID holds the display key, not a number, and LogType records
                        // which kind of model is built for this entry.
                        DataLoggerEntry eventLogEntry = new DataLoggerEntry()
                        {
                            DataLoggerDisplayName = displayName,
                            DataLoggerID = key,
                            ModuleID = eventNode.DataLoggerDetails.ModuleID,
                            LogType = DataLoggerType.Event
                        };

                        DataLoggerBaseModel eventModel = null;
                        // Every event log in a section receives the same list of available digital
                        // field reference IDs from the section's UI definition.
                        CreateEventLogViewModel(eventLogEntry, eventNode, logSecNode.UIDefinition.EventLogAvailableDigitalFieldRefIDs, out eventModel);
                        dataLoggerModels.Add(eventModel);
                    }
                }
              #endregion

                // ************ START - Data - Log Viewer BLOCK (Use generic view) ************
              #region DataLogView
                if (logSecNode.UIDefinition.DataLogViewer != null)
                {

                    // Each viewer becomes one generic graph model built by
                    // CreateGenericDataLogViewModel.
                    foreach (ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionDataLogViewer genericViewer in logSecNode.UIDefinition.DataLogViewer)
                    {
                        GetCultureSpecificInfo(genericViewer.DataLoggerDetails.CS_DISPLAY_ID, out key, out displayName);

                        DataLoggerEntry genericLogEntry = new DataLoggerEntry()
                        {
                            DataLoggerDisplayName = displayName,
                            DataLoggerID = key,
                            ModuleID = genericViewer.DataLoggerDetails.ModuleID,
                            LogType = DataLoggerType.Generic
                        };

                        DataLoggerBaseModel genericModel = null;
                        CreateGenericDataLogViewModel(genericLogEntry, genericViewer, out genericModel);
                        dataLoggerModels.Add(genericModel);
                    }
                }
              #endregion
                // ************END - Data - Log Viewer BLOCK (Use generic view) ************

                // ************ START - SETTINGS LOG BLOCK (Use non-generic view) ************
              #region SettingsLog
                if (logSecNode.UIDefinition.SettingsLog != null)
                {

                    foreach (ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionSettingsLog settingsNode in logSecNode.UIDefinition.SettingsLog)
                    {
                        GetCultureSpecificInfo(settingsNode.DataLoggerDetails.CS_DISPLAY_ID, out key, out displayName);

                        DataLoggerEntry settingsLogEntry = new DataLoggerEntry()
                        {
                            DataLoggerDisplayName = displayName,
                            DataLoggerID = key,
                            ModuleID = settingsNode.DataLoggerDetails.ModuleID,
                            LogType = DataLoggerType.Settings
                        };

                        List<SettingsEntry> settingsParameters = new List<SettingsEntry>();
                        // SettingsParameter is enumerated without a null check, so a settings log
                        // with no parameter element throws here and aborts the build.
                        foreach (ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionSettingsLogSettingsParameter settingParamNode in settingsNode.SettingsParameter)
                        {
                            string paramKey = string.Empty, paramDisplayName=string.Empty;
                            GetCultureSpecificInfo(settingParamNode.CS_DISPLAY_NAME, out paramKey,out paramDisplayName);
                            
                            ActuatorIndex indexReference;
                            // A settings parameter that points to an unknown index is skipped.
                            GetIndexReference(dataModel, settingParamNode.IndexReferencing, out indexReference);
                            if (indexReference == null)
                            {
                                continue;
                            }
                            // Each settings entry gets its own clone of the index, so values shown
                            // in the log do not share state with the live data model.
                            SettingsEntry settEntry = new SettingsEntry((indexReference.Clone() as ActuatorIndex), paramDisplayName);
                            // Parameters keep file order, minus any whose index could not be
                            // found.
                            settingsParameters.Add(settEntry);
                        }

                        // A settings log is added even when every parameter was skipped, which
                        // gives a model with an empty parameter list.
                        DataLoggerBaseModel settingsModel =
                            new SettingsDataLoggerBaseModel(settingsLogEntry, settingsParameters);
                        dataLoggerModels.Add(settingsModel);
                    }
                }
              #endregion

                // ************ START - BLUETOOTH LOG BLOCK (Use non-generic view) ************
              #region BluetoothLog
                if (logSecNode.UIDefinition.BluetoothLog != null)
                {
                    // BluetoothLog is a single element, not an array, so each section holds at
                    // most one Bluetooth model.
                    ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionBluetoothLog bluetoothLogNode
                        = logSecNode.UIDefinition.BluetoothLog;

                    GetCultureSpecificInfo(bluetoothLogNode.DataLoggerDetails.CS_DISPLAY_ID, out key, out displayName);

                    DataLoggerEntry bluetoothLogEntry = new DataLoggerEntry()
                    {
                        DataLoggerDisplayName = displayName,
                        DataLoggerID = key,
                        ModuleID = bluetoothLogNode.DataLoggerDetails.ModuleID,
                        LogType = DataLoggerType.Bluetooth
                    };

                    // The Bluetooth model is built from the entry alone. No fields or views are
                    // parsed for it.
                    DataLoggerBaseModel bluetoothModel = new BluetoothDataLoggerBaseModel(bluetoothLogEntry);
                    dataLoggerModels.Add(bluetoothModel);
                }
              #endregion

              #region Misc And MaintenanceLog
                if (logSecNode.UIDefinition.MiscellaneousAndMaintenanceLog != null)
                {

                    foreach (ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionMiscellaneousAndMaintenanceLog miscAndMaintenanceViewer in logSecNode.UIDefinition.MiscellaneousAndMaintenanceLog)
                    {
                        // The display key and name come from the log's UI definition, not from a
                        // DataLoggerDetails node as for the other log kinds.
                        GetCultureSpecificInfo(miscAndMaintenanceViewer.UIDefinition.CS_CONFIG_NODE_ID, out key, out displayName);

                        DataLoggerEntry miscAndMaintenanceLogEntry = new DataLoggerEntry()
                        {
                            DataLoggerDisplayName = displayName,
                            DataLoggerID = key,
                            ModuleID = 6,           //Hard Coded to module ID 6 to fetch records.
                            LogType = DataLoggerType.MiscData
                        };

                        DataLoggerBaseModel miscAndMaintenanceModel = null;
                        // The log's data fields and parameter groups are both parsed inside this
                        // call.
                        CreateMiscAndMaintenanceLogViewModel(miscAndMaintenanceLogEntry, miscAndMaintenanceViewer, out miscAndMaintenanceModel);
                        dataLoggerModels.Add(miscAndMaintenanceModel);

                    }
                }
              #endregion
                #endregion

                #region STEP 2.B : Create DataLoggerSection and add to the collection.
                // The section gets its display key, the converted asset ID, the localized name and
                // the models gathered above. A section that defines no logs is still added, with
                // an empty list.
                DataLoggerSection section = new DataLoggerSection(sectionDisplayID, assetId, secDisplayName, dataLoggerModels);
                dataLoggerSections.Add(section);
                #endregion
            }
            #endregion
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'ExtractDataLoggerEntries'.");
        }

        /// <summary>
        /// Builds a misc-and-maintenance log model in two passes: first the data fields from the
        /// log's data definition, then the parameter groups from its UI definition. The second pass
        /// looks up each parameter's field on the model created by the first pass, so the two
        /// passes cannot be swapped.
        /// </summary>
        private static void CreateMiscAndMaintenanceLogViewModel(DataLoggerEntry dataLoggerEntry,
            ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionMiscellaneousAndMaintenanceLog miscellaneousAndMaintenanceLogSection,
            out Dorrero.InsightII.DataClient.Models.DataLoggers.DataLoggerBaseModel dataLoggerBaseModel)
        {
            #region Build data Field Collection
            ICollection<DataLogField> dataFieldCollection = null;
            CreateDataLogFieldCollection(miscellaneousAndMaintenanceLogSection, out dataFieldCollection);
            // The model is created with its fields before any group exists, because GetDataLogRef
            // reads those fields.
            dataLoggerBaseModel = new MiscAndMaintenanceDataLoggerBaseModel(dataLoggerEntry, dataFieldCollection);

            #region Build Parameter Groups Collection
            ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionMiscellaneousAndMaintenanceLogUIDefinition misclogUiDefinitionBlock = miscellaneousAndMaintenanceLogSection.UIDefinition;
            MiscAndMaintenanceParameterGroups miscAndMaintenanceParamGroupsObj = null;
            // The group array is passed on as it is. If it is null, the foreach in
            // CreateMiscLogParameterGroupsObject throws and aborts the build.
            MiscLogParameterGroupCollectionMiscLogParameterGroup[] paramGroupsEntry = misclogUiDefinitionBlock.MiscLogParameterGroupCollection;
            // The field collection must exist before the parameter groups are built, because each
            // parameter resolves its field through GetDataLogRef on the model created above.
            CreateMiscLogParameterGroupsObject(dataLoggerBaseModel, paramGroupsEntry, out miscAndMaintenanceParamGroupsObj);
            (dataLoggerBaseModel as MiscAndMaintenanceDataLoggerBaseModel).SetParamGoupsCollection(miscAndMaintenanceParamGroupsObj);
            #endregion

            #endregion
        }
        /// <summary>
        /// Builds every misc-log parameter group in file order and keeps only the non-empty ones,
        /// wrapped in a read-only collection.
        /// </summary>
        private static void CreateMiscLogParameterGroupsObject(Dorrero.InsightII.DataClient.Models.DataLoggers.DataLoggerBaseModel dataLoggerBaseModel, MiscLogParameterGroupCollectionMiscLogParameterGroup[] paramGroupsEntry, out MiscAndMaintenanceParameterGroups paramGroups)
        {
            List<MiscAndMaintenanceParameterGroup> paramGroupsCollection = new List<MiscAndMaintenanceParameterGroup>();
            
            foreach (MiscLogParameterGroupCollectionMiscLogParameterGroup paramGroupEntry in paramGroupsEntry)
            {
                MiscAndMaintenanceParameterGroup paramGroup = null;
                CreateMiscLogParameterGroupObject(dataLoggerBaseModel, paramGroupEntry, out paramGroup);
                // Groups whose parameters are all missing are left out, so the UI never shows an
                // empty group.
                if (paramGroup != null && paramGroup.ParameterCollection.Count() != 0)
                {
                    paramGroupsCollection.Add(paramGroup);
                }
            }
            
            // AsReadOnly wraps the list, so nothing can be added to or removed from the collection
            // through the object handed out.
            paramGroups = new MiscAndMaintenanceParameterGroups()
            {
                MiscAndMaintenanceParameterGroupCollection = paramGroupsCollection.AsReadOnly()
            };
        }

        /// <summary>
        /// Builds one misc-log group from its localized name and one parameter per entry, each
        /// resolved against the model's data fields.
        /// </summary>
        private static void CreateMiscLogParameterGroupObject(DataLoggerBaseModel dataLoggerBaseModel, MiscLogParameterGroupCollectionMiscLogParameterGroup paramGroupEntry, out MiscAndMaintenanceParameterGroup paramGroup)
        {
            string groupNameKey = string.Empty, groupNameString = string.Empty;
            GetCultureSpecificInfo(paramGroupEntry.CS_GROUP_NAME_ID, out groupNameKey, out groupNameString);

            List<MiscAndMaintenanceParameter> parameterCollection = new List<MiscAndMaintenanceParameter>();
            foreach (MiscLogParameterGroupCollectionMiscLogParameterGroupParameter paramEntry in paramGroupEntry.ParameterCollection)
            {
                MiscAndMaintenanceParameter param = null;
                CreateMiscLogParameterObject(dataLoggerBaseModel, paramEntry, out param);
                // Unlike configuration parameters, a failure here is not caught. An invalid
                // misc-log parameter stops the whole model build.
                parameterCollection.Add(param);
            }
            // The group keeps both the key from the file and the localized name.
            paramGroup = new MiscAndMaintenanceParameterGroup(groupNameKey, groupNameString, parameterCollection);
        }

        /// <summary>
        /// Builds one misc-log parameter: localized name, view login level, the data field it
        /// refers to, and an optional scaling factor and decimal-place count that only numeric
        /// fields may carry. A violation throws InvalidParameterDefinitionException straight out of
        /// the build.
        /// </summary>
        private static void CreateMiscLogParameterObject(DataLoggerBaseModel dataLoggerBaseModel, MiscLogParameterGroupCollectionMiscLogParameterGroupParameter parameterEntry, out MiscAndMaintenanceParameter param)
        {
            string displayNameKey = string.Empty, displayNameCS = string.Empty;
            GetCultureSpecificInfo(parameterEntry.CS_DISPLAY_NAME_ID, out displayNameKey, out displayNameCS);
            // The view level is converted by member name alone, with no special case for Read as
            // in CreateParameter. A name that LoginLevel does not define makes Enum.Parse throw.
            LoginLevel viewLoginLevel=GetEnum<LoginLevel>(parameterEntry.ViewLoginLevel.ToString());

            // The field found here supplies the data type tested below and also becomes the
            // parameter's data source.
            DataLogField logViewReference = (dataLoggerBaseModel as MiscAndMaintenanceDataLoggerBaseModel).GetDataLogRef(parameterEntry.MiscLogParameterDataReference);

            // This flag is true for the boolean, string and hex-string types. Those are the types
            // that reject a scaling factor or a decimal-place count below.
            bool isNonNumericType = logViewReference.FieldDataType == Dorrero.InsightII.Interfaces.DataTypeDefinition.Boolean ||
                logViewReference.FieldDataType == Dorrero.InsightII.Interfaces.DataTypeDefinition.String ||
                logViewReference.FieldDataType == Dorrero.InsightII.Interfaces.DataTypeDefinition.HexString;

            Nullable<float> scalingFactor = null;
            Nullable<int> noOfDecimalPlaces = null;

            #region STEP 3 : Check for scaling factor.
            if (parameterEntry.ScalingFactorSpecified)
            {
                if (isNonNumericType)
                {
                    // If scaling or no of decimal places has been specified for a string parameter
                    // throw exception and handle approproately.
                    // No valid scenario for this case.
                    throw new InvalidParameterDefinitionException(
                        string.Format("Parameter ID : {0}. Cannot assign scaling factor to non-integer type parameters", displayNameKey));
                }
                // A zero scaling factor is treated as absent and logged, rather than collapsing
                // every value to zero.
                if (parameterEntry.ScalingFactor == 0.0f)
                {
                    scalingFactor = null;
                    LogWriter.Write(LogWriter.Level.High, "Scaling factor entry of '0' value found. The same has been skipped.");
                }
                else
                {
                    scalingFactor = parameterEntry.ScalingFactor;
                }

            }
            if (parameterEntry.NumberOfDecimalPlacesSpecified)
            {
                if (isNonNumericType)
                {
                    // If scaling or no of decimal places has been specified for a string parameter
                    // throw exception and handle approproately.
                    // No valid scenario for this case.
                    throw new InvalidParameterDefinitionException(
                        string.Format("Parameter ID : {0}. Cannot assign No of places factor to non-integer type parameters", displayNameKey));
                }
                // Decimal places are taken as given. A count of 0 is valid and is not treated as
                // absent, unlike a zero scaling factor.
                noOfDecimalPlaces = parameterEntry.NumberOfDecimalPlaces;
            }
            #endregion

            // Only the localized display name is stored. The key is used in error messages only.
            param = new MiscAndMaintenanceParameter(logViewReference, displayNameCS, viewLoginLevel, scalingFactor, noOfDecimalPlaces);
        }


        /// <summary>
        /// Turns each data entry of the misc log's data definition into DataLogField objects, using
        /// the same type rules as index parsing. Booleans give one field per bit, strings and hex
        /// strings give one field each, and signed or unsigned integers of a supported width give
        /// one field. There is no per-entry try here, so one bad entry throws out of this method
        /// and aborts the whole configuration-model build.
        /// </summary>
        private static void CreateDataLogFieldCollection(
            ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionMiscellaneousAndMaintenanceLog miscellaneousAndMaintenanceLogSection,
            out ICollection<DataLogField> dataLogFieldCollection)
        {
            List<DataLogField> dataFieldCollection = new List<DataLogField>();

            #region STEP 0 : define constraining parameters for the field data type.
            // As with indices, the type and constraint variables are reassigned by each branch. A
            // data entry of an unknown type adds no field.
            Dorrero.InsightII.Interfaces.DataTypeDefinition scalarType = Dorrero.InsightII.Interfaces.DataTypeDefinition.Integer;
            IIndexConstraint baseDataTypeConstraint = null;
            #endregion
            
            #region  STEP 1 : Set base data type constraints.

            // DataDefinition and DataEntryCollection are read without null checks, so every misc
            // log must define them.
            foreach (ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionMiscellaneousAndMaintenanceLogDataDefinitionDataEntry dataEntry in miscellaneousAndMaintenanceLogSection.DataDefinition.DataEntryCollection)
            {
                #region BOOLEAN DATA TYPE CHECK
                if (dataEntry.DataType.Item is DataTypeBooleanDataType)
                {
                    DataTypeBooleanDataType dataBoolType = (DataTypeBooleanDataType)dataEntry.DataType.Item;
                    scalarType = Dorrero.InsightII.Interfaces.DataTypeDefinition.Boolean;

                    // Boolean data entries expand into one field per bit, all sharing the entry's
                    // field ID and module ID.
                    foreach (DataTypeBooleanDataTypeBooleanEntry booleanEntry in dataBoolType.BooleanCollection)
                    {
                        // The same zero-based bound as for indices. This exception is not caught
                        // anywhere between here and the caller of the configuration-model build.
                        if (booleanEntry.ByteIndex >= dataEntry.NoOfBytes)
                        {
                            throw new InvalidDataDefinitionException(
                                string.Format("The zero based 'booleanByteIndex' : {0}, " +
                                "value exceeds/equals the defined index length field : {1}.",
                                booleanEntry.ByteIndex, dataEntry.NoOfBytes));
                        }

                        baseDataTypeConstraint =
                                new IndexBooleanConstraint()
                                {
                                    BitIndex = booleanEntry.BitIndex,
                                    ByteIndex = booleanEntry.ByteIndex
                                };


                        // Each bit field uses the bit name as Name and the entry's byte count as
                        // Length, while the field and module IDs repeat across the bits.
                        DataLogField dataField = new DataLogField()
                        {
                            ID = dataEntry.DataFieldID,
                            ModuleID = dataEntry.ModuleID,
                            Name = booleanEntry.INDEX_BIT_NAME,
                            Length = dataEntry.NoOfBytes,
                            FieldDataType = scalarType,
                            BaseDataTypeConstraint = baseDataTypeConstraint
                        };

                        dataFieldCollection.Add(dataField);
                    }
                }
                #endregion


                #region STRING DATA TYPE CHECK
                else if (dataEntry.DataType.Item is DataTypeStringDataType)
                {
                    scalarType = Dorrero.InsightII.Interfaces.DataTypeDefinition.String;
                    DataTypeStringDataType stringDataType = (DataTypeStringDataType)dataEntry.DataType.Item;

                    if (stringDataType.Constraints != null)
                    {
                        baseDataTypeConstraint = new IndexStringConstraint()
                        {
                            InvalidCharacters =
                                stringDataType.Constraints.Item.InvalidCharacters,
                            IsNullAllowed = stringDataType.Constraints.Item.IsNullAllowed,
                            MaxLength = dataEntry.NoOfBytes
                        };
                    }
                    else
                    {
                        baseDataTypeConstraint = new IndexStringConstraint()
                        {
                            InvalidCharacters = null,
                            IsNullAllowed = true,
                            MaxLength = dataEntry.NoOfBytes
                        };
                    }


                    // A string entry yields one field named after the entry.
                    DataLogField dataField = new DataLogField()
                    {
                        ID = dataEntry.DataFieldID,
                        ModuleID = dataEntry.ModuleID,
                        Name = dataEntry.Name,
                        Length = dataEntry.NoOfBytes,
                        FieldDataType = scalarType,
                        BaseDataTypeConstraint = baseDataTypeConstraint,
                    };

                    dataFieldCollection.Add(dataField);
                }
                #endregion


                #region HEX STRING DATA TYPE CHECK
                else if (dataEntry.DataType.Item is DataTypeHexStringDataType)
                {
                    scalarType = Dorrero.InsightII.Interfaces.DataTypeDefinition.HexString;
                    DataTypeHexStringDataType stringDataType = (DataTypeHexStringDataType)dataEntry.DataType.Item;

                    if (stringDataType.Constraints != null)
                    {
                        // As for hex-string indices, only IsNullAllowed is read from the file's
                        // constraints.
                        baseDataTypeConstraint = new IndexHexStringConstraint()
                        {

                            IsNullAllowed = stringDataType.Constraints.Item.IsNullAllowed,
                            MaxLength = dataEntry.NoOfBytes
                        };
                    }
                    else
                    {
                        baseDataTypeConstraint = new IndexStringConstraint()
                        {
                            IsNullAllowed = true,
                            MaxLength = dataEntry.NoOfBytes
                        };
                    }


                    DataLogField dataField = new DataLogField()
                    {
                        ID = dataEntry.DataFieldID,
                        ModuleID = dataEntry.ModuleID,
                        Name = dataEntry.Name,
                        Length = dataEntry.NoOfBytes,
                        FieldDataType = scalarType,
                        BaseDataTypeConstraint = baseDataTypeConstraint,
                    };

                    dataFieldCollection.Add(dataField);
                }
                #endregion

                #region NUMERIC DATA TYPE CHECK
                else
                {

                    #region SIGNED INTEGER DATA TYPE CHECK
                    // Inside the numeric branch, only signed and unsigned integer items produce a
                    // field. Any other item leaves the entry without a field.
                    if (dataEntry.DataType.Item is DataTypeIntegerDataType)
                    {
                        DataTypeIntegerDataType intDataType =
                            (DataTypeIntegerDataType)dataEntry.DataType.Item;

                        string minValue = intDataType.Constraints.Item.Min.ToString();
                        string maxValue = intDataType.Constraints.Item.Max.ToString();
                        // Parse overflow is turned into InvalidDataDefinitionException, as in
                        // index parsing. Widths other than the three cases throw that exception
                        // directly.
                        try
                        {
                            #region Index Definition & Creation
                            switch (dataEntry.NoOfBytes)
                            {
                                case 1:
                                    scalarType = Dorrero.InsightII.Interfaces.DataTypeDefinition.Byte;
                                    // A 1-byte signed field needs both limits in -128..127.
                                    sbyte minValue_sbyte = sbyte.Parse(minValue);
                                    sbyte maxValue_sbyte = sbyte.Parse(maxValue);

                                    baseDataTypeConstraint =
                                        new IndexIntegerRangeConstraint()
                                        {
                                            MinValue = minValue_sbyte,
                                            MaxValue = maxValue_sbyte
                                        };

                                    break;
                                case DataClientConstants.SHORT_BYTES_LENGTH:
                                    scalarType = Dorrero.InsightII.Interfaces.DataTypeDefinition.Short;
                                    Int16 minValue_Int16 = Int16.Parse(minValue);
                                    Int16 maxValue_Int16 = Int16.Parse(maxValue);

                                    baseDataTypeConstraint =
                                        new IndexIntegerRangeConstraint()
                                        {
                                            MinValue = minValue_Int16,
                                            MaxValue = maxValue_Int16
                                        };

                                    break;
                                case DataClientConstants.INTEGER_BYTES_LENGTH:
                                    scalarType = Dorrero.InsightII.Interfaces.DataTypeDefinition.Integer;
                                    Int32 minValue_Int32 = Int32.Parse(minValue);
                                    Int32 maxValue_Int32 = Int32.Parse(maxValue);

                                    baseDataTypeConstraint =
                                        new IndexIntegerRangeConstraint()
                                        {
                                            MinValue = minValue_Int32,
                                            MaxValue = maxValue_Int32
                                        };
                                    break;
                                default:
                                    throw new InvalidDataDefinitionException(string.Format(
                                        "The NoOfBytes value : {0}, declared for the integer data type : {1} is invalid.",
                                        dataEntry.NoOfBytes, dataEntry.Name));
                            }

                            #endregion

                            DataLogField dataField = new DataLogField()
                            {
                                ID = dataEntry.DataFieldID,
                                ModuleID = dataEntry.ModuleID,
                                Name = dataEntry.Name,
                                Length = dataEntry.NoOfBytes,
                                FieldDataType = scalarType,
                                BaseDataTypeConstraint = baseDataTypeConstraint
                            };

                            dataFieldCollection.Add(dataField);

                        }
                        catch (OverflowException exe)
                        {
                            LogWriter.Write(exe);
                            throw new InvalidDataDefinitionException(
                                "Range defined for the integer is not within the defined bytes length.", exe);
                        }
                    }
                    #endregion

                    #region UNSIGNED INTEGER DATA TYPE CHECK
                    else if (dataEntry.DataType.Item is DataTypeUnsignedIntegerDataType)
                    {
                        DataTypeUnsignedIntegerDataType uintDataType =
                                       (DataTypeUnsignedIntegerDataType)dataEntry.DataType.Item;

                        string minValue = uintDataType.Constraints.Item.Min.ToString();
                        string maxValue = uintDataType.Constraints.Item.Max.ToString();

                        try
                        {
                            #region Index Definition & Creation
                            switch (dataEntry.NoOfBytes)
                            {
                                case 1:
                                    scalarType = Dorrero.InsightII.Interfaces.DataTypeDefinition.UnSignedByte;
                                    // A 1-byte unsigned field needs both limits in 0..255.
                                    byte minValue_Byte = Byte.Parse(minValue);
                                    byte maxValue_Byte = Byte.Parse(maxValue);

                                    baseDataTypeConstraint =
                                        new IndexUIntegerRangeConstraint()
                                        {
                                            MinValue = minValue_Byte,
                                            MaxValue = maxValue_Byte
                                        };

                                    break;
                                case DataClientConstants.SHORT_BYTES_LENGTH:
                                    scalarType = Dorrero.InsightII.Interfaces.DataTypeDefinition.UnSignedShort;
                                    UInt16 minValue_UInt16 = UInt16.Parse(minValue);
                                    UInt16 maxValue_UInt16 = UInt16.Parse(maxValue);

                                    baseDataTypeConstraint =
                                        new IndexUIntegerRangeConstraint()
                                        {
                                            MinValue = minValue_UInt16,
                                            MaxValue = maxValue_UInt16
                                        };

                                    break;
                                case DataClientConstants.INTEGER_BYTES_LENGTH:
                                    scalarType = Dorrero.InsightII.Interfaces.DataTypeDefinition.UnSignedInteger;
                                    UInt32 minValue_UInt32 = UInt32.Parse(minValue);
                                    UInt32 maxValue_UInt32 = UInt32.Parse(maxValue);

                                    baseDataTypeConstraint =
                                        new IndexUIntegerRangeConstraint()
                                        {
                                            MinValue = minValue_UInt32,
                                            MaxValue = maxValue_UInt32
                                        };
                                    break;
                                default:
                                    throw new InvalidDataDefinitionException(string.Format(
                                        "The NoOfBytes value : {0}, declared for the integer data type : {1} is invalid.",
                                        dataEntry.NoOfBytes, dataEntry.Name));
                            }

                            #endregion

                            DataLogField dataField = new DataLogField()
                            {
                                ID = dataEntry.DataFieldID,
                                ModuleID = dataEntry.ModuleID,
                                Name = dataEntry.Name,
                                Length = dataEntry.NoOfBytes,
                                FieldDataType = scalarType,
                                BaseDataTypeConstraint = baseDataTypeConstraint
                            };

                            dataFieldCollection.Add(dataField);

                        }
                        catch (OverflowException exe)
                        {
                            LogWriter.Write(exe);
                            throw new InvalidDataDefinitionException(
                                "Range defined for the integer is not within the defined bytes length.", exe);
                        }
                    }
                    #endregion
                }
                #endregion

            }
            #endregion

            // The field list keeps entry order, with boolean entries expanded in place.
            dataLogFieldCollection = dataFieldCollection;
        }


        /// <summary>
        /// Builds an event log model. Digital and analog events are parsed first into dictionaries
        /// keyed by display key. Snapshot parameter groups are built next, and their references
        /// look up events in those dictionaries, so the events must be parsed before the groups.
        /// The time-incorrect settings and the section's digital field IDs are passed through
        /// unchanged.
        /// </summary>
        private static void CreateEventLogViewModel(DataLoggerEntry dataLoggerEntry,
            ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLog eventLogSection,
            ushort[] availableDigitalFieldRefIDs,
            out DataLoggerBaseModel dataLoggerBaseModel)
        {
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'CreateEventLogViewModel'.");
            // Both maps are filled before any snapshot group is read, because groups find their
            // events by key.
            Dictionary<string, DigitalEvent> digitalEvnts = new Dictionary<string, DigitalEvent>();
            Dictionary<string, AnalogEvent> analogEvnts = new Dictionary<string, AnalogEvent>();
            List<EventParameterGroup> eventGroups;

            #region Digital Events

            // DigitalData, AnalogData and the snapshot groups are enumerated without null checks,
            // so each must be present in the file.
            foreach (ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataEvent digitalEventNode in eventLogSection.EventLoggerData.DigitalData)
            {
                DigitalEvent digitalEvent = null;
                GetDigitalEvent(digitalEventNode, out digitalEvent);
                // Events are keyed by their display key. A repeated key overwrites the earlier
                // event instead of throwing.
                digitalEvnts[digitalEvent.ID] = digitalEvent;
            }

            #endregion

            #region Analog Events

            foreach (ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataField analogEventNode in eventLogSection.EventLoggerData.AnalogData)
            {
                AnalogEvent analogEvent = null;
                GetAnalogEvent(analogEventNode, out analogEvent);
                analogEvnts[analogEvent.ID] = analogEvent;
            }

            #endregion

            #region Event Parameter Groups

            eventGroups = new List<EventParameterGroup>();
            // Groups keep file order. Each group is added even when none of its items matched an
            // event reference type.
            foreach (ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroup snapshotGroup in eventLogSection.EventSnapshot.EventParameterGroupCollection)
            {
                List<EventReference> eparams = new List<EventReference>();

                string groupDisplayKey = null;
                string groupDisplay = string.Empty;
                GetCultureSpecificInfo(snapshotGroup.CS_EVENT_GROUP_DISPLAY_ID, out groupDisplayKey, out groupDisplay);

                EventParameterGroup group;
                // Snapshot items other than analog or digital references are ignored.
                foreach (object reference in snapshotGroup.Items)
                {
                    string refDisplayKey = null;
                    string eventRefDisplayName = string.Empty;

                    if (reference is ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroupAnalogEventReference)
                    {
                        ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroupAnalogEventReference aref = reference as ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroupAnalogEventReference;
                        // The reference's own display text is used as the parameter name, so it
                        // can differ from the event's display name.
                        GetCultureSpecificInfo(aref.CS_DISPLAY_ID, out refDisplayKey, out eventRefDisplayName);
                        // The indexer throws KeyNotFoundException if a snapshot references an
                        // analog event that is not defined in the logger data.
                        AnalogEvent evnt = analogEvnts[aref.Event];
                        EventReference eParameter = new AnalogEventReference(eventRefDisplayName, evnt);
                        eparams.Add(eParameter);
                    }
                    else if (reference is ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroupDigitalEventReference)
                    {
                        ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroupDigitalEventReference dref = reference as ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroupDigitalEventReference;
                        GetCultureSpecificInfo(dref.CS_DISPLAY_ID, out refDisplayKey, out eventRefDisplayName);
                        // Likewise, a reference to an undefined digital event throws here.
                        DigitalEvent evnt = digitalEvnts[dref.Event];
                        EventReference eParameter = new DigitalEventReference(eventRefDisplayName, evnt);
                        eparams.Add(eParameter);
                    }
                }

                // The group's view ID is passed through unchanged.
                group = new EventParameterGroup(groupDisplayKey, groupDisplay, eparams, snapshotGroup.ViewID);
                eventGroups.Add(group);
            }

            #endregion

            // The dictionaries' Values collections are passed, so the events have no guaranteed
            // order, and only the last event for each repeated key remains.
            dataLoggerBaseModel = new EventDataLoggerBaseModel(dataLoggerEntry, eventGroups, digitalEvnts.Values, analogEvnts.Values,
                        eventLogSection.TimeIncorrectBitPositionSpecified, eventLogSection.TimeIncorrectBitPosition,
                        eventLogSection.TimeIncorrectFieldIDSpecified, eventLogSection.TimeIncorrectFieldID, availableDigitalFieldRefIDs);
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'CreateEventLogViewModel'.");
        }

        /// <summary>
        /// Builds one digital event from its node: localized key and name, bit position, and the
        /// field it is read from.
        /// </summary>
        private static void GetDigitalEvent(ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataEvent digitalEventEntry, out DigitalEvent digitalEvent)
        {
            LogWriter.Write(LogWriter.Level.Low, "Enter function 'GetDigitalEvent'.");

            string key=string.Empty, displayName=string.Empty;
            GetCultureSpecificInfo(digitalEventEntry.CS_EVENT_DISPLAY_ID, out key,out displayName);

            digitalEvent = new DigitalEvent()
            {
                BitPosition = digitalEventEntry.BitPosition,
                ID = key,
                DisplayName = displayName,
                FieldID = 7   //"Default Events"
            };


            // The Specified flag decides, not the value, so a specified field reference of 0 still
            // replaces the default of 7.
            if (digitalEventEntry.FieldReferenceIDSpecified)
            {
                digitalEvent.FieldID = digitalEventEntry.FieldReferenceID;
            }

            LogWriter.Write(LogWriter.Level.Low, "Exit function 'GetDigitalEvent'.");
        }

        /// <summary>
        /// Builds one analog event: localized key and name, field reference, value range, an
        /// optional chart and optional extra scaling.
        /// </summary>
        private static void GetAnalogEvent(ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataField analogEventEntry, out AnalogEvent analogEvent)
        {
            LogWriter.Write(LogWriter.Level.Low, "Enter function 'GetAnalogEvent'.");

            /* Get the display name for the analog event. */
            string key=string.Empty, displayName=string.Empty;
            GetCultureSpecificInfo(analogEventEntry.CS_FIELD_DISPLAY_ID, out key, out displayName);

            // Range is dereferenced without a null check when the event is created, so each analog
            // event must define one.
            ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataFieldRange range
                = analogEventEntry.Range;
            ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataFieldScalingInformation scalingInfo
             = analogEventEntry.ScalingInformation;
            IChart chart = null;

            #region Instantiate chart.
            // A plot type other than point or line leaves the chart null.
            if (analogEventEntry.PlotType.Item is PointChartPlot)
            {
                // The marker style is converted by member name from the schema value to
                // MarkerStyle, so both must use the same names.
                chart = new PointChart()
                {
                    MarkerSize = (analogEventEntry.PlotType.Item as PointChartPlot).MarkerSize,
                    MarkerStyle = GetEnum<MarkerStyle>((analogEventEntry.PlotType.Item as PointChartPlot).MarkerStyle.ToString())
                };
            }
            else if (analogEventEntry.PlotType.Item is LineChartPlot)
            {
                LineChartPlot lineChart = (analogEventEntry.PlotType.Item as LineChartPlot);
                chart = new LineChart()
                {
                    LineWidth = lineChart.LineWidth,
                    MarkerSize = lineChart.MarkerSize,
                    MarkerStyle = GetEnum<MarkerStyle>(lineChart.MarkerStyle.ToString())
                };
            }
            #endregion

            analogEvent = new AnalogEvent()
            {
                FieldReferenceID = analogEventEntry.FieldReferenceID,
                ID = key,
                DisplayName = displayName,
                RangeMinValue = range.Min,
                RangeMaxValue = range.Max,
                Chart = chart
            };
            if (scalingInfo != null)
            {
                // The extra scaling keeps the factor and decimal-place count from the file as
                // given.
                analogEvent.AdditionalScalingInformation = new ScaleInformation(scalingInfo.ScalingFactor, scalingInfo.NumberOfDecimalPlaces);
            }
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'GetAnalogEvent'.");
        }

        /// <summary>
        /// Builds a generic log model from one or two graph views. Each view is converted by
        /// GetGraphInstance with the same log entry.
        /// </summary>
        private static void CreateGenericDataLogViewModel(DataLoggerEntry dataLoggerEntry,
            ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionDataLogViewer genericLogSection,
            out DataLoggerBaseModel dataLoggerBaseModel)
        {
            LogWriter.Write(LogWriter.Level.Low, "Enter function 'CreateGenericDataLogViewModel'.");
            // graph1 is always assigned through the out argument below. graph2 starts null, so a
            // log with one view leaves the second slot empty.
            Graph graph1, graph2 = null;
            // The first view is required. A second view is optional, and any views past the second
            // are ignored.
            GetGraphInstance(dataLoggerEntry, genericLogSection.DataLogView[0], out graph1);
            
            // The test is equality with 2, so with three or more views only the first is built. An
            // empty DataLogView array has already thrown IndexOutOfRangeException above.
            if (genericLogSection.DataLogView.Length == 2)
            {
                GetGraphInstance(dataLoggerEntry, genericLogSection.DataLogView[1], out graph2);
            }
            
            Dorrero.InsightII.DataClient.Models.DataLoggers.GenericDataLogViewer.DataLogView dlView = new DataLogView()
            {
                GraphInstance1 = graph1,
                GraphInstance2 = graph2
            };
            dataLoggerBaseModel = new GenericDataLoggerBaseModel(dataLoggerEntry, dlView);
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'CreateGenericDataLogViewModel'.");
        }

        /// <summary>
        /// Builds one Graph from a chart for the plot type, an X axis, one or two Y axes and a
        /// localized name. The chart is built first because each Y-axis plot field falls back to
        /// the chart's line width and marker settings.
        /// </summary>
        private static void GetGraphInstance(DataLoggerEntry dataLoggerEntry, GenericGraph genericGraph, out Graph graphObject)
        {
            LogWriter.Write(LogWriter.Level.Low, "Enter function 'GetGraphInstance'.");

            #region STEP 0 : Create the chart to be plotted.
            IChart plotChart = null;

            // A plot type other than bar, line, spline or point leaves plotChart null, and the Y
            // axes then use their own defaults.
            if (genericGraph.PlotType.Item is BarChartPlot)
            {
                plotChart = new BarChart()
                {
                    BarSpacing = (genericGraph.PlotType.Item as BarChartPlot).BarWidth
                };
            }
            else if (genericGraph.PlotType.Item is LineChartPlot)
            {
                LineChartPlot lChart = genericGraph.PlotType.Item as LineChartPlot;
                LineChart chart = new LineChart()
                {
                    LineWidth = lChart.LineWidth,
                    MarkerSize = lChart.MarkerSize
                };
                // Without a specified marker style, the line chart keeps whatever MarkerStyle it
                // starts with.
                if (lChart.MarkerStyleSpecified)
                {
                    chart.MarkerStyle = GetEnum<MarkerStyle>(lChart.MarkerStyle.ToString());
                }
                plotChart = chart;
            }
            else if (genericGraph.PlotType.Item is SPLineChartPlot)
            {
                SPLineChartPlot lChart = genericGraph.PlotType.Item as SPLineChartPlot;
                SpLineChart chart = new SpLineChart()
                {
                    LineWidth = lChart.LineWidth,
                    MarkerSize = lChart.MarkerSize
                };
                if (lChart.MarkerStyleSpecified)
                {
                    chart.MarkerStyle = GetEnum<MarkerStyle>(lChart.MarkerStyle.ToString());
                }
                plotChart = chart;
            }
            else if (genericGraph.PlotType.Item is PointChartPlot)
            {
                PointChartPlot pChart = genericGraph.PlotType.Item as PointChartPlot;
                PointChart chart = new PointChart()
                {
                    MarkerSize = pChart.MarkerSize,
                    MarkerStyle = GetEnum<MarkerStyle>(pChart.MarkerStyle.ToString())
                };
                if (pChart.MarkerStyleSpecified)
                {
                    chart.MarkerStyle = GetEnum<MarkerStyle>(pChart.MarkerStyle.ToString());
                }
                plotChart = chart;
            }
            #endregion

            #region STEP 1 : Create the X-Axis definition.
            XAxis xAxis = null;
            // The log entry is passed so that a field-based X axis reads from the same module as
            // the log.
            GetXAxisObject(genericGraph.XAxes.XAxis, dataLoggerEntry, out xAxis);
            #endregion

            #region STEP 2 : Create the Y-Axis definition.
            YAxis yAxis1, yAxis2 = null;
            // The first Y axis is required. A second one is optional.
            GetYAxisObject(genericGraph.YAxes[0], plotChart, out yAxis1);
            // As with views, only a length of exactly 2 builds the second Y axis.
            if (genericGraph.YAxes.Length == 2)
            {
                GetYAxisObject(genericGraph.YAxes[1], plotChart, out yAxis2);
            }
            #endregion

            #region STEP 3 : Create the graph object.

            string graphKey=string.Empty, graphString=string.Empty;
            GetCultureSpecificInfo(genericGraph.GraphName, out graphKey, out graphString);

            // Only the localized graph name is stored. The key is not kept.
            graphObject = new Graph()
            {
                XAxisInstance = xAxis,
                YAxisInstance1 = yAxis1,
                YAxisInstance2 = yAxis2,
                Chart = plotChart,
                Name = graphString
            };

            #endregion

            LogWriter.Write(LogWriter.Level.Low, "Exit function 'GetGraphInstance'.");
        }

        /// <summary>
        /// Builds a Y axis from its definition and maximum field count, then adds one PlotField per
        /// entry. Line width, marker style and marker size each come from the field if specified,
        /// else from the chart, else a default. Color, name, scaling and sign come from the field.
        /// </summary>
        private static void GetYAxisObject(GenericGraphYAxis genericGraphYAxis, IChart plotChart, out YAxis yAxisObject)
        {
            LogWriter.Write(LogWriter.Level.Low, "Enter function 'GetYAxisObject'.");

            AxisDefinition axisDefObject=null;
            GetAxisDefinition(genericGraphYAxis.GenericAxisDefinition, out axisDefObject);

            int maxFields = genericGraphYAxis.MaxFieldsOnAxis;
            yAxisObject = new YAxis()
            {
                Definition = axisDefObject,
                MaxFieldsOnAxis = maxFields
            };

            foreach (GenericGraphYAxisPlotField plotField in genericGraphYAxis.PlotFieldCollection)
            {
                // The color is converted by member name from the schema value to FieldColor.
                FieldColor fieldColor = GetEnum<FieldColor>(plotField.Color.ToString());


                string key=string.Empty, displayName=string.Empty;
                GetCultureSpecificInfo(plotField.CS_FIELD_DISPLAY_NAME, out key, out displayName);


                Nullable<float> scalingFactor = null;
                bool isScaleUnsigned = false;
                // The scaling factor is stored as given when the field specifies one, and stays
                // null otherwise.
                if (plotField.ScalingFactorSpecified)
                {
                    scalingFactor = new Nullable<float>(plotField.ScalingFactor);
                }
                if (plotField.IsUnsignedSpecified)
                {
                    isScaleUnsigned = plotField.IsUnsigned;
                }

                //Figure out line width.
                int lineWidth = 1; // Default line width if none is specified.
                // The line width comes from the field if it is specified, then from a line chart,
                // and is otherwise 1.
                if (plotField.PlotLineWidthSpecified)
                {
                    lineWidth = plotField.PlotLineWidth;
                }
                else if (plotChart != null)
                {
                    // A chart that is not a LineChart keeps the default of 1, so a bar chart
                    // without a field width gives width 1.
                    if (plotChart is LineChart)
                    {
                        lineWidth = (plotChart as LineChart).LineWidth;
                    }
                }

                //Figure out marker style and marker size.
                Dorrero.InsightII.Interfaces.MarkerStyle markerStyle = Dorrero.InsightII.Interfaces.MarkerStyle.Asterisk;
                // The marker style falls back from the field, to a point or line chart, to
                // Asterisk.
                if (plotField.PlotMarkerStyleSpecified)
                {
                    markerStyle = GetEnum<Dorrero.InsightII.Interfaces.MarkerStyle>(plotField.PlotMarkerStyle.ToString());
                }
                else if (plotChart != null)
                {
                    // A bar chart, or any other chart that is neither a point chart nor a line
                    // chart, leaves the style at Asterisk.
                    if (plotChart is LineChart || plotChart is PointChart)
                    {
                        if (plotChart is PointChart)
                        {
                            markerStyle = (plotChart as PointChart).MarkerStyle;
                        }
                        else
                        {
                            markerStyle = (plotChart as LineChart).MarkerStyle;
                        }
                    }
                }

                // The marker size falls back from the field, to a point or line chart, to 1.
                int markerSize = 1;
                if (plotField.PlotMarkerSizeSpecified)
                {
                    markerSize = plotField.PlotMarkerSize;
                }
                else if (plotChart != null)
                {
                    // As for marker style, a chart that is neither a point chart nor a line chart
                    // leaves the size at 1.
                    if (plotChart is LineChart || plotChart is PointChart)
                    {
                        if (plotChart is PointChart)
                        {
                            markerSize = (plotChart as PointChart).MarkerSize;
                        }
                        else
                        {
                            markerSize = (plotChart as LineChart).MarkerSize;
                        }
                    }
                }
                

                PlotField pField = new PlotField()
                {
                    Color = fieldColor,
                    DisplayName = displayName,
                    FieldReferenceID = plotField.FieldReferenceID,
                    ScalingFactor = scalingFactor,
                    IsUnsigned=isScaleUnsigned,
                    PlotLineWidth=lineWidth,
                    PlotPointMarkerSize=markerSize,
                    PlotPointMarkerStyle=markerStyle
                };
                
                // The X-field settings are applied only when the plot field has an X field.
                // Otherwise the PlotField keeps whatever values it starts with for them.
                if (plotField.XField != null)
                {
                    // A zero X reference ID or X scaling factor means unset, so the defaults are
                    // kept.
                    if (plotField.XField.X_FieldReferenceID != 0)
                        pField.X_FieldReferenceID = plotField.XField.X_FieldReferenceID;

                    if (plotField.XField.X_ScalingFactor != 0.0)
                        pField.X_ScalingFactor = new Nullable<float>(plotField.XField.X_ScalingFactor);
                    else
                        pField.X_ScalingFactor = null;

                    // When an X field is present, the unsigned flag is written again from the same
                    // source, with false as the default.
                    if (plotField.IsUnsignedSpecified)
                        pField.IsUnsigned = plotField.IsUnsigned;
                    else
                        pField.IsUnsigned = false;

                    if (plotField.XField.X_IsUnsignedSpecified)
                        pField.X_IsUnsigned = plotField.XField.X_IsUnsigned;
                    else
                        pField.X_IsUnsigned = false;
                }

                // Plot fields are added in file order.
                yAxisObject.AddPlotField(pField);
            }
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'GetYAxisObject'.");
        }

        /// <summary>
        /// Builds an X axis from its definition, an optional scaling factor, an unsigned flag that
        /// defaults to false, and a data provider chosen by the runtime type of the breakup item.
        /// </summary>
        private static void GetXAxisObject(GenericGraphXAxesXAxis genericGraphXAxis, DataLoggerEntry dataLoggerEntry, out XAxis xAxisObject)
        {
            LogWriter.Write(LogWriter.Level.Low, "Enter function 'GetXAxisObject'.");

            #region STEP 1 : Get axis definition properties.
            AxisDefinition axisDefObject = null;
            GetAxisDefinition(genericGraphXAxis.GenericAxisDefinition, out axisDefObject);
            #endregion


            #region STEP 2 : Get the scaling factor and the unsigned flag.

            //Get the scaling factor for the view field.
            Nullable<float> scalingFactor = null;
            bool isUnsigned = false;

            if (genericGraphXAxis.ScalingFactorSpecified)
            {
                scalingFactor = new Nullable<float>(genericGraphXAxis.ScalingFactor);
            }

            //Get the unsigned flag - default value is 'false'.
            if (genericGraphXAxis.IsUnsignedSpecified)
            {
                isUnsigned = genericGraphXAxis.IsUnsigned;
            }
            #endregion

            #region STEP 3 : Get the axis break up.
            IXAxisDataProvider axisDataProvider = null;
            // An integer breakup makes the X axis take its values from the field with that ID. A
            // float breakup steps through the axis range by that increment. Any other item leaves
            // the provider null.
            if (genericGraphXAxis.AxisBreakup.Item is UInt16)
            {
                // For example, a breakup of 5 makes the axis read field 5 from the log's module,
                // using the axis's sign flag.
                axisDataProvider =
                    new XAxisDataProviderField(dataLoggerEntry.ModuleID,
                        (UInt16)genericGraphXAxis.AxisBreakup.Item, isUnsigned);
            }
            else if (genericGraphXAxis.AxisBreakup.Item is Single)
            {
                // The incremental provider needs the axis range, which is null when the file gives
                // none.
                axisDataProvider =
                    new XAxisDataProviderIncremental(axisDefObject.Range,
                            (Single)genericGraphXAxis.AxisBreakup.Item);
            }
            #endregion

            // The axis keeps the same definition object that the incremental provider took its
            // range from.
            xAxisObject = new XAxis()
                   {
                       AxisDataProvider = axisDataProvider,
                       Definition = axisDefObject,
                       ScalingFactor = scalingFactor,
                       IsUnSigned = isUnsigned
                   };
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'GetXAxisObject'.");
        }

        /// <summary>
        /// Builds an axis definition with a localized label, an optional range and an optional
        /// integer interval.
        /// </summary>
        private static void GetAxisDefinition(GenericAxisDefinition genericAxisDefinition, out AxisDefinition axisDefObject)
        {
            LogWriter.Write(LogWriter.Level.Low, "Enter function 'GetAxisDefinition'.");

            string labelKey=string.Empty, labelString=string.Empty;

            #region STEP 0 : Create axis label.
            GetCultureSpecificInfo(genericAxisDefinition.CS_LABEL, out labelKey, out labelString);
            #endregion

            #region STEP 1 : Create Range.
            AxisRange range = null;
            // With no range element, Range stays null, and an incremental X axis provider then
            // receives that null.
            if (genericAxisDefinition.Range != null)
            {
                range = new AxisRange()
                {
                    Minimum = genericAxisDefinition.Range.Minimum,
                    Maximum = genericAxisDefinition.Range.Maximum
                };
            }
            #endregion

            #region STEP 2 : Get the value of interval

            Nullable<int> interval = null;
            if (genericAxisDefinition.IntervalSpecified)
            {
                // The interval is truncated to an int, so 2.9 becomes 2.
                interval = (int)genericAxisDefinition.Interval;
            }
            #endregion

            axisDefObject = new AxisDefinition()
                {
                    Interval = interval,
                    Label = labelString,
                    Range = range
                };
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'GetAxisDefinition'.");
        }
        #endregion

        #region PARSING THE CONFIG HIERARCHY

        /// <summary>
        /// Creates the a logical hierarchy of all ConfigurationNode objects corresponding
        /// to tab headers.
        /// </summary>
        /// <param name="dataModel">The data model holding the indices.</param>
        /// <param name="actuatorData">The ADF data of the actuator.</param>
        /// <param name="rootConfigNodeObject">Reference to root node of the hierarchy.</param>
        public static void CreateConfigurationHierarchy(DataModel dataModel, Actuator actuatorData, out ConfigurationLevel1Node rootConfigNodeObject)
        {
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'CreateConfigurationHierarchy'.");
            // Starts as null and is assigned once the root contents are built. The root then gains
            // its level-2 nodes as they pass the checks below.
            rootConfigNodeObject = null;

            #region Parse Configuration Level 1
            /* Get the index refererence corresponding to the context menu. */
            string indexReference = actuatorData.UIDefinition.ConfigNodeLevel1.IndexReference;
            // The root's index reference is looked up by name in the finished data model.
            ActuatorIndex rootIndex = dataModel.GetIndex(indexReference);
            // The root node must point to an existing index. Without one the whole hierarchy fails
            // with a plain Exception.
            if (rootIndex == null)
            {
                throw new Exception(
                    string.Format("The index corresponding to root node : {0} was not found.",
                    indexReference));
            }

            ConfigurationNode rootNodeContents = null;
            // Root contents are built even when they hold no parameters. Unlike the lower levels,
            // the root itself is never left out.
            CreateConfigurationNodeObject(dataModel,
                actuatorData.UIDefinition.ConfigNodeLevel1.ConfigNodeContents,
                out rootNodeContents);


            rootConfigNodeObject =
                new ConfigurationLevel1Node()
                    {
                        ConfigNode = rootNodeContents,
                        IndexReference = rootIndex
                    };
            #endregion

            // Nothing more to be done.
            if (actuatorData.UIDefinition.ConfigNodeLevel1.ConfigNodeLevel2 == null
                || actuatorData.UIDefinition.ConfigNodeLevel1.ConfigNodeLevel2.Length == 0)
            {
                // With no level-2 nodes, the root is returned holding only its own contents.
                return;
            }

            #region Parse Configuration Level 2
            // key and displayName are reused at every level. Each node overwrites them just before
            // it is built, so no node takes another node's values.
            string key=string.Empty, displayName=string.Empty;
            foreach (ActuatorUIDefinitionConfigNodeLevel1ConfigNodeLevel2 levelTwoConfigNode
                in actuatorData.UIDefinition.ConfigNodeLevel1.ConfigNodeLevel2)
            {
                ConfigurationNode subNodeLevelTwo = null;

                GetCultureSpecificInfo(levelTwoConfigNode.CS_CONFIG_NODE_ID, out key, out displayName);

                CreateConfigurationNodeObject(dataModel, levelTwoConfigNode.ConfigNodeContents,
                        out subNodeLevelTwo);

                ConfigurationLevel2Node levelTwoNode =
                    new ConfigurationLevel2Node()
                    {
                        ConfigNode = subNodeLevelTwo,
                        ConfigNodeID = key,
                        DisplayName = displayName
                    };

                // A level-2 node without level-3 children is a leaf and is kept only if it has
                // content of its own.
                if (levelTwoConfigNode.ConfigNodeLevel3 == null
                    || levelTwoConfigNode.ConfigNodeLevel3.Length == 0)
                {
                    #region Ensuring there is atleast one parameter to display
                    // A leaf node is added only if it has at least one non-empty parameter group
                    // or an extra display. Otherwise it would open an empty page.
                    if ((levelTwoNode.ConfigNode.ParameterGroupsView != null
                        && levelTwoNode.ConfigNode.ParameterGroupsView.ParameterGroupCollection.Count > 0)
                        || levelTwoNode.ConfigNode.IsExtraDisplayPresent)
                    {
                        rootConfigNodeObject.AddLevel2Node(levelTwoNode);
                    }
                    #endregion
                }
                else
                {
                    #region Parse Configuration Level 3
                    // Each level-3 node follows the same leaf-or-branch rule, one level down.
                    foreach (ActuatorUIDefinitionConfigNodeLevel1ConfigNodeLevel2ConfigNodeLevel3 levelThreeConfigNode
                        in levelTwoConfigNode.ConfigNodeLevel3)
                    {
                        ConfigurationNode subNodeLevelThree = null;

                        GetCultureSpecificInfo(levelThreeConfigNode.CS_CONFIG_NODE_ID, out key, out displayName);

                        CreateConfigurationNodeObject(dataModel, levelThreeConfigNode.ConfigNodeContents,
                            out subNodeLevelThree);

                        ConfigurationLevel3Node levelThreeNode =
                            new ConfigurationLevel3Node()
                            {
                                ConfigNode = subNodeLevelThree,
                                ConfigNodeID = key,
                                DisplayName = displayName
                            };

                        if (levelThreeConfigNode.ConfigNodeLevel4 == null
                            || levelThreeConfigNode.ConfigNodeLevel4.Length == 0)
                        {
                            #region Ensuring there is atleast one parameter to display
                            if ((levelThreeNode.ConfigNode.ParameterGroupsView != null
                                && levelThreeNode.ConfigNode.ParameterGroupsView.ParameterGroupCollection.Count > 0)
                                || levelThreeNode.ConfigNode.IsExtraDisplayPresent)
                            {
                                levelTwoNode.AddLevel3Node(levelThreeNode);
                            }
                            #endregion
                        }
                        else
                        {
                            #region Parse Configuration Level 4
                            foreach (ActuatorUIDefinitionConfigNodeLevel1ConfigNodeLevel2ConfigNodeLevel3ConfigNodeLevel4
                                levelFourConfigNode in levelThreeConfigNode.ConfigNodeLevel4)
                            {
                                ConfigurationNode subNodeLevelFour = null;

                                GetCultureSpecificInfo(levelFourConfigNode.CS_CONFIG_NODE_ID, out key, out displayName);

                                CreateConfigurationNodeObject(dataModel, levelFourConfigNode.ConfigNodeContents,
                                    out subNodeLevelFour);

                                ConfigurationLevel4Node levelFourNode =
                                    new ConfigurationLevel4Node()
                                    {
                                        ConfigNode = subNodeLevelFour,
                                        ConfigNodeID = key,
                                        DisplayName = displayName
                                    };

                                #region Ensuring there is atleast one parameter to display
                                // Level 4 is the deepest level, so only the node's own content
                                // decides whether it is added.
                                if (levelFourNode.ConfigNode.IsExtraDisplayPresent == true
                                    || (levelFourNode.ConfigNode.ParameterGroupsView != null
                                    && levelFourNode.ConfigNode.ParameterGroupsView.ParameterGroupCollection.Count > 0))
                                {
                                    levelThreeNode.AddLevel4Node(levelFourNode);
                                }
                                #endregion
                            }
                            #endregion

                            #region Ensuring there is at least one parameter to display.
                            // A node with children is kept if it has content of its own or at
                            // least one child survived, so empty branches are pruned from the
                            // bottom up.
                            if (levelThreeNode.ConfigNode.ExtraDisplay != null || (levelThreeNode.ConfigNode.ParameterGroupsView != null
                                && levelThreeNode.ConfigNode.ParameterGroupsView.ParameterGroupCollection.Count > 0)
                                || levelThreeNode.HasSubNodes)
                            {
                                levelTwoNode.AddLevel3Node(levelThreeNode);
                            }
                            #endregion
                        }
                    }
                    #endregion

                    #region Ensuring, there is atleast 1 parameter to display.
                    // A level-2 node with children is tested after all its children are processed,
                    // so HasSubNodes reflects only the level-3 nodes that were kept.
                    if (levelTwoNode.ConfigNode.ExtraDisplay != null || (levelTwoNode.ConfigNode.ParameterGroupsView != null &&
                        levelTwoNode.ConfigNode.ParameterGroupsView.ParameterGroupCollection.Count > 0) ||
                        levelTwoNode.HasSubNodes)
                    {
                        rootConfigNodeObject.AddLevel2Node(levelTwoNode);
                    }
                    #endregion
                }
            }
            #endregion
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'CreateConfigurationHierarchy'.");
        }

        /// <summary>
        /// Checks the permission for the node.
        /// </summary>
        private static bool CheckDisplayPermission()
        {
            // This always returns false.
            return false;
        }

        /// <summary>
        /// Checks the asset reference for UI element.
        /// the asset reference could be null, in which case the function returns true,
        /// API consumer can utilzie this method to check if a UI element (node, param, paramgroup)
        /// is associatd with more than one asset, API consumer can retrive the asset ID
        /// and use the same to call this function.
        /// </summary>
        /// <param name="assetReference">byte representation of asset referece from the node or parameter.</param>
        /// <param name="availableAssetIDs">Available asset ID found for the business data (device info, configuration, datalog).</param>
        private static bool CheckAssetReference(byte[] assetReference, List<UInt16> availableAssetIDs)
        {
            bool validAsset = false;
            // No asset reference counts as valid for every asset. A null or empty list of
            // available IDs also accepts any reference.
            if (assetReference == null)
            {
                // Unsigned config blocks have got uint16 identifier for asset reference and it is present
                validAsset = true;
            }
            else
            {
                UInt16 assetId = CustomBitConverter.ToUInt16(assetReference, 0);
                if (availableAssetIDs == null || availableAssetIDs.Contains(assetId) || availableAssetIDs.Count == 0)
                {
                    validAsset = true;
                }
            }

            return validAsset;
        }

        /// <summary>
        /// Gets the node from the XML definition.
        /// </summary>
        /// <param name="dataModel">The data model holding the indices.</param>
        /// <param name="configNodeContents">The contents of the configuration node.</param>
        /// <param name="configNodeObject">The created configuration node.</param>
        private static void CreateConfigurationNodeObject(
            DataModel dataModel, ConfigNodeContents configNodeContents, out ConfigurationNode configNodeObject)
        {
            // Builds a node's contents in a fixed order: permission, help ID, parameter groups,
            // extra display, asset reference. Parameter groups and extra display are optional and
            // stay null when absent, and the hierarchy checks rely on that.
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'CreateConfigurationNodeObject'.");

            #region STEP 0 : Get view login level associated with the Node.
            LoginLevel loginLevel;
            // Read is accepted as a synonym of View, because the two enums differ in that one
            // member name.
            if (configNodeContents.Permission == UserLoginLevel.Read) // Supporting read in place of view while configuration hierarchy parsing.
                loginLevel = LoginLevel.Viewer;
            else
                loginLevel = GetEnum<LoginLevel>(configNodeContents.Permission.ToString());
            #endregion

            #region STEP 1 : Get help ID.
            // The help ID is copied as written, with no lookup here.
            string helpID = configNodeContents.HelpID;
            #endregion

            #region STEP 2 : Create Parameter Group object.
            ParameterGroups paramGrpObj = null;
            ParameterGroupCollection paramGroupCollectionEntry = configNodeContents.ParameterGroupCollection;
            // Without a parameter group collection, ParameterGroupsView stays null. The checks in
            // CreateConfigurationHierarchy test for null before counting groups.
            if (paramGroupCollectionEntry != null)
            {
                CreateParameterGroupsObject(dataModel, paramGroupCollectionEntry, out paramGrpObj);
            }
            #endregion

            #region STEP 3 : Create extra display object.
            ExtraDisplayConfigNode extraDisplayObj = null;
            ConfigNodeContentsExtraDisplayConfigNode extraDisplayConfigNodeEntry = configNodeContents.ExtraDisplayConfigNode;
            if (extraDisplayConfigNodeEntry != null)
            {
                // Display style and UI type are converted by member name. An unknown name throws
                // ArgumentException out of the whole build, because no caller on this path catches
                // it.
                DisplayStyle displayStyle = GetEnum<DisplayStyle>(extraDisplayConfigNodeEntry.DisplayStyle.ToString());
                DisplayUIType displayUIType = GetEnum<DisplayUIType>(extraDisplayConfigNodeEntry.DisplayUIType.ToString());
                List<Parameter> extraDisplayParameters = new List<Parameter>();
                foreach (ConfigNodeContentsExtraDisplayConfigNodeParameter param in extraDisplayConfigNodeEntry.ExtraDisplayParameterInfo)
                {
                    ActuatorIndex indexReference = null;
                    string extDispParameterDisplayNameKey = null, extDispParameterDisplayNameString = string.Empty;

                    GetIndexReference(dataModel, param.IndexReferencing, out indexReference);

                    // Extra-display parameters whose index cannot be resolved are skipped
                    // silently.
                    if (indexReference != null)
                    {
                        GetCultureSpecificInfo(param.CS_DISPLAY_NAME_ID,
                            out extDispParameterDisplayNameKey, out extDispParameterDisplayNameString);

                        string toolTipKey = null, toolTipString = string.Empty;
                        // A tooltip is optional. Without one, the parameter's ToolTipText is the
                        // empty string, not null.
                        if (param.CS_TOOL_TIP_KEY != null)
                        {
                            GetCultureSpecificInfo(param.CS_TOOL_TIP_KEY, out toolTipKey, out toolTipString);
                        }

                        Nullable<float> scalingFactor = null;
                        // Scaling is optional here too and is stored as given when specified.
                        if (param.ScalingFactorSpecified)
                        {
                            scalingFactor = new Nullable<float>(param.ScalingFactor);
                        }

                        ParamConstraint constraint = new EmptyParameterConstraint();
                        // Numeric indices get a range taken from their own index constraint.
                        // Strings and booleans keep the empty constraint.
                        if (indexReference.IndexDataType != DataTypeDefinition.String && indexReference.IndexDataType != DataTypeDefinition.Boolean)
                        {
                            long minValue = 0;
                            long maxValue = 0;
                            // The range is the raw index range, not multiplied by any scaling
                            // factor, so a 0..255 index with factor 0.5 still gets 0..255.
                            GetIndexConstraintMinMaxValues(indexReference, out minValue, out maxValue);
                            constraint = new ParameterNumericRangeConstraint(minValue, maxValue);
                        }

                        // Extra-display parameters carry no login levels, decimal places, unit
                        // mapping or editor type. Only the index, scaling, tooltip, ID, name and
                        // constraint are set.
                        Parameter parameterRef = new Parameter()
                        {
                            IndexReference = indexReference,
                            ScalingFactor = scalingFactor,
                            ToolTipText = toolTipString,
                            ParameterID = extDispParameterDisplayNameKey,
                            DisplayName = extDispParameterDisplayNameString,
                            Constraint = constraint
                        };

                        extraDisplayParameters.Add(parameterRef);
                    }
                }

                // An extra display is created even if every parameter was skipped, so ExtraDisplay
                // is non-null whenever the file defines the element.
                extraDisplayObj = new ExtraDisplayConfigNode(extraDisplayParameters, displayStyle, displayUIType);
            }

            #endregion

            #region STEP 4 : Get asset reference for the configuration node (UInt16 type).
            // Asset 0 stands for a node with no asset reference.
            UInt16 assetId = 0x00;
            if (configNodeContents.ConfigAssetReference != null)
            {
                // The node's asset reference uses the same 16-bit reading as asset IDs.
                assetId = CustomBitConverter.ToUInt16(configNodeContents.ConfigAssetReference, 0);
            }
            #endregion

            configNodeObject = new ConfigurationNode()
            {
                ExtraDisplay = extraDisplayObj,
                HelpID = helpID,
                ParameterGroupsView = paramGrpObj,
                Permission = loginLevel,
                AssetReference = assetId
            };
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'CreateConfigurationNodeObject'.");
        }
        /// <summary>
        /// Creates the parameter groups under the configuration node.
        /// </summary>
        /// <param name="dataModel">The data model holding the indices.</param>
        /// <param name="paramGroupCollectionEntry">The parameter group collection entry.</param>
        /// <param name="paramGroupsObject">The created parameter groups.</param>
        private static void CreateParameterGroupsObject(
            DataModel dataModel, ParameterGroupCollection paramGroupCollectionEntry,
            out ParameterGroups paramGroupsObject)
        {
            // Builds one node's parameter groups, its optional action button group, and the editor
            // relations between its parameters. Relations are parsed last because they find their
            // primary parameters among the groups already built.
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'CreateParameterGroupsObject'.");
            List<ParameterGroup> groupList = new List<ParameterGroup>();
            // Maps parameter IDs to indices and is filled as relations look parameters up. It
            // lives only for this call, so lookups are not shared between nodes.
            Dictionary<string, ActuatorIndex> indicesMap = new Dictionary<string, ActuatorIndex>();


            #region Step 0: Creating Parameter Groups
            foreach (ParameterGroupCollectionParameterGroup paramGroupEntry in paramGroupCollectionEntry.ParameterGroup)
            {
                ParameterGroup paramGroup = null;
                CreateParameterGroupObject(dataModel, paramGroupEntry, out paramGroup);

                // Groups that end up with no parameters are dropped, which the hierarchy pruning
                // relies on.
                if (paramGroup != null && paramGroup.ParameterCollection.Count > 0)
                {
                    groupList.Add(paramGroup);
                }
            }
            #endregion

            #region Step 1: Creating Action Button Group
            ActionButtonGroup actionButtonGroup = null;
            if (paramGroupCollectionEntry.ActionButtonGroup != null)
            {
                CreateActionButtonGroupObject(paramGroupCollectionEntry.ActionButtonGroup, out actionButtonGroup);
            }
            #endregion

            #region Step 2: Parsing Editor Relations
            List<ParamEditorRelation> editorRelations = new List<ParamEditorRelation>();
            if (paramGroupCollectionEntry.ParamEditorRelations != null)
            {
                // Each relation is checked in turn. The primary parameter must exist in a kept
                // group, refer to a boolean index and not be dynamic, and an index target must
                // differ from the primary. A relation that fails any check is logged and skipped,
                // and the others are kept.
                foreach (ParameterGroupCollectionEditorRelation editorRelMasterEntry in paramGroupCollectionEntry.ParamEditorRelations)
                {
                    TargetType targetTypeEnum = TargetType.Parameter;
                    string primaryParamRefString = editorRelMasterEntry.PrimaryParameterReference;
                    ActuatorIndex primaryIndex = null;
                    // Parameter IDs are resolved lazily and memoised per call. The search covers
                    // only the groups kept above, so a relation to a dropped parameter is skipped.
                    if (indicesMap.ContainsKey(primaryParamRefString))
                    {
                        primaryIndex = indicesMap[primaryParamRefString];
                    }
                    else
                    {
                        // The break leaves only the inner loop, so later groups are still
                        // searched. If two groups hold the same parameter ID, the last match wins
                        // and is stored in the map.
                        foreach (ParameterGroup paramGrpRef in groupList)
                        {
                            foreach (Parameter paramRef in paramGrpRef)
                            {
                                if (paramRef.ParameterID == primaryParamRefString)
                                {
                                    primaryIndex = paramRef.IndexReference;
                                    indicesMap[primaryParamRefString] = primaryIndex;
                                    break;
                                }
                            }
                        }
                    }

                    if (primaryIndex == null)
                    {
                        LogWriter.Write(LogWriter.Level.High,
                            string.Format("Editor relation skipped as no primary parameter reference : {0} was found", primaryParamRefString));
                        continue;
                    }

                    // A primary parameter must be a non-dynamic boolean, because its value is
                    // compared with a bool in the relation. Any other relation is logged and
                    // skipped.
                    if (primaryIndex.IndexDataType != DataTypeDefinition.Boolean)
                    {
                        LogWriter.Write(LogWriter.Level.High, "Invalid parameter editor relation encountered. Primary parameter should only refer to a boolean index.");
                        continue;
                    }

                    if (primaryIndex.IsDynamic == true)
                    {
                        LogWriter.Write(LogWriter.Level.High, "Invalid parameter editor relation encountered. Primary parameter should only refer to a non dynamic index.");
                        continue;
                    }

                    // The target is kept as the raw reference text. It is not resolved to an index
                    // or a group here.
                    string targetRefString = editorRelMasterEntry.Target.Item;
                    if (editorRelMasterEntry.Target.ItemElementName == ItemChoiceType2.IndexReference)
                    {
                        // A target that is an index reference must differ from the primary
                        // parameter. Any other target kind is taken to be a node.
                        if (primaryParamRefString == targetRefString)
                        {
                            LogWriter.Write(LogWriter.Level.High, "Invalid parameter editor relation encountered. Primary and target parameter cannot be the same.");
                            continue;
                        }

                        targetTypeEnum = TargetType.Parameter;
                    }
                    else
                    {
                        targetTypeEnum = TargetType.ParameterGroup;
                    }

                    // The action is converted by member name from the schema value to
                    // EditorAction.
                    EditorAction action = GetEnum<EditorAction>(editorRelMasterEntry.OnPrimaryParameterValue.ActionOnTargetSection.ToString());

                    bool primaryParamValue = editorRelMasterEntry.OnPrimaryParameterValue.PrimaryParameterValue;
                    ParamEditorRelation parameterEditorRelation = new ParamEditorRelation()
                    {
                        ActionOnTargetSection = action,
                        EditorTargetType = targetTypeEnum,
                        PrimaryParameterReference = primaryParamRefString,
                        TargetReference = targetRefString,
                        PrimaryParameterValue = primaryParamValue
                    };

                    editorRelations.Add(parameterEditorRelation);
                }
            }
            #endregion
            // Groups and relations are exposed as read-only wrappers over the lists built above.
            paramGroupsObject = new ParameterGroups()
            {
                ParameterEditorRelations = editorRelations.AsReadOnly(),
                ParameterGroupCollection = groupList.AsReadOnly(),
                ActionButtonGroupObj = actionButtonGroup
            };

            LogWriter.Write(LogWriter.Level.Low, "Exit function 'CreateParameterGroupsObject'.");
        }

        /// <summary>
        /// Gets the paramgroup from the ADF definition.
        /// Parameter scaling is applied here.
        /// </summary>
        /// <param name="dataModel">The data model holding the indices.</param>
        /// <param name="parameterGroupNode">representation of XML node.</param>
        /// <param name="parameterGroupObject">The created parameter group.</param>
        private static void CreateParameterGroupObject(DataModel dataModel, ParameterGroupCollectionParameterGroup parameterGroupNode, out ParameterGroup parameterGroupObject)
        {
            // Builds one group with its localized name, permission and the parameters that parsed.
            // Read permission maps to Viewer, as for nodes.
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'CreateParameterGroupObject'.");
            string parameterGroupKey, parameterGroupName = string.Empty;
            GetCultureSpecificInfo(parameterGroupNode.CS_GROUP_NAME_ID, out parameterGroupKey, out parameterGroupName);

            LoginLevel loginLevel;
            if (parameterGroupNode.Permission == UserLoginLevel.Read)
                loginLevel = LoginLevel.Viewer;
            else
                loginLevel = GetEnum<LoginLevel>(parameterGroupNode.Permission.ToString());

            // Parsing through parameters.
            List<Parameter> parameters = new List<Parameter>();
            foreach (ParameterGroupCollectionParameterGroupParameter parameterEntry in parameterGroupNode.ParameterCollection)
            {
                Parameter parameterObj = null;
                try
                {
                    // A failing parameter is logged and left out of the group instead of aborting
                    // the page.
                    CreateParameter(parameterEntry, dataModel, out parameterObj);
                }
                catch (InvalidParameterDefinitionException invalidParamExcep)
                {
                    LogWriter.Write(LogWriter.Level.High, invalidParamExcep.Message);
                }
                catch (Exception exe)
                {
                    LogWriter.Write(exe);
                }

                if (parameterObj != null)
                {
                    parameters.Add(parameterObj);
                }
            }

            // A group can be built with no parameters, and CreateParameterGroupsObject then drops
            // it.
            parameterGroupObject = new ParameterGroup(parameterGroupKey, parameterGroupName,
                loginLevel, parameters);
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'CreateParameterGroupObject'.");
        }

        /// <summary>
        /// Builds the action button group with its localized name, permission and buttons. Buttons
        /// are built without a try block, so a failing button aborts the whole build.
        /// </summary>
        private static void CreateActionButtonGroupObject(ParameterGroupCollectionActionButtonGroup actionButtonGroupNode, out ActionButtonGroup actionButtonGroup)
        {
            LogWriter.Write(LogWriter.Level.Low, "IN: 'CreateActionButtonGroupObject'.");
            string groupNameKey=null, groupName=string.Empty;
            GetCultureSpecificInfo(actionButtonGroupNode.CS_GROUP_NAME_ID, out groupNameKey, out groupName);

            LoginLevel loginLevel;
            if (actionButtonGroupNode.Permission == UserLoginLevel.Read)
                loginLevel = LoginLevel.Viewer;
            else
                loginLevel = GetEnum<LoginLevel>(actionButtonGroupNode.Permission.ToString());

            List<ActionButton> actionButtonCollection = new List<ActionButton>();
            foreach (ParameterGroupCollectionActionButtonGroupActionButton actionButtonEntry in actionButtonGroupNode.ActionButtonCollection)
            {
                ActionButton ab = null;
                CreateActionButton(actionButtonEntry, out ab);
                // Buttons are added in file order, with no null filter.
                actionButtonCollection.Add(ab);
            }

            actionButtonGroup = new ActionButtonGroup(groupNameKey, groupName, loginLevel, actionButtonCollection);

            LogWriter.Write(LogWriter.Level.Low, "OUT: 'CreateActionButtonGroupObject'.");
        }

        /// <summary>
        /// Builds one configuration parameter: localized name, index, view and edit levels,
        /// tooltip, scaling, decimal places, unit suffix, editor type and a constraint. A broken
        /// rule throws InvalidParameterDefinitionException, which CreateParameterGroupObject logs
        /// before it drops the parameter. The constraint becomes an enum list, an explicit range,
        /// the index range, a string constraint, or the empty constraint.
        /// </summary>
        private static void CreateParameter(
            ParameterGroupCollectionParameterGroupParameter parameterEntry, DataModel dataModel, out Parameter paramObject)
        {
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'CreateParameter'.");

            string symbolicDisplayName, displayName=string.Empty;
            // The symbolic key becomes ParameterID, which editor relations compare against their
            // primary references.
            GetCultureSpecificInfo(parameterEntry.CS_DISPLAY_NAME_ID, out symbolicDisplayName, out displayName);

            ActuatorIndex indexReference = null;
            GetIndexReference(dataModel, parameterEntry.IndexReferencing, out indexReference);

            // A parameter whose index is missing from the data model yields null and is dropped by
            // the caller.
            if (indexReference == null)
            {
                paramObject = null;
                return;
            }

            // True for the boolean, string and hex-string types, which cannot take scaling.
            bool isNonNumericType =
                indexReference.IndexDataType == DataTypeDefinition.Boolean ||
                indexReference.IndexDataType == DataTypeDefinition.String ||
                indexReference.IndexDataType == DataTypeDefinition.HexString;

            LoginLevel viewLoginLevel;
            if (parameterEntry.ViewLoginLevel == UserLoginLevel.Read)
                viewLoginLevel = LoginLevel.Viewer;
            else
                viewLoginLevel = GetEnum<LoginLevel>(parameterEntry.ViewLoginLevel.ToString());

            LoginLevel editLoginLevel;
            if (parameterEntry.EditLoginLevel == UserLoginLevel.Read)
                editLoginLevel = LoginLevel.Viewer;
            else
                editLoginLevel = GetEnum<LoginLevel>(parameterEntry.EditLoginLevel.ToString());

            string toolTipKey, toolTipString=string.Empty;

            if (parameterEntry.CS_TOOL_TIP_KEY != null)
            {
                GetCultureSpecificInfo(parameterEntry.CS_TOOL_TIP_KEY, out toolTipKey, out toolTipString);
            }

            #region STEP 7 : Check for scaling factor.
            Nullable<float> scalingFactor = null;
            Nullable<int> noOfDecimalPlaces = null;

            MetricUnit metricUnitEnum = MetricUnit.None; 
            NeutralUnit neutralUnitEnum = NeutralUnit.None; 

            // Three-state unit flag: null means no unit suffix, true means a metric unit and false
            // means a neutral unit. It later sets both IsMappedToUnitSystem and
            // IsMappedToMetricUnit.
            Nullable<bool> isMappedToMetricUnit=null;


            if (parameterEntry.ScalingFactorSpecified)
            {
                if (isNonNumericType)
                {
                    // If scaling or no of decimal places has been specified for a string parameter
                    // throw exception and handle approproately.
                    // No valid scenario for this case.
                    throw new InvalidParameterDefinitionException(
                        string.Format("Parameter ID : {0}. Cannot assign scaling factor to non-integer type parameters", symbolicDisplayName));
                }
                // Zero scaling is ignored, as in the misc-log parser.
                if (parameterEntry.ScalingFactor == 0.0f)
                {
                    scalingFactor = null;
                    LogWriter.Write(LogWriter.Level.High, "Scaling factor entry of '0' value found. The same has been skipped.");
                }
                else
                {
                    scalingFactor = parameterEntry.ScalingFactor;
                }

            }
            if (parameterEntry.NumberOfDecimalPlacesSpecified)
            {
                if (isNonNumericType)
                {
                    // If scaling or no of decimal places has been specified for a string parameter
                    // throw exception and handle approproately.
                    // No valid scenario for this case.
                    throw new InvalidParameterDefinitionException(
                        string.Format("Parameter ID : {0}. Cannot assign No of places factor to non-integer type parameters",symbolicDisplayName));
                }
                noOfDecimalPlaces = parameterEntry.NumberOfDecimalPlaces;
            }

            // A suffix of any other item type leaves the flag null and both unit enums at None.
            if(parameterEntry.ParameterSuffixString != null)
            {
                if (parameterEntry.ParameterSuffixString.Item is MetricUnitSuffix)
                {
                    isMappedToMetricUnit = true;
                    // The unit is converted by the suffix's member name, so both enums must use
                    // the same names.
                    metricUnitEnum = GetEnum<MetricUnit>(parameterEntry.ParameterSuffixString.Item.ToString());
                }
                else if (parameterEntry.ParameterSuffixString.Item is NeutralUnitSuffix)
                {
                    isMappedToMetricUnit = false;
                    neutralUnitEnum = GetEnum<NeutralUnit>(parameterEntry.ParameterSuffixString.Item.ToString());
                }
            }

            #endregion
            #region STEP 6 : Check for constraints.
            
            //Check other values of additional constraint.            
            bool isEnumDataTypeConstrained = false;
            bool isNumericRangeConstrained = false;
            // The editor type is converted by member name. An unknown name throws
            // ArgumentException, which the group's general catch logs.
            ParamEditorType editorTypeEnum = GetEnum<ParamEditorType>(parameterEntry.ParamEditorType.ToString());

            // The following two checks only uses editor type.
            if (indexReference.IndexDataType == DataTypeDefinition.String && 
                (editorTypeEnum != ParamEditorType.TextBox && editorTypeEnum != ParamEditorType.StaticText)
                )
            {
                throw new InvalidParameterDefinitionException(
                       "Cannot associate any editor other than textbox with a string data type.");
            }
            if (indexReference.IndexDataType == DataTypeDefinition.Boolean && 
                (editorTypeEnum != ParamEditorType.RadioGroup && editorTypeEnum != ParamEditorType.CheckBox && editorTypeEnum != ParamEditorType.ComboBox)
                )
            {
                throw new InvalidParameterDefinitionException(
                     "Cannot associate any editor other than RadioGroup, CheckBox and Combobox with a boolean data type.");
            }

            // RadioGroup and CheckBox count as group-type editors for the check at the end of this
            // step, and ComboBox does not.
            bool isBooleanEditor = 
                editorTypeEnum == ParamEditorType.RadioGroup || editorTypeEnum == ParamEditorType.CheckBox;

            // Boolean and hex-string parameters without additional constraints keep this empty
            // constraint.
            ParamConstraint constraint = new EmptyParameterConstraint();
            if (parameterEntry.AdditionalConstraints != null)
            {
                if (indexReference.IndexDataType == DataTypeDefinition.String)
                {
                    throw new InvalidParameterDefinitionException(
                        string.Format("Parameter ID : {0}. Cannot assign additional constraints of integer type to string data type.", symbolicDisplayName));
                }

                //Check for constraint where the data type is Integer.
                ParameterGroupCollectionParameterGroupParameterAdditionalConstraints additionalConstraintsNode = parameterEntry.AdditionalConstraints;
                if (additionalConstraintsNode.Item is EnumDataType)
                {
                    // An enum over a boolean index is not counted as an enum constraint in the
                    // group-editor check below.
                    isEnumDataTypeConstrained = !(indexReference.IndexDataType == DataTypeDefinition.Boolean);
                    isNumericRangeConstrained = true;

                    // Author of the ADF has provided integer constraints, now validate
                    // and create the constraint object.
                    EnumDataType enumDataType = additionalConstraintsNode.Item as EnumDataType;

                    // An enum cannot carry a unit. The metric unit is reset to neutral, but
                    // IsMappedToUnitSystem still follows the suffix.
                    if (isMappedToMetricUnit.HasValue)
                    {
                        LogWriter.Write(LogWriter.Level.High, "Enum data type constraint cannot be clubbed with data types defined in Unit system.");
                        metricUnitEnum = MetricUnit.None;
                    }

                    // Enum values are shown as literals, so any scaling or decimal-place setting
                    // is discarded.
                    if (scalingFactor.HasValue || noOfDecimalPlaces.HasValue)
                    {
                        scalingFactor = null;
                        noOfDecimalPlaces = null;
                        LogWriter.Write(LogWriter.Level.High, "Enum data type constraint cannot be clubbed elements such as NoOfDcimalPlaces or ScalingFactor. The same have been ignored.");
                    }
                    
                    List<string> strValues = new List<string>();
                    List<EnumLiteral> enumLiterals = new List<EnumLiteral>();
                    // Literals keep file order, and each keeps its key, display text and integer
                    // value.
                    foreach (EnumDataTypeEnumLiteral enumLiteralEntry in enumDataType.EnumLiteral)
                    {
                        string stringValueSymbolicKey, stringValue=string.Empty;
                        GetCultureSpecificInfo(enumLiteralEntry.StringValue, out stringValueSymbolicKey, out stringValue);

                        // Duplicates are detected on the localized display text, so two keys that
                        // translate to the same string are rejected.
                        if (strValues.Contains(stringValue))
                        {
                            throw new InvalidParameterDefinitionException(
                                string.Format("Duplicate enumeration value : {0} defined in culture info file.",stringValue));
                        }
                        strValues.Add(stringValue);
                        EnumLiteral enumLiteral = new EnumLiteral()
                        {
                            LiteralKey = stringValueSymbolicKey,
                            DisplayString = stringValue,
                            LiteralValue = enumLiteralEntry.IntValue
                        };
                        enumLiterals.Add(enumLiteral);
                    }

                    if (indexReference.IndexDataType == DataTypeDefinition.Boolean)
                    {
                        #region Boolean Enumeration Management
                        // A boolean enum needs exactly two literals, with values 0 and 1.
                        if (enumLiterals.Count != 2)
                        {
                            throw new InvalidParameterDefinitionException(
                                "When clubbing enum constraint with boolean values exactly 2 enum entries are expected.");
                        }

                        if ((enumLiterals[0].LiteralValue == 0 || enumLiterals[1].LiteralValue == 1)
                            && (enumLiterals[0].LiteralValue == 1 || enumLiterals[1].LiteralValue == 0))
                        {
                            throw new InvalidParameterDefinitionException(
                                "When clubbing enum constraint with boolean values exactly 2 enum entries are expected. " +
                                "The first literal value needs to be '0' and the second needs to be '1'.");
                        }
                        #endregion
                    }
                    else
                    {
                        #region Othe integer enums validation
                        long minValue = 0;
                        long maxValue = 0;
                        // The allowed range is the index's own constraint from the data
                        // definition, not the full width of its type.
                        GetIndexConstraintMinMaxValues(indexReference, out minValue, out maxValue);

                        // For example, a 1-byte unsigned index limited to 0..100 rejects a literal
                        // of 150.
                        foreach (EnumLiteral enumLit in enumLiterals)
                        {
                            if (!(enumLit.LiteralValue >= minValue && enumLit.LiteralValue <= maxValue))
                            {
                                throw new InvalidParameterDefinitionException(
                                  "Any enum value defined in additional constraint has to be within defined integer range.");
                            }
                        }
                        #endregion
                    }

                    constraint = new EnumParamConstraint(enumLiterals);
                }
                else if (additionalConstraintsNode.Item is ParameterGroupCollectionParameterGroupParameterAdditionalConstraintsRange)
                {
                    ParameterGroupCollectionParameterGroupParameterAdditionalConstraintsRange range = additionalConstraintsNode.Item as ParameterGroupCollectionParameterGroupParameterAdditionalConstraintsRange;

                    long indexMin = 0;
                    long indexMax = 0;
                    GetIndexConstraintMinMaxValues(indexReference, out indexMin, out indexMax);
                    if (scalingFactor.HasValue)
                    {

                        // With scaling, the extra range must fall inside the scaled index range.
                        // For example, an index range of 0..1000 with factor 0.1 allows an extra
                        // range of at most 0..100.
                        float tmpMinValue = indexMin * scalingFactor.Value;
                        float tmpMaxValue = indexMax * scalingFactor.Value;
                        if (range.Min < tmpMinValue || range.Max > tmpMaxValue)
                        {
                            throw new InvalidParameterDefinitionException(string.Format("Additional Range in not subset of index range, Ignoring {0} paramter from UI", symbolicDisplayName));
                        }
                    }
                    else
                    {
                        // Without scaling, the extra range is compared with the raw index limits,
                        // so an index of 0..100 rejects a range of 0..150.
                        if (range.Min < indexMin || range.Max > indexMax)
                        {
                            throw new InvalidParameterDefinitionException(string.Format("Additional Range in not subset of index range, Ignoring {0} paramter from UI", symbolicDisplayName));
                        }
                    }

                    //This hack is needed beacuase of database compliance - 
                    // jus. When there are scaling factors on index
                    // defined in datalogs - then if the resolution is less than 1.
                    // Zero is stored in the database - and under those circumstances - no 
                    // decimal place concept is applicable - hence the following code.
                    //Simply stated - is when 0.1 is converted in UINT - it will
                    // be just '0' hence - below code is needed.
                    
                    if (!noOfDecimalPlaces.HasValue)
                    {
                        // A range constraint with no decimal-place count defaults to 2.
                        noOfDecimalPlaces = 2;
                    }

                    #region STEP 3 : Try create the constraints.
                    try
                    {
                        // Types with no case here, such as Boolean or HexString, pass without a
                        // width check.
                        switch (indexReference.IndexDataType)
                        {
                            case DataTypeDefinition.Byte:
                                // The extra range is also checked against the raw width of the
                                // index type. A value outside it is rethrown as a parameter
                                // definition error.
                                if (!(sbyte.MaxValue >= range.Min && sbyte.MinValue <= range.Min &&
                                    sbyte.MaxValue >= range.Max && sbyte.MinValue <= range.Max))
                                {
                                    throw new OverflowException();
                                }
                                break;
                            case DataTypeDefinition.Integer:
                                if (!(Int32.MaxValue >= range.Min && Int32.MinValue <= range.Min &&
                                    Int32.MaxValue >= range.Max && Int32.MinValue <= range.Max))
                                {
                                    throw new OverflowException();
                                }
                                break;
                            case DataTypeDefinition.Short:
                                if (!(Int16.MaxValue >= range.Min && Int16.MinValue <= range.Min &&
                                    Int16.MaxValue >= range.Max && Int16.MinValue <= range.Max))
                                {
                                    throw new OverflowException();
                                }
                                break;
                            case DataTypeDefinition.UnSignedByte:
                                if (!(byte.MaxValue >= range.Min && byte.MinValue <= range.Min
                                    && byte.MaxValue >= range.Max && byte.MinValue <= range.Max))
                                {
                                    throw new OverflowException();
                                }
                                break;
                            case DataTypeDefinition.UnSignedInteger:
                                if (!(UInt32.MaxValue >= range.Min && UInt32.MinValue <= range.Min &&
                                    UInt32.MaxValue >= range.Max && UInt32.MinValue <= range.Max))
                                {
                                    throw new OverflowException();
                                }
                                break;
                            case DataTypeDefinition.UnSignedShort:
                                if (!(UInt16.MaxValue >= range.Min && UInt16.MinValue <= range.Min &&
                                    UInt16.MaxValue >= range.Max && UInt16.MinValue <= range.Max))
                                {
                                    throw new OverflowException();
                                }
                                break;
                        }
                    }
                    catch (OverflowException exe)
                    {
                        LogWriter.Write(exe);
                        throw new InvalidParameterDefinitionException(
                            "Range defined for the parameter is not within the defined bytes length.", exe);
                    }

                    // The parameter's limits are the extra range as written. When a scaling factor
                    // is set, they are in scaled units, since that is the range they were checked
                    // against.
                    constraint = new ParameterNumericRangeConstraint(range.Min, range.Max);

                    #endregion
                }
            }
            else if(!isNonNumericType)
            {
                long indexMin = 0;
                long indexMax = 0;
                GetIndexConstraintMinMaxValues(indexReference, out indexMin, out indexMax);
                if (scalingFactor.HasValue)
                {
                    float tempSclngFactor = scalingFactor.Value;
                    // With no extra constraint, a numeric parameter's limits come from the index
                    // range, multiplied by the scaling factor if there is one. For example, 0..255
                    // with factor 0.5 gives 0..127.5.
                    constraint = new ParameterNumericRangeConstraint(indexMin * tempSclngFactor, indexMax * tempSclngFactor);
                }
                else
                {
                    constraint = new ParameterNumericRangeConstraint(indexMin, indexMax);
                }
            }
            else if (indexReference.IndexDataType == DataTypeDefinition.String)
            {
                // The string parameter wraps the index's own string constraint, obtained through
                // an as-cast.
                constraint = new ParameterStringConstraint(indexReference.BaseDataTypeConstraint as IndexStringConstraint);
            }
                    

            // Checked after the constraint is chosen. A radio group or checkbox on a numeric,
            // non-dynamic index is accepted only with an enum constraint, and dynamic indices are
            // exempt.
            if (!isEnumDataTypeConstrained && isBooleanEditor && !isNonNumericType && !indexReference.IsDynamic)
            {
                throw new InvalidParameterDefinitionException(
                    "Cannot associate a group type editor with an integer data type until and unless enum constraint is defined along with the parameter.");
            }

            #endregion
            #region STEP 8 : Create the parameter.
            // IsMappedToMetricUnit is true only for a metric suffix. The imperial unit is looked
            // up from the metric unit, so a neutral or absent suffix passes MetricUnit.None to
            // that lookup.
            paramObject = new Parameter()
            {
                IndexReference = indexReference,
                Constraint = constraint,
                DisplayName = displayName,
                EditLoginLevel = editLoginLevel,
                ViewLoginLevel = viewLoginLevel,
                ToolTipText = toolTipString,
                ScalingFactor = scalingFactor,
                ParameterID = symbolicDisplayName,
                NumberOfDecimalPlaces = noOfDecimalPlaces,
                IsMappedToUnitSystem = isMappedToMetricUnit.HasValue,
                IsMappedToMetricUnit = isMappedToMetricUnit.HasValue && isMappedToMetricUnit.Value,
                MetricUnitType = metricUnitEnum,
                ImperialUnitType = UnitSystemTable.GetImperialUnit(metricUnitEnum),
                NeutralUnitType = neutralUnitEnum,
                EditorType = editorTypeEnum
            };
            #endregion
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'CreateParameter'.");
        }

        /// <summary>
        /// Builds one action button from its localized name and caption, its permission, and one
        /// command per entry. Each command carries the object ID, index ID, field length, data and
        /// delay from its WriteIndex entry.
        /// </summary>
        private static void CreateActionButton(ParameterGroupCollectionActionButtonGroupActionButton actionButtonEntry, out ActionButton actionButton)
        {
            string displayNameKey=null, displayName=string.Empty;
            GetCultureSpecificInfo(actionButtonEntry.CS_DISPLAY_NAME_ID, out displayNameKey, out displayName);

            string displayNameCaptionKey=null, displayNameCaption=string.Empty;
            GetCultureSpecificInfo(actionButtonEntry.CS_DISPLAY_CAPTION_ID, out displayNameCaptionKey, out displayNameCaption);

            List<ActionCommand> commands = new List<ActionCommand>();

            LoginLevel viewLoginLevel;
            if (actionButtonEntry.Permission == UserLoginLevel.Read)
                viewLoginLevel = LoginLevel.Viewer;
            else
                viewLoginLevel = GetEnum<LoginLevel>(actionButtonEntry.Permission.ToString());


            foreach (ParameterGroupCollectionActionButtonGroupActionButtonCommand actionButtonCommandEntry in actionButtonEntry.Command)
            {
                ActionCommand command = new ActionCommand(
                    actionButtonCommandEntry.WriteIndex.ObjectID,
                    actionButtonCommandEntry.WriteIndex.IndexID,
                    actionButtonCommandEntry.WriteIndex.IndexFieldLength,
                    actionButtonCommandEntry.WriteIndex.IndexData,
                    actionButtonCommandEntry.Delay);

                commands.Add(command);

            }

            // Only the localized strings reach the button, and neither key is stored.
            actionButton = new ActionButton(displayName, displayNameCaption, commands, viewLoginLevel);

        }

        /// <summary>
        /// Types that are not integers report a range of 0..0.
        /// </summary>
        private static void GetIndexConstraintMinMaxValues(ActuatorIndex indexReference, out long minVal, out long maxVal)
        {
            // Signed types read IndexIntegerRangeConstraint and unsigned types read
            // IndexUIntegerRangeConstraint. Both are assigned to long, which holds UInt32's
            // maximum of 4294967295.
            switch (indexReference.IndexDataType)
            {
                case DataTypeDefinition.Byte:
                case DataTypeDefinition.Short:
                case DataTypeDefinition.Integer:
                    {
                        minVal = (indexReference.BaseDataTypeConstraint as IndexIntegerRangeConstraint).MinValue;
                        maxVal = (indexReference.BaseDataTypeConstraint as IndexIntegerRangeConstraint).MaxValue;
                    }
                    break;
                case DataTypeDefinition.UnSignedByte:
                case DataTypeDefinition.UnSignedShort:
                case DataTypeDefinition.UnSignedInteger:
                    {
                        minVal = (indexReference.BaseDataTypeConstraint as IndexUIntegerRangeConstraint).MinValue;
                        maxVal = (indexReference.BaseDataTypeConstraint as IndexUIntegerRangeConstraint).MaxValue;
                    }
                    break;
                default:
                    minVal = 0;
                    maxVal = 0;
                    break;
            }
        }

        /// <summary>
        /// Gets the index reference as an ADF index object.
        /// </summary>
        /// <param name="dataModel">The data model holding the indices.</param>
        /// <param name="indexReferenceEntry">The index reference entry.</param>
        /// <param name="indexReference">The index reference.</param>
        private static void GetIndexReference(DataModel dataModel,
            IndexReferencing indexReferenceEntry, out ActuatorIndex indexReference)
        {
            LogWriter.Write(LogWriter.Level.Low, "Enter function 'GetIndexReference'.");
            // The Item of the reference entry is passed to GetIndex as it is. Every caller treats
            // a null result as an index missing from the data model.
            indexReference = dataModel.GetIndex(indexReferenceEntry.Item);
            LogWriter.Write(LogWriter.Level.Low, "Exit function 'GetIndexReference'.");
        }
        #endregion

        #region UTILITY METHODS

        /// <summary>
        /// Gets the culture specific information.
        /// </summary>
        /// <param name="cultNeutralStringEntry">The culture neutral string entry.</param>
        /// <param name="key">The key.</param>
        /// <param name="defaultOrCultureSpecificValue">The culture specific string, or the default value.</param>
        private static void GetCultureSpecificInfo(CultureNeutralString cultNeutralStringEntry, out string key, out string defaultOrCultureSpecificValue)
        {
            LogWriter.Write(LogWriter.Level.Low, "Entering function 'GetCultureSpecificInfo'.");
            // The key is returned as written in the file, so it is the same in every culture even
            // when the text is localized.
            key = cultNeutralStringEntry.Key;
            defaultOrCultureSpecificValue = cultNeutralStringEntry.Value;

            // A localized resource replaces the default text only when it is non-empty. Otherwise
            // the text from the description file is kept.
            string valueInCS = Dorrero.InsightII.ActuatorResources.CulturSpecificUtility.GetResource(key, System.Threading.Thread.CurrentThread.CurrentUICulture);
            if (!string.IsNullOrEmpty(valueInCS))
            {
                defaultOrCultureSpecificValue = valueInCS;
            }

            LogWriter.Write(LogWriter.Level.Low, "Exit function 'GetCultureSpecificInfo'.");
        }


        /// <summary>
        /// Extension method that returns only the resource for the given culture, with no fallback
        /// to the file's default text, unlike GetCultureSpecificInfo.
        /// </summary>
        public static string GetLocalizedString(this CultureNeutralString cultNeutralStringEntry, System.Globalization.CultureInfo cultureInfo)
        {
            return Dorrero.InsightII.ActuatorResources.CulturSpecificUtility.GetResource(cultNeutralStringEntry.Key, cultureInfo);
        }

        /// <summary>
        /// Gets the enum from string.
        /// </summary>
        /// <typeparam name="T">Type of Enumeration to convert to.</typeparam>
        /// <param name="enumString">The enumeration member name.</param>
        private static T GetEnum<T>(string enumString)
        {
            // Enum.Parse is case-sensitive here and throws on names the target enum does not
            // define.
            return (T)Enum.Parse(typeof(T), enumString);
        }

         /// <summary>
	    /// Generates column titles for Device Information page.
	    /// </summary>
	    /// <param name="configHeader">The configuration header.</param>
        public static void GetHeaderLabelsTitles(ConfigurationHeader configHeader, out string serialNumberTitle, out string valvetagTitle, out string typeTitle)
        {
	        // Fetch data from the ADF.
	        ADFMetaData meta = DataClientSingleton.Instance.GetADFMetaData(configHeader);
            // This indexes the metadata map directly, so Init must have run and the header's type
            // and version must be in it.
            Actuator actuator = ADFDataProvider.GetADFData((_mapDeviceCodeToDeviceVersionMetaData[meta.ActuatorTypeCode][meta.SoftwareVersion]).ADFFileName);

	        // Reused for all three lookups and then discarded. Only the localized titles are
	        // returned.
	        string key;
            // These are the same three display strings that GetDeviceInfo reads, so the column
            // titles match the device information labels.
            GetCultureSpecificInfo(actuator.DeviceInfo.SerialNo.CS_DISPLAY_ID, out key, out serialNumberTitle);
            GetCultureSpecificInfo(actuator.DeviceInfo.ValveTag.CS_DISPLAY_ID, out key, out valvetagTitle);
            GetCultureSpecificInfo(actuator.DeviceInfo.DeviceTypeDesc.CS_DEVICE_TYPE_HEADER_NAME, out key, out typeTitle);
        }

        #endregion
        #endregion


    }
}
