using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Dorrero.DeviceStandIn;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.PresentationLayer.InsightIIApp;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.Utilities;
using Xunit;

namespace Dorrero.InsightII.Tests
{
    /// <summary>
    /// UIControllerSingleton, DeviceManagement and ExportCSV as MainForm calls them: the sample
    /// actuator's configuration (file DAM_101.icf, or read from the device stand-in) and its data logs.
    /// </summary>
    [Collection("Device stand-in")]
    public class UIControllerTests : IDisposable
    {
        /// <summary>
        /// Directory of the test assembly, found by turning its CodeBase URI into a local path;
        /// actuator.dev and the SampleData folder are read from here.
        /// </summary>
        private static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(UIControllerTests).Assembly.CodeBase).LocalPath);

        private readonly Device _device;
        /// <summary>
        /// Holds the thread's UI culture from before the constructor replaces it, so Dispose can
        /// put it back.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentUICulture;

        public UIControllerTests()
        {
            // As MainForm's StartUp and connect: the installed types, discovery, connection.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            // ValueSeparator is static, so it is set for every test; the expected CSV lines below
            // assume this separator and the en-US culture set just above.
            ExportCSV.ValueSeparator = ",";
            DeviceManagement.SetCommunicationType(CommunicationType.Bluetooth);
            DeviceManagement.SetAvailableDeviceTypes(UIControllerSingleton.Instance.GetUniqueActuatorTypes());
            _device = Device.Load(Path.Combine(Folder, "actuator.dev")).Start(0);
            BluetoothFactory.Devices = _device.Name + "@" + _device.Port;
            DeviceManagement.ConnectDevice(DeviceManagement.DiscoverDevices().Single());
            DeviceManagement.SetCommunicationBufferSize();
        }

        public void Dispose()
        {
            DeviceManagement.DisconnectDevice();
            _device.Dispose();
            Thread.CurrentThread.CurrentUICulture = _culture;
        }

        private static string TempFile(string name)
        {
            // Every run writes to the same fixed names in one shared folder; CreateDirectory does
            // nothing if the folder already exists.
            string folder = Path.Combine(Path.GetTempPath(), "UIControllerTests");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        [Fact]
        public void LoginIsAcceptedWithTheLevelsPasswordOnlyAndSetsTheActuatorLevel()
        {
            Assert.Equal(33, DeviceManagement.GetOnlineBTDeviceAssetID());

            Assert.True(UIControllerSingleton.Instance.LoginToActuator(LoginLevel.User, "2222"));
            Assert.Equal(LoginLevel.User, GlobalConstants.CURRENT_ACTUATOR_LOGIN_LEVEL);

            // A password that belongs to another level is refused, and the level set by the last
            // successful login stays in place.
            Assert.False(UIControllerSingleton.Instance.LoginToActuator(LoginLevel.ServiceEngineer, "2222"));
            Assert.Equal(LoginLevel.User, GlobalConstants.CURRENT_ACTUATOR_LOGIN_LEVEL);
            Assert.True(UIControllerSingleton.Instance.LoginToActuator(LoginLevel.Administrator, "3333"));
            Assert.True(UIControllerSingleton.Instance.LoginToActuator(LoginLevel.DorreroEngineer, "4444"));
        }

        [Fact]
        public void ChangedActuatorPasswordIsTheOneItsLevelLogsInWith()
        {
            Assert.True(UIControllerSingleton.Instance.LoginToActuator(LoginLevel.ServiceEngineer, "3333"));
            // As MainForm's change-password menu opens it: the application's and the actuator's
            // levels, the password the actuator was logged in with.
            Assert.Equal(DialogResult.OK, DialogTests.Confirm(new ChangeActuatorPasswordForm(LoginLevel.Administrator, LoginLevel.ServiceEngineer, "3333", _device.Name),
                "txtOldPassword", "3333", "txtNewPassword", "5678", "txtConfirmPassword", "5678"));

            // After the dialog confirms, the actuator refuses the old password for that level and
            // accepts the new one, so the change was sent to the device and not only checked by
            // the form.
            Assert.False(UIControllerSingleton.Instance.LoginToActuator(LoginLevel.ServiceEngineer, "3333"));
            Assert.True(UIControllerSingleton.Instance.LoginToActuator(LoginLevel.ServiceEngineer, "5678"));
        }

        [Fact]
        public void LoginTheActuatorNeverAnswersIsALostConnection()
        {
            _device.Silent = true;

            Assert.Throws<CommunicationFailedException>(() => UIControllerSingleton.Instance.LoginToActuator(LoginLevel.User, "2222"));
        }

        [Fact]
        public void ConfigurationFileIsExportedWithItsDisplayedValues()
        {
            string csv = TempFile("DAM_101.csv");
            // Offline: the configuration comes from the .icf sample file, and the connected device
            // is not used.
            ConfigurationHierarchy hierarchy = UIControllerSingleton.Instance.OpenOfflineConfigurations(Path.Combine(Folder, "SampleData", "DAM_101.icf"));

            ExportCSV.ExportConfiguration(hierarchy.ConfigurationModel, csv);

            string[] lines = File.ReadAllLines(csv);
            // Each expected line is the displayed label, with its unit in parentheses, then the
            // separator and the displayed value.
            Assert.Contains("Open torque (%), 80", lines);
            Assert.Contains("Stroke length (mm), 100", lines);
            Assert.Contains("Control mode, Remote", lines);
            Assert.Contains("Device name, DA-VALVE-101", lines);
        }

        /// <summary>The actuator's configuration read from it, with its data logs downloaded (MainForm's workers).</summary>
        private static ConfigurationHierarchy OpenOnlineWithDataLogs()
        {
            // The online read is done only after a successful login.
            Assert.True(UIControllerSingleton.Instance.LoginToActuator(LoginLevel.ServiceEngineer, "3333"));
            ConfigurationHierarchy hierarchy = UIControllerSingleton.Instance.OpenOnlineConfigurations("00001");
            foreach (AssetDataLoggerInfo assetDataLogger in hierarchy.ConfigurationModel.AssetDataLoggerCollection)
            {
                // Only loggers that are defined and not yet fetched are downloaded, so a logger
                // that already holds its data is not loaded twice.
                if (assetDataLogger.IsDataLoggerDefined && !assetDataLogger.AreDataLoggersFetched)
                    assetDataLogger.LoadDataLogger(false);
            }
            return hierarchy;
        }

        [Fact]
        public void ActuatorConfigurationIsExportedWithItsDataLogs()
        {
            ConfigurationHierarchy hierarchy = OpenOnlineWithDataLogs();
            string csv = TempFile("online.csv"), dataLogCsv = TempFile("DataLogger_online.csv");

            ExportCSV.ExportConfiguration(hierarchy.ConfigurationModel, csv);
            ExportCSV.ExportDataLog(hierarchy.ConfigurationModel.AssetDataLoggerCollection, dataLogCsv);

            Assert.Contains("Close torque (%), 70", File.ReadAllLines(csv));
            string[] lines = File.ReadAllLines(dataLogCsv);
            // Lines that start with "Download" are skipped; the first three lines after them are
            // device type 33 (the asset ID checked earlier), the file ID and the tick time of
            // 8000.
            Assert.Equal(new[] { "Device Type,33", "File ID,384", "Device Tick Time,8000" }, lines.Where(l => !l.StartsWith("Download")).Take(3).ToArray());
            // If "Event Log" is missing, IndexOf gives -1, and the next assertions then read the
            // wrong lines and fail.
            int eventLog = Array.IndexOf(lines, "Event Log");
            Assert.Equal("Module ID,1", lines[eventLog + 1]);
            // The first record sits three lines below the "Event Log" heading and one line below
            // the module line.
            Assert.Equal("0,400,1,10,40", lines[eventLog + 3]);
            Assert.Contains("Misc Log", lines);
        }

        [Fact]
        public void EventLogIsExportedFromItsView()
        {
            ConfigurationHierarchy hierarchy = OpenOnlineWithDataLogs();
            string csv = TempFile("events.csv");
            // The view for the EVT_LOG log under DLS_MAIN, with the same identifier that was
            // passed to OpenOnlineConfigurations.
            Control view = UIControllerSingleton.Instance.GetOnlineDataLogControl("00001", "DLS_MAIN", "EVT_LOG");

            ExportCSV.ExportEventDataLogs(hierarchy, csv, view);

            string[] lines = File.ReadAllLines(csv);
            Assert.Equal("Event Record,Date,Time,Event Time Ticks,Position %,Torque %,Opening,Closing,Open limit,Closed limit,ESD active,Motor over-temperature", lines[0]);
            // Seven lines: the twelve-column header followed by event records 1 to 6.
            Assert.Equal(7, lines.Length);
            // Cells 1 and 2, the Date and Time columns, are removed, leaving ten cells to compare.
            // Record 1 has tick 400, position 10 and torque 40, and its Opening flag is set.
            Assert.Equal(new[] { "1", "400", "10", "40", "1", "0", "0", "0", "0", "0" }, lines[1].Split(',').Where((cell, i) => i != 1 && i != 2).ToArray());
            // The last record has tick 8000, the same value as the Device Tick Time in the
            // data-log header, and only its final flag, Motor over-temperature, is set.
            Assert.Equal(new[] { "6", "8000", "0", "0", "0", "0", "0", "0", "0", "1" }, lines[6].Split(',').Where((cell, i) => i != 1 && i != 2).ToArray());
        }
    }
}
