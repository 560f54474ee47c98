using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.Resources;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Writes missions to the connected BST: the missions in a new order, a custom mission file
    /// with its supporting files, or one new mission.
    /// </summary>
    public class BSTMissionWriteWaitForm : Dorrero.InsightII.UIController.BackGroundWorkerBaseForm
    {
        private readonly Action _write;

        public BSTMissionWriteWaitForm(List<MissionOperation> missionOrder, IWin32Window ownerWindow)
            : this(() => BSTConfigurationHandlerSingleton.Instance.WriteMissionFile(missionOrder), ownerWindow)
        {
        }

        /// <param name="operationID">The custom mission's operation, which the mission file itself holds.</param>
        public BSTMissionWriteWaitForm(ushort operationID, string customMissionFile, string[] supportedFiles, IWin32Window ownerWindow)
            : this(() => BSTConfigurationHandlerSingleton.Instance.WriteMissionFile(customMissionFile, supportedFiles), ownerWindow)
        {
        }

        public BSTMissionWriteWaitForm(ushort operationID, byte[] actuatorTypes, Dictionary<ushort, Dictionary<ushort, List<ushort>>> readOnlyDynamicFileObjectIndices,
            string filePath, string serialNumber, string password, bool isRemoved, IWin32Window ownerWindow)
            : this(() => BSTConfigurationHandlerSingleton.Instance.AddOperation(operationID, actuatorTypes, readOnlyDynamicFileObjectIndices, filePath, serialNumber, password, isRemoved), ownerWindow)
        {
        }

        private BSTMissionWriteWaitForm(Action write, IWin32Window ownerWindow)
            : base(ownerWindow)
        {
            _write = write;
            ShowBusy(CommonAppResources.WRITTING_MISSION);
            InitializeBackgoundWorker();
        }

        /// <summary>
        /// True when the missions were written.
        /// </summary>
        public bool IsWriteSuccessful { get; private set; }

        protected override void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            _write();
        }

        /// <summary>
        /// A mission that is defined already goes back to the caller; any other failure is shown
        /// here and reported through IsWriteSuccessful.
        /// </summary>
        protected override void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsWriteSuccessful = e.Error == null;
            if (e.Error == null || e.Error is BSTOperationAlreadyDefinedException)
            {
                base.BackgroundWorker_RunWorkerCompleted(sender, e);
                return;
            }
            MessageBox.Show(this, CommonAppResources.WRITE_MISSION_FAILED + " " + e.Error.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
            RaiseAsyncResult(e);
            Close();
        }
    }
}
