namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    partial class SetUpMissionForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblMissionType = new DevExpress.XtraEditors.LabelControl();
            this.lblFile = new DevExpress.XtraEditors.LabelControl();
            this.lblSerialNumber = new DevExpress.XtraEditors.LabelControl();
            this.lblPassword = new DevExpress.XtraEditors.LabelControl();
            this.comboMissionType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtFilePath = new DevExpress.XtraEditors.TextEdit();
            this.txtSerialNumber = new DevExpress.XtraEditors.TextEdit();
            this.txtPassword = new DevExpress.XtraEditors.TextEdit();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblPrivilegeLevel = new DevExpress.XtraEditors.LabelControl();
            this.chkSendToAll = new DevExpress.XtraEditors.CheckEdit();
            this.lblActuatorType = new DevExpress.XtraEditors.LabelControl();
            this.fdlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.checkedListActuatorTypes = new System.Windows.Forms.CheckedListBox();
            this.chkShowPassword = new DevExpress.XtraEditors.CheckEdit();
            this.errorProviderForPermission = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblError = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.comboMissionType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSerialNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSendToAll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderForPermission)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMissionType
            // 
            this.lblMissionType.Location = new System.Drawing.Point(27, 29);
            this.lblMissionType.Name = "lblMissionType";
            this.lblMissionType.Size = new System.Drawing.Size(65, 13);
            this.lblMissionType.TabIndex = 0;
            this.lblMissionType.Text = "Mission Type:";
            // 
            // lblFile
            // 
            this.lblFile.Location = new System.Drawing.Point(27, 61);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(136, 13);
            this.lblFile.TabIndex = 1;
            this.lblFile.Text = "Configuration/Firmware File:";
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.Location = new System.Drawing.Point(27, 144);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(70, 13);
            this.lblSerialNumber.TabIndex = 2;
            this.lblSerialNumber.Text = "Serial Number:";
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(27, 175);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(46, 13);
            this.lblPassword.TabIndex = 3;
            this.lblPassword.Text = "Password";
            // 
            // comboMissionType
            // 
            this.comboMissionType.Location = new System.Drawing.Point(181, 26);
            this.comboMissionType.Name = "comboMissionType";
            this.comboMissionType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboMissionType.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.comboMissionType.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.comboMissionType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboMissionType.Size = new System.Drawing.Size(241, 20);
            this.comboMissionType.TabIndex = 4;
            this.comboMissionType.SelectedIndexChanged += new System.EventHandler(this.comboMissionType_SelectedIndexChanged);
            // 
            // txtFilePath
            // 
            this.txtFilePath.EditValue = "";
            this.txtFilePath.Location = new System.Drawing.Point(181, 57);
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txtFilePath.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.txtFilePath.Size = new System.Drawing.Size(241, 20);
            this.txtFilePath.TabIndex = 5;
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.AllowHtmlTextInToolTip = DevExpress.Utils.DefaultBoolean.True;
            this.txtSerialNumber.Location = new System.Drawing.Point(181, 140);
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txtSerialNumber.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.txtSerialNumber.Size = new System.Drawing.Size(241, 20);
            this.txtSerialNumber.TabIndex = 6;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(181, 171);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.txtPassword.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.txtPassword.Properties.MaxLength = 8;
            this.txtPassword.Properties.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(241, 20);
            this.txtPassword.TabIndex = 7;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(433, 57);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 9;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(181, 210);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "Done";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(278, 210);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Abort";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblPrivilegeLevel
            // 
            this.lblPrivilegeLevel.Location = new System.Drawing.Point(77, 175);
            this.lblPrivilegeLevel.Name = "lblPrivilegeLevel";
            this.lblPrivilegeLevel.Size = new System.Drawing.Size(80, 13);
            this.lblPrivilegeLevel.TabIndex = 12;
            this.lblPrivilegeLevel.Text = "(Privilege Level):";
            // 
            // chkSendToAll
            // 
            this.chkSendToAll.Location = new System.Drawing.Point(433, 142);
            this.chkSendToAll.Name = "chkSendToAll";
            this.chkSendToAll.Properties.Caption = "Send to all";
            this.chkSendToAll.Size = new System.Drawing.Size(85, 19);
            this.chkSendToAll.TabIndex = 13;
            this.chkSendToAll.CheckedChanged += new System.EventHandler(this.chkSendToAll_CheckedChanged);
            // 
            // lblActuatorType
            // 
            this.lblActuatorType.Location = new System.Drawing.Point(27, 93);
            this.lblActuatorType.Name = "lblActuatorType";
            this.lblActuatorType.Size = new System.Drawing.Size(73, 13);
            this.lblActuatorType.TabIndex = 14;
            this.lblActuatorType.Text = "Actuator Type:";
            // 
            // fdlgOpenFile
            // 
            this.fdlgOpenFile.DefaultExt = "icf";
            this.fdlgOpenFile.Filter = "Configuration Files (*.icf )| *.icf";
            this.fdlgOpenFile.RestoreDirectory = true;
            // 
            // checkedListActuatorTypes
            // 
            this.checkedListActuatorTypes.CheckOnClick = true;
            this.checkedListActuatorTypes.FormattingEnabled = true;
            this.checkedListActuatorTypes.Location = new System.Drawing.Point(181, 90);
            this.checkedListActuatorTypes.Name = "checkedListActuatorTypes";
            this.checkedListActuatorTypes.Size = new System.Drawing.Size(241, 34);
            this.checkedListActuatorTypes.TabIndex = 15;
            this.checkedListActuatorTypes.SelectedIndexChanged += new System.EventHandler(this.checkedListActuatorTypes_SelectedIndexChanged);
            // 
            // chkShowPassword
            // 
            this.chkShowPassword.Location = new System.Drawing.Point(27, 212);
            this.chkShowPassword.Name = "chkShowPassword";
            this.chkShowPassword.Properties.Caption = "Show Password";
            this.chkShowPassword.Size = new System.Drawing.Size(100, 19);
            this.chkShowPassword.TabIndex = 16;
            this.chkShowPassword.CheckedChanged += new System.EventHandler(this.chkShowPassword_CheckedChanged);
            // 
            // errorProviderForPermission
            // 
            this.errorProviderForPermission.ContainerControl = this;
            // 
            // lblError
            // 
            this.lblError.Appearance.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(185, 7);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(0, 13);
            this.lblError.TabIndex = 17;
            // 
            // SetUpMissionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(534, 248);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.chkShowPassword);
            this.Controls.Add(this.checkedListActuatorTypes);
            this.Controls.Add(this.lblActuatorType);
            this.Controls.Add(this.chkSendToAll);
            this.Controls.Add(this.lblPrivilegeLevel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtSerialNumber);
            this.Controls.Add(this.txtFilePath);
            this.Controls.Add(this.comboMissionType);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.lblMissionType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetUpMissionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Setup Mission";
            this.Load += new System.EventHandler(this.SetUpMissionForm_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SetUpMissionForm_KeyPress);
            ((System.ComponentModel.ISupportInitialize)(this.comboMissionType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSerialNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSendToAll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderForPermission)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.LabelControl lblMissionType;
        private DevExpress.XtraEditors.LabelControl lblFile;
        private DevExpress.XtraEditors.LabelControl lblSerialNumber;
        private DevExpress.XtraEditors.LabelControl lblPassword;
        private DevExpress.XtraEditors.ComboBoxEdit comboMissionType;
        private DevExpress.XtraEditors.TextEdit txtFilePath;
        private DevExpress.XtraEditors.TextEdit txtSerialNumber;
        private DevExpress.XtraEditors.TextEdit txtPassword;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private DevExpress.XtraEditors.LabelControl lblPrivilegeLevel;
        private DevExpress.XtraEditors.CheckEdit chkSendToAll;
        private DevExpress.XtraEditors.LabelControl lblActuatorType;
        private System.Windows.Forms.OpenFileDialog fdlgOpenFile;
        private System.Windows.Forms.CheckedListBox checkedListActuatorTypes;
        private DevExpress.XtraEditors.CheckEdit chkShowPassword;
        private System.Windows.Forms.ErrorProvider errorProviderForPermission;
        private DevExpress.XtraEditors.LabelControl lblError;
    }
}
