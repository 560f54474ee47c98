/*
 * Uploads a language file into a numbered slot of the actuator through the given configuration
 * client on a background worker. When the worker ends, a message box owned by this form reports
 * success or failure; then the result is passed on and the form closes.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.Resources;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Uploads a language file to the connected actuator and tells the user how it went.
    /// </summary>
    public class UploadLanguageFileProgress : Dorrero.InsightII.UIController.BackGroundWorkerBaseForm
    {
        private readonly IConfigurationClient _configurationClient;
        private readonly ushort _languageSlot;
        private readonly string _filePath;

        public UploadLanguageFileProgress(IConfigurationClient configurationClient, ushort languageSlot, string filePath, IWin32Window ownerWindow)
            : base(ownerWindow)
        {
            _configurationClient = configurationClient;
            _languageSlot = languageSlot;
            _filePath = filePath;
            ShowBusy(CommonAppResources.UPLOADING_LANGUAGE_FILE_ONLINE);
            InitializeBackgoundWorker();
        }

        protected override void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = _configurationClient.UploadLanguageFileToActuator(_languageSlot, _filePath);
        }

        protected override void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Result is read only when Error is null, because BackgroundWorker throws on reading
            // Result after the work failed.
            if (e.Error == null && (bool)e.Result)
            {
                MessageBox.Show(this, CommonAppResources.UPLOAD_LANGUAGE_SUCCESS, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // A false result gives the bare failure text. An error appends its message after a
                // space: "Timeout" gives the failure text followed by " Timeout".
                string reason = e.Error == null ? string.Empty : " " + e.Error.Message;
                MessageBox.Show(this, CommonAppResources.UPLOAD_LANGUAGE_FAIL + reason, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs only after the user dismisses the message box, since MessageBox.Show blocks,
            // and before the form closes.
            RaiseAsyncResult(e);
            Close();
        }
    }
}
