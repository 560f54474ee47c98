// Stand-in for the Bluetooth library's device record (32feet.NET style); see BluetoothFactory.cs.
using System;

namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    public interface IBluetoothDeviceInfo
    {
        BluetoothAddress DeviceAddress { get; }
        string DeviceName { get; }
    }

    /// <summary>
    /// A device found by discovery: its name ("BST..." or an actuator type then its serial) and
    /// its address.
    /// </summary>
    public class BluetoothDeviceInfo : IBluetoothDeviceInfo
    {
        public BluetoothDeviceInfo(BluetoothAddress address)
            : this(address, string.Empty)
        {
        }

        internal BluetoothDeviceInfo(BluetoothAddress address, string name)
        {
            DeviceAddress = address;
            DeviceName = name;
        }

        public BluetoothAddress DeviceAddress { get; private set; }

        public string DeviceName { get; private set; }

        /// <summary>
        /// Enabling a service only matters to a Bluetooth stack's virtual COM ports, which this
        /// machine has none of.
        /// </summary>
        public void SetServiceState(Guid service, bool state)
        {
        }

        internal static BluetoothDeviceInfo[] Wrap(IBluetoothDeviceInfo[] devices)
        {
            return Array.ConvertAll(devices, d => d as BluetoothDeviceInfo ?? new BluetoothDeviceInfo(d.DeviceAddress, d.DeviceName));
        }
    }
}
