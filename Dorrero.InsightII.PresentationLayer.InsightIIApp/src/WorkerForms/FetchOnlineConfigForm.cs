/*
 * Reads an actuator's configuration by serial number on a background worker. The mode flag, fixed
 * in the constructor, picks both the busy text and whether the UI controller's bootloader read or
 * its normal read is used.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Reads the configuration of the connected actuator; the result is its ConfigurationHierarchy.
    /// </summary>
    public class FetchOnlineConfigForm : Dorrero.InsightII.UIController.BackGroundWorkerBaseForm
    {
        private readonly string _serialNo;
        /// <summary>
        /// Readonly and set once, so the busy text and the read in DoWork always agree on the mode.
        /// </summary>
        private readonly bool _isInBootLoaderMode;

        public FetchOnlineConfigForm(string serialNo, bool isInBootLoaderMode, IWin32Window ownerWindow)
            : base(ownerWindow)
        {
            _serialNo = serialNo;
            _isInBootLoaderMode = isInBootLoaderMode;
            ShowBusy(isInBootLoaderMode ? CommonAppResources.FETCHING_ONLINE_CONFIG_IN_BOOTLOADER_MODE : CommonAppResources.FETCHING_ONLINE_CONFIG);
            InitializeBackgoundWorker();
        }

        protected override void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_isInBootLoaderMode)
            {
                e.Result = UIControllerSingleton.Instance.OpenBootLoaderConfigurations(_serialNo);
            }
            else
            {
                // Whatever the controller returns becomes e.Result. An exception thrown here
                // reaches the completion handler as e.Error instead.
                e.Result = UIControllerSingleton.Instance.OpenOnlineConfigurations(_serialNo);
            }
        }
    }
}
