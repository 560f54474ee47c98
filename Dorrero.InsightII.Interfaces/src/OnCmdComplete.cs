/*
 * Handler signature that receives a CmdEventArgs when a command completes.
 */
namespace Dorrero.InsightII.Interfaces
{
    public delegate void OnCmdComplete(object sender, CmdEventArgs e);
}
