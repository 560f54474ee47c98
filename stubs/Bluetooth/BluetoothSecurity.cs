// Stand-in for the Bluetooth library's pairing facade (32feet.NET style); see BluetoothFactory.cs.
namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    public static class BluetoothSecurity
    {
        /// <summary>
        /// There is no Bluetooth stack to pair with, so pairing fails and the virtual COM port path
        /// reports that; the socket path needs no pairing.
        /// </summary>
        public static bool PairRequest(BluetoothAddress device, string pin)
        {
            return false;
        }
    }

    public enum Manufacturer
    {
        Unknown
    }
}
