/*
 * Builds and refreshes the device and firmware tree for Bluetooth discovery, connection and
 * firmware handling, and starts the application's device definitions. StartUp fills the offline
 * and online device-type branches and sends the user to an install dialog when definitions are
 * missing or out of date. The Discover command clears the online state and opens a modal search
 * form, and its result handler hands the found devices to ProcessDiscoveredBTDevices. That method
 * sorts devices by name prefix into BST nodes or actuator nodes. Fetch, save and language-upload
 * handlers each set a wait handle and store the result in shared temporary fields, which the
 * waiting code reads once the handle is signalled.
 */
namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Resources;
    using System.Threading;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraVerticalGrid;

    using ICSharpCode.SharpZipLib.Zip;

    using Dorrero.InsightII.CommunicationManager.Bluetooth;
    using Dorrero.InsightII.FirmwareManager;
    using Dorrero.InsightII.Interfaces;
    using Dorrero.InsightII.UIBuilder;
    using Dorrero.InsightII.PresentationLayer.UIController;
    using Dorrero.InsightII.Resources;
    using Dorrero.InsightII.Utilities;
    using Dorrero.Resources;

    public partial class MainForm : XtraForm
    {
        /// <summary>
        /// Fetch Online Configuration Response event handler
        /// this event handler will only be called from Discover Devices Form modal dialog box i.e.
        /// called from the same user thread. So no need to lock the code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigurationFetch_OnAsyncResult(object sender, AsyncOperationEventArgs e)
        {
            try
            {
                // Both temporary results are cleared first, so a fetch that returns neither type
                // leaves them null and is not mistaken for an earlier fetch's data.
                this._tempConfigHierarchy = null;
                this._tempRawFileConfig = null;

                // The result is either a parsed hierarchy or raw file bytes; any other type is
                // ignored, and both fields stay null.
                if (e.Result is ConfigurationHierarchy)
                {
                    this._tempConfigHierarchy = e.Result as ConfigurationHierarchy;
                }
                else if (e.Result is byte[])
                {
                    this._tempRawFileConfig = e.Result as byte[];
                }

                // This releases the caller blocked on _configFetchEvent.WaitOne, which then reads
                // the temporary fields. For that reason the fields must be assigned before this
                // call.
                this._configFetchEvent.Set();
            }
            finally
            {
                // The finally block returns the main form to the front even when handling the
                // result throws.
                if (!this.Focused)
                {
                    this.BringToFront();
                }
            }
        }

        /// <summary>
        /// Save Online Configuration Response event handler
        /// this event handler will only be called from Discover Devices Form modal dialog box i.e.
        /// called from the same user thread. So no need to lock the code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnlineConfigurationSave_OnAsyncResult(object sender, AsyncOperationEventArgs e)
        {
            // Unlike the fetch handler, this one does not clear the temporary fields first, so a
            // field that this result does not assign keeps its previous value.
            try
            {
                if (e.Result is ConfigurationHierarchy)
                {
                    this._tempConfigHierarchy = e.Result as ConfigurationHierarchy;
                }
                else if (e.Result is byte[])
                {
                    this._tempRawFileConfig = e.Result as byte[];
                }
                else if (e.Result is Boolean)
                {
                    // A Boolean result reports whether the configuration file was saved, and the
                    // waiting code reads it from _bIsConfigFileSaved.
                    this._bIsConfigFileSaved = (bool)e.Result;
                }

                // This releases whoever waits on _configSaveEvent. The field assignments above
                // must come first.
                this._configSaveEvent.Set();
            }
            finally
            {
                if (!this.Focused)
                {
                    this.BringToFront();
                }
            }
        }

        /// <summary>
        /// Only signals _languageFileUploadEvent; the result payload in e is not read.
        /// </summary>
        private void UploadLanguageFile_OnAsyncResult(object sender, AsyncOperationEventArgs e)
        {
            try
            {
                this._languageFileUploadEvent.Set();
            }
            finally
            {
                if (!this.Focused)
                {
                    this.BringToFront();
                }
            }
        }

        /// <summary>
        /// Opens a firmware file and adds it as a node under the offline firmware branch. Open
        /// files are tracked by file name without extension, so two paths that share a base name,
        /// such as "x.hex" and "y/x.bin", are treated as the same firmware and the second is
        /// refused.
        /// </summary>
        private void OpenFirmware(string firmwareFile)
        {
            try
            {
                // An empty path, as from a cancelled file dialog, does nothing.
                if (firmwareFile != string.Empty)
                {
                    string fName = Path.GetFileName(firmwareFile);
                    string fNameWithoutExt = Path.GetFileNameWithoutExtension(firmwareFile);
                    // The duplicate check comes before the file is parsed, so an already open name
                    // is rejected without reading the file.
                    if (this._currentlyOpenedFirmwareFiles.ContainsKey(fNameWithoutExt))
                    {
                        MessageBox.Show(string.Format(CommonAppResources.FIRMWARE_FILE_NAME_ALREADY_OPEN, fName), AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // FirmwareManager returns null for a file it cannot read as firmware, and that
                    // case shows an invalid-firmware message instead of adding a node.
                    FirmwareDetails details = FirmwareManager.Instance.OpenFirmware(firmwareFile);
                    if (details != null)
                    {
                        TreeNode firmwareNode = TreeNodeUtil.GetFirmwareNode(details, fNameWithoutExt);
                        // The node name matches the dictionary key, so removing a node can find
                        // its entry with RemoveFirmware.
                        firmwareNode.Name = fNameWithoutExt; //this is used in Remove firmware
                        firmwareNode.ContextMenuStrip = this.offlineFirmwareMenu;
                        this._offlineFirmwaresHeadNode.Nodes.Add(firmwareNode);

                        this.modeTreeView.SelectedNode = firmwareNode;
                        // The file is recorded as open only after its node has been added and
                        // selected.
                        this._currentlyOpenedFirmwareFiles[fNameWithoutExt] = details;
                    }
                    else
                    {
                        MessageBox.Show(string.Format(CommonAppResources.INVALID_FIRMWARE, firmwareFile), CommonAppResources.OPEN_FIRMWARE_TITLE);
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // An access-denied error is shown to the user and swallowed. Every other exception
                // is logged and rethrown.
                MessageBox.Show(ex.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Boot-loader variant of OpenFirmware: it records the parsed file in the open-files
        /// dictionary but adds no tree node and shows no message for a duplicate or invalid file.
        /// </summary>
        private void OpenFirmwareInBootLoaderMode(string firmwareFile)
        {
            try
            {
                if (firmwareFile != string.Empty)
                {
                    string fName = Path.GetFileName(firmwareFile);
                    string fNameWithoutExt = Path.GetFileNameWithoutExtension(firmwareFile);

                    FirmwareDetails details = FirmwareManager.Instance.OpenFirmware(firmwareFile);
                    if (details != null)
                    {
                        // An entry that already exists keeps its earlier details, and the new
                        // parse result is discarded.
                        if (!this._currentlyOpenedFirmwareFiles.ContainsKey(fNameWithoutExt))
                        {
                            this._currentlyOpenedFirmwareFiles[fNameWithoutExt] = details;
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageBox.Show(ex.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// The argument is the firmware node's name, which OpenFirmware set to the file name
        /// without extension; an unknown name does nothing.
        /// </summary>
        private void RemoveFirmware(string FirmwareRootNode)
        {
            try
            {
                if (this._currentlyOpenedFirmwareFiles.ContainsKey(FirmwareRootNode))
                {
                    this._currentlyOpenedFirmwareFiles.Remove(FirmwareRootNode);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Startup sequence: choose Bluetooth, load the actuator types, build the tree branches,
        /// warn about invalid definition files, then populate the mission. Missing or outdated
        /// definitions lead to an install dialog and a restart, or to a rethrow if the user does
        /// not complete the install.
        /// </summary>
        private void StartUp()
        {
            try
            {
                // Communication is set to Bluetooth before any device-type data is loaded.
                DeviceManagement.SetCommunicationType(CommunicationType.Bluetooth);

                this._availableActuatorTypes = UIControllerSingleton.Instance.GetUniqueActuatorTypes();
                // A null type list is replaced with an empty read-only collection so that the
                // later Count, Contains and node-building calls can still run.
                if (this._availableActuatorTypes == null)
                {
                    this._availableActuatorTypes = new ReadOnlyCollection<string>(new List<string>());
                }

                this._availableActuatorSubTypes = UIControllerSingleton.Instance.GetUniqueActuatorSubTypes();
                if (this._availableActuatorSubTypes == null)
                {
                    this._availableActuatorSubTypes = new ReadOnlyCollection<string>(new List<string>());
                }

                // DeviceManagement receives the same type list that the tree is built from.
                DeviceManagement.SetAvailableDeviceTypes(this._availableActuatorTypes);

                // The type list is requested again for the online branch because a TreeNode can
                // belong to only one parent. Nodes whose text is "IQ2" are left out of both
                // branches.
                foreach (TreeNode deviceTypeNode in TreeNodeUtil.GetDeviceTypeNodeList(this._availableActuatorTypes))
                {
                    if (deviceTypeNode.Text == "IQ2")
                        continue;

                    this._offlineActuatorHeadNode.Nodes.Add(deviceTypeNode);
                }

                foreach (TreeNode deviceTypeNode in TreeNodeUtil.GetDeviceTypeNodeList(this._availableActuatorTypes))
                {
                    if (deviceTypeNode.Text == "IQ2")
                        continue;

                    this._onlineActuatorHeadNode.Nodes.Add(deviceTypeNode);
                }

                // Invalid definition files are reported in a single box, numbered from one with
                // file names only. For two entries the text reads "1) a.adf." and "2) b.adf.",
                // each followed by a blank line.
                ReadOnlyCollection<InvalidAdfNotification> list = UIControllerSingleton.Instance.GetInvalidADFList();
                if (list != null && list.Count > 0)
                {
                    string message = CommonAppResources.WARNING_INVALID_ADF_FILES + Environment.NewLine;

                    for (int i = 0; i < list.Count; i++)
                    {
                        message = message + string.Format("{0}) {1}.", (i + 1), Path.GetFileName(list[i].FileName)) +
                            Environment.NewLine + Environment.NewLine;
                    }


                    MessageBox.Show(message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // The check comes after the invalid-file warning, so the user sees which files
                // failed before the no-definitions path runs.
                if (this._availableActuatorTypes.Count == 0)
                {
                    throw new ADFStoreNotFoundException();
                }

                // PopulateMission runs only when at least one actuator type loaded.
                UIControllerSingleton.Instance.PopulateMission();
            }
            catch (SchemaValidationFailedException ex)
            {
                // Outdated definitions: the user is offered the installer.
                MessageBox.Show("The installed ADF files are out of date and must be updated.",
                    AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                InstallADF_Form frmInstallADF = new InstallADF_Form();
                // Closing the installer without OK rethrows the exception and aborts startup.
                if (frmInstallADF.ShowDialog(this) != DialogResult.OK)
                {
                    throw ex;
                }
                // The definitions are read once: the program starts again to load those installed.
                Application.Restart();
            }
            catch (ADFStoreNotFoundException ex)
            {
                // No valid definitions at all follows the same install-and-restart path as
                // outdated ones.
                MessageBox.Show(AppResources.WARNING_NO_VALID_ADF_FILES,
                    AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                InstallADF_Form frmInstallADF = new InstallADF_Form();
                if (frmInstallADF.ShowDialog(this) != DialogResult.OK)
                {
                    throw ex;
                }
                // The definitions are read once: the program starts again to load those installed.
                Application.Restart();
            }
            catch (MissionDescriptionFileNotFoundException ex)
            {
                // A missing mission description is shown but not rethrown, so startup continues
                // with the tree already built and PopulateMission incomplete.
                MessageBox.Show(ex.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Any other failure is shown, logged by message only, and rethrown so startup
                // stops.
                MessageBox.Show("Unable to start Insight. Error: " + ex.Message,
                    AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);

                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// The right-hand panel holds at most one editor control, and this removes it.
        /// </summary>
        private void EraseControlPanel()
        {
            this.splitTitleConfig.Panel2.Controls.Clear();
        }

        /// <summary>
        /// Clears the panel first, so the new control replaces the old one and fills the panel.
        /// </summary>
        private void AddToControlPanel(Control control)
        {
            EraseControlPanel();
            control.Dock = DockStyle.Fill;
            this.splitTitleConfig.Panel2.Controls.Add(control);
        }

        /// <summary>
        /// Starts a fresh Bluetooth discovery. Unsaved edits are handled first, then the current
        /// connection is dropped and all online tree and dictionary state is cleared. The modal
        /// search form then runs, and its result arrives in DiscoverDeviceForm_OnAsyncResult.
        /// </summary>
        private void DiscoverToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The user chooses what happens to unsaved changes: Yes saves both the view and
                // the current IDF, No discards them, and Cancel aborts the whole discovery.
                if (UIControllerSingleton.Instance.CurrentView != null &&
                    UIControllerSingleton.Instance.CurrentView.IsViewDirty())
                {
                    DialogResult dr = MessageBox.Show(CommonAppResources.UNSAVED_MB_MSG, CommonAppResources.UNSAVED_MB_TITLE,
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                    if (dr == DialogResult.Yes)
                    {
                        UIControllerSingleton.Instance.CurrentView.Save();
                        SaveCurrentIdf();
                    }
                    else if (dr == DialogResult.No)
                    {
                        UIControllerSingleton.Instance.CurrentView.Reset();
                    }
                    else if (dr == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                // The third root node of the tree is selected, as the code indexes it directly.
                this.modeTreeView.SelectedNode = this.modeTreeView.Nodes[2];

                // A view that was still building a configuration model is reset and its editor
                // removed, so no editor stays bound to a device that is about to be dropped.
                if (UIControllerSingleton.Instance.CurrentView != null &&
                    UIControllerSingleton.Instance.CurrentView.ConfigModelCreationMode != ModelCreationMode.None)
                {
                    UIControllerSingleton.Instance.ResetCurrentView();
                    EraseControlPanel();
                }

                // Device dictionaries and the BST branch are emptied, and each online type node
                // keeps its place while its device children are cleared.
                this._availableBTDevices.Clear();
                this._availableActuators.Clear();
                this._bstRootNode.Nodes.Clear();
                for (int i = 0; i < this._onlineActuatorHeadNode.Nodes.Count; i++)
                {
                    this._onlineActuatorHeadNode.Nodes[i].Nodes.Clear();
                }

                // The connected-device reference is cleared only when the disconnect reports
                // success.
                if (this._currentlyConnectedBTDevice != null)
                {
                    if (DisconnectDevice(this._currentlyConnectedBTDevice))
                    {
                        this._currentlyConnectedBTDevice = null;
                    }
                }

                // Online configurations held by the UI controller are released for each open
                // serial number before the local dictionary is cleared, because the keys are
                // needed for the calls.
                foreach (var itemRef in this._currentlyOpenedOnlineActuatorConfigurations)
                {
                    UIControllerSingleton.Instance.ClearOnlineConfigurations(itemRef.Key);
                }

                this._currentlyOpenedOnlineActuatorConfigurations.Clear();   

                foreach (TreeNode node in this._bstRootNode.Nodes)
                {
                    if (node.Tag != null && node.Tag is BSTConfigFileIdentifier)
                    {
                        BSTConfigFileIdentifier id = node.Tag as BSTConfigFileIdentifier;
                        UIControllerSingleton.Instance.ClearBSTConfigurations(id.RootNodeID);
                    }
                }

                this._currentlyOpenedBSTConfigurations.Clear();

                // The handler is attached before StartOperation so the discovery result reaches
                // it; the code after this call runs once StartOperation returns.
                DiscoverDevicesForm frmDiscover = new DiscoverDevicesForm(this);
                frmDiscover.OnAsyncResult += new EventHandler<AsyncOperationEventArgs>(DiscoverDeviceForm_OnAsyncResult);
                frmDiscover.StartOperation();

                // Expands the new BST and online actuator branches and the selected node so the
                // found devices are visible.
                this._bstRootNode.ExpandAll();
                this._onlineActuatorHeadNode.ExpandAll();

                if (this.modeTreeView.SelectedNode != null)
                {
                    this.modeTreeView.SelectedNode.ExpandAll();
                }
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Discover Device Response event handler
        /// this event handler will only be called from Discover Devices Form modal dialog box i.e.
        /// called from the same user thread. So no need to lock the code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DiscoverDeviceForm_OnAsyncResult(object sender, AsyncOperationEventArgs e)
        {
            try
            {
                // A null result means discovery failed, and e.ErrorString is shown instead.
                if (e.Result != null)
                {
                    BluetoothDeviceInfo[] devices = e.Result as BluetoothDeviceInfo[];

                    // Zero devices with no adapter connected is reported as an adapter problem.
                    // Zero devices with an adapter connected still reaches
                    // ProcessDiscoveredBTDevices, which then empties the tree.
                    if (devices.Length == 0 && !DeviceManagement.IsAdapterConnected)
                    {
                        MessageBox.Show(this, AppResources.WARNING_DISCOVER_DEVICES, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // The found devices replace whatever the online branches held.
                    this.ProcessDiscoveredBTDevices(devices);
                }
                else
                {
                    MessageBox.Show(this, e.ErrorString, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            finally
            {
                // The main form is returned to the front after the modal search form, whether or
                // not handling succeeded.
                if (!this.Focused)
                {
                    this.BringToFront();
                }
            }
        }

        /// <summary>
        /// Process the discovered BT Devices and display in tree view
        /// </summary>
        /// <param name="allBTDevices">BT Devices to be displayed</param>
        private void ProcessDiscoveredBTDevices(BluetoothDeviceInfo[] allBTDevices)
        {
            // Every pass rebuilds from an empty state, so the tree shows only the devices in this
            // result.
            try
            {
                this.EraseControlPanel();
                this._availableBTDevices.Clear();
                this._availableActuators.Clear();
                this._bstRootNode.Nodes.Clear();

                for (int i = 0; i < this._onlineActuatorHeadNode.Nodes.Count; i++)
                {
                    this._onlineActuatorHeadNode.Nodes[i].Nodes.Clear();
                }
                
                // A null or empty array leaves the branches empty after the clearing above.
                if ((null != allBTDevices) && (0 != allBTDevices.Length))
                {
                    foreach (BluetoothDeviceInfo bdi in allBTDevices)
                    {
                        // Names of three characters or fewer cannot hold a type prefix and are
                        // skipped without notice.
                        if (bdi.DeviceName.Length > 3)
                        {
                            BlueToothDevice btDevice = null;
                            // The first three characters select the device kind. For "ABC_1234"
                            // the prefix is "ABC", and in the actuator branch the serial is
                            // "1234", taken from index 4 on so the fourth character is skipped.
                            string actuatorType = bdi.DeviceName.Substring(0, 3);

                            // A BST is matched case-insensitively against the resource name and
                            // gets a node named by its full device name, with one child per
                            // available actuator type.
                            if (actuatorType.Equals(CommonAppResources.BST_NAME, StringComparison.InvariantCultureIgnoreCase))
                            {
							    btDevice = new BST();

                                btDevice.Name = bdi.DeviceName;
                                btDevice.DeviceInfo = bdi;
                                this._availableBTDevices[bdi.DeviceName] = btDevice;

                                TreeNode btDevNode = new TreeNode(bdi.DeviceName);
                                btDevNode.Tag = new BTDeviceNodeIdentifier() { Device = btDevice };
                                btDevNode.Name = bdi.DeviceName;

                                // The context menu is assigned inside this loop, so a BST node
                                // gets it only when the type list yields at least one node.
                                foreach (TreeNode deviceTypeNode in TreeNodeUtil.GetDeviceTypeNodeList(this._availableActuatorTypes))
                                {
                                    btDevNode.Nodes.Add(deviceTypeNode);
                                    btDevNode.ContextMenuStrip = this.connectedDeviceMenu;
                                }

                                this._bstRootNode.Nodes.Add(btDevNode);
                            }
                            else if (this._availableActuatorTypes.Contains(actuatorType) &&
                                this._onlineActuatorHeadNode.Nodes.ContainsKey(actuatorType) &&
                                !this._availableBTDevices.ContainsKey(bdi.DeviceName))
                            {
                                // An actuator is accepted only when its prefix is a known type,
                                // that type has a child under the online head node keyed by the
                                // prefix, and the full name has not been registered yet in this
                                // pass, so the first occurrence wins.
                                btDevice = new Actuator();

                                btDevice.Name = bdi.DeviceName;
                                btDevice.DeviceInfo = bdi;

                                ((Actuator)btDevice).ActuatorType = actuatorType;

                                // A four-character name gives an empty serial number, and that
                                // empty string then serves as the node name and the dictionary
                                // key.
                                string serialNo = bdi.DeviceName.Substring(4, bdi.DeviceName.Length - 4);
                                ((Actuator)btDevice).SerialNo = serialNo;

                                this._availableBTDevices[bdi.DeviceName] = btDevice;

                                TreeNode treeNode = new TreeNode(serialNo);
                                treeNode.NodeFont = new Font("Segoe UI", 9, FontStyle.Bold);
                                treeNode.Text = treeNode.Text;
                                treeNode.Name = serialNo;
                                // The serial number serves as both identifiers of the root
                                // identifier, and IsRootNode marks this node as the top of the
                                // actuator's configuration subtree.
                                treeNode.Tag = new OnlineActuatorConfigNodeIdentifier(btDevice as Actuator, ConfigurationType.OnlineActuator, serialNo, serialNo) { IsRootNode = true };
                                treeNode.ContextMenuStrip = this.connectedDeviceMenu;

                                // The node is keyed by serial number under its type node;
                                // _availableActuators is keyed the same way, while
                                // _availableBTDevices uses the full device name.
                                this._onlineActuatorHeadNode.Nodes[actuatorType].Nodes.Add(treeNode);
                                this._availableActuators[serialNo] = btDevice as Actuator;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Process the recently connected BT Device for addition and display in tree view
        /// </summary>
        /// <param name="BTDeviceInfo">BT Device for display</param>
        private TreeNode ProcessRecentDiscoveredDevice(BluetoothDeviceInfo BTDeviceInfo)
        {
            // Both locals start as null, so every path that adds nothing returns null to the
            // caller.
            TreeNode treeNode = null;
            BlueToothDevice btDevice = null;

            try
            {
                this.EraseControlPanel();
                
                // A null device info or a name of three characters or fewer returns null with no
                // node added.
                if (BTDeviceInfo != null)
                {
                    if (BTDeviceInfo.DeviceName.Length <= 3) 
                    {
                        return null;
                    }
                    else
                    {
                        string actuatorType = BTDeviceInfo.DeviceName.Substring(0, 3);
                      
                        // Unlike the bulk pass, an existing BST node with the same name is removed
                        // before the new one is added, so repeated calls replace the entry instead
                        // of duplicating it.
                        if (actuatorType.Equals(CommonAppResources.BST_NAME, StringComparison.InvariantCultureIgnoreCase))
                        {
                            btDevice = new BST();

                            btDevice.Name = BTDeviceInfo.DeviceName;
                            btDevice.DeviceInfo = BTDeviceInfo;
                            this._availableBTDevices[BTDeviceInfo.DeviceName] = btDevice;

                            treeNode = new TreeNode(BTDeviceInfo.DeviceName);
                            treeNode.Tag = new BTDeviceNodeIdentifier() { Device = btDevice };
                            treeNode.Name = BTDeviceInfo.DeviceName;
                            
                            foreach (TreeNode deviceTypeNode in TreeNodeUtil.GetDeviceTypeNodeList(this._availableActuatorTypes))
                            {
                                treeNode.Nodes.Add(deviceTypeNode);
                                treeNode.ContextMenuStrip = this.connectedDeviceMenu;
                            }

                            // The removal must happen before Add, or the branch would hold two
                            // nodes with the same key.
                            if (this._bstRootNode.Nodes.ContainsKey(treeNode.Name))
                                this._bstRootNode.Nodes.Remove(this._bstRootNode.Nodes[treeNode.Name]);
                            
                            this._bstRootNode.Nodes.Add(treeNode);
                        }
                        else if (this._availableActuatorTypes.Contains(actuatorType) &&
                            this._onlineActuatorHeadNode.Nodes.ContainsKey(actuatorType))
                        {
                            // Any earlier registration under the full name is dropped before the
                            // new Actuator object takes its place.
                            if (this._availableBTDevices.ContainsKey(BTDeviceInfo.DeviceName))
                            {
                                this._availableBTDevices.Remove(BTDeviceInfo.DeviceName);
                            }

                            btDevice = new Actuator();

                            btDevice.Name = BTDeviceInfo.DeviceName;
                            btDevice.DeviceInfo = BTDeviceInfo;

                            ((Actuator)btDevice).ActuatorType = actuatorType;

                            // The serial is parsed exactly as in ProcessDiscoveredBTDevices, from
                            // index 4 to the end of the name.
                            string serialNo = BTDeviceInfo.DeviceName.Substring(4, BTDeviceInfo.DeviceName.Length - 4);
                            ((Actuator)btDevice).SerialNo = serialNo;

                            this._availableBTDevices[BTDeviceInfo.DeviceName] = btDevice;

                            treeNode = new TreeNode(serialNo);
                            treeNode.NodeFont = new Font("Segoe UI", 9, FontStyle.Bold);
                            treeNode.Text = treeNode.Text;
                            treeNode.Name = serialNo;
                            treeNode.Tag = new OnlineActuatorConfigNodeIdentifier(btDevice as Actuator, ConfigurationType.OnlineActuator, serialNo, serialNo) { IsRootNode = true };
                            treeNode.ContextMenuStrip = this.connectedDeviceMenu;

                            // A node already under the type node with the same serial is replaced,
                            // so the existing entry is refreshed.
                            if (this._onlineActuatorHeadNode.Nodes[actuatorType].Nodes.ContainsKey(treeNode.Name))
                                this._onlineActuatorHeadNode.Nodes[actuatorType].Nodes.Remove(this._onlineActuatorHeadNode.Nodes[actuatorType].Nodes[treeNode.Name]);

                            this._onlineActuatorHeadNode.Nodes[actuatorType].Nodes.Add(treeNode);
                            this._availableActuators[serialNo] = btDevice as Actuator;
                        }
                        else
                        {
                            // An unknown prefix is reported, and the method returns null.
                            MessageBox.Show(string.Format(CommonAppResources.UNSUPPORTED_ACTUATOR_TYPE, BTDeviceInfo.DeviceName), AppResources.INSIGHT_II);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }

            // Returns the new or replacing node, or null when nothing was added.
            return treeNode;
        }

        /// <summary>
        /// Connects to the device behind the selected node. In normal mode it then fetches BST
        /// files or the actuator configuration. In boot-loader mode it runs the actuator firmware
        /// upload after an access-level check and confirmations, and disconnects on every refusal.
        /// </summary>
        private void ConnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Monitor is re-entrant, so nested code on this thread that enters _syncRoot again
                // does not block; the finally block releases this entry.
                Monitor.Enter(this._syncRoot);

                // Nodes without a BST or actuator identifier, such as type or firmware nodes, are
                // ignored.
                if (this.modeTreeView.SelectedNode.Tag == null ||
                    (!(this.modeTreeView.SelectedNode.Tag is BTDeviceNodeIdentifier) &&
                    !(this.modeTreeView.SelectedNode.Tag is OnlineActuatorConfigNodeIdentifier)))
                {
                    return;
                }

                BlueToothDevice BTDevice = null;

                // A BST node stores its device in BTDeviceNodeIdentifier, and an actuator root
                // node stores it as OnlineActuator.
                if (this.modeTreeView.SelectedNode.Tag is BTDeviceNodeIdentifier)
                {
                    BTDevice = (this.modeTreeView.SelectedNode.Tag as BTDeviceNodeIdentifier).Device;
                }
                else if (this.modeTreeView.SelectedNode.Tag is OnlineActuatorConfigNodeIdentifier)
                {
                    BTDevice = (this.modeTreeView.SelectedNode.Tag as OnlineActuatorConfigNodeIdentifier).OnlineActuator;
                }
                
                // Nothing further happens when the connection fails.
                if (ConnectDevice(BTDevice))
                {
                    if (!this._isInBootLoaderMode)
                    {
                        switch (BTDevice.DeviceType)
                        {
                            case BTDeviceType.BST:
                                this.FetchOnlineBSTFiles(BTDevice as BST);
                                break;
                            case BTDeviceType.Actuator:
                                this.FetchOnlineActuatorConfiguration(BTDevice as Actuator);
                                break;
                        }
                    }
                    else //BOOT LOADER MODE
                    {
                        // In boot-loader mode only actuators are handled; a connected BST gets no
                        // further action.
                        switch (BTDevice.DeviceType)
                        {
                            case BTDeviceType.Actuator:
                                Actuator act = BTDevice as Actuator;

                                // Only service and Dorrero engineers may upload firmware in boot-loader mode.
                                // Any other level is refused and the device is disconnected.
                                if ((act.LastLoginLevel == LoginLevel.ServiceEngineer) ||
                                    (act.LastLoginLevel == LoginLevel.DorreroEngineer))
                                {
                                    // First confirmation. Answering No disconnects without opening
                                    // the file dialog.
                                    if (MessageBox.Show(string.Format(CommonAppResources.UPLOAD_FIRMWARE_ON_ACTUATOR_QUESTION, (BTDevice as Actuator).Name.Trim()),
                                        CommonAppResources.UPLOAD_FIRMWARE_TITLE, MessageBoxButtons.YesNo) == DialogResult.Yes)
                                    {
                                        string fName = string.Empty;
                                        // Cancelling the file dialog disconnects, and break leaves
                                        // the switch so the upload is skipped.
                                        if (this.fdlgFirmware.ShowDialog() == DialogResult.OK)
                                        {
                                            fName = this.fdlgFirmware.FileName;

                                            if (MessageBox.Show(string.Format(CommonAppResources.UPLOAD_FIRMWARE_ON_ACTUATOR_WARNING, (BTDevice as Actuator).Name.Trim()),
                                                CommonAppResources.UPLOAD_FIRMWARE_TITLE, MessageBoxButtons.YesNo) == DialogResult.Yes)
                                            {
                                                // The chosen file is recorded in the open-firmware
                                                // dictionary before the upload; declining the second
                                                // warning disconnects and skips the upload.
                                                this.OpenFirmwareInBootLoaderMode(fName);
                                            }
                                            else
                                            {
                                                DisconnectDevice(BTDevice as Actuator);
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            DisconnectDevice(BTDevice as Actuator);
                                            break;
                                        }
                                        // Reached only after both confirmations and a chosen file.
                                        this.UploadActuatorFirmware(BTDevice as Actuator, fName);
                                    }
                                    else
                                    {
                                        DisconnectDevice(BTDevice as Actuator);
                                    }
                                }
                                else
                                {
                                    // Levels other than the two engineer levels are told access is
                                    // denied and disconnected.
                                    MessageBox.Show(CommonAppResources.BOOTLOADER_MODE_ACCESS_DENIED,
                                        AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    DisconnectDevice(BTDevice as Actuator);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Dorrero.InsightII.Interfaces.CommandFailedException CmdEx)
            {
                // A failed device command is logged and shown but not rethrown. Other exceptions
                // are logged and rethrown after the lock is released.
                LogWriter.Write(CmdEx);
                MessageBox.Show(CmdEx.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
            finally
            {
                Monitor.Exit(this._syncRoot);
            }
        }

        /// <summary>
        /// fetch Online firmware's only Configurationto be displayed in the tree
        /// </summary>
        /// <param name="onlineActuator">Online actuator ref</param>
        private void FetchOnlineActuatorBootLoaderConfiguration(Actuator onlineActuator)
        {
            // Re-fetches an actuator's configuration through the modal fetch form and puts it on
            // the actuator's existing tree node. A previously opened configuration for the same
            // serial is removed first.
            try
            {
                Monitor.Enter(this._syncRoot);

                // The method stops without fetching when the connection fails; the finally block
                // still releases the lock.
                if (!ConnectDevice(onlineActuator))
                {
                    return;
                }

                //if the configuration for the actuator has been already opened and is shown in the Treeview, then remove that and fetch again.
                if (this._currentlyOpenedOnlineActuatorConfigurations.ContainsKey(onlineActuator.SerialNo))
                {
                    // The stale configuration is removed and the active hierarchy cleared so
                    // nothing keeps pointing at data that is about to be replaced.
                    RemoveActuatorConfiguration(onlineActuator);
                    this._currActiveConfigHierarchy = null;
                }

                ConfigurationHierarchy configHierarchy = null;

                // Boot-loader mode is passed to the fetch form, and
                // ConfigurationFetch_OnAsyncResult is attached before StartOperation so it can
                // fill the temporary fields.
                FetchOnlineConfigForm frmFetchConfig = new FetchOnlineConfigForm(onlineActuator.SerialNo, this._isInBootLoaderMode, this);
                frmFetchConfig.OnAsyncResult += new EventHandler<AsyncOperationEventArgs>(ConfigurationFetch_OnAsyncResult);
                frmFetchConfig.StartOperation();

                // Blocks until the fetch handler sets the event; the temporary fields are read
                // only after this returns.
                this._configFetchEvent.WaitOne();

                // Only a parsed hierarchy is used here. A raw byte result or a failed fetch leaves
                // the tree and header unchanged.
                if (this._tempConfigHierarchy != null)
                {
                    configHierarchy = this._tempConfigHierarchy;
                    // Registering the hierarchy under the serial number lets the next fetch find
                    // it and remove it first.
                    this._currentlyOpenedOnlineActuatorConfigurations[onlineActuator.SerialNo] = configHierarchy;

                    List<TreeNode> dataLoggerSectionNodes = new List<TreeNode>();
                    TreeNode configRootNode = TreeNodeUtil.GetOnlineConfigurationNode(onlineActuator, configHierarchy, 
                    onlineActuator.SerialNo, out dataLoggerSectionNodes);

                    modeTreeView.SuspendLayout();

                    // The actuator node created during discovery, found by type and then by
                    // serial, takes the text and tag of the new root node; its existing children
                    // are kept.
                    TreeNode actuatorNode = this._onlineActuatorHeadNode.Nodes[onlineActuator.ActuatorType].Nodes[onlineActuator.SerialNo];
                    actuatorNode.Text = configRootNode.Text;
                    actuatorNode.Tag = configRootNode.Tag;
                    actuatorNode.ContextMenuStrip = this.connectedDeviceMenu;

                    modeTreeView.ResumeLayout();

                    // The old header control is removed before a new one is built from the fetched
                    // model, so the panel holds a single header.
                    if (this.splitContainerProductInfo.Panel1.Controls.Contains(this.actuatorHeader))
                    {
                        this.splitContainerProductInfo.Panel1.Controls.Remove(this.actuatorHeader);
                    }
                    this.actuatorHeader = new UCActuatorHeaderControl(configHierarchy.ConfigurationModel);
                    this.splitContainerProductInfo.Panel1.Controls.Add(this.actuatorHeader);
					this._currActiveConfigHierarchy = configHierarchy;
                }

                // Expands the selected node on every path that reaches this point, whether or not
                // a hierarchy was returned.
                modeTreeView.SelectedNode.Expand();
            }
            catch (UnknownActuatorTypeException UATEx)
            {
                // Known configuration-creation failures are shown to the user without rethrowing.
                // Anything else is logged and rethrown, and the lock is released in every case.
                MessageBox.Show(UATEx.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (ConfigProviderCreationFailedException CPCEx)
            {
                MessageBox.Show(CPCEx.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (ConfigHeaderCreationFailedException)
            {
                MessageBox.Show(CommonAppResources.CONFIG_CREATION_FAILED, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
            finally
            {
                Monitor.Exit(this._syncRoot);
            }
        }
    }
}
