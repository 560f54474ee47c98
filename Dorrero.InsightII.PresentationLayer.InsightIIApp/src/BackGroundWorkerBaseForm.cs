using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Dorrero.InsightII.PresentationLayer.InsightIIApp;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.UIController
{
    /// <summary>
    /// A modal form that runs one operation on a background thread. StartOperation shows the form
    /// and returns once the operation has ended: OnAsyncResult has then been raised on the UI
    /// thread with the result, and an error of the operation is thrown again to the caller.
    /// Subclasses put the operation in BackgroundWorker_DoWork; one that reports its errors itself
    /// overrides BackgroundWorker_RunWorkerCompleted.
    /// </summary>
    public class BackGroundWorkerBaseForm : Form
    {
        private readonly IWin32Window _ownerWindow;
        private BackgroundWorker _backgroundWorker;
        private bool _isRunning;
        private Exception _error;

        public event EventHandler<AsyncOperationEventArgs> OnAsyncResult;

        public BackGroundWorkerBaseForm(IWin32Window ownerWindow)
        {
            _ownerWindow = ownerWindow;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// Shows the form modally while the operation runs.
        /// </summary>
        public void StartOperation()
        {
            _error = null;
            ShowDialog(_ownerWindow);
            if (_error != null)
            {
                ExceptionDispatchInfo.Capture(_error).Throw();
            }
        }

        protected virtual void InitializeBackgoundWorker()
        {
            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.DoWork += BackgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += (sender, e) => _isRunning = false;
            _backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
        }

        protected virtual void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        /// <summary>
        /// Raises OnAsyncResult and closes the form; an error is kept for StartOperation.
        /// </summary>
        protected virtual void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                LogWriter.Write(e.Error);
                _error = e.Error;
            }
            RaiseAsyncResult(e);
            Close();
        }

        /// <summary>
        /// Raises OnAsyncResult with the operation's result, or with null and the error's text.
        /// </summary>
        protected void RaiseAsyncResult(RunWorkerCompletedEventArgs e)
        {
            if (OnAsyncResult != null)
            {
                OnAsyncResult(this, e.Error == null ? new AsyncOperationEventArgs(e.Result, null) : new AsyncOperationEventArgs(null, e.Error.Message));
            }
        }

        /// <summary>
        /// Lays the form out as a wait box: the message above a running progress bar.
        /// </summary>
        protected void ShowBusy(string message)
        {
            Text = AppResources.INSIGHT_II;
            ClientSize = new Size(360, 80);
            UseWaitCursor = true;
            Controls.Add(new Label { Text = message, Location = new Point(15, 12), Size = new Size(330, 20) });
            Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(15, 42), Size = new Size(330, 18) });
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            _isRunning = true;
            _backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// The form stays open until its operation has ended.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = e.Cancel || _isRunning;
            base.OnFormClosing(e);
        }
    }
}
