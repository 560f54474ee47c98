/*
 * Collects the settings for a mission (mission type, an input file, actuator types, a serial
 * number and a password) and passes them to wait forms that write the mission, or delete and
 * rewrite it when an existing mission is edited. Three constructors cover a new mission, a mission
 * for a given file whose type may be deduced from the file type, and review/edit of an existing
 * mission prefilled from clones. comboMissionType_SelectedIndexChanged drives control visibility
 * and permission checks, using the combo index directly as an index into
 * DefinedMissions.Instance.Missions, so the combo items must stay in that list's order. Load fills
 * the actuator type list unless the edit constructor already did. btnOK_Click validates the input,
 * extracts custom mission archives through UnZipFile, GetExtractPath and DeleteFolder, and maps
 * checked actuator names to codes through _uniqueActuatorSubtype_Code.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.FirmwareManager;
using Dorrero.InsightII.UIBuilder;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.Schema.ACFSchema;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.SubscriptionManager;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    public partial class SetUpMissionForm : Form
    {
        
        /// <summary>
        /// Maps each actuator subtype display name to its type code. Its enumeration order is also
        /// the order of items in checkedListActuatorTypes, so the edit constructor can walk it with
        /// a running index to check items. It is filled by the edit constructor or by Load, and
        /// btnOK_Click fetches it again if it is still null.
        /// </summary>
        private Dictionary<string, byte> _uniqueActuatorSubtype_Code;

        /// <summary>
        /// Actuator metadata loaded once in Load. For configuration missions, btnOK_Click uses the
        /// first checked index of checkedListActuatorTypes directly as an index into this
        /// collection.
        /// </summary>
        private ReadOnlyCollection<ADFMetaData> _actuatorTypes;

        private Dictionary<ushort, Dictionary<ushort, List<ushort>>> _readonly_dynamicFile_Object_Indices;

        /// <summary>
        /// The mission being set up. It holds either the defined mission picked in the combo or a
        /// clone of the mission being edited, and it stays null until one of these is set.
        /// btnBrowse_Click and btnOK_Click read its FileType, Permission and OperationID.
        /// </summary>
        private MissionOperation _missionOperation;

        /// <summary>
        /// A second clone of the edited mission that selection changes never replace. btnOK_Click
        /// builds the old mission key from it and compares its password, then passes it to the
        /// delete form.
        /// </summary>
        private MissionOperation _oldMissionOperation;

        /// <summary>
        /// Path given to the file constructor. Load copies it into txtFilePath; the other
        /// constructors leave it empty, so the box starts blank.
        /// </summary>
        private string _fileName;
        /// <summary>
        /// True only when the edit constructor receives isUpdateing as true. It selects the
        /// delete-and-rewrite path in btnOK_Click and stops comboMissionType_SelectedIndexChanged
        /// from resetting the fields when the edited mission's own type is selected.
        /// </summary>
        private bool _isExistingMission;
        /// <summary>
        /// Extraction folder for custom mission archives. UnZipFile empties and recreates it before
        /// each extraction, and btnOK_Click lists only its top-level files.
        /// </summary>
        private string UNZIP_TARGET_TEMP_FOLDER;

        /// <summary>
        /// New-mission constructor. It fills the combo with trimmed display names in the order of
        /// DefinedMissions.Instance.Missions.
        /// </summary>
        public SetUpMissionForm(bool IsCustomMission)
        {
            _fileName = string.Empty;

            UNZIP_TARGET_TEMP_FOLDER = GlobalConstants.GetFileCreationDirectory("Temp") + Path.DirectorySeparatorChar + "cmf_Extract";

            // InitializeComponent creates every control, so it has to run before any control below
            // is touched.
            this.InitializeComponent();
            
            this.Load += this.SetUpMissionForm_Load;          
            List<MissionOperation> definedMissions = DefinedMissions.Instance.Missions;     
           
            chkShowPassword.Visible = false;

            foreach (MissionOperation operation in definedMissions)
            {
                this.comboMissionType.Properties.Items.Add(operation.OperationDispalyName.Trim());
            }
            // Send-to-all starts disabled. checkedListActuatorTypes_SelectedIndexChanged enables
            // it once at least one actuator type is checked.
            chkSendToAll.Enabled = false;


            if (IsCustomMission)
            {
                // Assigning SelectedIndex raises comboMissionType_SelectedIndexChanged before the
                // form is shown. The last defined mission is therefore already in
                // _missionOperation, with its control visibility applied, when Load runs.
                comboMissionType.SelectedIndex = this.comboMissionType.Properties.Items.Count - 1;                
            }
        }


 
        /// <summary>
        /// File constructor. The path is fixed: the box is read-only and Browse is disabled, so the
        /// user can only choose the mission type.
        /// </summary>
        public SetUpMissionForm(string file, BSTFileType fileType)
        {
            _fileName = string.Empty;

            UNZIP_TARGET_TEMP_FOLDER = GlobalConstants.GetFileCreationDirectory("Temp") + Path.DirectorySeparatorChar + "cmf_Extract";

            _readonly_dynamicFile_Object_Indices = null;


            this.InitializeComponent();
            this.Load += SetUpMissionForm_Load;
            // Only stored here; Load writes it into txtFilePath.
            _fileName = file;
            this.txtFilePath.Properties.ReadOnly = true;
            chkShowPassword.Visible = false;
            this.txtFilePath.Refresh();
            btnBrowse.Enabled = false; 
            List<MissionOperation> definedMissions = DefinedMissions.Instance.Missions;

            foreach (MissionOperation operation in definedMissions)
            {
                this.comboMissionType.Properties.Items.Add(operation.OperationDispalyName.Trim());
            }
            
            // The type is preselected only when GetMissionOperations returns exactly one mission
            // for fileType. With zero or several matches the combo stays empty and the user must
            // pick a type.
            if (_missionOperation == null)
            {
                List<MissionOperation> missions = DefinedMissions.Instance.GetMissionOperations(fileType);
                if (missions.Count == 1)
                {
                    // Setting SelectedItem raises comboMissionType_SelectedIndexChanged, which
                    // resets the fields and assigns _missionOperation from the combo index. The
                    // next line then sets it explicitly to the matched mission.
                    comboMissionType.SelectedItem = missions[0].OperationDispalyName;
                    _missionOperation = missions[0];
                }
            }
            chkSendToAll.Enabled = false;
            }


        //Editting or updating an existing mission constructor.
        //Review and Edit case
        public SetUpMissionForm(MissionOperation missionOperation, bool isUpdateing)
        {
            _fileName = string.Empty;

            UNZIP_TARGET_TEMP_FOLDER = GlobalConstants.GetFileCreationDirectory("Temp") + Path.DirectorySeparatorChar + "cmf_Extract";
            _readonly_dynamicFile_Object_Indices = null;
            
            // The whole body after InitializeComponent runs inside the try below. An exception
            // there leaves the form only partly filled.
            this.InitializeComponent();
            
            try
            {
                _isExistingMission = isUpdateing;

                this.Load += SetUpMissionForm_Load;
                this.Text = CommonAppResources.TEXT_REVIEW_EDIT_MISSION;
                this.txtFilePath.Refresh();
                // The two clones are kept separate. _missionOperation may be replaced when the
                // selection changes, while _oldMissionOperation keeps the original values for the
                // key comparison in btnOK_Click.
                this._missionOperation = missionOperation.Clone() as MissionOperation;
                this._oldMissionOperation = missionOperation.Clone() as MissionOperation;
                foreach (MissionOperation operation in DefinedMissions.Instance.Missions)
                {
                    // Names are looked up by OperationID while iterating Missions in order, so
                    // combo indices still line up with that list.
                    this.comboMissionType.Properties.Items.Add(DefinedMissions.Instance.GetMissionOperation(operation.OperationID).OperationDispalyName.Trim());
                }
                MissionOperation op = DefinedMissions.Instance.GetMissionOperation(_missionOperation.OperationID);
                if (op != null)
                {
                    // This raises comboMissionType_SelectedIndexChanged. When updating and the
                    // type name matches the clone, its final branch keeps the clone; otherwise the
                    // clone is replaced by the defined mission. In both cases EnableControls first
                    // clears the checks and the password, which the code below then refills.
                    this.comboMissionType.SelectedItem = DefinedMissions.Instance.GetMissionOperation(_missionOperation.OperationID).OperationDispalyName.Trim();

                    // Custom mission types leave the constructor early. When updating, a warning
                    // is shown and the rest of the form stays unfilled; when only reviewing, the
                    // type is selected and nothing else is prefilled.
                    if (op.FileType == BSTFileType.CUSTOM_MISSION)
                    {
                        if (isUpdateing)
                        {
                            MessageBox.Show(string.Format(CommonAppResources.CUSTOM_MISSION_UNABLE_TO_UPDATE, _missionOperation.MissionTypeName.Trim()), CommonAppResources.TEXT_REVIEW_EDIT_MISSION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            
                            return;
                        }
                        else
                        {
                            this.comboMissionType.SelectedItem = op.OperationDispalyName;
                            return;
                        }
                    }
                }
                else
                {

                    // An OperationID that DefinedMissions does not know gets the same warning and
                    // stops prefilling.
                    MessageBox.Show(string.Format(CommonAppResources.CUSTOM_MISSION_UNABLE_TO_UPDATE, _missionOperation.MissionTypeName.Trim()), CommonAppResources.TEXT_REVIEW_EDIT_MISSION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // A stored serial number means the mission targets one unit, so the serial is
                // shown and send-to-all is cleared.
                if (_missionOperation.SerialNumber != null && _missionOperation.SerialNumber.Length > 0)
                {
                   
                    if (_missionOperation != null && _missionOperation.SerialNumber != null)
                    {
                        this.txtSerialNumber.Text = _missionOperation.SerialNumber.Trim();
                    }

                    this.chkSendToAll.Checked = false;
                }
                else
                {
                    // An empty serial number means the mission targets all units. Checking
                    // send-to-all also fires chkSendToAll_CheckedChanged, which clears and
                    // disables the serial box as well.
                    chkSendToAll.Visible = true;
                    this.txtSerialNumber.Text = string.Empty;
                    this.txtSerialNumber.Enabled = false;
                    this.chkSendToAll.Checked = true;
                }

                // Filling the dictionary here makes Load skip rebuilding the list, so the checks
                // set below survive.
                _uniqueActuatorSubtype_Code = UIControllerSingleton.Instance.GetUniqueActuatorSubTypes_TypeCodes();

           
                foreach (KeyValuePair<string, byte> pair in _uniqueActuatorSubtype_Code)
                {
                    checkedListActuatorTypes.Items.Add(pair.Key);
                }

                byte[] actuatorTypes = _missionOperation.ActuatorTypes;
               
                if ((actuatorTypes != null))
                {
                    List<byte> actuatorTypesList = new List<byte>(actuatorTypes);
                    int indexCount = 0;
                    // Walks the dictionary in the same order its keys were added, so indexCount
                    // matches the list position. For example, with {A:1, B:5, C:9} and stored
                    // codes {9, 1}, items 0 and 2 get checked.
                    foreach (KeyValuePair<string, byte> pair in _uniqueActuatorSubtype_Code)
                    {
                        
                        if (actuatorTypesList.Contains(pair.Value))
                            checkedListActuatorTypes.SetItemChecked(indexCount, true);

                        indexCount++;
                    }

                    // SetItemChecked does not raise SelectedIndexChanged, so the send-to-all state
                    // is set here directly. The permission enums are compared as integers, and a
                    // user may change send-to-all only when their login level is at least the
                    // mission's permission value.
                    if ((int)GlobalConstants.CURRENT_USER_LOGIN_LEVEL < (int)_missionOperation.Permission)
                    {
                        this.chkSendToAll.Enabled = false;

                    }
                    else
                    {
                        this.chkSendToAll.Enabled = true;
                    }

               }
                else
                {
                    // No stored actuator types means send-to-all is disabled and unchecked.
                    // Unchecking fires chkSendToAll_CheckedChanged, which re-enables the serial
                    // box and refills it from the mission.
                    this.chkSendToAll.Enabled = false;
                    this.chkSendToAll.Checked = false;
                }
                // Only users at or above the mission's permission level get the show-password
                // option. In both branches the box is filled from the stored password through
                // Rot13.ReTransform and stays masked by '*'.
                if ((int)GlobalConstants.CURRENT_USER_LOGIN_LEVEL >= (int)_missionOperation.Permission)
                {
                    chkShowPassword.Visible = true;
                    chkShowPassword.Enabled = true;
                    if (_missionOperation != null && _missionOperation.Password != null)
                    {
                        this.txtPassword.Text = Rot13.ReTransform(_missionOperation.Password).Trim();
                    }
                }
                else
                {
                    chkShowPassword.Enabled = false; 
                    if (_missionOperation != null && _missionOperation.Password != null)
                    {
                        this.txtPassword.Text = Rot13.ReTransform(_missionOperation.Password).Trim();
                    }
                }
            }
            catch (Exception)
            {
                
            }
                                
        }
        private void Enable_DisableAllControls(bool enable)
        {
            this.chkShowPassword.Enabled = enable;
            this.chkShowPassword.Visible = enable;
            this.chkSendToAll.Visible = enable;
            this.chkSendToAll.Enabled = enable;
            this.txtPassword.Enabled = enable;
            this.txtSerialNumber.Enabled = enable;
            this.txtSerialNumber.Properties.ReadOnly = !enable;
            this.comboMissionType.Enabled = enable;
            this.checkedListActuatorTypes.Enabled = enable;
            this.btnBrowse.Enabled = enable;
            this.txtFilePath.Enabled = enable;
            this.btnOK.Enabled = enable;
 
        }

        /// <summary>
        /// The filter depends on the mission's file type; any other file type keeps whatever filter
        /// was last set. A chosen file is validated before it reaches txtFilePath, and on a failed
        /// check the previous path stays.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // The filter and the validation both need the file type, so a mission type has to
                // be selected first.
                if (_missionOperation == null)
                {
                    MessageBox.Show(CommonAppResources.SELECT_MISSION_TYPE, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                switch (_missionOperation.FileType)
                {

                    case BSTFileType.CONFIG:
                        fdlgOpenFile.Filter = "(*.icf)|*.icf";
                        break;
                    case BSTFileType.FIRMWARE:
                        fdlgOpenFile.Filter = "(*.stm)|*.stm|(*.cv)|*.cv";
                        break;
                    case BSTFileType.CUSTOM_MISSION:
                        fdlgOpenFile.Filter = "(*.cmf)|*.cmf";
                        break;
                    case BSTFileType.LANGUAGE:
                        fdlgOpenFile.Filter = "(*.lng)|*.lng";
                        break;
                    default:
                        break;
                }
 
                if (fdlgOpenFile.ShowDialog() == DialogResult.OK)
                {
                    if (_missionOperation.FileType == BSTFileType.FIRMWARE)
                    {
                        // Firmware files are accepted only when the firmware manager reports them
                        // valid.
                        if (FirmwareManager.FirmwareManager.Instance.IsValidFirmware(fdlgOpenFile.FileName))
                        {
                            txtFilePath.Text = fdlgOpenFile.FileName;
                            // Selecting the whole text and scrolling to the caret brings the end
                            // of a long path into view.
                            this.txtFilePath.SelectionLength = txtFilePath.Text.Length;
                            this.txtFilePath.ScrollToCaret();
                        }
                        else
                        {
                            MessageBox.Show(CommonAppResources.MISSION_INVALID_FIRMWARE, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else if (_missionOperation.FileType == BSTFileType.CONFIG)
                    {
                        try
                        {
                            // ValidateACF signals an invalid configuration by throwing. The catch
                            // below turns any exception from it into an error message and leaves
                            // the path unchanged.
                            ACFDataProvider.ValidateACF(fdlgOpenFile.FileName);
                            txtFilePath.Text = fdlgOpenFile.FileName;
                            this.txtFilePath.SelectionLength = txtFilePath.Text.Length;
                            this.txtFilePath.ScrollToCaret();

                        }
                        catch (Exception)
                        {
                            MessageBox.Show(CommonAppResources.MISSION_INVALID_CONFIGURATION, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else
                    {
                        // Custom mission and language files are accepted without content checks.
                        txtFilePath.Text = fdlgOpenFile.FileName;
                        this.txtFilePath.SelectionLength = txtFilePath.Text.Length;
                        this.txtFilePath.ScrollToCaret();
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // Only access-denied errors are caught here; other exceptions from the dialog or
                // the validators leave this handler.
                MessageBox.Show(ex.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                
            }
        }

        /// <summary>
        /// EnableControls runs first, so every selection change clears the checks, the password,
        /// send-to-all and the error text before the branch for the new type decides what to show.
        /// </summary>
        private void comboMissionType_SelectedIndexChanged(object sender, EventArgs e)
        {            
            EnableControls();
            string display = string.Empty;
            // The combo index is used directly as an index into Missions, relying on the
            // constructors having added the names in that order.
            MissionOperation operation = DefinedMissions.Instance.Missions[(sender as ComboBoxEdit).SelectedIndex];
            display = operation.OperationDispalyName;
            //custom mission.
            if (operation.FileType == BSTFileType.CUSTOM_MISSION)
            {
              // Custom missions take no serial number, password or actuator types, so those
              // controls are hidden and the path box and Browse only follow IsFileExpected.
              lblPassword.Visible = false;
              lblSerialNumber.Visible = false;
              txtPassword.Visible = false;
              txtSerialNumber.Visible = false;
              lblPrivilegeLevel.Visible = false;
              chkSendToAll.Visible = false;
              lblActuatorType.Visible = false;
              checkedListActuatorTypes.Visible = false;
              chkShowPassword.Visible = false; 

              _missionOperation = operation;
              this.txtFilePath.Properties.ReadOnly = !_missionOperation.IsFileExpected;
              btnBrowse.Enabled = _missionOperation.IsFileExpected;
              
            }

            //To check if existing mission or new mission type selected. If existing mission selected mission operation need not be initialized
            else 
                if (!_isExistingMission || _missionOperation == null || _missionOperation.MissionTypeName.Trim() != display.Trim())
            {

 
                lblPassword.Visible = true;
                lblSerialNumber.Visible = true;
                txtPassword.Visible = true;
                txtSerialNumber.Visible = true;
                lblPrivilegeLevel.Visible = true;
                chkSendToAll.Visible = true;
                lblActuatorType.Visible = true;
                checkedListActuatorTypes.Visible = true;
                chkShowPassword.Visible = true; 

                // A new selection, or a different type while editing, replaces the mission with
                // the defined one and resets every entry. Show-password stays disabled because
                // there is no stored password to reveal.
                _missionOperation = operation;
                this.chkShowPassword.Checked = false;
                this.chkShowPassword.Enabled = false;
                txtPassword.Properties.PasswordChar = '*';
                this.txtPassword.Text = string.Empty;
                this.txtFilePath.Properties.ReadOnly = !_missionOperation.IsFileExpected;
                btnBrowse.Enabled = _missionOperation.IsFileExpected;
                this.chkSendToAll.Checked = false;
                this.chkSendToAll.Enabled = false;             
                          
                for (int iCount = 0; iCount < checkedListActuatorTypes.Items.Count; iCount++)
                {
                    checkedListActuatorTypes.SetItemChecked(iCount, false);
                }

                this.txtSerialNumber.Text = string.Empty;
            }
            else
            {
 
                // Reselecting the edited mission's own type keeps the cloned values, and only the
                // visibility and file controls are restored.
                lblPassword.Visible = true;
                lblSerialNumber.Visible = true;
                txtPassword.Visible = true;
                txtSerialNumber.Visible = true;
                lblPrivilegeLevel.Visible = true;
                chkSendToAll.Visible = true;
                lblActuatorType.Visible = true;
                checkedListActuatorTypes.Visible = true;
                chkShowPassword.Visible = true; 
                this.txtFilePath.Enabled = _missionOperation.IsFileExpected;
                btnBrowse.Enabled = _missionOperation.IsFileExpected;
            }

            if (_missionOperation != null)
            {
                // All three listed permission values run the same check: if the user's level is
                // below the mission's permission, an error icon is placed on the combo and the
                // inputs are disabled, otherwise the icon is cleared. The label shows the role the
                // permission maps to; any other permission value leaves both the label and the
                // icon unchanged.
                switch (_missionOperation.Permission)
                {
                    case MissionExecutionPermission.MODIFY :
                        if ((int)GlobalConstants.CURRENT_USER_LOGIN_LEVEL < (int)_missionOperation.Permission)
                        {
                            errorProviderForPermission.SetError(this.comboMissionType, CommonAppResources.MISSION_SELECTION_DENIED);
                            this.DisableControls(CommonAppResources.MISSION_SELECTION_DENIED);
                        }
                        else
                        {
                            errorProviderForPermission.Clear();
                        }
                         lblPrivilegeLevel.Text = string.Format("({0})",CommonAppResources.USER);
                        break;
                    case MissionExecutionPermission.READONLY:
                        if ((int)GlobalConstants.CURRENT_USER_LOGIN_LEVEL < (int)_missionOperation.Permission)
                        {
                            errorProviderForPermission.SetError(this.comboMissionType, CommonAppResources.MISSION_SELECTION_DENIED);
                            this.DisableControls(CommonAppResources.MISSION_SELECTION_DENIED);
                        }
                        else
                        {
                            errorProviderForPermission.Clear();
                        }
                         lblPrivilegeLevel.Text = string.Format("({0})", CommonAppResources.VIEWER);
                        break;
                    case MissionExecutionPermission.DORRERO:
                        if ((int)GlobalConstants.CURRENT_USER_LOGIN_LEVEL < (int)_missionOperation.Permission)
                        {
                            errorProviderForPermission.SetError(this.comboMissionType, CommonAppResources.MISSION_SELECTION_DENIED);
                            this.DisableControls(CommonAppResources.MISSION_SELECTION_DENIED);
                        }
                        else
                        {
                            errorProviderForPermission.Clear();
                        }
                         lblPrivilegeLevel.Text = string.Format("({0})", CommonAppResources.SERVICE_ENGINEER);
                        break;
                }
              
                // Missions without a file get an empty path, which also satisfies the file checks
                // in btnOK_Click.
                if (!_missionOperation.IsFileExpected)
                {
                    this.txtFilePath.Text = string.Empty;
                    return;
                }

                // A path left over from another type is cleared when its extension (compared
                // case-insensitively) does not suit the new type. For example, switching from a
                // configuration type to a firmware type with "a.icf" clears the box, because
                // ".icf" is neither ".cv" nor ".stm".
                if (this.txtFilePath.Text != string.Empty)
                {
                    if (_missionOperation.FileType == BSTFileType.CONFIG && string.Compare(Path.GetExtension(this.txtFilePath.Text), ".icf", true) != 0)
                    {
                        this.txtFilePath.Text = string.Empty;
                        return;
                    }
                    if ((_missionOperation.FileType == BSTFileType.FIRMWARE && string.Compare(Path.GetExtension(this.txtFilePath.Text), ".cv", true) != 0 && string.Compare(Path.GetExtension(this.txtFilePath.Text), ".stm", true) != 0))
                    {
                        this.txtFilePath.Text = string.Empty;
                        return;
                    }
                    if (_missionOperation.FileType == BSTFileType.LANGUAGE && string.Compare(Path.GetExtension(this.txtFilePath.Text), ".lan", true) != 0)
                    {
                        this.txtFilePath.Text = string.Empty;
                        return;
                    }
                    if (_missionOperation.FileType == BSTFileType.CUSTOM_MISSION && string.Compare(Path.GetExtension(this.txtFilePath.Text), ".cmf", true) != 0)
                    {
                        this.txtFilePath.Text = string.Empty;
                        return;
                    }
                }
            }
        }
    
        /// <summary>
        /// The combo stays enabled so the user can pick a permitted type instead, and the message
        /// appears in lblError until EnableControls clears it. btnOK is not disabled here;
        /// btnOK_Click checks the permission itself.
        /// </summary>
        private void DisableControls(string error)
        {
            this.chkShowPassword.Enabled = false ;
            this.chkShowPassword.Visible = false;
            this.chkSendToAll.Enabled = false;
            this.txtPassword.Enabled = false;
            this.txtSerialNumber.Enabled = false;
            this.comboMissionType.Enabled = true;
            this.checkedListActuatorTypes.Enabled = false;
            this.btnBrowse.Enabled = false;
            this.txtFilePath.Enabled = false;
            this.lblError.Text = error;
        }

        /// <summary>
        /// Show-password and send-to-all end up disabled; the branches of
        /// comboMissionType_SelectedIndexChanged or later actuator checks turn them back on.
        /// Unchecking every item leaves no actuator types selected for the new type.
        /// </summary>
        private void EnableControls()
        {
            this.chkShowPassword.Enabled = false;
            this.chkShowPassword.Visible = false; 
            this.chkSendToAll.Enabled = false;
            this.txtPassword.Enabled = true;
            this.txtSerialNumber.Enabled = true;
            this.comboMissionType.Enabled = true;

            this.checkedListActuatorTypes.Enabled = true ;
            this.chkSendToAll.Checked = false;
            this.lblError.Text = string.Empty;

            for (int iCount = 0; iCount < checkedListActuatorTypes.Items.Count; iCount++)
            {
                checkedListActuatorTypes.SetItemChecked(iCount, false);
            }
            txtPassword.Properties.PasswordChar = '*';
            this.txtPassword.Text = string.Empty;
        }
  
        /// <summary>
        /// When checked, the serial box is blanked and locked because the mission targets all
        /// units. When unchecked, it is refilled from the mission's stored serial, if any, and
        /// unlocked for typing.
        /// </summary>
        private void chkSendToAll_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as CheckEdit).Checked)
            {
                this.txtSerialNumber.Text = string.Empty;
                this.txtSerialNumber.Enabled = false;
            }
            else
            {
                if (_missionOperation != null && _missionOperation.SerialNumber != null)
                {
                    this.txtSerialNumber.Text = _missionOperation.SerialNumber.Trim();
                }

                this.txtSerialNumber.Enabled = true;
            }
        }

        /// <summary>
        /// Runs after the constructor. The actuator data is fetched only if it is still null, so
        /// the edit constructor's prefilled list and its checks are kept.
        /// </summary>
        private void SetUpMissionForm_Load(object sender, EventArgs e)
        {
            this.txtFilePath.Text = _fileName;
            this.txtFilePath.ScrollToCaret();

            if (_actuatorTypes == null)
            {
                _actuatorTypes = UIControllerSingleton.Instance.GetAvailableActuatorTypes();                
            }

                if (_uniqueActuatorSubtype_Code == null)
                {
                    _uniqueActuatorSubtype_Code = UIControllerSingleton.Instance.GetUniqueActuatorSubTypes_TypeCodes();
                    // Clearing before adding avoids duplicate items if the list already holds
                    // entries.
                    checkedListActuatorTypes.Items.Clear();

                    foreach (KeyValuePair<string, byte> pair in _uniqueActuatorSubtype_Code)
                    {
                        checkedListActuatorTypes.Items.Add(pair.Key);
                    }

                }
        }

        /// <summary>
        /// Each check below shows a message and returns on failure. Only the write section at the
        /// end closes the form, and it does so through its finally block.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            byte[] actuatorTypes = null;
            Dictionary<ushort, Dictionary<ushort, List<ushort>>> readonly_dynamicFile_Object_Indices = null;
            string cmfMain = string.Empty;
            List<string> cmfSub = null;

            if (comboMissionType.SelectedItem == null)
            {
                MessageBox.Show(CommonAppResources.ENTER_MISSION_TYPE_MESSAGE, CommonAppResources.SETUP_MISSION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // A user below the mission's permission level gets the form closed without anything
            // being written.
            if ((_missionOperation != null) && (int)GlobalConstants.CURRENT_USER_LOGIN_LEVEL < (int)_missionOperation.Permission)
            {
                this.Close();
                return;
            }

            // A custom mission can be loaded only when no BST mission operations are currently
            // defined.
            if (UIControllerSingleton.Instance.GetBSTMissionOperations().Count > 0 && _missionOperation.FileType == BSTFileType.CUSTOM_MISSION)
            {
                MessageBox.Show(CommonAppResources.LOAD_CUSTOM_MISSION_DELETE_ALL_MISSIONS, CommonAppResources.LOAD_CUSTOM_MISSION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Browse is enabled only for types that expect a file, so it serves here as the test
            // for whether a path is required.
            if (btnBrowse.Enabled)
            {
                if (this.txtFilePath.Text == string.Empty)
                {
                    MessageBox.Show(string.Format(CommonAppResources.ENTER_FILE_PATH_MESSAGE, "\"" + comboMissionType.SelectedItem.ToString() + "\""), CommonAppResources.SETUP_MISSION_TITLE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return;
                }
            }
            // A path that no longer exists is cleared so the user must choose again.
            if (this.txtFilePath.Text != string.Empty && !File.Exists(this.txtFilePath.Text))
            {
                MessageBox.Show(CommonAppResources.ENTER_CORRECT_FILE_MESSAGE, CommonAppResources.SETUP_MISSION_TITLE,
                MessageBoxButtons.OK, MessageBoxIcon.Information);

                this.txtFilePath.Text = string.Empty;
                return;
            }

            // The archive is extracted, then its top-level files are sorted. Exactly one ".cmf"
            // file is allowed and becomes the main file, and a second one is rejected. Other files
            // become sub files only when named like "data.bin.00A1": three dot-separated parts,
            // with a third part of four hex characters. "data.00A1" has only two parts and is
            // ignored.
            if (_missionOperation.FileType == BSTFileType.CUSTOM_MISSION)
            {
                string tempFilePath = this.txtFilePath.Text;
                bool unzipisSuccessful = UnZipFile(tempFilePath);
                if (unzipisSuccessful)
                {
                    string[] cmfMainSubFileNames = Directory.GetFiles(UNZIP_TARGET_TEMP_FOLDER);
                    cmfSub = new List<string>();

                    if (cmfMainSubFileNames.Length > 0)
                    {
                        foreach (string fileName in cmfMainSubFileNames)
                        {
                            if (fileName.EndsWith(".cmf", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (cmfMain == string.Empty)
                                {

                                    cmfMain = fileName;

                                }
                                else
                                {
                                    MessageBox.Show(CommonAppResources.INVALID_CUSTOM_MISSION_FILE, CommonAppResources.LOAD_CUSTOM_MISSION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                            else
                            {
                                string[] parts = Path.GetFileName(fileName).Split(new char[] { '.' });
                                if (parts.Length == 3 && parts[2].Length == 4 && HexEncoding.InHexFormat(parts[2]))
                                {
                                    cmfSub.Add(fileName);
                                }
                            }

                        }
                        if (cmfMain == string.Empty)
                        {
                            MessageBox.Show(CommonAppResources.INVALID_CUSTOM_MISSION_FILE, CommonAppResources.LOAD_CUSTOM_MISSION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
                else
                {

                    MessageBox.Show(CommonAppResources.INVALID_CUSTOM_MISSION_FILE, CommonAppResources.LOAD_CUSTOM_MISSION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }


            // Checked actuator names are turned into type codes. For configuration missions only
            // one type is allowed, and its configuration model supplies the read-only dynamic
            // object indices passed to the writer.
            if (this.checkedListActuatorTypes.CheckedItems.Count != 0)
            {
                if (DefinedMissions.Instance.Missions[this.comboMissionType.SelectedIndex].FileType == BSTFileType.CONFIG)
                {
                    if (this.checkedListActuatorTypes.CheckedItems.Count > 1)
                    {
                        MessageBox.Show(CommonAppResources.UPLOAD_CONFIGURATION_MISSION_MULTIPLE_ACTUATOR_TYPES_NOT_SUPPORTED,
                             CommonAppResources.SETUP_MISSION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    ADFMetaData actuatorMetaData;
                    if (!_isExistingMission)
                        actuatorMetaData = _actuatorTypes[this.checkedListActuatorTypes.CheckedIndices[0]];
                    else
                        actuatorMetaData = _actuatorTypes[this.checkedListActuatorTypes.CheckedIndices[0]];
                    {

                        // The model is chosen by the actuator's type code and software version
                        // taken from the metadata at the checked index.
                        ConfigurationModel configurationModel
                            = ConfigurationModelParseUtil.GetConfigurationModel(actuatorMetaData.ActuatorTypeCode, actuatorMetaData.SoftwareVersion);
                        readonly_dynamicFile_Object_Indices
                            = configurationModel.GetReadonly_dynamic_File_Object_Indices(configurationModel.GetDataModel().ObjectCollection);

                    }
                }
                // Codes keep the order of CheckedItems. With {A:1, B:5, C:9} and B and C checked,
                // the array is {5, 9}.
                actuatorTypes = new byte[this.checkedListActuatorTypes.CheckedItems.Count];
            

                int count = 0;



                if (_uniqueActuatorSubtype_Code == null)
                {
                    _uniqueActuatorSubtype_Code = UIControllerSingleton.Instance.GetUniqueActuatorSubTypes_TypeCodes();
                }

                foreach (string item in this.checkedListActuatorTypes.CheckedItems)
                {
                    actuatorTypes[count] = _uniqueActuatorSubtype_Code[item];
                    count++;
                }

            }
            
            // A serial number is required unless send-to-all is checked or the serial box is
            // hidden, as it is for custom missions.
            if (this.txtSerialNumber.Text == string.Empty && this.chkSendToAll.Checked == false && this.txtSerialNumber.Visible == true)
            {
                MessageBox.Show(CommonAppResources.ENTER_SERIAL_NUMBER_MESSAGE, CommonAppResources.SETUP_MISSION_TITLE);
                return;
            }

            if (this.txtPassword.Text == string.Empty && this.txtPassword.Visible == true )
            {
                MessageBox.Show(CommonAppResources.ENTER_PASSWORD_MESSAGE, CommonAppResources.SETUP_MISSION_TITLE);
                return;
            }
            // With send-to-all the writer receives an empty serial number.
            if (this.chkSendToAll.Checked && this.chkSendToAll.Visible == true)
            {
                this.txtSerialNumber.Text = string.Empty;
            }

            try
            {
             
                BSTMissionWriteWaitForm writerForm = null;
                // The custom path is recognised by comparing the selected display text with a
                // resource string. The writer receives the extracted main file and sub files
                // instead of actuator types, a serial or a password.
                if (comboMissionType.SelectedItem.ToString() == CommonAppResources.MISSION_CUSTOM__DISP_31_TITLE)
                {
                    writerForm = new BSTMissionWriteWaitForm(_missionOperation.OperationID, cmfMain,
                        cmfSub.ToArray(), this);
                    writerForm.StartOperation();
                }

                else
                {
                    //Set up new mission
                    //Write to the connected head unit.
                    if (!_isExistingMission)
                    {
                        // The false argument here differs from the true passed on the edit path
                        // below.
                        writerForm = new BSTMissionWriteWaitForm(_missionOperation.OperationID, actuatorTypes, readonly_dynamicFile_Object_Indices, this.txtFilePath.Text,
                        this.txtSerialNumber.Text.Trim(), this.txtPassword.Text.Trim(), false, this);

                        writerForm.StartOperation();
                    }
                    else
                    {
                        //TO check whether the password is changed alone
                        bool isPasswordChange = false;

                        string oldMissionKey = string.Empty;
                        //When actuator type is null
                        if (_oldMissionOperation.ActuatorTypes != null)
                        {
                            // Keys join operation ID, serial number and the actuator code string.
                            // If only the password was edited, the old and new keys are equal
                            // while the decoded passwords differ, which marks a password-only
                            // change for the delete form.
                            oldMissionKey = string.Format(_oldMissionOperation.OperationID + _oldMissionOperation.SerialNumber + CustomBitConverter.ToString(_oldMissionOperation.ActuatorTypes));

                        }else
                        {
                            oldMissionKey = string.Format(_oldMissionOperation.OperationID + _oldMissionOperation.SerialNumber);
                        }

                        string newMissionKey = string.Empty;
                        //When actuator type is null
                        if (actuatorTypes!=null)
                        {
                            newMissionKey = string.Format(_missionOperation.OperationID + this.txtSerialNumber.Text.Trim() + CustomBitConverter.ToString(actuatorTypes));
                        }
                        else
                        {
                            newMissionKey = string.Format( _missionOperation.OperationID + this.txtSerialNumber.Text.Trim());
                        }

                        

                        if (oldMissionKey == newMissionKey && Rot13.ReTransform(_oldMissionOperation.Password).Trim() != this.txtPassword.Text.Trim())
                        {
                            isPasswordChange = true;                            
                        }
                            //Delete the existing mission 
                            BSTMissionDeleteWriteWaitForm deleteForm = new BSTMissionDeleteWriteWaitForm(_oldMissionOperation, newMissionKey, isPasswordChange,this);
                            // The old mission is deleted before the replacement is written. Both
                            // wait forms receive this form as an argument.
                            deleteForm.StartOperation();

                            //Write the new mission 
                            writerForm = new BSTMissionWriteWaitForm(_missionOperation.OperationID, actuatorTypes, readonly_dynamicFile_Object_Indices, this.txtFilePath.Text,
                            this.txtSerialNumber.Text.Trim(), this.txtPassword.Text.Trim(), true, this);

                            writerForm.StartOperation();
                        
                    }
                }
                
                // The dialog result reports whether the write succeeded.
                if (writerForm.IsWriteSuccessful)
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
                return;
            }
            catch (BSTOperationAlreadyDefinedException bstOperationAlreadyDefinedException)
            {
                MessageBox.Show(bstOperationAlreadyDefinedException.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // Runs on every path out of the try, including after the already-defined message,
                // so the form always closes once a write has been attempted.
                this.Close();
            }

           

      }

        /// <summary>
        /// The designer also gives this button DialogResult.Cancel and makes it the form's
        /// CancelButton.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void SetUpMissionForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (character 13) runs the same logic as clicking Done. btnOK_Click does not read
            // its arguments, so passing null is harmless.
            if (e.KeyChar == 13)
            {
                this.btnOK_Click(null, null);
                return;
            }

            e.Handled = false;
        }

        /// <summary>
        /// Toggles masking, where '\0' shows plain text. In both states a stored password is
        /// reloaded into the box, which replaces anything the user typed.
        /// </summary>
        private void chkShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as CheckEdit).Checked)
            {
                txtPassword.Properties.PasswordChar = '\0';
                if (_missionOperation != null && _missionOperation.Password != null)
                {
                    this.txtPassword.Text = Rot13.ReTransform(_missionOperation.Password).Trim();
                }
            }
            else
            {
                txtPassword.Properties.PasswordChar = '*';
                if (_missionOperation != null && _missionOperation.Password != null)
                {
                    this.txtPassword.Text = Rot13.ReTransform(_missionOperation.Password).Trim();
                }

            }
        }

        /// <summary>
        /// With CheckOnClick set, a click changes the selection and the check together. Send-to-all
        /// is offered only while at least one type is checked, and unchecking it through its
        /// handler restores the serial box.
        /// </summary>
        private void checkedListActuatorTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((sender as CheckedListBox).CheckedIndices.Count > 0)
            {
                this.chkSendToAll.Enabled = true;
            }
            else
            {
                this.chkSendToAll.Enabled = false;
                this.chkSendToAll.Checked = false;
            }
        }

        /// <summary>
        /// Returns false if any exception occurs, including the IOException from GetExtractPath. It
        /// returns true without extracting anything when the file does not exist; btnOK_Click has
        /// already checked that the file exists.
        /// </summary>
        private Boolean UnZipFile(string InputPathOfZipFile)
        {
            Boolean isunzipsuccessful = true;
            try
            {

                //unzipping the file into the temp folder

                if (File.Exists(InputPathOfZipFile))
                {
                    if (!Directory.Exists(UNZIP_TARGET_TEMP_FOLDER))
                    {
                        Directory.CreateDirectory(UNZIP_TARGET_TEMP_FOLDER);
                    }
                    else
                    {
                        // Emptying the folder first keeps files from an earlier archive out of the
                        // listing that btnOK_Click makes.
                        DeleteFolder(UNZIP_TARGET_TEMP_FOLDER);
                        Directory.CreateDirectory(UNZIP_TARGET_TEMP_FOLDER);

                    }
                    using (ICSharpCode.SharpZipLib.Zip.ZipInputStream strmZipInputStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(InputPathOfZipFile)))
                    {
                        // Entries are read with the archive password set on the stream.
                        strmZipInputStream.Password = "<CMF_ARCHIVE_PASSWORD>";
                        ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
                        while ((theEntry = strmZipInputStream.GetNextEntry()) != null)
                        {
                            if (theEntry.IsFile)
                            {
                                if (theEntry.Name != "")
                                {
                                    // Every entry name passes through GetExtractPath before
                                    // anything is written, so a name resolving outside the folder
                                    // aborts the extraction.
                                    String strNewFile = GetExtractPath(theEntry.Name);
                                    if (System.IO.File.Exists(strNewFile))
                                    {
                                        //Delete the file
                                        System.IO.File.Delete(strNewFile);
                                    }
                                    using (FileStream streamWriter = File.Create(strNewFile))
                                    {
                                        // Copies in 2048-byte chunks until Read returns 0, which
                                        // marks the end of the current entry.
                                        int size = 2048;
                                        byte[] data = new byte[2048];

                                        while (true)
                                        {

                                            size = strmZipInputStream.Read(data, 0, data.Length);
                                            if (size > 0)
                                            {
                                                streamWriter.Write(data, 0, size);


                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }

                                        streamWriter.Close();

                                    }
                                }
                            }
                            else if (theEntry.IsDirectory)
                            {
                                String strNewDirectory = GetExtractPath(theEntry.Name);
                                if (!Directory.Exists(strNewDirectory))
                                {
                                    Directory.CreateDirectory(strNewDirectory);
                                }
                            }
                        }
                        strmZipInputStream.Close();
                    }

                }

            }
            catch (Exception)
            {

                isunzipsuccessful = false;

            }

            return isunzipsuccessful;

        }

        private string GetExtractPath(string entryName)
        {
            // The base path is normalised to end with exactly one separator, so the prefix test
            // cannot match a sibling such as "cmf_Extract2". For example, the entry "..\x.cmf"
            // resolves to a path beside the folder, fails the test and throws.
            string baseFolder = Path.GetFullPath(UNZIP_TARGET_TEMP_FOLDER).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(baseFolder, entryName));
            if (!fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Archive entry lies outside the extraction folder: " + entryName);
            }
            return fullPath;
        }

        /// <summary>
        /// Deletes the files in the folder and recurses into its subfolders, but the folder and
        /// subfolder directories themselves remain, emptied. A missing folder counts as success and
        /// any exception yields false; neither UnZipFile nor the recursion reads the result.
        /// </summary>
        private Boolean DeleteFolder(string folderPath)
        {
            Boolean isdeletesuccessful = false;

            try
            {
                if (Directory.Exists(folderPath))
                {

                    string[] fileNames = Directory.GetFiles(folderPath);
                    if (fileNames.Length > 0)
                    {
                        foreach (string filename in fileNames)
                        {
                            File.Delete(filename);
                        }

                    }

                    string[] folderNames = Directory.GetDirectories(folderPath);
                    if (folderNames.Length > 0)
                    {
                        foreach (string foldername in folderNames)
                        {
                            DeleteFolder(foldername);

                        }
                    }
                    isdeletesuccessful = true;
                }
                else
                {
                    isdeletesuccessful = true;
                }
            }
            catch (Exception)
            {
                isdeletesuccessful = false;

            }
            return isdeletesuccessful;
        }

    }
}
