/*
 * Handles selection in the main form's mode tree and the teardown of open configurations. When a
 * node is selected, its Tag picks what the control panel shows: firmware details, an offline,
 * online-actuator or BST configuration view, a data-logger view fetched in the background, or
 * Bluetooth device details. Selection also replaces the actuator header in the upper split panel
 * and sets the help target. The selection handler and the Remove* methods share _syncRoot,
 * _currActiveConfigHierarchy, actuatorHeader and the dictionaries of open configurations.
 * Disconnecting a device stops the subscription manager, updates the status bar and calls the
 * matching Remove* method.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dorrero.InsightII.FirmwareManager;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.UIBuilder;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;
using Dorrero.InsightII.SubscriptionManager;
using Dorrero.InsightII.Resources;
using ICSharpCode.SharpZipLib.Zip;
using Dorrero.InsightII.CommunicationManager;


namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    public partial class MainForm : XtraForm
    {
        /// <summary>
        /// Rebuilds the right-hand side of the form for the newly selected tree node. It works out
        /// which configuration hierarchy is active, asks the UI controller singleton for the
        /// matching control, and puts it in the control panel. Known provider and creation
        /// exceptions are shown in a message box and swallowed. Any other exception is logged and
        /// rethrown.
        /// </summary>
        void ModeTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Tracks whether TryEnter succeeded, so that the finally block calls Monitor.Exit only
            // for a lock this call actually holds.
            bool isLockTaken = false;
            try
            {
                // Waits at most 5000 ms for _syncRoot. If the wait times out, the handler still
                // runs the rest of its body without holding the lock, and isLockTaken stays false.
                isLockTaken = System.Threading.Monitor.TryEnter(_syncRoot, 5000);

                // The view name is cleared first. Only AddHeading writes it back, and only for the
                // node types it recognises, so every other node leaves the label blank.
                lblViewName.Text = String.Empty;
                // A node without a Tag empties the panel here. Because null is not an
                // IAppNodeIdentifier, it then falls through to the else branch that loads the
                // application help file.
                if (e.Node.Tag == null)
                {
                    EraseControlPanel();
                }
                // Tagged nodes that are not IAppNodeIdentifier skip the panel erase and take the
                // else branch, so whatever control was showing stays in place.
                if (e.Node.Tag is IAppNodeIdentifier)
                {
                    // Selecting an app node switches help away from the application help file. The
                    // else branch further down sets the flag back to true.
                    _isAppHelpFileToBeLoaded = false;
                    IAppNodeIdentifier appIdentfier = e.Node.Tag as IAppNodeIdentifier;
                    Control ctrl = null;
                    // The panel is always emptied before the switch. Branches that leave ctrl
                    // null, such as the data logger and ADF cases, therefore end with an empty
                    // panel until something else fills it.
                    EraseControlPanel();
                    switch (appIdentfier.NodeType)
                    {
                        // handle FW updates
                        case AppNodeType.Firmware:
                            // Firmware nodes clear the active hierarchy, so later code that reads
                            // _currActiveConfigHierarchy sees no configuration for this view.
                            AddHeading(e.Node);
                            ctrl = new FirmwareDetailsControl((appIdentfier as FirmwareNodeIdentifier).FWDetails);
                            _currActiveConfigHierarchy = null;
                            break;

                        case AppNodeType.Configuration:
                            {
                                AddHeading(e.Node);
                                ConfigNodeIdentifier configIdentfier = appIdentfier as ConfigNodeIdentifier;
                                    
                                 // Each configuration type reads from its own dictionary of open
                                 // configurations, keyed by the node's RootNodeID.
                                 switch (configIdentfier.RootConfigNodeType)
                                 {
                                     //Offline Config files
                                    case ConfigurationType.Offline:
                                        {
                                            // The offline file must already be in the dictionary.
                                            // This lookup has no ContainsKey guard, unlike the
                                            // online actuator case below.
                                            _currActiveConfigHierarchy = _currentlyOpenedOfflineConfigFiles[configIdentfier.RootNodeID];
                                        // The view level is the node's depth below the offline
                                        // head node, minus 2. With the head node at level 0, a
                                        // node at level 3 gives NodeLevel 1.
                                        NodeLevel nodeLevel = (NodeLevel)(e.Node.Level - _offlineActuatorHeadNode.Level - 2);
                                        ctrl = UIControllerSingleton.Instance.GetOfflineConfigControl(configIdentfier.RootNodeID, nodeLevel, configIdentfier.ConfigNodeID);
                                        // Offline views take the global user login level, because
                                        // no device is involved.
                                        if (UIControllerSingleton.Instance.CurrentView != null)
                                        {
                                            UIControllerSingleton.Instance.CurrentView.SetViewLoginLevel(GlobalConstants.CURRENT_USER_LOGIN_LEVEL);
                                        }
                                        // The header control is removed and then rebuilt from the
                                        // selected hierarchy's ConfigurationModel, so exactly one
                                        // header sits in Panel1.
                                        if (splitContainerProductInfo.Panel1.Controls.Contains(actuatorHeader))
                                        {
                                            splitContainerProductInfo.Panel1.Controls.Remove(actuatorHeader);
                                        }
                                        actuatorHeader = new UCActuatorHeaderControl(_currActiveConfigHierarchy.ConfigurationModel);
                                        splitContainerProductInfo.Panel1.Controls.Add(actuatorHeader);
                                        break;
                                        }
                                    case ConfigurationType.OnlineActuator:
                                        {
                                            string rootNodeKey = configIdentfier.RootNodeID;
                                            // If the actuator's configuration is not open yet, the
                                            // method returns early. The menu refresh at the end of
                                            // the handler is skipped on that path, so it runs here
                                            // instead, and the header is taken down. The finally
                                            // block still releases the lock.
                                            if (!_currentlyOpenedOnlineActuatorConfigurations.ContainsKey(rootNodeKey))
                                            {
                                                EnableDisableMenu(GlobalConstants.CURRENT_USER_LOGIN_LEVEL);
                                                if (splitContainerProductInfo.Panel1.Controls.Contains(actuatorHeader))
                                                {
                                                    splitContainerProductInfo.Panel1.Controls.Remove(actuatorHeader);
                                                }
                                                return;
                                            }
                                            // _availableActuators must contain the same key as the
                                            // open-configuration dictionary, which the check above
                                            // confirms.
                                            Actuator actuator = _availableActuators[rootNodeKey];
                                            _currActiveConfigHierarchy = _currentlyOpenedOnlineActuatorConfigurations[rootNodeKey];
                                            // Same depth formula as the offline case, measured
                                            // from the online actuator head node.
                                            NodeLevel nodeLevel = (NodeLevel)(e.Node.Level - _onlineActuatorHeadNode.Level - 2);
                                            ctrl = UIControllerSingleton.Instance.GetOnlineConfigControl(configIdentfier.RootNodeID, nodeLevel, configIdentfier.ConfigNodeID);
                                            if (UIControllerSingleton.Instance.CurrentView != null)
                                            {
                                                // A view for a disconnected actuator is made
                                                // read-only. A connected one takes the login level
                                                // last recorded on the actuator and is registered
                                                // with the subscription manager as the current view.
                                                UIControllerSingleton.Instance.CurrentView.IsViewReadOnly = !actuator.IsConnected;
                                                if (actuator.IsConnected)
                                                {
                                                    // LastLoginLevel is read with .Value, so a connected
                                                    // actuator is expected to have a login level
                                                    // recorded.
                                                    UIControllerSingleton.Instance.CurrentView.SetViewLoginLevel(actuator.LastLoginLevel.Value);
                                                    _subscripMngr.SetCurrentView(UIControllerSingleton.Instance.CurrentView);
                                                }
                                                else
                                                {
                                                    // A disconnected actuator falls back to the global
                                                    // login level.
                                                    UIControllerSingleton.Instance.CurrentView.SetViewLoginLevel(GlobalConstants.CURRENT_USER_LOGIN_LEVEL);
                                                    if (splitContainerProductInfo.Panel1.Controls.Contains(actuatorHeader))
                                                    {
                                                        splitContainerProductInfo.Panel1.Controls.Remove(actuatorHeader);
                                                    }
                                                }
                                            }
                                            // Whatever happened above, the header is removed again
                                            // here and rebuilt from the hierarchy. The net result
                                            // is that the online actuator case always ends with a
                                            // fresh header.
                                            if (splitContainerProductInfo.Panel1.Controls.Contains(actuatorHeader))
                                            {
                                                splitContainerProductInfo.Panel1.Controls.Remove(actuatorHeader);
                                            }
                                            actuatorHeader = new UCActuatorHeaderControl(_currActiveConfigHierarchy.ConfigurationModel);
                                            splitContainerProductInfo.Panel1.Controls.Add(actuatorHeader);
                                        }
                                        break;

                                    case ConfigurationType.BST:
                                        // The whole lookup is guarded by configIdentfier being
                                        // non-null, but the view and header steps after this block
                                        // run either way.
                                        if (configIdentfier != null)
                                        {
                                            _currActiveConfigHierarchy = null;
                                            // RootNodeID must hold a '~'. The text before the
                                            // first '~' is the outer dictionary key and the text
                                            // after it is the file's mission time. "B1~1234"
                                            // gives key "B1" and file 1234. If the file does
                                            // not parse, it stays 0.
                                            string bstRootNodeKey = configIdentfier.RootNodeID.Substring(0, configIdentfier.RootNodeID.IndexOf('~'));
                                            long fileID = 0;
                                            // TryParse leaves fileID at 0 on failure, so a
                                            // malformed suffix looks up file 0.
                                            long.TryParse(configIdentfier.RootNodeID.Substring(configIdentfier.RootNodeID.IndexOf('~') + 1), out fileID);
                                            //In case of no actuators connected
                                            if (!_currentlyOpenedBSTConfigurations[bstRootNodeKey].ContainsKey(fileID))
                                            {
                                                return;
                                            }
                                            // An entry can be present but null. In that case
                                            // _currActiveConfigHierarchy stays null from the line
                                            // above, and no header or help topic is set below.
                                            if (_currentlyOpenedBSTConfigurations[bstRootNodeKey][fileID] != null)
                                            {
                                                _currActiveConfigHierarchy = _currentlyOpenedBSTConfigurations[bstRootNodeKey][fileID];
                                            }
                                            // BST views sit one level deeper than the other
                                            // configuration types, so 3 is subtracted. With
                                            // _bstRootNode at level 1, a node at level 5 gives
                                            // NodeLevel 1.
                                            NodeLevel nodeLevel = (NodeLevel)(e.Node.Level - _bstRootNode.Level - 3);
                                            ctrl = UIControllerSingleton.Instance.GetBSTConfigControl(configIdentfier.RootNodeID, nodeLevel, configIdentfier.ConfigNodeID);
                                        }
                                        // BST configuration views always use the global login
                                        // level and are always read-only.
                                        if (UIControllerSingleton.Instance.CurrentView != null)
                                        {
                                            UIControllerSingleton.Instance.CurrentView.SetViewLoginLevel(GlobalConstants.CURRENT_USER_LOGIN_LEVEL);
                                            UIControllerSingleton.Instance.CurrentView.IsViewReadOnly = true;
                                        }
                                        if (splitContainerProductInfo.Panel1.Controls.Contains(actuatorHeader))
                                        {
                                            splitContainerProductInfo.Panel1.Controls.Remove(actuatorHeader);
                                        }
                                        // The header is only rebuilt when a hierarchy was found.
                                        // Otherwise Panel1 is left without a header.
                                        if (_currActiveConfigHierarchy != null)
                                        {
                                            actuatorHeader = new UCActuatorHeaderControl(_currActiveConfigHierarchy.ConfigurationModel);
                                            splitContainerProductInfo.Panel1.Controls.Add(actuatorHeader);
                                        }
                                        break;
                                }
                                // The help target is the device's HelpPath plus the view's HelpID,
                                // and it is set only when both a view and a hierarchy are present.
                                if (UIControllerSingleton.Instance.CurrentView != null && _currActiveConfigHierarchy != null)
                                {
                                    SetHelpProviderInfo(_currActiveConfigHierarchy.ConfigurationModel.GetDeviceInfo().HelpPath, UIControllerSingleton.Instance.CurrentView.HelpID);
                                }
                            }
                            break;

                        // Data-logger nodes do not build their control here. ctrl stays null, the
                        // panel-add block below is skipped, and the control arrives later through
                        // DataLoggerBackgroundWorkerForm_OnAsyncResult.
                        case AppNodeType.DataLoggerEntry:
                            {
                                AddHeading(e.Node);
                                DataLoggerIdentifier dataLoggerIdentfier = appIdentfier as DataLoggerIdentifier;
                                string rootNodeKey = dataLoggerIdentfier.RootNodeID;
                                // The UI builder gets the current login level before the
                                // background fetch builds the logger control.
                                UIBuilderSingleton.Instance.CurrLoginLevel = CurrentLoginLevel;
                                switch (dataLoggerIdentfier.RootConfigNodeType)
                                {
                                    //Offline Config files
                                    case ConfigurationType.Offline:
                                        _currActiveConfigHierarchy = _currentlyOpenedOfflineConfigFiles[dataLoggerIdentfier.RootNodeID];
                                        break;

                                    case ConfigurationType.OnlineActuator:
                                        _currActiveConfigHierarchy = _currentlyOpenedOnlineActuatorConfigurations[dataLoggerIdentfier.RootNodeID];
                                        break;

                                    // Unlike the configuration branch, there is no ContainsKey
                                    // check here, so the device key and file ID must already be
                                    // open.
                                    case ConfigurationType.BST:
                                        string bstRootNodeKey = dataLoggerIdentfier.RootNodeID.Substring(0, dataLoggerIdentfier.RootNodeID.IndexOf('~'));
                                        long fileID = 0;
                                        long.TryParse(dataLoggerIdentfier.RootNodeID.Substring(dataLoggerIdentfier.RootNodeID.IndexOf('~') + 1), out fileID);
                                        _currActiveConfigHierarchy = _currentlyOpenedBSTConfigurations[bstRootNodeKey][fileID];
                                        break;
                                }
                                // The header is rebuilt now, before the fetch starts, so it shows
                                // while the logger control is still loading.
                                if (splitContainerProductInfo.Panel1.Controls.Contains(actuatorHeader))
                                {
                                    splitContainerProductInfo.Panel1.Controls.Remove(actuatorHeader);
                                }
                                if (_currActiveConfigHierarchy != null)
                                {
                                    actuatorHeader = new UCActuatorHeaderControl(_currActiveConfigHierarchy.ConfigurationModel);
                                    splitContainerProductInfo.Panel1.Controls.Add(actuatorHeader);
                                }
                                // The fetch form receives the root node, section, logger ID and
                                // configuration type, plus this form as its owner. The handler is
                                // attached before StartOperation so that the result is not missed.
                                DataLogControlFetchForm dfw = new DataLogControlFetchForm(new DataLogControlFetchArgs(dataLoggerIdentfier.RootNodeID, dataLoggerIdentfier.DataLoggerSectionID, dataLoggerIdentfier.DataLoggerID, dataLoggerIdentfier.RootConfigNodeType), this);
                                dfw.OnAsyncResult += new EventHandler<AsyncOperationEventArgs>(DataLoggerBackgroundWorkerForm_OnAsyncResult);
                                dfw.StartOperation();
                                break;
                            }

                        
                        // For a connected actuator, the serial number is both the dictionary key
                        // and the root and config node IDs passed to the controller. The actuator
                        // path leaves the existing header as it is.
                        case AppNodeType.BTDevice:
                            {
                                AddHeading(e.Node);
                                BTDeviceNodeIdentifier deviceIdentifier = appIdentfier as BTDeviceNodeIdentifier;
                                if (deviceIdentifier.Device is Actuator)
                                {
                                    Actuator actuator = deviceIdentifier.Device as Actuator;
                                    if (actuator.IsConnected)
                                    {
                                        // Depth is measured from the online actuator head node, as
                                        // in the configuration case.
                                        NodeLevel nodeLevel = (NodeLevel)(e.Node.Level - _onlineActuatorHeadNode.Level - 2);
                                        _currActiveConfigHierarchy = _currentlyOpenedOnlineActuatorConfigurations[actuator.SerialNo];
                                        ctrl = UIControllerSingleton.Instance.GetOnlineConfigControl(actuator.SerialNo, nodeLevel, actuator.SerialNo);
                                        if (actuator.IsConnected)
                                        {
                                            _subscripMngr.SetCurrentView(UIControllerSingleton.Instance.CurrentView);
                                        }
                                    }
                                }
                                else if (deviceIdentifier.Device is BST)
                                {
                                    if (splitContainerProductInfo.Panel1.Controls.Contains(actuatorHeader))
                                    {
                                        splitContainerProductInfo.Panel1.Controls.Remove(actuatorHeader);
                                    }
                                    BST bst = deviceIdentifier.Device as BST;
                                    if (bst.IsConnected)
                                    {
                                        actuatorHeader = new UCActuatorHeaderControl(bst.DeviceInfo.DeviceName);
                                        splitContainerProductInfo.Panel1.Controls.Add(actuatorHeader);
                                        ctrl = new OnlineBTSTDetailsControl();
                                    }
                                }

                                break;
                            }

                        // ADF entries only take down the header. The panel stays empty from the
                        // erase above the switch.
                        case AppNodeType.ADFEntry:
                            if (splitContainerProductInfo.Panel1.Controls.Contains(actuatorHeader))
                            {
                                splitContainerProductInfo.Panel1.Controls.Remove(actuatorHeader);
                            }
                            break;
                    }
                    if (ctrl != null)
                    {
                        // The context menu is assigned only if the node has none yet, so the first
                        // menu given to a node stays. The async result handler later sets
                        // data-logger menus directly.
                        if (ctrl != null && e.Node.ContextMenuStrip == null)
                        {
                            if (appIdentfier.NodeType == AppNodeType.DataLoggerEntry)
                            {
                                // The two event-log IDs get the CSV export menu. Every other node
                                // with a control gets the print menu.
                                if ((appIdentfier as DataLoggerIdentifier).DataLoggerID == "EVT_LOG" || (appIdentfier as DataLoggerIdentifier).DataLoggerID == "ERR_EVT_LOG")
                                {
                                    e.Node.ContextMenuStrip = eventLogExport;
                                }
                                else
                                {
                                    e.Node.ContextMenuStrip = configPrintMenu;
                                }
                            }
                            else
                                e.Node.ContextMenuStrip = configPrintMenu;
                        }
                        // The control is added after the menu is set, and only when a branch
                        // produced one.
                        AddToControlPanel(ctrl);
                    }
                }
                else
                {
                    // Non-app nodes drop the header and point help at the application help file
                    // with an empty topic.
                    if (splitContainerProductInfo.Panel1.Controls.Contains(actuatorHeader))
                    {
                        splitContainerProductInfo.Panel1.Controls.Remove(actuatorHeader);
                    }
                    _isAppHelpFileToBeLoaded = true;
                    SetHelpProviderInfo(this.GetAppHelpFileName(), String.Empty);
                }
                // Menus are refreshed on every path that reaches here. The early returns skip this
                // line.
                EnableDisableMenu(GlobalConstants.CURRENT_USER_LOGIN_LEVEL);
            }
            catch (DataLogProviderCreationFailedException dle)
            {
                // These known failures are reported to the user and swallowed, so tree selection
                // still completes.
                MessageBox.Show(dle.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (DataLogPlotNotPossibleException dpe)
            {
                MessageBox.Show(dpe.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (UnknownActuatorTypeException ue)
            {
                MessageBox.Show(ue.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (ConfigProviderCreationFailedException ce)
            {
                MessageBox.Show(ce.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (ConfigHeaderCreationFailedException)
            {
                MessageBox.Show(CommonAppResources.CONFIG_CREATION_FAILED, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Any other exception is logged and rethrown to the caller, after the finally
                // block releases the lock.
                LogWriter.Write(ex);
                throw;
            }
            finally
            {
                // Runs on every path, including the early returns in the OnlineActuator and BST
                // branches; the lock is released only when it was taken.
                if (isLockTaken)
                {
                    System.Threading.Monitor.Exit(_syncRoot);
                }
            }
        }

        /// <summary>
        /// Sets the view name label to the node's trimmed text for the five identifier types listed
        /// below. Any other node, including one with a null Tag, leaves the label unchanged.
        /// </summary>
        void AddHeading(TreeNode node)
        {
            if ((node.Tag is (ConfigNodeIdentifier)) || (node.Tag is (DataLoggerIdentifier)) || (node.Tag is (FirmwareNodeIdentifier)) || node.Tag is (ADFEntryIdentifier) || node.Tag is (BTDeviceNodeIdentifier))
            {
                this.lblViewName.Text = String.Format("{0}",node.Text.Trim());
            }
        }


        /// <summary>
        /// Handle the asynchronous control fetch from the device
        /// </summary>
        void DataLoggerBackgroundWorkerForm_OnAsyncResult(object sender, AsyncOperationEventArgs e)
        {
            // Runs when the background logger fetch completes. It replaces the panel contents with
            // the fetched control and picks the context menu for the node that is selected at that
            // moment.
            try
            {
                // The panel is emptied even when the result is null, so a failed fetch leaves the
                // panel blank.
                EraseControlPanel();
                if (e.Result != null)
                {
                    // The result is cast with as, so a non-Control result reaches
                    // AddToControlPanel as null.
                    Control ctrl = e.Result as Control;
                    AddToControlPanel(ctrl);
                    string logId = string.Empty;
                    // The log ID is read from the node selected now, which may differ from the
                    // node that started the fetch.
                    IAppNodeIdentifier appIdentfier = modeTreeView.SelectedNode.Tag as IAppNodeIdentifier;
                    if (appIdentfier is DataLoggerIdentifier)
                    {
                        logId = (appIdentfier as DataLoggerIdentifier).DataLoggerID;
                    }
                    if (logId == "EVT_LOG" || logId == "ERR_EVT_LOG")
                    {
                        // For event logs, the filter and trace modes of the new control are set
                        // from the current check state of the two menu items.
                        UIController.ExportCSV.SetListviewFilterMode(allSetEventsToolStripMenuItem.Checked, ctrl);
                        UIController.ExportCSV.SetTraceviewMode(pointsAroundMidToolStripMenuItem.Checked, ctrl, true);
                        modeTreeView.SelectedNode.ContextMenuStrip = eventLogExport;
                    }
                    else
                    {
                        modeTreeView.SelectedNode.ContextMenuStrip = configPrintMenu;
                    }
                }
            }
            finally
            {
                // The form is brought to the front whether or not the fetch succeeded.
                if (!this.Focused)
                {
                    this.BringToFront();
                }
            }
        }


        /// <summary>
        /// Picks the hierarchy for the node's configuration type and saves it to the file the user
        /// chooses in the save dialog.
        /// </summary>
        void SaveConfigurationToFile(string rootNode, IAppNodeIdentifier nodeIdentifier)
        {
            try
            {
                ConfigurationHierarchy configHierarchy = null;
                ConfigNodeIdentifier configNodeIdentifier = nodeIdentifier as ConfigNodeIdentifier;
                switch (configNodeIdentifier.RootConfigNodeType)
                {
                            
                    case ConfigurationType.Offline:
                        configHierarchy = _currentlyOpenedOfflineConfigFiles[configNodeIdentifier.RootNodeID];
                        break;
                    case ConfigurationType.OnlineActuator:
                        configHierarchy = _currentlyOpenedOnlineActuatorConfigurations[configNodeIdentifier.RootNodeID];
                        break;
                    // For BST nodes no hierarchy is looked up, so configHierarchy is still null
                    // when the save call runs.
                    case ConfigurationType.BST:
                        break;
                }
                // Nothing is written unless the dialog returns OK.
                if (fldlgSaveToACF.ShowDialog() == DialogResult.OK)
                {
                    UIControllerSingleton.Instance.SaveAsConfiguration(fldlgSaveToACF.FileName, configHierarchy);
                }
            }
            catch (System.UnauthorizedAccessException ue)
            {
                // Access-denied errors, such as a read-only target, are shown and swallowed.
                // Anything else is logged and rethrown.
                MessageBox.Show(ue.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        // Remove closed configuration from open configuration list
        void RemoveOfflineConfiguration(string offConfigRootNode, string actuatorType)
        {
            try
            {
                // Monitor.Enter blocks without a timeout, unlike the 5000 ms TryEnter in the
                // selection handler.
                System.Threading.Monitor.Enter(_syncRoot);
                UIControllerSingleton.Instance.ResetCurrentView();
                // Layout is suspended and resumed at once, with no tree change in between.
                modeTreeView.SuspendLayout();
                modeTreeView.ResumeLayout();
                // The same root key is removed from both offline dictionaries and from the
                // controller's cached offline views.
                _currentlyOpenedOfflineConfigFiles.Remove(offConfigRootNode);
                _currentlyOpenedOfflineIDFConfigFiles.Remove(offConfigRootNode);
                UIControllerSingleton.Instance.ClearOfflineConfigurations(offConfigRootNode);
                // The active hierarchy is cleared so that nothing still points at the closed file.
                _currActiveConfigHierarchy = null;
                
                EraseControlPanel();
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
            finally
            {
                System.Threading.Monitor.Exit(_syncRoot);
            }
        }

        /// <summary>
        /// Resets the current view, empties the panel and collapses the actuator's tree node back
        /// to a bold, childless entry. It then drops the actuator's open configuration from this
        /// form and from the controller.
        /// </summary>
        void RemoveActuatorConfiguration(Actuator onlineActuator)
        {
            try
            {
                System.Threading.Monitor.Enter(_syncRoot);
                UIControllerSingleton.Instance.ResetCurrentView();
                EraseControlPanel();
                // The node is found by actuator type under the online head node and then by serial
                // number under that type.
                TreeNode configViewNode = _onlineActuatorHeadNode.Nodes[onlineActuator.ActuatorType].Nodes[onlineActuator.SerialNo];
                if (configViewNode != null)
                {
                    configViewNode.Nodes.Clear();
                    // A new Font is built from the node's current font with only the Bold style.
                    Font newFont = new Font(configViewNode.NodeFont, System.Drawing.FontStyle.Bold);
                    configViewNode.NodeFont = newFont;
                    // Reassigning Text after the font change prompts the tree to re-measure the
                    // label for the new font.
                    configViewNode.Text = configViewNode.Text;
                }
                // Configurations are keyed by serial number, matching the lookup in the BTDevice
                // selection branch.
                _currentlyOpenedOnlineActuatorConfigurations.Remove(onlineActuator.SerialNo);
                UIControllerSingleton.Instance.ClearOnlineConfigurations(onlineActuator.SerialNo);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
            finally
            {
                System.Threading.Monitor.Exit(_syncRoot);
            }
        }

        /// <summary>
        /// Clears the tree and cached views for a BST's files, but only when the BST is no longer
        /// connected. A connected BST passes through with nothing changed.
        /// </summary>
        void RemoveBSTConfiguration(BST onlineBST)
        {
            try
            {
                System.Threading.Monitor.Enter(_syncRoot);
                {
                    // DisconnectDevice sets IsConnected to false before calling this method, which
                    // is what lets the teardown run on disconnect.
                    if (!onlineBST.IsConnected)
                    {
                        EraseControlPanel();
                        modeTreeView.SuspendLayout();
                        // This return leaves the tree's layout suspended. The finally block still
                        // releases the lock.
                        if (_bstRootNode.Nodes[onlineBST.Name] == null)
                        {
                            return;
                        }
                        // Each child node loses its children. A mission title node is removed from
                        // the tree, and any tagged node's cached controller views are cleared by
                        // RootNodeID.
                        foreach (TreeNode bstconfigViewNode in _bstRootNode.Nodes[onlineBST.Name].Nodes)
                        {
                            bstconfigViewNode.Nodes.Clear();
                            if (bstconfigViewNode.Name == CommonAppResources.MISSION_TITLE)
                            {
                                bstconfigViewNode.Remove();
                            }
                            if (bstconfigViewNode.Tag != null)
                            {
                                // The Tag is cast with as, so a non-null Tag that is not a
                                // BSTConfigFileIdentifier would reach RootNodeID as null.
                                BSTConfigFileIdentifier bstIdent = bstconfigViewNode.Tag as BSTConfigFileIdentifier;
                                UIControllerSingleton.Instance.ClearBSTConfigurations(bstIdent.RootNodeID);
                            }
                        }
                        // During a drag-and-drop, every open BST configuration is copied into
                        // _oldOpenedBSTConfigurations before this BST's entry is removed.
                        if (_isBSTDragDrop)
                        {
                            foreach (KeyValuePair<string, Dictionary<long, ConfigurationHierarchy>> config in _currentlyOpenedBSTConfigurations)
                            {
                                _oldOpenedBSTConfigurations.Add(config.Key, config.Value);
                            }
                        }
                        _currentlyOpenedBSTConfigurations.Remove(onlineBST.Name);
                        modeTreeView.ResumeLayout();
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
            finally
            {
                System.Threading.Monitor.Exit(_syncRoot);
            }
        }

        /// <summary>
        /// Runs the same clearing as RemoveBSTConfiguration without the connection check or the
        /// lock, removes the connected device's entry, and then fetches its files again.
        /// </summary>
        void RefreshBSTConfigurations(BST onlineBST)
        {
            EraseControlPanel();
            modeTreeView.SuspendLayout();
            // Returns with the layout still suspended if the BST has no node in the tree.
            if (_bstRootNode.Nodes[onlineBST.Name] == null)
            {
                return;
            }
            foreach (TreeNode bstconfigViewNode in _bstRootNode.Nodes[onlineBST.Name].Nodes)
            {
                bstconfigViewNode.Nodes.Clear();
                if (bstconfigViewNode.Name == CommonAppResources.MISSION_TITLE)
                {
                    bstconfigViewNode.Remove();
                }
                if (bstconfigViewNode.Tag != null)
                {
                    BSTConfigFileIdentifier bstIdent = bstconfigViewNode.Tag as BSTConfigFileIdentifier;
                    UIControllerSingleton.Instance.ClearBSTConfigurations(bstIdent.RootNodeID);
                }
            }
            if (_isBSTDragDrop)
            {
                foreach (KeyValuePair<string, Dictionary<long, ConfigurationHierarchy>> config in _currentlyOpenedBSTConfigurations)
                {
                    _oldOpenedBSTConfigurations.Add(config.Key, config.Value);
                }
            }
            _currentlyOpenedBSTConfigurations.Remove(onlineBST.Name);
            modeTreeView.ResumeLayout();
            // This call clears the connected device only when it is no longer connected. For a
            // connected device it does nothing.
            RemoveBSTConfiguration(_currentlyConnectedBTDevice as BST);
            if (_currentlyOpenedBSTConfigurations.ContainsKey(_currentlyConnectedBTDevice.Name))
            {
                _currentlyOpenedBSTConfigurations.Remove(_currentlyConnectedBTDevice.Name);
            }
            // The BST files are fetched again for the connected device, which rebuilds its
            // dictionary entry.
            FetchOnlineBSTFiles(_currentlyConnectedBTDevice as BST);
        }

        /// <summary>
        /// Disconnect the device that is currently connected including the BT device
        /// </summary>
        public bool DisconnectDevice()
        {
            // Passes the currently connected device to the overload below.
            return DisconnectDevice(_currentlyConnectedBTDevice);
        }

        /// <summary>
        /// Disconnect the device that is currently connected excluding the BT device
        /// </summary>
        bool DisconnectDevice(BlueToothDevice btDevice)
        {
            // A null argument falls back to the connected device.
            if (btDevice == null)
            {
                btDevice = _currentlyConnectedBTDevice;
            }
            try
            {
                // The subscription manager is stopped before the link is dropped, so no updates
                // arrive for a device being removed.
                if (!_subscripMngr.IsStopped())
                {
                    _subscripMngr.Stop();
                }
                bool isDisconnected = DeviceManagement.DisconnectDevice();
                // IsConnected is the inverse of the result, so a failed disconnect leaves the
                // device marked connected and skips all teardown.
                btDevice.IsConnected = !isDisconnected;
                if (isDisconnected)
                {
                    _currentlyConnectedBTDevice = null;

                    //Enable disable controls
                    EnableDisableMenu(GlobalConstants.CURRENT_USER_LOGIN_LEVEL);
                    
                    // Slot 0 shows the offline status and slot 1 is blanked, both as text and as
                    // tooltip.
                    statusBar.Items[0].Text = CommonAppResources.STATUS_OFFLINE;
                    statusBar.Items[0].ToolTipText = CommonAppResources.STATUS_OFFLINE;
                    statusBar.Items[1].Text = String.Empty;
                    statusBar.Items[1].ToolTipText = String.Empty;

                    //Remove them all
                    _currentlyConnectedBTDevice = null;
                    // The teardown matches the device type. For a BST it also clears the
                    // drag-and-drop flag, and both branches drop the active hierarchy.
                    switch (btDevice.DeviceType)
                    {
                        case BTDeviceType.BST:
                            RemoveBSTConfiguration(btDevice as BST);
                            _currActiveConfigHierarchy = null;
                            _isBSTDragDrop = false;
                            break;
                        case BTDeviceType.Actuator:
                            RemoveActuatorConfiguration(btDevice as Actuator);
                            _currActiveConfigHierarchy = null;
                            break;
                    }
                    UIControllerSingleton.Instance.ResetCurrentView();
                    EraseControlPanel();
                    // Clearing Panel1 removes the actuator header along with any other control in
                    // that panel.
                    splitContainerProductInfo.Panel1.Controls.Clear();
                }
                // The heading is refreshed for the selected node on both success and failure, and
                // the result is returned to the caller.
                AddHeading(modeTreeView.SelectedNode);
                return isDisconnected;
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }
    }
}
