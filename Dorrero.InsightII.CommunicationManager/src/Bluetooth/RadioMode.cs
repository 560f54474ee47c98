/*
 * Radio modes numbered 0 to 2: off, connectable, discoverable.
 */
namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    public enum RadioMode
    {
        PowerOff = 0,
        Connectable,
        Discoverable
    }
}
