/*
 * Handles the main form's menu, toolbar, context-menu and tree-view events: deleting and editing
 * missions on a connected BST, removing offline configurations and firmware, opening help, closing
 * the form, and retrieving configuration files from a BST. Most handlers act on
 * modeTreeView.SelectedNode and choose their action from the type of object stored in that node's
 * Tag, so the right-click handler selects the clicked node before its context menu opens. Shared
 * form state ties the handlers together: _currentlyConnectedBTDevice decides which device
 * operations are allowed, _currActiveConfigHierarchy holds the configuration in view, and
 * _currentlyOpenedBSTConfigurations caches retrieved BST files by device ID and file ID.
 * Retrieving a BST file starts an asynchronous fetch form and then blocks on _configFetchEvent
 * before it reads the fetched result. EnableDisableMenu sets the enabled state of menu and toolbar
 * items from the login level and the kind of device connected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Configuration;
using System.Net.NetworkInformation;

using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.SubscriptionManager;
using Dorrero.InsightII.FirmwareManager;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.Utilities;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraVerticalGrid.Rows;
using ICSharpCode.SharpZipLib.Zip;
using FileMode = System.IO.FileMode;
using Path = System.IO.Path;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    public partial class MainForm : DevExpress.XtraEditors.XtraForm
    {
        #region Event Handlers
        private void DeleteMissionMenuItem_Click(object sender, EventArgs e)
        {
            // The selected mission node sits two levels below its device node, so the
            // grandparent's Tag names the BST that owns the mission; a mission from any BST other
            // than the connected one is refused.
            if (modeTreeView.SelectedNode.Parent.Parent.Tag is BTDeviceNodeIdentifier &&
                (modeTreeView.SelectedNode.Parent.Parent.Tag as BTDeviceNodeIdentifier).Device != _currentlyConnectedBTDevice)
            {
                MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.MISSION_BST_DISCONNECTED, (modeTreeView.SelectedNode.Parent.Parent.Tag as BTDeviceNodeIdentifier).Device.Name.Trim()));
                return;
            }

            // The selected node's Tag is taken to be a MissionOperationIdentifier; the mission
            // operation it wraps supplies both the permission check and the values for the
            // comparison string.
            MissionOperation missionOperation = (modeTreeView.SelectedNode.Tag as MissionOperationIdentifier).BSTMissionOperation;
            // Login level and permission are compared by their integer values: with a user level
            // of 1 and an operation permission of 2 the deletion is refused, while equal values
            // allow it.
            if ((int)Dorrero.InsightII.Utilities.GlobalConstants.CURRENT_USER_LOGIN_LEVEL < (int)missionOperation.Permission)
            {
                MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.MISSION_DELETE_DENIED, (modeTreeView.SelectedNode.Parent.Parent.Tag as BTDeviceNodeIdentifier).Device.Name.Trim()), Dorrero.InsightII.Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The comparison string joins the operation ID, the trimmed serial number and, when
            // present, the actuator types rendered by CustomBitConverter; for example, ID 3 with
            // serial " AB12 " gives "3AB12" before any actuator-type text.
            string comparisonString = string.Empty;
            if (missionOperation.ActuatorTypes != null)
            {
                // The concatenated text is passed to string.Format as the format string itself,
                // with no arguments.
                comparisonString = string.Format((missionOperation.OperationID.ToString() + missionOperation.SerialNumber.Trim() + CustomBitConverter.ToString(missionOperation.ActuatorTypes)));
            }
            else
            {
                comparisonString = string.Format((missionOperation.OperationID.ToString() + missionOperation.SerialNumber.Trim()));
            }

            // The wait form receives the operation, the comparison string and this form as owner;
            // the mission list is refreshed only when it raises OnAsyncResult.
            BSTMissionDeleteWriteWaitForm deleteWaitForm = new BSTMissionDeleteWriteWaitForm(missionOperation, comparisonString, true, this);
            deleteWaitForm.OnAsyncResult += DeleteMission_OnAsyncResult;
            deleteWaitForm.StartOperation();
        }

        /// <summary>
        /// Runs after the asynchronous delete finishes and reloads the connected BST's missions
        /// whatever the outcome, which also refreshes _hasCustomMissionOnBST.
        /// </summary>
        private void DeleteMission_OnAsyncResult(object sender, AsyncOperationEventArgs e)
        {
            try
            {
                FetchOnlineBSTMissions(_currentlyConnectedBTDevice as BST, out _hasCustomMissionOnBST);
            }
            finally
            {
                // Placed in finally so that the form comes back to the front even when re-reading
                // the missions throws.
                if (!this.Focused)
                {
                    this.BringToFront();
                }
            }
        }

        /// <summary>
        /// Zero-thrust calibration only reports that the feature is unsupported; the menu item's
        /// enabled state is still set by EnableDisableMenu.
        /// </summary>
        private void ZeroThrustToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Dorrero.Resources.CommonAppResources.FEATURE_NOT_SUPPORTED, Dorrero.Resources.CommonAppResources.ZERO_THRUST_CALIBRATION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        /// <summary>
        /// The context-menu and main-menu entries below forward their sender and arguments
        /// unchanged to the handler of the matching menu or toolbar item.
        /// </summary>
        private void NewConfigContextMenu_Click(object sender, EventArgs e)
        {
            NewConfigToolStripMenuItem_Click(sender, e);
        }

        private void OpenConfigContextMenu_Click(object sender, EventArgs e)
        {
            OpenConfigToolStripMenuItem_Click(sender, e);
        }

        private void NewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewConfigToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// All offline configurations and firmware from the tree view and delete offline files from setting folder.
        /// </summary>
        private void RemoveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //clear off the nodes for all configuration headers
            foreach (TreeNode headerNode in modeTreeView.SelectedNode.Nodes[0].Nodes)
            {
                // Removes every offline configuration and firmware entry under the selected node,
                // whose first child holds the configuration header nodes and whose second child
                // holds the firmware nodes, so the selected node must have at least two children.
                foreach (TreeNode configNode in headerNode.Nodes)
                {
                    // The first configuration node without a ConfigNodeIdentifier tag ends the
                    // whole handler, leaving the remaining headers and every firmware node in
                    // place.
                    if (configNode.Tag == null || !(configNode.Tag is ConfigNodeIdentifier))
                    {
                        return;
                    }
                    // The configuration is identified by its node name together with its header
                    // node's name.
                    RemoveOfflineConfiguration(configNode.Name, configNode.Parent.Name);
                }
                // The child nodes are cleared only after all their offline configurations have
                // been removed.
                headerNode.Nodes.Clear();
            }

            //all firmware nodes
            TreeNode firmwareHeaderNode = modeTreeView.SelectedNode.Nodes[1];
            {
                // Firmware nodes are collected during the loop and removed afterwards, so the node
                // collection is not changed while it is being enumerated.
                List<TreeNode> firmwareToRemove = new List<TreeNode>();
                foreach (TreeNode removeFirmwareNode in firmwareHeaderNode.Nodes)
                {
                    // Nodes without a firmware tag remain in the list and are still removed from
                    // the tree, even though RemoveFirmwareNode deletes no file for them.
                    RemoveFirmwareNode(removeFirmwareNode);
                    firmwareToRemove.Add(removeFirmwareNode);
                }

                foreach (TreeNode removeFirmwareNode in firmwareToRemove)
                {
                    firmwareHeaderNode.Nodes.Remove(removeFirmwareNode);
                }
            }
        }

        /// <summary>
        /// Deletes the offline firmware named by the node; the Tag check means only nodes tagged
        /// with a FirmwareNodeIdentifier lead to a call to RemoveFirmware.
        /// </summary>
        private void RemoveFirmwareNode(TreeNode firmwareNode)
        {
            //remove the offline firmware from the setting folder.
            if (firmwareNode.Tag == null || !(firmwareNode.Tag is FirmwareNodeIdentifier))
            {
                return;
            }
            RemoveFirmware(firmwareNode.Name);
        }

        /// <summary>
        /// Enable/Disable Tool Menu based on User Login Level
        /// </summary>
        private void EnableDisableMenu(LoginLevel insightLogin)
        {
            //Check Context for Online Actuator to enable read config.
            if (_currentlyConnectedBTDevice != null &&
                _currentlyConnectedBTDevice is Actuator)
            {
                // Read Configuration is offered only while the connected device is an Actuator;
                // any other device, or none, disables it.
                tbReadConfiguration.Enabled = true;
            }
            else
            {
                tbReadConfiguration.Enabled = false;
            }

            //check the Tag of the selected node to determine if Save-As can be enabled
            TreeNode curNode = modeTreeView.SelectedNode;

            if (curNode != null && curNode.Tag != null)
            {
                // Because && binds tighter than ||, this reads as (offline configuration node
                // exactly two levels below the offline actuator head) or (online actuator node
                // whose actuator is connected); with the head at level 1, an offline configuration
                // node qualifies only at level 3.
                if ((curNode.Tag is ConfigNodeIdentifier) &&
                     (((ConfigNodeIdentifier)curNode.Tag).RootConfigNodeType == ConfigurationType.Offline &&
                      curNode.Level - _offlineActuatorHeadNode.Level - 2 == 0)
                         ||
                     (curNode.Tag is OnlineActuatorConfigNodeIdentifier &&
                         (curNode.Tag as OnlineActuatorConfigNodeIdentifier).OnlineActuator.IsConnected))
                {
                    // Save As is only ever switched on here; when the check fails, both items keep
                    // the state they already had.
                    saveAsToolStripMenuItem.Enabled = true;
                    tbSaveASConfiguration.Enabled = true;
                }
            }

            // Save needs a configuration node and a control loaded in the configuration panel's
            // second pane.
            if (curNode != null && curNode.Tag != null && curNode.Tag is ConfigNodeIdentifier && splitTitleConfig.Panel2.Controls.Count > 0)
            {
                saveToolStripMenuItem.Enabled = true;
                tbsave.Enabled = true;
            }
            else
            {
                // Only the menu Save item is disabled on this path; tbsave keeps its current
                // state.
                saveToolStripMenuItem.Enabled = false;
            }

            // Each level sets the same group of items so that no state is carried over from a
            // previous login.
            switch (insightLogin)
            {
                // Engineer and administrator levels share one branch, and a level matched by no
                // case below changes none of these items.
                case LoginLevel.DorreroEngineer:
                case LoginLevel.Administrator:
                    openFirmwareToolStripMenuItem.Enabled = true;
                    openFirmwareContextMenu.Enabled = true;
                    uploadConfigurationContextMenu.Enabled = true;
                    uploadFirmwareContextMenu.Enabled = true;
                    // This branch tests only for null, so every connected device type takes the
                    // else path, not only actuators.
                    if (_currentlyConnectedBTDevice == null)
                    {
                        //Main Menu
                        cPChatToolStripMenuItem.Enabled = false;
                        viewerToolStripMenuItem.Enabled = false;
                        userToolStripMenuItem.Enabled = false;
                        serviceEngineerToolStripMenuItem.Enabled = false;
                        zeroThrustToolStripMenuItem.Enabled = false;
                        sensorCalibrationToolStripMenuItem.Enabled = false;

                        //Toolbar
                        tbSend.Enabled = true;
                        changeActuatorPasswordToolStripMenuItem.Enabled = false;                                                
                    }
                    else    //Actuator
                    {
                        //Main Menu
                        cPChatToolStripMenuItem.Enabled = true;
                        viewerToolStripMenuItem.Enabled = true;
                        userToolStripMenuItem.Enabled = true;
                        serviceEngineerToolStripMenuItem.Enabled = true;
                        zeroThrustToolStripMenuItem.Enabled = true;
                        sensorCalibrationToolStripMenuItem.Enabled = true;
                        changeActuatorPasswordToolStripMenuItem.Enabled = true;

                        //Toolbar
                        if (UIControllerSingleton.Instance.CurrentView != null &&
                            UIControllerSingleton.Instance.CurrentView.ConfigModelCreationMode == ModelCreationMode.Online)
                        {
                            tbSend.Enabled = true;
                        }
                        else
                        {
                            tbSend.Enabled = false;
                        }
                    }
                    break;

                case LoginLevel.ServiceEngineer:
                    openFirmwareToolStripMenuItem.Enabled = true;
                    openFirmwareContextMenu.Enabled = true;
                    uploadConfigurationContextMenu.Enabled = true;
                    uploadFirmwareContextMenu.Enabled = true;
                    // From this level down, the device-dependent items are enabled only when the
                    // connected device is an Actuator.
                    if (_currentlyConnectedBTDevice == null || !(_currentlyConnectedBTDevice is Actuator))
                    {
                        //Main Menu
                        cPChatToolStripMenuItem.Enabled = false;
                        viewerToolStripMenuItem.Enabled = false;
                        userToolStripMenuItem.Enabled = false;
                        serviceEngineerToolStripMenuItem.Enabled = false;
                        zeroThrustToolStripMenuItem.Enabled = false;
                        sensorCalibrationToolStripMenuItem.Enabled = false;

                        //Toolbar
                        tbSend.Enabled = false;
                        changeActuatorPasswordToolStripMenuItem.Enabled = false;                        
                    }
                    else    //Actuator
                    {
                        //Main Menu
                        cPChatToolStripMenuItem.Enabled = false;
                        viewerToolStripMenuItem.Enabled = true;
                        userToolStripMenuItem.Enabled = true;
                        serviceEngineerToolStripMenuItem.Enabled = true;
                        zeroThrustToolStripMenuItem.Enabled = true;
                        sensorCalibrationToolStripMenuItem.Enabled = true;
                        changeActuatorPasswordToolStripMenuItem.Enabled = true;

                        //Toolbar
                        if (UIControllerSingleton.Instance.CurrentView != null &&
                            UIControllerSingleton.Instance.CurrentView.ConfigModelCreationMode == ModelCreationMode.Online)
                        {
                            tbSend.Enabled = true;
                        }
                        else
                        {
                            tbSend.Enabled = false;
                        }
                    }
                    break;

                // Users may upload configurations but cannot open or upload firmware, and once an
                // actuator is connected they get only the viewer, user and password-change items.
                case LoginLevel.User:
                    openFirmwareToolStripMenuItem.Enabled = false;
                    openFirmwareContextMenu.Enabled = false;
                    uploadConfigurationContextMenu.Enabled = true;
                    uploadFirmwareContextMenu.Enabled = false;
                    if (_currentlyConnectedBTDevice == null || !(_currentlyConnectedBTDevice is Actuator))
                    {
                        //Main Menu
                        cPChatToolStripMenuItem.Enabled = false;
                        viewerToolStripMenuItem.Enabled = false;
                        userToolStripMenuItem.Enabled = false;
                        serviceEngineerToolStripMenuItem.Enabled = false;
                        zeroThrustToolStripMenuItem.Enabled = false;
                        sensorCalibrationToolStripMenuItem.Enabled = false;

                        //Toolbar
                        tbSend.Enabled = false;
                        changeActuatorPasswordToolStripMenuItem.Enabled = false;                                                
                    }
                    else    //Actuator
                    {
                        //Main Menu
                        cPChatToolStripMenuItem.Enabled = false;
                        viewerToolStripMenuItem.Enabled = true;
                        userToolStripMenuItem.Enabled = true;
                        serviceEngineerToolStripMenuItem.Enabled = false;
                        zeroThrustToolStripMenuItem.Enabled = false;
                        sensorCalibrationToolStripMenuItem.Enabled = false;
                        changeActuatorPasswordToolStripMenuItem.Enabled = true;

                        //Toolbar
                        if (UIControllerSingleton.Instance.CurrentView != null &&
                            UIControllerSingleton.Instance.CurrentView.ConfigModelCreationMode == ModelCreationMode.Online)
                        {
                            tbSend.Enabled = true;
                        }
                        else
                        {
                            tbSend.Enabled = false;
                        }
                    }
                    break;

                // Viewers can upload nothing and can never enable Send, whatever the current
                // view's mode.
                case LoginLevel.Viewer:
                    openFirmwareToolStripMenuItem.Enabled = false;
                    openFirmwareContextMenu.Enabled = false;
                    uploadConfigurationContextMenu.Enabled = false;
                    uploadFirmwareContextMenu.Enabled = false;
                    if (_currentlyConnectedBTDevice == null || !(_currentlyConnectedBTDevice is Actuator))
                    {
                        //Main Menu
                        cPChatToolStripMenuItem.Enabled = false;
                        viewerToolStripMenuItem.Enabled = false;
                        userToolStripMenuItem.Enabled = false;
                        serviceEngineerToolStripMenuItem.Enabled = false;
                        zeroThrustToolStripMenuItem.Enabled = false;
                        sensorCalibrationToolStripMenuItem.Enabled = false;

                        //Toolbar
                        tbSend.Enabled = false;
                        changeActuatorPasswordToolStripMenuItem.Enabled = false;
                    }
                    else //Actuator
                    {
                        //Main Menu
                        cPChatToolStripMenuItem.Enabled = false;
                        viewerToolStripMenuItem.Enabled = true;
                        userToolStripMenuItem.Enabled = false;
                        serviceEngineerToolStripMenuItem.Enabled = false;
                        zeroThrustToolStripMenuItem.Enabled = false;
                        sensorCalibrationToolStripMenuItem.Enabled = false;
                        changeActuatorPasswordToolStripMenuItem.Enabled = true;

                        //Toolbar
                        tbSend.Enabled = false;
                    }
                    break;
            }
        }
        #endregion

        private void ToolStripStatusPrivilegeLevel_Click(object sender, EventArgs e)
        {
            // Forwards with null sender and arguments, so the privilege-change handler must not
            // rely on either.
            ChangePrivilegeToolStripMenuItem_Click(null, null);
        }

        /// <summary>
        /// Sensor calibration only reports that the feature is unsupported.
        /// </summary>
        private void SensorCalibrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Dorrero.Resources.CommonAppResources.FEATURE_NOT_SUPPORTED, Dorrero.Resources.CommonAppResources.SENSOR_CALIBRATION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        private void ExportConfigurationContextMenu_Click_1(object sender, EventArgs e)
        {
            ConfigurationToolStripMenuItem_Click(sender, e);
        }

        private void ExportConfigurationAndDataLogsContextMenu_Click(object sender, EventArgs e)
        {
            ConfigurationAndDataLogToolStripMenuItem_Click(sender, e);
        }

        private void exportConfigContextMenu_Click(object sender, EventArgs e)
        {
            // Unlike the other export forwarders, this one passes null instead of its own sender
            // and arguments.
            ConfigurationToolStripMenuItem_Click(null, null);
        }

        private void exportConfigLogsContextMenu_Click(object sender, EventArgs e)
        {
            ConfigurationAndDataLogToolStripMenuItem_Click(sender, e);
        }

        private void InsightIIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //store the current values for help provider
            string currentHelpNamespace = this.appHelpProvider.HelpNamespace;
            // The help string is read only when a help namespace is set, so that it can be
            // restored after the application help has been shown.
            string currentHelpString = string.Empty;
            if (!string.IsNullOrEmpty(currentHelpNamespace))
            {
                // Captures the form's current help string before SetHelpProviderInfo points the
                // provider at the application help file.
                currentHelpString = this.appHelpProvider.GetHelpString(this);
            }

            //set the new values for help provider
            SetHelpProviderInfo(GetAppHelpFileName(), string.Empty);

            //show help
            SendKeys.SendWait("{F1}");

            //set the original values for help provider
            if (_currActiveConfigHierarchy != null && !string.IsNullOrEmpty(currentHelpNamespace))
            {
                // After SendWait has delivered the F1 key, the previous help namespace, navigator
                // and topic are restored, but only while a configuration is active and a namespace
                // was set before; otherwise the provider keeps pointing at the application help.
                appHelpProvider.ResetShowHelp(this);
                appHelpProvider.HelpNamespace = currentHelpNamespace;
                appHelpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
                appHelpProvider.SetShowHelp(this, true);
                appHelpProvider.SetHelpString(this, currentHelpString);
                appHelpProvider.SetHelpKeyword(this, currentHelpString);
            }
        }

        private void ActuatorHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the help provider's current settings, so it shows the actuator help set for the
            // active configuration; Send, unlike SendWait, does not wait for the key to be
            // processed.
            SendKeys.Send("{F1}");
        }

        private void AboutUsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opened modally, so the main form cannot be used until the About box is closed.
            AboutInsightII ai = new AboutInsightII();
            ai.ShowDialog();
        }

        #region Event Handlers
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                //Save the Currently Open IDF
                if (UIControllerSingleton.Instance.CurrentView != null 
                    && UIControllerSingleton.Instance.CurrentView.IsViewDirty())
                {
                    // Yes saves and then lets the close continue, No closes without saving, and
                    // Cancel keeps the form open.
                    DialogResult result = MessageBox.Show(Dorrero.Resources.CommonAppResources.UNSAVED_MB_MSG, Dorrero.Resources.CommonAppResources.UNSAVED_MB_TITLE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (result == DialogResult.Yes)
                    {
                        // Cancel is set before saving and cleared only after both save steps
                        // succeed, so an exception from either leaves the close cancelled and
                        // reports it through the catch blocks below.
                        e.Cancel = true;
                        UIControllerSingleton.Instance.CurrentView.Save();
                        SaveCurrentIdf();
                        e.Cancel = false;
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }

                // Display settings are written on every close attempt, including one the user
                // cancels.
                SettingsManager.Settings currentSettings = new SettingsManager.Settings();
                currentSettings.ListViewDisplayMode = this.allSetEventsToolStripMenuItem.Checked;
                currentSettings.TraceViewDisplayMode = this.pointsAroundMidToolStripMenuItem.Checked;
                SettingsManager.SetSettings(currentSettings);
            }
            catch (UnauthorizedAccessException)
            {
                // Access-denied and missing-file errors are reported but not rethrown; if they
                // occur during the save, the close stays cancelled.
                MessageBox.Show(Dorrero.Resources.CommonAppResources.FILE_ACCESS_DENIED, Dorrero.InsightII.Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (FileNotFoundException fnfex)
            {
                MessageBox.Show(fnfex.Message, Dorrero.InsightII.Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Any other exception is logged and rethrown.
                LogWriter.Write(ex);
                throw;
            }
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TbPrint_Click(sender, e);
        }
        #endregion

        #region Tree View Events
        /// <summary>
        /// This event handler is used to select a treeview item on right by mouse click and also displays the context menu 
        /// based on the selected treeview node
        /// </summary>
        private void ModeTreeView_MouseUp(object sender, MouseEventArgs e)
        {
            //display the context menu for tree node by mouse right click
            if (e.Button == MouseButtons.Right)
            {
                // On a right click, selects the node under the cursor and shows that node's own
                // context menu, so that menu handlers reading SelectedNode act on the clicked
                // node.
                TreeViewHitTestInfo tvhit = modeTreeView.HitTest(e.X, e.Y);
                if (tvhit.Node != null)
                {
                    modeTreeView.SelectedNode = tvhit.Node;
                    if (tvhit.Node.Tag != null)
                    {
                        // Runs before the menu is shown so the menu can be adjusted for online
                        // device nodes; nodes without a Tag skip this step.
                        ProcessOnlineDeviceContextMenu(tvhit.Node);
                    }

                    ContextMenuStrip contextMenu = tvhit.Node.ContextMenuStrip;
                    // The menu is positioned at the click point in tree-view coordinates; nodes
                    // without a ContextMenuStrip show nothing.
                    if (contextMenu != null) 
                        contextMenu.Show(modeTreeView, new System.Drawing.Point(e.X, e.Y));
                }
            }
        }

        /// <summary>
        /// Returns the actuator help shipped with the app
        /// </summary>
        private string GetAppHelpFileName()
        {
            // The help path is built once from the INSIGHT2_HELP_FILE app setting and cached in
            // _appHelpFilePath, so later setting changes are not picked up.
            if (_appHelpFilePath == null)
            {
                string actuatorHelpFile = System.Configuration.ConfigurationManager.AppSettings["INSIGHT2_HELP_FILE"];
                // With no setting, a fixed file name is still combined with the store path, so a
                // path is always returned.
                actuatorHelpFile = actuatorHelpFile ?? "UnknownFile.chm";

                // For example, a store path "C:\Store" and a setting of "Help.chm" give
                // "C:\Store\Help.chm".
                _appHelpFilePath = GlobalConstants.ADF_STORE_PATH + Path.DirectorySeparatorChar + actuatorHelpFile;
            }

            return _appHelpFilePath;
        }

        private void ReloadDataLoggersAssetLevelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //Check for Idf and actuator first
            if (_currActiveConfigHierarchy == null ||
                _currentlyConnectedBTDevice == null) { return; }

            //Get the asset id of the selected node - this is associated with the node's "Tag"
            if (modeTreeView.SelectedNode.Tag != null &&
                modeTreeView.SelectedNode.Tag is AssetRootNodeIdentifier)
            {
                // Only asset root nodes can reload data loggers; any other selection does nothing.
                AssetRootNodeIdentifier selectedAssetNode = modeTreeView.SelectedNode.Tag as AssetRootNodeIdentifier;

                //the id of the asset is used to get the datalogger section of this asset
                //the DL section has its own id which is used to get the Asset Objects DL Payloads
                //eg. IQ -> 12 -> (section 1,section2, section 3) and ("MCM-5000",Payload Id is 11), ("LD3-FDA1",Payload Id is 12)
                //If the actuator config contains two asset objects - one with MCM-5000 and one with LD3-FDA1
                ushort id = _currActiveConfigHierarchy.ConfigurationModel.GetUIModel().GetDataLoggerSection(selectedAssetNode.AssetID).AssetID;
                // The ID taken from the asset's data-logger section, not the tree node's AssetID,
                // selects the AssetDataLoggerInfo; when no entry matches, nothing is cleared or
                // downloaded.
                AssetDataLoggerInfo assetDataLogger = null;
                foreach (AssetDataLoggerInfo assetInfo in _currActiveConfigHierarchy.ConfigurationModel.AssetDataLoggerCollection)
                {
                    //get the asset object for which the selected section belongs to
                    if (assetInfo.AssetObject.ID == id)
                    {
                        assetDataLogger = assetInfo;
                        break;
                    }
                }

                if (assetDataLogger != null)
                {
                    // The control panel is erased and the connected actuator's online data-logger
                    // records are cleared before the download form starts; the device is cast to
                    // Actuator to read its serial number.
                    this.EraseControlPanel();
                    //clear the current records list
                    //use the serial number of the connected actuator to identify the correct device instance
                    UIControllerSingleton.Instance.ClearOnlineDataLoggers((_currentlyConnectedBTDevice as Actuator).SerialNo);

                    // The download form receives the matching asset data logger and this form as
                    // owner and runs the download itself.
                    DataLoggerDownloadForm DLForm = new DataLoggerDownloadForm(assetDataLogger,true,this);
                    DLForm.StartOperation();
                }
            }
        }

        private void ReviewEditMissionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A mission node sits directly under its BST device node here, so the parent's Tag
            // names the owning BST; a mission from a BST other than the connected one is refused.
            if (modeTreeView.SelectedNode.Parent.Tag is BTDeviceNodeIdentifier &&
                (modeTreeView.SelectedNode.Parent.Tag as BTDeviceNodeIdentifier).Device != _currentlyConnectedBTDevice)
            {
                MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.MISSION_BST_DISCONNECTED, (modeTreeView.SelectedNode.Parent.Tag as BTDeviceNodeIdentifier).Device.Name.Trim()));
                return;
            }

            MissionOperationIdentifier missionOpIdentifier = modeTreeView.SelectedNode.Tag as MissionOperationIdentifier;
            // Editing needs at least one defined mission; a null or empty list shows a warning
            // instead.
            if (DefinedMissions.Instance.Missions == null || DefinedMissions.Instance.Missions.Count == 0)
            {
                MessageBox.Show(Dorrero.InsightII.Resources.AppResources.MISSIONS_NOT_SUPPORTED, Dorrero.InsightII.Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            SetUpMissionForm setMissionForm = new SetUpMissionForm(missionOpIdentifier.BSTMissionOperation, true);
            // The form is built before this check, but it is never shown for
            // custom mission operations.
            if (missionOpIdentifier.BSTMissionOperation.FileType == BSTFileType.CUSTOM_MISSION)
            {
                return;
            }
            // The connected BST's missions are reloaded only when the dialog is confirmed with OK.
            if (setMissionForm.ShowDialog() == DialogResult.OK)
            {
                FetchOnlineBSTMissions(_currentlyConnectedBTDevice as BST, out _hasCustomMissionOnBST);
            }
        }

        /// <summary>
        /// This event handler is used to connect device on double click of tree node and to download configuration
        /// file from BST
        /// </summary>
        private void modeTreeView_NodeMouseDoubleClick(object sender,
           TreeNodeMouseClickEventArgs e)
        {
            // Double-click connects a disconnected device, opens a mission for editing, or
            // retrieves a BST configuration file, depending on the node's Tag type.
            if (e.Node.Tag is BTDeviceNodeIdentifier)
            {
                // The device is cast to BST here, so device nodes are expected to hold BST
                // devices.
                if (!(((e.Node.Tag as BTDeviceNodeIdentifier).Device) as BST).IsConnected)
                {
                    ConnectToolStripMenuItem_Click(sender, e);
                    return;
                }
            }
            else if (e.Node.Tag is OnlineActuatorConfigNodeIdentifier)
            {
                OnlineActuatorConfigNodeIdentifier actuatorIdentifier = e.Node.Tag as OnlineActuatorConfigNodeIdentifier;
                // An online actuator node with no actuator attached does nothing.
                if (actuatorIdentifier.OnlineActuator != null && !actuatorIdentifier.OnlineActuator.IsConnected)
                {
                    ConnectToolStripMenuItem_Click(sender, e);
                    return;
                }
            }
            else if (e.Node.Tag is MissionOperationIdentifier)
            {
                // This branch checks e.Node's type but then reads modeTreeView.SelectedNode, and
                // its steps match ReviewEditMissionToolStripMenuItem_Click, including skipping the
                // dialog for custom missions.
                if (modeTreeView.SelectedNode.Parent.Tag is BTDeviceNodeIdentifier &&
                (modeTreeView.SelectedNode.Parent.Tag as BTDeviceNodeIdentifier).Device != _currentlyConnectedBTDevice)
                {
                    MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.MISSION_BST_DISCONNECTED, (modeTreeView.SelectedNode.Parent.Tag as BTDeviceNodeIdentifier).Device.Name.Trim()));
                    return;
                }

                MissionOperationIdentifier missionOpIdentifier = modeTreeView.SelectedNode.Tag as MissionOperationIdentifier;
                if (DefinedMissions.Instance.Missions == null || DefinedMissions.Instance.Missions.Count == 0)
                {
                    MessageBox.Show(Dorrero.InsightII.Resources.AppResources.MISSIONS_NOT_SUPPORTED, Dorrero.InsightII.Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                SetUpMissionForm setMissionForm = new SetUpMissionForm(missionOpIdentifier.BSTMissionOperation, true);
                if (missionOpIdentifier.BSTMissionOperation.FileType == BSTFileType.CUSTOM_MISSION)
                {
                    return;
                }
                if (setMissionForm.ShowDialog() == DialogResult.OK)
                {
                    FetchOnlineBSTMissions(_currentlyConnectedBTDevice as BST, out _hasCustomMissionOnBST);
                }
            }
            else if (e.Node.Tag is BSTConfigFileIdentifier)
            {
                // Retrieval goes through FetchConfigFileFromBST, the same path the Retrieve menu
                // item uses.
                BSTConfigFileIdentifier configNodeIdentifer = e.Node.Tag as BSTConfigFileIdentifier;
                if (configNodeIdentifer != null)
                {
                    FetchConfigFileFromBST(configNodeIdentifer, e.Node);
                }
            }
        }

        private void RetrieveFileDataStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode selectedFileNode = modeTreeView.SelectedNode;
            // Nodes that are not BST configuration files are ignored.
            BSTConfigFileIdentifier configNodeIdentifer = selectedFileNode.Tag as BSTConfigFileIdentifier;
            if (configNodeIdentifer != null)
            {
                FetchConfigFileFromBST(configNodeIdentifer,selectedFileNode);
            }
        }

        /// <summary>
        /// Loads a BST configuration file into the view, taking it from
        /// _currentlyOpenedBSTConfigurations when already retrieved and otherwise fetching it from
        /// the connected BST, adding its subtree under the file node and caching it.
        /// </summary>
        private void FetchConfigFileFromBST(BSTConfigFileIdentifier configNodeIdentifer, TreeNode fileNode)
        {
            BSTConfigFileIdentifier configIdentifier = configNodeIdentifer;
            // RootNodeID has the form deviceID~fileID; "BST01~42" gives deviceID "BST01" and
            // uniqueFileID 42, and an ID with no '~' makes Substring throw
            // ArgumentOutOfRangeException.
            string deviceID = configIdentifier.RootNodeID.Substring(0, configIdentifier.RootNodeID.IndexOf('~'));
            long uniqueFileID = 0L;
            // A file part that does not parse leaves uniqueFileID at 0.
            long.TryParse(configIdentifier.RootNodeID.Substring(configIdentifier.RootNodeID.IndexOf('~') + 1), out uniqueFileID);

            //check is this config file is cached
            if (!_currentlyOpenedBSTConfigurations[deviceID].ContainsKey(uniqueFileID))
            {
                // Only files registered in the device's cache dictionary can be loaded; the device
                // ID must also be a key in that dictionary, or the indexer throws
                // KeyNotFoundException.
                return;
            }

            //if the current file is cached use the object hierarchy from the cache
            if (_currentlyOpenedBSTConfigurations[deviceID][uniqueFileID] != null)
            {
                // A non-null entry means the file was fetched before, so its hierarchy is reused
                // without contacting the BST.
                if (_currentlyOpenedBSTConfigurations[deviceID][uniqueFileID] != null)
                {
                    _currActiveConfigHierarchy = _currentlyOpenedBSTConfigurations[deviceID][uniqueFileID];
                }
            }
            else
            {
                //reject request if BST is disconnected
                if (!(_availableBTDevices[deviceID] as BST).IsConnected)
                {
                    // A null entry needs a fetch, which is refused while the owning BST is
                    // disconnected.
                    return;
                }

                FetchBSTConfigForm fetchConfig = new FetchBSTConfigForm(configIdentifier.FileInfo,
                                                                        configIdentifier.RootNodeID, fileNode.Name, this);
                fetchConfig.OnAsyncResult += ConfigurationFetch_OnAsyncResult;
                // After starting the fetch, the method blocks on _configFetchEvent;
                // _tempRawFileConfig and _tempConfigHierarchy are read only once that event is
                // signalled.
                fetchConfig.StartOperation();
                
                //wait for configuration to return
                _configFetchEvent.WaitOne();

                // IQ2 files are offered for saving to disk instead of being shown, and the method
                // returns without caching them or marking them as retrieved.
                if (configIdentifier.FileInfo.DeviceType == "IQ2")
                {
                    if(_tempRawFileConfig != null)
                        SaveIQ2File(configIdentifier,fileNode);
                    return;
                }

                //retrieve the object hierachy
                if (_tempConfigHierarchy != null)
                {
                    // A null fetched hierarchy ends the method, leaving the cache entry null so
                    // that a later attempt fetches again.
                    _currActiveConfigHierarchy = _tempConfigHierarchy;
                }
                else
                    return;

                // The BST configuration subtree is built separately and its children are moved
                // under the existing file node, with layout suspended while they are added.
                TreeNode newNode = TreeNodeUtil.GetBSTConfigurationNode(configIdentifier.FileInfo, _currActiveConfigHierarchy,
                                                            configIdentifier.RootNodeID);
                modeTreeView.SuspendLayout();
                //add all nodes of the BST configuration under the file node
                foreach (TreeNode child in newNode.Nodes)
                {
                    fileNode.Nodes.Add(child);
                }

                // Once the children are attached, the hierarchy is stored under its device and
                // file IDs, so the next request takes the cached path.
                modeTreeView.ResumeLayout();

                //Add the object to the cache
                (_currentlyOpenedBSTConfigurations[deviceID])[uniqueFileID] = _currActiveConfigHierarchy;
            }

            //load the configuration
            if (_currentlyOpenedBSTConfigurations.ContainsKey(deviceID) &&
                        _currentlyOpenedBSTConfigurations[deviceID].ContainsKey(uniqueFileID))
            {
                //fill the control based on the tree node level on which it is clicked
                //eg. "configuration" node level -> main UI
                NodeLevel nodeLevel = (NodeLevel)(fileNode.Level
                                                    - _bstRootNode.Level - 3);
                
                // The node level is counted from three levels below the BST root: with the root at
                // level 0, a file node at level 3 gives NodeLevel value 0, and the control is
                // chosen from that level and the selected node's text.
                UIControllerSingleton.Instance.GetBSTConfigControl(configIdentifier.RootNodeID, 
                    nodeLevel, modeTreeView.SelectedNode.Text);
                
                //open the Idf as view only
                if(UIControllerSingleton.Instance.CurrentView != null)
                    UIControllerSingleton.Instance.CurrentView.IsViewReadOnly = true;
            }

            //Yes done..
            configIdentifier.IsFileRetrieved = true;
            // Reached on both the cached and the freshly fetched path; the identifier is marked as
            // retrieved and written back into the node's Tag.
            fileNode.Tag = configIdentifier;
        }

        private void SaveIQ2File(BSTConfigFileIdentifier bstIdentifier, TreeNode fileNode)
        {
            try
            {
                // Shows a save dialog for a raw IQ2 file fetched from the BST and writes
                // _tempRawFileConfig through the UI controller.
                string fileFullName = fileNode.Text.Trim();
                StringBuilder fileName = new StringBuilder(fileFullName);
                //Replace restricted file characters with -
                fileName.Replace("/", "-");
                // Slashes and colons in the node text become dashes to give the suggested file
                // name, so "Log 01/02 10:30" becomes "Log 01-02 10-30".
                fileName.Replace(":", "-");

                saveIQ1FileFromBTSTDialog.FileName = fileName.ToString();
                BSTFile selectedBSTFile = null;

                //get the correct bst file object
                foreach (BSTFile afile in bstIdentifier.FileInfo.BSTFiles)
                {
                    // The BST file is matched by comparing its unique file ID as text with the
                    // node's Name; when none matches, nothing is saved.
                    if (afile._uniqueFileID.ToString() == fileNode.Name)
                    {
                        selectedBSTFile = afile;
                        break;
                    }
                }                

                if(selectedBSTFile == null)
                    return;

                // IQ2 configuration files get a .ucf filter and IQ2 datalogs a .dfg filter; other
                // file types keep whatever filter the dialog already has.
                if (selectedBSTFile._bstFileType == BSTFileType.IQ2_CONFIG)
                {
                    saveIQ1FileFromBTSTDialog.Filter = "Configuration Files (*.ucf )| *.ucf";
                }
                else if (selectedBSTFile._bstFileType == BSTFileType.IQ2_DATALOG)
                {
                    saveIQ1FileFromBTSTDialog.Filter = "Datalog Files (*.dfg )| *.dfg";
                }

                if (saveIQ1FileFromBTSTDialog.ShowDialog() == DialogResult.OK)
                {
                    // The file is written only when a file name was entered.
                    if (saveIQ1FileFromBTSTDialog.FileName != string.Empty)
                    {
                        UIControllerSingleton.Instance.SaveAsConfiguration(
                            saveIQ1FileFromBTSTDialog.FileName,
                            bstIdentifier.FileInfo,
                            selectedBSTFile,
                            IQ2FormatterType.NotSpecified,
                            _tempRawFileConfig,
                            IQ2FormatterType.NotSpecified);
                    }

                    // The success message is shown whenever the dialog returns OK; for datalogs it
                    // is built from the resource text with the file name, without extension,
                    // filled in twice.
                    string fileWithExtension = "'" + Path.GetFileName(saveIQ1FileFromBTSTDialog.FileName) + "'";

                    if (selectedBSTFile._bstFileType == BSTFileType.IQ2_DATALOG)
                    {
                        string filenameWithoutExtension = Path.GetFileNameWithoutExtension(saveIQ1FileFromBTSTDialog.FileName);
                        fileWithExtension = string.Format(Dorrero.Resources.CommonAppResources.IQ2_FILE_SAVED_AS, filenameWithoutExtension, filenameWithoutExtension);
                    }

                    MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.IQ2_FILE_SAVED_SUCCESSFULLY, fileFullName, fileWithExtension), Dorrero.InsightII.Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK);
                }
            }
            catch (UnauthorizedAccessException unauthEx)
            {
                // Access-denied errors are shown to the user; any other exception is logged and
                // rethrown.
                MessageBox.Show(unauthEx.Message, Dorrero.InsightII.Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        private void FormatBSTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Formatting runs only after the user confirms the warning with Yes.
            DialogResult result = MessageBox.Show(Dorrero.Resources.CommonAppResources.WARNING_FORMAT_BST_MSG,
                Dorrero.Resources.CommonAppResources.WARNING_FORMAT_BST_TITLE, 
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (result == DialogResult.No)
            {
                return;
            }

            if(result == DialogResult.Yes)
            {
                try
                {
                    Dorrero.InsightII.PresentationLayer.UIController.DeviceManagement.FormatBST();
                }
                catch (Exception ex)
                {
                    // A formatting error is shown but does not stop the refresh below, so the tree
                    // is reloaded from the BST either way.
                    MessageBox.Show(ex.Message, Dorrero.Resources.CommonAppResources.WARNING_FORMAT_BST_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                try
                {
                    RefreshBSTConfigurations(_currentlyConnectedBTDevice as BST);
                }
                finally
                {
                    // Placed in finally so the form returns to the front even if the refresh
                    // throws.
                    if (!this.Focused)
                    {
                        this.BringToFront();
                    }
                }
            }
        }
        #endregion
    }
}
