/*
 * Command outcomes. Success is 0, so a default CmdResult reads as success.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum CmdResult
    {
        Success = 0,
        Error,
        Busy,
        Timeout,
        CommunicationFailed,
        BluetoothDisconnected,
        Incomplete
    }
}
