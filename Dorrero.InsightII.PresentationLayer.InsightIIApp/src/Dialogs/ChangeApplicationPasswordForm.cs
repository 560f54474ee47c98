using System;
using System.Windows.Forms;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.UserManagement;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Changes the password of the application user logged in (the user named for
    /// GlobalConstants.CURRENT_USER_LOGIN_LEVEL) through UserManagement's Users.Update, which checks
    /// the old password. Closes with OK when the password was changed and with Abort when the
    /// change was refused (wrong old password, or a confirmation that differs from the new one).
    /// </summary>
    public class ChangeApplicationPasswordForm : PlainDialog
    {
        private readonly TextBox _oldPassword = new TextBox { Name = "txtOldPassword", UseSystemPasswordChar = true };
        private readonly TextBox _newPassword = new TextBox { Name = "txtNewPassword", UseSystemPasswordChar = true };
        private readonly TextBox _confirmPassword = new TextBox { Name = "txtConfirmPassword", UseSystemPasswordChar = true };

        public ChangeApplicationPasswordForm()
            : base(AppResources.CHANGE_APPLICATION_PWD_TITLE)
        {
            AddRow("User", new Label { Text = UserName });
            AddRow("Old password", _oldPassword);
            AddRow("New password", _newPassword);
            AddRow("Confirm password", _confirmPassword);
            AddButtons(OK_Click);
        }

        private static string UserName
        {
            get { return EnumDescConverter.GetEnumDescription(GlobalConstants.CURRENT_USER_LOGIN_LEVEL); }
        }

        private void OK_Click(object sender, EventArgs e)
        {
            if (_oldPassword.Text.Length == 0)
            {
                Warn(CommonAppResources.WARNING_ENTER_OLD_PASSWORD);
                return;
            }
            if (_newPassword.Text.Length == 0)
            {
                Warn(CommonAppResources.WARNING_ENTER_NEW_PASSWORD);
                return;
            }

            bool changed = false;
            if (_newPassword.Text == _confirmPassword.Text)
            {
                UserManagementService.Instance.Initialize();
                Users users = UserManagementService.Instance.Users;
                User user = users.GetUserByName(UserName);
                changed = user != null && users.Update(user, user.Name, user.Description, _oldPassword.Text, _newPassword.Text);
            }
            this.DialogResult = changed ? DialogResult.OK : DialogResult.Abort;
        }
    }
}
