using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.ConfigurationBlocks;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.DataClient.Models.DataLoggers;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.UIBuilder;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.ConfigurationManager;

namespace Dorrero.InsightII.PresentationLayer.UIController
{
    /// <summary>
    /// 
    /// A Singleton that controls all processes within the iQ2 application PresentationLayer.
    /// 
    /// Notes on implementations within this object:
    /// 
    ///   1. Returns "ReadOnly" version of collections that are returned to external client (UI Layer)
    ///   
    /// </summary>
    public class UIControllerSingleton
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        private static readonly UIControllerSingleton _instance = new UIControllerSingleton();
        /// <summary>
        /// Currently defined offline configruation models indexed by a unique modle name.
        /// </summary>
        private Dictionary<string, ConfigurationModel> _offlineConfigurationModels = new Dictionary<string, ConfigurationModel>();
        /// <summary>
        /// Currently defined BST File configuration models indexed by the root node name.
        /// </summary>
        private Dictionary<string, ConfigurationModel> _bstConfigurationModels = new Dictionary<string, ConfigurationModel>();
        /// <summary>
        /// Currently defined online configruation models indexed by a unique modle name.
        /// </summary>
        private Dictionary<string, ConfigurationModel> _onlineConfigurationModels = new Dictionary<string, ConfigurationModel>();
        /// <summary>
        /// List of unique actuator types.
        /// </summary>
        private List<string> _uniqueActuatorTypes;
        /// <summary>
        /// List of unique actuator subtypes.
        /// </summary>
        private List<string> _uniqueActuatorSubTypes;
        /// <summary>
        /// Dictionary of actuator subtype and type code.
        /// </summary>
        private Dictionary<string, byte> _uniqueActuatorSubTypes_codes;
        /// <summary>
        /// Active clickable parameter view.
        /// </summary>
        private IParameterDataView _currentParameterView;
        /// <summary>
        /// Object used to synchronize API client calls.
        /// </summary>
        private readonly Object _syncRoot = new Object();

        /// <summary>
        /// Private Singleton constructor.
        /// </summary>
        private UIControllerSingleton()
        {
        }

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static UIControllerSingleton Instance
        {
            // The instance is created by the static initializer, so no locking is needed to read
            // it.
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Property determines the current view selectd by SW user.
        /// 
        /// Note: This property is used for saving configuration. 
        /// </summary>
        public IParameterDataView CurrentView
        {
            get
            {
                // Reads go under the lock because the Get...ConfigControl methods replace this
                // field while holding it.
                lock (_syncRoot)
                {
                    return _currentParameterView;
                }
            }
        }

        /// <summary>
        /// Login to ACTUATOR.
        /// </summary>
        /// <param name="password">Valid login password for the desired login level.</param>
        /// <returns>TRUE if login was successful otherwise FALSE.</returns>
        public bool LoginToActuator(LoginLevel desiredLoginLevel, string password)
        {
            // Login runs under the same lock as every other device call, so it cannot interleave
            // with an open, send or save.
            lock (_syncRoot)
            {
                LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> LoginToActuator");
                return DeviceManagement.LoginToActuator(desiredLoginLevel, password);
            }
        }


        /// <summary>
        /// Gets a copy of the in-memory online actuator data.
        /// </summary>
        /// <returns>an in-memory copy of the current online data model, if one exists otherwise null.</returns>
        public DataModel GetOnlineActuatorDataModel(bool isInBootLoaderMode)
        {
            // This call does not take the lock, unlike the other device operations.
            return DataClientSingleton.Instance.GetOnlineActuatorDataModel(isInBootLoaderMode);
        }

        /// <summary>
        /// Opens online (active IQ2 device) actuator configurations.
        /// 
        /// Pre-Conditions: 
        /// 
        ///  1. Successful login to actuator.
        /// </summary>
        /// <param name="rootNode">Unique identifier for the current connected actuator.</param>
        /// <returns>A client configuration hierarchy object used to define the configuration object model and the actuator configuration tree.</returns>
        /// <exception cref="TargetNotSetException">Data client is not configured with a target device.</exception>
        public ConfigurationHierarchy OpenOnlineConfigurations(string rootNode)
        {
            lock (_syncRoot)
            {
                // An empty string is rejected the same way as null, because the value becomes a
                // dictionary key.
                if (string.IsNullOrEmpty(rootNode)) throw new ArgumentNullException("rootNode");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> OpenOnlineConfigurations(...)");

                    // -- if we need to support multiple copies of the same Online config, 
                    // -- then we could include the ACF file version information in the rootNode of the dictionary object...
                    // -- e.g. String.Format("{0}({1}, TYPE:{2}, SUB:{3})", rootNode, acfFileName, adfInfo.ActuatorType, SdfInfo.SubType);
                    // -- otherwise, the new model will replace the existing model and removing all BackingFile data.
                    ConfigurationModel onlineConfigModel = DataClientSingleton.Instance.GetOnlineConfigModel();
                    // Online models are keyed by rootNode, and opening the same root again
                    // replaces the earlier model.
                    _onlineConfigurationModels[rootNode] = onlineConfigModel;

                    return CreateConfigurationHierarchy(onlineConfigModel);
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw;
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> OpenOnlineConfigurations(...)");
                }
            }
        }

        /// <summary>
        /// Open offline configurations from a backing file.
        /// </summary>
        /// <param name="fileName">Full path and file name.</param>
        /// <returns>A client configuration hierarchy object used to define the configuration object model and the actuator configuration tree.</returns>
        /// <exception cref="ConfigProviderCreationFailedException">An error occurered while trying to create a config provider.</exception>
        /// <exception cref="ConfigHeaderCreationFailedException">An error occurered while trying to create ADF or ACF header objects.</exception>
        /// <exception cref="InsufficientFileSecurityPermissionsException">Application does not have sufficient security permissions to open the specified configuration file.</exception>
        /// <exception cref="CannotFindADFFileException">Cannot find the actuator definition file (ADF).</exception>
        /// <exception cref="CorruptADFFileException">The actuator definition file (ADF) is corrupt.</exception>
        /// <exception cref="SchemaVersionMismatchException">The backing confiugrations schema version does not match any recognised ACF schema version.</exception>
        /// <exception cref="CorruptBackingFileException">The configuration backing file has been compromised and cannot be opened.</exception>
        public ConfigurationHierarchy OpenOfflineConfigurations(string acfFileName)
        {
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(acfFileName)) throw new ArgumentNullException("acfFileName");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> OpenOfflineConfigurations(...)");

