/*
 * Sends a new password for a chosen login level to the connected actuator, after checking the
 * entries locally. The constructor fills _levels and the combo box together, so a combo index maps
 * straight to a LoginLevel. OK_Click checks four things in order: a level is selected, the typed
 * current password matches the one passed in, the new password is not empty, and the confirmation
 * matches. On the first failure it warns and keeps the dialog open. A refused change shows the
 * exception's message and also leaves the dialog open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Resources;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Changes a login level's password on the connected actuator through
    /// OnlineConfigurationClient.ChangeActuatorPassword. The levels offered are those the actuator
    /// keeps a password for (User, ServiceEngineer) up to both the application's and the actuator
    /// session's level; the current password of the actuator session must be entered first.
    /// </summary>
    public class ChangeActuatorPasswordForm : PlainDialog
    {
        /// <summary>
        /// The actuator takes passwords of at most 8 characters.
        /// </summary>
        private const int MaxPasswordLength = 8;

        /// <summary>
        /// The actuator session's current password as handed in. OK_Click compares the typed text
        /// with it as an exact, case-sensitive string, without asking the actuator.
        /// </summary>
        private readonly string _password;
        /// <summary>
        /// Holds the LoginLevel behind each combo item at the same index. Both lists must be filled
        /// in the same order, or OK_Click sends the wrong level.
        /// </summary>
        private readonly List<LoginLevel> _levels = new List<LoginLevel>();
        private readonly ComboBox _level = new ComboBox { Name = "cmbLoginLevel", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _currentPassword = new TextBox { Name = "txtOldPassword", UseSystemPasswordChar = true };
        private readonly TextBox _newPassword = new TextBox { Name = "txtNewPassword", UseSystemPasswordChar = true, MaxLength = MaxPasswordLength };
        private readonly TextBox _confirmPassword = new TextBox { Name = "txtConfirmPassword", UseSystemPasswordChar = true, MaxLength = MaxPasswordLength };

        public ChangeActuatorPasswordForm(LoginLevel appLoginLevel, LoginLevel actuatorLoginLevel, string password, string actuatorName)
            : base(AppResources.CHANGE_ACTUATOR_PASSWORD_FORM_TITLE + " - " + actuatorName)
        {
            _password = password;
            // A level is offered only when neither the application level nor the actuator level is
            // below it. For example, with the application at ServiceEngineer and the actuator at
            // User, only User is added.
            foreach (LoginLevel level in new[] { LoginLevel.User, LoginLevel.ServiceEngineer })
            {
                if (level <= appLoginLevel && level <= actuatorLoginLevel)
                {
                    _levels.Add(level);
                    // The shown text comes from the resource whose key is the level's enum name in
                    // upper case.
                    _level.Items.Add(CommonAppResources.ResourceManager.GetString(level.ToString().ToUpper()));
                }
            }
            // When no level is allowed, the combo stays empty and OK only warns that a level must
            // be selected.
            if (_level.Items.Count > 0)
            {
                // The last item is the highest level allowed, so that level is preselected.
                _level.SelectedIndex = _level.Items.Count - 1;
            }

            AddRow("Login level", _level);
            AddRow("Current password", _currentPassword);
            AddRow("New password", _newPassword);
            AddRow("Confirm password", _confirmPassword);
            AddButtons(OK_Click);
        }

        private void OK_Click(object sender, EventArgs e)
        {
            if (_level.SelectedIndex < 0)
            {
                Warn(CommonAppResources.WARNING_SELECT_PRIVILEGE_LEVEL);
                return;
            }
            if (_currentPassword.Text != _password)
            {
                Warn(CommonAppResources.WARNING_INCORRECT_OLD_PWD);
                return;
            }
            if (_newPassword.Text.Length == 0)
            {
                Warn(CommonAppResources.WARNING_ENTER_NEW_PASSWORD);
                return;
            }
            if (_newPassword.Text != _confirmPassword.Text)
            {
                Warn("The new password and its confirmation differ.");
                return;
            }

            try
            {
                // The cast expects the client from the configuration manager to be an
                // OnlineConfigurationClient. Only OnlineActuatorChangePasswordFailedException is
                // handled below; any other exception leaves this handler.
                OnlineConfigurationClient client = (OnlineConfigurationClient)ConfigurationManagerSingleton.Instance.GetOnlineConfigurationsClient();
                client.ChangeActuatorPassword(_newPassword.Text, _levels[_level.SelectedIndex]);
                // OK is set only once the call has returned, so a refused change keeps the dialog
                // open.
                this.DialogResult = DialogResult.OK;
            }
            catch (OnlineActuatorChangePasswordFailedException ex)
            {
                MessageBox.Show(this, ex.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
