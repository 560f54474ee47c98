using System.ComponentModel;
using System.Windows.Forms;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.Resources;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Reads the list of files stored on the connected BST; the result is its
    /// ReadOnlyCollection of BSTConfigMetaData.
    /// </summary>
    public class BSTFetchConfigMissionWaitForm : Dorrero.InsightII.UIController.BackGroundWorkerBaseForm
    {
        public BSTFetchConfigMissionWaitForm(string bstName, IWin32Window ownerWindow)
            : base(ownerWindow)
        {
            ShowBusy(CommonAppResources.FETCHING_FILES_FRM_BST);
            Text = bstName;
            InitializeBackgoundWorker();
        }

        /// <summary>
        /// True when the file list could not be read.
        /// </summary>
        public bool ErrorWhileFetchingFiles { get; private set; }

        protected override void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = UIControllerSingleton.Instance.GetBSTConfigMetaData();
        }

        /// <summary>
        /// A failure is shown here and reported through ErrorWhileFetchingFiles.
        /// </summary>
        protected override void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ErrorWhileFetchingFiles = e.Error != null;
            if (ErrorWhileFetchingFiles)
            {
                MessageBox.Show(this, e.Error.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            RaiseAsyncResult(e);
            Close();
        }
    }
}
