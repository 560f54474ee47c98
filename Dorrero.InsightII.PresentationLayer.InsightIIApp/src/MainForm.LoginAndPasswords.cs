/*
 * Handles the main form's tree-node context menu, actuator and application login levels, password
 * changes, and opening, creating and saving configuration files. Right-clicking an online node
 * runs ProcessOnlineDeviceContextMenu, which enables menu items based on the node's tag and the
 * matching entry in _availableBTDevices. The actuator level handlers all go through
 * ChangeLoginLevel, which authenticates and then stores the level and password on the Actuator. It
 * also refreshes the checked menu item, the status bar and the current view. File commands end in
 * FetchOfflineConfiguration, with IDF archives unzipped to a temporary folder first and the
 * ICF/IDF pairing recorded by SaveIdfMap. Application-level privilege changes go through
 * AppLoginForm and the shared GlobalConstants.CURRENT_USER_LOGIN_LEVEL, which EnableDisableMenu
 * reads.
 */
namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using BaseDataLogControls;   
    using System.Text;
    using System.Runtime.InteropServices;
    using DevExpress.XtraEditors;
    using System.Security.Permissions;
    using System.Reflection;
    using ICSharpCode.SharpZipLib.Zip;
    using Dorrero.InsightII.Utilities;
    
    /// <summary>
    /// main form which is the parent of all other child forms
    /// </summary>
    public partial class MainForm : XtraForm
    {
        /// <summary>
        /// processes the condig's context menu shown on the right click of the online device node
        /// </summary>
        /// <param name="selectedNode"></param>
        private void ProcessOnlineDeviceContextMenu(TreeNode selectedNode)
        {
            // Only device nodes, online actuator configuration nodes and BST configuration file
            // nodes have a context menu to prepare; any other tag leaves every item as it was.
            if (!(selectedNode.Tag is BTDeviceNodeIdentifier) &&!(selectedNode.Tag is OnlineActuatorConfigNodeIdentifier) && !(selectedNode.Tag is BSTConfigFileIdentifier))
                return;

            // The key is the device name used to look the device up in _availableBTDevices; it is
            // only set from the tag for device and online actuator nodes.
            string key = string.Empty ;
            if (selectedNode.Tag is BTDeviceNodeIdentifier)
            {
                key = (selectedNode.Tag as BTDeviceNodeIdentifier).Device.Name;
            }
            else if (selectedNode.Tag is OnlineActuatorConfigNodeIdentifier)
            {
                key = (selectedNode.Tag as OnlineActuatorConfigNodeIdentifier).OnlineActuator.Name;
            }

            // For a BST file node, retrieval and the three export/save items are mutually
            // exclusive: once the file is retrieved it can be exported or saved but not retrieved
            // again, and before that only retrieval is offered.
            if (selectedNode.Tag is BSTConfigFileIdentifier)
            {
                if ((selectedNode.Tag as BSTConfigFileIdentifier).IsFileRetrieved)
                {
                    RetrieveFileDataStripMenuItem.Enabled = false;
                    bstExportDataStripMenuItem10.Enabled = true;
                    bstExportStripMenuItem9.Enabled = true;
                    bstSaveAsToolStripItem.Enabled = true;
                }
                else
                {
                    RetrieveFileDataStripMenuItem.Enabled = true;
                    bstExportDataStripMenuItem10.Enabled = false;
                    bstExportStripMenuItem9.Enabled = false;
                    bstSaveAsToolStripItem.Enabled = false;
                }
            }

            
            
            // A BST file node sets no key from its tag, so the device-related items below are
            // touched only if the dictionary holds an entry under the key as it stands; otherwise
            // the method ends with just the file items updated.
            if (!_availableBTDevices.ContainsKey(key))
                return;

            // A connected device gets connect disabled and disconnect enabled; the actuator and
            // BST branches then split the remaining items by device type.
            if (_availableBTDevices[key].IsConnected)
            {
                connectToolStripMenuItem.Enabled = false;
                disconnectToolStripMenuItem.Enabled = true;
                exportToolStripMenuItem2.Enabled = true;
                if (_availableBTDevices[key].DeviceType == BTDeviceType.Actuator)
                {
                    ReadConfigurationToolStripMenuItem.Enabled = true;
                    tbReadConfiguration.Enabled = true;
                    Actuator act = (Actuator)_availableBTDevices[key];
                    // A LastLoginLevel value means a login has already succeeded on this actuator,
                    // so privilege switching, configuration export and save-as become available;
                    // the BST-only operations stay off for an actuator.
                    if (act.LastLoginLevel.HasValue)
                    {
                        privilegeLevelToolStripMenuItem.Enabled = true;
                        ReadConfigurationToolStripMenuItem.Enabled = true;
                        tbReadConfiguration.Enabled = true;
                        CheckPrivilegeLevel(act.LastLoginLevel);
                        exportToolStripMenuItem2.Enabled = true;
                        exportConfigContextMenu.Enabled = true;
                        exportConfigLogsContextMenu.Enabled = true;
                        saveAsContextMenu.Enabled = true;
                        formatBSTToolStripMenuItem.Enabled = false;
                        deleteAllMissionsToolStripMenuItem.Enabled = false;
                        loadMissionFileToolStripMenuItem.Enabled = false;

                        // Language upload is offered only at the two engineer levels, and only
                        // when the device reports at least one main or auxiliary language slot.
                        // For example, 0 main slots and 2 aux slots enable it, while 0 and 0
                        // disable it. At other levels this item keeps whatever state it already
                        // had.
                        if (act.LastLoginLevel == Interfaces.LoginLevel.ServiceEngineer || act.LastLoginLevel == Interfaces.LoginLevel.DorreroEngineer)
                        {
                            try
                            {
                                // The open online configuration is looked up by the actuator's
                                // serial number, not its name. Any exception from that lookup or
                                // from GetDeviceInfo simply leaves the upload item disabled.
                                Dorrero.InsightII.DataClient.Models.DeviceInfo deviceInfo = _currentlyOpenedOnlineActuatorConfigurations[act.SerialNo].ConfigurationModel.GetDeviceInfo();
                                UploadLanguageFileToolStripMenuItem.Enabled =
                                    (deviceInfo.TotalMainLanguageSlots != 0 ||
                                     deviceInfo.TotalAuxLanguageSlots != 0);
                            }                            
                            catch (Exception)
                            {
                                UploadLanguageFileToolStripMenuItem.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        // Without a recorded login level the privilege submenu is disabled, so the
                        // user cannot change levels before a first login.
                        privilegeLevelToolStripMenuItem.Enabled = false;
                    }
                }
                else
                {
                    // A connected device that is not an actuator is cast to BST; this lookup uses
                    // the node's Name rather than the key taken from the tag.
                    BST bstDevice = (BST)_availableBTDevices[selectedNode.Name];
                    ReadConfigurationToolStripMenuItem.Enabled = false;
                    privilegeLevelToolStripMenuItem.Enabled = false;
                    tbReadConfiguration.Enabled = false;

                    if (bstDevice.IsConnected)
                    {
                        connectToolStripMenuItem.Enabled = false;
                        disconnectToolStripMenuItem.Enabled = true;
                        formatBSTToolStripMenuItem.Enabled = true;
                        deleteAllMissionsToolStripMenuItem.Enabled = true;
                        loadMissionFileToolStripMenuItem.Enabled = true;
                    }
                    else
                    {
                        connectToolStripMenuItem.Enabled = true;
                        disconnectToolStripMenuItem.Enabled = false;
                        formatBSTToolStripMenuItem.Enabled = false;
                        deleteAllMissionsToolStripMenuItem.Enabled = false;
                        loadMissionFileToolStripMenuItem.Enabled = false;
                    }

                    // Configuration export and save-as are actuator features, so they are switched
                    // off for a BST whether or not it is connected.
                    exportToolStripMenuItem2.Enabled = false;
                    exportConfigContextMenu.Enabled = false;
                    exportConfigLogsContextMenu.Enabled = false;
                    saveAsContextMenu.Enabled = false;
                }
            }
            else
            {
                // A disconnected device gets every operation except connect disabled, including
                // the BST disconnect item and language upload, which the connected branches set
                // only in some cases.
                ReadConfigurationToolStripMenuItem.Enabled = false;
                tbReadConfiguration.Enabled = false;
                connectToolStripMenuItem.Enabled = true;
                disconnectToolStripMenuItem.Enabled = false;
                disconnectBSTMenuItem.Enabled = false;
                exportConfigContextMenu.Enabled = false;
                exportConfigLogsContextMenu.Enabled = false;
                exportToolStripMenuItem2.Enabled = false;
                saveAsContextMenu.Enabled = false;
                formatBSTToolStripMenuItem.Enabled = false;
                deleteAllMissionsToolStripMenuItem.Enabled = false;
                loadMissionFileToolStripMenuItem.Enabled = false;
                privilegeLevelToolStripMenuItem.Enabled = false;
                ReadConfigurationToolStripMenuItem.Enabled = false;
                tbReadConfiguration.Enabled = false;
                UploadLanguageFileToolStripMenuItem.Enabled = false;
            }
             
        }

        /// <summary>
        /// To check the privilege level of actuator
        /// </summary>
        /// <param name="loginLevel"></param>
        private void CheckPrivilegeLevel(Interfaces.LoginLevel? loginLevel)
        {
            // All three checks are cleared first so that exactly one is left checked afterwards,
            // or none when loginLevel is null or an unlisted value.
            this.userToolStripMenuItem.Checked = false;
            this.viewerToolStripMenuItem.Checked = false;
            this.serviceEngineerToolStripMenuItem.Checked = false;
            if (loginLevel.HasValue)
            {
                switch (loginLevel.Value)
                {
                    case Interfaces.LoginLevel.User:
                        this.userToolStripMenuItem.Checked = true;
                        break;
                    case Interfaces.LoginLevel.Viewer:
                        this.viewerToolStripMenuItem.Checked = true;
                        break;
                    case Interfaces.LoginLevel.ServiceEngineer:
                        this.serviceEngineerToolStripMenuItem.Checked = true;
                        break;
                    // There is no separate check for DorreroEngineer; it shares the service
                    // engineer check, so both engineer levels look the same in this submenu.
                    case Interfaces.LoginLevel.DorreroEngineer:
                        this.serviceEngineerToolStripMenuItem.Checked = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// To save the configuration as 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveAsContextMenu_Click(object sender, EventArgs e)
        {
            // The type test already guarantees a non-null identifier, so the later null check
            // always passes. The actual save is done by the toolbar's save-as handler, called with
            // null sender and args.
            if (!(modeTreeView.SelectedNode.Tag is IAppNodeIdentifier))
                return;

            IAppNodeIdentifier identifier = modeTreeView.SelectedNode.Tag as IAppNodeIdentifier;

            if (identifier != null)
            { 
                TbSaveASConfiguration_Click(null, null);
            }
        }

        /// <summary>
        /// To export config from rc-menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportConfigContextMenu_Click(object sender, EventArgs e)
        {
            // Reuses the main menu's configuration export handler with null sender and args, so
            // that handler must not depend on either argument.
            ConfigurationToolStripMenuItem_Click(null, null);
        }

        /// <summary>
        /// Change the Privilige level of the selected actuator.
        /// </summary>
        /// <param name="btDevice"></param>
        /// <param name="loginLevel"></param>
        private void ChangeLoginLevel(BlueToothDevice btDevice, Interfaces.LoginLevel loginLevel)
        {
            // Login levels apply only to actuators; any other device type is ignored.
            if (btDevice.DeviceType != BTDeviceType.Actuator)
                return;
            
            try
            {
                Actuator currConnectedActuator = (Actuator)btDevice;                

                // Choosing the level the actuator is already logged in at does nothing, which
                // avoids a needless password prompt.
                if (currConnectedActuator.LastLoginLevel.HasValue && currConnectedActuator.LastLoginLevel == loginLevel)
                    return;

                // The form shows which level is being requested; its LastEnteredPassword is read
                // after the user confirms.
                ActuatorLoginFormNew loginForm = new ActuatorLoginFormNew(this, loginLevel);
                if (loginForm.ShowDialog() == DialogResult.OK)
                {
                    //Authenticate the password
                    if (PresentationLayer.UIController.DeviceManagement.LoginToActuator(loginLevel, loginForm.LastEnteredPassword))
                    {
                        CheckPrivilegeLevel(loginLevel);
                        // Set the Last login level to Selected Login Level
                        (btDevice as Actuator).LastLoginLevel = loginLevel;
                        (btDevice as Actuator).Password = loginForm.LastEnteredPassword;

                        // Status bar item 0 shows the connected device name, and item 1 shows the
                        // login level.
                        statusBar.Items[0].Text = string.Format(Dorrero.Resources.CommonAppResources.STATUS_CONNECTED, btDevice.Name.Trim());
                        statusBar.Items[0].ToolTipText = string.Format(Dorrero.Resources.CommonAppResources.STATUS_CONNECTED, btDevice.Name.Trim());

                        // Both engineer levels show the same engineer text; only the tooltip is
                        // upper-cased in this branch.
                        if ((btDevice as Actuator).LastLoginLevel == Interfaces.LoginLevel.DorreroEngineer || (btDevice as Actuator).LastLoginLevel == Interfaces.LoginLevel.ServiceEngineer)
                        {
                            statusBar.Items[1].Text = string.Format(Dorrero.Resources.CommonAppResources.STATUS_ACTUATOR_LOGIN_HEADER, Dorrero.Resources.CommonAppResources.IDEN_STR_ENGINEER);
                            statusBar.Items[1].ToolTipText = string.Format(Dorrero.Resources.CommonAppResources.STATUS_ACTUATOR_LOGIN_HEADER, Dorrero.Resources.CommonAppResources.IDEN_STR_ENGINEER).ToUpper();
                        }
                        else
                        {
                        // Other levels look up a resource named after the enum value in upper
                        // case; for example, LoginLevel.Viewer looks up "VIEWER". Renaming an enum
                        // member therefore needs a matching resource key.
                        statusBar.Items[1].Text = string.Format(Dorrero.Resources.CommonAppResources.STATUS_ACTUATOR_LOGIN_HEADER,
                                                                Dorrero.Resources.ResourceUtility.GetResource((btDevice as Actuator).LastLoginLevel.ToString().Trim().ToUpper()));
                        statusBar.Items[1].ToolTipText = string.Format(Dorrero.Resources.CommonAppResources.STATUS_ACTUATOR_LOGIN_HEADER,
                                                                      Dorrero.Resources.ResourceUtility.GetResource((btDevice as Actuator).LastLoginLevel.ToString().Trim().ToUpper()));
                        }
                        
                        //If there is an open window then it may need to modify access levels in the open window if there is a dependancy of the modified item.
                        if (UIController.UIControllerSingleton.Instance.CurrentView != null)
                        {
                            // The open view may enable or disable fields by access level, so it is
                            // told the new level right after the change.
                            UIController.UIControllerSingleton.Instance.CurrentView.SetViewLoginLevel(currConnectedActuator.LastLoginLevel.Value);
                        }
                   
                    }
                }
            }
            catch (Interfaces.ActuatorAuthenticationFailedException ex)
            {
                // A rejected password is reported to the user and does not propagate; any other
                // exception is logged and rethrown.
                MessageBox.Show(ex.Message, Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
               
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Set Actuator to viewer priviliege level
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This handler depends on the selected node carrying an
            // OnlineActuatorConfigNodeIdentifier. The device is then found in _availableBTDevices
            // by the online actuator's name.
            OnlineActuatorConfigNodeIdentifier onlineActuConfigNodeIdentifier = null;

            if (modeTreeView.SelectedNode.Tag is OnlineActuatorConfigNodeIdentifier)
                onlineActuConfigNodeIdentifier = modeTreeView.SelectedNode.Tag as OnlineActuatorConfigNodeIdentifier;

            BlueToothDevice device = _availableBTDevices[onlineActuConfigNodeIdentifier.OnlineActuator.Name];

            ChangeLoginLevel(device, Interfaces.LoginLevel.Viewer);
        }

        /// <summary>
        /// Set Actuator User Priviliege level
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same lookup as the viewer handler: it requires an online actuator configuration node
            // to be selected and finds the device by the actuator's name.
            OnlineActuatorConfigNodeIdentifier onlineActuConfigNodeIdentifier = null;

            if (modeTreeView.SelectedNode.Tag is OnlineActuatorConfigNodeIdentifier)
                onlineActuConfigNodeIdentifier = modeTreeView.SelectedNode.Tag as OnlineActuatorConfigNodeIdentifier;

            BlueToothDevice device = _availableBTDevices[onlineActuConfigNodeIdentifier.OnlineActuator.Name];

            ChangeLoginLevel(device, Interfaces.LoginLevel.User);
        }

        /// <summary>
        /// Set Actuator service Engineer Priviliege level
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ServiceEngineerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same lookup as the viewer handler; only the requested login level differs.
            OnlineActuatorConfigNodeIdentifier onlineActuConfigNodeIdentifier = null;

            if (modeTreeView.SelectedNode.Tag is OnlineActuatorConfigNodeIdentifier)
                onlineActuConfigNodeIdentifier = modeTreeView.SelectedNode.Tag as OnlineActuatorConfigNodeIdentifier;

            BlueToothDevice device = _availableBTDevices[onlineActuConfigNodeIdentifier.OnlineActuator.Name];

            ChangeLoginLevel(device, Interfaces.LoginLevel.ServiceEngineer);
        }

        /// <summary>
        /// Requests the DorreroEngineer level for the actuator of the selected online configuration
        /// node, using the same lookup as the other level handlers.
        /// </summary>
        private void DorreroEngineerToolStripMenuItem_Click(object sender, EventArgs e)
        { 
            OnlineActuatorConfigNodeIdentifier onlineActuConfigNodeIdentifier = null;

            if (modeTreeView.SelectedNode.Tag is OnlineActuatorConfigNodeIdentifier)
                onlineActuConfigNodeIdentifier = modeTreeView.SelectedNode.Tag as OnlineActuatorConfigNodeIdentifier;

            BlueToothDevice device = _availableBTDevices[onlineActuConfigNodeIdentifier.OnlineActuator.Name];

            ChangeLoginLevel(device, Interfaces.LoginLevel.DorreroEngineer);
        }
        

        /// <summary>
        /// Forwards the original sender and args to the main menu handler that exports
        /// configuration together with data logs.
        /// </summary>
        private void ExportConfigLogsContextMenu_Click(object sender, EventArgs e)
        {
            ConfigurationAndDataLogToolStripMenuItem_Click(sender, e);            
        }

        /// <summary>
        /// To Disconnected the selected device.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DisconnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens unless the selected node is a device node or an online actuator
                // configuration node; both kinds resolve to a BlueToothDevice below.
                if (modeTreeView.SelectedNode.Tag == null)
                    return;

                if (!(modeTreeView.SelectedNode.Tag is BTDeviceNodeIdentifier) && !(modeTreeView.SelectedNode.Tag is OnlineActuatorConfigNodeIdentifier))
                    return;

                BlueToothDevice currDevice = null;
                if (modeTreeView.SelectedNode.Tag is BTDeviceNodeIdentifier)
                {
                    currDevice = (modeTreeView.SelectedNode.Tag as BTDeviceNodeIdentifier).Device;
                }
                else if (modeTreeView.SelectedNode.Tag is OnlineActuatorConfigNodeIdentifier)
                {
                    currDevice = (modeTreeView.SelectedNode.Tag as OnlineActuatorConfigNodeIdentifier).OnlineActuator;
                }

                // UI feedback is given only when DisconnectDevice reports success; a false result
                // ends the handler silently.
                if (DisconnectDevice(currDevice))
                {                    
                    if (currDevice is Actuator)
                    {
                        // A disconnected actuator node is shown in bold. Reassigning the same text
                        // makes the tree view lay the node out again with the wider font, so the
                        // label is not clipped.
                        Font f = new Font(modeTreeView.SelectedNode.NodeFont, FontStyle.Bold);
                        modeTreeView.SelectedNode.NodeFont = f;
                        modeTreeView.SelectedNode.Text = modeTreeView.SelectedNode.Text;
                    }
                    
                    MessageBox.Show(Dorrero.Resources.CommonAppResources.DEVICE_DISCONNECTED, Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        #region "OnlineActuator Config Menu Functions"
        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The window title carries the executing assembly's four-part version.
                this.Text = "Insight II - " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
                
                splitContainerImageAndConfig.SplitterDistance = 115;
                
                splitTitleConfig.SplitterDistance = 35;
                splitContainerMain.Panel2MinSize = 678;
                // The left panel's minimum width is half of its width at load time, while the
                // right panel keeps a fixed minimum of 678 pixels.
                splitContainerMain.Panel1MinSize = (splitContainerMain.Panel1.Size.Width/2);
                // Menus are enabled according to the application login level already set globally
                // before the form loads.
                EnableDisableMenu(InsightII.Utilities.GlobalConstants.CURRENT_USER_LOGIN_LEVEL);

                SettingsManager.Settings settings  = SettingsManager.GetSettings();
                // Each pair of display options is mutually exclusive, taken from one stored flag:
                // true checks "all set events" and "points around mid", false checks the
                // alternatives.
                allSetEventsToolStripMenuItem.Checked = settings.ListViewDisplayMode;
                onlyChangedEventsToolStripMenuItem.Checked = !settings.ListViewDisplayMode;
                
                pointsAroundMidToolStripMenuItem.Checked = settings.TraceViewDisplayMode;
                timeAroundMidToolStripMenuItem.Checked = !settings.TraceViewDisplayMode;

            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                // A load failure is logged, shown to the user and then rethrown, so the form does
                // not continue with a partial setup.
                MessageBox.Show("Cannot start Insight II: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw;
            }
        }

        /// <summary>
        /// Creates a new ICF file for offline configuration with respect to the mode selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenNewConfigurationForm dlg = new OpenNewConfigurationForm();

                // Work starts only when the dialog is confirmed and returns a non-empty path to a
                // file that exists.
                if (dlg.ShowDialog() == DialogResult.OK && dlg.ConfigurationPath != string.Empty && File.Exists(dlg.ConfigurationPath))
                {
                    // An ADF path is converted: it is copied into a new temporary folder under the
                    // same base name with an .icf extension. An IDF is created beside the original
                    // ADF from that copy with no data logs, and the ADF is deleted. The temporary
                    // ICF is then opened and recorded as belonging to the new IDF.
                    if (dlg.IsAdfFile)
                    {
                        string temporaryPath = CreateTempFolder();
                        //Backup 
                        string icfFile = Path.Combine(temporaryPath, Path.GetFileNameWithoutExtension(dlg.ConfigurationPath) + ".icf");
                        // Copying before deletion matters because the ADF is removed once the IDF
                        // exists, and the temporary ICF is the file that gets opened afterwards.
                        File.Copy(dlg.ConfigurationPath, icfFile);
                        //This case is special where there are no data logs to retrieve. So we directly create the idf file.
                        string idfFilePath = CreateIdfFile(Path.GetDirectoryName(dlg.ConfigurationPath), Path.GetFileNameWithoutExtension(icfFile), icfFile, string.Empty);
                        //Delete the ADF file now that the IDF file exists
                        File.Delete(dlg.ConfigurationPath);
                        FetchOfflineConfiguration(icfFile);
                        SaveIdfMap(icfFile, idfFilePath);
                    }
                    else
                    {
                        FetchOfflineConfiguration(dlg.ConfigurationPath);
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access-denied errors are shown to the user and swallowed; anything else is
                // logged and rethrown.
                MessageBox.Show(ex.Message, Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// To change the privilege level of Insight II
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangePrivilegeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Unsaved edits must be settled before the privilege changes: Yes saves the view
                // and then the current IDF, No discards the changes, and Cancel aborts the whole
                // change.
                if (UIController.UIControllerSingleton.Instance.CurrentView != null && UIController.UIControllerSingleton.Instance.CurrentView.IsViewDirty())
                {
                    DialogResult selectedMBResult = MessageBox.Show(Dorrero.Resources.CommonAppResources.UNSAVED_MB_MSG, Dorrero.Resources.CommonAppResources.UNSAVED_MB_TITLE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (selectedMBResult == DialogResult.Yes)
                    {
                        UIController.UIControllerSingleton.Instance.CurrentView.Save();
                        SaveCurrentIdf();
                    }
                    else if (selectedMBResult == DialogResult.No)
                    {
                        UIController.UIControllerSingleton.Instance.CurrentView.Reset();
                    }
                    else if (selectedMBResult == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // A save that is denied file access aborts the privilege change, so unsaved work
                // is not lost by continuing.
                MessageBox.Show(Dorrero.Resources.CommonAppResources.FILE_ACCESS_DENIED, Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
            

            // A connected device must be disconnected first; declining the warning aborts. The
            // field is cleared only if DisconnectDevice succeeds, otherwise the login dialog still
            // opens with the device recorded as connected.
            if (_currentlyConnectedBTDevice != null)
            {
                if (MessageBox.Show(string.Format(Resources.AppResources.WARNING_CHANGE_PRIVILEGE, _currentlyConnectedBTDevice.Name.Trim()) ,
                        Resources.AppResources.CHANGE_PRIVILEGE_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
                            == DialogResult.No)
                {
                    return;
                }
                if (DisconnectDevice(_currentlyConnectedBTDevice))
                {
                    _currentlyConnectedBTDevice = null;
                }
            }
            
            // AutoLogin is turned off so that the user always has to enter credentials for the new
            // level.
            AppLoginForm appLoginForm = new AppLoginForm();
            appLoginForm.ShowInTaskbar = false;
            appLoginForm.AutoLogin = false;
            if (appLoginForm.ShowDialog() == DialogResult.OK)
            {
                // The dialog updates the global level; it is copied into CurrentLoginLevel here,
                // and the menus and current view are updated from it.
                CurrentLoginLevel = InsightII.Utilities.GlobalConstants.CURRENT_USER_LOGIN_LEVEL;
                EnableDisableMenu(InsightII.Utilities.GlobalConstants.CURRENT_USER_LOGIN_LEVEL);
                // Online views keep their current login level.
                if (UIController.UIControllerSingleton.Instance.CurrentView != null && UIController.UIControllerSingleton.Instance.CurrentView.ConfigModelCreationMode != InsightII.Interfaces.ModelCreationMode.Online)
                {
                    UIController.UIControllerSingleton.Instance.CurrentView.SetViewLoginLevel(InsightII.Utilities.GlobalConstants.CURRENT_USER_LOGIN_LEVEL);
                }
            }

            // Menus are refreshed again whatever the dialog result, so they match the global level
            // even after a cancelled login.
            EnableDisableMenu(InsightII.Utilities.GlobalConstants.CURRENT_USER_LOGIN_LEVEL);
        }

        

        private void CPChatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            { 
                // Only the Dorrero engineer application level can open the chat dialog.
                if ((InsightII.Utilities.GlobalConstants.CURRENT_USER_LOGIN_LEVEL == Interfaces.LoginLevel.DorreroEngineer))
                {
                    CPChat.CPInterface objCPInterface = new CPChat.CPInterface();
                    objCPInterface.ShowDialog();
                }
                else
                {
                    MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.CP_CHAT_NOT_ACCESSIBLE, this.CurrentLoginLevel.ToString()), Dorrero.InsightII.Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
         }

        catch (Exception ex)
        {
            LogWriter.Write(ex);
            throw;
        }
            
        }



        /// <summary>
        /// Backing field for CurrentLoginLevel; within this file it is assigned only after a
        /// confirmed application login in ChangePrivilegeToolStripMenuItem_Click.
        /// </summary>
        private Interfaces.LoginLevel currentLoginLevel;
        public Interfaces.LoginLevel CurrentLoginLevel
        {
            get { return currentLoginLevel; }
            set { currentLoginLevel = value; }
        }
        #endregion

        #region "Actuator and Application Password Menu Functions"
        /// <summary>
        /// Changes the Application Password at the loginlevel = User.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeApplicationPasswordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangeApplicationPasswordForm caForm = new ChangeApplicationPasswordForm();
            DialogResult result = caForm.ShowDialog();

            // OK reports success, Cancel reports nothing, and any other dialog result reports
            // failure.
            if (result == DialogResult.OK)
                MessageBox.Show(Dorrero.InsightII.Resources.AppResources.CHANGE_APPLICATION_PASSWORD_SUCCESS, Dorrero.Resources.CommonAppResources.CHANGE_APPLICATION_PASSWORD_TITLE);
            else if (result != DialogResult.Cancel)                
                MessageBox.Show(Dorrero.InsightII.Resources.AppResources.CHANGE_APPLICATION_PASSWORD_FAILED, Dorrero.Resources.CommonAppResources.CHANGE_APPLICATION_PASSWORD_TITLE);

        }

       

        /// <summary>
        /// To change the Acutator Password
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeActuatorPasswordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Requires a connected actuator. The form receives the application level, the
                // actuator's login level, the stored password and the name, so LastLoginLevel must
                // have a value when this runs.
                if (_currentlyConnectedBTDevice != null && _currentlyConnectedBTDevice is Actuator)
                {
                    Actuator actuator = (Actuator)_currentlyConnectedBTDevice;

                    ChangeActuatorPasswordForm caForm = new ChangeActuatorPasswordForm(CurrentLoginLevel, actuator.LastLoginLevel.Value, actuator.Password, actuator.Name);
                    caForm.ShowDialog();
                }
                else
                {
                    MessageBox.Show(Dorrero.Resources.CommonAppResources.NO_ONLINE_ACUATOR, Dorrero.Resources.CommonAppResources.CHANGE_ACTUATOR_PASSWORD_TITLE);
                }
            }
            catch(Interfaces.OnlineActuatorChangePasswordFailedException ex)
            {
                // A failed actuator password change is shown to the user and swallowed; other
                // exceptions are logged and rethrown.
                MessageBox.Show(ex.Message, Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }

        }

        #endregion
        /// <summary>
        /// Opens the Offline configuration from the ICF or IDF File.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // When the dialog is not confirmed, fileToOpen stays empty and still goes through
                // the extension check below.
                string fileToOpen = string.Empty;
                if (fdlgOpenAcf.ShowDialog() == DialogResult.OK)
                {
                    fileToOpen = fdlgOpenAcf.FileName;
                }
                // The branch depends on a case-sensitive substring test of the extension: "a.idf"
                // goes to LoadIdfFile, while "a.icf" or "a.IDF" go to FetchOfflineConfiguration.
                if (Path.GetExtension(fileToOpen).Contains("idf"))
                {
                    LoadIdfFile(fileToOpen);
                }
                else 
                {
                    FetchOfflineConfiguration(fileToOpen);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageBox.Show(ex.Message, Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }


        
        /// <summary>
        /// Load offline configuration from idf file.
        /// </summary>
        /// <param name="idfToOpen">File path of IDF file which needs to be loaded.</param>
        public void LoadIdfFile(string idfToOpen)
        {
            try
            {
                // The IDF is treated as a zip archive and extracted into a fresh temporary folder;
                // only the first .icf found there is used.
                string folderToUnzipTo = CreateTempFolder();
                UnZipFile(idfToOpen, folderToUnzipTo);
                string[] icfFile = Directory.GetFiles(folderToUnzipTo, "*.icf");
                if (icfFile.Length > 0)
                {
                    FetchOfflineConfiguration(icfFile[0]);
                    // Recording the ICF-to-IDF pairing after the configuration is opened links the
                    // extracted ICF with the archive it came from.
                    SaveIdfMap(icfFile[0], idfToOpen);
                }
                else
                {
                    MessageBox.Show("Invalid IDF file.", Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // Unlike the menu handlers, this method reports every failure to the user and
                // never rethrows, so callers do not see exceptions from it.
                MessageBox.Show(ex.Message, Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                MessageBox.Show("Error opening IDF file. " + ex.Message, Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Save BST Configuration to ACF.
        /// </summary>
        /// <param name="defaultFileName">default filename for the SaveAs dialog (null if no default name to be used).</param>
        private void SaveBSTConfigFileToAcf(string defaultFileName)
        {
            try
            {
                // Saving needs an active BST configuration hierarchy; without one the user is told
                // and nothing is written.
                if (_currActiveBSTFileConfigHierarchy == null)
                {
                    MessageBox.Show(Dorrero.Resources.CommonAppResources.NO_CONFIG_SELECTED, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

              
                // The dialog's file name is cleared first so a name from an earlier save does not
                // carry over when no default is given.
                fldlgSaveToACF.FileName = "";
                if (defaultFileName != null && defaultFileName.Length > 0)
                {
                    //Make the default name a valid file name.
                    StringBuilder sbDefaultFileName = new StringBuilder(defaultFileName);
                    // Slashes and colons in the default name are replaced with dashes to give a
                    // valid file name; for example, "a/b:c" becomes "a-b-c".
                    sbDefaultFileName.Replace('/', '-');
                    sbDefaultFileName.Replace(':', '-');
                     

                    fldlgSaveToACF.FileName = sbDefaultFileName.ToString();
                }

                if (fldlgSaveToACF.ShowDialog() == DialogResult.OK)
                {
                    string saveToAcf = fldlgSaveToACF.FileName;
                    // An existing read-only target is refused with a warning before anything is
                    // downloaded or written.
                    if (System.IO.File.Exists(saveToAcf) && (System.IO.File.GetAttributes(saveToAcf) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                    {
                        MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.WARNING_READ_ONLY_FILE, saveToAcf), Dorrero.InsightII.Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    #region "Core Data logger Area Download from Manual or Bulk Mode"
                    // When a user opens a configuration and goes to the data logger tabs, they might have fetched some and not finished.
                    // In case of importing CDFs download all does not get all data logger view sections from the asset class.
                    // Download all only checks for AreDataLoggersFetched property.
                    if (_currActiveBSTFileConfigHierarchy.ConfigurationModel.CreationMode == Interfaces.ModelCreationMode.Online || _currActiveBSTFileConfigHierarchy.ConfigurationModel.CreationMode == Interfaces.ModelCreationMode.BST)
                    {
                        // Only Online and BST models are checked for unfinished data logger
                        // downloads; other creation modes are saved directly.
                        bool dataFetchDone = true;


                        List<ushort> avaliableAssetIDs = new List<ushort>();
                        // An online model asks the client for asset IDs with no arguments, while
                        // the others ask using the ADF info of the model.
                        if (_currActiveBSTFileConfigHierarchy.ConfigurationModel.CreationMode == Interfaces.ModelCreationMode.Online)
                            avaliableAssetIDs = _currActiveBSTFileConfigHierarchy.ConfigurationModel.ConfigurationClient.GetAvaliableAssetIDs();
                        else
                            avaliableAssetIDs = _currActiveBSTFileConfigHierarchy.ConfigurationModel.ConfigurationClient.GetAvaliableAssetIDs(_currActiveBSTFileConfigHierarchy.ConfigurationModel.ADFInfo);
                        

                        foreach (Dorrero.InsightII.DataClient.AssetDataLoggerInfo assetInfo in _currActiveBSTFileConfigHierarchy.ConfigurationModel.AssetDataLoggerCollection)
                        {
                            if (assetInfo.IsDataLoggerDefined)
                            {
                                if (!assetInfo.AreDataLoggersFetched)
                                {
                                    // An empty ID list is treated as "all assets available". The
                                    // scan stops at the first asset that has loggers defined but
                                    // not fetched, is available, and whose hierarchy has data
                                    // logger sections. For example, with IDs {3, 7}, an unfetched
                                    // asset 7 triggers the prompt, while an unfetched asset 5 does
                                    // not.
                                    if (avaliableAssetIDs.Count == 0 || avaliableAssetIDs.Contains(assetInfo.AssetObject.ID))
                                    {
                                        if (_currActiveBSTFileConfigHierarchy.DataLoggerSections != null && _currActiveBSTFileConfigHierarchy.DataLoggerSections.Count > 0)
                                        {
                                            dataFetchDone = false;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        if (!dataFetchDone)
                        {
                            // The dialog receives the whole asset collection and the available
                            // IDs; each asset the user selects is then downloaded one after
                            // another before saving.
                            DataLogFetchRemainingDialog dlg = new DataLogFetchRemainingDialog(_currActiveBSTFileConfigHierarchy.ConfigurationModel.AssetDataLoggerCollection, avaliableAssetIDs);
                            if (dlg.ShowDialog() == DialogResult.OK)
                            {
                                if (dlg.SelectedAssets.Count != 0)
                                {
                                    foreach (Dorrero.InsightII.DataClient.AssetDataLoggerInfo assetInfo in dlg.SelectedAssets)
                                    {
                                        DataLoggerDownloadForm ddForm = new DataLoggerDownloadForm(assetInfo, false, this);
                                        ddForm.StartOperation();
                                    }
                                }
                            }
                        }
                    } 
                    #endregion
                    

                    // The save runs whether or not the remaining downloads were chosen or
                    // cancelled, so unfetched logger data is simply left out of the file.
                    UIController.UIControllerSingleton.Instance.SaveAsConfiguration(saveToAcf, _currActiveBSTFileConfigHierarchy);


                    // After saving, the new file is opened as the offline configuration so the
                    // tree and view reflect the saved copy.
                    FetchOfflineConfiguration(saveToAcf);
                    
                    
                    MessageBox.Show(Dorrero.Resources.CommonAppResources.CONFIGURATION_SAVE_TO_ACF_SUCCESS, Dorrero.Resources.CommonAppResources.SAVE_CONFIGURATION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                 }
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageBox.Show(ex.Message, Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }
    }
}
