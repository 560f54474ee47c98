using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.DeviceStandIn;
using Dorrero.InsightII.BaseDataLogControls;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.DataClient.Models.DataLoggers;
using Dorrero.InsightII.DatalogControl.BlueToothLogViewerControl;
using Dorrero.InsightII.DatalogControl.GenericLogViewerControl;
using Dorrero.InsightII.DatalogControl.MiscAndMaintenanceLogViewerControl;
using Dorrero.InsightII.DatalogControl.SettingsLogViewerControl;
using Dorrero.InsightII.EventLogControls;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Xunit;
using MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle;

namespace Dorrero.InsightII.Tests
{
    /// <summary>
    /// The data-log viewers built as UIBuilderSingleton.GetDataLogView builds them (the viewer of
    /// the model's log type, then ConstructView) from the sample definition's logger models, whose
    /// data-logger files the online configuration model reads from the device stand-in.
    /// </summary>
    [Collection("Device stand-in")]
    public class DataLogViewerTests : IDisposable
    {
        private readonly Device _device;
        private readonly BluetoothCommunicationClient _client;
        private readonly ConfigurationModel _model;
        private readonly Form _form = new Form { ClientSize = new Size(800, 420) };

        public DataLogViewerTests()
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(DataLogViewerTests).Assembly.CodeBase).LocalPath);
            _device = Device.Load(Path.Combine(folder, "actuator.dev")).Start(0);
            BluetoothFactory.Devices = _device.Name + "@" + _device.Port;
            _client = (BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient;
            _client.Connect(_client.DiscoverDevices().Single(d => d.DeviceName == _device.Name).DeviceAddress, BluetoothService.SerialPort);
            // The definitions are loaded before the online model is read.
            DataClientSingleton.Instance.GetADFList(out _);
            _model = DataClientSingleton.Instance.GetOnlineConfigModel();
        }

        public void Dispose()
        {
            // The form goes first, then the connection, then the device the connection uses.
            _form.Dispose();
            _client.Close();
            _device.Dispose();
        }

        private DataLoggerBaseModel Model(string logger)
        {
            // The Bluetooth log sits in its own logger set; every other logger used here is read
            // from DLS_MAIN.
            return _model.GetDataLogBaseModel(logger == "DL_BLUETOOTH_LOG" ? "DLS_BLUETOOTH" : "DLS_MAIN", logger);
        }

        private T Show<T>(T viewer) where T : DataLogControl
        {
            // The view is built before the viewer is docked and shown.
            viewer.ConstructView();
            viewer.Dock = DockStyle.Fill;
            // Earlier viewers are disposed so the form holds only this one; the list is copied
            // first because disposing a control removes it from the collection being walked.
            foreach (Control shown in _form.Controls.Cast<Control>().ToList())
            {
                shown.Dispose();
            }
            _form.Controls.Add(viewer);
            _form.Show();
            // Handles pending window messages so layout and painting are done before the caller
            // asserts on the controls.
            Application.DoEvents();
            return viewer;
        }

        private static T Find<T>(Control root, string name) where T : Control
        {
            // Searches all descendants, not only direct children; Single requires exactly one
            // control of that name and type.
            return root.Controls.Find(name, true).OfType<T>().Single();
        }

        private static IEnumerable<Control> Descendants(Control root)
        {
            // Depth-first: each child comes before its own descendants, recursing through the
            // whole tree.
            return root.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }

        private static Series Series(Chart chart, string name)
        {
            return chart.Series.Single(series => series.Name == name);
        }

        private static string[][] Rows(DataGridView grid)
        {
            // Each cell's FormattedValue is read as text, so rows compare as they are displayed; a
            // null value becomes "".
            return grid.Rows.Cast<DataGridViewRow>()
                       .Select(row => row.Cells.Cast<DataGridViewCell>().Select(cell => Convert.ToString(cell.FormattedValue)).ToArray())
                       .ToArray();
        }

        /// <summary>The time of a logger's device tick: the tick count read with the log is then, a tick is 1/4 s.</summary>
        private string TickTime(string logger, uint tick, string format)
        {
            IFieldDataProvider data = Model(logger).FieldDataProvider;
            // Example: if the log was read at device tick 8400, tick 8000 (0x1F40) lies 400 ticks
            // earlier, and 400 × 250 ms = 100 s before MachineTime.
            return data.MachineTime.AddMilliseconds(-250d * (data.DeviceTickTime - tick)).ToString(format, GlobalConstants.FORMAT_PROVIDER_EN_US);
        }

        private EventLogHost ShowEventLog()
        {
            // The as cast yields null if the model is not an event logger model.
            return Show(new EventLogHost(Model("EVT_LOG") as EventDataLoggerBaseModel));
        }

        [Fact]
        public void EventLogShowsTheLastEventOnItsTimeLineTraceAndListTabs()
        {
            EventLogHost host = ShowEventLog();

            // The record box counts from 1, so "6" is the sixth event, the last in the list.
            Assert.Equal("6", Find<TextBox>(host, "txtCurrRecord").Text);
            // The Alarms row is found across every vertical grid in the host; its two child rows
            // hold false and then true.
            BaseRow alarms = Descendants(host).OfType<VGridControl>().SelectMany(grid => grid.Rows).Single(row => row.Properties.Caption == "Alarms");
            Assert.Equal(new object[] { false, true }, alarms.ChildRows.Select(row => row.Properties.Value));

            Chart trace = Find<Chart>(host, "chartCntrlMain");
            // The position trace has three points, all at 0.
            Assert.Equal(new double[] { 0, 0, 0 }, Series(trace, "EV_POSITION").Points.Select(point => point.YValues[0]));
            // Series whose names start with a digit are events 0–5, each with a "_Lower"
            // companion; sorting by name makes the comparison independent of the chart's order.
            Assert.Equal(new[] { "0", "0_Lower", "1", "1_Lower", "2", "2_Lower", "3", "3_Lower", "4", "4_Lower", "5", "5_Lower" },
                         trace.Series.Select(series => series.Name).Where(name => char.IsDigit(name[0])).OrderBy(name => name));

            string[][] list = Rows(Find<DataGridView>(host, "dgvListView"));
            // Column 1 holds the event name; the list has six events.
            Assert.Equal(new[] { "Opening", "Open limit", "Closing", "Closed limit", "ESD active", "Motor over-temperature" }, list.Select(row => row[1]));
            // The last row is read at tick 0x1F40 (8000), and the name is followed by three status
            // columns.
            Assert.Equal(new[] { TickTime("EVT_LOG", 0x1F40, "dd/MM/yyyy HH:mm:ss.fff"), "Motor over-temperature", "1", "0", "0" }, list.Last());
        }

        [Fact]
        public void EventListShowsAllSetEventsOrOnlyTheChangedOnes()
        {
            EventLogHost host = ShowEventLog();
            IEventLogViewController controller = host;
            DataGridView list = Find<DataGridView>(host, "dgvListView");

            controller.ShowActiveStatus = false;
            // Setting ShowActiveStatus changes nothing until OnListviewFilterChange(false) refills
            // the list.
            controller.OnListviewFilterChange(false);
            // With the flag off, the list has 11 rows, and row 5 is Closing with status 0.
            Assert.Equal(11, list.RowCount);
            Assert.Equal(new[] { "Closing", "0" }, Rows(list)[5].Skip(1).Take(2));

            controller.ShowActiveStatus = true;
            controller.OnListviewFilterChange(false);
            // With the flag on, the list is back to 6 rows.
            Assert.Equal(6, list.RowCount);
        }

        [Fact]
        public void TraceShowsPointsOrTimeAroundTheCurrentEvent()
        {
            EventLogHost host = ShowEventLog();
            IEventLogViewController controller = host;
            Series position = Series(Find<Chart>(host, "chartCntrlMain"), "EV_POSITION");
            Label value = Find<Label>(host, "DisplayValueLabel"), mode = Find<Label>(value.Parent, "label3");
            // Comparing a tuple checks the mode label, the value label and the point count in a
            // single assert.
            Assert.Equal(("Points around mid", "2", 3), (mode.Text, value.Text, position.Points.Count));

            controller.IsPointsAroundMid = false;
            // OnListviewFilterChange(true) redraws the trace; in time mode the label reads "1.2
            // Seconds" and one point is drawn.
            controller.OnListviewFilterChange(true);
            Assert.Equal(("Time around mid", "1.2 Seconds", 1), (mode.Text, value.Text, position.Points.Count));

            controller.IsPointsAroundMid = true;
            controller.OnListviewFilterChange(true);
            // Switching back gives the same labels and three points as at the start.
            Assert.Equal(("Points around mid", "2", 3), (mode.Text, value.Text, position.Points.Count));
        }

        [Fact]
        public void LookUpOfAnEventMovesEveryViewToIt()
        {
            EventLogHost host = ShowEventLog();
            // Picks the first entry of the event lookup.
            Find<ComboBox>(host, "cmbEvents").SelectedIndex = 0;

            // Prev moves every view to the first record: the box shows 1, the zero-based index is
            // 0, and the trace now reads 10, 100, 90.
            Find<SimpleButton>(host, "btnPrev").PerformClick();

            Assert.Equal("1", Find<TextBox>(host, "txtCurrRecord").Text);
            Assert.Equal(0, ((IEventLogViewController)host).CurrentZeroBasedIndex);
            Assert.Equal(new[] { 10d, 100, 90 }, Series(Find<Chart>(host, "chartCntrlMain"), "EV_POSITION").Points.Select(point => point.YValues[0]));
        }

        [Fact]
        public void PrintPreviewOpensWithThePageSettingsButton()
        {
            EventLogHost host = ShowEventLog();
            var opened = new List<CustomPrintPreviewDialog>();
            // Print blocks inside the preview's modal loop; this Windows Forms timer still ticks
            // on the UI thread during that loop and closes every form but the test form, keeping
            // any preview dialog it closes.
            var closer = new Timer { Interval = 300 };
            closer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form != _form).ToList())
                {
                    if (form is CustomPrintPreviewDialog preview) opened.Add(preview);
                    form.Close();
                }
            };
            closer.Start();

            host.Print();
            // The timer is disposed only after Print returns, so it keeps closing any dialog Print
            // opens.
            closer.Dispose();

            // First throws if no preview dialog was opened.
            CustomPrintPreviewDialog dialog = opened.First();
            Assert.NotNull(dialog.Document);
            // The preview's tool strip carries an item with the tooltip "Page Settings".
            Assert.Contains(dialog.Controls.OfType<ToolStrip>().SelectMany(strip => strip.Items.Cast<ToolStripItem>()),
                            item => item.ToolTipText == "Page Settings");
        }

        [Fact]
        public void GenericViewerDrawsTheDefinedGraphsAxesAndFields()
        {
            GenericLogViewerControl viewer = Show(new GenericLogViewerControl(Model("DL_TORQUE_PROFILE") as GenericDataLoggerBaseModel));
            SplitContainer split = Find<SplitContainer>(viewer, "spcSplitPanels");
            // The split container holds one chart in each panel: torque against position above and
            // starts per hour below.
            Chart[] charts = { split.Panel1.Controls.OfType<Chart>().Single(), split.Panel2.Controls.OfType<Chart>().Single() };

            Assert.Equal(new[] { "Torque against position", "Starts per hour" }, charts.Select(chart => chart.Titles[0].Text));
            Axis x = charts[0].ChartAreas[0].AxisX, y = charts[0].ChartAreas[0].AxisY;
            Assert.Equal(("Position (%)", 0d, 100d, "Torque (%)", 0d, 120d), (x.Title, x.Minimum, x.Maximum, y.Title, y.Minimum, y.Maximum));
            Series opening = Series(charts[0], "Opening torque");
            // 101 points cover positions 0 to 100, running from 40 at the first point to 65 at the
            // last, drawn in blue.
            Assert.Equal((101, 40d, 65d, Color.Blue), (opening.Points.Count, opening.Points[0].YValues[0], opening.Points[100].YValues[0], opening.Color));
            Assert.Equal(MarkerStyle.Triangle, Series(charts[0], "Closing torque").MarkerStyle);

            Series starts = Series(charts[1], "Starts");
            Assert.Equal(SeriesChartType.Column, starts.ChartType);
            // The column chart has one point for each hour, 0 to 23; hour 1 holds 7 starts.
            Assert.Equal(Enumerable.Range(0, 24).Select(hour => (double)hour), starts.Points.Select(point => point.XValue));
            Assert.Equal(7d, starts.Points[1].YValues[0]);
        }

        [Fact]
        public void SettingsLogShowsEachLoggedChange()
        {
            SettingsLogViewerControl viewer = Show(new SettingsLogViewerControl(Model("DL_SETTINGS_LOG") as SettingsDataLoggerBaseModel));

            string[][] rows = Rows(viewer.Controls.OfType<DataGridView>().Single());

            // Each row reads: time, setting name, then the two logged values.
            Assert.Equal(new[] { "Open torque", "75", "80" }, rows[0].Skip(1));
            Assert.Equal(new[] { "Close torque", "65", "70" }, rows[1].Skip(1));
            Assert.Equal(new[] { "Control mode", "0", "1" }, rows[2].Skip(1));
            // The cell text is parsed with the current culture and reformatted in en-US "G", so it
            // compares with TickTime for tick 0x03E8 (1000).
            Assert.Equal(TickTime("DL_SETTINGS_LOG", 0x03E8, "G"), DateTime.Parse(rows[0][0]).ToString("G", GlobalConstants.FORMAT_PROVIDER_EN_US));
        }

        [Fact]
        public void SettingThatCannotBeDecodedShowsNoValuesOfTheSettingBefore()
        {
            var model = Model("DL_SETTINGS_LOG") as SettingsDataLoggerBaseModel;
            // Entry 1 is the close-torque setting, shown in grid row 1.
            ActuatorIndex closeTorque = model.SettingsEntries[1].IndexReference;
            PropertyInfo length = typeof(ActuatorIndex).GetProperty("Length");
            int logged = closeTorque.Length;
            // Longer than the logged values, so they are not decoded.
            length.SetValue(closeTorque, 64);
            try
            {
                SettingsLogViewerControl viewer = Show(new SettingsLogViewerControl(model));
                Assert.Equal(new[] { "Close torque", "", "" }, Rows(viewer.Controls.OfType<DataGridView>().Single())[1].Skip(1));
            }
            finally
            {
                // Restored in finally, so later tests that use the same model decode the setting
                // again.
                length.SetValue(closeTorque, logged);
            }
        }

        [Fact]
        public void MiscAndMaintenanceLogShowsTheParametersTheLoginLevelMayView()
        {
            var model = Model("DL_MAINTENANCE_LOG") as MiscAndMaintenanceDataLoggerBaseModel;
            // The login level is set on the model before the viewer is built.
            model.CurrLoginLevel = LoginLevel.User;
            MiscAndMaintenanceLogViewerControl viewer = Show(new MiscAndMaintenanceLogViewerControl(model));

            // At User level the grid shows three usage rows and one maintenance row.
            Assert.Equal(new[]
            {
                new[] { "Usage", "Total starts", "1234" },
                new[] { "Usage", "Running hours", "567.8" },
                new[] { "Usage", "Highest motor temperature (deg C)", "95" },
                new[] { "Maintenance", "Service due", "1" },
            }, Rows(viewer.Controls.OfType<DataGridView>().Single()));

            model.CurrLoginLevel = LoginLevel.ServiceEngineer;
            // A new viewer is built after the level is raised; at ServiceEngineer level the last
            // row is the last-service entry.
            viewer = Show(new MiscAndMaintenanceLogViewerControl(model));
            Assert.Equal(new[] { "Maintenance", "Last service", "2026-01-15" }, Rows(viewer.Controls.OfType<DataGridView>().Single()).Last());
        }

        [Fact]
        public void BluetoothLogShowsTheTimeOfEachConnection()
        {
            BlueToothLogViewerControl viewer = Show(new BlueToothLogViewerControl(Model("DL_BLUETOOTH_LOG") as BluetoothDataLoggerBaseModel));

            string[][] rows = Rows(viewer.Controls.OfType<DataGridView>().Single());

            // Ten connections are logged at ticks 100, 200, … 1000, each turned into a time as in
            // TickTime.
            Assert.Equal(Enumerable.Range(1, 10).Select(n => TickTime("DL_BLUETOOTH_LOG", (uint)(100 * n), "G")),
                         rows.Select(row => DateTime.Parse(row[0]).ToString("G", GlobalConstants.FORMAT_PROVIDER_EN_US)));
        }

        [Fact]
        public void EachViewerGivesAPrintableBitmapOfWhatItShows()
        {
            // Each pair holds a factory, so every viewer is built fresh inside the loop, and the
            // colours that must appear somewhere in its bitmap.
            var viewers = new (Func<DataLogControl> Create, Color[] Shown)[]
            {
                (() => new EventLogHost(Model("EVT_LOG") as EventDataLoggerBaseModel), new[] { GlobalConstants.HORZLINE_BACKCOLOR }),
                (() => new GenericLogViewerControl(Model("DL_TORQUE_PROFILE") as GenericDataLoggerBaseModel), new[] { Color.Blue, Color.Red }),
                (() => new SettingsLogViewerControl(Model("DL_SETTINGS_LOG") as SettingsDataLoggerBaseModel), new[] { GlobalConstants.CAT_BACKCOLOR }),
                (() => new MiscAndMaintenanceLogViewerControl(Model("DL_MAINTENANCE_LOG") as MiscAndMaintenanceDataLoggerBaseModel), new[] { GlobalConstants.CAT_BACKCOLOR }),
                (() => new BlueToothLogViewerControl(Model("DL_BLUETOOTH_LOG") as BluetoothDataLoggerBaseModel), new[] { GlobalConstants.CAT_BACKCOLOR }),
            };

            foreach (var (create, shown) in viewers)
            {
                DataLogControl viewer = Show(create());
                using (Bitmap bitmap = viewer.GetPrintableBitmap(new PageSettings()))
                {
                    // The bitmap has the same size as the viewer's client area.
                    Assert.Equal(viewer.ClientSize, bitmap.Size);
                    // Each pixel index i maps to x = i % width and y = i / width; with width 800,
                    // index 801 is pixel (1, 1). The set keeps each ARGB value once.
                    var colors = new HashSet<int>(Enumerable.Range(0, bitmap.Width * bitmap.Height)
                                                            .Select(i => bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width).ToArgb()));
                    // Every expected colour must appear in at least one pixel.
                    Assert.All(shown, color => Assert.Contains(color.ToArgb(), colors));
                }
            }
        }
    }
}
