// A plain stand-in for the Bluetooth library (32feet.NET style types: BluetoothFactory,
// IBluetoothClient, BluetoothDeviceInfo, BluetoothAddress, BluetoothSecurity, Manufacturer), with
// only the members the program calls. This machine has no Bluetooth: the radio list has one radio,
// discovery returns the devices that the setting BLUETOOTH_DEVICES names, and a connection is a TCP
// connection to 127.0.0.1 at the device's port, whose stream SocketCommunication uses unchanged.
// The files are compiled into Dorrero.InsightII.CommunicationManager, because their types and the
// Bluetooth types of the communication manager (BluetoothEndPoint, IBluetoothRadio) use each other.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    public interface IBluetoothClient : IDisposable
    {
        Socket Client { get; set; }
        bool Connected { get; }
        BluetoothEndPoint RemoteEndPoint { get; }
        string RemoteMachineName { get; }
        void Connect(BluetoothEndPoint remoteEP);
        NetworkStream GetStream();
        IBluetoothDeviceInfo[] DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly);
        IAsyncResult BeginDiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly, AsyncCallback callback, object state);
        IBluetoothDeviceInfo[] EndDiscoverDevices(IAsyncResult asyncResult);
    }

    public class BluetoothFactory
    {
        private static readonly BluetoothFactory _factory = new BluetoothFactory();
        private static string _devices;

        public static BluetoothFactory Factory
        {
            get { return _factory; }
        }

        /// <summary>
        /// The devices discovery finds: "NAME@PORT" entries separated by ';', for example
        /// "CVA 12345@5001;BST 0001@5002". It defaults to the app setting BLUETOOTH_DEVICES. A
        /// device's address is its port.
        /// </summary>
        public static string Devices
        {
            get { return _devices ?? ConfigurationManager.AppSettings["BLUETOOTH_DEVICES"] ?? string.Empty; }
            set { _devices = value; }
        }

        public IBluetoothRadio[] DoGetAllRadios()
        {
            return new IBluetoothRadio[] { new Radio() };
        }

        public IBluetoothClient DoGetBluetoothClient()
        {
            return new TcpBluetoothClient();
        }

        public IBluetoothClient DoGetBluetoothClient(BluetoothEndPoint localEP)
        {
            return new TcpBluetoothClient();
        }

        private class Radio : IBluetoothRadio
        {
            public ClassOfDevice ClassOfDevice { get { return new ClassOfDevice((uint)DeviceClass.Computer); } }
            public Manufacturer Manufacturer { get { return Manufacturer.Unknown; } }
            public RadioMode Mode { get; set; } = RadioMode.Connectable;
        }

        private class TcpBluetoothClient : IBluetoothClient
        {
            private TcpClient _tcp = new TcpClient();
            private BluetoothEndPoint _remote;

            public Socket Client { get { return _tcp.Client; } set { _tcp.Client = value; } }
            /// <summary>
            /// False once the device dropped the link (it restarts), as a radio link reports it:
            /// the socket then reads as readable with nothing to read.
            /// </summary>
            public bool Connected
            {
                get
                {
                    Socket socket = _tcp.Client;
                    return socket != null && socket.Connected && !(socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0);
                }
            }
            public BluetoothEndPoint RemoteEndPoint { get { return _remote; } }

            public string RemoteMachineName
            {
                get
                {
                    foreach (IBluetoothDeviceInfo device in DiscoverDevices(0xFF, true, true, true, false))
                        if (_remote != null && device.DeviceAddress.Equals(_remote.Address))
                            return device.DeviceName;
                    return string.Empty;
                }
            }

            public void Connect(BluetoothEndPoint remoteEP)
            {
                _tcp.Connect(IPAddress.Loopback, (int)remoteEP.Address.ToInt64());
                _remote = remoteEP;
            }

            public NetworkStream GetStream()
            {
                return _tcp.GetStream();
            }

            public IBluetoothDeviceInfo[] DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly)
            {
                List<IBluetoothDeviceInfo> found = new List<IBluetoothDeviceInfo>();
                foreach (string entry in Devices.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int at = entry.LastIndexOf('@');
                    if (at > 0 && found.Count < maxDevices)
                        found.Add(new BluetoothDeviceInfo(new BluetoothAddress(int.Parse(entry.Substring(at + 1), CultureInfo.InvariantCulture)), entry.Substring(0, at).Trim()));
                }
                return found.ToArray();
            }

            public IAsyncResult BeginDiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly, AsyncCallback callback, object state)
            {
                Task<IBluetoothDeviceInfo[]> task = Task.Factory.StartNew(s => DiscoverDevices(maxDevices, authenticated, remembered, unknown, discoverableOnly), state);
                if (callback != null)
                    task.ContinueWith(t => callback(t));
                return task;
            }

            public IBluetoothDeviceInfo[] EndDiscoverDevices(IAsyncResult asyncResult)
            {
                return ((Task<IBluetoothDeviceInfo[]>)asyncResult).Result;
            }

            public void Dispose()
            {
                _tcp.Close();
            }
        }
    }
}