                    ConfigurationModel offlineConfigModel = DataClientSingleton.Instance.GetOfflineConfigModel(acfFileName);
                    // Offline models are keyed by the full file name given here.
                    // GetOfflineConfigControl and GetOfflineDataLogControl must later be called
                    // with that same string as rootNodeName.
                    _offlineConfigurationModels[acfFileName] = offlineConfigModel;

                    return CreateConfigurationHierarchy(offlineConfigModel);
                }
                catch (UnknownActuatorTypeException ex)
                {
                    LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
                    throw;
                }
                catch (ConfigProviderCreationFailedException)
                {
                    throw;
                }
                catch (ConfigHeaderCreationFailedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw;
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> OpenOfflineConfigurations(...)");
                }
            }
        }

        public ConfigurationHierarchy OpenBSTConfigurations(BSTFileInfo bstFileInfo, string rootNodeName)
        {
            lock (_syncRoot)
            {
                if (bstFileInfo == null) throw new ArgumentNullException("bstFileInfo");
                if (string.IsNullOrEmpty(rootNodeName)) throw new ArgumentNullException("rootNodeName");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> OpenBSTConfigurations(...)");

                    ConfigurationModel bstConfigModel = DataClientSingleton.Instance.GetBSTConfigModel(bstFileInfo);
                    // The model is stored only when the data client returns one, so a null result
                    // never becomes a dictionary entry.
                    if (bstConfigModel != null)
                    {
                        _bstConfigurationModels[rootNodeName] = bstConfigModel;
                    }

                    return CreateConfigurationHierarchy(bstConfigModel);
                }
                catch (ConfigProviderCreationFailedException)
                {
                    throw;
                }
                catch (ConfigHeaderCreationFailedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    // Any failure not already typed is wrapped in an OPEN_BST_CONFIGS_FAILED
                    // exception, and the original is kept as the inner exception.
                    throw new System.Exception(Dorrero.Resources.CommonAppResources.OPEN_BST_CONFIGS_FAILED, ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> OpenBSTConfigurations(...)");
                }
            }
        }

        public byte[] GetBSTRawConfigurations(BSTFileInfo bstFileInfo, string uniqueIQ2FileId, string rootNodeName)
        {
            lock (_syncRoot)
            {
                if (bstFileInfo == null) throw new ArgumentNullException("bstFileInfo");
                if (string.IsNullOrEmpty(rootNodeName)) throw new ArgumentNullException("rootNodeName");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> GetBSTRawConfigurations(...)");
                    return DataClientSingleton.Instance.GetBSTRawConfiguration(bstFileInfo, uniqueIQ2FileId);
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex); ;
                    throw ex;
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetBSTRawConfigurations(...)");
                }
            }
        }

        /// <summary>
        /// Create virgin actuator offline configurations based on a manufacturer provided actuator definition file (ADF).
        /// Uses the default ACF for that ADF.
        /// </summary>
        /// <param name="adfMetaData">Actuator definition file (ADF) used to create an actuator configuration file (ACF).</param>
        /// <param name="creationFileName">The initial configuration file name used for the backing save file.  The SW user will have the opportunity to change this filename befoer the start of configurations</param>
        /// <returns>A client configuration hierarchy object used to define the configuration object model and the actuator configuration tree.</returns>
        /// <exception cref="ADFFileNotFoundException">Node file could not be found.</exception>
        /// <exception cref="CorruptADFFileException">Node file was corrupt or could not be accessed.</exception>
        public ConfigurationHierarchy CreateConfigurations(ADFMetaData adfMetaData, string creationFileName)
        {
            lock (_syncRoot)
            {
                if (adfMetaData == null) throw new ArgumentNullException("adfMetaData");
                if (string.IsNullOrEmpty(creationFileName)) throw new ArgumentNullException("creationFileName");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> CreateConfigurations(...)");

                    // -- use the default ACF file defined in the ADF...
                    ConfigurationHierarchy configHierarchy = new ConfigurationHierarchy();

                    // The model built from the ADF's default ACF is not added to any of the
                    // dictionaries here. It reaches the caller only through the returned
                    // hierarchy.
                    ConfigurationModel configModel = DataClientSingleton.Instance.GetOfflineConfigModel(System.IO.Path.Combine(GlobalConstants.ADF_STORE_PATH, adfMetaData.DefaultACFName));

                    return CreateConfigurationHierarchy(configModel);
                }
                catch (UnknownActuatorTypeException ex)
                {
                    LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
                    throw;
                }
                catch (ConfigProviderCreationFailedException)
                {
                    throw;
                }
                catch (ConfigHeaderCreationFailedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
                    // Unexpected failures are reported using creationFileName, even though the
                    // model is loaded from the ADF's default ACF.
                    throw new Exception(String.Format(Dorrero.Resources.CommonAppResources.CREATE_CONFIGS_FAILED, creationFileName), ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> CreateConfigurations(...)");
                }
            }
        }

        /// <summary>
        /// Gets a control based on the actuator configuration from an offline configuration file.
        /// </summary>
        /// <param name="rootNodeName">The unique name for this set of configurations (used to identify related configuration files)</param>
        /// <param name="currentNodeLevel">The current configuration level selected by the SW user..</param>
        /// <param name="currentNodeID">Current configuration node guid.</param>
        /// <returns>An actuator configuration control (UserControl).</returns>
        /// <exception cref="Exception">An error occured while retrieving a parameter group control.</exception>
        public Control GetOfflineConfigControl(string rootNodeName, NodeLevel currentNodeLevel, string currentNodeID)
        {
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(rootNodeName)) throw new ArgumentNullException("rootNodeName");
                if (string.IsNullOrEmpty(currentNodeID)) throw new ArgumentNullException("currentNodeID");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> GetOfflineConfigControl(...)");

                    // This is an indexer lookup, so an unopened rootNodeName throws
                    // KeyNotFoundException. The catch below wraps it in the GET_CONFIG_CTRL_FAILED
                    // exception, unlike the online and BST variants, which return null.
                    ConfigurationModel offlineConfigModel = _offlineConfigurationModels[rootNodeName];
                    // The view is stored before its control is produced. CurrentView, which is
                    // used for saving, therefore always reflects the most recently requested node
                    // across online, offline and BST views.
                    _currentParameterView = UIBuilderSingleton.Instance.GetConfigControl(rootNodeName, offlineConfigModel,
                                                                                 currentNodeLevel, currentNodeID);
                    return _currentParameterView.GetParameterGroupsControl();
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception(String.Format(Dorrero.Resources.CommonAppResources.GET_CONFIG_CTRL_FAILED, currentNodeID), ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetOfflineConfigControl(...)");
                }
            }
        }


        /// <summary>
        /// Gets a control based on the actuator configuration from an online configuration file.
        /// </summary>
        /// <param name="rootNodeName">The unique name for this set of configurations (used to identify related configuration files)</param>
        /// <param name="currentNodeLevel">The current configuration level selected by the SW user..</param>
        /// <param name="currentNodeID">Current configuration node guid.</param>
        /// <returns>An actuator configuration control (UserControl).</returns>
        /// <exception cref="Exception">An error occured while retrieving a parameter group control.</exception>
        public Control GetOnlineConfigControl(string rootNodeName, NodeLevel currentNodeLevel, string currentNodeID)
        {
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(rootNodeName)) throw new ArgumentNullException("rootNodeName");
                if (string.IsNullOrEmpty(currentNodeID)) throw new ArgumentNullException("currentNodeID");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> GetOnlineConfigControl(...)");

                    // An unknown root returns null rather than throwing, so callers must handle a
                    // null control.
                    if (_onlineConfigurationModels.ContainsKey(rootNodeName))
                    {
                        ConfigurationModel onlineConfigModel = _onlineConfigurationModels[rootNodeName];
                        _currentParameterView = UIBuilderSingleton.Instance.GetConfigControl(rootNodeName, onlineConfigModel,
                                                                                     currentNodeLevel, currentNodeID);
                        return _currentParameterView.GetParameterGroupsControl();
                    }

                    return null;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception(String.Format(Dorrero.Resources.CommonAppResources.GET_CONFIG_CTRL_FAILED, currentNodeID), ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetOnlineConfigControl(...)");
                }
            }
        }

        /// <summary>
        /// Gets a control based on the actuator configuration from a BST configuration file.
        /// </summary>
        /// <param name="rootNodeName">The unique name for this set of configurations (used to identify related configuration files)</param>
        /// <param name="currentNodeLevel">The current configuration level selected by the SW user..</param>
        /// <param name="currentNodeID">Current configuration node guid.</param>
        /// <returns>An actuator configuration control (UserControl).</returns>
        /// <exception cref="Exception">An error occured while retrieving a parameter group control.</exception>
        public Control GetBSTConfigControl(string rootNodeName, NodeLevel currentNodeLevel, string currentNodeID)
        {
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(rootNodeName)) throw new ArgumentNullException("rootNodeName");
                if (string.IsNullOrEmpty(currentNodeID)) throw new ArgumentNullException("currentNodeID");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> GetOnlineConfigControl(...)");

                    ConfigurationModel bstConfigModel = null;
                    // An unknown BST root returns null without touching the current view.
                    if (_bstConfigurationModels.ContainsKey(rootNodeName))
                    {
                        bstConfigModel = _bstConfigurationModels[rootNodeName];
                    }
                    else
                    {
                        return null;
                    }

                    _currentParameterView = UIBuilderSingleton.Instance.GetConfigControl(rootNodeName, bstConfigModel, currentNodeLevel, currentNodeID);
                    return _currentParameterView.GetParameterGroupsControl();
                }
                catch (ConfigProviderCreationFailedException ex)
                {
                    LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception(String.Format(Dorrero.Resources.CommonAppResources.GET_CONFIG_CTRL_FAILED, currentNodeID), ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetOnlineConfigControl(...)");
                }
            }
        }

        public Control GetOnlineDataLogControl(string rootNodeName, string dataLogSectionID, string dataLoggerID)
        {
            lock (_syncRoot)
            {
                if (String.IsNullOrEmpty(rootNodeName)) throw new ArgumentNullException("rootNodeName");
                if (String.IsNullOrEmpty(dataLogSectionID)) throw new ArgumentNullException("dataLogSectionID");
                if (String.IsNullOrEmpty(dataLoggerID)) throw new ArgumentNullException("dataLoggerID");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> GetOnlineConfigControl(...)");

                    // The online data log lookup returns null for an unopened root, while the
                    // offline and BST versions index directly and so fail with a wrapped
                    // exception.
                    if (_onlineConfigurationModels.ContainsKey(rootNodeName))
                    {
                        ConfigurationModel configModel = _onlineConfigurationModels[rootNodeName];
                        DataLoggerBaseModel dataLogBaseModel = configModel.GetDataLogBaseModel(dataLogSectionID, dataLoggerID);
                        return UIBuilderSingleton.Instance.GetDataLogView(rootNodeName, dataLogSectionID, dataLogBaseModel, configModel);
                    }

                    return null;
                }
                catch (DataLogProviderCreationFailedException ex)
                {
                    LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
                    throw;
                }
                catch (DataLogPlotNotPossibleException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception(String.Format(Dorrero.Resources.CommonAppResources.GET_DATALOG_CTRL_FAILED, rootNodeName), ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetOnlineConfigControl(...)");
                }
            }
        }

        public Control GetOfflineDataLogControl(string rootNodeName, string dataLogSectionID, string dataLoggerID)
        {
            lock (_syncRoot)
            {
                if (String.IsNullOrEmpty(rootNodeName)) throw new ArgumentNullException("rootNodeName");
                if (String.IsNullOrEmpty(dataLogSectionID)) throw new ArgumentNullException("dataLogSectionID");
                if (String.IsNullOrEmpty(dataLoggerID)) throw new ArgumentNullException("dataLoggerID");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> GetOfflineDataLogControl(...)");

                    // An unopened rootNodeName throws here and is reported through
                    // GET_DATALOG_CTRL_FAILED.
                    ConfigurationModel configModel = _offlineConfigurationModels[rootNodeName];
                    DataLoggerBaseModel dataLogBaseModel = configModel.GetDataLogBaseModel(dataLogSectionID, dataLoggerID);
                    return UIBuilderSingleton.Instance.GetDataLogView(rootNodeName, dataLogSectionID, dataLogBaseModel, configModel);
                }
                catch (DataLogProviderCreationFailedException ex)
                {
                    LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
                    throw;
                }
                catch (DataLogPlotNotPossibleException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception(String.Format(Dorrero.Resources.CommonAppResources.GET_DATALOG_CTRL_FAILED, rootNodeName), ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetOfflineDataLogControl(...)");
                }
            }
        }

        /// <summary>
        /// Gets a control based on the datalogger section id and datalogger id from a BST configuration file.
        /// </summary>
        /// <param name="rootNodeName">The unique name for this set of configurations (used to identify related configuration files)</param>
        /// <param name="dataLogSectionID">The unique datalogger section id for the datalogger that needs the control rendered</param>
        /// <param name="dataLoggerID">The unique datalogger id that needs the control rendered</param>
        /// <returns>A datalogger control (UserControl).</returns>
        /// <exception cref="Exception">An error occured while retrieving a datalogger control.</exception>
        public Control GetBSTDataLogControl(string rootNodeName, string dataLogSectionID, string dataLoggerID)
        {
            lock (_syncRoot)
            {
                if (String.IsNullOrEmpty(rootNodeName)) throw new ArgumentNullException("rootNodeName");
                if (String.IsNullOrEmpty(dataLogSectionID)) throw new ArgumentNullException("dataLogSectionID");
                if (String.IsNullOrEmpty(dataLoggerID)) throw new ArgumentNullException("dataLoggerID");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> GetBSTDataLogControl(...)");

                    // An unopened rootNodeName throws here and is reported through
                    // GET_DATALOG_CTRL_FAILED.
                    ConfigurationModel configModel = _bstConfigurationModels[rootNodeName];
                    DataLoggerBaseModel dataLogBaseModel = configModel.GetDataLogBaseModel(dataLogSectionID, dataLoggerID);
                    return UIBuilderSingleton.Instance.GetDataLogView(rootNodeName, dataLogSectionID, dataLogBaseModel, configModel);
                }
                catch (DataLogProviderCreationFailedException ex)
                {
                    LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
                    throw;
                }
                catch (DataLogPlotNotPossibleException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
                    throw new Exception(string.Format(Dorrero.Resources.CommonAppResources.GET_DATALOG_CTRL_FAILED, rootNodeName), ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetBSTDataLogControl(...)");
                }
            }
        }

        /// <summary>
        /// Save current actuator configuration to a baking file.
        /// </summary>
        /// <param name="fileName">Target file name.</param>		
        /// <returns>TRUE if save succeeded otherwise FALSE.</returns>
        /// <exception cref="System.UnauthorizedAccessException">The caller does not have the required permissions.</exception>
        public bool SaveAsConfiguration(string fileName, BSTFileInfo fileInfo, BSTFile bstFile,
            IQ2FormatterType formatterType, Byte[] tempRawFileConfig, IQ2FormatterType targetFormat)
        {
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> SaveAsConfiguration(...)");

                    // The save goes through the configuration client selected for this BST file
                    // info, and writes the raw bytes in targetFormat.
                    ConfigurationManagerSingleton.Instance.GetBSTFileConfigClient(fileInfo).SaveConfiguration(fileName, tempRawFileConfig, bstFile, targetFormat);

                    return true;
                }
                catch (System.UnauthorizedAccessException e)
                {
                    LogWriter.Write(LogWriter.Level.ERROR, e.Message);
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception(String.Format(Dorrero.Resources.CommonAppResources.SAVE_CONFIG_FAILED, fileName), ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> SaveAsConfiguration(...)");
                }
            }
        }

        /// <summary>
        /// Save current actuator configuration to a baking file.
        /// </summary>
        /// <param name="configHierarchy">Configuration hierarchy</param>		
        /// <returns>TRUE if save succeeded otherwise FALSE.</returns>
        /// <exception cref="System.UnauthorizedAccessException">The caller does not have the required permissions.</exception>
        public bool SaveAsConfiguration(string fileName, ConfigurationHierarchy configHierarchy)
        {
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName");
                if (configHierarchy == null) throw new ArgumentNullException("configHierarchy");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> SaveAsConfiguration(...)");

                    ConfigurationModel configModel = configHierarchy.ConfigurationModel;

                    // -- actuator client will save configuration...
                    DataClientSingleton.Instance.SaveConfigModel(fileName, configModel);

                    return true;
                }
                catch (System.UnauthorizedAccessException e)
                {
                    LogWriter.Write(LogWriter.Level.ERROR, e.Message);
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception(String.Format(Dorrero.Resources.CommonAppResources.SAVE_CONFIG_FAILED, fileName), ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> SaveAsConfiguration(...)");
                }
            }
        }

        /// <summary>
        /// Send configuration settings to an active actuator.
        /// </summary>
        /// <param name="configHierarchy">Configuration hierarchy</param>
        /// <returns>True if configuration was successful otherwise false.</returns>
        /// <exception cref="System.UnauthorizedAccessException">The caller does not have the required permissions.</exception>
        /// <exception cref="CommandFailedException">The commad was sucessfully transmitted to a target device, however the device reported a failure.</exception>
        /// <exception cref="InvalidCommandResponseException">The format of the command response was not in the expected format.</exception>
        /// <exception cref="TimeoutException">A timeout occurred while waiting for a response to a sent command.</exception>
        /// <exception cref="IOException">Fatal I/O exception.</exception>
        /// <exception cref="InvalidOperationException">Target property is not configured.</exception>
        public bool SendConfiguration(ConfigurationHierarchy configHierarchy)
        {
            lock (_syncRoot)
            {
                if (configHierarchy == null) throw new ArgumentNullException("configHierarchy");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> SendConfiguration(...)");

                    ConfigurationModel configModel = configHierarchy.ConfigurationModel;

                    // -- actuator client will send online configuration...
                    DataClientSingleton.Instance.SendOnlineConfigModel(configModel);

                    return true;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception(Dorrero.Resources.CommonAppResources.SEND_CONFIG_FAILED, ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> SendConfiguration(...)");
                }
            }
        }

        /// <summary>
        /// Gets a list of actuator types that are supported by the configuration tool.
        /// Note: Each actuator type may have multiple ADF files, hence ADF files are 
        /// showned as sub types.
        /// </summary>
        /// <returns>A list f actuator types.</returns>
        /// <exception cref="InsufficientFileSecurityPermissionsException">Application does not have sufficient security permissions to load ADF files.</exception>
        /// <exception cref="ADFStoreNotFoundException">An error occured while searching for ADF files on the host platform.</exception>
        public ReadOnlyCollection<string> GetUniqueActuatorTypes()
        {
            lock (_syncRoot)
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> GetUniqueActuatorTypes(...)");

                    // The list is built once on first call and kept for the life of the singleton.
                    // ADF files added or removed afterwards are not reflected. Duplicates are
                    // skipped, so the first-seen order of types is kept.
                    if (_uniqueActuatorTypes == null)
                    {
                        _uniqueActuatorTypes = new List<string>();

                        // The invalid-ADF list is required by the out parameter but is not used
                        // here. GetInvalidADFList exposes it instead.
                        ReadOnlyCollection<InvalidAdfNotification> invalidAdfs;
                        foreach (ADFMetaData adfMetaData in DataClientSingleton.Instance.GetADFList(out invalidAdfs))
                        {
                            if (!_uniqueActuatorTypes.Contains(adfMetaData.ActuatorType))
                            {
                                _uniqueActuatorTypes.Add(adfMetaData.ActuatorType);
                            }
                        }
                    }

                    // A read-only wrapper is returned so the UI layer cannot change the cached
                    // list.
                    ReadOnlyCollection<string> result = _uniqueActuatorTypes.AsReadOnly();
                    LogWriter.Write(LogWriter.Level.DEBUG, "Exit: GetUniqueActuatorTypes");
                    return result;
                }
                catch (ADFStoreNotFoundException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception(Dorrero.Resources.CommonAppResources.GET_DEVICES_FAILED, ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetUniqueActuatorTypes(...)");
                }
            }
        }

        /// <summary>
        /// Gets a list of actuator sub-types from the collection of all actuator ADF files in store.
        /// </summary>
        /// <returns>List of actuator ADF files.</returns>
        /// <exception cref="InsufficientFileSecurityPermissionsException">Application does not have sufficient security permissions to load ADF files.</exception>
        /// <exception cref="ADFStoreNotFoundException">An error occured while searching for ADF files on the host platform.</exception>
        public ReadOnlyCollection<string> GetUniqueActuatorSubTypes()
        {
            lock (_syncRoot)
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> GetUniqueActuatorSubTypes(...)");

                    // This cache is built independently of the type cache, using the same one-time
                    // rule, so the two lists can come from different reads of the ADF store.
                    if (_uniqueActuatorSubTypes == null)
                    {
                        _uniqueActuatorSubTypes = new List<string>();

                        ReadOnlyCollection<InvalidAdfNotification> invalidAdfs;
                        foreach (ADFMetaData adfMetaData in DataClientSingleton.Instance.GetADFList(out invalidAdfs))
                        {
                            if (!_uniqueActuatorSubTypes.Contains(adfMetaData.ActuatorSubType))
                            {
                                _uniqueActuatorSubTypes.Add(adfMetaData.ActuatorSubType);
                            }
                        }
                    }

                    ReadOnlyCollection<string> result = _uniqueActuatorSubTypes.AsReadOnly();
                    LogWriter.Write(LogWriter.Level.DEBUG, "Exit: GetUniqueActuatorSubTypes");
                    return result;
                }
                catch (ADFStoreNotFoundException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception(Dorrero.Resources.CommonAppResources.GET_DEVICES_FAILED, ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetUniqueActuatorSubTypes(...)");
                }
            }
        }

        /// <summary>
        /// Gets a Dictionary of actuator sub-types and type code from the collection of all actuator ADF files in store.
        /// </summary>
        /// <returns>List of actuator ADF files.</returns>
        /// <exception cref="InsufficientFileSecurityPermissionsException">Application does not have sufficient security permissions to load ADF files.</exception>
        /// <exception cref="ADFStoreNotFoundException">An error occurred while searching for ADF files on the host platform.</exception>
        public Dictionary<string, byte> GetUniqueActuatorSubTypes_TypeCodes()
        {
            lock (_syncRoot)
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> GetUniqueActuatorSubTypes_TypeCodes(...)");

                    // This is built once and then returned on every call, so all callers share the
                    // same dictionary instance.
                    if (_uniqueActuatorSubTypes_codes == null)
                    {
                        _uniqueActuatorSubTypes_codes = new Dictionary<string, byte>();

                        // -- use a dictionary between sub type string and type codes...
                        // -- allows quick lookups for use with selections made from the actuator type list
                        // -- the Dictionary does not allow same string key to be added multiple times, so sub types are unique.
                        ReadOnlyCollection<InvalidAdfNotification> invalidAdfs;
                        foreach (ADFMetaData adfMetaData in DataClientSingleton.Instance.GetADFList(out invalidAdfs))
                        {
                            // When several ADFs share a subtype, the type code of the first one
                            // enumerated is kept and later codes are ignored.
                            if (!_uniqueActuatorSubTypes_codes.ContainsKey(adfMetaData.ActuatorSubType))
                            {
                                _uniqueActuatorSubTypes_codes.Add(adfMetaData.ActuatorSubType, adfMetaData.ActuatorTypeCode);
                            }
                        }
                    }

                    LogWriter.Write(LogWriter.Level.DEBUG, "Exit: GetUniqueActuatorTypes");
                    return _uniqueActuatorSubTypes_codes;
                }
                catch (ADFStoreNotFoundException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception(Dorrero.Resources.CommonAppResources.GET_DEVICES_FAILED, ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> SendConfiguration(...)");
                }
            }
        }

        /// <summary>
        /// Gets a list of *INVALID* actuator ADF files.
        /// </summary>
        /// <exception cref="InsufficientFileSecurityPermissionsException">Application does not have sufficient security permissions to load ADF files.</exception>
        /// <exception cref="ADFStoreNotFoundException">An error occured while searching for ADF files on the host platform.</exception>
        public ReadOnlyCollection<InvalidAdfNotification> GetInvalidADFList()
        {
            lock (_syncRoot)
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetInvalidADFList(...)");

                    ReadOnlyCollection<InvalidAdfNotification> invalidAdfs;
                    // The valid ADF list is read only to get the invalid list through the out
                    // parameter, and the return value is discarded. The store is read on every
                    // call, with no caching.
                    DataClientSingleton.Instance.GetADFList(out invalidAdfs);
                    return invalidAdfs;
                }
                catch (ADFStoreNotFoundException)
                {
                    throw;
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetInvalidADFList(...)");
                }
            }
        }

        /// <summary>
        /// Get a list of actuator definition files supported by the host platform.
        /// </summary>
        /// <returns>A list of actuator definition files.</returns>
        /// <exception cref="InsufficientFileSecurityPermissionsException">Application does not have sufficient security permissions to load ADF files.</exception>
        /// <exception cref="ADFStoreNotFoundException">An error occured while searching for ADF files on the host platform.</exception>
        public ReadOnlyCollection<ADFMetaData> GetAvailableActuatorTypes()
        {
            lock (_syncRoot)
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> GetAvailableActuatorTypes");

                    ReadOnlyCollection<InvalidAdfNotification> invalidAdfs;
                    // The store is re-read on every call, unlike the cached type and subtype
                    // lists.
                    return DataClientSingleton.Instance.GetADFList(out invalidAdfs);
                }
                catch (ADFStoreNotFoundException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception("Error while retrieving available actuator types.", ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetAvailableActuatorTypes");
                }
            }
        }

        /// <summary>
        /// Get a list of BST Files supported by the host platform.
        /// </summary>
        /// <returns>A list of BST Files.</returns>
        /// <exception cref="InsufficientFileSecurityPermissionsException">Application does not have sufficient security permissions to load ADF files.</exception>
        /// <exception cref="ADFStoreNotFoundException">An error occured while searching for ADF files on the host platform.</exception>
        public ReadOnlyCollection<BSTConfigMetaData> GetBSTConfigMetaData()
        {
            lock (_syncRoot)
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> GetBSTConfigMetaData");

                    return DataClientSingleton.Instance.GetBSTConfigurationList();
                }
                catch (CommandFailedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
                    throw new Exception(Dorrero.Resources.CommonAppResources.GET_CONFIG_META_DATA_FAILED, ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetBSTConfigMetaData");
                }
            }
        }

        /// <summary>
        /// Get a list of BST Missions supported by the host platform.
        /// </summary>
        /// <returns>A list of BST Missions.</returns>
        /// <exception cref="Exception">An error occured while searching for Missions on the host platform.</exception>
        public ReadOnlyCollection<MissionOperation> GetBSTMissionOperations()
        {
            lock (_syncRoot)
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> GetBSTMissionOperations");

                    return ConfigurationManagerSingleton.Instance.GetBSTMissionOperationList();
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception(Dorrero.Resources.CommonAppResources.GET_MISSION_OPERATIONS_FAILED, ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> GetBSTMissionOperations");
                }
            }
        }

        /// <summary>
        /// Clear cached online configurations associated with the specified root node.
        /// </summary>
        /// <param name="rootNodeName">Root node name</param>
        public void ClearOnlineConfigurations(string rootNodeName)
        {
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(rootNodeName)) throw new ArgumentNullException("rootNodeName");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> ClearOnlineConfigurations");

                    // The UI control cache is cleared only when a model was actually removed, so
                    // clearing an unknown root does nothing.
                    if (_onlineConfigurationModels.Remove(rootNodeName))
                    {
                        UIBuilderSingleton.Instance.ClearControlCache(rootNodeName);
                    }
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception("Error while clearing online configuration cache.", e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> ClearOnlineConfigurations");
                }
            }
        }


        public void ClearOnlineDataLoggers(string rootNodeName)
        {
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(rootNodeName)) throw new ArgumentNullException("rootNodeName");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> ClearOnlineDataLoggers");

                    // The control cache for this root is cleared unconditionally with the true
                    // flag, whether or not an online model exists.
                    UIBuilderSingleton.Instance.ClearControlCache(rootNodeName, true);
    
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception("Error while clearing online configuration cache.", e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> ClearOnlineDataLoggers");
                }
            }
        }

        /// <summary>
        /// Clear cached offline configurations associated with the specified root node.
        /// </summary>
        /// <param name="rootNodeName">Root node name</param>
        public void ClearOfflineConfigurations(string rootNodeName)
        {
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(rootNodeName)) throw new ArgumentNullException("rootNodeName");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> ClearOfflineConfigurations");

                    // The controls are cleared only if an offline model existed under this name.
                    if (_offlineConfigurationModels.Remove(rootNodeName))
                    {
                        UIBuilderSingleton.Instance.ClearControlCache(rootNodeName);
                    }
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception("Error while clearing offline configuration cache.", e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> ClearOfflineConfigurations");
                }
            }
        }

        /// <summary>
        /// Clear cached BST configurations associated with the specified root node.
        /// </summary>
        /// <param name="rootNodeName">Root node name</param>
        public void ClearBSTConfigurations(string rootNodeName)
        {
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(rootNodeName)) throw new ArgumentNullException("rootNodeName");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> ClearBSTConfigurations");

                    // The controls are cleared only if a BST model existed under this name.
                    if (_bstConfigurationModels.Remove(rootNodeName))
                    {
                        UIBuilderSingleton.Instance.ClearControlCache(rootNodeName);
                    }
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception("Error while clearing BST configuration cache.", e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> ClearBSTConfigurations");
                }
            }
        }


        /// <summary>
        /// Resets the Current Active View back.
        /// </summary>
        public void ResetCurrentView()
        {
            lock (_syncRoot)
            {
                // After this, CurrentView returns null until the next Get...ConfigControl call
                // sets it again.
                _currentParameterView = null;
            }
        }




        /// <summary>
        /// Create configuration hierarchy object that represents the TreeView and configuration layout that should be represented on the SW user interface.
        /// </summary>
        /// <param name="configModel">Configuration model.</param>
        /// <returns>A configuration hierarchy object.</returns>
        private ConfigurationHierarchy CreateConfigurationHierarchy(ConfigurationModel configModel)
        {
            // The tree is built from the model's UI model at the moment of the call. The login
            // level and asset list are read once per call, so a later login change only shows up
            // when a new hierarchy is built.
            ConfigurationHierarchy hierarchy = new ConfigurationHierarchy();

            List<UInt16> avaliableAssetIDs;
            // Online models ask the configuration client for asset IDs without ADF info. Every
            // other creation mode passes the model's ADFInfo. The resulting list drives all asset
            // filtering below and may be null or empty, which CheckAssetReference treats as "show
            // everything".
            if (configModel.CreationMode == ModelCreationMode.Online)
            {
                avaliableAssetIDs = configModel.ConfigurationClient.GetAvaliableAssetIDs();
            }
            else
            {
                avaliableAssetIDs = configModel.ConfigurationClient.GetAvaliableAssetIDs(configModel.ADFInfo);
            }

            ConfigurationLevel1Node uiLevelOneNode = configModel.GetUIModel().GetConfigurationNode();

            ConfigData headData = new ConfigData();
            headData.NodeDisplayName = uiLevelOneNode.DisplayName;
            headData.NodeID = uiLevelOneNode.ConfigNodeID;

            List<ConfigData> subConfigData = new List<ConfigData>();

            if (uiLevelOneNode.HasSubNodes)
            {
                foreach (ConfigurationLevel2Node lvlTwo in uiLevelOneNode.ConfigLevel2NodeCollection)
                {
                    // A level-two node must pass the asset check and also have a Permission no
                    // higher than GlobalConstants.CURRENT_USER_LOGIN_LEVEL. For example, a node
                    // needing level 3 is hidden at level 2. When a parent is skipped, its whole
                    // subtree is skipped with it, since children are only visited inside the
                    // parent's branch.
                    if (CheckAssetReference(lvlTwo.ConfigNode.AssetReference, avaliableAssetIDs))
                    {
                        // -- if user login level permissions don't allow for this particular parameter group, then we should not display it...
                        if (lvlTwo.ConfigNode.Permission <= GlobalConstants.CURRENT_USER_LOGIN_LEVEL)
                        {
                            ConfigData configData = new ConfigData();
                            configData.NodeDisplayName = lvlTwo.DisplayName;
                            configData.NodeID = lvlTwo.ConfigNodeID;

                            List<ConfigData> subNodesData = null;
                            if (lvlTwo.HasSubNodes)
                            {
                                subNodesData = new List<ConfigData>();
                                foreach (ConfigurationLevel3Node lvlThree in lvlTwo.ConfigLevel3NodeCollection)
                                {
                                    // -- if user login level permissions don't allow for this particular parameter group, then we should not display it...
                                    if (CheckAssetReference(lvlThree.ConfigNode.AssetReference, avaliableAssetIDs))
                                    {
                                        // Level-three nodes get the same asset check followed by
                                        // the same permission check as level two.
                                        if (lvlThree.ConfigNode.Permission <= GlobalConstants.CURRENT_USER_LOGIN_LEVEL)
                                        {
                                            ConfigData sub_configData = new ConfigData();
                                            sub_configData.NodeDisplayName = lvlThree.DisplayName;
                                            sub_configData.NodeID = lvlThree.ConfigNodeID;

                                            List<ConfigData> sub_subNodesData = null;
                                            if (lvlThree.HasSubNodes)
                                            {
                                                sub_subNodesData = new List<ConfigData>();
                                                foreach (ConfigurationLevel4Node lvlFour in lvlThree.ConfigLevel4NodeCollection)
                                                {
                                                    // -- if user login level permissions don't allow for this particular parameter group, then we should not display it...
                                                    if (CheckAssetReference(lvlFour.ConfigNode.AssetReference, avaliableAssetIDs))
                                                    {
                                                        // Level-four nodes are filtered the same way. This
                                                        // is the deepest level the tree builds.
                                                        if (lvlFour.ConfigNode.Permission <= GlobalConstants.CURRENT_USER_LOGIN_LEVEL)
                                                        {
                                                            ConfigData sub_sub_configData = new ConfigData();
                                                            sub_sub_configData.NodeDisplayName = lvlFour.DisplayName;
                                                            sub_sub_configData.NodeID = lvlFour.ConfigNodeID;
                                                            sub_subNodesData.Add(sub_sub_configData);
                                                        }
                                                    }
                                                }
                                            }

                                            // SubConfigData is left unset when the node has no sub
                                            // nodes at all. When sub nodes exist but every one was
                                            // filtered out, it becomes an empty collection.
                                            // Callers can therefore see either case.
                                            if (sub_subNodesData != null)
                                            {
                                                sub_configData.SubConfigData = new ReadOnlyCollection<ConfigData>(sub_subNodesData);
                                            }
                                            subNodesData.Add(sub_configData);
                                        }
                                    }
                                }
                            }

                            // -- set the sub config data for the parameter group object.
                            if (subNodesData != null)
                            {
                                // This is the same rule one level up: unset when there are no
                                // level-three nodes, and an empty collection when all of them were
                                // filtered out.
                                configData.SubConfigData = new ReadOnlyCollection<ConfigData>(subNodesData);
                            }

                            // -- add the configData object to the parent's sub config data collection.
                            subConfigData.Add(configData);
                        }
                    }
                }
            }

            // The head node always receives a collection, which is empty when nothing at level two
            // survived filtering.
            headData.SubConfigData = new ReadOnlyCollection<ConfigData>(subConfigData);

            hierarchy.ConfigHeadData = headData;
            hierarchy.ConfigurationModel = configModel;
            hierarchy.DataLoggerNodeDisplayName = configModel.GetUIModel().DataLoggersSectionHeader;

            List<DataLoggerSection> usedSections = new List<DataLoggerSection>();
            // Data logger sections are filtered by asset ID only, with no login-level check.
            foreach (DataLoggerSection sect in configModel.GetUIModel().GetDefinedDataLoggerSections())
            {
                if (CheckAssetReference(sect.AssetID, avaliableAssetIDs))
                {
                    usedSections.Add(sect);
                }
            }

            // A read-only wrapper is returned so the UI layer cannot change the filtered list.
            hierarchy.DataLoggerSections = usedSections.AsReadOnly();

            return hierarchy;
        }

        /// <summary>
        /// Check asset reference.
        /// </summary>
        /// <param name="assetReference">Asset reference.</param>
        /// <param name="availableAssetIDs">Available asset IDS.</param>
        /// <returns>True if asset is active.</returns>
        private bool CheckAssetReference(UInt16 assetReference, List<UInt16> availableAssetIDs)
        {
            bool isAssetActive = false;

            // An asset reference of 0 means the node has no asset association, so it is always
            // shown whatever the available list holds.
            if (assetReference == 0)
            {
                // 0 means that there is no special asset association...

                isAssetActive = true;
            }
            else if (availableAssetIDs == null || availableAssetIDs.Contains(assetReference) || availableAssetIDs.Count == 0)
            {
                // asset id is referenced AND the asset is known to be active OR the file does not support an asset id list AND asset id list is empty...

                isAssetActive = true;
            }

            // A node with a non-zero reference is shown when the available list is null, is empty,
            // or contains the reference. For example, reference 5 with list {3, 5} gives true,
            // with {3} gives false, and with {} gives true.
            return isAssetActive;
        }

        /// <summary>
        /// Open boot loader configurations.
        /// 
        /// Pre-Conditions: 
        /// 
        ///  1. Successful login to actuator.
        /// </summary>
        /// <param name="rootNode">Unique identifier for the current connected actuator.</param>
        /// <returns>A client configuration hierarchy object used to define the configuration object model and the actuator configuration tree.</returns>
        /// <exception cref="TargetNotSetException">Data client is not configured with a target device.</exception>
        public ConfigurationHierarchy OpenBootLoaderConfigurations(string rootNode)
        {
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(rootNode)) throw new ArgumentNullException("rootNode");

                try
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "IN: UIController -> OpenBootLoaderConfigurations(...)");

                    // -- if we need to support multiple copies of the same Online config, 
                    // -- then we could include the ACF file version information in the rootNode of the dictionary object...
                    // -- e.g. String.Format("{0}({1}, TYPE:{2}, SUB:{3})", rootNode, acfFileName, adfInfo.ActuatorType, SdfInfo.SubType);
                    // -- otherwise, the new model will replace the existing model and removing all BackingFile data.
                    ConfigurationModel onlineConfigModel = DataClientSingleton.Instance.GetBootLoaderConfigModel();
                    // The boot loader model goes into the same online dictionary as
                    // OpenOnlineConfigurations. For the same rootNode it replaces an online model,
                    // and an online open replaces it in turn. Both are then read back through
                    // GetOnlineConfigControl and GetOnlineDataLogControl.
                    _onlineConfigurationModels[rootNode] = onlineConfigModel;

                    return CreateConfigurationHierarchy(onlineConfigModel);
                }
                catch(UnknownActuatorTypeException ex)
                {
                    LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
                    throw;
                }
                catch (ConfigProviderCreationFailedException)
                {
                    throw;
                }
                catch (ConfigHeaderCreationFailedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new System.Exception(Dorrero.Resources.CommonAppResources.OPEN_ONLINE_CONFIGS_FAILED, ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.DEBUG, "OUT: UIController -> OpenBootLoaderConfigurations(...)");
                }
            }
        }
        /// <summary>
        /// GetOnlineBTSTDetails
        /// </summary>
        public InsightII.ConfigurationManager.OnlineBSTDetails GetOnlineBTSTDetails()
        {
            // This call does not take the lock, and it passes the configuration manager's result
            // straight through.
            return InsightII.ConfigurationManager.ConfigurationManagerSingleton.Instance.GetOnlineBTSTDetails();
        }

        /// <summary>
        /// Gets a list of BST Missions supported by the host platform.
        /// </summary>
        /// <exception cref="MissionDescriptionFileNotFoundException">Application does not have sufficient security permissions to load ADF files.</exception>
        public void PopulateMission()
        {
            // This call does not take the lock. Both catch blocks rethrow the exception they
            // receive.
            try
            {
                InsightII.ConfigurationManager.ConfigurationManagerSingleton.Instance.PopulateDefinedMissions();
            }
            catch (MissionDescriptionFileNotFoundException srcExc)
            {
                throw srcExc;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
    }
}
