using System.ComponentModel;
using System.Windows.Forms;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Searches for Bluetooth devices; the result is the array of devices found.
    /// </summary>
    public class DiscoverDevicesForm : Dorrero.InsightII.UIController.BackGroundWorkerBaseForm
    {
        public DiscoverDevicesForm(IWin32Window ownerWindow)
            : base(ownerWindow)
        {
            ShowBusy(CommonAppResources.DESCOVERING_DEVICES);
            InitializeBackgoundWorker();
        }

        protected override void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = DeviceManagement.DiscoverDevices();
        }

        /// <summary>
        /// A failed search reaches the result handler only, which shows its text.
        /// </summary>
        protected override void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RaiseAsyncResult(e);
            Close();
        }
    }
}
