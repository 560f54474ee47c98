/*
 * Menu and toolbar handlers of the main form for missions on a connected BST, reading actuator
 * configuration, uploading language files, and exporting and filtering event logs. Most handlers
 * find their target through the selected tree node's Tag. Data log controls are reached through
 * GetDataLogControl, which asks the UIController singleton according to the configuration type.
 * The handlers share form state: the connected device, the opened online actuator configurations,
 * the active configuration hierarchy and the map of offline configuration files. Mission changes
 * end by fetching the BST mission list again, and installing actuator definitions restarts the
 * application.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;
using DevExpress.XtraEditors;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp {
    /// <summary>
    /// The <c>MainForm</c> class definition.
    /// Main Form for Insight II application.
    /// It manages all the UI operations. It is working in association with UIController of PresntationLayer.
    /// Its basic task is to display the required data to IDF Device.
    /// For all the data rqeuested by device, It will pass the request pramaters and a call back delegate to
    /// UIController of PresentationLayer.
    /// PresentationLayer Identifies the required task to perfom the request.
    /// Once it has all the required data, It will call the call back delegate method.
    /// Call back delegate will be executed in the context of UI Thread.
    /// Call back method will re-arrange the data in required format as specified by UIController and will pass back the data.
    /// </summary>
    public partial class MainForm : XtraForm {

        private void DeleteAllMissionsToolStripMenuItem_Click(object sender, EventArgs e) {

            // The box offers only Yes and No, so after the No check returns, the Yes branch is the
            // only path left.
            DialogResult btnResult = MessageBox.Show(CommonAppResources.WARNING_DELETE_ALL_MISSIONS_MSG,
                CommonAppResources.WARNING_DELETE_ALL_MISSIONS_TITLE, MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning);

            if (btnResult == DialogResult.No) {
                return;
            }

            if (btnResult == DialogResult.Yes) {
                // A failed delete is reported but does not stop the refresh below, so the list
                // shows whatever the device still holds.
                try {
                    DeviceManagement.DeleteAllMissions();
                } catch (Exception ex) {
                    MessageBox.Show(ex.Message, CommonAppResources.WARNING_DELETE_ALL_MISSIONS_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                // The finally block brings the form back to the front after the message boxes and
                // refresh, even when the refresh throws.
                try {
                    //refresh mission list
                    this.FetchOnlineBSTMissions(_currentlyConnectedBTDevice as BST, out _hasCustomMissionOnBST);
                } finally {
                    if (!this.Focused) {
                        this.BringToFront();
                    }
                }
            }
        }

        /// <summary>
        /// Both context menu entries share the main menu's new-configuration handler.
        /// </summary>
        private void newConfigContextMenu_Click_1(object sender, EventArgs e) {
            NewConfigToolStripMenuItem_Click(sender, e);
        }

        private void newConfigContextMenu_Click_2(object sender, EventArgs e) {
            NewConfigToolStripMenuItem_Click(sender, e);
        }

        private void loadCustomMissionFileToolStripMenuItem_Click(object sender, EventArgs e) {
            this.loadCustomMissionFile();
        }

        /// <summary>
        /// Loading is refused when no mission definitions exist or when the BST already reports
        /// mission operations, so a custom mission is only set up on a device with no missions.
        /// </summary>
        private void loadCustomMissionFile() {
            if (DefinedMissions.Instance.Missions == null
                || DefinedMissions.Instance.Missions.Count == 0) {
                MessageBox.Show(AppResources.MISSIONS_NOT_SUPPORTED,
                    AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            } else if (UIControllerSingleton.Instance.GetBSTMissionOperations().Count > 0) {
                //bring up info to say cant load mission if theres a mission loaded
                MessageBox.Show(CommonAppResources.LOAD_CUSTOM_MISSION_DELETE_ALL_MISSIONS, CommonAppResources.LOAD_CUSTOM_MISSION_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Zero or several custom mission operations make the method return silently; only a
            // single match opens the setup form.
            List<MissionOperation> defFoundOperations = DefinedMissions.Instance.GetMissionOperations(BSTFileType.CUSTOM_MISSION);

            // There should be one and only one Mission file.
            if (defFoundOperations.Count > 0 && defFoundOperations.Count == 1) {

                SetUpMissionForm setupMission = new SetUpMissionForm(defFoundOperations[0], false);
                // The mission list is fetched again only when the setup form closes with OK; a
                // cancel leaves the tree as it was.
                if (setupMission.ShowDialog() == DialogResult.OK) {
                    //refresh mission list
                    this.FetchOnlineBSTMissions(_currentlyConnectedBTDevice as BST, out _hasCustomMissionOnBST);
                }
            }
        }

        private void loadMissionFileToolStripMenuItem_Click(object sender, EventArgs e) {
            this.loadCustomMissionFile();
        }

        private void ReadConfigurationToolStripMenuItem_Click(object sender, EventArgs e) {
            ReadConfiguration();
        }

        /// <summary>
        /// Only an Actuator is read; for any other connected device, or none, nothing happens.
        /// Errors are logged and then rethrown to the caller.
        /// </summary>
        private void ReadConfiguration() {
            if (this._currentlyConnectedBTDevice != null && this._currentlyConnectedBTDevice is Actuator) {
                try {
                    this.FetchOnlineActuatorConfiguration(this._currentlyConnectedBTDevice as Actuator);
                } catch (Exception ex) {
                    LogWriter.Write(ex);
                    throw;
                }
            }
        }

        private void tbReadConfiguration_Click(object sender, EventArgs e) {
            ReadConfiguration();
        }

        private void installActuatorDevicesToolStripMenuItem_Click(object sender, EventArgs e) {
            InstallADF_Form ADF_Form = new InstallADF_Form();
            if (ADF_Form.ShowDialog(this) == DialogResult.OK) {
                // The definitions are read once: the program starts again to load those installed.
                Application.Restart();
            }
        }

        /// <summary>
        /// Any exception while reading the current Windows identity or its roles gives false rather
        /// than an error.
        /// </summary>
        bool IsUserAdministrator() {
            //bool value to hold our return value
            bool isAdmin;
            try {
                //get the currently logged in user
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(user);

                isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
            } catch (UnauthorizedAccessException) {
                isAdmin = false;
            } catch (Exception) {
                isAdmin = false;
            }
            return isAdmin;
        }

        /// <summary>
        /// Only three node kinds pass this guard, and of those only an online actuator
        /// configuration node yields a name; the other two return at the empty-name check.
        /// </summary>
        private void UploadLanguageFileToolStripMenuItem_Click(object sender, EventArgs e) {

            if (!(modeTreeView.SelectedNode.Tag is BTDeviceNodeIdentifier) &&
                !(modeTreeView.SelectedNode.Tag is OnlineActuatorConfigNodeIdentifier) &&
                !(modeTreeView.SelectedNode.Tag is BSTConfigFileIdentifier)) return;

            // The actuator name is taken from the node only for an online actuator configuration
            // node. For the other node types there is no actuator name and nothing is uploaded.
            string actuatorDevice = string.Empty;
            if (modeTreeView.SelectedNode.Tag is OnlineActuatorConfigNodeIdentifier) {
                actuatorDevice = (modeTreeView.SelectedNode.Tag as OnlineActuatorConfigNodeIdentifier).OnlineActuator.Name;
            }

            if (string.IsNullOrEmpty(actuatorDevice)) return;

            // The actuator is looked up by name among the available devices, and its open
            // configuration by serial number; both lookups expect the entries to exist.
            Actuator actuator = (Actuator)_availableBTDevices[actuatorDevice];

            DataClient.Models.ConfigurationModel mdl = _currentlyOpenedOnlineActuatorConfigurations[actuator.SerialNo].ConfigurationModel;

            Dorrero.InsightII.DataClient.Models.DeviceInfo info = mdl.GetDeviceInfo();

            // The dialog is given the device's main and auxiliary language slot counts, so it can
            // offer only slots the device reports.
            UploadLanguageFile dlg = new UploadLanguageFile(info.TotalMainLanguageSlots, info.TotalAuxLanguageSlots);

            if (dlg.ShowDialog() == DialogResult.OK) {
                UploadLanguageFileProgress pgrs = new UploadLanguageFileProgress(mdl.ConfigurationClient, dlg.usLanguageSlot, dlg.FilePath, this);
                // The result handler is attached before StartOperation, so no result can be raised
                // before it is subscribed.
                pgrs.OnAsyncResult += new EventHandler<AsyncOperationEventArgs>(UploadLanguageFile_OnAsyncResult);
                pgrs.StartOperation();

                //wait for the upload to complete
                _languageFileUploadEvent.WaitOne();
            }

        }


        private void removeFromListToolStripMenuItem_Click(object sender, EventArgs e) {

            TreeNode delNode = this.modeTreeView.SelectedNode;

            // RemoveFirmwareNode is called while the node is still attached to the tree, and only
            // after that is the node detached.
            this.RemoveFirmwareNode(delNode);

            delNode.Remove();
        }

        private void exportDataToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                if (fldgExportConfig.ShowDialog() == DialogResult.OK) {
                    // The extension test is case-sensitive, so "data.TXT" matches neither branch
                    // and the separator keeps the value set by an earlier export.
                    if (string.Compare(Path.GetExtension(fldgExportConfig.FileName), ".txt", false) == 0)
                        ExportCSV.ValueSeparator = "\t\t\t";
                    else if (string.Compare(Path.GetExtension(fldgExportConfig.FileName), ".csv", false) == 0)
                        ExportCSV.ValueSeparator = ",";

                    FileInfo fileInfo = new FileInfo(fldgExportConfig.FileName);

                    // Joining the directory and the file name gives back the full path chosen in
                    // the dialog.
                    String path = fileInfo.DirectoryName + Path.DirectorySeparatorChar + fileInfo.Name;
                    try {
                        //ensure the event logs have been fetched
                        if (!_currActiveConfigHierarchy.ConfigurationModel.AssetDataLoggerCollection[0].AreDataLoggersFetched) {
                            foreach (AssetDataLoggerInfo ade in _currActiveConfigHierarchy.ConfigurationModel.AssetDataLoggerCollection) {
                                if (ade.IsDataLoggerDefined && !ade.AreDataLoggersFetched
                                    && _currActiveConfigHierarchy.DataLoggerSections != null && _currActiveConfigHierarchy.DataLoggerSections.Count > 0) {
                                    DataLoggerDownloadForm downloadForm = new DataLoggerDownloadForm(ade, false, this);
                                    downloadForm.StartOperation();
                                }
                            }
                        }

                        // The selected node must carry a DataLoggerIdentifier; otherwise the null
                        // result raises an error, which the catch below shows in a message box.
                        DataLoggerIdentifier dataLogNodeIdentifer = modeTreeView.SelectedNode.Tag as DataLoggerIdentifier;
                        Control dataLogControl = GetDataLogControl(dataLogNodeIdentifer.RootConfigNodeType, dataLogNodeIdentifer.RootNodeID, dataLogNodeIdentifer.DataLoggerSectionID, dataLogNodeIdentifer.DataLoggerID);
                        ExportCSV.ExportEventDataLogs(this._currActiveConfigHierarchy, path, dataLogControl);
                        MessageBox.Show(CommonAppResources.EXPORT_EVENTLOG_SUCCESS, CommonAppResources.EXPORT_EVENTLOG_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    } catch (Exception ex) {
                        // Export failures are shown to the user and not logged or rethrown.
                        MessageBox.Show(ex.Message, CommonAppResources.EXPORT_EVENTLOG_TITLE,
                           MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                }
            } catch (UnauthorizedAccessException exc) {
                MessageBox.Show(exc.Message, Dorrero.InsightII.Resources.AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            } catch (Exception ex) {
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Picks the UIController lookup that matches the root configuration type. Any other type,
        /// or an exception from the controller, gives null, and for an exception only its message
        /// is logged.
        /// </summary>
        private Control GetDataLogControl(ConfigurationType configNodeType, string RootNodeName, string DataLoggerSectionID, string DataLoggerID) {
            Control dataLogControl = null;
            try {
                switch (configNodeType) {
                    case ConfigurationType.BST:
                        dataLogControl = UIControllerSingleton.Instance.GetBSTDataLogControl(RootNodeName, DataLoggerSectionID, DataLoggerID);
                        break;
                    case ConfigurationType.Offline:
                        dataLogControl = UIControllerSingleton.Instance.GetOfflineDataLogControl(RootNodeName, DataLoggerSectionID, DataLoggerID);
                        break;
                    case ConfigurationType.OnlineActuator:
                        dataLogControl = UIControllerSingleton.Instance.GetOnlineDataLogControl(RootNodeName, DataLoggerSectionID, DataLoggerID);
                        break;
                    default:
                        break;
                }
            } catch (Exception ex) {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
            }
            return dataLogControl;
        }

        /// <summary>
        /// The two filter items act as a radio pair: each click checks one and clears the other,
        /// even when the selected node is not the event logger.
        /// </summary>
        private void allSetEventsToolStripMenuItem_Click(object sender, EventArgs e) {
            onlyChangedEventsToolStripMenuItem.Checked = false;
            allSetEventsToolStripMenuItem.Checked = true;

            DataLoggerIdentifier dataLogNodeIdentifer = modeTreeView.SelectedNode.Tag as DataLoggerIdentifier;
            if (dataLogNodeIdentifer != null && dataLogNodeIdentifer.DataLoggerID == "EVT_LOG") { //only for events data logger

                Control dataLogControl = GetDataLogControl(dataLogNodeIdentifer.RootConfigNodeType, dataLogNodeIdentifer.RootNodeID, dataLogNodeIdentifer.DataLoggerSectionID, dataLogNodeIdentifer.DataLoggerID);
                // Passing the state of the all-set item means true shows all set events and false
                // shows only changed events.
                ExportCSV.SetListviewFilterMode(allSetEventsToolStripMenuItem.Checked, dataLogControl);
            }
        }

        /// <summary>
        /// Mirrors the all-set handler; here the all-set item is cleared, so false reaches
        /// SetListviewFilterMode.
        /// </summary>
        private void onlyChangedEventsToolStripMenuItem_Click(object sender, EventArgs e) {
            onlyChangedEventsToolStripMenuItem.Checked = true;
            allSetEventsToolStripMenuItem.Checked = false;

            DataLoggerIdentifier dataLogNodeIdentifer = modeTreeView.SelectedNode.Tag as DataLoggerIdentifier;
            if (dataLogNodeIdentifer != null && dataLogNodeIdentifer.DataLoggerID == "EVT_LOG") { //only for events data logger
                Control dataLogControl = GetDataLogControl(dataLogNodeIdentifer.RootConfigNodeType, dataLogNodeIdentifer.RootNodeID, dataLogNodeIdentifer.DataLoggerSectionID, dataLogNodeIdentifer.DataLoggerID);
                ExportCSV.SetListviewFilterMode(allSetEventsToolStripMenuItem.Checked, dataLogControl);
            }
        }

        /// <summary>
        /// The points and time items form a second radio pair that sets the trace view mode for the
        /// event logger only.
        /// </summary>
        private void pointsAroundMidToolStripMenuItem_Click(object sender, EventArgs e) {
            timeAroundMidToolStripMenuItem.Checked = false;
            pointsAroundMidToolStripMenuItem.Checked = true;

            DataLoggerIdentifier dataLogNodeIdentifer = modeTreeView.SelectedNode.Tag as DataLoggerIdentifier;
            if (dataLogNodeIdentifer != null && dataLogNodeIdentifer.DataLoggerID == "EVT_LOG") { //only for events data logger
                Control dataLogControl = GetDataLogControl(dataLogNodeIdentifer.RootConfigNodeType, dataLogNodeIdentifer.RootNodeID, dataLogNodeIdentifer.DataLoggerSectionID, dataLogNodeIdentifer.DataLoggerID);
                // The points item's state is passed, so true selects points around the middle and
                // false selects time around the middle; the third argument is always false from
                // these handlers.
                ExportCSV.SetTraceviewMode(pointsAroundMidToolStripMenuItem.Checked, dataLogControl, false);
            }
        }

        private void timeAroundMidToolStripMenuItem_Click(object sender, EventArgs e) {
            timeAroundMidToolStripMenuItem.Checked = true;
            pointsAroundMidToolStripMenuItem.Checked = false;

            DataLoggerIdentifier dataLogNodeIdentifer = modeTreeView.SelectedNode.Tag as DataLoggerIdentifier;
            if (dataLogNodeIdentifer != null && dataLogNodeIdentifer.DataLoggerID == "EVT_LOG") { //only for events data logger
                Control dataLogControl = GetDataLogControl(dataLogNodeIdentifer.RootConfigNodeType, dataLogNodeIdentifer.RootNodeID, dataLogNodeIdentifer.DataLoggerSectionID, dataLogNodeIdentifer.DataLoggerID);
                // Same call as in the points handler; the points item is now cleared, so false
                // selects time around the middle.
                ExportCSV.SetTraceviewMode(pointsAroundMidToolStripMenuItem.Checked, dataLogControl, false);
            }
        }
        /// <summary>
        /// Returns the path of a newly created, empty folder under the user's temp path.
        /// </summary>
        private string CreateTempFolder() {
            // The folder name is a timestamp down to milliseconds ("hh" is a 12-hour clock with no
            // AM/PM marker); a name whose folder exists is passed over, so each call gets a new folder.
            string strTempFolder;
            do strTempFolder = Path.Combine(
                Path.GetTempPath(), "Dorrero Controls_" + DateTime.Now.ToString("ddMMyyhhmmssfff"));
            while (Directory.Exists(strTempFolder));
            // The folder is created before its access rules are read, because GetAccessControl
            // needs an existing directory.
            Directory.CreateDirectory(strTempFolder);

            try {
                DirectoryInfo dirInfo = new DirectoryInfo(strTempFolder);
                DirectorySecurity dirSec = dirInfo.GetAccessControl();
                // The rule grants the current user full control with ObjectInherit and InheritOnly.
                // It therefore applies to files created inside the folder, not to the folder
                // itself.
                dirSec.AddAccessRule(new FileSystemAccessRule(
                    WindowsIdentity.GetCurrent().User,
                    FileSystemRights.FullControl,
                    InheritanceFlags.ObjectInherit,
                    PropagationFlags.InheritOnly,
                    AccessControlType.Allow));

                // The changed rules are written back by path; until this call, AddAccessRule has
                // changed only the in-memory DirectorySecurity object.
                Directory.SetAccessControl(strTempFolder, dirSec);
            } catch (PlatformNotSupportedException) {
                // Mono keeps no access-control lists: the folder keeps the user's own rights.
            }

            return strTempFolder;
        }

        /// <summary>
        /// Adds the mapping or replaces it: saving "a.icf" to "b.idf" and later to "c.idf" leaves
        /// one entry, a.icf to c.idf.
        /// </summary>
        private void SaveIdfMap(string icfFile, string idfFile) {
            if (this._currentlyOpenedOfflineIDFConfigFiles.ContainsKey(icfFile)) this._currentlyOpenedOfflineIDFConfigFiles[icfFile] = idfFile;
            else this._currentlyOpenedOfflineIDFConfigFiles.Add(icfFile, idfFile);
        }

        private void tbDiscoverDevicesButton_ButtonClick(object sender, EventArgs e) {
            // The toolbar button runs the same discovery handler as the menu item.
            this.DiscoverToolStripMenuItem_Click(sender, e);
        }

        protected override void Dispose(bool disposing) {
            // Components are released only on an explicit dispose and when the designer created a
            // container; the base form then releases its own resources.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
