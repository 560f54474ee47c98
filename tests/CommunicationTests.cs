using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dorrero.DeviceStandIn;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.CommunicationManager.Commands;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.SubscriptionManager;
using Dorrero.InsightII.Utilities;
using Xunit;

namespace Dorrero.InsightII.Tests
{
    /// <summary>
    /// The protocol through CommunicationManagerSingleton's client, found and connected as the
    /// program does (Bluetooth stand-in), against the device stand-in on a free 127.0.0.1 port.
    /// </summary>
    [Collection("Device stand-in")]
    public class CommunicationTests : IDisposable
    {
        private static readonly byte[] ASSET = { 0x07, 0xFC };
        private static readonly byte[] LANGUAGE_FILE = { 0x01, 0x70 };

        private readonly Device _device;
        private readonly BluetoothCommunicationClient _client;
        /// <summary>
        /// Completion events from every command sent through Run, in the order they arrive; tests
        /// check Last() or the whole sequence.
        /// </summary>
        private readonly List<CmdEventArgs> _completions = new List<CmdEventArgs>();

        public CommunicationTests()
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(CommunicationTests).Assembly.CodeBase).LocalPath);
            _device = Device.Load(Path.Combine(folder, "actuator.dev")).Start(0);
            BluetoothFactory.Devices = _device.Name + "@" + _device.Port;
            _client = (BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient;
            BluetoothDeviceInfo found = _client.DiscoverDevices().Single(d => d.DeviceName == _device.Name);
            _client.Connect(found.DeviceAddress, BluetoothService.SerialPort);
        }

        public void Dispose()
        {
            _client.Close();
            _device.Dispose();
        }

        private MsgStatus Run(CommandBase command)
        {
            // Run adds the handler before executing, so the completion of this command is caught
            // even though ExecuteCommand only returns a status.
            command.OnCmdCompleteEventHandler += (sender, e) => _completions.Add(e);
            return _client.ExecuteCommand(command);
        }

        [Fact]
        public void IndexWrittenInOnePacketIsReadBack()
        {
            Assert.Equal(MsgStatus.ACK_OK, Run(new WriteIndex(ASSET, 0x05, 4, new byte[] { 1, 2, 3, 4 })));

            ReadIndex read = new ReadIndex(ASSET, 0x05, 0);
            Assert.Equal(MsgStatus.ACK_OK, Run(read));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, read.IndexData);
            Assert.Equal(CmdResult.Success, _completions.Last().Result);
        }

        [Fact]
        public void IndexTheDeviceLacksFinishesWithItsRefusal()
        {
            Assert.Equal(MsgStatus.UNSUPPORTED_INDEX, Run(new ReadIndex(ASSET, 0x7E, 0)));
            Assert.Equal(CmdResult.Error, _completions.Last().Result);
            Assert.Equal(ErrorCode.UNSUPPORTED_INDEX, _completions.Last().ErrorCode);
        }

        [Fact]
        public void FileWrittenInSeveralPacketsIsReadBackInSeveralPackets()
        {
            // 2500 bytes, each i*7 cut to a byte, too many for one packet.
            byte[] data = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();
            int before = _device.Requests;

            Assert.Equal(MsgStatus.ACK_OK, Run(new WriteFile(LANGUAGE_FILE, GlobalConstants.REQUESTER_ID, data.Length, data)));
            Assert.True(_device.Requests - before >= 4);

            ReadFile read = new ReadFile(LANGUAGE_FILE, GlobalConstants.REQUESTER_ID, 0);
            before = _device.Requests;
            Assert.Equal(MsgStatus.ACK_OK, Run(read));
            Assert.True(_device.Requests - before > 2500 / _device.Packet);
            Assert.Equal(new byte[] { 0, 0, 0x09, 0xC4 }.Concat(data).ToArray(), read.FileData);
        }

        [Fact]
        public void LoginIsAcceptedOnlyWithTheLevelsPassword()
        {
            OnCmdComplete ignore = (sender, e) => { };
            Assert.True(CommunicationManagerSingleton.Instance.AuthenticateActuator(0x02, new byte[] { 0x32, 0x32, 0x32, 0x32 }, ignore));

            Assert.False(CommunicationManagerSingleton.Instance.AuthenticateActuator(0x02, new byte[] { 0x31, 0x31, 0x31, 0x31 }, ignore));
            Assert.False(CommunicationManagerSingleton.Instance.AuthenticateActuator(0x07, new byte[] { 0x32, 0x32, 0x32, 0x32 }, ignore));

            // A login the actuator never answers is not accepted.
            _device.Silent = true;
            Assert.False(CommunicationManagerSingleton.Instance.AuthenticateActuator(0x02, new byte[] { 0x32, 0x32, 0x32, 0x32 }, ignore));
        }

        [Fact]
        public void ReplyWithBadCrcIsRequestedAgainThenThrown()
        {
            _device.CorruptCrc = true;
            int before = _device.Requests;

            Assert.Throws<InvalidCRCException>(() => Run(new ReadIndex(ASSET, 0x02, 0)));
            // Every reply has its last byte flipped, so every reply fails its CRC check. Four
            // frames, the first request and three repeats, reach the device before the exception.
            Assert.Equal(4, _device.Requests - before);
        }

        [Fact]
        public void SilentDeviceIsReportedAsTimeoutThenNoConnection()
        {
            _device.Silent = true;

            Assert.Equal(MsgStatus.Idle, Run(new ReadIndex(ASSET, 0x02, 0)));
            Assert.Equal(new[] { CmdResult.Timeout, CmdResult.Error }, _completions.Select(c => c.Result).ToArray());
            Assert.Equal(ErrorCode.NoConnection, _completions.Last().ErrorCode);
        }

        [Fact]
        public void SubscriptionPollsDynamicIndexesAndReportsTheLinkGoingAndComing()
        {
            IndexView position = new IndexView(0x0140, 0x01);
            BlockingCollection<ConnectionStatus> reports = new BlockingCollection<ConnectionStatus>();
            using (SubscriptionMngr subscription = new SubscriptionMngr(100))
            {
                subscription.OnConnectionStatusUpdated += (sender, e) => reports.Add(e.Status);
                // Each of several subscribers is told.
                subscription.OnConnectionStatusUpdated += (sender, e) => { };
                subscription.SetCurrentView(new ParameterView(position, new IndexView(0x0140, 0x03)));
                subscription.Start();

                // Waits up to 5 s for the first polled value of object 0140 index 01.
                Assert.True(position.Values.TryTake(out byte[] value, 5000));
                Assert.Equal(new byte[] { 0x32 }, value);

                _device.Silent = true;
                // Once the device stops answering, polls fail and a Disconnected report must
                // arrive within 15 s.
                Assert.True(reports.TryTake(out ConnectionStatus report, 15000));
                Assert.Equal(ConnectionStatus.Disconnected, report);

                _device.Silent = false;
                // Skips any further Disconnected reports. If 15 s pass with no report, report
                // keeps the last Disconnected and the assert below fails.
                while (reports.TryTake(out report, 15000) && report == ConnectionStatus.Disconnected)
                {
                }
                Assert.Equal(ConnectionStatus.Connected, report);
                subscription.Stop();
            }
        }

        /// <summary>
        /// A dynamic index view that queues each value the subscription sets, so the test can wait
        /// on it with a timeout.
        /// </summary>
        private sealed class IndexView : IIndexDataView
        {
            public IndexView(ushort objectID, byte id)
            {
                ObjectID = objectID;
                ID = id;
            }

            public BlockingCollection<byte[]> Values { get; } = new BlockingCollection<byte[]>();
            public bool IsDynamic { get { return true; } }
            public byte ID { get; private set; }
            public ushort ObjectID { get; private set; }

            public void SetValue(byte[] rawData)
            {
                Values.Add(rawData);
            }
        }

        /// <summary>
        /// Only GetDynamicIndexViews matters to the subscription here; the other members return
        /// fixed values or do nothing.
        /// </summary>
        private sealed class ParameterView : IParameterDataView
        {
            private readonly IIndexDataView[] _views;

            public ParameterView(params IIndexDataView[] views)
            {
                _views = views;
            }

            public ReadOnlyCollection<IIndexDataView> GetDynamicIndexViews()
            {
                return new ReadOnlyCollection<IIndexDataView>(_views);
            }

            public string ID { get { return "view"; } }
            public string HelpID { get { return null; } }
            public int Identifier { get { return 0; } }
            public bool IsViewReadOnly { get; set; }
            public ModelCreationMode ConfigModelCreationMode { get { return default(ModelCreationMode); } }
            public LoginLevel CurrentViewLoginLevel { get { return LoginLevel.Viewer; } }
            public void Save() { }
            public void Reset() { }
            public void Print() { }
            public Bitmap GetPrintableBitmap(PageSettings pageSettings) { return null; }
            public bool IsViewDirty() { return false; }
            public void SetViewLoginLevel(LoginLevel loginLevel) { }
            public Control GetParameterGroupsControl() { return null; }
            public void Dispose() { }
        }
    }
}
