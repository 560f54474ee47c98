using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dorrero.DeviceStandIn;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.PresentationLayer.InsightIIApp;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.Resources;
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
    
        /// <summary>The sample BST (stand-in) connected as MainForm connects it, with the defined missions loaded.</summary>
        private static Device ConnectBst()
        {
            Device bst = Device.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bst.dev")).Start(0);
            BluetoothFactory.Devices = bst.Name + "@" + bst.Port;
            DeviceManagement.SetCommunicationType(CommunicationType.Bluetooth);
            DeviceManagement.ConnectDevice(DeviceManagement.DiscoverDevices().Single());
            DeviceManagement.SetCommunicationBufferSize();
            ConfigurationManagerSingleton.Instance.PopulateDefinedMissions();
            return bst;
        }

        [Fact]
        public void ALoadedCustomMissionFileIsWhatTheBstThenHolds()
        {
            // A .cmf package: one mission file, here operation 6 "Reset limits" as bst.dev holds it.
            byte[] mission = new byte[] { 0x00, 0x1F, 0x01, 0x00, 0x06, 0x0C }.Concat(System.Text.Encoding.ASCII.GetBytes("Reset limits"))
                .Concat(new byte[] { 0x01, 0x21, 0x00, 0x00 }).Concat(System.Text.Encoding.ASCII.GetBytes("        ")).Concat(new byte[] { 0x02, 0x03, 0xA2,
                0x00, 0x09, 0x11, 0x00, 0x01, 0x50, 0x01, 0x01, 0x01, 0xCB, 0x76, 0x00, 0x07, 0x77, 0x00, 0x00, 0x00, 0x02, 0x7D, 0x6F }).ToArray();
            string package = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cmf");
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(package)))
            {
                zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("mission.cmf"));
                zip.Write(mission, 0, mission.Length);
            }
            LoginLevel loggedIn = GlobalConstants.CURRENT_USER_LOGIN_LEVEL;
            GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.DorreroEngineer;
            using (ConnectBst())
            {
                try
                {
                    // As MainForm's "Load Custom Mission": all missions deleted first, then the one custom operation.
                    DeviceManagement.DeleteAllMissions();
                    SetUpMissionForm form = new SetUpMissionForm(DefinedMissions.Instance.GetMissionOperations(BSTFileType.CUSTOM_MISSION).Single(), false);
                    form.AcceptButton = (Button)form.Controls.Find("btnOK", true)[0];
                    Assert.Equal(DialogResult.OK, Confirm(form, "txtFilePath", package));

                    Assert.Equal((ushort)6, Assert.Single(UIControllerSingleton.Instance.GetBSTMissionOperations()).OperationID);
                }
                finally
                {
                    GlobalConstants.CURRENT_USER_LOGIN_LEVEL = loggedIn;
                    DeviceManagement.DisconnectDevice();
                    File.Delete(package);
                }
            }
        }

        [Fact]
        public void ADataLogTheBstDoesNotHoldIsReportedAndTheCallerGoesOn()
        {
            using (ConnectBst())
            {
                Timer closer = new Timer { Interval = 500 };
                try
                {
                    BSTFileInfo stored = DataClientSingleton.Instance.GetBSTConfigurationList().Single().FileInfoList.Single();
                    AssetDataLoggerInfo logs = DataClientSingleton.Instance.GetBSTConfigModel(stored).AssetDataLoggerCollection.First(a => a.IsDataLoggerDefined);
                    // The failure's message box is closed as the user would close it.
                    closer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(open => open.Close());
                    closer.Start();

                    new DataLoggerDownloadForm(logs, false, null).StartOperation();

                    Assert.False(logs.AreDataLoggersFetched);
                }
                finally
                {
                    closer.Dispose();
                    DeviceManagement.DisconnectDevice();
                }
            }
        }

        [Fact]
        public void EachApplicationLevelSetsTheGatedMenusWhateverTheLevelBefore()
        {
            LoginLevel loggedIn = GlobalConstants.CURRENT_USER_LOGIN_LEVEL;
            IWin32Window owner = UIBuilder.UIBuilderConstants.OWNER_FORM;
            System.ComponentModel.ISynchronizeInvoke invoker = UIBuilder.UIBuilderConstants.SYNC_INVOKER;
            GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.Viewer;
            MainForm form = new MainForm();
            try
            {
                form.Show();
                ToolStripItem openFirmware = ((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == CommonAppResources.OPEN_FIRMWARE_TITLE);
                Assert.False(openFirmware.Enabled);

                // The privilege changed, then a tree node selected: MainForm sets its menus for the new level.
                GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.DorreroEngineer;
                TreeView tree = UIBuilderTests.Controls(form).OfType<TreeView>().Single();
                tree.SelectedNode = tree.Nodes[1];

                Assert.True(openFirmware.Enabled);
                // A node without a view of its own keeps the application help, which the store holds, as the help.
                HelpProvider help = (HelpProvider)typeof(MainForm).GetField("appHelpProvider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Assert.Equal(Path.Combine(GlobalConstants.ADF_STORE_PATH, "InsightII.html"), help.HelpNamespace);

                // With an actuator connected, each level may open the change of its password.
                ToolStripItem changeActuatorPassword = form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>())
                    .Single(i => i.Text == CommonAppResources.CHANGE_ACTUATOR_PASSWORD_TITLE);
                Assert.False(changeActuatorPassword.Enabled);
                typeof(MainForm).GetField("_currentlyConnectedBTDevice", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, Activator.CreateInstance(typeof(MainForm).Assembly.GetType(typeof(MainForm).Namespace + ".Actuator")));
                GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.Viewer;
                tree.SelectedNode = tree.Nodes[0];
                Assert.True(changeActuatorPassword.Enabled);
            }
            finally
            {
                // MainForm hooks itself into the firmware manager and the UI builder; unhook it for the other tests.
                EventInfo progress = typeof(FirmwareManager.FirmwareManager).GetEvent("OnFirmwareUpdateProgressEventHandler");
                progress.RemoveEventHandler(FirmwareManager.FirmwareManager.Instance, Delegate.CreateDelegate(progress.EventHandlerType, form,
                    typeof(MainForm).GetMethod("Instance_OnFirmwareUpdateProgressEventHandler", BindingFlags.Instance | BindingFlags.NonPublic)));
                UIBuilder.UIBuilderConstants.OWNER_FORM = owner;
                UIBuilder.UIBuilderConstants.SYNC_INVOKER = invoker;
                form.Dispose();
                GlobalConstants.CURRENT_USER_LOGIN_LEVEL = loggedIn;
            }
        }
    }
}
