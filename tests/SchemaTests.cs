/*
 * Checks the readers and writers for the program's four schema-based file kinds against sample
 * files: actuator definitions through ADFDataProvider, configurations (.icf) through
 * ACFDataProvider, data logs through DLFDataProvider and mission files through MDFDataProvider.
 * Each test reads or builds a document and asserts on the generated members that the program
 * navigates. Several tests then corrupt a copy with a plain string replacement and expect
 * SchemaValidationFailedException. Each test instance gets its own temporary folder, created in
 * the constructor and deleted recursively in Dispose, so written files never meet between tests.
 */
using System;
using System.IO;
using System.Linq;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Schema.ACFSchema;
using Dorrero.InsightII.Schema.ADFSchema;
using Dorrero.InsightII.Schema.DLFSchema;
using Dorrero.InsightII.Schema.MDFSchema;
using Xunit;

namespace Dorrero.InsightII.Tests
{
    /// <summary>
    /// xUnit creates a new instance for every test and theory case, so the constructor and Dispose
    /// bracket each one with a fresh folder.
    /// </summary>
    public class SchemaTests : IDisposable
    {
        /// <summary>
        /// Resolved from the app domain's base directory, so the SampleData folder has to be copied
        /// next to the test assembly.
        /// </summary>
        private static readonly string SampleData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleData");
        /// <summary>
        /// The shared sample configuration, read both directly and as the source of corrupted
        /// copies.
        /// </summary>
        private static readonly string SampleIcf = Path.Combine(SampleData, "DAM_101.icf");
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, which keeps the name unique per
        /// instance; the folder itself is only created by the constructor.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "SchemaTests" + Guid.NewGuid().ToString("N"));

