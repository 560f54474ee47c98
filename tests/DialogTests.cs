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
            // The guard stops itself, so it acts at most once. The list is copied before closing
            // because closing forms changes Application.OpenForms while it is being enumerated.
            // Closing the dialog last ends ShowDialog.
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
            // Shown fires once the modal loop runs, so the controls exist and can be filled.
            form.Shown += (sender, e) =>
            {
                // The arguments are read as pairs: even positions hold control names and odd
                // positions hold texts.
                for (int i = 0; i < namesAndTexts.Length; i += 2)
                {
                    // Find searches nested controls, and [0] throws IndexOutOfRangeException when
                    // no control has the name.
                    form.Controls.Find(namesAndTexts[i], true)[0].Text = namesAndTexts[i + 1];
                }
                // A form without an AcceptButton throws here, so callers whose dialog has none
                // must set one first.
                form.AcceptButton.PerformClick();
            };
            using (form)
            using (guard)
            {
                // Returns the DialogResult the dialog set before closing, for example Abort for a
                // refused password change; the form and the timer are disposed afterwards.
                return form.ShowDialog();
            }
        }

        [Fact]
        public void ApplicationPasswordChangeIsRefusedOnAWrongOldPasswordOrAMismatchedConfirmation()
        {
            LoginLevel loggedIn = GlobalConstants.CURRENT_USER_LOGIN_LEVEL;
            // The password change runs at the User level; the previous level comes back in
            // finally.
            GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.User;
            try
            {
                // A wrong old password is refused with Abort.
                Assert.Equal(DialogResult.Abort, Confirm(new ChangeApplicationPasswordForm(),
                    "txtOldPassword", "viewer123", "txtNewPassword", "changed1", "txtConfirmPassword", "changed1"));
                // A correct old password with confirmation that differs from the new one is also
                // refused with Abort.
                Assert.Equal(DialogResult.Abort, Confirm(new ChangeApplicationPasswordForm(),
                    "txtOldPassword", "user123", "txtNewPassword", "changed1", "txtConfirmPassword", "changed2"));

                UserManagementService.Instance.Initialize();
                // After Initialize the User account still takes its old password and not the new
                // one, so neither refused attempt changed it.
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
            // A fresh random folder that is removed in finally.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                OpenNewConfigurationForm form = new OpenNewConfigurationForm();
                // The definition is chosen by its display text in the combo box; the file name and
                // folder give the path below.
                Assert.Equal(DialogResult.OK, Confirm(form, "cmbDefinition", "DAM Multi-turn (101)", "txtFileName", "New", "txtLocation", folder));
                Assert.Equal(Path.Combine(folder, "New.icf"), form.ConfigurationPath);
                // The saved file must hold a value that the definition's default configuration
                // sets.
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
            // GetTempFileName creates an empty file on disk, which is deleted in finally.
            string file = Path.GetTempFileName();
            try
            {
                UploadLanguageFile form = new UploadLanguageFile(2, 1);
                Assert.Equal(DialogResult.OK, Confirm(form, "cmbSlot", "Auxiliary language slot 1", "txtFile", file));
                // The slot chosen by its text must come out as file object 0x0174.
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
            // ADFStore.zip is the install package the build lays beside the tests (the ADF store builder's ADFStore.targets).
            string package = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ADFStore.zip");
            // CreateDirectory does nothing if the store already exists.
            Directory.CreateDirectory(GlobalConstants.ADF_STORE_PATH);
            string stale = Path.Combine(GlobalConstants.ADF_STORE_PATH, "Stale.eadf");
            // A file the package does not contain; the install must remove it.
            File.WriteAllText(stale, "left from an earlier install");

            try
            {
                Assert.Equal(DialogResult.OK, Confirm(new InstallADF_Form(), "txtPackage", package));

                // The store read afresh, as the program reads it at its next start: the package's
                // definition alone, the stale file gone.
                ConfigurationManagerSingleton store = (ConfigurationManagerSingleton)Activator.CreateInstance(typeof(ConfigurationManagerSingleton), true);
                ReadOnlyCollection<InvalidAdfNotification> invalid;
                // Exactly one definition is listed, and none is reported invalid.
                Assert.Single(store.GetADFsList(out invalid));
                Assert.Empty(invalid);
                Assert.True(File.Exists(Path.Combine(GlobalConstants.ADF_STORE_PATH, "DAM_101.eadf")));
            }
            finally
            {
                // File.Delete does not throw when the install has already removed the file.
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
            // A temp file with the .cmf extension, deleted in finally.
            string package = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cmf");
            // The using closes the zip stream, so the package is complete on disk before the
            // dialog reads it.
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(package)))
            {
                zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("mission.cmf"));
                zip.Write(mission, 0, mission.Length);
            }
            LoginLevel loggedIn = GlobalConstants.CURRENT_USER_LOGIN_LEVEL;
            // Loading a custom mission runs at this login level; the previous level comes back in
            // finally.
            GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.DorreroEngineer;
            using (ConnectBst())
            {
                try
                {
                    // As MainForm's "Load Custom Mission": all missions deleted first, then the one custom operation.
                    DeviceManagement.DeleteAllMissions();
                    // The dialog is opened for the only defined operation of type CUSTOM_MISSION.
                    SetUpMissionForm form = new SetUpMissionForm(DefinedMissions.Instance.GetMissionOperations(BSTFileType.CUSTOM_MISSION).Single(), false);
                    // btnOK is made the accept button so Confirm can click it.
                    form.AcceptButton = (Button)form.Controls.Find("btnOK", true)[0];
                    Assert.Equal(DialogResult.OK, Confirm(form, "txtFilePath", package));

                    // The BST then holds exactly one operation, number 6, the one in the package.
                    Assert.Equal((ushort)6, Assert.Single(UIControllerSingleton.Instance.GetBSTMissionOperations()).OperationID);
                }
                finally
                {
                    GlobalConstants.CURRENT_USER_LOGIN_LEVEL = loggedIn;
                    // Disconnects before the using disposes the BST it is connected to.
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
                // Every 500 ms it closes each open form, ending any modal wait that StartOperation
                // opens.
                Timer closer = new Timer { Interval = 500 };
                try
                {
                    BSTFileInfo stored = DataClientSingleton.Instance.GetBSTConfigurationList().Single().FileInfoList.Single();
                    // The first asset that has data loggers defined, taken from the single stored
                    // configuration.
                    AssetDataLoggerInfo logs = DataClientSingleton.Instance.GetBSTConfigModel(stored).AssetDataLoggerCollection.First(a => a.IsDataLoggerDefined);
                    // The failure's message box is closed as the user would close it.
                    closer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(open => open.Close());
                    closer.Start();

                    // StartOperation runs on this thread and returns once the failure has been
                    // shown and closed.
                    new DataLoggerDownloadForm(logs, false, null).StartOperation();

                    // After the failure the loggers stay marked as not fetched.
                    Assert.False(logs.AreDataLoggersFetched);
                }
                finally
                {
                    // The timer is disposed before the disconnect, so it cannot close forms of
                    // later tests.
                    closer.Dispose();
                    DeviceManagement.DisconnectDevice();
                }
            }
        }

        [Fact]
        public void EachApplicationLevelSetsTheGatedMenusWhateverTheLevelBefore()
        {
            LoginLevel loggedIn = GlobalConstants.CURRENT_USER_LOGIN_LEVEL;
            // The form is built while the level is Viewer, so the firmware item starts disabled.
            GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.Viewer;
            try
            {
                WithMainForm(form =>
                {
                    // The item is found by its resource text among the drop-down items of the
                    // first main menu.
                    ToolStripItem openFirmware = ((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == CommonAppResources.OPEN_FIRMWARE_TITLE);
                    Assert.False(openFirmware.Enabled);

                    // The privilege changed, then a tree node selected: MainForm sets its menus for the new level.
                    GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.DorreroEngineer;
                    TreeView tree = UIBuilderTests.Controls(form).OfType<TreeView>().Single();
                    // Selecting a node makes MainForm set its menus again for the current level.
                    tree.SelectedNode = tree.Nodes[1];

                    Assert.True(openFirmware.Enabled);
                    // A node without a view of its own keeps the application help, which the store holds, as the help.
                    HelpProvider help = (HelpProvider)typeof(MainForm).GetField("appHelpProvider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                    // The help file is InsightII.html inside the ADF store folder.
                    Assert.Equal(Path.Combine(GlobalConstants.ADF_STORE_PATH, "InsightII.html"), help.HelpNamespace);

                    // With an actuator connected, each level may open the change of its password.
                    ToolStripItem changeActuatorPassword = form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>())
                        .Single(i => i.Text == CommonAppResources.CHANGE_ACTUATOR_PASSWORD_TITLE);
                    Assert.False(changeActuatorPassword.Enabled);
                    // Plants a new instance of MainForm's Actuator type, looked up by name in
                    // MainForm's namespace, as the connected Bluetooth device.
                    typeof(MainForm).GetField("_currentlyConnectedBTDevice", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, Activator.CreateInstance(typeof(MainForm).Assembly.GetType(typeof(MainForm).Namespace + ".Actuator")));
                    GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.Viewer;
                    // Back at Viewer, selecting another node enables the change of the actuator
                    // password.
                    tree.SelectedNode = tree.Nodes[0];
                    Assert.True(changeActuatorPassword.Enabled);
                });
            }
            finally
            {
                GlobalConstants.CURRENT_USER_LOGIN_LEVEL = loggedIn;
            }
        }

        /// <summary>
        /// Shows a MainForm for <paramref name="test"/>, then unhooks it from the firmware manager and
        /// the UI builder, which it hooks itself into, and disposes it.
        /// </summary>
        private static void WithMainForm(Action<MainForm> test)
        {
            // MainForm's constructor replaces these UI-builder globals; both are saved here and
            // put back in finally.
            IWin32Window owner = UIBuilder.UIBuilderConstants.OWNER_FORM;
            System.ComponentModel.ISynchronizeInvoke invoker = UIBuilder.UIBuilderConstants.SYNC_INVOKER;
            MainForm form = new MainForm();
            try
            {
                form.Show();
                test(form);
            }
            finally
            {
                // A delegate with the same target and method equals the one MainForm added, so
                // RemoveEventHandler finds and removes it from the firmware manager.
                EventInfo progress = typeof(FirmwareManager.FirmwareManager).GetEvent("OnFirmwareUpdateProgressEventHandler");
                progress.RemoveEventHandler(FirmwareManager.FirmwareManager.Instance, Delegate.CreateDelegate(progress.EventHandlerType, form,
                    typeof(MainForm).GetMethod("Instance_OnFirmwareUpdateProgressEventHandler", BindingFlags.Instance | BindingFlags.NonPublic)));
                UIBuilder.UIBuilderConstants.OWNER_FORM = owner;
                UIBuilder.UIBuilderConstants.SYNC_INVOKER = invoker;
                // Disposed only after the hooks are undone.
                form.Dispose();
            }
        }

        [Fact]
        public void DiscoveryListsTheActuatorsBesideOneOfATypeTheTreeLeavesOut()
        {
            WithMainForm(form =>
            {
                // An installed IQ2 definition makes IQ2 a known type, which the online tree leaves out.
                FieldInfo field = typeof(MainForm).GetField("_availableActuatorTypes", BindingFlags.Instance | BindingFlags.NonPublic);
                // IQ2 is added both to MainForm's private list and to DeviceManagement, so each
                // treats it as a known type.
                ReadOnlyCollection<string> types = ((ReadOnlyCollection<string>)field.GetValue(form)).Concat(new[] { "IQ2" }).ToList().AsReadOnly();
                field.SetValue(form, types);
                DeviceManagement.SetAvailableDeviceTypes(types);
                // Discovery will report two devices: IQ2 00001 on port 1 and DAM 00002 on port 2.
                BluetoothFactory.Devices = "IQ2 00001@1;DAM 00002@2";

                // Calls the handler discovery would call, with the list it returned.
                typeof(MainForm).GetMethod("ProcessDiscoveredBTDevices", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { DeviceManagement.DiscoverDevices() });

                TreeView tree = UIBuilderTests.Controls(form).OfType<TreeView>().Single();
                // Find searches all tree levels by node key; the DAM device must appear exactly
                // once.
                Assert.Single(tree.Nodes.Find("00002", true));
            });
        }

        [Fact]
        public void AConnectedSettingToolsMenuOffersNoPrivilegeLevel()
        {
            WithMainForm(form =>
            {
                BluetoothFactory.Devices = "BST 00001@1";
                // Discovery of a single BST is processed the same way.
                typeof(MainForm).GetMethod("ProcessDiscoveredBTDevices", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { DeviceManagement.DiscoverDevices() });
                TreeNode bstNode = UIBuilderTests.Controls(form).OfType<TreeView>().Single().Nodes.Find("BST 00001", true).Single();
                // Connected by a double-click, which opens no menu before the right-click does.
                object bst = bstNode.Tag.GetType().GetProperty("Device").GetValue(bstNode.Tag);
                bst.GetType().GetProperty("IsConnected").SetValue(bst, true);

                // Builds the context menu as a right-click on the node would.
                typeof(MainForm).GetMethod("ProcessOnlineDeviceContextMenu", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { bstNode });

                // The privilege level item must be disabled for a connected BST.
                Assert.False(((ToolStripItem)typeof(MainForm).GetField("privilegeLevelToolStripMenuItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Enabled);
            });
        }

        /// <summary>A changed view whose save is denied.</summary>
        private sealed class DeniedView : IParameterDataView
        {
            public string ID { get { return "view"; } }
            public string HelpID { get { return null; } }
            public int Identifier { get { return 0; } }
            public void Save() { throw new UnauthorizedAccessException(); }
            public void Reset() { }
            public void Print() { }
            public System.Drawing.Bitmap GetPrintableBitmap(System.Drawing.Printing.PageSettings pageSettings) { return null; }
            public bool IsViewDirty() { return true; }
            public bool IsViewReadOnly { get; set; }
            public void SetViewLoginLevel(LoginLevel loginLevel) { }
            public ModelCreationMode ConfigModelCreationMode { get { return ModelCreationMode.Offline; } }
            public Control GetParameterGroupsControl() { return null; }
            public ReadOnlyCollection<IIndexDataView> GetDynamicIndexViews() { return null; }
            public LoginLevel CurrentViewLoginLevel { get { return LoginLevel.Viewer; } }
            public void Dispose() { }
        }

        [Fact]
        public void ClosingWithAChangedViewWhoseSaveIsDeniedKeepsTheProgramOpen()
        {
            // The controller's current view is saved here and put back in finally.
            FieldInfo current = typeof(UIControllerSingleton).GetField("_currentParameterView", BindingFlags.Instance | BindingFlags.NonPublic);
            object before = current.GetValue(UIControllerSingleton.Instance);
            // The timer lambda captures this variable, so changing it later changes which button
            // the next tick clicks.
            string answer = "Yes";
            // Answers the question whether to save, then confirms the error.
            Timer clicker = new Timer { Interval = 300 };
            // Every 300 ms, each open form other than MainForm gets a click on the button whose
            // text, without the '&' mnemonic, equals the answer, or else on the button labelled
            // OK.
            clicker.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(open => !(open is MainForm)).ToList())
                {
                    Button[] buttons = UIBuilderTests.Controls(open).OfType<Button>().ToArray();
                    (buttons.FirstOrDefault(b => b.Text.Replace("&", "") == answer) ?? buttons.First(b => b.Text == "OK")).PerformClick();
                }
            };
            try
            {
                WithMainForm(form =>
                {
                    // The denied view becomes the controller's current view, so closing asks
                    // whether to save it.
                    current.SetValue(UIControllerSingleton.Instance, new DeniedView());
                    clicker.Start();
                    // Answering Yes makes the save throw, the error is confirmed with OK, and the
                    // main form stays visible.
                    form.Close();
                    Assert.True(form.Visible);

                    answer = "No";
                    // Answering No skips the save, and the form closes.
                    form.Close();
                    Assert.False(form.Visible);
                });
            }
            finally
            {
                // The timer is disposed before the saved view is restored.
                clicker.Dispose();
                current.SetValue(UIControllerSingleton.Instance, before);
            }
        }
    }
}
