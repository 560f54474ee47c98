/*
 * Transport types: Bluetooth, which is 0 and the default, and IrDA.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum CommunicationType
    {
        Bluetooth = 0,
        IrDA,
    }
}
