/*
 * Connects the main form to Bluetooth actuators and BSTs, fetches their configurations, file lists
 * and missions into modeTreeView, and packs or unpacks zip-based ADF and IDF files. ConnectDevice
 * is the shared entry point: each online fetch method calls it first while holding _syncRoot and
 * continues only when it returns true, relying on it to clear cached configurations so that a
 * fresh fetch follows a new connection. Actuator and offline configuration fetches start a wait
 * form, block on _configFetchEvent and then read _tempConfigHierarchy. The BST file fetch instead
 * hands its result to FetchForm_OnAsyncResult, which finds the BST through _tempOnlineBST and then
 * loads the missions. Along the way these methods update shared form state: the header control,
 * the status bar and the currently connected device.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Threading;

using ICSharpCode.SharpZipLib.Zip;

using Dorrero.Resources;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.DataClient;

using ResourceUtilLib = Dorrero.Resources.ResourceUtility;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// The Insight II Suite main Ui controller class.
    /// </summary>
    public partial class MainForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Connects to the given device, or accepts it unchanged when it already reports connected,
        /// and returns whether it ends up connected. A fresh actuator connection also asks for a
        /// login and clears the cached online configuration for its serial number. A fresh BST
        /// connection stores its asset id and clears both cached BST configuration maps, so the
        /// fetch that follows starts over. Known failures are shown to the user and give false; any
        /// other exception is logged and rethrown.
        /// </summary>
        private bool ConnectDevice(BlueToothDevice blueToothDevice)
        {
            try
            {
                bool isConnected = false;

                // A device that already reports connected skips the prompts, the login and the
                // cache clearing, and goes straight to the status bar update below.
                if (blueToothDevice.IsConnected)
                {
                    isConnected = true;
                }
                else
                {
                    // Only one device is kept current. When a device with a different trimmed name
                    // is current, the user must agree to drop it; answering No returns false and
                    // leaves both devices as they are.
                    if (_currentlyConnectedBTDevice != null && string.Compare(_currentlyConnectedBTDevice.Name.Trim(), blueToothDevice.Name.Trim()) != 0)
                    {
                        if (System.Windows.Forms.MessageBox.Show(string.Format(CommonAppResources.WARNING_TO_DISCONNECT_CURRENTLY_CONNECTED_DEVICE, blueToothDevice.Name.Trim(), _currentlyConnectedBTDevice.Name.Trim()), CommonAppResources.CONNECT_TITLE, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            return false;
                        }

                        DisconnectDevice(_currentlyConnectedBTDevice);
                    }

                    // A BST gets an extra OK/Cancel prompt before the link is attempted; Cancel
                    // returns false without trying to connect.
                    if (blueToothDevice is BST)
                    {
                        if (System.Windows.Forms.MessageBox.Show(string.Format(CommonAppResources.WARNING_TO_SWITCH_ON_BST, blueToothDevice.Name), CommonAppResources.CONNECT_TITLE, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Information) == DialogResult.Cancel)
                        {
                            return false;
                        }
                    }

                    // The result is stored on the device and in the local flag at once, so a
                    // failed attempt also marks the device as not connected.
                    isConnected = blueToothDevice.IsConnected = DeviceManagement.ConnectDevice(blueToothDevice.DeviceInfo);

                    if (isConnected && blueToothDevice.DeviceType == BTDeviceType.Actuator)
                    {
                        byte assetID = DeviceManagement.GetOnlineBTDeviceAssetID();

                        // An asset id of 0 counts as a failed connection. The device is marked
                        // disconnected, and the throw lands in the ConnectionFailedException
                        // handler below, which logs it, shows the connect-failed message and
                        // returns false.
                        if (assetID == 0)
                        {
                            isConnected = blueToothDevice.IsConnected = false;
                            throw new ConnectionFailedException();
                        }

                        // This boot loader flag decides whether the subscription manager is
                        // started at the end of this method. It is also passed on to the
                        // configuration fetch form.
                        _isInBootLoaderMode = DataClientSingleton.Instance.CheckDeviceModeWithAvailabelADFs(assetID);

                        DeviceManagement.SetCommunicationBufferSize();

                        // Every other known device is marked disconnected, so afterwards this is
                        // the only actuator among them that reports connected.
                        foreach (KeyValuePair<string, BlueToothDevice> kVPair in _availableBTDevices)
                        {
                            if (kVPair.Key != blueToothDevice.Name)
                            {
                                kVPair.Value.IsConnected = false;
                            }
                        }

                        // The cast assumes that an actuator-type device is an Actuator object;
                        // otherwise the next line throws and lands in the general handler, which
                        // logs and rethrows.
                        Actuator actuator = blueToothDevice as Actuator;
                        ActuatorLoginFormNew loginForm = new ActuatorLoginFormNew(this, actuator.SerialNo);

                        loginForm.ShowInTaskbar = false;
                        // Closing the login dialog with anything but OK disconnects the device
                        // again, and the method then returns false.
                        if (loginForm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        {
                            isConnected = false;
                            DisconnectDevice(blueToothDevice);
                        }
                        else
                        {
                            LoginLevel chosenLoginLevel = loginForm.ChosenLoginLevel;

                            // The chosen level and password are kept on the actuator object; the
                            // status bar code below reads LastLoginLevel from it.
                            actuator.LastLoginLevel = chosenLoginLevel;
                            actuator.Password = loginForm.LastEnteredPassword;

                            isConnected = true;

                        }

                        // The cached configuration is dropped whether or not login succeeded.
                        // Because of this, FetchOnlineActuatorConfiguration finds an entry to
                        // remove only when the device was already connected before the call.
                        if (_currentlyOpenedOnlineActuatorConfigurations.ContainsKey(actuator.SerialNo))
                        {
                            _currentlyOpenedOnlineActuatorConfigurations.Remove(actuator.SerialNo);
                        }
                    }

                    else if (isConnected && blueToothDevice.DeviceType == BTDeviceType.BST)
                    {
                        BST bst = blueToothDevice as BST;
                        // The BST asset id is read once the link is up and is kept on the BST
                        // object.
                        bst.AssetID = DeviceManagement.GetOnlineBSTAssetID();

                        DeviceManagement.SetCommunicationBufferSize();

                        // Both BST maps are cleared for this name, so FetchOnlineBSTFiles starts a
                        // new file fetch and the later Add of this name in FetchForm_OnAsyncResult
                        // does not meet an existing key.
                        if (_currentlyOpenedBSTConfigurations.ContainsKey(bst.Name))
                        {
                            _currentlyOpenedBSTConfigurations.Remove(bst.Name);
                        }

                        if (_oldOpenedBSTConfigurations.ContainsKey(bst.Name))
                        {
                            _oldOpenedBSTConfigurations.Remove(bst.Name);
                        }
                    }
                }

                // From here the device becomes the current one, whether it was just connected or
                // already connected. Status bar item 0 shows the connection and, for actuators,
                // item 1 shows the login level.
                if (isConnected)
                {
                    _currentlyConnectedBTDevice = blueToothDevice;
                    EnableDisableMenu(GlobalConstants.CURRENT_USER_LOGIN_LEVEL);

                    if (blueToothDevice is Actuator)
                    {
                        statusBar.Items[0].Text = string.Format(CommonAppResources.STATUS_CONNECTED, blueToothDevice.Name.Trim());
                        statusBar.Items[0].ToolTipText = string.Format(CommonAppResources.STATUS_CONNECTED, blueToothDevice.Name.Trim());

                        // Both engineer levels share one engineer label. Any other level is looked
                        // up as a resource keyed by the enum name in upper case, so a member named
                        // Operator would use the key OPERATOR.
                        if ((blueToothDevice as Actuator).LastLoginLevel == LoginLevel.ServiceEngineer ||
                            (blueToothDevice as Actuator).LastLoginLevel == LoginLevel.DorreroEngineer
                            )
                        {
                            statusBar.Items[1].Text = string.Format(CommonAppResources.STATUS_ACTUATOR_LOGIN_HEADER, CommonAppResources.IDEN_STR_ENGINEER);
                            statusBar.Items[1].ToolTipText = string.Format(CommonAppResources.STATUS_ACTUATOR_LOGIN_HEADER, CommonAppResources.IDEN_STR_ENGINEER);
                        }
                        else
                        {
                            statusBar.Items[1].Text = string.Format(CommonAppResources.STATUS_ACTUATOR_LOGIN_HEADER, ResourceUtilLib.GetResource((blueToothDevice as Actuator).LastLoginLevel.ToString().Trim().ToUpper()));
                            statusBar.Items[1].ToolTipText = string.Format(CommonAppResources.STATUS_ACTUATOR_LOGIN_HEADER, ResourceUtilLib.GetResource((blueToothDevice as Actuator).LastLoginLevel.ToString().Trim().ToUpper()));
                        }

                    }

                    else if (blueToothDevice is BST)
                    {
                        statusBar.Items[0].Text = string.Format(CommonAppResources.STATUS_CONNECTED, blueToothDevice.Name.Trim());
                        statusBar.Items[0].ToolTipText = string.Format(CommonAppResources.STATUS_CONNECTED, blueToothDevice.Name.Trim());
                    }

                    // A tree node must be selected here; with none selected this call throws and
                    // the exception reaches the general handler.
                    modeTreeView.SelectedNode.Expand();
                }

                // Subscriptions start only when the manager is stopped, the connection holds and
                // the device is not in boot loader mode. A BST connection leaves the boot loader
                // flag as the last actuator connection set it.
                if (_subscripMngr.IsStopped() && isConnected && !_isInBootLoaderMode)
                {
                    _subscripMngr.Start();
                }

              return isConnected;
            }
            catch (ActuatorAuthenticationFailedException e)
            {
                // An authentication failure is reported without disconnecting, unlike the
                // unknown-actuator case below.
                System.Windows.Forms.MessageBox.Show(e.Message, AppResources.INSIGHT_II, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            catch (UnknownActuatorTypeException e)
            {
                // The device is disconnected before the message is shown, so it does not stay
                // linked while the user reads the error.
                DisconnectDevice(blueToothDevice);
                System.Windows.Forms.MessageBox.Show(e.Message, AppResources.INSIGHT_II, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            catch (PlatformNotSupportedException e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, AppResources.INSIGHT_II, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }
            catch (Interfaces.ConnectionFailedException e)
            {
                LogWriter.Write(LogWriter.Level.Critical, e.Message);
                System.Windows.Forms.MessageBox.Show(string.Format(CommonAppResources.CONNECT_OPERATION_FAILED, blueToothDevice.DeviceInfo.DeviceName.Trim()), AppResources.INSIGHT_II, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }
            catch (Exception e)
            {
                // Unexpected errors are logged and then rethrown to the caller.
                LogWriter.Write(e);
                throw;
            }
        }


        /// <summary>
        /// Connects to the BST and starts fetching its configuration and data log files
        /// </summary>
        /// <param name="onlineBST">BST</param>
        private bool FetchOnlineBSTFiles(BST onlineBST)
        {
            try
            {
                // _syncRoot is held for the whole method and released in finally. The other fetch
                // methods take the same lock, so fetches on different threads cannot overlap.
                Monitor.Enter(_syncRoot);
                BSTFetchConfigMissionWaitForm configFetchForm = null;

                // ConnectDevice shows its own messages, so a refusal or failure just returns false
                // and leaves the tree untouched.
                if (!ConnectDevice(onlineBST))
                {
                    return false;
                }

                // Files are fetched only when nothing is stored under this BST name; ConnectDevice
                // clears that entry on a fresh connection. _tempOnlineBST is set before the fetch
                // starts because FetchForm_OnAsyncResult reads the BST from it rather than from
                // the event.
                if (!_currentlyOpenedBSTConfigurations.ContainsKey(onlineBST.Name))
                {
                    _tempOnlineBST = onlineBST;
                    configFetchForm = new BSTFetchConfigMissionWaitForm(onlineBST.Name, this);
                    configFetchForm.OnAsyncResult += FetchForm_OnAsyncResult;
                    configFetchForm.StartOperation();
                }

                // The previous header control is removed before a new one for this device is
                // added, so headers do not pile up in the panel.
                if (splitContainerProductInfo.Panel1.Controls.Contains(actuatorHeader))
                {
                    splitContainerProductInfo.Panel1.Controls.Remove(actuatorHeader);
                }

                actuatorHeader = new UCActuatorHeaderControl(onlineBST.DeviceInfo.DeviceName);
                splitContainerProductInfo.Panel1.Controls.Add(actuatorHeader);

                // Clearing the selection and setting the same node back makes the tree treat it as
                // a new selection, so that the selection handling for this node runs again.
                TreeNode selectedBSTNodeTemp = modeTreeView.SelectedNode;
                modeTreeView.SelectedNode = null;
                modeTreeView.SelectedNode = selectedBSTNodeTemp;
                modeTreeView.SelectedNode.Expand();

            return (configFetchForm != null && !configFetchForm.ErrorWhileFetchingFiles);
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                throw;
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }
        }

        /// <summary>
        /// Handles the BST fetch form's result. For each file info in the returned metadata it adds
        /// nodes under the BST's tree node and records the mission time. It then loads the mission
        /// list and stores the recorded times under the BST name. A result that is not a
        /// ReadOnlyCollection&lt;BSTConfigMetaData&gt; skips all of this; only the finally step
        /// runs.
        /// </summary>
        void FetchForm_OnAsyncResult(object sender, AsyncOperationEventArgs e)
        {
            try
            {
                ReadOnlyCollection<BSTConfigMetaData> _bstConfigMetaDataList = e.Result as ReadOnlyCollection<BSTConfigMetaData>;
                if (_bstConfigMetaDataList == null)
                {
                    return;
                }

                // The BST comes from _tempOnlineBST, set in FetchOnlineBSTFiles. Its node, and
                // below it a child named after each file's DeviceType, must already exist, or the
                // indexers return null and the adds below throw.
                TreeNode selectedBSTNode = _bstRootNode.Nodes[_tempOnlineBST.Name];

                Dictionary<long, ConfigurationHierarchy> configHierarchyCollection = new Dictionary<long, ConfigurationHierarchy>();

                foreach (BSTConfigMetaData bstConfigMetaData in _bstConfigMetaDataList)
                {
                    foreach (BSTFileInfo currentWorkingFileInfo in bstConfigMetaData.FileInfoList)
                    {
                        string bstDatalogFileGenTime = null;

                        // Files are keyed by BST name and mission time in ticks, so a BST named
                        // BST1 with MissionTime 42 gives "BST1~42". Both id arguments of the
                        // identifiers below use this same value.
                        string bstMissionUids = _tempOnlineBST.Name + "~" + currentWorkingFileInfo.MissionTime.ToString();

                        if (currentWorkingFileInfo.DeviceType != "IQ2")
                        {
                            // Each non-IQ2 file info gets one node. Its label is the device serial
                            // number with tabs, NULs and spaces trimmed, followed by the mission
                            // time read as DateTime ticks.
                            TreeNode fileNode = new TreeNode(string.Format("{0} ({1})", currentWorkingFileInfo.DeviceSerialNumber.Trim(new char[] { '\t', '\0', ' ' }), new DateTime(currentWorkingFileInfo.MissionTime).ToString()));
                            // The node name keeps the untrimmed serial number, so lookups by name
                            // must use the raw value.
                            fileNode.Name = currentWorkingFileInfo.DeviceSerialNumber;

                            BSTConfigFileIdentifier configFileIdentifier = new BSTConfigFileIdentifier(currentWorkingFileInfo, ConfigurationType.BST, bstMissionUids, bstMissionUids);
                            configFileIdentifier.IsRootNode = true;

                            fileNode.Tag = configFileIdentifier;
                            fileNode.NodeFont = new Font(modeTreeView.Font.FontFamily, modeTreeView.Font.Size, FontStyle.Bold);
                            // The text is set again after the bold font is assigned, so the tree
                            // measures the label with that font.
                            fileNode.Text = fileNode.Text;
                            fileNode.ContextMenuStrip = bstConfigMenu;

                            selectedBSTNode.Nodes[currentWorkingFileInfo.DeviceType].Nodes.Add(fileNode);
                        }
                        else
                        {
                            // For IQ2 files the mission time becomes the timestamp shown in each
                            // file's label.
                            bstDatalogFileGenTime = new DateTime(currentWorkingFileInfo.MissionTime).ToString();

                            TreeNode bstFileTypeConfigNode = new TreeNode("Configuration Files");
                            bstFileTypeConfigNode.Name = "Configuration_Files";

                            // The two group nodes are added only once per device type node; later
                            // file infos reuse them, because the check is done by node name.
                            if (!selectedBSTNode.Nodes[currentWorkingFileInfo.DeviceType].Nodes.ContainsKey("Configuration_Files"))
                            {
                                selectedBSTNode.Nodes[currentWorkingFileInfo.DeviceType].Nodes.Add(bstFileTypeConfigNode);
                            }

                            TreeNode bstFileTypeDatalogNode = new TreeNode("DataLog Files");
                            bstFileTypeDatalogNode.Name = "DataLog_Files";
                            if (!selectedBSTNode.Nodes[currentWorkingFileInfo.DeviceType].Nodes.ContainsKey("DataLog_Files"))
                            {
                                selectedBSTNode.Nodes[currentWorkingFileInfo.DeviceType].Nodes.Add(bstFileTypeDatalogNode);
                            }

                            // Each IQ2 file goes to the configuration or the data log group
                            // according to its type, and is numbered by that group's current count
                            // plus one. With two nodes already under Configuration_Files, the next
                            // label is "Configuration File3" followed by the time in parentheses.
                            foreach (BSTFile bstFile in currentWorkingFileInfo.BSTFiles)
                            {
                                TreeNode bstFileTypeNode = null;
                                if (bstFile._bstFileType == BSTFileType.IQ2_CONFIG)
                                {
                                    bstFileTypeNode = new TreeNode(string.Format("{0}{1}({2})", "Configuration File", selectedBSTNode.Nodes[currentWorkingFileInfo.DeviceType].Nodes["Configuration_Files"].Nodes.Count + 1, bstDatalogFileGenTime));
                                    bstFileTypeNode.Name = bstFile._uniqueFileID.ToString();
                                    selectedBSTNode.Nodes[currentWorkingFileInfo.DeviceType].Nodes["Configuration_Files"].Nodes.Add(bstFileTypeNode);
                                }
                                else
                                {
                                    bstFileTypeNode = new TreeNode(string.Format("{0}{1}({2})", "DataLog File", selectedBSTNode.Nodes[currentWorkingFileInfo.DeviceType].Nodes["DataLog_Files"].Nodes.Count + 1, bstDatalogFileGenTime));
                                    bstFileTypeNode.Name = bstFile._uniqueFileID.ToString();
                                    selectedBSTNode.Nodes[currentWorkingFileInfo.DeviceType].Nodes["DataLog_Files"].Nodes.Add(bstFileTypeNode);
                                }

                                // Every file node of one file info gets an identifier built from
                                // that whole file info rather than from the single BSTFile, and
                                // each is marked as a root node.
                                BSTConfigFileIdentifier configFileIdentifier = new BSTConfigFileIdentifier(currentWorkingFileInfo, ConfigurationType.BST, bstMissionUids, bstMissionUids);
                                configFileIdentifier.IsRootNode = true;

                                bstFileTypeNode.Tag = configFileIdentifier;
                                bstFileTypeNode.NodeFont = new Font(modeTreeView.Font.FontFamily, modeTreeView.Font.Size, FontStyle.Bold);
                                bstFileTypeNode.Text = bstFileTypeNode.Text;
                                bstFileTypeNode.ContextMenuStrip = bstConfigMenu;
                            }
                        }

                        // Only mission times are recorded, each with a null value. Dictionary.Add
                        // throws on a repeated MissionTime; that error is logged and rethrown, and
                        // the BST name is then not stored in _currentlyOpenedBSTConfigurations.
                        configHierarchyCollection.Add(currentWorkingFileInfo.MissionTime, null);
                    }
                }

                // Missions are loaded after the file nodes, and the custom-mission flag they
                // report is kept in _hasCustomMissionOnBST.
                FetchOnlineBSTMissions(_tempOnlineBST, out _hasCustomMissionOnBST);
                // Add throws if the name is already stored. ConnectDevice removes it on a fresh
                // connection, and FetchOnlineBSTFiles only starts this fetch when the name is
                // absent.
                _currentlyOpenedBSTConfigurations.Add(_tempOnlineBST.Name, configHierarchyCollection);
                return;

            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
            finally
            {

                // Runs on every path, including the early return, and brings the main form forward
                // when it does not have focus.
                if (!this.Focused)
                {
                    this.BringToFront();
                }
            }
        }


        /// <summary>
        /// Fetches the available online missions from the BST and displays.
        /// </summary>
        /// <param name="onlineBST">connected online Smart BST</param>
        /// <param name="hasCustomMissionOperation">out param indicates the BST has a custom mission opeartion if set to true</param>
        private void FetchOnlineBSTMissions(BST onlineBST, out bool hasCustomMissionOperation)
        {
            // The out value is set before the try, so it is assigned even when the method fails
            // and returns early.
            hasCustomMissionOperation = false;
            try
            {
                // This is the same lock the other fetch methods use. Monitor locks are re-entrant,
                // so a caller that already holds the lock on this thread does not block here.
                Monitor.Enter(_syncRoot);

                TreeNode selectedBSTNode = _bstRootNode.Nodes[onlineBST.Name];

                TreeNode missionOpsNode = new TreeNode(CommonAppResources.MISSION_TITLE);
                missionOpsNode.Name = CommonAppResources.MISSION_TITLE;
                missionOpsNode.ContextMenuStrip = contextMenuMissions;

                // Any existing missions node is removed before a new one is added, so fetching
                // again replaces the mission list instead of adding a second one.
                if (selectedBSTNode.Nodes.ContainsKey(CommonAppResources.MISSION_TITLE))
                {
                    selectedBSTNode.Nodes[CommonAppResources.MISSION_TITLE].Remove();
                }

                selectedBSTNode.Nodes.Add(missionOpsNode);

                // Each operation from the controller is looked up among the defined missions by
                // OperationID. One with no defined match counts as custom and sets the out flag.
                foreach (MissionOperation missionOp in UIControllerSingleton.Instance.GetBSTMissionOperations())
                {
                    string missionOperation;
                    MissionOperation definedMissionOp = DefinedMissions.Instance.GetMissionOperation(missionOp.OperationID);
                    if (definedMissionOp != null)
                    {
                        missionOperation = definedMissionOp.OperationDispalyName.Trim();
                        if (missionOp.SerialNumber.Length>0)
                        {
                            missionOperation = missionOperation + " " + missionOp.SerialNumber;
                        }
                    }
                    else
                    {
                        missionOperation = missionOp.MissionTypeName.Trim();
                        hasCustomMissionOperation = true;
                    }

                    // The label actually used is the operation's own OperationDispalyName. A
                    // serial number is added to it only when that name is "Custom Mission".
                    missionOperation = missionOp.OperationDispalyName;

                    if (missionOp.SerialNumber.Length > 0 && missionOp.OperationDispalyName == "Custom Mission" )
                    {
                        missionOperation = missionOperation + " " + missionOp.SerialNumber;
                    }

                    TreeNode missionOpNode = new TreeNode(missionOperation);
                    // Nodes are named by the operation id as text, so a mission node can be found
                    // by its id.
                    missionOpNode.Name = missionOp.OperationID.ToString();

                    MissionOperationIdentifier missionOpIdentifier = new MissionOperationIdentifier(missionOp);

                    missionOpNode.ContextMenuStrip = contextMenuDeleteMission;
                    missionOpNode.Tag = missionOpIdentifier;
                    missionOpsNode.Nodes.Add(missionOpNode);
                }

                missionOpsNode.ExpandAll();

                modeTreeView.SelectedNode.Expand();
            }
            catch (Exception e)
            {
                // Errors here are logged and not rethrown, unlike in the other fetch methods. The
                // out flag keeps whatever value was set before the failure.
                LogWriter.Write(e);
                return;
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }
        }

        /// <summary>
        /// Fetches the online actuator's configuration.
        /// </summary>
        /// <param name="onlineActuator">actuator to be fetched</param>
        private void FetchOnlineActuatorConfiguration(Actuator onlineActuator)
        {
            try
            {
                Monitor.Enter(_syncRoot);

                // ConnectDevice has already shown any message, so a false result just ends the
                // fetch.
                if (!ConnectDevice(onlineActuator))
                {
                    return;
                }

                // An entry is still present only when the actuator was already connected, because
                // a fresh connection clears it. In that case the old tree and the active hierarchy
                // are dropped before fetching again.
                if (_currentlyOpenedOnlineActuatorConfigurations.ContainsKey(onlineActuator.SerialNo))
                {
                    RemoveActuatorConfiguration(onlineActuator);
                    _currActiveConfigHierarchy = null;
                }

                ConfigurationHierarchy configurationHierarchy = null;

                // The boot loader flag found at connect time is passed to the fetch form.
                FetchOnlineConfigForm fetchOnlineConfigForm = new FetchOnlineConfigForm(onlineActuator.SerialNo,_isInBootLoaderMode, this);
                fetchOnlineConfigForm.OnAsyncResult += ConfigurationFetch_OnAsyncResult;
                fetchOnlineConfigForm.StartOperation();

                // Blocks until _configFetchEvent is signalled; the result is then read from
                // _tempConfigHierarchy, so whatever signals the event must have stored the result
                // first. A null result leaves the tree unchanged, and the method only expands the
                // selected node.
                _configFetchEvent.WaitOne();


                if (_tempConfigHierarchy != null)
                {
                    configurationHierarchy = _tempConfigHierarchy;
                    // The indexer adds or replaces the entry for this serial number.
                    _currentlyOpenedOnlineActuatorConfigurations[onlineActuator.SerialNo] = configurationHierarchy;

                    List<TreeNode> dataLoggerSectionNodes = new List<TreeNode>();

                    // The helper also returns the data logger section nodes, which get the reload
                    // menu.
                    TreeNode onlineConfigTreeNode = TreeNodeUtil.GetOnlineConfigurationNode(onlineActuator, configurationHierarchy, onlineActuator.SerialNo, out dataLoggerSectionNodes);
                    foreach (TreeNode node in dataLoggerSectionNodes)
                    {
                        node.ContextMenuStrip = contextMenuStripReload;
                    }

                    modeTreeView.SuspendLayout();
                    // The group node must already exist under the actuator type and serial number.
                    // It takes over the text, tag and menu of the built node, and the built node's
                    // children are moved under it, so the existing node keeps its place in the
                    // tree.
                    TreeNode actGroupNode = _onlineActuatorHeadNode.Nodes[onlineActuator.ActuatorType].Nodes[onlineActuator.SerialNo];

                    actGroupNode.Text = onlineConfigTreeNode.Text;
                    actGroupNode.Tag = onlineConfigTreeNode.Tag;
                    actGroupNode.ContextMenuStrip = connectedDeviceMenu;

                    foreach (TreeNode node in onlineConfigTreeNode.Nodes)
                    {
                        actGroupNode.Nodes.Add(node);
                    }
                    modeTreeView.ResumeLayout();

                    if (splitContainerProductInfo.Panel1.Controls.Contains(actuatorHeader))
                    {
                        splitContainerProductInfo.Panel1.Controls.Remove(actuatorHeader);
                    }

                    actuatorHeader = new UCActuatorHeaderControl(configurationHierarchy.ConfigurationModel);
                    splitContainerProductInfo.Panel1.Controls.Add(actuatorHeader);

                    // The fetched hierarchy becomes the active one only after the tree and the
                    // header are updated.
                    _currActiveConfigHierarchy = configurationHierarchy;
                }

                modeTreeView.SelectedNode.Expand();
            }
            catch (UnknownActuatorTypeException e)
            {
                // Every failure in this method disconnects through the parameterless
                // DisconnectDevice. Known configuration errors show a message; any other error is
                // logged and rethrown after disconnecting.
                System.Windows.Forms.MessageBox.Show(e.Message, AppResources.INSIGHT_II, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                DisconnectDevice();
            }
            catch (ConfigProviderCreationFailedException e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, AppResources.INSIGHT_II, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                DisconnectDevice();
            }
            catch (ConfigHeaderCreationFailedException)
            {
                System.Windows.Forms.MessageBox.Show(CommonAppResources.CONFIG_CREATION_FAILED, AppResources.INSIGHT_II, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                DisconnectDevice();
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                DisconnectDevice();
                throw;
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }
        }


        /// <summary>
        /// Extracts the archive at InputPathOfZipFile into adfFilePath, creating the folder when it
        /// is missing. Files that already exist are deleted and written again. On any failure it
        /// shows a message and returns false. A missing archive extracts nothing, and true is still
        /// returned.
        /// </summary>
        private bool UnZipFile(string InputPathOfZipFile, string adfFilePath)
        {
            bool uzipFlag = true;


            try
            {
                if (File.Exists(InputPathOfZipFile))
                {
                    if (!Directory.Exists(adfFilePath))
                    {
                        Directory.CreateDirectory(adfFilePath);
                    }

                    try
                    {
                    DirectoryInfo dirInfo = new System.IO.DirectoryInfo(adfFilePath);
                    System.Security.AccessControl.DirectorySecurity dirSecurity = dirInfo.GetAccessControl();
                    // Grants the current user full control through an object-inherit, inherit-only
                    // rule, so the rule applies to files created in the folder rather than to the
                    // folder itself.
                    dirSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(System.Security.Principal.WindowsIdentity.GetCurrent().User, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.ObjectInherit, System.Security.AccessControl.PropagationFlags.InheritOnly, System.Security.AccessControl.AccessControlType.Allow));
                    Directory.SetAccessControl(adfFilePath, dirSecurity);
                    }
                    catch (PlatformNotSupportedException)
                    {
                        // Mono keeps no access-control lists: the folder keeps the user's own rights.
                    }

                    using (ZipFile zip = new ZipFile(File.OpenRead(InputPathOfZipFile)))
                    {
                        // The password is set before the entries are read, so that encrypted
                        // entries can be opened.
                        zip.Password = GlobalConstants.ADF_STORE_ZIP_PASSWORD;
                        foreach (ZipEntry theEntry in zip)
                        {
                            if (theEntry.IsFile)
                            {
                                if (theEntry.Name != "")
                                {
                                    // Each entry name goes through GetExtractionPath, which throws
                                    // for names that resolve outside the folder. That throw
                                    // reaches the general handler below, so extraction stops with
                                    // the failure message, and files already written stay in
                                    // place.
                                    string destFile = GetExtractionPath(adfFilePath, theEntry.Name);
                                    if (File.Exists(destFile))
                                    {
                                        File.Delete(destFile);
                                    }

                                    using (FileStream streamWriter = File.Create(destFile))
                                    {
                                        Stream zipStream = zip.GetInputStream(theEntry);
                                        // An entry of size 0 still produces an empty file, because
                                        // the file is created before this check.
                                        if (theEntry.Size > 0)
                                        {
                                            byte[] buffer = new byte[4096];
                                            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
                                        }
                                        streamWriter.Close();
                                    }
                                }
                            }
                            else if (theEntry.IsDirectory)
                            {
                                string destDirectory = GetExtractionPath(adfFilePath, theEntry.Name);
                                if (!Directory.Exists(destDirectory))
                                {
                                    Directory.CreateDirectory(destDirectory);
                                }
                            }
                        }
                        zip.Close();
                    }
                }
            }
            catch (System.UnauthorizedAccessException)
            {
                // Access denied anywhere during extraction is reported as a lack of administrator
                // rights.
                uzipFlag = false;
                System.Windows.Forms.MessageBox.Show(CommonAppResources.ADF_INSTALL_FAIL_NO_ADMIN_CREDENTIALS, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                uzipFlag = false;
                System.Windows.Forms.MessageBox.Show(string.Format(CommonAppResources.ADF_INSTALL_FAIL, CommonAppResources.INVALID_ADF_ZIP_FILE), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return uzipFlag;
        }

        // resolves an archive entry name below the extraction folder
        private static string GetExtractionPath(string baseFolder, string entryName)
        {
            // Returns the full path of an entry under baseFolder and throws when the path would
            // lie outside it. The base gets a trailing separator so that a sibling folder such as
            // C:\adf2 does not count as inside C:\adf. With base C:\adf, entry sub\a.txt gives
            // C:\adf\sub\a.txt, while ..\a.txt resolves to C:\a.txt and throws
            // InvalidDataException. The comparison ignores case.
            string basePath = Path.GetFullPath(baseFolder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            string fullPath = Path.GetFullPath(baseFolder + Path.DirectorySeparatorChar.ToString() + entryName);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Archive entry lies outside the target folder.");
            }

            return fullPath;
        }


        /// <summary>
        /// Zip the ICF and DataLog files to create IDF file
        /// </summary>
        /// <param name="idfOutputPath">folder the IDF file is written to</param>
        /// <param name="idfFileName">IDF file name without extension</param>
        /// <param name="icfFilePath">configuration file to pack</param>
        /// <param name="dlfFilePath">data log file to pack, if present</param>
        private string CreateIdfFile(string idfOutputPath, string idfFileName, string icfFilePath, string dlfFilePath)
        {
            // The path starts empty, so a failure while the zip is being built returns an empty
            // string.
            string idfFilePath = string.Empty;
            try
            {
                // The zip is built in a temporary folder and then moved to idfOutputPath with the
                // .idf extension, replacing any file of that name there.
                string zipTempPath = CreateTempFolder();
                string zipFullName = Path.Combine(zipTempPath, idfFileName + ".zip");
                if (File.Exists(zipFullName))
                {
                    File.Delete(zipFullName);
                }
                ZipOutputStream zipOut = new ZipOutputStream(File.Create(zipFullName));
                zipOut.SetLevel(3); //1-9 1=lowest 9=highest compression

                AddFileToZip(icfFilePath, zipOut);
                // The data log file is optional and is packed only when it exists; the
                // configuration file is always packed.
                if (File.Exists(dlfFilePath))
                {
                    AddFileToZip(dlfFilePath, zipOut);
                }

                zipOut.IsStreamOwner = true;    //Closing the zip stream closes the file stream too
                zipOut.Close();

                idfFilePath = Path.Combine(idfOutputPath, idfFileName + ".idf");
                if (File.Exists(idfFilePath))
                {
                    File.Delete(idfFilePath);
                }
                File.Move(zipFullName, idfFilePath);
                // Reached only after a successful move, so a failure earlier leaves the temporary
                // folder in place.
                CleanupZipTemp(zipTempPath);
            }
            catch (UnauthorizedAccessException)
            {
                // Failures are shown as messages and not rethrown; the caller only sees the
                // returned path.
                System.Windows.Forms.MessageBox.Show("File Access denied.", "Access Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("IDF Five Save Error", "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return idfFilePath;
        }

        // adds a file to the zip stream
        private void AddFileToZip(string filename, ZipOutputStream zipStream)
        {
            FileInfo fileInfo = new FileInfo(filename);

            // Only the file name is kept, so every entry sits at the zip root, and two inputs with
            // the same name in different folders get the same entry name.
            ZipEntry entry = new ZipEntry(ZipEntry.CleanName(Path.GetFileName(filename)));
            entry.DateTime = fileInfo.LastWriteTime;
            // The entry records the file's last write time and its length before PutNextEntry
            // writes the entry header.
            entry.Size = fileInfo.Length;

            zipStream.PutNextEntry(entry);

            byte[] buffer = new byte[4096];

            using (FileStream fs = File.OpenRead(filename))
            {
                ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(fs, zipStream, buffer);
            }

            zipStream.CloseEntry();
        }

        private void CleanupZipTemp(string tempPath)
        {
            try
            {
                // Best effort: any error while deleting the folder is ignored.
                Directory.Delete(tempPath, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fetches the offline configuration from the configuration file.
        /// </summary>
        public void FetchOfflineConfiguration(string acfToOpen)
        {
            try
            {
                // Opens an offline configuration file under the shared lock. It adds the file's
                // node under the offline head node by actuator type, then makes the configuration
                // active and selects its node. An empty path does nothing, and a path that is
                // already open only shows a message.
                Monitor.Enter(_syncRoot);

                if (acfToOpen != string.Empty)
                {
                    string fileName = Path.GetFileName(acfToOpen);
                    string tagName = Path.GetFileNameWithoutExtension(acfToOpen);

                    // Open files are keyed by the path exactly as passed in.
                    if (_currentlyOpenedOfflineConfigFiles.ContainsKey(acfToOpen))
                    {
                        System.Windows.Forms.MessageBox.Show(string.Format(CommonAppResources.FILE_NAME_ALREADY_OPEN, fileName), AppResources.INSIGHT_II, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                    else
                    {
                        ConfigurationHierarchy configurationHierarchy = null;

                        FetchOfflineConfigForm fetchOfflineConfigForm = new FetchOfflineConfigForm(acfToOpen, this);
                        fetchOfflineConfigForm.OnAsyncResult += ConfigurationFetch_OnAsyncResult;
                        fetchOfflineConfigForm.StartOperation();

                        // Waits the same way as the online fetch; a null result adds nothing to
                        // the tree.
                        _configFetchEvent.WaitOne();

                        configurationHierarchy = _tempConfigHierarchy;


                        TreeNode fetchedNode = null;

                        if (configurationHierarchy != null)
                        {
                            fetchedNode = TreeNodeUtil.GetOfflineConfigurationNode(configurationHierarchy, acfToOpen);
                            fetchedNode.Name = acfToOpen;
                            fetchedNode.Text = tagName;
                            fetchedNode.ContextMenuStrip = offlineConfigMenu;
                            // The node for the ADF's actuator type must already exist under the
                            // offline head node, or the indexer returns null and the add throws.
                            _offlineActuatorHeadNode.Nodes[configurationHierarchy.ConfigurationModel.ADFInfo.ActuatorType].Nodes.Add(fetchedNode);

                            // The map is filled only after the node is added, so a failed add
                            // leaves the file unregistered and it can be opened again.
                            _currentlyOpenedOfflineConfigFiles[acfToOpen] = configurationHierarchy;

                            if (splitContainerProductInfo.Panel1.Controls.Contains(actuatorHeader))
                            {
                                splitContainerProductInfo.Panel1.Controls.Remove(actuatorHeader);
                            }

                            actuatorHeader = new UCActuatorHeaderControl(configurationHierarchy.ConfigurationModel);
                            splitContainerProductInfo.Panel1.Controls.Add(actuatorHeader);

                            _currActiveConfigHierarchy = configurationHierarchy;

                            modeTreeView.SelectedNode = _offlineActuatorHeadNode;

                            if (fetchedNode != null)
                            {
                                if (!fetchedNode.Parent.IsExpanded)
                                {
                                    fetchedNode.Parent.Expand();
                                }

                                fetchedNode.ExpandAll();
                            }
                            modeTreeView.SelectedNode = fetchedNode;
                        }
                    }
                }
            }
            catch (UnknownActuatorTypeException e)
            {
                // Known configuration errors are shown to the user and not rethrown; nothing is
                // added for the file.
                System.Windows.Forms.MessageBox.Show(e.Message, AppResources.INSIGHT_II, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (ConfigProviderCreationFailedException e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, AppResources.INSIGHT_II, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (ConfigHeaderCreationFailedException)
            {
                System.Windows.Forms.MessageBox.Show(CommonAppResources.CONFIG_CREATION_FAILED, AppResources.INSIGHT_II, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (Exception e)
            {
                // Unexpected errors are logged and rethrown, and the finally block still releases
                // the lock.
                LogWriter.Write(e);
                throw;
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }
        }
    }
}
