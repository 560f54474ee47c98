/*
 * Writes a configuration hierarchy to a file on a background worker while a busy message is shown.
 * The UI controller's return value becomes the worker result.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Saves a configuration to a file; the result tells whether it was saved.
    /// </summary>
    public class SaveOnlineConfigForm : Dorrero.InsightII.UIController.BackGroundWorkerBaseForm
    {
        private readonly string _fileName;
        private readonly ConfigurationHierarchy _configurationHierarchy;

        public SaveOnlineConfigForm(string fileName, ConfigurationHierarchy configurationHierarchy, IWin32Window ownerWindow)
            : base(ownerWindow)
        {
            _fileName = fileName;
            // Kept as given; DoWork passes this same reference, with the file name, to the
            // controller on the worker's thread.
            _configurationHierarchy = configurationHierarchy;
            ShowBusy(CommonAppResources.SAVE_AS_ONLINE_CONFIGURATION);
            InitializeBackgoundWorker();
        }

        protected override void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = UIControllerSingleton.Instance.SaveAsConfiguration(_fileName, _configurationHierarchy);
        }
    }
}
