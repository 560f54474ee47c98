using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dorrero.InsightII.BaseDataLogControls;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.DataClient.Models.DataLoggers;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.DatalogControl.BlueToothLogViewerControl;
using Dorrero.InsightII.DatalogControl.GenericLogViewerControl;
using Dorrero.InsightII.DatalogControl.MiscAndMaintenanceLogViewerControl;
using Dorrero.InsightII.DatalogControl.SettingsLogViewerControl;
using Dorrero.InsightII.EventLogControls;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.UIBuilder.ExtraDisplayObjects;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.UIBuilder
{
    /// <summary>
    /// Singleton executor class that gives all the elements of the UI.
    /// </summary>
    public sealed class UIBuilderSingleton
    {
        #region Private Data Members
        /// <summary>
        /// _instance - A static readonly field giving instance of the singleton
        /// </summary>
        private static readonly UIBuilderSingleton _instance = new UIBuilderSingleton();

        /// <summary>
        /// _syncRoot - Object used for synchronized calls
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// _parameterViewCache element that holds a cache of all all underlying UI elements retrieved per RootNodeID. At a given
        /// node level within a device, it will hold one instance of the UI element per configuration node ID.
        /// </summary>
        private Dictionary<string, Dictionary<NodeLevel, Dictionary<string, IParameterDataView>>> _parameterViewCache = new Dictionary<string, Dictionary<NodeLevel, Dictionary<string, IParameterDataView>>>();

        /// <summary>
        /// _dataLogControlCache element a cache of all the data log UI that was retrieved per data logger instance
        /// </summary>
        private Dictionary<string, Dictionary<string, Dictionary<string, Control>>>
            _dataLogControlCache = new Dictionary<string, Dictionary<string, Dictionary<string, Control>>>();
        #endregion Private Data Members

        /// <summary>
        /// Private constructor keeps creation to the static initializer, so every caller shares the
        /// same caches and lock.
        /// </summary>
        private UIBuilderSingleton()
        {
        }

        #region Public Properties

        /// <summary>
        /// Instance - Property to retrieve the one and only one instance of this class
        /// </summary>
        public static UIBuilderSingleton Instance
        {
            get
            {
                // The instance is built by the static field initializer, so no lazy creation or
                // locking is needed here.
                return _instance;
            }
        }

        /// <summary>
        /// Property to control what pages are editable or visible. This will decide what properties of the UI are
        /// enabled or disabled at run time
        /// </summary>
        public LoginLevel CurrLoginLevel
        {
            get;
            set;
        }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// GetConfigControl - Retrieve actuator configuration control for a given configuration node id
        /// </summary>
        /// <param name="rootNodeID">Tree's root node ID</param>
        /// <param name="configurationModel">actuator configuration model from which actuator configuration control is constructed</param>
        /// <param name="nodeLevel">configuration node level that the view is supposed to be created</param>
        /// <param name="configNodeID">configuration node id for which the corresponding configuration control needs to be retrieved</param>
        /// <returns>Actuator configuration control that corresponds to the configuration node id passed</returns>
        public IParameterDataView GetConfigControl(string rootNodeID, ConfigurationModel configurationModel, NodeLevel nodeLevel, string configNodeID)
        {
            // One lock guards both caches, which are plain dictionaries and are not safe for
            // concurrent readers and writers.
            lock (_syncRoot)
            {
                LogWriter.Write(LogWriter.Level.Major, "Enter : UIBuilder -> GetConfigControl");
                if (null == configurationModel)
                {
                    throw new ArgumentNullException("configurationModel", "Configuration model cannot be null.");
                }
                if (string.IsNullOrEmpty(configNodeID))
                {
                    throw new ArgumentNullException("configNodeID", "Configuration node id cannot be empty.");
                }
                try
                {
                    // if result is already cached, return it
                    if (_parameterViewCache.ContainsKey(rootNodeID) && _parameterViewCache[rootNodeID].ContainsKey(nodeLevel) && _parameterViewCache[rootNodeID][nodeLevel].ContainsKey(configNodeID))
                    {
                        // A cached view built under a different actuator login level is dropped
                        // and rebuilt, so enabled and visible states follow the current access
                        // level.
                        if (_parameterViewCache[rootNodeID][nodeLevel][configNodeID].CurrentViewLoginLevel != GlobalConstants.CURRENT_ACTUATOR_LOGIN_LEVEL)
                        {
                            // The stale view is removed from the cache but not disposed here.
                            _parameterViewCache[rootNodeID][nodeLevel].Remove(configNodeID);
                        }
                        else
                        {
                            return _parameterViewCache[rootNodeID][nodeLevel][configNodeID];
                        }
                    }

                    // The model argument is only used when the view is built; a cache hit returns
                    // the existing view even if a different model is passed.
                    ParameterViewController viewControllerUI = new ParameterViewController(configurationModel, nodeLevel,
                                                                                   configNodeID);
                    // set id for the view if not already set to the root view node id
                    viewControllerUI.ID = rootNodeID;
                    if (!_parameterViewCache.ContainsKey(viewControllerUI.ID))
                    {
                        _parameterViewCache[viewControllerUI.ID] = new Dictionary<NodeLevel, Dictionary<string, IParameterDataView>>();
                    }
                    if (!_parameterViewCache[viewControllerUI.ID].ContainsKey(nodeLevel))
                    {
                        _parameterViewCache[viewControllerUI.ID][nodeLevel] = new Dictionary<string, IParameterDataView>();
                    }
                    _parameterViewCache[viewControllerUI.ID][nodeLevel][configNodeID] = viewControllerUI;

                    return viewControllerUI;
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    // Any failure, including one from the view constructor, is logged and then
                    // wrapped, so callers see one exception type with the cause inside.
                    throw new Exception("Error while retrieving configuration control.", ex);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Major, "Exit : UIBuilder -> GetConfigControl");
                }
            }
        }

        /// <summary>
        /// GetDataLogView - Retrieves the logger view as requested by the UI. 
        /// </summary>
        /// <param name="rootNodeName"> Actuator Name - Serial number of the device</param>
        /// <param name="dataLoggerSectionID">Data log section id - so maintain view instances in way that related data loggers can re-use the view
        /// instead of constructing view objects each time around. View objects are not light weight.
        /// </param>
        /// <param name="dataLoggerBaseModel">Represents the data logger object initialized at the logger manager appropriate to the logger that needs
        /// to be viewed.</param>
        /// <param name="configurationModel">configurationModel</param>
        /// <returns>Either an instance of the log view if one already exists for the same serial number and data logger id or a 
        /// brand new object of the logger view.</returns>
        public Control GetDataLogView(string rootNodeName, string dataLoggerSectionID, DataLoggerBaseModel dataLoggerBaseModel, ConfigurationModel configurationModel)
        {
            // although SYNC_INVOKER functionality is handled at below navigation link level, it is handled here as well for
            // any plot calls involved.
            if (null != UIBuilderConstants.SYNC_INVOKER && UIBuilderConstants.SYNC_INVOKER.InvokeRequired)
            {
                // Runs the same request on the UI thread when called from another thread. The
                // result of that call is discarded, and execution then continues on the calling
                // thread, which builds or reads the cache again.
                UIBuilderConstants.SYNC_INVOKER.Invoke(new MethodInvoker(delegate
                {
                                GetDataLogView(rootNodeName, dataLoggerSectionID, dataLoggerBaseModel, configurationModel);
                                return;
                }), null);
            }

            // Argument checks sit inside the lock. Null or empty names throw
            // ArgumentNullException, and so does an empty section ID.
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(rootNodeName))
                {
                    throw new ArgumentNullException("rootNodeName", "Root node name cannot be null or empty.");
                }
                if (string.IsNullOrEmpty(dataLoggerSectionID))
                {
                    throw new ArgumentNullException("dataLoggerSectionID", "DataLogger section id cannot be null or empty.");
                }
                if (null == dataLoggerBaseModel)
                {
                    throw new ArgumentNullException("dataLoggerBaseModel", "Data logger base model cannot be null.");
                }
                if (null == configurationModel)
                {
                    throw new ArgumentNullException("configurationModel", "Configuration model cannot be null.");
                }
                try
                {
                    LogWriter.Write(LogWriter.Level.Major, "Enter : UIBuilder -> GetDataLogView");
                    DataLogControl dataLogControl = null;
                    DataLoggerEntry dataLoggerEntry = dataLoggerBaseModel.DataLogEntry;
                    // The cache is keyed by device name, then log section, then logger ID. A hit
                    // skips ConstructView, which is costly.
                    if (_dataLogControlCache.ContainsKey(rootNodeName) && _dataLogControlCache[rootNodeName].ContainsKey(dataLoggerSectionID) && _dataLogControlCache[rootNodeName][dataLoggerSectionID].ContainsKey(dataLoggerEntry.DataLoggerID))
                    {
                        return _dataLogControlCache[rootNodeName][dataLoggerSectionID][dataLoggerEntry.DataLoggerID];
                    }
                    // Each log type is matched with its own model subtype through "as". A model of
                    // the wrong subtype reaches the viewer as null.
                    switch (dataLoggerBaseModel.DataLogEntry.LogType)
                    {
                        case DataLoggerType.Bluetooth:
                            dataLogControl = new BlueToothLogViewerControl(dataLoggerBaseModel as BluetoothDataLoggerBaseModel);
                            break;

                        case DataLoggerType.Event:
                            dataLogControl = new EventLogHost(dataLoggerBaseModel as EventDataLoggerBaseModel);
                            break;

                        case DataLoggerType.MiscData:
                            {
                            MiscAndMaintenanceDataLoggerBaseModel dataLogBaseModel =
                                dataLoggerBaseModel as MiscAndMaintenanceDataLoggerBaseModel;
                            // The current login level is copied onto the model before the viewer
                            // is built. A cached viewer keeps the level it was built with until
                            // the cache is cleared.
                            dataLogBaseModel.CurrLoginLevel = CurrLoginLevel;
                            dataLogControl = new MiscAndMaintenanceLogViewerControl(dataLogBaseModel);
                            break;
                            }

                        case DataLoggerType.Generic:
                            dataLogControl = new GenericLogViewerControl(dataLoggerBaseModel as GenericDataLoggerBaseModel);
                            break;

                        case DataLoggerType.Settings:
                            dataLogControl = new SettingsLogViewerControl(dataLoggerBaseModel as SettingsDataLoggerBaseModel);
                            break;

                        default:
                            // An unknown log type ends up in the general catch below and is
                            // rethrown wrapped in an Exception.
                            throw new NotSupportedException(string.Format("Unsupported log type: {0}", dataLoggerBaseModel.DataLogEntry.LogType));
                    }
                    // The control is cached only after ConstructView succeeds, so a failed build
                    // is attempted again on the next request.
                    dataLogControl.ConstructView();
                    // Marry up the root, datalolg section and control instance id
                    if(!_dataLogControlCache.ContainsKey(rootNodeName))
                    {
                        _dataLogControlCache[rootNodeName] = new Dictionary<string, Dictionary<string, Control>>();
                    }
                    if(!_dataLogControlCache[rootNodeName].ContainsKey(dataLoggerSectionID))
                    {
                        _dataLogControlCache[rootNodeName][dataLoggerSectionID] = new Dictionary<string, Control>();
                    }
                    _dataLogControlCache[rootNodeName][dataLoggerSectionID][dataLoggerEntry.DataLoggerID] = dataLogControl;
                    return dataLogControl;
                }
                catch (DataLogPlotNotPossibleException dlpnpe)
                {
                    LogWriter.Write(LogWriter.Level.Minor, dlpnpe.Message);
                    // A plot that is not possible is logged at minor level and rethrown unwrapped,
                    // so callers can catch that exception by its type.
                    throw;
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception("Error while trying to retrieve data logger control.", e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Major, "Exit : UIBuilder -> GetDataLogView");
                }
            }
        }

        /// <summary>
        /// ClearControlCache - remove both the element controls as well as datalogger controls pertaining to the node root
        /// </summary>
        /// <param name="rootNodeName">Root node name (Serial number) whos cache is to be cleared. </param>
        public void ClearControlCache(string rootNodeName)
        {
            lock (_syncRoot)
            {
                // This overload clears both the parameter views and the log viewers for the
                // device.
                ClearControlCache(rootNodeName, false);
            }
        }

        /// <summary>
        /// ClearControlCache. Clears the entire control cache giving rise to the scenario where all the UI components will be freshly requested and
        /// constructed over again.
        /// </summary>
        /// <param name="rootNodeName">Root node name (Serial number) whos cache is to be cleared.</param>
        /// <param name="eraseDataLogsOnly">Should only the datalogs be erased.</param>
        public void ClearControlCache(string rootNodeName, bool eraseDataLogsOnly)
        {
            // Taking the lock again is fine here because C# Monitor locks are reentrant on the
            // same thread.
            lock (_syncRoot)
            {
                if (string.IsNullOrEmpty(rootNodeName))
                {
                    throw new ArgumentNullException("rootNodeName");
                }

                try
                {
                    LogWriter.Write(LogWriter.Level.Major, "Enter : UIBuilder -> ClearControlCache(..)");
                    if (!eraseDataLogsOnly)
                    {
                        if (_parameterViewCache.ContainsKey(rootNodeName))
                        {
                            foreach (KeyValuePair<NodeLevel, Dictionary<string, IParameterDataView>> nodeLevelsToViewsPair in
                                _parameterViewCache[rootNodeName])
                            {
                                foreach (KeyValuePair<string, IParameterDataView> uiPair in nodeLevelsToViewsPair.Value)
                                {
                                    // Every cached view is disposed before the device entry is
                                    // removed, so callers must not keep using views they got
                                    // earlier.
                                    uiPair.Value.Dispose();
                                }
                            }
                        }
                        // Removing a key that is absent does nothing, so clearing a device that
                        // has no cached views is harmless.
                        _parameterViewCache.Remove(rootNodeName);
                    }
                    if (_dataLogControlCache.ContainsKey(rootNodeName))
                    {
                        foreach (KeyValuePair<string, Dictionary<string, Control>> logsSectionPair in _dataLogControlCache[rootNodeName])
                        {
                            foreach (KeyValuePair<string, Control> logsPair in logsSectionPair.Value)
                            {
                                logsPair.Value.Dispose();
                            }
                        }
                    }
                    // Log controls are disposed and removed in both modes. eraseDataLogsOnly only
                    // decides whether the parameter views are kept.
                    _dataLogControlCache.Remove(rootNodeName);
                }
                catch (Exception e)
                {
                    LogWriter.Write(e);
                    throw new Exception("Error while clearing control cache.", e);
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Major, "Exit : UIBuilder -> ClearControlCache(..)");
                }
            }
        }
        #endregion Public Methods
    }
}
