/*
 * Serves as the single entry point that loads the ADF files once and turns configuration sources
 * into models for the client. GetADFList parses each ADF into ADFMetaData and indexes it by device
 * code, by boot-loader code and by device name, with an ascending version list per name. It also
 * initializes ConfigurationModelParseUtil, so it has to run before the lookup and model methods,
 * which otherwise find empty maps. The model methods read a header from an offline ACF file or an
 * online actuator, or take a device name from a BST file. They choose metadata by exact version or
 * by the highest loaded version, and build a model bound to that source's client. SaveConfigModel,
 * UpdateConfigModel and SendOnlineConfigModel push changes back through the client stored on the
 * model; most public methods serialize on one static lock, and three lookup methods read the maps
 * without it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.DataClient
{
    /// <summary>
    /// Single window of access for the client.
    /// </summary>
    public sealed class DataClientSingleton
    {
        #region Private Members

        /// <summary>
        /// Created by the static field initializer, so the one instance exists before Instance is
        /// first read; the private constructor keeps other code from creating a second one.
        /// </summary>
        private static readonly DataClientSingleton _instance = new DataClientSingleton();
        /// <summary>
        /// Shared lock object for every locked public method; because it is static and the class
        /// has one instance, all callers on all threads are serialized through it, including the
        /// one-time load in GetADFList.
        /// </summary>
        private static readonly object _syncRoot              = new object();
        
        /// <summary>
        /// Cached result of the first successful load in GetADFList; while it is null, the next
        /// GetADFList call reads the ADF files and fills every map below.
        /// </summary>
        private ReadOnlyCollection<ADFMetaData> _adfMetaDataList            = null;
        /// <summary>
        /// Invalid-ADF list written by the configuration manager during the first load; later
        /// GetADFList calls hand back this same list through their out parameter without asking the
        /// manager again.
        /// </summary>
        private ReadOnlyCollection<InvalidAdfNotification> _invalidADFsIfExisting     = null;

        /// <summary>
        /// Device name -&gt; software version -&gt; metadata; used by GetBSTConfigModel, where the
        /// caller supplies a device name rather than a code.
        /// </summary>
        private Dictionary<string, Dictionary<int, ADFMetaData>> _mapDeviceNameToDeviceVersionMetaData 
                                          = new Dictionary<string, Dictionary<int, ADFMetaData>>();
        /// <summary>
        /// Device code -&gt; software version -&gt; metadata for normal mode; the main lookup for
        /// headers read from files or online actuators, and the map handed to
        /// ConfigurationModelParseUtil.Init.
        /// </summary>
        private Dictionary<byte, Dictionary<int, ADFMetaData>> _mapDeviceCodeToDeviceVersionMetaData
                                          = new Dictionary<byte, Dictionary<int, ADFMetaData>>();
        /// <summary>
        /// Boot-loader device code -&gt; software version -&gt; metadata, searched when the
        /// actuator is read in boot loader mode.
        /// </summary>
        private Dictionary<byte, Dictionary<int, ADFMetaData>> _mapBootLoaderDeviceCodeToDeviceVersionMetaData
                                          = new Dictionary<byte, Dictionary<int, ADFMetaData>>();
        /// <summary>
        /// Device code -&gt; device name, keeping the first ADF seen for each code; used to reach
        /// the name-keyed version list for the highest-version fallback.
        /// </summary>
        private Dictionary<byte, string> _mapDeviceCodeToDeviceName           = new Dictionary<byte, string>();
        /// <summary>
        /// Device code -&gt; sub type from the first ADF seen for each code; the value is null when
        /// that ADF has no DeviceSubCategory node.
        /// </summary>
        private Dictionary<byte, string> _mapDeviceCodeToSubDeviceType        = new Dictionary<byte, string>();
        /// <summary>
        /// Boot-loader code -&gt; device name, first ADF seen wins; feeds
        /// GetHighestVersionInBootloaderMode.
        /// </summary>
        private Dictionary<byte, string> _mapBootDeviceCodeToDeviceName       = new Dictionary<byte, string>();

        /// <summary>
        /// Device name -&gt; every software version loaded for that name, sorted ascending at the
        /// end of the load so the last entry is the highest.
        /// </summary>
        private Dictionary<string, List<int>> _mapDeviceTypeToSortedVersionList     = new Dictionary<string, List<int>>();
        /// <summary>
        /// Receives the same name and version pairs as _mapDeviceTypeToSortedVersionList and is
        /// also keyed by device name, not by boot code; it is read only through
        /// GetHighestVersionInBootloaderMode.
        /// </summary>
        private Dictionary<string, List<int>> _mapDeviceBootTypeToSortedVersionList = new Dictionary<string, List<int>>();

        #endregion

        #region Construtor

        /// <summary>
        /// Nothing is set up here; the maps start empty and are filled only by GetADFList.
        /// </summary>
        private DataClientSingleton()
        {
            // no-op.
        }

        #endregion

        #region Properties
        /// <summary>
        /// Get singleton instance.
        /// </summary>
        public static DataClientSingleton Instance
        {
            // Returns the instance created at type initialization, so reading it needs no lock.
            get { return _instance;}
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Get the list of ADFs.
        /// </summary>
        /// <param name="invalidADFsIfExisting">Stores invalid ADFs.</param>
        /// <returns>List of Available ADFs.</returns>
        public ReadOnlyCollection<ADFMetaData> GetADFList(out ReadOnlyCollection<InvalidAdfNotification> invalidADFsIfExisting)
        {
            // The whole check-and-build runs inside the lock, so two threads calling at once
            // cannot both see a null list and fill the maps twice.
            lock (_syncRoot)
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.Debug, "IN: DataClient -> GetADFList");

                    // Everything in this block runs only until a load succeeds; afterwards each
                    // call skips straight to returning the cached list and invalid-ADF list.
                    if (_adfMetaDataList == null)
                    {
                        List<ADFMetaData> adfMetaDataItems = new List<ADFMetaData>();
                        // The configuration manager returns the paths of the usable ADF files and
                        // writes the invalid ones straight into the cached field through the out
                        // argument.
                        IList<string> adfList = ConfigurationManagerSingleton.Instance.GetADFsList(out _invalidADFsIfExisting);

                        // Each path is parsed in turn. If one file fails to parse, the exception
                        // leaves this block before _adfMetaDataList is set and before any map is
                        // touched, so the next call starts the load again from scratch.
                        foreach (string strADFFilesPath in adfList)
                        {
                            adfMetaDataItems.Add(GetADFMetaData(strADFFilesPath));
                        }

                        _adfMetaDataList = new ReadOnlyCollection<ADFMetaData>(adfMetaDataItems);

                        foreach (ADFMetaData data in _adfMetaDataList)
                        {
                            #region MapDeviceNameToDeviceVersionMetaData and MapDeviceCodeToDeviceVersionMetaData
                            // Inner dictionaries are created on the first ADF seen for a code or
                            // name. Example: ADFs (code 5, v1) and (code 5, v3) give
                            // _mapDeviceCodeToDeviceVersionMetaData[5] = {1, 3}. Two ADFs with the
                            // same code and version leave the later one in the version maps, while
                            // the version list receives that version twice.
                            if (!_mapDeviceCodeToDeviceVersionMetaData.ContainsKey(data.ActuatorTypeCode))
                            {
                                _mapDeviceCodeToDeviceVersionMetaData[data.ActuatorTypeCode] = new Dictionary<int, ADFMetaData>();
                            }
                            if (!_mapDeviceNameToDeviceVersionMetaData.ContainsKey(data.ActuatorType))
                            {
                                _mapDeviceNameToDeviceVersionMetaData[data.ActuatorType] = new Dictionary<int, ADFMetaData>();
                            }
                            if (!_mapDeviceTypeToSortedVersionList.ContainsKey(data.ActuatorType))
                            {
                                _mapDeviceTypeToSortedVersionList[data.ActuatorType] = new List<int>();
                            }

                            _mapDeviceCodeToDeviceVersionMetaData[data.ActuatorTypeCode][data.SoftwareVersion] = data;
                            _mapDeviceNameToDeviceVersionMetaData[data.ActuatorType][data.SoftwareVersion] = data;
                            _mapDeviceTypeToSortedVersionList[data.ActuatorType].Add(data.SoftwareVersion);

                            // Unlike the version maps, the name and sub type maps keep the first
                            // ADF seen for a code, so when ADFs for one code disagree on name or
                            // sub type, the file earlier in the list decides.
                            if (!_mapDeviceCodeToDeviceName.ContainsKey(data.ActuatorTypeCode))
                            {
                                _mapDeviceCodeToDeviceName[data.ActuatorTypeCode] = data.ActuatorType;
                            }
                            if (!_mapDeviceCodeToSubDeviceType.ContainsKey(data.ActuatorTypeCode))
                            {
                                _mapDeviceCodeToSubDeviceType[data.ActuatorTypeCode] = data.ActuatorSubType;
                            }
                            #endregion

                            #region MapBootLoaderDeviceCodeToDeviceVersionMetaData

                            // The boot-loader map is filled from the same ADFs, so one file is
                            // reachable both by its normal code and by its boot code.
                            if (!_mapBootLoaderDeviceCodeToDeviceVersionMetaData.ContainsKey(data.ActuatorBootTypeCode))
                            {
                                _mapBootLoaderDeviceCodeToDeviceVersionMetaData[data.ActuatorBootTypeCode] = new Dictionary<int, ADFMetaData>();
                            }

                            // This list is keyed by device name, not by boot code;
                            // GetHighestVersionInBootloaderMode reaches it through
                            // _mapBootDeviceCodeToDeviceName.
                            if (!_mapDeviceBootTypeToSortedVersionList.ContainsKey(data.ActuatorType))
                            {
                                _mapDeviceBootTypeToSortedVersionList[data.ActuatorType] = new List<int>();
                            }

                            _mapDeviceBootTypeToSortedVersionList[data.ActuatorType].Add(data.SoftwareVersion);
                            _mapBootLoaderDeviceCodeToDeviceVersionMetaData[data.ActuatorBootTypeCode][data.SoftwareVersion] = data;

                            if (!_mapBootDeviceCodeToDeviceName.ContainsKey(data.ActuatorBootTypeCode))
                            {
                                _mapBootDeviceCodeToDeviceName[data.ActuatorBootTypeCode] = data.ActuatorType;
                            }
                            #endregion
                        }

                        _adfMetaDataList = new ReadOnlyCollection<ADFMetaData>(adfMetaDataItems);
                        // sorting list to get the sorted versions of current ADFMetaData accessible
                        foreach (KeyValuePair<string, List<int>> sortedList in _mapDeviceTypeToSortedVersionList)
                        {
                            // Sorting ascending lets GetHighestVersion take the last element.
                            // Example: versions loaded in the order 3, 1, 2 become 1, 2, 3, and
                            // the highest is 3.
                            sortedList.Value.Sort();
                        }
                        foreach (KeyValuePair<string, List<int>> sortedList in _mapDeviceBootTypeToSortedVersionList)
                        {
                            sortedList.Value.Sort();
                        }

                        // Init runs only on the call that builds the list; later calls return the
                        // cache without calling it again. Until this load has run, the maps are
                        // empty and every lookup method in this class treats all codes as unknown.
                        ConfigurationModelParseUtil.Init(_mapDeviceCodeToDeviceVersionMetaData);
                    }

                    invalidADFsIfExisting = _invalidADFsIfExisting;
                    return _adfMetaDataList;
                }
                catch (ADFStoreNotFoundException e)
                {
                    // A missing ADF store is logged and rethrown as is, so callers can catch that
                    // type; any other failure is logged and wrapped in a generic Exception
                    // carrying DC_ERR_GET_ADF_LIST.
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception(CommonAppResources.DC_ERR_GET_ADF_LIST, e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Debug, "OUT: DataClient -> GetADFList");
                }
            }
        }

        /// <summary>
        /// Get the list of BST Configurations.
        /// </summary>
        /// <returns>List of available BST Configurations.</returns>
        public ReadOnlyCollection<BSTConfigMetaData> GetBSTConfigurationList()
        {
            lock (_syncRoot)
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.Debug, "IN: DataClient -> GetBSTConfigurationList");

                    List<BSTConfigMetaData> bstConfigMetaDataCollection = new List<BSTConfigMetaData>();
                    // A configuration is kept only when its DeviceType code is known from the
                    // loaded ADFs. Both maps are filled together in GetADFList, so the two checks
                    // pass or fail together, and before that load the result is empty.
                    foreach (BSTConfigMetaData bstFileConfigData in ConfigurationManagerSingleton.Instance.GetBSTConfigurationList())
                    {
                        if (_mapDeviceCodeToDeviceName.ContainsKey(bstFileConfigData.DeviceType) && _mapDeviceCodeToSubDeviceType.ContainsKey(bstFileConfigData.DeviceType))
                        {
                            foreach (BSTFileInfo fileInfo in bstFileConfigData.FileInfoList)
                            {
                                // The BSTFileInfo objects are changed in place: DeviceType
                                // receives the device name for the code, which is what
                                // GetBSTConfigModel later looks up in the name-keyed map.
                                fileInfo.DeviceType = _mapDeviceCodeToDeviceName[bstFileConfigData.DeviceType];
                                fileInfo.DeviceSubType = _mapDeviceCodeToSubDeviceType[bstFileConfigData.DeviceType];
                            }
                            bstConfigMetaDataCollection.Add(bstFileConfigData);
                        }
                    }

                    return bstConfigMetaDataCollection.AsReadOnly();
                }
                catch (CommandFailedException)
                {
                    // CommandFailedException reaches the caller unlogged and unwrapped; other
                    // failures are logged and wrapped with DC_ERR_GET_BST_LIST.
                    throw;
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception(CommonAppResources.DC_ERR_GET_BST_LIST, e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Debug, "OUT: DataClient -> GetBSTConfigurationList");
                }
            }

        }

        /// <summary>
        /// Get configuration model for the selected configuration file
        /// </summary>
        /// <param name="acfFileName">Full path to the selected configuration file</param>
        /// <returns>Configuration model.</returns>
        public ConfigurationModel GetOfflineConfigModel(string acfFileName)
        {
            lock (_syncRoot)
            {
                // The check sits outside the try, so this exception is neither logged nor wrapped.
                if (String.IsNullOrEmpty(acfFileName))
                {
                    throw new ArgumentNullException("ACF FileName", "ACF file name cannot be empty.");
                }

                try
                {
                    LogWriter.Write(LogWriter.Level.Debug, "IN: DataClient -> GetOfflineConfigModel(...)");

                    // A client is opened over the ACF file and its header is read; the header's
                    // DeviceType code and SwVersion choose the ADF metadata.
                    IConfigurationClient configurationClient = ConfigurationManagerSingleton.Instance.GetOfflineConfigurationsClient(acfFileName);
                    ConfigurationHeader header = configurationClient.GetConfigHeader();

                    // An unknown code throws UnknownActuatorTypeException naming the file; this
                    // happens for every file while GetADFList has not yet run, because the map is
                    // still empty.
                    if (!this._mapDeviceCodeToDeviceVersionMetaData.ContainsKey(header.DeviceType))
                    {
                        throw new UnknownActuatorTypeException(string.Format(CommonAppResources.UNKNOWN_ACTUATOR_TYPE_ACF, acfFileName), header.DeviceType.ToString());
                    }
                    
                    ADFMetaData applicationMetaData = null;
                    // An exact version match wins; otherwise the highest version loaded for the
                    // code's device name is used. Example: the file reports version 5 and the ADFs
                    // for its code hold 3 and 7, so version 7's metadata is used.
                    if (_mapDeviceCodeToDeviceVersionMetaData[header.DeviceType].ContainsKey((int)header.SwVersion))
                    {
                        applicationMetaData = _mapDeviceCodeToDeviceVersionMetaData[header.DeviceType][(int)header.SwVersion];
                    }
                    else
                    {
                        applicationMetaData = _mapDeviceCodeToDeviceVersionMetaData[header.DeviceType][this.GetHighestVersion(_mapDeviceCodeToDeviceName[header.DeviceType])];
                    }

                    // The model is built from the chosen code and version, tagged Offline, and
                    // bound to the same client that read the header, so later save and update
                    // calls reach this file through configModel.ConfigurationClient.
                    ConfigurationModel configModel = ConfigurationModelParseUtil.GetConfigurationModel(applicationMetaData.ActuatorTypeCode, applicationMetaData.SoftwareVersion);
                    configModel.CreationMode = ModelCreationMode.Offline;

                    ConfigDataProvider dataProvider = configurationClient.Configurations;
                    configModel.ConfigurationClient = configurationClient;
                    configModel.GetDataModel().DataSource = dataProvider;
                    
                    // Update model for Unit System.
                    if (GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM == UnitSystem.Imperial)
                    {
                        // The toggle is applied only when the application runs in Imperial units;
                        // otherwise the model is returned as built.
                        configModel.ToggleDisplayValueForUnitSystem();
                    }
                    
                    return configModel;
                }
                catch (UnknownActuatorTypeException)
                {
                    throw;
                }
                catch(ConfigHeaderCreationFailedException e)
                {
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (ConfigProviderCreationFailedException e)
                {
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    // Unlike the online methods, unexpected errors here are logged and rethrown
                    // unwrapped, so callers see the original exception type.
                    throw;
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Debug, "OUT: DataClient -> GetOfflineConfigModel(...)");
                }
            }
        }

        /// <summary>
        /// Check's if the Actuator is in boot loader mode .. to decide the 
        /// device details.  
        /// </summary>
        /// <param name="assetID"></param>
        /// <returns></returns>
        public bool CheckDeviceModeWithAvailabelADFs(byte assetID)
        {
            // Reads the maps without taking _syncRoot. A code in the normal map gives false even
            // if it is also a boot-loader code; only a code found solely in the boot-loader map
            // gives true. A code in neither map throws, which is the result for every code before
            // GetADFList has run.
            if (this._mapDeviceCodeToDeviceVersionMetaData.ContainsKey(assetID))
            {
                return false;
            }
            else if (this._mapBootLoaderDeviceCodeToDeviceVersionMetaData.ContainsKey(assetID))
            {
                return true;
            }
            else
            {
                throw new UnknownActuatorTypeException(string.Format(CommonAppResources.UNKNOWN_ACTUATOR_TYPE_BYTE_CODE, assetID.ToString()), assetID.ToString());
            }
        }

        /// <summary>
        /// Get the DeviceSubType for Actuator while in online mode
        /// </summary>
        /// <param name="assetID">online actautor device type</param>
        /// <returns>Device subtype</returns>
        public string GetDeviceSubDeviceType(byte assetID)
        {
            ADFMetaData applicationMetaData = null;
            string deviceSubType = string.Empty;
            // Takes whichever version entry the dictionary yields first for the code, with no lock
            // held. An unknown code returns string.Empty rather than throwing; a known one returns
            // null when that ADF had no DeviceSubCategory.
            if (this._mapDeviceCodeToDeviceVersionMetaData.ContainsKey(assetID))
            {
                 applicationMetaData = this._mapDeviceCodeToDeviceVersionMetaData[assetID].ElementAt(0).Value;
            }
            else if (this._mapBootLoaderDeviceCodeToDeviceVersionMetaData.ContainsKey(assetID))
            {
                applicationMetaData = this._mapBootLoaderDeviceCodeToDeviceVersionMetaData[assetID].ElementAt(0).Value;
            }

            if (applicationMetaData != null)
            {
                deviceSubType = applicationMetaData.ActuatorSubType;
            }

            return deviceSubType;
        }

        /// <summary>
        /// Get device info for Online Actuator
        /// </summary>
        /// <param name="isInBootLoaderMode">
        /// This variable will determine which blocks of the configuration model will be initialized.
        /// CD Command 0x5B will work in boot loader mode only while 0x5C will work in normal AP mode
        /// </param>
        /// <returns>Data model.</returns>
        public Dorrero.InsightII.DataClient.Models.DataModel GetOnlineActuatorDataModel(bool isInBootLoaderMode)
        {
            lock (_syncRoot)
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.Debug, "IN: DataClient -> GetOnlineActuatorDataModel");

                    IConfigurationClient onlineClient = ConfigurationManagerSingleton.Instance.GetOnlineConfigurationsClient();
                    ConfigurationHeader header = null;
                    ADFMetaData applicationMetaData = null;

                    // The flag picks both how the header is read and which map is searched; in
                    // normal mode the exact-version-or-highest choice matches
                    // GetOfflineConfigModel.
                    if (!isInBootLoaderMode)
                    {
                        header = onlineClient.GetConfigHeader();
                        if (!this._mapDeviceCodeToDeviceVersionMetaData.ContainsKey(header.DeviceType))
                        {
                            throw new UnknownActuatorTypeException(string.Format(CommonAppResources.UNKNOWN_ACTUATOR_TYPE_BYTE_CODE, header.DeviceType), header.DeviceType.ToString());
                        }

                        if (_mapDeviceCodeToDeviceVersionMetaData[header.DeviceType].ContainsKey((int)header.SwVersion))
                        {
                            applicationMetaData = _mapDeviceCodeToDeviceVersionMetaData[header.DeviceType][(int)header.SwVersion];
                        }
                        else
                        {
                            applicationMetaData = _mapDeviceCodeToDeviceVersionMetaData[header.DeviceType][this.GetHighestVersion(this._mapDeviceCodeToDeviceName[header.DeviceType])];
                        }
                    }
                    else
                    {
                        header = onlineClient.GetConfigHeaderinBootLoadeMode();
                        if (!this._mapBootLoaderDeviceCodeToDeviceVersionMetaData.ContainsKey(header.DeviceType))
                        {
                            throw new UnknownActuatorTypeException(string.Format(CommonAppResources.UNKNOWN_ACTUATOR_TYPE_BYTE_CODE, header.DeviceType), header.DeviceType.ToString());
                        }

                        // In boot loader mode the header's SwVersion is never consulted; the
                        // highest version loaded for the device name owning this boot code is
                        // always used.
                        applicationMetaData = _mapBootLoaderDeviceCodeToDeviceVersionMetaData[header.DeviceType][this.GetHighestVersionInBootloaderMode(this._mapBootDeviceCodeToDeviceName[header.DeviceType])];

                    }
                    
                    // Only a data model is returned, built from the chosen code and version; this
                    // method attaches no configuration client or data source to it.
                    return ConfigurationModelParseUtil.CreateDataModel(applicationMetaData.ActuatorTypeCode, applicationMetaData.SoftwareVersion);
                }
                catch (UnknownActuatorTypeException)
                {
                    throw;
                }
                catch (ConfigHeaderCreationFailedException e)
                {
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (ConfigProviderCreationFailedException e)
                {
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    // UnknownActuatorTypeException and the two creation-failure types pass through
                    // unwrapped; anything else is logged and wrapped with
                    // DC_ERR_GET_ONLINE_CONFIG.
                    throw new Exception(CommonAppResources.DC_ERR_GET_ONLINE_CONFIG, e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Debug, "OUT: DataClient -> GetOnlineActuatorDataModel");
                }
            }
        }

        /// <summary>
        /// Get configuration model for online Actuator.
        /// </summary>
        /// <returns>Configuration model.</returns>
        public ConfigurationModel GetOnlineConfigModel()
        {
            lock (_syncRoot)
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.Debug, "IN: DataClient -> GetOnlineConfigModel");

                    // Reads the header of the connected actuator in normal mode; the version
                    // choice that follows is the same as in GetOfflineConfigModel.
                    IConfigurationClient onlineClient = ConfigurationManagerSingleton.Instance.GetOnlineConfigurationsClient();
                    ConfigurationHeader header = onlineClient.GetConfigHeader();
                    if (!this._mapDeviceCodeToDeviceVersionMetaData.ContainsKey(header.DeviceType))
                    {
                        throw new UnknownActuatorTypeException(string.Format(CommonAppResources.UNKNOWN_ACTUATOR_TYPE_BYTE_CODE, header.DeviceType), header.DeviceType.ToString());
                    }

                    ADFMetaData applicationMetaData = null;
                    if (_mapDeviceCodeToDeviceVersionMetaData[header.DeviceType].ContainsKey((int)header.SwVersion))
                    {
                        applicationMetaData = _mapDeviceCodeToDeviceVersionMetaData[header.DeviceType][(int)header.SwVersion];
                    }
                    else
                    {
                        applicationMetaData = _mapDeviceCodeToDeviceVersionMetaData[header.DeviceType][this.GetHighestVersion(_mapDeviceCodeToDeviceName[header.DeviceType])];
                    }

                    ConfigurationModel configModel = ConfigurationModelParseUtil.GetConfigurationModel(applicationMetaData.ActuatorTypeCode, applicationMetaData.SoftwareVersion);
                    // The model keeps the online client, so SaveConfigModel, UpdateConfigModel and
                    // SendOnlineConfigModel act on the connected actuator through it.
                    configModel.CreationMode = ModelCreationMode.Online;

                    ConfigDataProvider dataProvider = onlineClient.Configurations;
                    configModel.ConfigurationClient = onlineClient;
                    configModel.GetDataModel().DataSource = dataProvider;

                    // Update model for Unit System.
                    if(GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM == UnitSystem.Imperial)
                    {
                        configModel.ToggleDisplayValueForUnitSystem();
                    }

                    return configModel;
                }
                catch (UnknownActuatorTypeException)
                {
                    throw;
                }
                catch (ConfigHeaderCreationFailedException e)
                {
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (ConfigProviderCreationFailedException e)
                {
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception(CommonAppResources.DC_ERR_GET_ONLINE_CONFIG, e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Debug, "OUT: DataClient -> GetOnlineConfigModel");
                }
            }
        }

        /// <summary>
        /// Gets the online configuration model in Boot Loader Mode.
        /// </summary>
        /// <returns>Configuration Model.</returns>
        public ConfigurationModel GetBootLoaderConfigModel()
        {
            lock (_syncRoot)
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.Debug, "IN: DataClient -> GetBootLoaderConfigModel");
                    // Only the boot-loader header is read; the online client itself is not kept on
                    // the model.
                    ConfigurationHeader header = ConfigurationManagerSingleton.Instance.GetOnlineConfigurationsClient().GetConfigHeaderinBootLoadeMode();
                    if (!this._mapBootLoaderDeviceCodeToDeviceVersionMetaData.ContainsKey(header.DeviceType))
                    {
                        throw new UnknownActuatorTypeException(string.Format(CommonAppResources.UNKNOWN_ACTUATOR_TYPE_BYTE_CODE, header.DeviceType), header.DeviceType.ToString());
                    }

                    ADFMetaData applicationMetaData = null;
                    // Always the highest version for the device name mapped from the boot code, as
                    // in GetOnlineActuatorDataModel.
                    applicationMetaData = _mapBootLoaderDeviceCodeToDeviceVersionMetaData[header.DeviceType][this.GetHighestVersionInBootloaderMode(this._mapBootDeviceCodeToDeviceName[header.DeviceType])];


                    ConfigurationModel configModel = ConfigurationModelParseUtil.GetConfigurationModel(applicationMetaData.ActuatorTypeCode, applicationMetaData.SoftwareVersion);
                    // Tagged Online but, unlike GetOnlineConfigModel, the model gets no
                    // configuration client, no data source and no unit-system toggle here.
                    configModel.CreationMode = ModelCreationMode.Online;

                    return configModel;

                }
                catch (UnknownActuatorTypeException)
                {
                    throw;
                }
                catch (ConfigHeaderCreationFailedException e)
                {
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (ConfigProviderCreationFailedException e)
                {
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception(CommonAppResources.DC_ERR_GET_ONLINE_CONFIG, e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Debug, "OUT: DataClient -> GetBootLoaderConfigModel");
                }
            }
        }

        /// <summary>
        /// Get configuration model for the selected BST configuration file.
        /// </summary>
        /// <param name="bstFileInfo">Object containing the selected BST configuration file's details.</param>
        /// <returns>Configuration model.</returns>
        public ConfigurationModel GetBSTConfigModel(BSTFileInfo bstFileInfo)
        {
            lock (_syncRoot)
            {
                if (bstFileInfo == null)
                {
                    throw new ArgumentNullException("bstFileInfo", "BST file info cannot be empty.");
                }

                try
                {
                    LogWriter.Write(LogWriter.Level.Debug, "IN: DataClient -> GetBSTConfigModel(...)");

                    // DeviceType is looked up as a device name, as GetBSTConfigurationList sets
                    // it, and the highest loaded version is always used. An unknown name raises
                    // KeyNotFoundException, which the generic handler wraps with
                    // DC_ERR_GET_BST_CONFIG; this happens before any client is created.
                    ADFMetaData applicationMetaData = _mapDeviceNameToDeviceVersionMetaData[bstFileInfo.DeviceType][this.GetHighestVersion(bstFileInfo.DeviceType)];

                    // The client for this BST file becomes the model's client, so later saves and
                    // updates on the model go to that file.
                    IConfigurationClient configClient = ConfigurationManagerSingleton.Instance.GetBSTFileConfigClient(bstFileInfo);
                    ConfigurationModel configModel = ConfigurationModelParseUtil.GetConfigurationModel(applicationMetaData.ActuatorTypeCode, applicationMetaData.SoftwareVersion);

                    configModel.CreationMode = ModelCreationMode.BST;

                    ConfigDataProvider dataProvider = configClient.Configurations;
                    configModel.ConfigurationClient = configClient;
                    configModel.GetDataModel().DataSource = dataProvider;

                    // Update model for Unit System.
                    if (GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM == UnitSystem.Imperial)
                    {
                        configModel.ToggleDisplayValueForUnitSystem();
                    }
                    
                    return configModel;

                }
                catch (ConfigProviderCreationFailedException e)
                {
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception(CommonAppResources.DC_ERR_GET_BST_CONFIG, e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Debug, "OUT: DataClient -> GetBSTConfigModel(...)");
                }
            }
        }

        /// <summary>
        /// Get Raw IQ2 configuration for the selected BST configuration file.
        /// </summary>
        /// <param name="bstFileInfo">Object containing the selected BST configuration file's details.</param>
        /// <returns>Raw IQ2 byte array.</returns>
        public byte[] GetBSTRawConfiguration(BSTFileInfo bstFileInfo, String uniqueIQ2FileId)
        {
            lock (_syncRoot)
            {
                if (bstFileInfo == null)
                {
                    throw new ArgumentNullException("bstFileInfo", "BST file info cannot be empty.");
                }

                try
                {
                    LogWriter.Write(LogWriter.Level.Debug, "IN: DataClient -> GetBSTRawConfiguration(...)");

                    // A BST client is requested on each call and used only to return the raw IQ2
                    // bytes for the given id; every failure is logged and wrapped with
                    // DC_ERR_GET_BST_IQ2_CONFIG.
                    return ConfigurationManagerSingleton.Instance.GetBSTFileConfigClient(bstFileInfo).GetRawIQ2Configurations(uniqueIQ2FileId);
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception(CommonAppResources.DC_ERR_GET_BST_IQ2_CONFIG, e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Debug, "OUT: DataClient -> GetBSTRawConfiguration(...)");
                }
            }
        }

        /// <summary>
        /// Save configurations for Online or Offline.
        /// </summary>
        /// <param name="saveFileName">File name or Path for file.</param>
        /// <param name="configModel">Model with Parameter and configuration.</param>
        public void SaveConfigModel(string saveFileName, ConfigurationModel configModel)
        {
            lock (_syncRoot)
            {
                // Both checks run before the try, so these exceptions are not logged.
                if (String.IsNullOrEmpty(saveFileName))
                {
                    throw new ArgumentNullException("saveFileName", "Save file name cannot be empty.");
                }

                if (configModel == null)
                {
                    throw new ArgumentNullException("configModel");
                }
                try
                {
                    LogWriter.Write(LogWriter.Level.Debug, "IN: DataClient -> SaveConfigModel(...)");

                    // Saving goes through the client attached when the model was created, passing
                    // the model's dynamic index metadata and its ADFInfo together with the target
                    // name.
                    configModel.ConfigurationClient.SaveConfiguration(saveFileName, configModel.GetDynamicIndexMetadata(), configModel.ADFInfo);
                }
                catch (System.UnauthorizedAccessException e)
                {
                    // Access-denied and not-implemented errors are logged and rethrown as is so
                    // callers can tell them apart; all others are wrapped with DC_ERR_SAVE_CONFIG.
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (System.NotImplementedException e)
                { 
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception(CommonAppResources.DC_ERR_SAVE_CONFIG, e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Debug, "OUT: DataClient -> SaveConfigModel(...)");
                }
            }
        }

        /// <summary>
        /// Send the changed parameters of the configuration node to the configuration client.
        /// </summary>
        /// <param name="configModel">Model with configuration.</param>
        /// <param name="configNode">Node holding the parameter groups.</param>
        public void UpdateConfigModel(ConfigurationModel configModel, Dorrero.InsightII.DataClient.ConfigurationBlocks.ConfigurationNode configNode)
        {
            lock (_syncRoot)
            {
                // Both null checks precede the try, so they are thrown without logging.
                if (configNode == null)
                {
                    throw new ArgumentNullException("configNode");
                }

                if (configModel == null)
                {
                    throw new ArgumentNullException("configModel");
                }

                try
                {
                    ConfigDataProvider dataProvider = configModel.GetConfigDataProvider();
                    var assetFileList = dataProvider.Files;

                    LogWriter.Write(LogWriter.Level.Debug, "IN: DataClient -> UpdateConfigModel(...)");

                    // A node without configuration returns before anything is sent, leaving its
                    // parameters' dirty flags unchanged.
                    if (!configNode.IsConfigurationPresent)
                    {
                        return;
                    }

                    // Records which index IDs are already queued under each ObjectID, so each
                    // (ObjectID, ID) pair is sent once however many dirty parameters point to it;
                    // FileID and AssetID are not part of this key.
                    Dictionary<ushort, List<byte>> dictComputedIndices = new Dictionary<ushort, List<byte>>();
                    List<IndexMetaData> indexMetadataCollection = new List<IndexMetaData>();
                    ushort calibrationFileID;
                    List<ParamDefinition.Parameter> dirtyParameters = new List<ParamDefinition.Parameter>();

                    // Every parameter of every group in ParameterGroupsView is visited, and only
                    // those flagged IsDirty are processed.
                    foreach (ConfigurationBlocks.ParameterGroup paramGroup in configNode.ParameterGroupsView)
                    {
                       
                            foreach (ParamDefinition.Parameter parameter in paramGroup)
                            {
                                if (parameter.IsDirty)
                                {
                                    #region Retrieve CalibrationFileID

                                    ActuatorIndex actIndex = parameter.IndexReference;
                                    // Looked up for every dirty parameter, including ones whose
                                    // index is already queued; yields 0 when the asset or file is
                                    // not in the data model.
                                    calibrationFileID = GetCalibrationFileID(configModel.GetDataModel(), actIndex.AssetID, actIndex.FileID);

                                    #endregion

                                    #region Setup Index Meta Data

                                    if (!dictComputedIndices.ContainsKey(actIndex.ObjectID))
                                    {
                                        dictComputedIndices[actIndex.ObjectID] = new List<byte>();
                                    }

                                    // Example: dirty parameters A and B both reference ObjectID
                                    // 0x0010, ID 2. A adds one IndexMetaData and marks ID 2 under
                                    // 0x0010; B finds it marked and adds nothing, but both are
                                    // still synchronized below.
                                    if (!dictComputedIndices[actIndex.ObjectID].Contains(actIndex.ID))
                                    {
                                        // File, calibration file and object IDs are converted to
                                        // bytes with CustomBitConverter; the index's own ID and
                                        // serialized bytes complete the entry.
                                        IndexMetaData indexMetaData = new IndexMetaData(
                                                CustomBitConverter.GetBytes(actIndex.FileID),
                                                CustomBitConverter.GetBytes(calibrationFileID),
                                                CustomBitConverter.GetBytes(actIndex.ObjectID),
                                                actIndex.ID, actIndex.GetByteArray());

                                        indexMetadataCollection.Add(indexMetaData);

                                        dictComputedIndices[actIndex.ObjectID].Add(actIndex.ID);
                                    }
                                    #endregion

                                    // Every dirty parameter is collected for synchronizing, even
                                    // when its index was already queued by an earlier parameter.
                                    dirtyParameters.Add(parameter);
                                }
                            }
                    }

                    // All queued indices go to the client in one call. Synchronizing and clearing
                    // the dirty flags happen only after it returns, so if it throws, the
                    // parameters stay dirty and a later call sends them again.
                    configModel.ConfigurationClient.UpdateConfiguration(indexMetadataCollection.AsReadOnly());

                    foreach (ParamDefinition.Parameter dirtyParameter in dirtyParameters)
                    {
                        dirtyParameter.IndexReference.Synchronize();
                        dirtyParameter.IsDirty = false;
                    }
                }
                catch (OnlineActuatorUpdateFailedException updateEx)
                {
                    LogWriter.Write(LogWriter.Level.Error, updateEx.Message);
                    throw;
                }
                catch (System.UnauthorizedAccessException e)
                {
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (System.NotImplementedException e)
                {
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (System.IO.FileNotFoundException)
                {
                    // A missing file passes through without logging or wrapping; the other listed
                    // types are logged and rethrown, and anything else is wrapped with
                    // DC_ERR_UPDT_CONFIG.
                    throw;
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception(CommonAppResources.DC_ERR_UPDT_CONFIG, e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Debug, "OUT: DataClient -> UpdateConfigModel(...)");
                }
            }
        }

        /// <summary>
        /// Two linear scans, each stopping at the first match: first the asset with the matching
        /// ID, then that asset's file with the matching ID. Returns 0 when either is missing, and
        /// UpdateConfigModel sends that 0 unchanged.
        /// </summary>
        private ushort GetCalibrationFileID(DataModel dataModel, ushort assetID, ushort fileID)
        {
            Asset actuatorAsset = null; ;
            ushort returnCalibrationFileID = 0;

            foreach (Asset asset in dataModel.AssetCollection)
            {
                if (asset.ID == assetID)
                {
                    actuatorAsset = asset;
                    break;
                }
            }

            // Get calibration file ID.
            if (actuatorAsset != null)
            {
                foreach (AssetFile file in actuatorAsset.FileCollection)
                {
                    if (file.ID == fileID)
                    {
                        returnCalibrationFileID = file.CalibrationFileID;
                        break;
                    }
                }
            }

            return returnCalibrationFileID;
        }

        /// <summary>
        /// Send online configuration model with configuration.
        /// </summary>
        /// <param name="configModel">Model to be uploadded</param>
        public void SendOnlineConfigModel(ConfigurationModel configModel)
        {
            lock (_syncRoot)
            {
                if (configModel == null)
                {
                    throw new ArgumentNullException("configModel");
                }

                try
                {
                    LogWriter.Write(LogWriter.Level.Debug, "IN: DataClient -> SendOnlineConfigModel(...)");

                    // Uploads the model's whole data source through the client the model holds,
                    // whereas UpdateConfigModel sends only the indices of dirty parameters.
                    configModel.ConfigurationClient.UploadConfiguration(configModel.GetDataModel().DataSource);

                }
                catch (OnlineActuatorUploadFailedException ex)
                {
                    // Upload failures and not-implemented errors are logged and rethrown as is;
                    // others are wrapped with DC_ERR_SEND_CONFIG.
                    LogWriter.Write(LogWriter.Level.Error, ex.Message);
                    throw;
                }
                catch (System.NotImplementedException e)
                {
                    LogWriter.Write(LogWriter.Level.Error, e.Message);
                    throw;
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception(CommonAppResources.DC_ERR_SEND_CONFIG, e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Debug, "OUT: DataClient -> SendOnlineConfigModel(...)");
                }
            }
        }
        
        #endregion
        
        #region Private Methods

        /// <summary>
        /// Reads one ADF XML file into ADFMetaData. A missing required node or a bad number throws
        /// here, and GetADFList wraps it and fails the whole load.
        /// </summary>
        private ADFMetaData GetADFMetaData(string adfFileName)
        {
            XmlDocument adfDocument = new XmlDocument();
            // With no XmlResolver, Load does not fetch external resources referenced by the
            // document.
            adfDocument.XmlResolver = null;
            adfDocument.Load(adfFileName);

            XmlNode deviceInfoNode = adfDocument.SelectSingleNode(@"Actuator//DeviceInfo"); 
            // Version and hash come from the root Actuator element's third and fourth attributes
            // by position, not by name, so attribute order in the file matters and a root with
            // fewer than four attributes makes these lines fail.
            string deviceVersion = adfDocument.SelectSingleNode("Actuator").Attributes[2].InnerText;

            string computedHash = adfDocument.SelectSingleNode("Actuator").Attributes[3].InnerText;

            string productLogo = string.Empty;
            // ProductLogo is optional and defaults to an empty string; ProductImagePath below is
            // required.
            XmlNode productLogoNode = deviceInfoNode.SelectSingleNode("ProductLogo");
            if (productLogoNode != null)
            {
                productLogo = productLogoNode.InnerText;
            }

            string productImage = deviceInfoNode.SelectSingleNode("ProductImagePath").InnerText;

            string deviceName = deviceInfoNode.SelectSingleNode("DeviceTypeDesc//DeviceDetails//DeviceType").InnerText;

            string actuatorSubType = null;
            // The sub category is optional and stays null when absent; that null reaches
            // _mapDeviceCodeToSubDeviceType and GetDeviceSubDeviceType.
            XmlNode subDeviceNode = deviceInfoNode.SelectSingleNode("DeviceTypeDesc//DeviceDetails//DeviceSubCategory");
            if (subDeviceNode != null)
				actuatorSubType = subDeviceNode.InnerText;

            // Convert.ToByte fails on text that is not a number or lies outside 0 to 255, so both
            // codes must fit in a byte; SwVersion must parse as an int.
            byte deviceCode = Convert.ToByte(deviceInfoNode.SelectSingleNode("DeviceTypeDesc//DeviceTypeCode").InnerText);
            byte bootDeviceCode = Convert.ToByte(deviceInfoNode.SelectSingleNode("DeviceTypeDesc//DeviceBootTypeCode").InnerText);
            int version = Convert.ToInt32(deviceInfoNode.SelectSingleNode("DeviceTypeDesc//SwVersion").InnerText);

            return new ADFMetaData(deviceName, actuatorSubType, deviceCode, bootDeviceCode, version, productLogo, productImage, adfFileName, computedHash, deviceVersion);
        }

        /// <summary>
        /// Takes the last entry of the ascending list built in GetADFList. The list is never empty
        /// because it is created only when a version is added; an unknown name raises
        /// KeyNotFoundException.
        /// </summary>
        private int GetHighestVersion(string actuatorType)
        {
            List<int> versionList = _mapDeviceTypeToSortedVersionList[actuatorType];
            return versionList[versionList.Count - 1];
        }

        /// <summary>
        /// Same as GetHighestVersion but over the boot version list, which is also keyed by device
        /// name.
        /// </summary>
        private int GetHighestVersionInBootloaderMode(string actuatorType)
        {
            List<int> versionList = _mapDeviceBootTypeToSortedVersionList[actuatorType];
            return versionList[versionList.Count - 1];
        }

        /// <summary>
        /// fetch the device details for the given config Header parameters
        /// </summary>
        /// <param name="configHeader"></param>
        /// <returns></returns>
        public ADFMetaData GetADFMetaData(ConfigurationHeader configHeader)
        {
            // Public and lock-free, with the same choice as the model methods: an unknown code
            // throws, an exact SwVersion match wins, and otherwise the highest version for the
            // code's device name is returned.
            if (!this._mapDeviceCodeToDeviceVersionMetaData.ContainsKey(configHeader.DeviceType))
            {
                throw new UnknownActuatorTypeException(string.Format(CommonAppResources.UNKNOWN_ACTUATOR_TYPE_BYTE_CODE, configHeader.DeviceType), configHeader.DeviceType.ToString());
            }

            ADFMetaData applicationMetaData = null;
            if (_mapDeviceCodeToDeviceVersionMetaData[configHeader.DeviceType].ContainsKey((int)configHeader.SwVersion))
            {
                applicationMetaData = _mapDeviceCodeToDeviceVersionMetaData[configHeader.DeviceType][(int)configHeader.SwVersion];
            }
            else
            {
                applicationMetaData = _mapDeviceCodeToDeviceVersionMetaData[configHeader.DeviceType][this.GetHighestVersion(_mapDeviceCodeToDeviceName[configHeader.DeviceType])];
            }

            return applicationMetaData;
        }

        #endregion
    }
}
