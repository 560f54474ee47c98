using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.CommunicationManager.Commands;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.UIController
{
    /// <summary>
    /// The presentation layer's joint to the communication manager and its Bluetooth client:
    /// discovery, the connection to one device at a time, the login to an actuator and the
    /// setting tool's (BST) housekeeping.
    /// </summary>
    public static class DeviceManagement
    {
        /// <summary>
        /// The setting tool's own object (device id, type and file store), which stands for its asset.
        /// </summary>
        private static readonly byte[] BST_ASSET_ID = { 0x07, 0x00 };

        private static ReadOnlyCollection<string> _availableDeviceTypes = new ReadOnlyCollection<string>(new List<string>());

        /// <summary>
        /// The device last connected, connected again after it restarts (firmware update).
        /// </summary>
        private static BluetoothDeviceInfo _deviceInfo;

        private static bool _connected;

        private static BluetoothCommunicationClient Client
        {
            get { return (BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient; }
        }

        /// <summary>
        /// True while a Bluetooth radio is present.
        /// </summary>
        public static bool IsAdapterConnected
        {
            get { return Client.IsAdapterConnected; }
        }

        /// <summary>
        /// True while the device connected last is still on the link; false once it was
        /// disconnected or dropped the link (an actuator restarting into its bootloader).
        /// </summary>
        public static bool DeviceConnected
        {
            get { return _connected && Client.Connected; }
        }

        public static void SetCommunicationType(CommunicationType communicationType)
        {
            CommunicationManagerSingleton.Instance.CommunicationMedium = communicationType;
        }

        /// <summary>
        /// The actuator types of the installed definitions; discovery lists only these and setting tools.
        /// </summary>
        public static void SetAvailableDeviceTypes(ReadOnlyCollection<string> deviceTypes)
        {
            _availableDeviceTypes = deviceTypes;
        }

        /// <summary>
        /// The Bluetooth devices in reach whose name begins with an available actuator type or the
        /// setting tool's name.
        /// </summary>
        public static BluetoothDeviceInfo[] DiscoverDevices()
        {
            LogWriter.Write(LogWriter.Level.DEBUG, "IN: DeviceManagement -> DiscoverDevices");
            return Client.DiscoverDevices().Where(device => device.DeviceName.StartsWith(CommonAppResources.BST_NAME, StringComparison.OrdinalIgnoreCase)
                || _availableDeviceTypes.Any(type => device.DeviceName.StartsWith(type, StringComparison.Ordinal))).ToArray();
        }

        /// <summary>
        /// Opens the serial port service of the device.
        /// </summary>
        /// <exception cref="PlatformNotSupportedException">No Bluetooth radio.</exception>
        /// <exception cref="ConnectionFailedException">The device could not be reached.</exception>
        public static bool ConnectDevice(BluetoothDeviceInfo deviceInfo)
        {
            LogWriter.Write(LogWriter.Level.DEBUG, "IN: DeviceManagement -> ConnectDevice");
            try
            {
                Client.Connect(deviceInfo.DeviceAddress, BluetoothService.SerialPort);
            }
            catch (PlatformNotSupportedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw new ConnectionFailedException(CommonAppResources.BLUETOOTH_CONNECT_FAILED, ex);
            }
            _deviceInfo = deviceInfo;
            _connected = true;
            return DeviceConnected;
        }

        /// <summary>
        /// Connects again to the device connected last.
        /// </summary>
        public static bool ConnectDevice()
        {
            return ConnectDevice(_deviceInfo);
        }

        public static bool DisconnectDevice()
        {
            LogWriter.Write(LogWriter.Level.DEBUG, "IN: DeviceManagement -> DisconnectDevice");
            _connected = false;
            Client.Close();
            return true;
        }

        /// <summary>
        /// The connected actuator's device type code: the first byte of index 0 of its connection
        /// object (its boot code in bootloader mode); 0 when the actuator does not give it.
        /// </summary>
        public static byte GetOnlineBTDeviceAssetID()
        {
            try
            {
                ReadIndex readIndex = new ReadIndex(GlobalConstants.ACTUATOR_CONNECTION_OBJECT_ID, 0x00, 0x01);
                Client.ExecuteCommand(readIndex);
                return readIndex.IndexData[0];
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                return 0;
            }
        }

        public static ushort GetOnlineBSTAssetID()
        {
            return CustomBitConverter.ToUInt16(BST_ASSET_ID, 0);
        }

        /// <summary>
        /// The largest frame the devices take: that of an object written in packets.
        /// </summary>
        public static void SetCommunicationBufferSize()
        {
            Client.BufferSize = Constants.DATA_LENGTH_WRITE_OBJECT;
        }

        /// <summary>
        /// Logs in to the connected actuator at the level with its password. An accepted login
        /// becomes the actuator login level the views are shown at.
        /// </summary>
        /// <returns>False when the actuator refuses the password.</returns>
        /// <exception cref="CommunicationFailedException">The actuator did not answer.</exception>
        public static bool LoginToActuator(LoginLevel loginLevel, string password)
        {
            LogWriter.Write(LogWriter.Level.DEBUG, "IN: DeviceManagement -> LoginToActuator");
            bool isLoggedIn = CommunicationManagerSingleton.Instance.AuthenticateActuator(GetByteLevelIndexFromLoginLevel(loginLevel),
                GeneratePassword(password), Login_OnCmdCompleteEventHandler);
            if (isLoggedIn)
            {
                GlobalConstants.CURRENT_ACTUATOR_LOGIN_LEVEL = loginLevel;
            }
            return isLoggedIn;
        }

        /// <summary>
        /// A login the actuator never answered is a lost link, not an accepted password.
        /// </summary>
        private static void Login_OnCmdCompleteEventHandler(object sender, CmdEventArgs e)
        {
            if (e.Result == CmdResult.Timeout || e.Result == CmdResult.CommunicationFailed || e.Result == CmdResult.BluetoothDisconnected)
            {
                throw new CommunicationFailedException(CommonAppResources.CONNECTION_lOST);
            }
        }

        /// <summary>
        /// The actuator's login level index: 1 viewer, 2 user, 3 engineer (service engineer and
        /// administrator log in alike), 4 Dorrero engineer.
        /// </summary>
        public static byte GetByteLevelIndexFromLoginLevel(LoginLevel loginLevel)
        {
            switch (loginLevel)
            {
                case LoginLevel.Viewer:
                    return 1;
                case LoginLevel.User:
                    return 2;
                case LoginLevel.ServiceEngineer:
                case LoginLevel.Administrator:
                    return 3;
                default:
                    return 4;
            }
        }

        /// <summary>
        /// The 4 password bytes of a login: the ASCII characters, padded with spaces.
        /// </summary>
        public static byte[] GeneratePassword(string password)
        {
            return Encoding.ASCII.GetBytes((password ?? string.Empty).PadRight(4).Substring(0, 4));
        }

        /// <summary>
        /// Empties the connected setting tool's mission file.
        /// </summary>
        public static void DeleteAllMissions()
        {
            try
            {
                BSTConfigurationHandlerSingleton.Instance.WriteMissionFile(new List<MissionOperation>());
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw new Exception(CommonAppResources.DELETE_ALL_MISSIONS_FAIL, ex);
            }
        }

        /// <summary>
        /// Erases every file and the missions of the connected setting tool.
        /// </summary>
        public static void FormatBST()
        {
            try
            {
                foreach (BSTConfigMetaData configMetaData in ConfigurationManagerSingleton.Instance.GetBSTConfigurationList())
                {
                    foreach (BSTFileInfo fileInfo in configMetaData.FileInfoList)
                    {
                        ConfigurationManagerSingleton.Instance.GetBSTFileConfigClient(fileInfo).Remove();
                    }
                }
                BSTConfigurationHandlerSingleton.Instance.WriteMissionFile(new List<MissionOperation>());
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw new Exception(CommonAppResources.FORMAT_BST_FAIL, ex);
            }
        }
    }
}
