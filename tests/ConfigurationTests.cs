/*
 * Checks configuration models opened from a copy of the sample configuration file, going through
 * the shared DataClientSingleton. The constructor first has the singleton read the definition
 * list, then copies the sample file into a new temporary folder, so every test edits its own file.
 * Dispose restores the metric unit system and deletes that folder. The unit system is a static
 * global and the singleton is shared, so any test that changes either must leave them as the next
 * test expects them.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.ConfigurationBlocks;
using Dorrero.InsightII.DataClient.Exceptions;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Xunit;

namespace Dorrero.InsightII.Tests
{
    /// <summary>
    /// Configuration models of the sample configuration (definitions from the ADF store the build
    /// lays) through DataClientSingleton, as the program calls it; each test works on a copy.
    /// </summary>
    [Collection("Device stand-in")]
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// The SampleData folder beside the test assembly; the assembly's CodeBase URI is turned
        /// into a local file path first.
        /// </summary>
        private static readonly string SampleData = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ConfigurationTests).Assembly.CodeBase).LocalPath), "SampleData");
        /// <summary>
        /// A GUID in "N" form (32 hex digits, no hyphens) makes each test instance's folder unique,
        /// so tests never share or overwrite one another's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "configuration-" + Guid.NewGuid().ToString("N"));
        private readonly string _icf;

        public ConfigurationTests()
        {
            ReadOnlyCollection<InvalidAdfNotification> invalid;
            // Reads the definition store into the singleton before any configuration is opened;
            // the list of invalid definitions is not used here.
            DataClientSingleton.Instance.GetADFList(out invalid);
            Directory.CreateDirectory(_folder);
            _icf = Path.Combine(_folder, "sample.icf");
            File.Copy(Path.Combine(SampleData, "DAM_101.icf"), _icf);
        }

        public void Dispose()
        {
            // CURRENT_APPLICATION_UNIT_SYSTEM is static; without this reset, a test that ends in
            // Imperial would change what later tests read.
            GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM = UnitSystem.Metric;
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Keeps only the parameter that DataClientTests.Node hands back through its out argument
        /// and drops the node it returns.
        /// </summary>
        private static Parameter Find(ConfigurationModel model, string parameterID)
        {
            Parameter parameter;
            DataClientTests.Node(model, parameterID, out parameter);
            return parameter;
        }

        [Fact]
        public void SampleConfigurationOpensWithItsValues()
        {
            ConfigurationModel model = DataClientSingleton.Instance.GetOfflineConfigModel(_icf);

            Assert.Equal(ModelCreationMode.Offline, model.CreationMode);
            // The torque is stored as a byte, so it is compared with (byte)80; a boxed int 80
            // would not be equal to it.
            Assert.Equal((byte)80, Find(model, "P_OPEN_TORQUE").Value);
            Assert.Equal("VALVE-101", Find(model, "P_VALVE_TAG").Value);
        }

        [Fact]
        public void SavedConfigurationOpensWithTheEdit()
        {
            ConfigurationModel model = DataClientSingleton.Instance.GetOfflineConfigModel(_icf);
            Parameter closeTorque;
            ConfigurationNode node = DataClientTests.Node(model, "P_CLOSE_TORQUE", out closeTorque);
            // The edit marks the parameter dirty; the steps below show that it stays that way
            // until an update succeeds.
            closeTorque.Value = 75;
            // A save that fails keeps the edit for the next one.
            File.Move(_icf, _icf + ".away");
            // With the file moved away, the update throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => DataClientSingleton.Instance.UpdateConfigModel(model, node));
            File.Move(_icf + ".away", _icf);
            // After the failed update the edit is still pending, so the second update below has
            // something to write.
            Assert.True(closeTorque.IsDirty);
            DataClientSingleton.Instance.UpdateConfigModel(model, node);

            string saved = Path.Combine(_folder, "saved.icf");
            // Saving to a new path and reopening that file shows the value 75 was written, not
            // only held in memory.
            DataClientSingleton.Instance.SaveConfigModel(saved, model);

            Assert.Equal((byte)75, Find(DataClientSingleton.Instance.GetOfflineConfigModel(saved), "P_CLOSE_TORQUE").Value);
        }

        [Fact]
        public void UnitSystemToggleConvertsMetricParameters()
        {
            ConfigurationModel model = DataClientSingleton.Instance.GetOfflineConfigModel(_icf);
            Parameter pressure = Find(model, "P_SUPPLY_PRESSURE");
            Parameter temperature = Find(model, "P_MOTOR_TEMP_LIMIT");
            Parameter torque = Find(model, "P_OPEN_TORQUE");

            GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM = UnitSystem.Imperial;
            // The toggle reads the global set just above, so the global must be set before the
            // call. Pressure 10 becomes 145.04 psi, temperature 90 °C becomes 90 × 9/5 + 32 = 194
            // °F, and torque 80 stays 80 because it has no unit to convert.
            model.ToggleDisplayValueForUnitSystem();
            Assert.Equal(145.04, Convert.ToDouble(pressure.Value), 1);
            Assert.Equal(194.0, Convert.ToDouble(temperature.Value), 1);
            Assert.Equal(80.0, Convert.ToDouble(torque.Value));
            // The raw value is set in metric: 100 °C is shown as 100 × 9/5 + 32 = 212 °F, so the
            // displayed value follows the raw value through the conversion.
            temperature.IndexReference.SetValue(new byte[] { 100 });
            Assert.Equal(212.0, Convert.ToDouble(temperature.Value), 1);

            GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM = UnitSystem.Metric;
            // Switching back shows the raw metric values again: pressure 10 and the temperature
            // 100 written above.
            model.ToggleDisplayValueForUnitSystem();
            Assert.Equal(10.0, Convert.ToDouble(pressure.Value), 1);
            Assert.Equal(100.0, Convert.ToDouble(temperature.Value), 1);
        }

        [Fact]
        public void ValueOutsideItsConstraintIsRefused()
        {
            ConfigurationModel model = DataClientSingleton.Instance.GetOfflineConfigModel(_icf);
            Parameter openTorque = Find(model, "P_OPEN_TORQUE");

            // The constraint rejects 120 when it is validated directly.
            Assert.Throws<ConstraintFailedException>(() => openTorque.Constraint.Validate(120));
            // Assigning the same value through Value raises nothing here, but it leaves 80 in
            // place and does not mark the parameter dirty.
            openTorque.Value = 120;
            Assert.Equal((byte)80, openTorque.Value);
            Assert.False(openTorque.IsDirty);
        }

        [Fact]
        public void IntegerEnumOnAComboBoxIsKept()
        {
            string adf = File.ReadAllText(Path.Combine(SampleData, "DAM_101.adf"));
            string combo = Path.Combine(_folder, "combo.adf");
            // The search text includes the newline and the exact indentation of the sample file;
            // if they differ, nothing is replaced and the editor stays RadioGroup.
            File.WriteAllText(combo, adf.Replace("ParamEditorType=\"RadioGroup\">\n                  <CS_DISPLAY_NAME_ID Key=\"P_ESD_ACTION\"",
                "ParamEditorType=\"ComboBox\">\n                  <CS_DISPLAY_NAME_ID Key=\"P_ESD_ACTION\""));
            // The edited definition is parsed directly into a data model and then into a node
            // hierarchy, without going through the singleton.
            Schema.ADFSchema.Actuator actuator = Schema.ADFSchema.ADFDataProvider.GetADFData(combo);
            DataModel dataModel;
            ConfigurationModelParseUtil.ExtractDataModel(actuator, out dataModel);
            ConfigurationLevel1Node root;
            ConfigurationModelParseUtil.CreateConfigurationHierarchy(dataModel, actuator, out root);

            // Flattens every level-2 node's parameter groups; Single fails unless exactly one
            // parameter has this ID.
            Parameter esdAction = root.ConfigLevel2NodeCollection.SelectMany(n => n.ConfigNode.ParameterGroupsView).SelectMany(g => g).Single(p => p.ParameterID == "P_ESD_ACTION");
            Assert.Equal(ParamEditorType.ComboBox, esdAction.EditorType);
            Assert.IsType<EnumParamConstraint>(esdAction.Constraint);
        }

        [Fact]
        public void ConfigurationOfAnUndefinedDeviceTypeIsReported()
        {
            // Only the copied file is changed, from device type code 33 to 99.
            File.WriteAllText(_icf, File.ReadAllText(_icf).Replace("<DeviceTypeCode>33<", "<DeviceTypeCode>99<"));

            UnknownActuatorTypeException e = Assert.Throws<UnknownActuatorTypeException>(() => DataClientSingleton.Instance.GetOfflineConfigModel(_icf));
            // The exception carries the unknown code as text.
            Assert.Equal("99", e.ActuatorType);
        }

        [Fact]
        public void StoreListsTheSampleDefinitionAndReportsABrokenOne()
        {
            // As the build lays the store: the definition encrypted as CryptoGrapher.DecryptFile reads it.
            byte[] plain = Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(SampleData, "DAM_101.adf")).Replace("</Actuator>", ""));
            // UTF-16 encoding gives two bytes per character; the same bytes serve as both key and
            // IV below.
            byte[] key = new UnicodeEncoding().GetBytes("XXXXXXXX");
            string broken = Path.Combine(GlobalConstants.ADF_STORE_PATH, "Broken_1.eadf");
            using (RijndaelManaged rijndael = new RijndaelManaged())
            {
                // The plaintext has its closing Actuator tag removed, so the file decrypts but
                // does not parse. TransformFinalBlock encrypts the whole buffer in one call,
                // padding included.
                File.WriteAllBytes(broken, rijndael.CreateEncryptor(key, key).TransformFinalBlock(plain, 0, plain.Length));
            }
            try
            {
                // A store read afresh, as the program reads it at start.
                ConfigurationManagerSingleton store = (ConfigurationManagerSingleton)Activator.CreateInstance(typeof(ConfigurationManagerSingleton), true);
                // An instance made through its non-public constructor reads the store afresh,
                // broken file included, rather than reusing the shared singleton's list.
                ReadOnlyCollection<InvalidAdfNotification> invalid;
                // Only the sample is listed, and exactly one invalid entry names the broken file
                // with a non-empty reason.
                Assert.Single(store.GetADFsList(out invalid));
                Assert.Equal(broken, invalid.Single().FileName);
                Assert.False(string.IsNullOrEmpty(invalid.Single().Reason));
            }
            finally
            {
                // Deleting in finally keeps the broken file out of the shared store for later
                // tests, even when an assert above fails.
                File.Delete(broken);
            }

            // The shared singleton's list still holds the single sample definition: type DAM,
            // software version 101.
            ADFMetaData sample = DataClientSingleton.Instance.GetADFList(out _).Single();
            Assert.Equal("DAM", sample.ActuatorType);
            Assert.Equal(101, sample.SoftwareVersion);
        }
    }
}
