using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Dorrero.DeviceStandIn;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.CommunicationManager.Commands;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.ConfigurationBlocks;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.DataClient.Models.DataLoggers;
using Dorrero.InsightII.DataClient.Models.DataLoggers.MiscAndMaintenanceLogViewer;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Xunit;

namespace Dorrero.InsightII.Tests
{
    /// <summary>
    /// Models of the sample actuator read from and written to the device stand-in through
    /// DataClientSingleton, connected as the program connects (Bluetooth stand-in).
    /// </summary>
    [Collection("Device stand-in")]
    public class DataClientTests : IDisposable
    {
        /// <summary>
        /// CodeBase is a URI, so it goes through Uri.LocalPath to become a plain directory path;
        /// actuator.dev, bst.dev and SampleData are read from here.
        /// </summary>
        private static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(DataClientTests).Assembly.CodeBase).LocalPath);

        private readonly Device _device;
        /// <summary>
        /// The communication manager's client cast to the Bluetooth one; the cast throws if the
        /// manager holds any other kind, and every test shares this one connection.
        /// </summary>
        private readonly BluetoothCommunicationClient _client;

        public DataClientTests()
        {
            ReadOnlyCollection<InvalidAdfNotification> invalid;
            // The definitions are loaded before any device is connected or model is read; the list
            // of invalid ADFs it reports is not checked.
            DataClientSingleton.Instance.GetADFList(out invalid);
            _device = Device.Load(Path.Combine(Folder, "actuator.dev")).Start(0);
            _client = (BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient;
            ConnectTo(_device);
        }

        public void Dispose()
        {
            // The client is closed before the device is disposed, in that order.
            _client.Close();
            _device.Dispose();
        }

        /// <summary>Connects the client to a device stand-in as discovery finds it.</summary>
        private void ConnectTo(Device device)
        {
            // Discovery reads this "name@port" list, so the device becomes discoverable under its
            // own name; several entries are separated by semicolons, as DialogTests shows.
            BluetoothFactory.Devices = device.Name + "@" + device.Port;
            // Single throws unless discovery yields exactly one device with this name, so a
            // duplicate or missing entry fails the connect.
            _client.Connect(_client.DiscoverDevices().Single(d => d.DeviceName == device.Name).DeviceAddress, BluetoothService.SerialPort);
        }

        /// <summary>
        /// Returns the first configuration node, depth first, whose parameter groups hold a
        /// parameter with the given ID, and sets the parameter to it; throws
        /// InvalidOperationException with the ID as message when no node has it.
        /// </summary>
        internal static ConfigurationNode Node(ConfigurationModel model, string parameterID, out Parameter parameter)
        {
            ConfigurationLevel1Node root = model.GetUIModel().GetConfigurationNode();
            // Flattens the tree in order: the level-1 node, then each level-2 node followed by
            // each of its level-3 nodes, each followed by its level-4 nodes.
            var nodes = new[] { root.ConfigNode }.Concat(root.ConfigLevel2NodeCollection.SelectMany(n2 => new[] { n2.ConfigNode }
                .Concat(n2.ConfigLevel3NodeCollection.SelectMany(n3 => new[] { n3.ConfigNode }.Concat(n3.ConfigLevel4NodeCollection.Select(n4 => n4.ConfigNode))))));
            // Null nodes and nodes with no configuration present are skipped, so their groups are
            // never searched.
            foreach (ConfigurationNode node in nodes.Where(n => n != null && n.IsConfigurationPresent))
            {
                foreach (ParameterGroup group in node.ParameterGroupsView)
                {
                    // The out value is overwritten for each group searched, but it is returned
                    // only when a group held the ID.
                    parameter = group.FirstOrDefault(p => p.ParameterID == parameterID);
                    if (parameter != null)
                        return node;
                }
            }
            throw new InvalidOperationException(parameterID);
        }

        /// <summary>
        /// Reads one index straight from the device, without any model. The object ID is split high
        /// byte first: 0x0120 gives { 0x01, 0x20 }. A refused read fails the test here instead of
        /// returning stale data.
        /// </summary>
        private byte[] DeviceIndex(ushort objectID, byte index)
        {
            ReadIndex read = new ReadIndex(new byte[] { (byte)(objectID >> 8), (byte)objectID }, index, 0);
            Assert.Equal(MsgStatus.ACK_OK, _client.ExecuteCommand(read));
            return read.IndexData;
        }

        [Fact]
        public void OnlineConfigurationIsReadEditedAndSentBack()
        {
            // 0x55 is written to index 0x02 of object 0x0120 before the model is read, so the
            // model must show the device's value, not a default.
            Assert.Equal(MsgStatus.ACK_OK, _client.ExecuteCommand(new WriteIndex(new byte[] { 0x01, 0x20 }, 0x02, 1, new byte[] { 0x55 })));
            ConfigurationModel model = DataClientSingleton.Instance.GetOnlineConfigModel();
            Assert.Equal(ModelCreationMode.Online, model.CreationMode);
            Parameter openTorque;
            ConfigurationNode node = Node(model, "P_OPEN_TORQUE", out openTorque);
            // IndexReference.Value holds the raw byte as read from the device.
            Assert.Equal((byte)0x55, openTorque.IndexReference.Value);
            Assert.Equal(new ushort[] { 0x07FC, 0x0900 }, model.ConfigurationClient.GetAvaliableAssetIDs(model.ADFInfo));

            openTorque.Value = 90;
            // UpdateConfigModel with that one node writes the edited parameter, and the direct
            // read below finds 90 on the device.
            DataClientSingleton.Instance.UpdateConfigModel(model, node);
            Assert.Equal(new byte[] { 90 }, DeviceIndex(0x0120, 0x02));

            // Index 0x04 of object 0x0130 is changed behind the model's back to 0x63; its result
            // is not checked.
            _client.ExecuteCommand(new WriteIndex(new byte[] { 0x01, 0x30 }, 0x04, 1, new byte[] { 0x63 }));
            DataClientSingleton.Instance.SendOnlineConfigModel(model);
            // After SendOnlineConfigModel the device holds 0x0A there again, the model's value,
            // and the earlier edit of 90 is still in place.
            Assert.Equal(new byte[] { 0x0A }, DeviceIndex(0x0130, 0x04));
            Assert.Equal(new byte[] { 90 }, DeviceIndex(0x0120, 0x02));
        }

        [Fact]
        public void DataLogsAreDownloadedParsedAndKeptBesideTheSavedConfiguration()
        {
            ConfigurationModel online = DataClientSingleton.Instance.GetOnlineConfigModel();
            // The online model's logs are checked first, and the saved copies of the same logs are
            // checked offline below.
            CheckDataLogs(online);

            // The "N" format gives 32 hex digits without hyphens, so each run gets a folder of its
            // own.
            string folder = Path.Combine(Path.GetTempPath(), "dataclient-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                DataClientSingleton.Instance.SaveConfigModel(Path.Combine(folder, "saved.icf"), online);
                // Saving the configuration writes exactly one data-log file named after it,
                // matching saved_{*}.dlf, into the same folder.
                Assert.Single(Directory.GetFiles(folder, "saved_{*}.dlf"));
                // A newer data log of another configuration whose name starts alike is not this one's.
                File.WriteAllText(Path.Combine(folder, "saved2_{" + long.MaxValue + "}.dlf"), "not a data log");

                // Silenced device; the offline model read from the saved file must then yield the
                // same logs as the online one.
                _device.Silent = true;
                CheckDataLogs(DataClientSingleton.Instance.GetOfflineConfigModel(Path.Combine(folder, "saved.icf")));
            }
            finally
            {
                // The recursive delete runs in finally, so the folder goes even when an assertion
                // fails.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void WrappedDataLogKeepsItsNewestRecord()
        {
            // Reads data-log file 0x0180; only the bytes after the first four are edited and
            // written back whole.
            ReadFile read = new ReadFile(new byte[] { 0x01, 0x80 }, GlobalConstants.REQUESTER_ID, 0);
            Assert.Equal(MsgStatus.ACK_OK, _client.ExecuteCommand(read));
            byte[] file = read.FileData.Skip(4).ToArray();
            file[0x5B] = 2;    // module 1: next write position 2
            file[0x5D] = 1;    // wrapped
            Assert.Equal(MsgStatus.ACK_OK, _client.ExecuteCommand(new WriteFile(new byte[] { 0x01, 0x80 }, GlobalConstants.REQUESTER_ID, file.Length, file)));

            var events = (EventDataLoggerBaseModel)DataClientSingleton.Instance.GetOnlineConfigModel().GetDataLogBaseModel("DLS_MAIN", "EVT_LOG");
            // CheckDataLogs reads these records as { 10, 100, 90, 0, 0, 0 }; with the log wrapped
            // and the next write at position 2, the result starts at position 2 and wraps round: {
            // 90, 0, 0, 0, 10, 100 }.
            Assert.Equal(new byte[] { 90, 0, 0, 0, 10, 100 }, events.FieldDataProvider.GetFieldData(1, 8).Select(r => r[0]));
        }

        [Fact]
        public void IndexesTheDefinitionLacksAreAllSavedAsUnused()
        {
            // The shared client is closed first because it is connected again below to this test's
            // own device.
            _client.Close();
            // Indexes 8 and 9 are added to object 0x0110 and placed in the records of object
            // 0x0100 between the existing ones. If the text lacked the search string, Replace
            // would return it unchanged.
            string text = File.ReadAllText(Path.Combine(Folder, "actuator.dev")).Replace("records 0100 = 0110 01 0110 02 0110 03",
                "index 0110 08 = 08\nindex 0110 09 = 09\nrecords 0100 = 0110 08 0110 01 0110 09 0110 02 0110 03");
            string folder = Path.Combine(Path.GetTempPath(), "dataclient-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The using disposes this device; the fixture's own device stays running and is
            // disposed in Dispose.
            using (Device device = new Device(new StringReader(text)).Start(0))
            {
                try
                {
                    ConnectTo(device);
                    DataClientSingleton.Instance.SaveConfigModel(Path.Combine(folder, "saved.icf"), DataClientSingleton.Instance.GetOnlineConfigModel());

                    string saved = File.ReadAllText(Path.Combine(folder, "saved.icf"));
                    // \s* lets any whitespace or line breaks stand between the tags; "UnsedIndex"
                    // is spelled as the saved file spells it.
                    Assert.Matches(@"<UnsedIndex>\s*<IndexID>9</IndexID>", saved);
                    // Index 2, which the definition has, is still saved as an ordinary index.
                    Assert.Matches(@"<Index>\s*<IndexID>2</IndexID>", saved);
                }
                finally
                {
                    // The client is closed in finally, before the using disposes the device it is
                    // connected to.
                    _client.Close();
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void DataLogModuleReachingPastTheFileIsRefused()
        {
            byte[] file = { 0x00, 0x01, 0, 0, 0, 0, 0, 0, 0x01, 0x00, 0x00, 0x00 };
            Assert.Equal(MsgStatus.ACK_OK, _client.ExecuteCommand(new WriteFile(new byte[] { 0x01, 0x80 }, GlobalConstants.REQUESTER_ID, file.Length, file)));
            ConfigurationModel model = DataClientSingleton.Instance.GetOnlineConfigModel();

            // ThrowsAny accepts any exception type, so only the InnerException type is pinned
            // down.
            Exception e = Assert.ThrowsAny<Exception>(() => model.GetDataLogBaseModel("DLS_MAIN", "EVT_LOG"));
            Assert.IsType<InvalidDataException>(e.InnerException);
        }

        [Fact]
        public void BstStoredConfigurationsAndMissionsAreListed()
        {
            _client.Close();
            using (Device bst = Device.Load(Path.Combine(Folder, "bst.dev")).Start(0))
            {
                ConnectTo(bst);
                // The defined missions are populated before any BST configuration or mission list
                // is read.
                ConfigurationManagerSingleton.Instance.PopulateDefinedMissions();

                // The nested Single calls require exactly one configuration list holding exactly
                // one stored file.
                BSTFileInfo stored = Assert.Single(Assert.Single(DataClientSingleton.Instance.GetBSTConfigurationList()).FileInfoList);
                Assert.Equal("DAM", stored.DeviceType);
                Assert.Equal("DA0001234", stored.DeviceSerialNumber);
                ConfigurationModel model = DataClientSingleton.Instance.GetBSTConfigModel(stored);
                Assert.Equal(ModelCreationMode.BST, model.CreationMode);
                Parameter openTorque;
                Node(model, "P_OPEN_TORQUE", out openTorque);
                // In a BST model the byte is compared through Value, not through IndexReference as
                // in the online test.
                Assert.Equal((byte)0x55, openTorque.Value);
                // A stored configuration is a whole one: each of its views opens.
                foreach (string view in new[] { "CS_DA_NODE_LIMITS", "CS_DA_NODE_CONTROL", "CS_DA_NODE_STATUS", "CS_DA_NODE_BLUETOOTH" })
                {
                    // Controls are built and cached under the key "bst".
                    Assert.NotNull(UIBuilder.UIBuilderSingleton.Instance.GetConfigControl("bst", model, NodeLevel.Level_2, view).GetParameterGroupsControl());
                }
                // Clears the controls cached under "bst", so no later GetConfigControl call with
                // that key receives them.
                UIBuilder.UIBuilderSingleton.Instance.ClearControlCache("bst");

                ReadOnlyCollection<MissionOperation> missions = ConfigurationManagerSingleton.Instance.GetBSTMissionOperationList();
                // Operations 1 and 6 are listed, in that order, and none of them has a file type.
                Assert.Equal(new ushort[] { 1, 6 }, missions.Select(m => m.OperationID));
                Assert.All(missions, m => Assert.Equal(BSTFileType.NONE, m.FileType));
                // missions[1] is operation 6: three commands and the MODIFY permission.
                Assert.Equal(3, missions[1].Commands.Count);
                Assert.Equal(MissionExecutionPermission.MODIFY, missions[1].Permission);
                _client.Close();
            }

            // A mission file the BST refuses to read is a failure, not a BST without missions.
            using (Device bst = new Device(new StringReader(File.ReadAllText(Path.Combine(Folder, "bst.dev")).Replace("file 0706 =", "file 0799 ="))).Start(0))
            {
                ConnectTo(bst);
                Exception e = Assert.ThrowsAny<Exception>(() => ConfigurationManagerSingleton.Instance.GetBSTMissionOperationList());
                // The reading command's failure must surface as the inner exception, not as an
                // empty mission list.
                Assert.IsType<CommandFailedException>(e.InnerException);
                _client.Close();
            }
        }

        [Fact]
        public void ConfigurationMissionRecordsTheCrcOfTheDataItUploads()
        {
            _client.Close();
            using (Device bst = Device.Load(Path.Combine(Folder, "bst.dev")).Start(0))
            {
                ConnectTo(bst);
                ConfigurationManagerSingleton.Instance.PopulateDefinedMissions();
                // As SetUpMissionForm adds "Upload configuration": the definition's read-only and dynamic indexes are left out.
                ConfigurationModel definition = ConfigurationModelParseUtil.GetConfigurationModel(0x21, 101);
                // Operation 3 is added with the sample DAM_101.icf, leaving out the indexes the
                // definition reports as read-only or dynamic.
                BSTConfigurationHandlerSingleton.Instance.AddOperation(3, new byte[] { 0x21 }, definition.GetReadonly_dynamic_File_Object_Indices(definition.GetDataModel().ObjectCollection),
                    Path.Combine(Folder, "SampleData", "DAM_101.icf"), "DA0009999", "abc", false);

                // The upload command's type is not named here, so its FileID and FileCRC
                // properties are read by reflection.
                object upload = ConfigurationManagerSingleton.Instance.GetBSTMissionOperationList().Single(m => m.OperationID == 3).Commands.Last();
                // FileID is written as two bytes to index 4 of object 0x0700, and object 0x0704 is
                // then read; the bytes after its first four are the data checked.
                Assert.Equal(MsgStatus.ACK_OK, _client.ExecuteCommand(new WriteIndex(new byte[] { 0x07, 0x00 }, 4, 2, CustomBitConverter.GetBytes((ushort)upload.GetType().GetProperty("FileID").GetValue(upload)))));
                ReadObject uploaded = new ReadObject(new byte[] { 0x07, 0x04 }, GlobalConstants.REQUESTER_ID, 0);
                Assert.Equal(MsgStatus.ACK_OK, _client.ExecuteCommand(uploaded));
                byte[] data = uploaded.ObjectData.Skip(4).ToArray();
                // The Modbus CRC16 is taken over exactly those bytes. BitConverter.GetBytes gives
                // them in machine byte order, and ToUInt16 reads them back in CustomBitConverter's
                // order; FileCRC must equal that value.
                byte[] crc = BitConverter.GetBytes((ushort)new CRC_Modbus().CRC16(data, data.Length));
                Assert.Equal(CustomBitConverter.ToUInt16(crc, 0), upload.GetType().GetProperty("FileCRC").GetValue(upload));
                _client.Close();
            }
        }

        [Fact]
        public void BstStoredConfigurationLongerThan32KBOpens()
        {
            _client.Close();
            // 4200 copies of an 8-byte data line add 33,600 bytes, more than 32 KB (32,768).
            string padding = string.Concat(Enumerable.Repeat("\n    01 10 03 04 1A 2B 3C 4D", 4200));
            // Replace pads every occurrence of that line, not just the first.
            string text = File.ReadAllText(Path.Combine(Folder, "bst.dev")).Replace("    01 10 03 04 1A 2B 3C 4D\n", "    01 10 03 04 1A 2B 3C 4D" + padding + "\n");
            using (Device bst = new Device(new StringReader(text)).Start(0))
            {
                ConnectTo(bst);
                ConfigurationManagerSingleton.Instance.PopulateDefinedMissions();

                BSTFileInfo stored = Assert.Single(Assert.Single(DataClientSingleton.Instance.GetBSTConfigurationList()).FileInfoList);
                Parameter openTorque;
                Node(DataClientSingleton.Instance.GetBSTConfigModel(stored), "P_OPEN_TORQUE", out openTorque);
                Assert.Equal((byte)0x55, openTorque.Value);
                _client.Close();
            }
        }

        /// <summary>
        /// Checks five logs: event, settings, generic and misc logs under DLS_MAIN, and the
        /// Bluetooth log under DLS_BLUETOOTH. Each is cast to its model type, so a wrong type
        /// throws InvalidCastException.
        /// </summary>
        private static void CheckDataLogs(ConfigurationModel model)
        {
            var events = (EventDataLoggerBaseModel)model.GetDataLogBaseModel("DLS_MAIN", "EVT_LOG");
            Assert.Equal(DataLoggerType.Event, events.DataLogEntry.LogType);
            // Only the first byte of each record returned for these arguments is compared.
            Assert.Equal(new byte[] { 10, 100, 90, 0, 0, 0 }, events.FieldDataProvider.GetFieldData(1, 8).Select(r => r[0]));

            var settings = (SettingsDataLoggerBaseModel)model.GetDataLogBaseModel("DLS_MAIN", "DL_SETTINGS_LOG");
            Assert.Equal(DataLoggerType.Settings, settings.DataLogEntry.LogType);
            Assert.Equal(new byte[] { 0x50, 0x46, 0x01 }, settings.FieldDataProvider.GetFieldData(2, 31).Select(r => r[0]));

            var generic = (GenericDataLoggerBaseModel)model.GetDataLogBaseModel("DLS_MAIN", "DL_TORQUE_PROFILE");
            Assert.Equal(DataLoggerType.Generic, generic.DataLogEntry.LogType);
            Assert.NotNull(generic.ViewModel.GraphInstance2);
            // The torque profile must yield 101 records.
            Assert.Equal(101, generic.FieldDataProvider.GetFieldData(3, 21).Count);

            var misc = (MiscAndMaintenanceDataLoggerBaseModel)model.GetDataLogBaseModel("DLS_MAIN", "DL_MAINTENANCE_LOG");
            Assert.Equal(DataLoggerType.MiscData, misc.DataLogEntry.LogType);
            DataLogField starts = misc.GetDataLogRef("TOTAL_STARTS");
            // The field decodes the first record, and Convert.ToInt64 makes the comparison
            // independent of the field's numeric type.
            starts.SetValue(misc.FieldDataProvider.GetFieldData(6, 50)[0]);
            Assert.Equal(1234L, Convert.ToInt64(starts.Value));

            var bluetooth = model.GetDataLogBaseModel("DLS_BLUETOOTH", "DL_BLUETOOTH_LOG");
            Assert.Equal(DataLoggerType.Bluetooth, bluetooth.DataLogEntry.LogType);
            // The whole first record of the Bluetooth log is compared, not just its first byte.
            Assert.Equal(new byte[] { 0, 0, 1, 0x2C }, bluetooth.FieldDataProvider.GetFieldData(4, 37)[0]);
        }
    }
}
