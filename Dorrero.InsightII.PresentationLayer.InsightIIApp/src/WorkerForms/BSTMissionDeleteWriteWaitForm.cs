/*
 * Runs one mission removal on the connected BST in a background worker behind a busy window. The
 * constructor keeps the mission, the replacing mission's key and the password flag, shows the busy
 * text and sets up the worker. DoWork hands these three to the BST configuration handler, and
 * RunWorkerCompleted reports the outcome and closes the form.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.Resources;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Removes a mission from the connected BST and writes the remaining missions back.
    /// </summary>
    public class BSTMissionDeleteWriteWaitForm : Dorrero.InsightII.UIController.BackGroundWorkerBaseForm
    {
        private readonly MissionOperation _missionOperation;
        private readonly string _newMissionOperation;
        private readonly bool _passwordChanged;

        /// <param name="newMissionOperation">Key (operation id, serial number, actuator types) of the mission replacing it.</param>
        public BSTMissionDeleteWriteWaitForm(MissionOperation missionOperation, string newMissionOperation, bool passwordChanged, IWin32Window ownerWindow)
            : base(ownerWindow)
        {
            _missionOperation = missionOperation;
            _newMissionOperation = newMissionOperation;
            _passwordChanged = passwordChanged;
            ShowBusy(CommonAppResources.UPDATING_MISSION);
            InitializeBackgoundWorker();
        }

        protected override void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs off the UI thread; an exception thrown here arrives in RunWorkerCompleted
            // as e.Error instead of propagating.
            BSTConfigurationHandlerSingleton.Instance.RemoveOperation(_missionOperation, _newMissionOperation, _passwordChanged);
        }

        /// <summary>
        /// A failure is shown here.
        /// </summary>
        protected override void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // The failure text goes first and the exception's own message follows it.
                MessageBox.Show(this, CommonAppResources.DEL_MISSION_FAILED + " " + e.Error.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The result is passed on after any message box, on failure too, so the caller learns
            // the outcome before the form closes.
            RaiseAsyncResult(e);
            Close();
        }
    }
}
