/*
 * Handler signature that receives a FirmwareUpdateProgressEventArgs holding a step and its
 * counters.
 */
namespace Dorrero.InsightII.Interfaces
{
    public delegate void OnFirmwareUpdateProgress(object sender, FirmwareUpdateProgressEventArgs e);
}
