/*
 * Handles the main form's configuration export, its status bar login text, drag-and-drop in the
 * mode tree, and context-menu uploads to Bluetooth devices. Export writes the active configuration
 * hierarchy to a comma- or tab-separated file and can also write the asset data logs, downloading
 * any that have not been fetched yet. A tree drag begins in ModeTreeView_ItemDrag, is narrowed by
 * DragEnter and DragOver, which select the node under the cursor and may set _isBSTDragDrop, and
 * ends in ModeTreeView_DragDrop, which branches on the types of the dragged node's tag and the
 * target node's tag. The uploads connect the target device through ConnectDevice when it is not
 * already connected, and BST targets may have their file list fetched before the upload starts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;

using Dorrero.InsightII.Resources;
using Dorrero.Resources;

using Dorrero.InsightII.BaseDataLogControls;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.CPChat;
using Dorrero.InsightII.FirmwareManager;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.SubscriptionManager;
using Dorrero.InsightII.UIBuilder;
using Dorrero.InsightII.UserManagement;
using Dorrero.InsightII.Utilities;
using ResourceUtility = Dorrero.Resources.ResourceUtility;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    public partial class MainForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Exports the active configuration, then the data logs of every asset to a second file
        /// beside it, downloading loggers that have not been fetched yet. Does nothing when no
        /// configuration hierarchy is active.
        /// </summary>
        private void ConfigurationAndDataLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_currActiveConfigHierarchy == null)
            {
                return;
            }

            try
            {
                if (fldgExportConfig.ShowDialog() == DialogResult.OK)
                {
                    // The extension comparison is case-sensitive, so ".TXT" or any other extension
                    // leaves ValueSeparator at whatever value it held before.
                    if (string.Compare(System.IO.Path.GetExtension(fldgExportConfig.FileName), ".txt", false) == 0)
                    {
                        ExportCSV.ValueSeparator = "\t\t\t";
                    }
                    else if (string.Compare(System.IO.Path.GetExtension(fldgExportConfig.FileName), ".csv", false) == 0)
                    {
                        ExportCSV.ValueSeparator = ",";
                    }

                    // The configuration file is written first, so a data log failure further down
                    // still leaves this file on disk.
                    ExportCSV.ExportConfiguration(_currActiveConfigHierarchy.ConfigurationModel,
                                                            fldgExportConfig.FileName);

                    System.IO.FileInfo finfo = new System.IO.FileInfo(fldgExportConfig.FileName);
                    // Builds the data log path from the chosen file's folder, the "DataLogger"
                    // prefix, an underscore and the chosen file name. For example,
                    // "C:\exports\cfg.csv" gives "C:\exports\DataLogger_cfg.csv".
                    string dataLogFile = string.Format("{0}{3}{1}_{2}", finfo.DirectoryName,
                                                       "DataLogger",
                                                       finfo.Name, System.IO.Path.DirectorySeparatorChar);

                    if (_currActiveConfigHierarchy.ConfigurationModel.AssetDataLoggerCollection.Count > 0)
                    {
                        try
                        {
                            // Only the first logger's fetched flag decides whether the download
                            // loop runs at all. Inside the loop, each logger is checked again on
                            // its own.
                            if (!_currActiveConfigHierarchy.ConfigurationModel.AssetDataLoggerCollection[0].AreDataLoggersFetched)
                            {
                                foreach (AssetDataLoggerInfo assetDataLogger in _currActiveConfigHierarchy.ConfigurationModel.AssetDataLoggerCollection)
                                {
                                    // A logger is downloaded only when it is defined, has not been
                                    // fetched, and the hierarchy has at least one data logger
                                    // section; otherwise it is exported with whatever data it
                                    // already holds.
                                    if (assetDataLogger.IsDataLoggerDefined && !assetDataLogger.AreDataLoggersFetched &&
                                        _currActiveConfigHierarchy.DataLoggerSections != null &&
                                        _currActiveConfigHierarchy.DataLoggerSections.Count > 0)
                                    {
                                        DataLoggerDownloadForm dataLoggerForm = new DataLoggerDownloadForm(assetDataLogger, false, this);
                                        dataLoggerForm.StartOperation();
                                    }
                                }
                            }

                            // Every asset in the collection is passed to the export, not only the
                            // ones downloaded above.
                            ExportCSV.ExportDataLog(_currActiveConfigHierarchy.ConfigurationModel.AssetDataLoggerCollection,
                                                    dataLogFile);
                        }
                        catch (Exception ex)
                        {
                            // Download and data log export errors are only shown here. Execution
                            // then continues to the success message below.
                            MessageBox.Show(ex.Message, CommonAppResources.EXPORT_CONFIGURATION_DATALOG_TITLE,
                                             MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    else
                    {
                        // Reached when the configuration has no assets with data loggers; the
                        // configuration file has already been written at this point.
                        MessageBox.Show(CommonAppResources.DATA_LOGS_NOT_AVAILABLE, CommonAppResources.EXPORT_CONFIGURATION_DATALOG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    // This message appears on every path that reaches here, including after a data
                    // log error or the "not available" notice.
                    MessageBox.Show(CommonAppResources.EXPORT_CONFIGURATION_SUCCESS, CommonAppResources.EXPORT_CONFIGURATION_DATALOG_TITLE,
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (System.UnauthorizedAccessException ex)
            {
                // Access-denied errors, such as a read-only target file, are shown to the user and
                // not rethrown.
                MessageBox.Show(ex.Message, AppResources.INSIGHT_II,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Any other failure is logged and rethrown to the caller.
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Exports only the active configuration to the chosen file, using the same extension-based
        /// separator choice as the combined export. Does nothing when no configuration is active.
        /// </summary>
        private void ConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_currActiveConfigHierarchy == null)
            {
                return;
            }

            try
            {
                if (fldgExportConfig.ShowDialog() == DialogResult.OK)
                {
                    if (string.Compare(System.IO.Path.GetExtension(fldgExportConfig.FileName), ".txt", false) == 0)
                    {
                        ExportCSV.ValueSeparator = "\t\t\t";
                    }
                    else if (string.Compare(System.IO.Path.GetExtension(fldgExportConfig.FileName), ".csv", false) == 0)
                    {
                        ExportCSV.ValueSeparator = ",";
                    }

                    ExportCSV.ExportConfiguration(_currActiveConfigHierarchy.ConfigurationModel,
                                                            fldgExportConfig.FileName);

                    // The title here is the configuration-only export title, which sets this
                    // message apart from the combined export's message.
                    MessageBox.Show(CommonAppResources.EXPORT_CONFIGURATION_SUCCESS, CommonAppResources.EXPORT_CONFIGURATION_TITLE,
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (System.UnauthorizedAccessException ex)
            {
                MessageBox.Show(ex.Message, AppResources.INSIGHT_II,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Refreshes the login-level text each time the form is activated, so a level changed in
        /// another window shows once the user returns here.
        /// </summary>
        private void MainForm_Activated(object sender, EventArgs e)
        {
            // The current login level's enum name is upper-cased and used as a resource key.
            // Status bar item 2 gets the formatted result both as its text and as its tooltip.
            statusBar.Items[2].Text = string.Format(AppResources.STATUS_INSIGHTII_LOGIN_HEADER, ResourceUtility.GetResource(GlobalConstants.CURRENT_USER_LOGIN_LEVEL.ToString().ToUpper()));
            statusBar.Items[2].ToolTipText = string.Format(AppResources.STATUS_INSIGHTII_LOGIN_HEADER, ResourceUtility.GetResource(GlobalConstants.CURRENT_USER_LOGIN_LEVEL.ToString().ToUpper()));

        }

        /// <summary>
        /// Double-clicking the privilege status item opens the same flow as the change-privilege
        /// menu item.
        /// </summary>
        private void ToolStripStatusPrivilegeLevel_DoubleClick(object sender, EventArgs e)
        {
            ChangePrivilegeToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Starts a tree drag, but only after any unsaved edits in the current view have been dealt
        /// with.
        /// </summary>
        private void ModeTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            try
            {
                // If the current view is dirty, the user chooses Yes (save the view and the IDF),
                // No (discard the edits) or Cancel. In all three cases the handler returns without
                // starting the drag, so the user must drag again.
                if (UIControllerSingleton.Instance.CurrentView != null && UIControllerSingleton.Instance.CurrentView.IsViewDirty())
                {
                    DialogResult dr = MessageBox.Show(CommonAppResources.UNSAVED_MB_MSG
                                                      , CommonAppResources.UNSAVED_MB_TITLE
                                                      , MessageBoxButtons.YesNoCancel
                                                      , MessageBoxIcon.Warning);

                    if (dr == DialogResult.Yes)
                    {
                        UIControllerSingleton.Instance.CurrentView.Save();
                        this.SaveCurrentIdf();
                    }
                    else if (dr == DialogResult.No)
                    {
                        UIControllerSingleton.Instance.CurrentView.Reset();
                    }

                    return;
                }
            }
            catch (System.UnauthorizedAccessException)
            {
                // A save that fails for lack of file access is reported here, and no drag is
                // started.
                MessageBox.Show(CommonAppResources.FILE_ACCESS_DENIED, AppResources.INSIGHT_II,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }

            TreeNode node = (TreeNode) e.Item;

            // Only configuration, firmware, BST configuration file and mission operation nodes can
            // be dragged. Other nodes are ignored.
            if (node.Tag is ConfigNodeIdentifier || node.Tag is FirmwareNodeIdentifier || node.Tag is BSTConfigFileIdentifier || node.Tag is MissionOperationIdentifier)
            {
                DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }

        private void ModeTreeView_DragEnter(object sender, DragEventArgs e)
        {
            // Drag coordinates arrive in screen space and are converted to tree client space
            // before the hit test. The node under the cursor is selected as visual feedback.
            Point destPoint = (sender as TreeView).PointToClient(new Point(e.X, e.Y));
            TreeNode destNode = (sender as TreeView).GetNodeAt(destPoint);
            (sender as TreeView).SelectedNode = destNode;

            // The effect is judged by the node under the cursor when the drag enters. If that node
            // does not match, this handler leaves the effect unset.
            if (destNode != null && destNode.Tag != null)
            {
                // Move is allowed over an offline configuration exactly two levels below
                // _offlineActuatorHeadNode (for example Level 3 when the head node is at Level 1),
                // over firmware or BST configuration file nodes, and over mission nodes unless the
                // login level is User.
                if ((destNode.Tag is ConfigNodeIdentifier &&
                    (destNode.Tag as ConfigNodeIdentifier).RootConfigNodeType == ConfigurationType.Offline &&
                    (destNode.Level - _offlineActuatorHeadNode.Level - 2) == 0) ||
                    destNode.Tag is FirmwareNodeIdentifier ||
                    destNode.Tag is BSTConfigFileIdentifier || 
                    (destNode.Tag is MissionOperationIdentifier && GlobalConstants.CURRENT_USER_LOGIN_LEVEL != LoginLevel.User))
                { 
                    e.Effect = DragDropEffects.Move;

                    // Marks the drag as a BST file drag. DragDrop clears this flag on its BST file
                    // paths.
                    if(destNode.Tag is BSTConfigFileIdentifier)
                    {
                        _isBSTDragDrop = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the drop, choosing an action from the dragged node's tag type and the target node's
        /// tag type.
        /// </summary>
        private void ModeTreeView_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The format name is the full type name of TreeNode, which is how ItemDrag's
                // DoDragDrop(e.Item) publishes the dragged node.
                if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
                {
                    TreeNode draggedNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
                    TreeNode destNode;

                    Point destPoint = (sender as TreeView).PointToClient(new Point(e.X, e.Y));
                    TreeNode tmpDestNode = (sender as TreeView).GetNodeAt(destPoint);
                    (sender as TreeView).SelectedNode = tmpDestNode;

                    // The target is read back through SelectedNode after the node under the cursor
                    // has been assigned to it.
                    destNode = (sender as TreeView).SelectedNode;

                    if (draggedNode != null && destNode != null)
                    {
                        if (draggedNode.Tag == null)
                        {
                            return;
                        }

                        // An offline configuration dragged from two levels below the offline
                        // actuator head can be uploaded to an online actuator or to a BST.
                        if (draggedNode.Tag is ConfigNodeIdentifier &&
                            (draggedNode.Tag as ConfigNodeIdentifier).RootConfigNodeType == ConfigurationType.Offline &&
                            (draggedNode.Level - _offlineActuatorHeadNode.Level - 2) == 0)
                        {
                            if (destNode.Tag is OnlineActuatorConfigNodeIdentifier)
                            {
                                // Users at the User login level cannot upload a configuration to
                                // an actuator. Their drop is silently ignored.
                                if (GlobalConstants.CURRENT_USER_LOGIN_LEVEL == LoginLevel.User)
                                {
                                    return;
                                }

                                OnlineActuatorConfigNodeIdentifier nodeID = destNode.Tag as OnlineActuatorConfigNodeIdentifier;

                                if (nodeID.OnlineActuator != null)
                                {
                                    BlueToothDevice newActuator = nodeID.OnlineActuator;

                                    // The user must confirm overwriting the named actuator's
                                    // configuration before anything is connected or uploaded.
                                    DialogResult dr = MessageBox.Show(string.Format(CommonAppResources.UPLOAD_CONFIGURATION_ON_ACTUATOR_WARNING, newActuator.Name.Trim()), CommonAppResources.UPLOAD_CONFIG_TITLE, MessageBoxButtons.YesNo);

                                    if (dr == DialogResult.No)
                                    {
                                        return;
                                    }

                                    if (!newActuator.IsConnected)
                                    {
                                        if (!ConnectDevice(newActuator))
                                        {
                                            return;
                                        }
                                    }

                                    // The dragged node's Name is the key the upload uses to find
                                    // the offline configuration.
                                    this.UploadConfigurationOnActuator(newActuator as Actuator, draggedNode.Name);
                                }
                            }
                            else if (destNode.Tag is BTDeviceNodeIdentifier)
                            {
                                BTDeviceNodeIdentifier nodeID = destNode.Tag as BTDeviceNodeIdentifier;

                                // Bluetooth device nodes other than BSTs are ignored as
                                // configuration targets.
                                if (!(nodeID.Device is BST))
                                {
                                    return;
                                }

                                BST newDevice = (nodeID.Device as BST);

                                // Stays true when the BST was already connected, so the upload
                                // goes ahead without fetching its files again.
                                bool isFetchFileSuccessful = true;
                                if (!newDevice.IsConnected)
                                {
                                    if (!ConnectDevice(newDevice))
                                    {
                                        return;
                                    }
                                    // The BST file list is fetched only right after a new
                                    // connection. A failed fetch cancels the upload.
                                    isFetchFileSuccessful = this.FetchOnlineBSTFiles(newDevice);
                                }

                                if (isFetchFileSuccessful == true)
                                {
                                    this.UploadConfigurationOnBST(newDevice, draggedNode.Name);
                                }
                            }
                        }
                        else if (draggedNode.Tag is FirmwareNodeIdentifier)
                        {
                            // Firmware can be dropped onto an online actuator or onto a BST device
                            // node. Other targets do nothing.
                            FirmwareNodeIdentifier fwNodeIdentifier = draggedNode.Tag as FirmwareNodeIdentifier;

                            if (destNode.Tag is OnlineActuatorConfigNodeIdentifier)
                            {
                                OnlineActuatorConfigNodeIdentifier nodeID = destNode.Tag as OnlineActuatorConfigNodeIdentifier;

                                Actuator newDevice = nodeID.OnlineActuator;

                                if (newDevice == null)
                                {
                                    return;
                                }

                                if (!nodeID.OnlineActuator.IsConnected)
                                {
                                    if (!ConnectDevice(newDevice))
                                    {
                                        return;
                                    }
                                }

                                // The firmware file path comes from the dragged firmware node's
                                // details.
                                this.UploadActuatorFirmware(nodeID.OnlineActuator, fwNodeIdentifier.FWDetails.Filename);
                            }
                            else if (destNode.Tag is BTDeviceNodeIdentifier)
                            {
                                BTDeviceNodeIdentifier nodeID = destNode.Tag as BTDeviceNodeIdentifier;

                                // Any device that is not a BST becomes null here and ends the
                                // drop.
                                BST newDevice = (nodeID.Device as BST);

                                if (newDevice == null)
                                {
                                    return;
                                }

                                if (!newDevice.IsConnected)
                                {
                                    if (!ConnectDevice(newDevice))
                                    {
                                        return;
                                    }

                                    // On a fresh BST connection the file list is fetched, but
                                    // unlike the configuration path its result does not stop the
                                    // firmware upload.
                                    this.FetchOnlineBSTFiles(newDevice);
                                }

                                this.UploadBSTFirmware(nodeID.Device as BST, fwNodeIdentifier.FWDetails.Filename);
                            }
                        }
                        else if (draggedNode.Tag is BSTConfigFileIdentifier)
                        {
                            // A BST configuration file dropped anywhere under the offline
                            // actuators branch, or onto the offline root itself, is saved locally.
                            // FullPath joins node texts with the tree's path separator, which this
                            // check expects to be a backslash.
                            if (destNode.FullPath.Contains(CommonAppResources.OFFLINE_NODE.ToUpper() + "\\" + CommonAppResources.ACTUATORS_NODE) ||
                                (destNode.Text == CommonAppResources.OFFLINE_NODE.ToUpper()))
                            {
                                BSTConfigFileIdentifier nodeID = draggedNode.Tag as BSTConfigFileIdentifier;

                                // RootNodeID holds "deviceID~fileID". For example, "A12~7" gives
                                // deviceID "A12" and fileID 7. It must contain '~', because
                                // Substring(0, -1) throws otherwise. A file part that cannot be
                                // parsed leaves fileID at 0.
                                string deviceID = nodeID.RootNodeID.Substring(0, nodeID.RootNodeID.IndexOf('~'));
                                long fileID = 0;
                                Int64.TryParse(nodeID.RootNodeID.Substring(nodeID.RootNodeID.IndexOf('~') + 1), out fileID);

                                // The hierarchy is replaced by the cached entry below on every
                                // path that reaches the save.
                                _currActiveBSTFileConfigHierarchy = new ConfigurationHierarchy();
                                
                                // This indexer assumes both the device key and the file key are
                                // already present. A null entry means the file's configuration has
                                // not been fetched from the BST yet.
                                if (_currentlyOpenedBSTConfigurations[deviceID][fileID] == null)
                                {
                                    DialogResult result= MessageBox.Show(CommonAppResources.NO_CONFIG_FETCHED, AppResources.INSIGHT_II, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);

                                    if (result == DialogResult.Yes)
                                    {
                                        _isBSTDragDrop = false;
                                        FetchConfigFileFromBST(nodeID, draggedNode); 
                                        // The cache is read again after the fetch, so the save
                                        // uses the hierarchy the fetch stored.
                                        _currActiveBSTFileConfigHierarchy = _currentlyOpenedBSTConfigurations[deviceID][fileID]; 
                                    }
                                    else
                                    {
                                        _isBSTDragDrop = false;
                                        return;
                                    }
                                }
                                else
                                {
                                    _currActiveBSTFileConfigHierarchy = _currentlyOpenedBSTConfigurations[deviceID][fileID]; 
                                    _isBSTDragDrop = false;
                                }

                                // Saves the hierarchy that was just set as active, named from the
                                // dragged node's trimmed text.
                                SaveBSTConfigFileToAcf(draggedNode.Text.Trim());
                            }
                            else if (destNode.Tag is OnlineActuatorConfigNodeIdentifier)
                            {
                                // Unlike the offline configuration path, users at the User login
                                // level get an explicit denial message here.
                                if (GlobalConstants.CURRENT_USER_LOGIN_LEVEL == LoginLevel.User)
                                {
                                    MessageBox.Show(CommonAppResources.DRAG_DROP_DENIED, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }

                                BSTConfigFileIdentifier nodeID = draggedNode.Tag as BSTConfigFileIdentifier;

                                // Files whose device type is "IQ2" cannot be sent to an actuator
                                // this way.
                                if(nodeID.FileInfo.DeviceType == "IQ2")
                                {
                                    MessageBox.Show("This functionality for uploading Configuration is not supported for IQ2 files", AppResources.INSIGHT_II);
                                    return;
                                }
                                
                                // The BST file node sits two levels below its BST device node, so
                                // the device is taken from the grandparent's tag.
                                BST bst = (draggedNode.Parent.Parent.Tag as BTDeviceNodeIdentifier).Device as BST;
                                Actuator actuator = (destNode.Tag as OnlineActuatorConfigNodeIdentifier).OnlineActuator;

                                string deviceID = nodeID.RootNodeID.Substring(0, nodeID.RootNodeID.IndexOf('~'));
                                long fileID = 0;
                                Int64.TryParse(nodeID.RootNodeID.Substring(nodeID.RootNodeID.IndexOf('~') + 1), out fileID);

                                if (_currentlyOpenedBSTConfigurations[deviceID][fileID] == null)
                                {
                                    DialogResult result = MessageBox.Show(CommonAppResources.NO_CONFIG_FETCHED, AppResources.INSIGHT_II, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);

                                    if (result == DialogResult.Yes)
                                    {
                                        _isBSTDragDrop = false;                                       
                                        FetchConfigFileFromBST(nodeID, draggedNode); 
                                    }
                                    else
                                    {
                                        _isBSTDragDrop = false;
                                        return;
                                    }
                                }
                                else
                                {
                                    _isBSTDragDrop = false;
                                }
                                
                                // The flag is set for the disconnect, prompt, connect and upload
                                // steps and cleared at the end of this branch.
                                _isBSTDragDrop = true;
                                
                                // A connected source BST is disconnected before the actuator
                                // prompt and the actuator connection.
                                if (bst.IsConnected)
                                {
                                    DisconnectDevice(bst);
                                }

                                DialogResult dr = MessageBox.Show(string.Format(CommonAppResources.UPLOAD_CONFIGURATION_ON_ACTUATOR_WARNING, actuator.Name.Trim()), CommonAppResources.UPLOAD_CONFIG_TITLE, MessageBoxButtons.YesNo);

                                if (dr == DialogResult.Yes)
                                {
                                    if (!actuator.IsConnected)
                                    {
                                        if (!ConnectDevice(actuator))
                                        {
                                            return;
                                        }
                                    }

                                    // The upload receives both devices plus the parsed device and
                                    // file IDs, so it can find the cached configuration taken from
                                    // the BST.
                                    this.UploadConfigurationOnActuatorFromBST(actuator, bst, draggedNode.Name, deviceID, fileID);
                                }

                                _isBSTDragDrop = false;
                            }
                        }
                        else if (draggedNode.Tag is MissionOperationIdentifier && destNode.Tag is MissionOperationIdentifier)
                        {
                            // Reorders the BST's missions. The BST comes from the dragged node's
                            // grandparent, which must carry a BTDeviceNodeIdentifier.
                            BST bst = (draggedNode.Parent.Parent.Tag as BTDeviceNodeIdentifier).Device as BST;
                            List<MissionOperation> missionList = new List<MissionOperation>();
                            // Dropping onto an earlier mission puts the dragged node in that
                            // mission's place and shifts the target down. For example, in
                            // [A,B,C,D] dragging D onto B gives [A,D,B,C]. Dropping onto a node at
                            // the same index changes nothing.
                            if (destNode.Index < draggedNode.Index)
                            {
                                draggedNode.Parent.Nodes.Remove(draggedNode);
                                destNode.Parent.Nodes.Insert(destNode.Index, draggedNode);

                                missionList.Clear();

                                // The whole sibling list, in its new order, is written to the BST.
                                // Every sibling is assumed to carry a MissionOperationIdentifier
                                // tag.
                                foreach (TreeNode tNode in destNode.Parent.Nodes)
                                {
                                    missionList.Add((tNode.Tag as MissionOperationIdentifier).BSTMissionOperation);
                                }

                                BSTMissionWriteWaitForm writeToBST = new BSTMissionWriteWaitForm(missionList, this);
                                writeToBST.StartOperation();

                                // Reads the missions back from the BST after the write, which also
                                // updates _hasCustomMissionOnBST.
                                FetchOnlineBSTMissions(bst, out _hasCustomMissionOnBST);
                            }
                            else if (destNode.Index > draggedNode.Index)
                            {
                                // Dropping onto a later mission places the dragged node after it.
                                // After the removal the target's index has already shrunk by one.
                                // For example, in [A,B,C,D] dragging A onto C gives [B,C,A,D].
                                draggedNode.Parent.Nodes.Remove(draggedNode);
                                destNode.Parent.Nodes.Insert(destNode.Index + 1, draggedNode);

                                missionList.Clear();

                                foreach (TreeNode tNode in destNode.Parent.Nodes)
                                {
                                    missionList.Add((tNode.Tag as MissionOperationIdentifier).BSTMissionOperation);
                                }

                                BSTMissionWriteWaitForm writeToBST = new BSTMissionWriteWaitForm(missionList, this);
                                writeToBST.StartOperation();

                                FetchOnlineBSTMissions(bst, out _hasCustomMissionOnBST);
                            }
                        }
                    }
                }
            }
            catch (OnlineActuatorUploadFailedException ex)
            {
                // A failed actuator upload is logged at HIGH level and shown to the user without
                // being rethrown.
                LogWriter.Write(LogWriter.Level.HIGH, ex.Message);
                MessageBox.Show(ex.Message, CommonAppResources.UPLOAD_CONFIG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Any other exception is logged and rethrown.
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Scrolls the tree automatically during a drag and highlights nodes that can accept a
        /// drop.
        /// </summary>
        private void ModeTreeView_DragOver(object sender, DragEventArgs e)
        {
            TreeView _treeView = sender as TreeView;

            Point destPoint = _treeView.PointToClient(new Point(e.X, e.Y));
            // delta is the cursor's distance from the bottom edge of the tree. With a height of
            // 400, y=350 gives delta 50 (lower half), and y=50 gives delta 350 (upper half).
            int delta = _treeView.Height - destPoint.Y;
            TreeNode destNode = _treeView.GetNodeAt(destPoint.X, destPoint.Y);

            // Over empty space there is no node, so no scrolling or highlighting happens.
            if (destNode == null)
            {
                return;
            }

            // In the lower half the next visible node is brought into view, which scrolls down on
            // each DragOver event. At the exact middle (delta equal to half the height) neither
            // branch runs.
            if ((delta < _treeView.Height / 2) && (delta > 0))
            {
                if (destNode.NextVisibleNode != null)
                {
                    destNode.NextVisibleNode.EnsureVisible();
                }
            }

            // In the upper half the previous visible node is brought into view, which scrolls up.
            if ((delta > _treeView.Height / 2) && (delta < _treeView.Height))
            {
                if (destNode.PrevVisibleNode != null)
                {
                    destNode.PrevVisibleNode.EnsureVisible();
                }
            }

            // Device, online actuator, BST file and mission nodes are selected as the cursor
            // passes over them. Only BST file nodes set _isBSTDragDrop.
            if (destNode.Tag != null)
            {
                if (destNode.Tag is BTDeviceNodeIdentifier || destNode.Tag is OnlineActuatorConfigNodeIdentifier || destNode.Tag is BSTConfigFileIdentifier || destNode.Tag is MissionOperationIdentifier)
                {
                    (sender as TreeView).SelectedNode = destNode;

                    if (destNode.Tag is BSTConfigFileIdentifier)
                    {
                        _isBSTDragDrop = true;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the selected offline configuration from the loaded set and from the tree. Nodes
        /// that are not configurations are ignored.
        /// </summary>
        private void RemoveFromListContextMenu_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = modeTreeView.SelectedNode;

            if (selectedNode.Tag == null || !(selectedNode.Tag is ConfigNodeIdentifier))
            {
                return;
            }

            // The configuration is removed using the node's Name and its parent's Name before the
            // tree node itself is removed.
            this.RemoveOfflineConfiguration(selectedNode.Name, selectedNode.Parent.Name);

            selectedNode.Remove();
        }

        private void ExportConfigurationContextMenu_Click(object sender, EventArgs e)
        {
            // Exports the active configuration hierarchy through the menu handler, whether or not
            // it matches the node that was right-clicked.
            ConfigurationToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Uploads the selected offline configuration to a Bluetooth device the user picks from
        /// those currently available.
        /// </summary>
        private void UploadConfigurationContextMenu_Click(object sender, EventArgs e)
        {
            if (!(modeTreeView.SelectedNode.Tag is ConfigNodeIdentifier))
            {
                return;
            }

            // The selected node's Name must be a key of the opened offline configuration files, so
            // nodes not loaded from a file are skipped.
            if (!_currentlyOpenedOfflineConfigFiles.ContainsKey(modeTreeView.SelectedNode.Name))
            {
                return;
            }

            List<string> availableDevices = new List<string>();
            // When no Bluetooth devices are available, a warning is shown instead of the picker.
            if (_availableBTDevices != null && _availableBTDevices.Count > 0)
            {
                foreach (string devName in _availableBTDevices.Keys)
                {
                    availableDevices.Add(devName);
                } 
                
                SelectBluetoothDeviceForm DeviceSelectionDlg = new SelectBluetoothDeviceForm(availableDevices);

                if (DeviceSelectionDlg.ShowDialog() == DialogResult.OK)
                {
                    BlueToothDevice newDevice = _availableBTDevices[DeviceSelectionDlg.SelectedDevice];

                    if (!newDevice.IsConnected)
                    {
                        if (!ConnectDevice(newDevice))
                        {
                            return;
                        }
                    }

                    // The upload routine is chosen from the device's runtime type. Devices that
                    // are neither BST nor Actuator get nothing uploaded.
                    if (newDevice is BST)
                    {
                        this.UploadConfigurationOnBST((newDevice as BST), modeTreeView.SelectedNode.Name);
                    }
                    else if (newDevice is Actuator)
                    {
                        this.UploadConfigurationOnActuator((newDevice as Actuator), modeTreeView.SelectedNode.Name);
                    }
                }                
            }
            else
            {
                MessageBox.Show(CommonAppResources.NO_DEVICE_AVAILABLE_UPLOAD, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Lets the user pick a firmware file and opens it.
        /// </summary>
        private void OpenFirmwareToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string filename = string.Empty;

            if (fdlgFirmware.ShowDialog() == DialogResult.OK)
            {
                filename = fdlgFirmware.FileName;
            }

            // OpenFirmware is called even when the dialog is cancelled, with string.Empty as the
            // file name.
            OpenFirmware(filename);
        }

        /// <summary>
        /// Uploads the selected firmware node's file to a device chosen from those the firmware
        /// manager lists as compatible.
        /// </summary>
        private void UploadFirmwareContextMenu_Click(object sender, EventArgs e)
        {
            if (modeTreeView.SelectedNode == null)
            {
                return;
            }

            TreeNode selectedNode = modeTreeView.SelectedNode;

            if (selectedNode.Tag is FirmwareNodeIdentifier)
            {
                if (_availableBTDevices != null && _availableBTDevices.Count > 0)
                {
                    FirmwareNodeIdentifier nodeID = selectedNode.Tag as FirmwareNodeIdentifier;

                    string deviceName = string.Empty;

                    List<BluetoothDeviceInfo> availableDevices = new List<BluetoothDeviceInfo>();

                    foreach (BlueToothDevice device in _availableBTDevices.Values)
                    {
                        availableDevices.Add(device.DeviceInfo);
                    }

                    // The picker is limited to the available devices that the firmware manager
                    // returns for this firmware file.
                    SelectBluetoothDeviceForm deviceSelectionDlg = new SelectBluetoothDeviceForm(FirmwareManager.FirmwareManager.Instance.GetDeviceListToUploadFirmware(nodeID.FWDetails.Filename, availableDevices));

                    if (deviceSelectionDlg.ShowDialog() == DialogResult.OK)
                    {
                        deviceName = deviceSelectionDlg.SelectedDevice;

                        if (deviceName != string.Empty)
                        {
                            try
                            {
                                // A new connection is made only when nothing is connected or the
                                // connected device's name differs, ignoring case, from the chosen
                                // one.
                                if (_currentlyConnectedBTDevice == null || String.Compare(_currentlyConnectedBTDevice.Name, deviceName, true) != 0)
                                {
                                    BlueToothDevice btDevice = null;

                                    if (_availableBTDevices.ContainsKey(deviceName))
                                    {
                                        btDevice = _availableBTDevices[deviceName];
                                    }
                                    else
                                    {
                                        return;
                                    }

                                    if (!ConnectDevice(btDevice))
                                    {
                                        return;
                                    }
                                }

                                // The upload targets whatever _currentlyConnectedBTDevice holds
                                // after the connection step, not btDevice directly, and picks
                                // actuator or BST firmware by its type.
                                if (_currentlyConnectedBTDevice is Actuator)
                                {
                                    try
                                    {
                                        this.UploadActuatorFirmware(_currentlyConnectedBTDevice as Actuator, nodeID.FWDetails.Filename);
                                    }
                                    catch (Exception)
                                    {
                                        // Rethrows unchanged, so the outer handler logs the
                                        // failure before it propagates.
                                        throw;
                                    }
                                }
                                else if (_currentlyConnectedBTDevice is BST)
                                {
                                    this.UploadBSTFirmware(_currentlyConnectedBTDevice as BST, nodeID.FWDetails.Filename);
                                }
                            }
                            catch (Exception ex)
                            {
                                LogWriter.Write(ex);
                                throw;
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show(CommonAppResources.NO_DEVICE_AVAILABLE_UPLOAD, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Caches the online actuator's data model under its serial number.
        /// </summary>
        private void GetOnlineActuatorDataModel(Actuator onlineActuator)
        {

            // The model is requested on every call, using the bootloader-mode flag, even when one
            // is already cached.
            DataModel dataModel = UIControllerSingleton.Instance.GetOnlineActuatorDataModel(_isInBootLoaderMode);

            // The first model stored for a serial number is kept. Later calls never replace it.
            if (!_currentlyOpenedOnlineActuatorDataModels.ContainsKey(onlineActuator.SerialNo))
                _currentlyOpenedOnlineActuatorDataModels[onlineActuator.SerialNo] = dataModel;
        }
    }
}
