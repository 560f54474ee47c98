/*
 * Wraps an IBluetoothClient to discover Bluetooth devices and to open a link to one, either as a
 * virtual serial port or as a Bluetooth socket, chosen by the inherited CommunicationMode. In COM
 * mode, Connect checks for a radio, pairs, enables the serial port service and connects once. It
 * then finds the matching port through WMI and opens a SerialCommunication on it. In socket mode,
 * it opens a SocketCommunication over a fresh client. The chosen link is kept in the inherited
 * _iCommInterface, which Connected and Dispose read. Client, GetStream, the remote-info properties
 * and discovery all go to whatever _bluetoothClient currently holds.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Management;
using System.Threading;
using System.Configuration;

using Dorrero.Resources;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    public class BluetoothCommunicationClient : CommunicationClient, IDisposable
    {
        #region Constants

        // Identifier for Bluetooth adapter
        private const string BLUETOOTH_ADAPTER = "BLUETOOTHADAPTER";

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Both Connect branches replace this client, so members that read it after Connect see a
        /// new client from the factory, not the one given to the constructor.
        /// </summary>
        private IBluetoothClient _bluetoothClient;

        /// <summary>
        /// Every other constructor ends here, with a client built by BluetoothFactory.Factory or by
        /// the given factory, with or without a local end point.
        /// </summary>
        internal BluetoothCommunicationClient(IBluetoothClient bluetoothClient)
        {
            this._bluetoothClient = bluetoothClient;
        }

        public BluetoothCommunicationClient()
            : this(BluetoothFactory.Factory)
        {
        }

        internal BluetoothCommunicationClient(BluetoothFactory factory)
            : this(factory.DoGetBluetoothClient())
        {
        }

        public BluetoothCommunicationClient(BluetoothEndPoint localEP)
            : this(BluetoothFactory.Factory, localEP)
        {
        }

        internal BluetoothCommunicationClient(BluetoothFactory factory, BluetoothEndPoint localEP)
            : this(factory.DoGetBluetoothClient(localEP))
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get or Set the socket associated with this client
        /// </summary>
        public Socket Client { get { return this._bluetoothClient.Client; } set { this._bluetoothClient.Client = value; } }



        /// <summary>
        /// Get connected state
        /// </summary>
        public bool Connected { get { return this._iCommInterface.Connected; } }

        /// <summary>
        /// Gets a value indicating whether a Bluetooth radio is available.
        /// </summary>
        /// <value>true if a Bluetooth radio is available; otherwise, false.</value>
        public bool IsAdapterConnected
        {
            // Asks the factory for all radios on each read, so each Connect and the checked
            // DiscoverDevices overloads repeat the enumeration; zero radios gives false.
            get
            {
                IBluetoothRadio[] radios = BluetoothFactory.Factory.DoGetAllRadios();

                return radios.Length > 0;
            }
        }

        /// <summary>
        /// Gets the remote end point information.
        /// </summary>
        /// <value>The remote end point.</value>
        public BluetoothEndPoint RemoteEndPoint
        {
            get
            {
                return this._bluetoothClient.RemoteEndPoint;
            }
        }

        /// <summary>
        /// Gets the name of the remote computer.
        /// </summary>
        /// <value>The name of the remote computer.</value>
        public string RemoteMachineName
        {
            get
            {
                return this._bluetoothClient.RemoteMachineName;
            }
        }

        #endregion

        #region Methods

        public void Connect(BluetoothEndPoint remoteEP)
        {
            if (remoteEP == null) { throw new ArgumentNullException("remoteEP"); }

            if (!this.IsAdapterConnected)
            {
                throw new PlatformNotSupportedException(InsightII.Resources.AppResources.WARNING_CONNECT_DEVICE);
            }

            // Any failure inside is logged and rewrapped with the generic connect-failed message
            // and the original as inner exception, including the two errors thrown below; a
            // ConnectionFailedException passes through unchanged.
            try
            {
                // Communication mode 1: Virtual COM port 2: Bluetooth Socket
                if (this.CommunicationMode == Interfaces.CommunicationMode.COM)
                {
                    #region VCom port

                    // Pairs using the fixed PIN string shown; a false result goes to the pairing
                    // error at the end of this branch.
                    if (BluetoothSecurity.PairRequest(remoteEP.Address, "0000"))
                    {
                        // Create new Bluetooth device instance to set Bluetooth service state
                        BluetoothDeviceInfo deviceInfo = new BluetoothDeviceInfo(remoteEP.Address);

                        // The serial port service is enabled on the paired device before the
                        // one-off socket connect below, which this branch relies on to get a
                        // virtual COM port.
                        deviceInfo.SetServiceState(BluetoothService.SerialPort, true);

                        // Establish connection to the device to get Virtual Com port 
                        this._bluetoothClient.Connect(remoteEP);

                        // That connect only serves to bring up the port, so the client is disposed
                        // and replaced; later Client, GetStream and discovery calls use the new
                        // client.
                        this._bluetoothClient.Dispose();

                        this._bluetoothClient = BluetoothFactory.Factory.DoGetBluetoothClient();

                        // Query Window's WMI to get the Virtual Com port.
                        ManagementObjectSearcher mos =
                            new ManagementObjectSearcher(new SelectQuery("Win32_SerialPort"));

                        string strVCom = string.Empty;

                        // Takes the first serial port whose PNPDeviceID contains the address text;
                        // if none matches, strVCom stays empty and the else branch throws.
                        foreach (ManagementObject mo in mos.Get())
                        {
                            object obDeviceID = mo.GetPropertyValue("DeviceID");
                            string strPNPDeviceID = mo.GetPropertyValue("PNPDeviceID") as string;

                            // compare the PNP id of the device with the remote address
                            // to determine if the virtual com port belongs to this Bluetooth device
                            if (strPNPDeviceID.Contains(remoteEP.Address.ToString()))
                            {
                                strVCom = (string)obDeviceID;
                                break;
                            }
                        }

                        if (strVCom != string.Empty)
                        {
                            // Parse the COM port attributes
                            int iBaudRate = 9600;
                            int iCharSize = 8;

                            int iParsed;
                            // A setting overrides its default only when present and parseable:
                            // BaudRate "115200" gives 115200, while a missing or non-numeric value
                            // keeps 9600; CharSize works the same way with default 8.
                            if (int.TryParse(ConfigurationManager.AppSettings["BaudRate"], out iParsed)) { iBaudRate = iParsed; }
                            if (int.TryParse(ConfigurationManager.AppSettings["CharSize"], out iParsed)) { iCharSize = iParsed; }

                            // Even parity and one stop bit are fixed; only baud rate and character
                            // size come from configuration.
                            this._iCommInterface = new SerialCommunication(
                                strVCom,
                                iBaudRate,
                                System.IO.Ports.Parity.Even,
                                iCharSize,
                                System.IO.Ports.StopBits.One);

                            System.Threading.Thread.Sleep(1000);

                            // Establish connection to the device on the Virtual Com port
                            this._iCommInterface.Connect();
                        }
                        else
                        {
                            const string exceptionMessage = "Virtual COM port for the connected device can not be retrieved";
                            // Logged here and again by the general catch below, which wraps this
                            // exception.
                            LogWriter.Write(LogWriter.Level.General, exceptionMessage);
                            throw new Exception(exceptionMessage);
                        }
                    }
                    else
                    {
                        const string exceptionMessage = "Pairing with the connected device can not be established";
                        LogWriter.Write(LogWriter.Level.General, exceptionMessage);
                        throw new Exception(exceptionMessage);
                    }

                    #endregion
                }
                else
                {
                    #region Native Bluetooth Socket

                    // Socket mode skips pairing; it takes a fresh client from the factory and
                    // hands it to SocketCommunication, whose Connect opens the link to remoteEP.
                    this._bluetoothClient = BluetoothFactory.Factory.DoGetBluetoothClient();
                    // Establish Bluetooth connection to the device
                    this._iCommInterface = new SocketCommunication(remoteEP, this._bluetoothClient);
                    this._iCommInterface.Connect();

                    #endregion
                }
            }
            catch (ConnectionFailedException)
            {
                // rethrow exception 
                throw;
            }
            catch (Exception exp)
            {
                LogWriter.Write(LogWriter.Level.General, exp.Message);
                throw new Exception(
                    CommonAppResources.BLUETOOTH_CONNECT_DEVICE_FAILED, exp);
            }
        }


        public void Connect(BluetoothAddress address, Guid service)
        {
            if (address == null) { throw new ArgumentNullException("address"); }
            // Guid.Empty counts as a missing service and raises ArgumentNullException.
            if (service == Guid.Empty) { throw new ArgumentNullException("service"); }

            // Checks the radio using the discovery warning text; Connect(endPoint) then checks
            // again with its own text.
            if (!this.IsAdapterConnected)
            {
                throw new PlatformNotSupportedException(InsightII.Resources.AppResources.WARNING_DISCOVER_DEVICES);
            }

            BluetoothEndPoint endPoint = new BluetoothEndPoint(address, service);

            this.Connect(endPoint);
        }

        /// <summary>
        /// Same as Dispose.
        /// </summary>
        public void Close()
        {
            this.Dispose();
        }

        public NetworkStream GetStream()
        {
            // In COM mode this stream comes from the replacement client, not from the serial port
            // opened by Connect.
            return this._bluetoothClient.GetStream();
        }

        public BluetoothDeviceInfo[] DiscoverDevices()
        {
            // 0xFF asks for up to 255 devices, with authenticated, remembered and unknown devices
            // all included.
            return DiscoverDevices(0xFF, true, true, true);
        }

        public BluetoothDeviceInfo[] DiscoverDevices(int maxDevices)
        {
            return DiscoverDevices(maxDevices, true, true, true);
        }

        public BluetoothDeviceInfo[] DiscoverDevices(Int32 maxDevices, Boolean authenticated, Boolean remembered, Boolean unknown)
        {
            if (!this.IsAdapterConnected)
            {
                throw new PlatformNotSupportedException(InsightII.Resources.AppResources.WARNING_DISCOVER_DEVICES);
            }

            // Only this overload and the two that call it check for a radio; discoverableOnly is
            // always passed as false here.
            return BluetoothDeviceInfo.Wrap(this._bluetoothClient.DiscoverDevices(maxDevices, authenticated, remembered, unknown, false));
        }

        public BluetoothDeviceInfo[] DiscoverDevices(Int32 maxDevices, Boolean authenticated, Boolean remembered, Boolean unknown, Boolean discoverableOnly)
        {
            return BluetoothDeviceInfo.Wrap(this._bluetoothClient.DiscoverDevices(maxDevices, authenticated, remembered, unknown, discoverableOnly));
        }

        /// <summary>
        /// Pass the returned IAsyncResult to EndDiscoverDevices, which wraps the raw results the
        /// same way the synchronous overloads do.
        /// </summary>
        public IAsyncResult BeginDiscoverDevices(Int32 maxDevices, Boolean authenticated, Boolean remembered, Boolean unknown, Boolean discoverableOnly, AsyncCallback callback, Object state)
        {
            return this._bluetoothClient.BeginDiscoverDevices(maxDevices, authenticated, remembered, unknown, discoverableOnly, callback, state);
        }

        public BluetoothDeviceInfo[] EndDiscoverDevices(IAsyncResult asyncResult)
        {
            return BluetoothDeviceInfo.Wrap(this._bluetoothClient.EndDiscoverDevices(asyncResult));
        }

        /// <summary>
        /// If Connect never set the interface, the is-test is false and only the client is
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            // A virtual COM port is closed here; a socket connection closes with the client.
            if (this._iCommInterface is SerialCommunication && this._iCommInterface.Connected)
            {
                this._iCommInterface.Disconnect();
            }
            this._bluetoothClient.Dispose();
        }

        #endregion
    }
}
