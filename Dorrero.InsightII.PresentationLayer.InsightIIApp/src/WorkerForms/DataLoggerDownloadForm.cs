using System.ComponentModel;
using System.Windows.Forms;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.Resources;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Downloads the data loggers of one asset from the device, or downloads them again.
    /// </summary>
    public class DataLoggerDownloadForm : Dorrero.InsightII.UIController.BackGroundWorkerBaseForm
    {
        private readonly AssetDataLoggerInfo _assetDataLoggerInfo;
        private readonly bool _reload;

        public DataLoggerDownloadForm(AssetDataLoggerInfo assetDataLoggerInfo, bool reload, IWin32Window ownerWindow)
            : base(ownerWindow)
        {
            _assetDataLoggerInfo = assetDataLoggerInfo;
            _reload = reload;
            ShowBusy(reload ? CommonAppResources.UPDATING_DATA_LOGS : CommonAppResources.DOWNLOADING_DATA_LOGS);
            InitializeBackgoundWorker();
        }

        protected override void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            _assetDataLoggerInfo.LoadDataLogger(_reload);
        }

        /// <summary>
        /// A failure is shown here; the caller goes on without these logs.
        /// </summary>
        protected override void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(this, e.Error.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            RaiseAsyncResult(e);
            Close();
        }
    }
}
