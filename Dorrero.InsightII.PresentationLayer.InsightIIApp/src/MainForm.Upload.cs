/*
 * Carries firmware and configuration from the main form to connected devices: firmware to
 * actuators and BST units, configuration to an actuator from an opened offline file or from a file
 * stored on a BST, and configuration or firmware to a BST as a mission. Each upload checks login
 * levels, lets the user choose assets or options in modal dialogs, stops the subscription manager
 * before a firmware transfer, and refetches the cached online configuration or mission list
 * afterwards. The methods share the form's caches of opened configurations, the connected device
 * and the custom-mission flag. Smaller handlers cover drag and drop, unit settings, help setup and
 * mission files.
 */
using System;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraEditors;
using System.Collections.Generic;
using Dorrero.InsightII.UIBuilder;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.DataClient;
using System.Globalization;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.PresentationLayer.InsightIIApp.Properties;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.ConfigurationManager;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.ObjectModel;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.InsightII.FirmwareManager;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    public partial class MainForm : DevExpress.XtraEditors.XtraForm
    {
        #region Private Methods

        /// <summary>
        /// Method to upload firmware on actuator
        /// </summary>
        /// <param name="actuator">Actuator</param>
        /// <param name="firmwareFileName">firmware File Name</param>
        private void UploadActuatorFirmware(Actuator actuator, string firmwareFileName)
        {
            // Authentication failures from the actuator are shown to the user as an error; any
            // other exception is logged and rethrown to the caller.
            try
            {
                // The first gate is the application user: only Service Engineer and Administrator
                // may upload firmware. Any other level gets a message naming that level, and
                // nothing is sent.
                if (GlobalConstants.CURRENT_USER_LOGIN_LEVEL != LoginLevel.ServiceEngineer && GlobalConstants.CURRENT_USER_LOGIN_LEVEL != LoginLevel.Administrator)
                {
                    MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.FIRMWARE_UPLOAD_NO_ACCESS, GlobalConstants.CURRENT_USER_LOGIN_LEVEL),
                             Dorrero.Resources.CommonAppResources.FIRMWARE_UPLOAD_TITLE);
                    return;
                }

                bool hasUploadAccess = false;

                // The actuator session must also be at Service Engineer or Administrator level.
                // Each pass that finds a lower level shows a message and a login dialog. The level
                // chosen there is stored on the actuator and checked again on the next pass, so
                // the loop ends only on a sufficient level or when the dialog is cancelled.
                while (!hasUploadAccess)
                {
                    if (actuator.LastLoginLevel != LoginLevel.Administrator && actuator.LastLoginLevel != LoginLevel.ServiceEngineer)
                    {
                        MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.FIRMWARE_UPLOAD_NO_ACCESS, actuator.LastLoginLevel.Value, Dorrero.Resources.CommonAppResources.IDEN_STR_ENGINEER),
                                                 Dorrero.Resources.CommonAppResources.FIRMWARE_UPLOAD_TITLE);

                        // The login dialog is bound to this actuator's serial number and kept out
                        // of the taskbar.
                        ActuatorLoginFormNew loginForm = new ActuatorLoginFormNew(this, actuator.SerialNo);
                        loginForm.ShowInTaskbar = false;

                        if (loginForm.ShowDialog() == DialogResult.Cancel)
                        {
                            return;
                        }
                        // Storing the chosen level on the actuator feeds both the loop condition
                        // and the password level index computed further down.
                        actuator.LastLoginLevel = loginForm.ChosenLoginLevel;
                    }
                    else
                    {
                        hasUploadAccess = true;
                    }
                }

                // Loads the actuator's online data model. If no model is cached under its serial
                // number afterwards, the method ends without a message.
                GetOnlineActuatorDataModel(actuator);

                if (_currentlyOpenedOnlineActuatorDataModels.ContainsKey(actuator.SerialNo))
                {
                    ReadOnlyCollection<Asset> allAssets = _currentlyOpenedOnlineActuatorDataModels[actuator.SerialNo].AssetCollection;
                    // The online configuration client supplies the asset IDs that the selection
                    // dialog offers alongside the model's assets.
                    IConfigurationClient client = ConfigurationManagerSingleton.Instance.GetOnlineConfigurationsClient();
                    Asset assetToBeUploaded = null;

                    SelectAssetFormNew selectAssetForm = new SelectAssetFormNew(allAssets, client.GetAvaliableAssetIDs());
                    selectAssetForm.ShowDialog();
                    if (selectAssetForm.DialogResult == DialogResult.Cancel)
                    {
                        return;
                    }

                    // Only the first selected asset is used for the firmware upload. A null or
                    // empty selection ends the method quietly, just as Cancel does.
                    if (selectAssetForm.SelectedAsset != null && selectAssetForm.SelectedAsset.Count > 0)
                    {
                        assetToBeUploaded = selectAssetForm.SelectedAsset[0];
                    }
                    else
                    {
                        assetToBeUploaded = null;
                    }

                    if (assetToBeUploaded == null)
                    {
                        return;
                    }

                    // Compare firmware identifier
                    FirmwareManager.FirmwareManager.Instance.GetFirmwareDetails(firmwareFileName);

                    // The firmware file must match the selected asset's firmware identifier.
                    // Otherwise the user is told which file and which asset do not match, and
                    // nothing is sent.
                    if (FirmwareManager.FirmwareManager.Instance.IsFirmwareCompatible(firmwareFileName, assetToBeUploaded.AssetFirmwareIdentifier))
                    {
                        // The subscription manager is stopped before the upload object is built.
                        // Stop is skipped when IsStopped already reports true.
                        if (!this._subscripMngr.IsStopped())
                        {
                            this._subscripMngr.Stop();
                        }
                        FirmwareDeviceType deviceType = FirmwareDeviceType.OTHER;
                        // Any actuator type containing "CVA" in any letter case is treated as CVA,
                        // for example "cva-200". All other types fall back to OTHER.
                        if (actuator.ActuatorType.ToUpper(CultureInfo.InvariantCulture).Contains("CVA"))
                        {
                            deviceType = FirmwareDeviceType.CVA;
                        }
                        // The session's login level is turned into a byte index and the actuator's
                        // stored password into bytes. Both go to the upload, together with the
                        // asset's flags for whether reconnect and authentication are required.
                        byte loginLevelIndex = DeviceManagement.GetByteLevelIndexFromLoginLevel(actuator.LastLoginLevel.Value);
                        byte[] password = DeviceManagement.GeneratePassword(actuator.Password);

                        // The upload is addressed by the asset ID and the asset's firmware file
                        // ID. FirmwareFileID is read with .Value, and the boot device type code is
                        // narrowed to a byte. _isInBootLoaderMode is passed as the form currently
                        // holds it.
                        FirmwareUploadProgress upgradeProg = new FirmwareUploadProgress(firmwareFileName,
                                                        actuator.DeviceInfo,
                                                        assetToBeUploaded.ID, assetToBeUploaded.FirmwareFileID.Value, deviceType, _isInBootLoaderMode, (byte)assetToBeUploaded.AssetBootDeviceTypeCode, this,
                                                        loginLevelIndex, password, assetToBeUploaded.FirmwareUpgrade_IsReconnectRequired, assetToBeUploaded.FirmwareUpgrade_IsAuthenticationRequired);

                        upgradeProg.StartOperation();
                        // The device is disconnected once StartOperation has returned.
                        DisconnectDevice(actuator);
                    }
                    else
                    {
                        // Trim removes padding around the asset name before it goes into the
                        // message.
                        MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.INCOMATIBLE_FIRMWARE, firmwareFileName, assetToBeUploaded.Name.Trim()),
                                        Dorrero.Resources.CommonAppResources.FIRMWARE_UPLOAD_TITLE);
                    }
                }
            }
            catch (ActuatorAuthenticationFailedException ex)
            {
                MessageBox.Show(ex.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.Exception ex)
            {
                // The bare throw rethrows after logging and keeps the original stack trace.
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// On firmware update status
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Instance_OnFirmwareUpdateProgressEventHandler(object sender, FirmwareUpdateProgressEventArgs e)
        {
            // Only UpdateComplete and UpdateFailed produce a message. All other statuses are ignored.
            if (e.Status == FirmwareUpdateUploadStatus.UpdateComplete)
            {
                // A completed update produces the success message. Every status other than
                // complete or failed is ignored here.
                MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.UPLOAD_FIRMWARE_SUCCESS), Dorrero.Resources.CommonAppResources.FIRMWARE_UPLOAD_TITLE);
            }
            else if (e.Status == FirmwareUpdateUploadStatus.UpdateFailed)
            {
                MessageBox.Show(Dorrero.Resources.CommonAppResources.UPLOAD_FIRMWARE_FAIL, Dorrero.Resources.CommonAppResources.FIRMWARE_UPLOAD_TITLE);
            }
        }

        /// <summary>
        /// Method to upload the firmware on BST device
        /// </summary>
        /// <param name="bst">bst</param>
        /// <param name="firmwareFileName">firmwareFileName</param>
        private void UploadBSTFirmware(BST bst, string firmwareFileName)
        {
            // The access check runs before the try block, so a user without Service Engineer or
            // Administrator level gets only the message, and nothing is logged.
            if (Utilities.GlobalConstants.CURRENT_USER_LOGIN_LEVEL != LoginLevel.Administrator && Utilities.GlobalConstants.CURRENT_USER_LOGIN_LEVEL != LoginLevel.ServiceEngineer)
            {
                MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.FIRMWARE_UPLOAD_NO_ACCESS, (Utilities.GlobalConstants.CURRENT_USER_LOGIN_LEVEL)),
                         Dorrero.Resources.CommonAppResources.FIRMWARE_UPLOAD_TITLE);
                return;
            }

            try
            {
                // Compatibility is tested against two fixed identifiers in order: the BST firmware
                // identifier first, then the ESP32 modem identifier. A file that matches neither
                // is treated as a mission file in the last branch.
                FirmwareManager.FirmwareManager.Instance.GetFirmwareDetails(firmwareFileName);
                if (FirmwareManager.FirmwareManager.Instance.IsFirmwareCompatible(firmwareFileName, Dorrero.Resources.CommonAppResources.BST_FIRMWARE_IDENTIFIER))
                {
                    // The target file ID is the BST asset ID plus a fixed offset, cast to 16 bits.
                    // In an unchecked context a sum above 65,535 keeps only its low 16 bits, so a
                    // sum of 65,540 would become 4.
                    UInt16 bstAssetFileId = (UInt16)(bst.AssetID + Utilities.GlobalConstants.BST_FIRMWARE_FILE_OFFSET);

                    if (!this._subscripMngr.IsStopped())
                    {
                        this._subscripMngr.Stop();
                    }

                    // This shorter constructor passes no login level, no password and no reconnect
                    // or authentication flags, unlike the actuator path.
                    FirmwareUploadProgress upgradeProg = new FirmwareUploadProgress(firmwareFileName,
                                                    bst.DeviceInfo,
                                                    bst.AssetID, bstAssetFileId, FirmwareDeviceType.BST, this);

                    upgradeProg.StartOperation();
                    DisconnectDevice(bst);
                }
                else if (FirmwareManager.FirmwareManager.Instance.IsFirmwareCompatible(firmwareFileName, Dorrero.Resources.CommonAppResources.BST_ESP32_MODEM_FIRMWARE_IDENTIFIER))
                {
                    // This branch uses the same file ID rule and the same stop, upload and
                    // disconnect order as the branch above; only the device type differs.
                    UInt16 bstAssetFileId = (UInt16)(bst.AssetID + Utilities.GlobalConstants.BST_FIRMWARE_FILE_OFFSET);

                    if (!this._subscripMngr.IsStopped())
                    {
                        this._subscripMngr.Stop();
                    }

                    FirmwareUploadProgress upgradeProg = new FirmwareUploadProgress(firmwareFileName,
                                                    bst.DeviceInfo,
                                                    bst.AssetID, bstAssetFileId, FirmwareDeviceType.BSEM0, this);

                    upgradeProg.StartOperation();
                    DisconnectDevice(bst);
                }
                else
                {
                    // A file matching neither identifier is offered as a mission, which needs at
                    // least one defined mission. A null or empty mission list shows a warning and
                    // ends the method.
                    if (DefinedMissions.Instance.Missions == null || DefinedMissions.Instance.Missions.Count == 0)
                    {
                        MessageBox.Show(AppResources.MISSIONS_NOT_SUPPORTED, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    // The mission dialog receives the file as firmware. On OK the BST's mission
                    // list is fetched again, and the custom-mission flag is rewritten through the
                    // out argument.
                    SetUpMissionForm setUpMissionForm = new SetUpMissionForm(firmwareFileName, BSTFileType.FIRMWARE);
                    if (setUpMissionForm.ShowDialog() == DialogResult.OK)
                    {
                        this.FetchOnlineBSTMissions(bst, out this._hasCustomMissionOnBST);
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
        /// It persists the whole configuration object from the specified opened ICF file on actuator.
        /// </summary>
        /// <param name="actuator">actuator</param>
        /// <param name="OfflineConfiguration">OfflineConfiguration</param>
        private void UploadConfigurationOnActuator(Actuator actuator, string OfflineConfiguration)
        {
            try
            {
                // The online cache is keyed by the serial number of the currently connected device
                // cast to Actuator. A missing entry triggers a fetch for the actuator argument
                // before the lookup further down reads that cache.
                if (!_currentlyOpenedOnlineActuatorConfigurations.ContainsKey((this._currentlyConnectedBTDevice as Actuator).SerialNo))
                    FetchOnlineActuatorConfiguration(actuator);

                // The option dialog is built up front with the application login level, but it is
                // shown only to Service Engineer and Administrator users.
                UploadConfigurationOptionForm uploadConfigOptForm = new UploadConfigurationOptionForm(Utilities.GlobalConstants.CURRENT_USER_LOGIN_LEVEL);

                // When no offline file is open under this name, the method ends without a message.
                if (_currentlyOpenedOfflineConfigFiles.ContainsKey(OfflineConfiguration))
                {
                    ConfigurationHierarchy configObject = _currentlyOpenedOfflineConfigFiles[OfflineConfiguration];

                    DataModel dataModel = configObject.ConfigurationModel.GetDataModel();
                    // The offline file's data provider supplies the values to upload. The online
                    // configuration supplies the target indices, the asset list and the ADF info.
                    ConfigDataProvider dataProvider = configObject.ConfigurationModel.GetConfigDataProvider();

                    ConfigurationHierarchy configObject_Online = _currentlyOpenedOnlineActuatorConfigurations[(this._currentlyConnectedBTDevice as Actuator).SerialNo];
                    // The indices form a two-level map of 16-bit keys to lists of 16-bit values.
                    // The map is built from the online model's object collection and passed
                    // unchanged to the upload call.
                    Dictionary<UInt16, Dictionary<UInt16, List<UInt16>>> fileObjectIndices = configObject_Online.ConfigurationModel.GetReadonly_dynamic_File_Object_Indices(configObject_Online.ConfigurationModel.GetDataModel().ObjectCollection);

                    String deviceName = actuator.DeviceInfo.DeviceName;
                    // Compatibility compares the first three characters of the file's actuator
                    // type with the start of the device name, ignoring case. For example, type
                    // "CVA-200" gives "CVA", which matches a device named "cva123". Substring
                    // throws when the type is shorter than three characters, and the general catch
                    // logs and rethrows that exception.
                    String chosenConfigType = configObject.ConfigurationModel.ADFInfo.ActuatorType.Substring(0, 3);

                    #region Upload
                    if (deviceName.StartsWith(chosenConfigType, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The asset dialog receives the online assets, the asset IDs available
                        // online and the asset IDs that the offline file's client reports for its
                        // ADF info.
                        SelectAssetFormNew selectAssetForm = new SelectAssetFormNew(configObject_Online.ConfigurationModel.GetDataModel().AssetCollection,
                            configObject_Online.ConfigurationModel.ConfigurationClient.GetAvaliableAssetIDs(), configObject.ConfigurationModel.ConfigurationClient.GetAvaliableAssetIDs(configObject.ConfigurationModel.ADFInfo));
                        selectAssetForm.ShowDialog();
                        if (selectAssetForm.DialogResult == DialogResult.Cancel)
                        {
                            return;
                        }

                        // Every selected asset ID is collected. A null or empty selection leaves
                        // the list empty, and the upload still runs with an empty asset
                        // collection.
                        List<ushort> selectedAssetId = new List<ushort>();
                        if (selectAssetForm.SelectedAsset != null && selectAssetForm.SelectedAsset.Count > 0)
                        {
                            foreach (Asset selAsset in selectAssetForm.SelectedAsset)
                            {
                                selectedAssetId.Add(selAsset.ID);
                            }
                        }

                        if (GlobalConstants.CURRENT_USER_LOGIN_LEVEL == LoginLevel.ServiceEngineer || GlobalConstants.CURRENT_USER_LOGIN_LEVEL == LoginLevel.Administrator)
                        {
                            #region upload options
                            // Cancel aborts before anything is sent. ConfigurationOnly sends
                            // configuration, and Both also sends calibration. Any other option
                            // value sends nothing, but the configuration is still refetched below.
                            DialogResult result = uploadConfigOptForm.ShowDialog();
                            if (result == DialogResult.Cancel)
                            {
                                return;
                            }
                            if (uploadConfigOptForm.UploadConfigDataOption == UploadConfigurationDataOption.ConfigurationOnly)
                            {
                                configObject_Online.ConfigurationModel.ConfigurationClient.UploadConfiguration(dataProvider,
                                                        fileObjectIndices, new ReadOnlyCollection<ushort>(selectedAssetId), configObject_Online.ConfigurationModel.ADFInfo);
                                MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_SUCCESS, (this._currentlyConnectedBTDevice.Name).Trim()), Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_TITLE);
                            }
                            else if (uploadConfigOptForm.UploadConfigDataOption == UploadConfigurationDataOption.Both)
                            {
                                configObject_Online.ConfigurationModel.ConfigurationClient.UploadConfigurationAndCalibration(dataProvider,
                                                        fileObjectIndices, new ReadOnlyCollection<ushort>(selectedAssetId), configObject_Online.ConfigurationModel.ADFInfo);
                                MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_CALIB_SUCCESS, (this._currentlyConnectedBTDevice.Name).Trim()), Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_TITLE);
                            }
                            #endregion upload options
                        }
                        else
                        {
                            // Users below Service Engineer level never see the option dialog and
                            // always upload configuration only.
                            configObject_Online.ConfigurationModel.ConfigurationClient.UploadConfiguration(dataProvider,
                                                   fileObjectIndices, new ReadOnlyCollection<ushort>(selectedAssetId), configObject_Online.ConfigurationModel.ADFInfo);
                            MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_SUCCESS, (this._currentlyConnectedBTDevice.Name).Trim()), Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_TITLE);
                        }

                        // The online configuration is fetched again so that the cached copy
                        // reflects what was just written.
                        FetchOnlineActuatorConfiguration(actuator);
                    }
                    else
                    {
                        // A device name that does not start with the file's three-character type
                        // prefix gets this error, and nothing is uploaded.
                        MessageBox.Show(Dorrero.Resources.CommonAppResources.CONFIG_FILE_NOT_COMPATIBLE, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    #endregion Upload
                }
            }
            catch (OnlineActuatorUploadFailedException ex)
            {
                // Upload failures are shown under the upload title. Other exceptions are logged
                // and rethrown.
                MessageBox.Show(ex.Message, Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Copies a configuration file stored on a BST onto the connected actuator. The file is
        /// looked up by BST name and file ID in the cache of BST configurations and fetched from
        /// the BST when it is missing. It then goes through the same compatibility check, asset
        /// selection and option dialog as an upload from an offline file.
        /// </summary>
        private void UploadConfigurationOnActuatorFromBST(Actuator actuator, BST bst, string BSTFileConfiguration, string bstName, long BSTFileID)
        {
            try
            {
                // A missing file ID triggers one fetch of the BST's files. The check is repeated
                // below, and if the entry is still absent the method ends without a message.
                if (!_oldOpenedBSTConfigurations[bstName].ContainsKey(BSTFileID))
                    FetchOnlineBSTFiles(bst);
                
                UploadConfigurationOptionForm uploadConfigOptForm = new UploadConfigurationOptionForm(Utilities.GlobalConstants.CURRENT_USER_LOGIN_LEVEL);

                if (_oldOpenedBSTConfigurations[bstName].ContainsKey(BSTFileID))
                {
                    ConfigurationHierarchy BSTConfigObject = _oldOpenedBSTConfigurations[bstName][BSTFileID];

                    DataModel BSTDataModel = BSTConfigObject.ConfigurationModel.GetDataModel();
                    // The actuator configuration is always refetched here, before its cached entry
                    // is read on the next line.
                    FetchOnlineActuatorConfiguration(actuator);

                    ConfigurationHierarchy actuatorConfigObject = _currentlyOpenedOnlineActuatorConfigurations[(this._currentlyConnectedBTDevice as Actuator).SerialNo];
                    Dictionary<UInt16, Dictionary<UInt16, List<UInt16>>> fileObjectIndices = actuatorConfigObject.ConfigurationModel.GetReadonly_dynamic_File_Object_Indices(actuatorConfigObject.ConfigurationModel.GetDataModel().ObjectCollection);

                    // configObject is the same cache entry as BSTConfigObject. Its actuator type
                    // drives the compatibility check, and its client performs the upload.
                    ConfigurationHierarchy configObject = _oldOpenedBSTConfigurations[bstName][BSTFileID];

                    String deviceName = actuator.DeviceInfo.DeviceName;
                    String chosenConfigType = configObject.ConfigurationModel.ADFInfo.ActuatorType.Substring(0, 3);

                    #region Upload
                    if (deviceName.StartsWith(chosenConfigType, StringComparison.InvariantCultureIgnoreCase))
                    {
                        SelectAssetFormNew selectAssetForm = new SelectAssetFormNew(actuatorConfigObject.ConfigurationModel.GetDataModel().AssetCollection,
                           actuatorConfigObject.ConfigurationModel.ConfigurationClient.GetAvaliableAssetIDs(), configObject.ConfigurationModel.ConfigurationClient.GetAvaliableAssetIDs(configObject.ConfigurationModel.ADFInfo));
                        // The asset choices are built from the actuator's online configuration,
                        // plus the asset IDs that the BST file's client reports for its ADF info.
                        selectAssetForm.ShowDialog();
                        if (selectAssetForm.DialogResult == DialogResult.Cancel)
                        {
                            return;
                        }

                        List<ushort> selectedAssetId = new List<ushort>();
                        // Every selected asset ID is collected here. An empty selection still
                        // uploads, with an empty asset collection.
                        if (selectAssetForm.SelectedAsset != null && selectAssetForm.SelectedAsset.Count > 0)
                        {
                            foreach (Asset selAsset in selectAssetForm.SelectedAsset)
                            {
                                selectedAssetId.Add(selAsset.ID);
                            }
                        }

                        if (GlobalConstants.CURRENT_USER_LOGIN_LEVEL == LoginLevel.ServiceEngineer || GlobalConstants.CURRENT_USER_LOGIN_LEVEL == LoginLevel.Administrator)
                        {
                            #region upload options
                            // Only Service Engineer and Administrator users reach this dialog.
                            // Cancel stops before any write, and an option other than
                            // ConfigurationOnly or Both writes nothing.
                            DialogResult result = uploadConfigOptForm.ShowDialog();
                            if (result == DialogResult.Cancel)
                            {
                                return;
                            }
                            if (uploadConfigOptForm.UploadConfigDataOption == UploadConfigurationDataOption.ConfigurationOnly)
                            {
                                // Values come from the BST file's data provider, while the indices
                                // and ADF info come from the actuator's online configuration.
                                configObject.ConfigurationModel.ConfigurationClient.UploadConfiguration(BSTConfigObject.ConfigurationModel.GetConfigDataProvider(),
                                                        fileObjectIndices, new ReadOnlyCollection<ushort>(selectedAssetId), actuatorConfigObject.ConfigurationModel.ADFInfo);
                                MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_SUCCESS, (this._currentlyConnectedBTDevice.Name).Trim()), Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_TITLE);
                            }
                            else if (uploadConfigOptForm.UploadConfigDataOption == UploadConfigurationDataOption.Both)
                            {
                                configObject.ConfigurationModel.ConfigurationClient.UploadConfigurationAndCalibration(BSTConfigObject.ConfigurationModel.GetConfigDataProvider(),
                                                        fileObjectIndices, new ReadOnlyCollection<ushort>(selectedAssetId), actuatorConfigObject.ConfigurationModel.ADFInfo);
                                MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_CALIB_SUCCESS, (this._currentlyConnectedBTDevice.Name).Trim()), Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_TITLE);
                            }
                            #endregion upload options
                        }
                        else
                        {
                            // Lower login levels always upload configuration only, without seeing
                            // the option dialog.
                            configObject.ConfigurationModel.ConfigurationClient.UploadConfiguration(BSTConfigObject.ConfigurationModel.GetConfigDataProvider(),
                                                   fileObjectIndices, new ReadOnlyCollection<ushort>(selectedAssetId), actuatorConfigObject.ConfigurationModel.ADFInfo);
                            MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_SUCCESS, (this._currentlyConnectedBTDevice.Name).Trim()), Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_TITLE);
                        }

                        // The refetch refreshes the actuator's cached configuration after the
                        // write.
                        FetchOnlineActuatorConfiguration(actuator);
                    }
                    else
                    {
                        MessageBox.Show(Dorrero.Resources.CommonAppResources.CONFIG_FILE_NOT_COMPATIBLE, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    #endregion Upload
                }
            }
            catch (OnlineActuatorUploadFailedException ex)
            {
                MessageBox.Show(ex.Message, Dorrero.Resources.CommonAppResources.UPLOAD_CONFIG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Sets up a mission on BST with the specified opened configuration file.
        /// </summary>
        /// <param name="bst">bst</param>
        /// <param name="OfflineConfiguration">OfflineConfiguration</param>
        private void UploadConfigurationOnBST(BST bst, string OfflineConfiguration)
        {
            // Setting up a mission requires at least one defined mission. Otherwise a warning is
            // shown and nothing else happens.
            if (DefinedMissions.Instance.Missions == null || DefinedMissions.Instance.Missions.Count == 0)
            {
                MessageBox.Show(AppResources.MISSIONS_NOT_SUPPORTED, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The file is handed to the mission dialog as a configuration. On OK the BST's
            // missions are reloaded, and _hasCustomMissionOnBST is updated through the out
            // argument; CreateNewMissionToolStripMenuItem_Click checks that flag later.
            SetUpMissionForm setUpMissionForm = new SetUpMissionForm(OfflineConfiguration, BSTFileType.CONFIG);
            if (setUpMissionForm.ShowDialog() == DialogResult.OK)
            {
                this.FetchOnlineBSTMissions(bst, out this._hasCustomMissionOnBST);
            }
        }

        /// <summary>
        /// Delete the selected custom mission file from BST and remove its node from the tree
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode currentNode = this.modeTreeView.SelectedNode;

                // Only tree nodes tagged with a BSTConfigFileIdentifier can be deleted. Any other
                // selection is ignored.
                if (currentNode.Tag == null ||
                !(currentNode.Tag is BSTConfigFileIdentifier)
                )
                {

                    return;
                }

                BSTConfigFileIdentifier fileIdentifier = currentNode.Tag as BSTConfigFileIdentifier;

                // Files whose device type is exactly "IQ2" are refused with a warning. The
                // comparison is ordinal and case-sensitive, so "iq2" is not refused here.
                if (fileIdentifier.FileInfo.DeviceType == "IQ2")
                {
                    MessageBox.Show(Dorrero.Resources.CommonAppResources.DELETE_IQ2_FILE_FROM_BST_NOT_SUPPORTED,
                        AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;

                }

                // Deletion goes ahead only after a Yes in the confirmation box.
                if (MessageBox.Show(Dorrero.Resources.CommonAppResources.DELETE_MISSION_WARNING,
                     AppResources.INSIGHT_II, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    // The file is deleted on the BST first, so if Delete throws, the tree node
                    // stays. Selecting the parent before removing the node leaves the selection on
                    // the parent.
                    fileIdentifier.FileInfo.Delete();
                    TreeNode parent = currentNode.Parent;
                    this.modeTreeView.SelectedNode = parent;
                    currentNode.Remove();
                }
            }
            catch (BSTFileRemoveException ex)
            {
                // BSTFileRemoveException messages are shown as errors. Other exceptions are logged
                // and rethrown.
                MessageBox.Show(ex.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// UnitSettingToolStripMenuItem Click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void UnitSettingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                UnitSettingFormNew unitSettingForm = new UnitSettingFormNew();

                // On OK, every opened offline configuration and every online actuator
                // configuration toggles its displayed values for the unit system. Cancel leaves
                // them as they were.
                if (unitSettingForm.ShowDialog() == DialogResult.OK)
                {
                    foreach (KeyValuePair<string, ConfigurationHierarchy> confObj in _currentlyOpenedOfflineConfigFiles)
                    {
                        confObj.Value.ConfigurationModel.ToggleDisplayValueForUnitSystem();
                    }
                    foreach (KeyValuePair<string, ConfigurationHierarchy> confObj in _currentlyOpenedOnlineActuatorConfigurations)
                    {
                        confObj.Value.ConfigurationModel.ToggleDisplayValueForUnitSystem();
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
        /// Accepts a drag only when it carries files and the form can take focus, which is not the
        /// case while the form is disabled. The effect offered is Move.
        /// </summary>
        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            if (this.CanFocus && e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Move;
            else
                e.Effect = DragDropEffects.None;
        }

        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            // Each dropped file is routed by its extension, compared without regard to case.
            // ".icf" and ".ICF" open as an offline configuration, ".idf" is loaded as an IDF file,
            // and anything else, such as "a.txt" or a name with no extension, shows an
            // invalid-file message. Files are handled one at a time in the dropped order.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            foreach (string file in files)
            {
                if (string.Compare(Path.GetExtension(file), ".icf", true) == 0)
                {
                    this.FetchOfflineConfiguration(file);
                }
                else if (String.Compare(Path.GetExtension(file), ".idf", true) == 0)
                {
                    this.LoadIdfFile(file);
                }
                else 
                {
                    MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.INVALID_FILE, file), Dorrero.Resources.CommonAppResources.INVALID_FILE_TITLE);
                }
            }
        }

        /// <summary>
        /// Forwards the context menu click to the print toolbar handler with the same sender and
        /// arguments.
        /// </summary>
        private void PrintConfigContextMenu_Click(object sender, EventArgs e)
        {
            TbPrint_Click(sender, e);
        }

        /// <summary>
        /// Forwards the context menu click to the open-firmware menu handler.
        /// </summary>
        private void OpenFirmwareContextMenu_Click(object sender, EventArgs e)
        {
            OpenFirmwareToolStripMenuItem_Click(sender, e);
        }

        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Points the form's help provider at a help file and topic key. A missing file turns help
        /// off. An existing file is registered with topic-ID navigation only when no namespace is
        /// set yet or a different file is set, and the key is then applied.
        /// </summary>
        private void SetHelpProviderInfo(string helpProviderFileName, string helpKey)
        {
            if (!File.Exists(helpProviderFileName))
            {
                // ResetShowHelp removes the form's help flag, and the namespace is cleared, so the
                // form shows no help.
                appHelpProvider.ResetShowHelp(this);
                appHelpProvider.HelpNamespace = null;
            }
            else
            {
                if (!String.IsNullOrEmpty(appHelpProvider.HelpNamespace))
                {
                    // Re-registration happens only when the file changes. The same file keeps its
                    // settings and only receives the new key below.
                    if (appHelpProvider.HelpNamespace != helpProviderFileName)
                    {
                        appHelpProvider.ResetShowHelp(this);
                        appHelpProvider.HelpNamespace = helpProviderFileName;
                        appHelpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
                        appHelpProvider.SetShowHelp(this, true);
                    }
                }
                else
                {
                    appHelpProvider.HelpNamespace = helpProviderFileName;
                    appHelpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
                    appHelpProvider.SetShowHelp(this, true);
                }

                // The key is set as both help string and keyword. With TopicId navigation the
                // keyword is used as the topic ID.
                appHelpProvider.SetHelpString(this, helpKey);
                appHelpProvider.SetHelpKeyword(this, helpKey);
            }
        }

        /// <summary>
        /// CreateNewMissionToolStripMenuItem_Click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void CreateNewMissionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A custom mission already on the BST blocks creating a new one. The flag is refreshed
            // each time the BST's missions are fetched.
            if (this._hasCustomMissionOnBST)
            {
                MessageBox.Show(Dorrero.Resources.CommonAppResources.CUSTOM_MISSION_EXIST_CREATE_NEW_MISSION_NOT_ALLOWED, Dorrero.Resources.CommonAppResources.SETUP_MISSION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            //Check here whether the BST is currently connected
            if (this.modeTreeView.SelectedNode.Parent.Tag is BTDeviceNodeIdentifier && (this.modeTreeView.SelectedNode.Parent.Tag as BTDeviceNodeIdentifier).Device != this._currentlyConnectedBTDevice)
            {
                // The parent node belongs to a device other than the connected one, so the mission
                // cannot be created. The message names the device from the tree node, trimmed.
                MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.MISSION_BST_DISCONNECTED, (this.modeTreeView.SelectedNode.Parent.Tag as BTDeviceNodeIdentifier).Device.Name.Trim()));
                return;
            }
            // At least one defined mission is needed before the mission dialog can open.
            if (DefinedMissions.Instance.Missions == null || DefinedMissions.Instance.Missions.Count == 0)
            {
                MessageBox.Show(AppResources.MISSIONS_NOT_SUPPORTED, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The mission dialog opens with no file. On OK the connected device, cast to BST, has
            // its mission list reloaded, and the custom-mission flag is updated.
            SetUpMissionForm setUpMissionForm = new SetUpMissionForm(false);
            if (setUpMissionForm.ShowDialog() == DialogResult.OK)
            {
                this.FetchOnlineBSTMissions((this._currentlyConnectedBTDevice as BST), out this._hasCustomMissionOnBST);
            }
        }

        #endregion
    }
}
