/*
 * Opens a configuration file on a background worker while a busy message is shown. What the UI
 * controller returns for that file becomes the worker result.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Opens a configuration file; the result is its ConfigurationHierarchy.
    /// </summary>
    public class FetchOfflineConfigForm : Dorrero.InsightII.UIController.BackGroundWorkerBaseForm
    {
        private readonly string _configurationFile;

        public FetchOfflineConfigForm(string configurationFile, IWin32Window ownerWindow)
            : base(ownerWindow)
        {
            // Stored before the worker is set up, because DoWork reads it later on the worker's
            // thread.
            _configurationFile = configurationFile;
            ShowBusy(CommonAppResources.FETCHING_OFFLINE_CONFIG);
            InitializeBackgoundWorker();
        }

        protected override void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = UIControllerSingleton.Instance.OpenOfflineConfigurations(_configurationFile);
        }
    }
}
