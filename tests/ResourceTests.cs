using System;
using Dorrero.InsightII.ActuatorResources;
using Dorrero.InsightII.Interfaces;
using Dorrero.Resources;
using Xunit;
using AppResources = Dorrero.InsightII.Resources.AppResources;

namespace Dorrero.InsightII.Tests
{
    /// <summary>The resource values that program logic reads, as their callers read them.</summary>
    public class ResourceTests
    {
        [Fact]
        public void EveryLoginLevelHasItsUpperCaseKey()
        {
            // MainForm (connecting, login levels, export and drag and drop): ResourceUtility.GetResource(level.ToString().Trim().ToUpper()).
            foreach (LoginLevel level in Enum.GetValues(typeof(LoginLevel)))
            {
                string name = ResourceUtility.GetResource(level.ToString().Trim().ToUpper());
                Assert.DoesNotContain("Error Message not found", name);
            }
            Assert.StartsWith("Error Message not found", ResourceUtility.GetResource("NO_SUCH_KEY"));
        }

        [Fact]
        public void DeviceAndTreeNamesMatchTheirComparisons()
        {
            // MainForm's discovery: the first 3 characters of a Bluetooth name are compared with BST_NAME.
            Assert.Equal("BST", CommonAppResources.BST_NAME);
            // Firmware headers hold the device type in 5 characters (FirmwareManager.ParseFirmwareHeader).
            Assert.InRange(CommonAppResources.BST_FIRMWARE_IDENTIFIER.Length, 1, 5);
            Assert.InRange(CommonAppResources.BST_ESP32_MODEM_FIRMWARE_IDENTIFIER.Length, 1, 5);
            // MainForm's drag and drop: a drop target lies under OFFLINE\ACTUATORS or is the OFFLINE root node.
            Assert.Equal(CommonAppResources.TREE_NODE_OFFLINE + "\\" + CommonAppResources.TREE_NODE_ACTUATORS,
                CommonAppResources.OFFLINE_NODE.ToUpper() + "\\" + CommonAppResources.ACTUATORS_NODE);
            Assert.Equal(".icf", CommonAppResources.ACF_FILE_EXTENSION);
        }

        [Fact]
        public void FormatStringsTakeTheirCallersArguments()
        {
            Assert.Contains("3", string.Format(CommonAppResources.REC_VALUE_NOT_IN_RANGE, 1, 2, 3));
            Assert.Contains("b", string.Format(CommonAppResources.WARNING_TO_DISCONNECT_CURRENTLY_CONNECTED_DEVICE, "a", "b"));
            Assert.Contains("b", string.Format(CommonAppResources.DATA_LOG_FIELD_NOT_FOUND, "a", "b"));
            // Called with one and with two arguments.
            Assert.Contains("a", string.Format(CommonAppResources.FIRMWARE_UPLOAD_NO_ACCESS, "a"));
            Assert.Contains("a", string.Format(CommonAppResources.CONFIG_HEADER_RETREIVE_FAILED, "a"));
            // Passed through string.Format with no argument (MainForm's saving, printing and uploads).
            Assert.Equal(CommonAppResources.CONFIRM_DISCARD, string.Format(CommonAppResources.CONFIRM_DISCARD));
            Assert.Equal(CommonAppResources.UPLOAD_FIRMWARE_SUCCESS, string.Format(CommonAppResources.UPLOAD_FIRMWARE_SUCCESS));
            Assert.Contains("a", string.Format(AppResources.STATUS_INSIGHTII_LOGIN_HEADER, "a"));
        }

        [Fact]
        public void UnknownActuatorKeyGivesNull()
        {
            // ConfigurationModelParseUtil falls back to the ADF text when the lookup returns null.
            Assert.Null(CulturSpecificUtility.GetResource("NO_SUCH_KEY", null));
        }
    }
}
