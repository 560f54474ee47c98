using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.DeviceStandIn;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.CommunicationManager.Commands;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.SubscriptionManager;
using Dorrero.InsightII.UIBuilder;
using Dorrero.InsightII.Utilities;
using Xunit;

namespace Dorrero.InsightII.Tests
{
    /// <summary>
    /// Parameter pages of the sample actuator DAM_101, asked of UIBuilderSingleton.GetConfigControl as
    /// the UI controller's UIControllerSingleton asks it, shown on a form and worked with the mouse: a click on a value
    /// opens the row's editor; taking the focus off the row closes it (validated) or drops it (refused).
    /// </summary>
    [Collection("Device stand-in")]
    public class UIBuilderTests : IDisposable
    {
        /// <summary>
        /// CodeBase is a URI, so LocalPath turns it into the folder that holds SampleData and
        /// actuator.dev.
        /// </summary>
        private static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(UIBuilderTests).Assembly.CodeBase).LocalPath);
        /// <summary>
        /// A per-test cache key passed to every builder call and to ClearControlCache, so controls
        /// cached by other tests are never handed back.
        /// </summary>
        private readonly string _root = Guid.NewGuid().ToString("N");
        /// <summary>
        /// The grid's client size, which Click uses for its X position, comes from this form.
        /// </summary>
        private readonly Form _form = new Form { Size = new Size(700, 500) };
        /// <summary>
        /// The copy is only made on the first Offline call.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".icf");

        public UIBuilderTests()
        {
            // Loads the definitions that the models are built from; the list of invalid files is
            // ignored.
            ReadOnlyCollection<InvalidAdfNotification> invalid;
            DataClientSingleton.Instance.GetADFList(out invalid);
            // Both login levels start at User, which the read-only and action-button tests change
            // and rely on.
            GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.User;
            GlobalConstants.CURRENT_ACTUATOR_LOGIN_LEVEL = LoginLevel.User;
        }

        public void Dispose()
        {
            // Clears the cache before the form is disposed, so no cached page outlives this test.
            UIBuilderSingleton.Instance.ClearControlCache(_root);
            _form.Dispose();
            File.Delete(_file);
            // Puts both levels back at Viewer for later tests.
            GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.Viewer;
            GlobalConstants.CURRENT_ACTUATOR_LOGIN_LEVEL = LoginLevel.Viewer;
        }

        /// <summary>The model of a copy of the sample configuration file (a page's Save writes to its file).</summary>
        private ConfigurationModel Offline()
        {
            // The copy is made once per test, so a later call reopens the same file, with anything
            // a page saved to it.
            if (!File.Exists(_file))
            {
                File.Copy(Path.Combine(Folder, "SampleData", "DAM_101.icf"), _file);
            }
            return DataClientSingleton.Instance.GetOfflineConfigModel(_file);
        }

        /// <summary>The page of a node, shown on the test's form, and its grid.</summary>
        private VGridControl Page(ConfigurationModel model, NodeLevel level, string node, out IParameterDataView view)
        {
            // The view comes from the builder keyed by this test's root, as Dispose expects.
            view = UIBuilderSingleton.Instance.GetConfigControl(_root, model, level, node);
            Control page = view.GetParameterGroupsControl();
            page.Dock = DockStyle.Fill;
            // Replaces any earlier page, so only one grid is ever on the form.
            _form.Controls.Clear();
            _form.Controls.Add(page);
            // Showing the form and pumping messages creates the handles and layout that the click
            // positions depend on.
            _form.Show();
            Application.DoEvents();
            // Single also asserts that a page holds exactly one grid.
            return Controls(page).OfType<VGridControl>().Single();
        }

        internal static IEnumerable<Control> Controls(Control control)
        {
            // A depth-first flattening that includes the control itself.
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Controls));
        }

        private static BaseRow Row(VGridControl grid, string caption)
        {
            // Searches the top rows and their direct children only; Single throws when a caption
            // is missing or repeated.
            return grid.Rows.SelectMany(c => new[] { c }.Concat(c.ChildRows)).Single(r => r.Properties.Caption == caption);
        }

        /// <summary>Clicks the value cell of a row, or moves the mouse onto it (rows are stacked in order, all of one height).</summary>
        private static void Click(VGridControl grid, BaseRow row, string handler = "OnMouseDown")
        {
            // The visible rows in display order, each group followed by its visible children, so a
            // row's index gives its vertical slot.
            BaseRow[] shown = grid.Rows.Where(c => c.Visible).SelectMany(c => new[] { c }.Concat(c.ChildRows.Where(r => r.Visible))).ToArray();
            // With a font height of 13, each row is 21 pixels high, and the third shown row is
            // clicked at y = 2 × 21 + 10 = 52.
            int height = grid.Font.Height + 8;
            // OnMouseDown and OnMouseMove are protected on Control; invoking them through
            // reflection still runs the grid's overrides.
            MethodInfo mouseEvent = typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            // Three quarters of the width falls in the value column; a row that is not shown gives
            // an index of -1 and a point above the grid.
            mouseEvent.Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, grid.ClientSize.Width * 3 / 4, Array.IndexOf(shown, row) * height + height / 2, 0) });
            // Lets the grid finish opening its editor before the caller checks ActiveEditor.
            Application.DoEvents();
        }

        /// <summary>Types a value into a row's editor and leaves the row; false when no editor opened.</summary>
        private static bool Edit(VGridControl grid, BaseRow row, object value)
        {
            Click(grid, row);
            // No editor opens on a read-only row.
            if (grid.ActiveEditor == null)
            {
                return false;
            }
            // Setting EditValue stands in for typing the text.
            grid.ActiveEditor.EditValue = value;
            // Clearing the focused row closes the editor, and this is where the value is validated
            // and then taken or refused.
            grid.FocusedRow = null;
            return true;
        }

        [Fact]
        public void PageShowsTheGroupsAndRowsOfItsNode()
        {
            IParameterDataView view;
            // The limits node at level 2, with three groups of child rows.
            VGridControl grid = Page(Offline(), NodeLevel.Level_2, "CS_DA_NODE_LIMITS", out view);

            Assert.Equal(new[] { "Direction", "Torque", "Travel" }, grid.Rows.Select(r => r.Properties.Caption));
            Assert.Equal(new[] { "Close direction", "Open torque (%)", "Close torque (%)", "Stroke length (mm)", "Stroke time (sec)" },
                grid.Rows.SelectMany(r => r.ChildRows).Select(r => r.Properties.Caption));
            // Convert.ToString lets numbers and enum text be compared as the same strings the
            // cells show.
            Assert.Equal(new[] { "Clockwise", "80", "70", "100", "60" }, grid.Rows.SelectMany(r => r.ChildRows).Select(r => Convert.ToString(r.Properties.Value)));

            // The level 1 page of the sample's root node.
            grid = Page(Offline(), NodeLevel.Level_1, "VALVE-101", out view);
            Assert.Equal("1A-2B-3C-4D", Row(grid, "Hardware id").Properties.Value);
            Assert.True(Row(grid, "Hardware id").Properties.RowEdit.ReadOnly);
        }

        [Fact]
        public void ValueIsTakenWithinItsConstraintAndRefusedOutsideIt()
        {
            IParameterDataView view;
            ConfigurationModel model = Offline();
            VGridControl grid = Page(model, NodeLevel.Level_2, "CS_DA_NODE_LIMITS", out view);
            BaseRow strokeTime = Row(grid, "Stroke time (sec)");

            // 700 is outside the constraint; the editor still opened, so Edit returns true, but
            // the editor closes and the value stays 60 with the view not dirty.
            Assert.True(Edit(grid, strokeTime, "700"));
            Assert.Null(grid.ActiveEditor);
            Assert.Equal("60", strokeTime.Properties.Value.ToString());
            Assert.False(view.IsViewDirty());

            // 120 is within range, so it is taken and the view becomes dirty.
            Assert.True(Edit(grid, strokeTime, "120"));
            Assert.Equal("120", strokeTime.Properties.Value.ToString());
            Assert.True(view.IsViewDirty());

            // A fraction is taken as the whole number it rounds to; a number past the integer types is refused.
            DataClient.ParamDefinition.Parameter parameter;
            // Reads the model's parameter behind the row, so the stored value is checked and not
            // just the cell.
            DataClientTests.Node(model, "P_STROKE_TIME", out parameter);
            Assert.True(Edit(grid, strokeTime, "70.4"));
            // Convert.ToSingle lets the check hold whatever numeric type the parameter stores.
            Assert.Equal(70f, Convert.ToSingle(parameter.Value));
            Assert.True(Edit(grid, strokeTime, "99999999999"));
            Assert.Equal(70f, Convert.ToSingle(parameter.Value));

            // A number typed into a spin editor is taken when the editor closes.
            BaseRow strokeLength = Row(grid, "Stroke length (mm)");
            // A spin editor wraps an inner TextBox; setting its Text and then leaving the row
            // commits the typed number.
            Click(grid, strokeLength);
            Controls(grid.ActiveEditor).OfType<TextBox>().Single().Text = "250";
            grid.FocusedRow = null;
            Assert.Equal("250", strokeLength.Properties.Value.ToString());
        }

        [Fact]
        public void SaveKeepsTheEditAndResetDropsIt()
        {
            IParameterDataView view;
            VGridControl grid = Page(Offline(), NodeLevel.Level_2, "CS_DA_NODE_LIMITS", out view);
            Assert.True(Edit(grid, Row(grid, "Stroke time (sec)"), "120"));
            // Writes to the per-test copy and clears the dirty state.
            view.Save();
            Assert.False(view.IsViewDirty());

            // Without this, the builder could hand back the cached page instead of one built from
            // the saved file.
            UIBuilderSingleton.Instance.ClearControlCache(_root);
            // The copy already exists, so the model is read from the file saved above.
            grid = Page(Offline(), NodeLevel.Level_2, "CS_DA_NODE_LIMITS", out view);
            BaseRow strokeTime = Row(grid, "Stroke time (sec)");
            Assert.Equal("120", strokeTime.Properties.Value.ToString());
            Assert.True(Edit(grid, strokeTime, "200"));
            Assert.True(view.IsViewDirty());
            // Reset returns to the last saved 120, not to the sample's 60.
            view.Reset();
            Assert.Equal("120", strokeTime.Properties.Value.ToString());
            Assert.False(view.IsViewDirty());
        }
    
        [Fact]
        public void RowsAreReadOnlyBelowTheirEditLevel()
        {
            // Set before the page is built, so the page starts at the viewer level.
            GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.Viewer;
            IParameterDataView view;
            VGridControl grid = Page(Offline(), NodeLevel.Level_2, "CS_DA_NODE_BLUETOOTH", out view);
            BaseRow name = Row(grid, "Device name"), timeout = Row(grid, "Pairing timeout (sec)");
            // Even the name row opens no editor at Viewer.
            Assert.False(Edit(grid, name, "DA-VALVE-102"));

            // At User the name becomes editable but the timeout does not, so the two rows need
            // different levels.
            view.SetViewLoginLevel(LoginLevel.User);
            Assert.False(Edit(grid, timeout, "300"));
            Assert.True(Edit(grid, name, "DA-VALVE-102"));

            // At ServiceEngineer both rows take their edits.
            view.SetViewLoginLevel(LoginLevel.ServiceEngineer);
            Assert.True(Edit(grid, timeout, "300"));
            Assert.Equal(new[] { "DA-VALVE-102", "300" }, new[] { name, timeout }.Select(r => r.Properties.Value.ToString()));
        }

        [Fact]
        public void PageHiddenBelowItsViewLevelShowsAgainWhenTheLevelRises()
        {
            IParameterDataView view;
            Page(Offline(), NodeLevel.Level_2, "CS_DA_NODE_LIMITS", out view);
            // Raises the page's visibility level by writing the view's private field directly,
            // under the name it has in the view class.
            view.GetType().GetField("_configurationViewVisibilityLoginLevel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, LoginLevel.ServiceEngineer);

            view.SetViewLoginLevel(LoginLevel.Viewer);
            // Below that level the whole page control is hidden, not just its rows.
            Assert.False(view.GetParameterGroupsControl().Visible);
            view.SetViewLoginLevel(LoginLevel.ServiceEngineer);
            Assert.True(view.GetParameterGroupsControl().Visible);
        }

        [Fact]
        public void EditorRelationLocksItsTargetWhenThePrimaryLosesItsValue()
        {
            IParameterDataView view;
            VGridControl grid = Page(Offline(), NodeLevel.Level_2, "CS_DA_NODE_CONTROL", out view);
            BaseRow esdAction = Row(grid, "ESD action");
            Assert.False(esdAction.Properties.RowEdit.ReadOnly);

            // A click on the check cell changes the primary's value, and leaving the row commits
            // it.
            Click(grid, Row(grid, "ESD enabled"));
            grid.FocusedRow = null;
            // The relation has locked the target once the primary's value is committed.
            Assert.True(esdAction.Properties.RowEdit.ReadOnly);
        }

        /// <summary>The device stand-in, found and connected as the program does; disposing disconnects.</summary>
        private sealed class Actuator : IDisposable
        {
            public readonly Device Device = Device.Load(Path.Combine(Folder, "actuator.dev")).Start(0);
            /// <summary>
            /// The cast throws if the singleton holds a different kind of client.
            /// </summary>
            public readonly BluetoothCommunicationClient Client = (BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient;

            public Actuator()
            {
                BluetoothFactory.Devices = Device.Name + "@" + Device.Port;
                // Single asserts that discovery found exactly one device of that name.
                Client.Connect(Client.DiscoverDevices().Single(d => d.DeviceName == Device.Name).DeviceAddress, BluetoothService.SerialPort);
            }

            public byte[] Read(ushort objectID, byte index)
            {
                ReadIndex read = new ReadIndex(CustomBitConverter.GetBytes(objectID), index, 0);
                // IndexData is only read once the actuator has acknowledged.
                Assert.Equal(MsgStatus.ACK_OK, Client.ExecuteCommand(read));
                return read.IndexData;
            }

            public void Dispose()
            {
                Client.Close();
                Device.Dispose();
            }
        }

        [Fact]
        public void ActionButtonWritesItsCommandToTheActuator()
        {
            using (Actuator actuator = new Actuator())
            {
                ConfigurationModel model = DataClientSingleton.Instance.GetOnlineConfigModel();
                IParameterDataView view;
                VGridControl grid = Page(model, NodeLevel.Level_2, "CS_DA_NODE_LIMITS", out view);
                // At User level the first group is Direction, with no buttons.
                Assert.Equal("Direction", grid.Rows[0].Properties.Caption);

                // A higher actuator login builds the page again, now with the buttons its level allows.
                GlobalConstants.CURRENT_USER_LOGIN_LEVEL = LoginLevel.ServiceEngineer;
                GlobalConstants.CURRENT_ACTUATOR_LOGIN_LEVEL = LoginLevel.ServiceEngineer;
                // The page is built again at the higher level.
                grid = Page(model, NodeLevel.Level_2, "CS_DA_NODE_LIMITS", out view);
                // The two action buttons are child rows of the first group.
                Assert.Equal(new[] { "Reset limits", "Restore factory settings" }, grid.Rows[0].ChildRows.Select(r => r.Properties.Caption));

                List<string> messages = new List<string>();
                // A WinForms timer ticks on the UI thread even inside a message box's modal loop,
                // so it can record and close boxes that the click opens.
                using (Timer closer = new Timer { Interval = 100 })
                {
                    closer.Tick += (sender, e) =>
                    {
                        // ToList copies the open forms before any are closed, and the test's own
                        // form is skipped.
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != _form).ToList())
                        {
                            // Records the text of every control in the box.
                            messages.Add(string.Join(" ", Controls(box).Select(c => c.Text)));
                            box.Close();
                        }
                    };
                    closer.Start();
                    foreach (BaseRow button in grid.Rows[0].ChildRows)
                    {
                        // Passes the pointer over each button row before the click.
                        Click(grid, button, "OnMouseMove");
                    }
                    // Only Reset limits is clicked; its message box is closed by the timer.
                    Click(grid, Row(grid, "Reset limits"));
                }
                // Exactly one box appeared during the clicks.
                Assert.Single(messages);
                Assert.Equal(new byte[] { 0x01 }, actuator.Read(0x0150, 1));
            }
        }

        [Fact]
        public void SubscriptionShowsTheActuatorsNewValues()
        {
            using (Actuator actuator = new Actuator())
            {
                IParameterDataView view;
                // The online status page.
                VGridControl grid = Page(DataClientSingleton.Instance.GetOnlineConfigModel(), NodeLevel.Level_2, "CS_DA_NODE_STATUS", out view);
                BaseRow position = Row(grid, "Position (%)"), openLimit = Row(grid, "Open limit reached");
                Assert.Equal(new object[] { "50", false }, new[] { position.Properties.Value.ToString(), openLimit.Properties.Value });

                using (SubscriptionMngr subscription = new SubscriptionMngr(100))
                {
                    // Gives the subscription the page whose rows it refreshes, before it starts.
                    subscription.SetCurrentView(view);
                    subscription.Start();
                    Assert.Equal(MsgStatus.ACK_OK, actuator.Client.ExecuteCommand(new WriteIndex(new byte[] { 0x01, 0x40 }, 1, 1, new byte[] { 64 })));
                    Assert.Equal(MsgStatus.ACK_OK, actuator.Client.ExecuteCommand(new WriteIndex(new byte[] { 0x01, 0x40 }, 2, 1, new byte[] { 0x01 })));
                    // Polls up to 100 times, 100 ms apart, with a message pump on each pass, and
                    // stops as soon as both new values show; true.Equals does not throw when Value
                    // is null.
                    for (int i = 0; i < 100 && !(position.Properties.Value.ToString() == "64" && true.Equals(openLimit.Properties.Value)); i++)
                    {
                        System.Threading.Thread.Sleep(100);
                        Application.DoEvents();
                    }
                    // Stopped before the using block disposes it and before the final check.
                    subscription.Stop();
                }
                Assert.Equal(new object[] { "64", true }, new[] { position.Properties.Value.ToString(), openLimit.Properties.Value });
            }
        }
    
        [Fact]
        public void EachDataLoggerGetsItsViewerOnce()
        {
            using (new Actuator())
            {
                ConfigurationModel model = DataClientSingleton.Instance.GetOnlineConfigModel();
                // Each key is a section and a log joined by "/", mapped to the exact viewer class
                // expected.
                Dictionary<string, Type> viewers = new Dictionary<string, Type>
                {
                    { "DLS_MAIN/EVT_LOG", typeof(EventLogControls.EventLogHost) },
                    { "DLS_MAIN/DL_SETTINGS_LOG", typeof(DatalogControl.SettingsLogViewerControl.SettingsLogViewerControl) },
                    { "DLS_MAIN/DL_TORQUE_PROFILE", typeof(DatalogControl.GenericLogViewerControl.GenericLogViewerControl) },
                    { "DLS_MAIN/DL_MAINTENANCE_LOG", typeof(DatalogControl.MiscAndMaintenanceLogViewerControl.MiscAndMaintenanceLogViewerControl) },
                    { "DLS_BLUETOOTH/DL_BLUETOOTH_LOG", typeof(DatalogControl.BlueToothLogViewerControl.BlueToothLogViewerControl) },
                };
                foreach (KeyValuePair<string, Type> viewer in viewers)
                {
                    string[] keys = viewer.Key.Split('/');
                    Control view = UIBuilderSingleton.Instance.GetDataLogView(_root, keys[0], model.GetDataLogBaseModel(keys[0], keys[1]), model);
                    // IsType requires the exact class, not a derived one.
                    Assert.IsType(viewer.Value, view);
                    // A second request for the same log must return the very same control, so each
                    // viewer is built only once.
                    Assert.Same(view, UIBuilderSingleton.Instance.GetDataLogView(_root, keys[0], model.GetDataLogBaseModel(keys[0], keys[1]), model));
                }
            }
        }
    }
}
