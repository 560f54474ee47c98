using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.PresentationLayer.InsightIIApp;
using Dorrero.InsightII.UserManagement;
using Dorrero.InsightII.Utilities;
using Xunit;

namespace Dorrero.InsightII.Tests
{
    /// <summary>
    /// The program's dialogs that hold logic of their own, shown modally as MainForm shows them and
    /// filled in and confirmed once they are up. (In the collection of the other tests that use the
    /// ADF store, as the install replaces it.)
    /// </summary>
    [Collection("Device stand-in")]
    public class DialogTests
    {
        /// <summary>
        /// Shows <paramref name="form"/> modally, sets the named text boxes once it is shown and
        /// presses its OK button; returns the result the caller sees.
        /// </summary>
        internal static DialogResult Confirm(Form form, params string[] namesAndTexts)
        {
            // A message box the dialog opens would block the test: the guard closes it and the dialog.
            Timer guard = new Timer { Interval = 10000 };
            guard.Tick += (sender, e) =>
            {
                guard.Stop();
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(open => open != form).ToList())
                {
                    open.Close();
                }
                form.Close();
            };
            guard.Start();
            form.Shown += (sender, e) =>
            {
                for (int i = 0; i < namesAndTexts.Length; i += 2)
                {
                    form.Controls.Find(namesAndTexts[i], true)[0].Text = namesAndTexts[i + 1];
                }
                form.AcceptButton.PerformClick();
            };
            using (form)
            using (guard)
            {
                return form.ShowDialog();
            }
        }

        [Fact]
        public void ApplicationPasswordChangeIsRefusedOnAWrongOldPasswordOrAMismatchedConfirmation()
        {
            LoginLevel loggedIn = GlobalConstants.CURRENT_USER_LOGIN_LEVEL;
            GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.User;
            try
            {
                Assert.Equal(DialogResult.Abort, Confirm(new ChangeApplicationPasswordForm(),
                    "txtOldPassword", "viewer123", "txtNewPassword", "changed1", "txtConfirmPassword", "changed1"));
                Assert.Equal(DialogResult.Abort, Confirm(new ChangeApplicationPasswordForm(),
                    "txtOldPassword", "user123", "txtNewPassword", "changed1", "txtConfirmPassword", "changed2"));

                UserManagementService.Instance.Initialize();
                Assert.True(UserManagementService.Instance.Authenticate("User", "user123"));
                Assert.False(UserManagementService.Instance.Authenticate("User", "changed1"));
            }
            finally
            {
                GlobalConstants.CURRENT_USER_LOGIN_LEVEL = loggedIn;
            }
        }

        [Fact]
        public void ANewConfigurationIsMadeFromTheDefaultConfigurationItsDefinitionNames()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                OpenNewConfigurationForm form = new OpenNewConfigurationForm();
                Assert.Equal(DialogResult.OK, Confirm(form, "cmbDefinition", "DAM Multi-turn (101)", "txtFileName", "New", "txtLocation", folder));
                Assert.Equal(Path.Combine(folder, "New.icf"), form.ConfigurationPath);
                Assert.Contains("<Value>56414C56452D31303100000000000000</Value>", File.ReadAllText(form.ConfigurationPath));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ALanguageSlotIsTheFileObjectOfItsPlace()
        {
            string file = Path.GetTempFileName();
            try
            {
                UploadLanguageFile form = new UploadLanguageFile(2, 1);
                Assert.Equal(DialogResult.OK, Confirm(form, "cmbSlot", "Auxiliary language slot 1", "txtFile", file));
                Assert.Equal(0x0174, form.usLanguageSlot);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void InstallingTheAdfPackageReplacesTheStoreAndItsDefinitionIsListed()
        {
            // ADFStore.zip is the install package the build lays beside the tests (024's ADFStore.targets).
            string package = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ADFStore.zip");
            Directory.CreateDirectory(GlobalConstants.ADF_STORE_PATH);
            string stale = Path.Combine(GlobalConstants.ADF_STORE_PATH, "Stale.eadf");
            File.WriteAllText(stale, "left from an earlier install");

            try
            {
                Assert.Equal(DialogResult.OK, Confirm(new InstallADF_Form(), "txtPackage", package));

                // The store read afresh, as the program reads it at its next start: the package's
                // definition alone, the stale file gone.
                ConfigurationManagerSingleton store = (ConfigurationManagerSingleton)Activator.CreateInstance(typeof(ConfigurationManagerSingleton), true);
                ReadOnlyCollection<InvalidAdfNotification> invalid;
                Assert.Single(store.GetADFsList(out invalid));
                Assert.Empty(invalid);
                Assert.True(File.Exists(Path.Combine(GlobalConstants.ADF_STORE_PATH, "DAM_101.eadf")));
            }
            finally
            {
                File.Delete(stale);
            }
        }
    }
}
