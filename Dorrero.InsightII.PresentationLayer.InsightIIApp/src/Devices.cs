using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// A device found by Bluetooth discovery, as the tree shows it.
    /// </summary>
    internal class BlueToothDevice
    {
        protected BlueToothDevice(BTDeviceType deviceType)
        {
            DeviceType = deviceType;
        }

        /// <summary>
        /// The Bluetooth name, which is also the key of the device in the main form's lists.
        /// </summary>
        public string Name { get; set; }

        public BluetoothDeviceInfo DeviceInfo { get; set; }

        public bool IsConnected { get; set; }

        public BTDeviceType DeviceType { get; private set; }
    }

    /// <summary>
    /// An actuator: its Bluetooth name is its type, a separator and its serial number.
    /// </summary>
    internal class Actuator : BlueToothDevice
    {
        public Actuator()
            : base(BTDeviceType.Actuator)
        {
        }

        public string SerialNo { get; set; }

        public string ActuatorType { get; set; }

        /// <summary>
        /// The password of the last accepted actuator login.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The level of the last accepted actuator login; no value until the first login.
        /// </summary>
        public LoginLevel? LastLoginLevel { get; set; }
    }

    /// <summary>
    /// A Bluetooth setting tool.
    /// </summary>
    internal class BST : BlueToothDevice
    {
        public BST()
            : base(BTDeviceType.BST)
        {
        }

        /// <summary>
        /// The asset id the tool reports once connected.
        /// </summary>
        public ushort AssetID { get; set; }
    }
}
