using System;
using System.Collections.ObjectModel;
using System.IO;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.Interfaces;
using Xunit;

namespace Dorrero.InsightII.Tests
{
    /// <summary>
    /// Configuration models from the sample definition (ADF store laid by the build) through
    /// DataClientSingleton, as the program calls it.
    /// </summary>
    [Collection("Device stand-in")]
    public class ConfigurationTests
    {
        private static readonly string SampleData = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ConfigurationTests).Assembly.CodeBase).LocalPath), "SampleData");

        public ConfigurationTests()
        {
            ReadOnlyCollection<InvalidAdfNotification> invalid;
            DataClientSingleton.Instance.GetADFList(out invalid);
        }

        [Fact]
        public void SampleConfigurationOpensWithItsValues()
        {
            ConfigurationModel model = DataClientSingleton.Instance.GetOfflineConfigModel(Path.Combine(SampleData, "DAM_101.icf"));

            Assert.Equal(ModelCreationMode.Offline, model.CreationMode);
            Assert.Equal((byte)80, model.GetDataModel().GetIndex("OPEN_TORQUE").Value);
        }
    }
}
