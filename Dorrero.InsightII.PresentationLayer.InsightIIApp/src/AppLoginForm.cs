/*
 * Logs the user in at one of the application's login levels. The constructor lays out the controls
 * from ActuatorLoginFormNew's resources, loads the users and lists one localized level name per
 * user. It keeps the user names in a list whose index matches the combo box items. OnLoad may
 * preselect the user remembered in a text file. The Login button checks the password of the user
 * at the selected index; on success the level is set globally, the user is remembered and the form
 * closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.UserManagement;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// The application login: the user picks a login level (an application user) and enters its
    /// password. A correct password sets GlobalConstants.CURRENT_USER_LOGIN_LEVEL and closes the
    /// form with OK; a wrong one is reported and the user may try again. The layout is that of
    /// ActuatorLoginFormNew.
    /// </summary>
    public class AppLoginForm : Form
    {
        private readonly ComboBox cmbLoginLevels = new ComboBox();
        private readonly TextBox txtPassword = new TextBox();
        /// <summary>
        /// User names in the same order as the combo box items, so SelectedIndex picks the user
        /// without parsing the shown text.
        /// </summary>
        private readonly List<string> _userNames = new List<string>();

        public AppLoginForm()
        {
            // The resources are looked up under that form's control names, which is why the labels
            // use the keys label3 and label4.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ActuatorLoginFormNew));
            Label lblLoginLevel = new Label();
            Label lblPassword = new Label();
            Button btnLogin = new Button();
            Button btnCancel = new Button();
            resources.ApplyResources(lblLoginLevel, "label3");
            resources.ApplyResources(lblPassword, "label4");
            resources.ApplyResources(this.cmbLoginLevels, "cmbLoginLevels");
            resources.ApplyResources(this.txtPassword, "txtPassword");
            resources.ApplyResources(btnLogin, "btnLogin");
            resources.ApplyResources(btnCancel, "btnCancel");
            resources.ApplyResources(this, "$this");
            lblLoginLevel.AutoSize = true;
            lblPassword.AutoSize = true;
            this.cmbLoginLevels.DropDownStyle = ComboBoxStyle.DropDownList;
            // Changing the level empties the password box, so a password typed for one level is
            // never sent for another.
            this.cmbLoginLevels.SelectedIndexChanged += (sender, e) => this.txtPassword.Text = string.Empty;
            btnLogin.Click += new EventHandler(this.BtnLogin_Click);
            btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = btnLogin;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { lblLoginLevel, this.cmbLoginLevels, lblPassword, this.txtPassword, btnLogin, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = AppResources.APP_LOGIN_FORM_TITLE;

            // The user list must be loaded before it is read below.
            UserManagementService.Instance.Initialize();
            for (int index = 0; index < UserManagementService.Instance.Users.Count; index++)
            {
                string userName = UserManagementService.Instance.Users[index].Name;
                this._userNames.Add(userName);
                this.cmbLoginLevels.Items.Add(Dorrero.Resources.ResourceUtility.GetResource(GetLoginLevel(userName).ToString().ToUpper()));
            }
            // This needs at least one user: setting index 0 on an empty combo box throws.
            this.cmbLoginLevels.SelectedIndex = 0;
        }

        /// <summary>
        /// When set, the level last logged in on this computer is offered first.
        /// </summary>
        public bool AutoLogin { get; set; }

        private static string LastUserFile
        {
            // The file holds just the user name of the last successful login.
            get { return Path.Combine(GlobalConstants.GetFileCreationDirectory("UserData"), "AppLogin.txt"); }
        }

        private static LoginLevel GetLoginLevel(string userName)
        {
            // The user name is mapped to an enum name through the enum's descriptions and then
            // parsed, so each user name has to match a LoginLevel description.
            return (LoginLevel)Enum.Parse(typeof(LoginLevel), EnumDescConverter.GetEnumName(typeof(LoginLevel), userName));
        }

        protected override void OnLoad(EventArgs e)
        {
            // This only preselects the level; the password is still asked for.
            if (this.AutoLogin && File.Exists(LastUserFile))
            {
                // Trim drops a trailing newline or spaces in the file; a name no longer among the
                // users gives -1, and the first level stays selected.
                int index = this._userNames.IndexOf(File.ReadAllText(LastUserFile).Trim());
                if (index >= 0)
                {
                    this.cmbLoginLevels.SelectedIndex = index;
                }
            }
            // This runs after the selection, so Load handlers see the preselected level.
            base.OnLoad(e);
        }

        private void BtnLogin_Click(object sender, EventArgs e)
        {
            string userName = this._userNames[this.cmbLoginLevels.SelectedIndex];
            if (UserManagementService.Instance.Authenticate(userName, this.txtPassword.Text))
            {
                GlobalConstants.CURRENT_USER_LOGIN_LEVEL = GetLoginLevel(userName);
                // Only a successful login is remembered; a failed attempt leaves the file as it
                // was.
                File.WriteAllText(LastUserFile, userName);
                // Setting DialogResult closes the modal form, and ShowDialog returns OK.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(this, CommonAppResources.INCORRECT_PASSWORD, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The level stays selected and the box is emptied for another try.
                this.txtPassword.Text = string.Empty;
                this.txtPassword.Focus();
            }
        }
    }
}
