using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorrero.DeviceStandIn;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.FirmwareManager;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.PresentationLayer.UIController;
using Xunit;

namespace Dorrero.InsightII.Tests
{
    /// <summary>
    /// Firmware files opened and uploaded through FirmwareManager as MainForm and its upload dialog
    /// call it, to the device stand-in's bootloader (sample main board: asset 0x07FC, firmware
    /// object 0x01F0, boot code 34).
    /// </summary>
    [Collection("Device stand-in")]
    public class FirmwareTests
    {
        private static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(FirmwareTests).Assembly.CodeBase).LocalPath);
        /// <summary>
        /// The sample firmware file sits in the data folder beside the test assembly.
        /// </summary>
        private static readonly string Sample = Path.Combine(Folder, "data", "DAM_main.fw");

        [Fact]
        public void FirmwareFileShowsItsHeaderAndSuitsOnlyItsAsset()
        {
            FirmwareDetails details = FirmwareManager.FirmwareManager.Instance.OpenFirmware(Sample);

            // The device type field is padded with spaces, so it is trimmed before it is compared.
            Assert.Equal("1", details.DeviceType.Trim());
            Assert.Equal("0042", details.BuildNumber);
            Assert.Equal("00101", details.FirmwareVersion);
            Assert.Equal("20260115", details.DateOfHeader);
            // The file suits device type "1" only; "2" is refused.
            Assert.True(FirmwareManager.FirmwareManager.Instance.IsFirmwareCompatible(Sample, "1"));
            Assert.False(FirmwareManager.FirmwareManager.Instance.IsFirmwareCompatible(Sample, "2"));
        }

        [Fact]
        public void FileWithoutTheHeaderSeparatorsIsRefused()
        {
            string file = Path.Combine(Folder, "no_header.fw");
            // WriteAllText overwrites any file left by an earlier run.
            File.WriteAllText(file, "1    --- 0042 --- 00101 - 20260115 image");

            // The header lacks the separators the parser expects, so the file is invalid,
            // OpenFirmware returns null, and the file suits no device type, not even "1".
            Assert.False(FirmwareManager.FirmwareManager.Instance.IsValidFirmware(file));
            Assert.Null(FirmwareManager.FirmwareManager.Instance.OpenFirmware(file));
            Assert.False(FirmwareManager.FirmwareManager.Instance.IsFirmwareCompatible(file, "1"));
        }

        [Fact]
        public void FirmwareIsUploadedToTheBootloaderWithProgressToTheEnd()
        {
            using (Device device = Device.Load(Path.Combine(Folder, "actuator.dev")).Start(0))
            {
                BluetoothFactory.Devices = device.Name + "@" + device.Port;
                DeviceManagement.SetAvailableDeviceTypes(new[] { "DAM" }.ToList().AsReadOnly());
                BluetoothDeviceInfo deviceInfo = DeviceManagement.DiscoverDevices().Single();
                // The second run checks that a new upload works after the first one completed.
                for (int run = 0; run < 2; run++)
                {
                    // The first upload leaves the device disconnected, so each run connects and
                    // logs in again.
                    Assert.True(DeviceManagement.ConnectDevice(deviceInfo));
                    Assert.True(DeviceManagement.LoginToActuator(LoginLevel.ServiceEngineer, "3333"));

                    List<FirmwareUpdateProgressEventArgs> progress = new List<FirmwareUpdateProgressEventArgs>();
                    // Each event is copied with a new progress-state object, so the recorded Bytes
                    // and TotalBytes stay as they were when the event was raised.
                    OnFirmwareUpdateProgress handler = (sender, e) => progress.Add(new FirmwareUpdateProgressEventArgs(e.Status,
                        e.dialogProgressState == null ? null : new FwUpdateDialogProgressState(0, e.dialogProgressState.Bytes, e.dialogProgressState.TotalBytes)));
                    FirmwareManager.FirmwareManager.Instance.OnFirmwareUpdateProgressEventHandler += handler;
                    FirmwareUpdateUploadStatus result;
                    try
                    {
                        // The security index comes from the login level, and the password is
                        // passed through GeneratePassword, as the login used it.
                        result = FirmwareManager.FirmwareManager.Instance.UpdateFirmware(Sample, deviceInfo, 0x07FC, 0x01F0, FirmwareDeviceType.OTHER, false, 34,
                            DeviceManagement.GetByteLevelIndexFromLoginLevel(LoginLevel.ServiceEngineer), DeviceManagement.GeneratePassword("3333"), true, true);
                    }
                    finally
                    {
                        // Removing the handler in finally keeps this run's handler from also
                        // recording the next run's events.
                        FirmwareManager.FirmwareManager.Instance.OnFirmwareUpdateProgressEventHandler -= handler;
                    }

                    Assert.Equal(FirmwareUpdateUploadStatus.UpdateComplete, result);
                    // A second upload starts from the start, not from the first one's end.
                    Assert.Equal(FirmwareUpdateUploadStatus.Start, progress[0].Status);
                    // Distinct keeps the order in which each status first appeared; Skip(1) drops
                    // the leading Start checked above.
                    FirmwareUpdateUploadStatus[] steps = progress.Select(p => p.Status).Distinct().ToArray();
                    Assert.Equal(new[] { FirmwareUpdateUploadStatus.EnteringBootloader, FirmwareUpdateUploadStatus.SleepingBeforeReconnect,
                        FirmwareUpdateUploadStatus.Reconnecting, FirmwareUpdateUploadStatus.ConfirmBootloaderMode, FirmwareUpdateUploadStatus.WriteFileSize,
                        FirmwareUpdateUploadStatus.ReadMaxPacketSize, FirmwareUpdateUploadStatus.IssueDownloadCommand, FirmwareUpdateUploadStatus.UploadingFirmware,
                        FirmwareUpdateUploadStatus.UpdateComplete }, steps.Skip(1).ToArray());
                    int length = (int)new FileInfo(Sample).Length;
                    FwUpdateDialogProgressState lastPacket = progress.Last(p => p.Status == FirmwareUpdateUploadStatus.UploadingFirmware).dialogProgressState;
                    // The last upload packet reports the whole file as both the bytes sent and the
                    // total.
                    Assert.Equal(length, lastPacket.Bytes);
                    Assert.Equal(length, lastPacket.TotalBytes);
                    // When an upload completes, the device is out of its bootloader and the
                    // connection is closed.
                    Assert.False(device.InBootloader);
                    Assert.False(DeviceManagement.DeviceConnected);
                }
            }
        }
    }
}
