/*
 * Declares a callback type that receives a discovered device's name.
 */
namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    public delegate void DiscoveredDevice(string strDevName);
}
