using System.ComponentModel;
using System.Windows.Forms;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.Resources;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Reads a file stored on the connected BST: an IQ2 file as its raw bytes, any other as a
    /// ConfigurationHierarchy.
    /// </summary>
    public class FetchBSTConfigForm : Dorrero.InsightII.UIController.BackGroundWorkerBaseForm
    {
        private readonly BSTFileInfo _fileInfo;
        private readonly string _rootNodeID;
        private readonly string _fileNodeName;

        /// <param name="fileNodeName">Name of the file's tree node: the unique id of an IQ2 file.</param>
        public FetchBSTConfigForm(BSTFileInfo fileInfo, string rootNodeID, string fileNodeName, IWin32Window ownerWindow)
            : base(ownerWindow)
        {
            _fileInfo = fileInfo;
            _rootNodeID = rootNodeID;
            _fileNodeName = fileNodeName;
            ShowBusy(CommonAppResources.FETCHING_BST_CONFIG);
            InitializeBackgoundWorker();
        }

        protected override void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_fileInfo.DeviceType == "IQ2")
            {
                e.Result = UIControllerSingleton.Instance.GetBSTRawConfigurations(_fileInfo, _fileNodeName, _rootNodeID);
            }
            else
            {
                e.Result = UIControllerSingleton.Instance.OpenBSTConfigurations(_fileInfo, _rootNodeID);
            }
        }

        /// <summary>
        /// A failure is shown here; the result is then null.
        /// </summary>
        protected override void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(this, CommonAppResources.FETCH_BST_CONFIG_FAILED + " " + e.Error.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            RaiseAsyncResult(e);
            Close();
        }
    }
}
