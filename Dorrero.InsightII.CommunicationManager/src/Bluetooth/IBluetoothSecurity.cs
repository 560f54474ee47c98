using System;


using BTH_ADDR = System.Int64;

namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    /// <summary>
    /// When pairing returns false, the virtual COM connect path throws before any service is
    /// enabled. Unpairing reports its outcome the same way.
    /// </summary>
    public interface IBluetoothSecurity
    {

        /// <summary>
        /// Attempts pairing with a remote device.
        /// </summary>
        /// <param name="bluetoothAddress">The Address of the device to pair with.</param>
        /// <param name="strPin">The Pin required by the device.</param>
        /// <returns>True if the pairing was successfull false otherwise.</returns>
        bool PairRequest(BluetoothAddress bluetoothAddress, string strPin);

        /// <summary>
        /// Attempts to unpair the remote device.
        /// </summary>
        bool RemoveDevice(BluetoothAddress bluetoothAddress);
    }
}
