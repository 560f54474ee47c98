/*
 * Handler signature that receives FwUpdateDialogProgressState counters as progress is reported.
 */
namespace Dorrero.InsightII.Interfaces
{
    public delegate void OnCmdProgress(object sender, FwUpdateDialogProgressState e);
}