        public SchemaTests()
        {
            // Must exist before WriteFile or any save, or the writes throw.
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // The recursive flag removes everything the test wrote, including saved and broken
            // files.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Overwrites any file of that name and returns the full path for the providers; theory
        /// cases reuse names safely because each runs in its own folder.
        /// </summary>
        private string WriteFile(string name, string content)
        {
            string path = Path.Combine(_folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void SampleDefinitionReadsWithTheMembersTheParserUses()
        {
            // Reads the whole sample definition; every assertion below walks the returned object
            // tree by fixed positions, so reordering the sample file breaks them.
            Actuator actuator = ADFDataProvider.GetADFData(Path.Combine(SampleData, "DAM_101.adf"));

            Assert.Equal(33, actuator.DeviceInfo.DeviceTypeDesc.DeviceTypeCode);
            Assert.Equal(101u, actuator.DeviceInfo.DeviceTypeDesc.SwVersion);
            Assert.Equal("SERIAL_NO", actuator.DeviceInfo.SerialNo.IndexReference);
            // BitConverter.ToString gives "07-FC" for the bytes 0x07, 0xFC, and removing the
            // hyphens gives "07FC", so asset IDs compare as plain hex strings in file order.
            Assert.Equal(new[] { "07FC", "0900" }, actuator.DataDefinition.AssetCollection.Select(a => BitConverter.ToString(a.ID).Replace("-", "")));
            ActuatorDataDefinitionAsset main = actuator.DataDefinition.AssetCollection[0];
            Assert.Equal(new byte[] { 0x01, 0x80 }, main.DataLoggerFileID);
            // An absent optional element reads back as a null array, not an empty one.
            Assert.Null(actuator.DataDefinition.AssetCollection[1].FirmwareUpgradeFileID);
            // First file, fourth object, first index of the main asset.
            ActuatorDataDefinitionAssetFileObjectIndex position = main.FileCollection[0].ObjectCollection[3].IndexCollection[0];
            Assert.Equal("POSITION", position.NAME);
            // The choice enum names which XML element filled Item; with IsDynamic the Item holds a
            // bool, asserted true next.
            Assert.Equal(ItemChoiceType.IsDynamic, position.IndexBehaviour.ItemElementName);
            Assert.True(position.IndexBehaviour.Item);
            // DataType.Item is untyped and must be cast to the unsigned integer variant before its
            // constraint range can be read.
            Assert.Equal(100, ((DataTypeUnsignedIntegerDataType)position.DataType.Item).Constraints.Item.Max);

            ActuatorUIDefinitionConfigNodeLevel1 root = actuator.UIDefinition.ConfigNodeLevel1;
            Assert.Equal(UserLoginLevel.Read, root.ConfigNodeContents.Permission);
            ParameterGroupCollection control = root.ConfigNodeLevel2[1].ConfigNodeContents.ParameterGroupCollection;
            ParameterGroupCollectionParameterGroupParameter pressure = control.ParameterGroup[2].ParameterCollection[2];
            // The Specified flag tells whether the optional scaling factor was present; the other
            // parameter checked below has it false.
            Assert.True(pressure.ScalingFactorSpecified);
            Assert.Equal(MetricUnitSuffix.Bar, pressure.ParameterSuffixString.Item);
            Assert.IsType<ParameterGroupCollectionParameterGroupParameterAdditionalConstraintsRange>(pressure.AdditionalConstraints.Item);
            Assert.False(control.ParameterGroup[0].ParameterCollection[0].ScalingFactorSpecified);
            // Two separate choice enums tell a target given by plain index reference apart from a
            // boolean index reference.
            Assert.Equal(ItemChoiceType2.IndexReference, control.ParamEditorRelations[0].Target.ItemElementName);
            Assert.Equal(ItemChoiceType1.BooleanIndexReference, control.ParameterGroup[1].ParameterCollection[0].IndexReferencing.ItemElementName);

            // Every editor type the UI builder offers appears on some page.
            var editors = root.ConfigNodeLevel2.SelectMany(n => new[] { n.ConfigNodeContents }.Concat((n.ConfigNodeLevel3 ?? new ActuatorUIDefinitionConfigNodeLevel1ConfigNodeLevel2ConfigNodeLevel3[0]).Select(l => l.ConfigNodeContents)))
                .Concat(new[] { root.ConfigNodeContents })
                .SelectMany(c => c.ParameterGroupCollection.ParameterGroup).SelectMany(g => g.ParameterCollection).Select(p => p.ParamEditorType).Distinct();
            // The distinct editor types are drawn from the enum, so a count equal to its member
            // count means none is missing; a null ConfigNodeLevel3 becomes an empty array because
            // SelectMany cannot take null, and only three node levels are searched.
            Assert.Equal(Enum.GetValues(typeof(ParameterGroupCollectionParameterGroupParameterParamEditorType)).Length, editors.Count());

            // The first section carries the main logs and the second the Bluetooth log.
            var sections = root.DataLoggerSectionCollection.DataLoggerSection;
            var logs = sections[0].UIDefinition;
            Assert.Equal(new ushort[] { 7 }, logs.EventLogAvailableDigitalFieldRefIDs);
            Assert.True(logs.EventLog[0].TimeIncorrectBitPositionSpecified);
            Assert.IsType<ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroupAnalogEventReference>(logs.EventLog[0].EventSnapshot.EventParameterGroupCollection[0].Items[2]);
            // AxisBreakup.Item is boxed, and boxed values compare equal only when their types
            // match, so the float here and the ushort below are cast to the exact type each view
            // stores.
            Assert.Equal((float)1, logs.DataLogViewer[0].DataLogView[0].XAxes.XAxis.AxisBreakup.Item);
            Assert.Equal((ushort)23, logs.DataLogViewer[0].DataLogView[1].XAxes.XAxis.AxisBreakup.Item);
            Assert.IsType<BarChartPlot>(logs.DataLogViewer[0].DataLogView[1].PlotType.Item);
            Assert.Equal(3, logs.SettingsLog[0].SettingsParameter.Length);
            Assert.Equal(5, logs.MiscellaneousAndMaintenanceLog[0].DataDefinition.DataEntryCollection.Length);
            // The module ID of the Bluetooth log sits in the second section.
            Assert.Equal(4, sections[1].UIDefinition.BluetoothLog.DataLoggerDetails.ModuleID);
        }

        // The parser turns these schema enums into the Interfaces enums by name (Enum.Parse), and
        // ADF "Read" stands for LoginLevel.Viewer.
        [Theory]
        [InlineData(typeof(ParameterGroupCollectionParameterGroupParameterParamEditorType), typeof(ParamEditorType))]
        [InlineData(typeof(MetricUnitSuffix), typeof(MetricUnit))]
        [InlineData(typeof(NeutralUnitSuffix), typeof(NeutralUnit))]
        [InlineData(typeof(ChartMarkerStyle), typeof(MarkerStyle))]
        [InlineData(typeof(GenericGraphYAxisPlotFieldColor), typeof(FieldColor))]
        [InlineData(typeof(ConfigNodeContentsExtraDisplayConfigNodeDisplayStyle), typeof(DisplayStyle))]
        [InlineData(typeof(ConfigNodeContentsExtraDisplayConfigNodeDisplayUIType), typeof(DisplayUIType))]
        [InlineData(typeof(ParameterGroupCollectionEditorRelationOnPrimaryParameterValueActionOnTargetSection), typeof(EditorAction))]
        [InlineData(typeof(UserLoginLevel), typeof(LoginLevel))]
        public void SchemaEnumNamesConvertByNameToTheInterfacesEnums(Type schemaEnum, Type interfacesEnum)
        {
            // "Read" is skipped because it has no member of the same name and stands for Viewer;
            // Enum.IsDefined with a string checks for a case-sensitive name match, and the name is
            // passed as the message to show which one fails.
            foreach (string name in Enum.GetNames(schemaEnum).Where(n => n != "Read"))
            {
                Assert.True(Enum.IsDefined(interfacesEnum, name), name);
            }
        }

        /// <summary>
        /// The three breakages are a non-numeric type code, an editor type outside the enum and a
        /// document missing its closing root tag; each good string must occur in the sample, or
        /// Replace changes nothing and no exception is thrown.
        /// </summary>
        [Theory]
        [InlineData("<DeviceTypeCode>33</DeviceTypeCode>", "<DeviceTypeCode>xx</DeviceTypeCode>")]
        [InlineData("ParamEditorType=\"Slider\"", "ParamEditorType=\"Knob\"")]
        [InlineData("</Actuator>", "")]
        public void BrokenDefinitionIsRefusedWithTheReasonInside(string good, string broken)
        {
            // Written under the temp folder, so the shared sample stays intact.
            string path = WriteFile("broken.adf", File.ReadAllText(Path.Combine(SampleData, "DAM_101.adf")).Replace(good, broken));

            // The program lists such a file as an InvalidAdfNotification made of the file name
            // and the inner exception's message.
            SchemaValidationFailedException e = Assert.Throws<SchemaValidationFailedException>(() => ADFDataProvider.ValidateADF(path));
            // FileName carries the exact path passed in.
            Assert.Equal(path, e.FileName);
            Assert.False(string.IsNullOrEmpty(e.InnerException.Message));
            // GetADFData validates as well and refuses the same file with the same exception type.
            Assert.Throws<SchemaValidationFailedException>(() => ADFDataProvider.GetADFData(path));
        }

        [Fact]
        public void SampleConfigurationReadsAndWritesBack()
        {
            // The header's type code and version match those of the sample definition.
            Header header = ACFDataProvider.GetHeaderData(SampleIcf);
            Assert.Equal(33, header.DeviceTypeCode);
            Assert.Equal(101u, header.SwVersion);

            // Items is an object array, so each entry has to be cast to its file or object class.
            ActuatorConfigurationData data = ACFDataProvider.GetConfigurationData(SampleIcf);
            Assert.Equal(2, data.Items.Length);
            ActuatorConfigurationDataFile file = (ActuatorConfigurationDataFile)data.Items[0];
            Assert.Equal(new byte[] { 0x01, 0x02 }, file.CalibrationFileID);
            ActuatorConfigurationDataFileObject limits = (ActuatorConfigurationDataFileObject)file.Items[1];
            // The hex text "03E8" in the file becomes the two bytes 0x03, 0xE8.
            Assert.Equal(new byte[] { 0x03, 0xE8 }, limits.Indices.Items[3].Value);
            // ItemsElementName runs parallel to Items and names the element each entry was read
            // from.
            Assert.Equal(ItemsChoiceType.Index, limits.Indices.ItemsElementName[3]);

            // What the program saves for indices, objects and files the definition does not know.
            limits.Indices.ItemsElementName[3] = ItemsChoiceType.UnsedIndex;
            UnusedObject unknownObject = new UnusedObject { ObjectID = new byte[] { 0x01, 0x90 }, Indices = new[] { new Index { IndexID = 4, Value = new byte[] { 0xAB } } } };
            // Arrays are of fixed size, so a new array is built; the file held four entries, so
            // the unknown object lands at index 4.
            file.Items = file.Items.Concat(new object[] { unknownObject }).ToArray();
            // The unused file becomes the third top-level entry and reuses the same unknown object
            // as its unidentified object.
            data.Items = data.Items.Concat(new object[] { new ActuatorConfigurationDataUnusedFile { FileID = new byte[] { 0x03, 0x00 }, CalibrationFileID = new byte[] { 0x01, 0x01 }, UnidentifiedObject = new[] { unknownObject } } }).ToArray();
            string saved = Path.Combine(_folder, "saved.icf");
            // Saving to a separate file leaves the sample untouched.
            ACFDataProvider.SaveConfigurationData(saved, data);

            // Reading back goes through validation again, so the saved output must conform to the
            // schema.
            ActuatorConfigurationData again = ACFDataProvider.GetConfigurationData(saved);
            ActuatorConfigurationDataFile savedFile = (ActuatorConfigurationDataFile)again.Items[0];
            ActuatorConfigurationDataFileObject savedLimits = (ActuatorConfigurationDataFileObject)savedFile.Items[1];
            Assert.Equal(ItemsChoiceType.UnsedIndex, savedLimits.Indices.ItemsElementName[3]);
            Assert.Equal(new byte[] { 0x03, 0xE8 }, savedLimits.Indices.Items[3].Value);
            Assert.Equal(new byte[] { 0xAB }, ((UnusedObject)savedFile.Items[4]).Indices[0].Value);
            Assert.Equal(new byte[] { 0x03, 0x00 }, ((ActuatorConfigurationDataUnusedFile)again.Items[2]).FileID);
            // The header survives the round trip through the saved file.
            Assert.Equal(101u, ACFDataProvider.GetHeaderData(saved).SwVersion);
        }

        /// <summary>
        /// A non-hex digit in a value, a missing SwVersion element and a missing ObjectID element
        /// must each fail the schema.
        /// </summary>
        [Theory]
        [InlineData("<Value>03E8</Value>", "<Value>3E8G</Value>")]
        [InlineData("<SwVersion>101</SwVersion>", "")]
        [InlineData("<ObjectID>0110</ObjectID>", "")]
        public void ConfigurationFailingTheSchemaIsRefused(string good, string broken)
        {
            string path = WriteFile("broken.icf", File.ReadAllText(SampleIcf).Replace(good, broken));

            // The full read and the header-only read both refuse the file.
            Assert.Throws<SchemaValidationFailedException>(() => ACFDataProvider.GetConfigurationData(path));
            Assert.Throws<SchemaValidationFailedException>(() => ACFDataProvider.GetHeaderData(path));
        }

        [Fact]
        public void DataLogsAreSavedAndReadBackAndABrokenFileIsRefused()
        {
            // A data log with one logger, one module, one block and two rows, built in memory.
            AssetDataLoggers loggers = new AssetDataLoggers
            {
                DataLogger = new[] { new AssetDataLoggersDataLogger
                {
                    AssetID = new byte[] { 0x07, 0xFC }, FileID = new byte[] { 0x01, 0x80 },
                    Header = new AssetDataLoggersDataLoggerHeader { DeviceTypeCode = 33, SwVersion = 101, TickTimeDataLogDownload = 4000, MachineTimeDataLogDownload = new DateTime(2024, 5, 6, 7, 8, 9) },
                    DataLoggerModule = new[] { new AssetDataLoggersDataLoggerDataLoggerModule
                    {
                        ID = new byte[] { 0, 1 }, Version = new byte[] { 0, 2 },
                        DataBlock = new[] { new AssetDataLoggersDataLoggerDataLoggerModuleDataBlock
                        {
                            ID = new byte[] { 0, 7 },
                            Row = new[] { new AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow { Data = new byte[] { 0, 0, 0, 5 } }, new AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow { Data = new byte[] { 0, 0, 0, 1 } } }
                        } }
                    } }
                } }
            };
            // The braces are literal characters of the file name.
            string path = Path.Combine(_folder, "DAM_101_{638506661890000000}.dlf");
            // Saving, then reading back through the same provider.
            DLFDataProvider.SaveDataLoggerData(path, loggers);

            // Single also asserts that exactly one logger came back.
            AssetDataLoggersDataLogger read = DLFDataProvider.GetDataLoggerData(path).DataLogger.Single();
            Assert.Equal(new byte[] { 0x07, 0xFC }, read.AssetID);
            Assert.Equal(4000u, read.Header.TickTimeDataLogDownload);
            // The download time has to round-trip exactly, to the second.
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), read.Header.MachineTimeDataLogDownload);
            Assert.Equal(new byte[] { 0, 0, 0, 1 }, read.DataLoggerModule[0].DataBlock[0].Row[1].Data);

            // Rewrites the saved file in place without its header's SwVersion element.
            File.WriteAllText(path, File.ReadAllText(path).Replace("<SwVersion>101</SwVersion>", ""));
            SchemaValidationFailedException e = Assert.Throws<SchemaValidationFailedException>(() => DLFDataProvider.GetDataLoggerData(path));
            // The inner exception carries the validator's reason.
            Assert.NotNull(e.InnerException);
        }

        [Fact]
        public void SampleMissionsReadAndABrokenOneIsRefused()
        {
            string missions = Path.Combine(SampleData, "Missions.msf");
            // Throws on an invalid file; the sample must pass with no exception.
            MDFDataProvider.ValidateMDF(missions);
            BSTMissionOperation[] operations = MDFDataProvider.GetBSTData(missions).MissionOperations;

            // Operation IDs run 1 to 7 in file order.
            Assert.Equal(Enumerable.Range(1, 7).Select(i => (ushort)i), operations.Select(o => o.OperationID));
            // An absent optional file type shows as a false Specified flag, whatever
            // ExpectedFileType then holds.
            Assert.False(operations[0].ExpectedFileTypeSpecified);
            Assert.True(operations[2].ExpectedFileTypeSpecified);
            Assert.Equal(MissionFileType.CONFIG, operations[2].ExpectedFileType);
            Assert.Equal(BSTMissionOperationMissionExecutionPermission.DORRERO, operations[3].MissionExecutionPermission);
            // CommandDetails.Item holds the command-specific class, which must be cast before its
            // fields can be read.
            Assert.Equal(MissionFileType.DATALOG, ((BSTMissionOperationMission_CommandCommandDetailsCMD_ReadFileDoubleIndirect)operations[1].MissionCommands[0].CommandDetails.Item).FileType);
            Assert.Equal(20u, ((BSTMissionOperationMission_CommandCommandDetailsCMD_Wait)operations[3].MissionCommands[1].CommandDetails.Item).Delay);
            // DefinedMissions iterates the commands without a null check.
            Assert.Empty(operations[6].MissionCommands);

            // Every "CMD_Wait" becomes an element name the schema does not know.
            string broken = WriteFile("Missions.msf", File.ReadAllText(missions).Replace("CMD_Wait", "CMD_Sleep"));
            Assert.Throws<SchemaValidationFailedException>(() => MDFDataProvider.ValidateMDF(broken));
        }
    }
}
