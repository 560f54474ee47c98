/*
 * Steps and outcomes of a firmware update, from Start at 0 to RetryCheckingKnobPosition at 15. The
 * list includes authentication, bootloader entry, upload, reconnect retries, completion and
 * failure.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum FirmwareUpdateUploadStatus
    {
        Start,
        IdentifyActuator,
        Authenticate,
        CheckingKnobPosition,
        ConfirmBootloaderMode,
        WriteFileSize,
        ReadMaxPacketSize,
        IssueDownloadCommand,
        UpdateComplete,
        UpdateFailed,
        SleepingBeforeReconnect,
        Reconnecting,
        RetryingReconnect,
        EnteringBootloader,
        UploadingFirmware,
        RetryCheckingKnobPosition
    };
}
