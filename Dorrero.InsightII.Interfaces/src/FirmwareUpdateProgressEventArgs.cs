/*
 * Event data for firmware update progress that pairs the current step with the byte and message
 * counters. Handlers receive it through OnFirmwareUpdateProgress.
 */
using System;

namespace Dorrero.InsightII.Interfaces
{
    public class FirmwareUpdateProgressEventArgs : EventArgs
    {
        private FirmwareUpdateUploadStatus _status;
        private FwUpdateDialogProgressState _dialogProgressState;

        public FirmwareUpdateProgressEventArgs(FirmwareUpdateUploadStatus status, FwUpdateDialogProgressState dialogProgressState)
        {
            this._status = status;
            this._dialogProgressState = dialogProgressState;
        }

        public FirmwareUpdateUploadStatus Status
        {
            get { return this._status; }
            // Status can be reassigned after construction, but the counters object can only be
            // replaced by building a new instance.
            set { this._status = value; }
        }

        public FwUpdateDialogProgressState dialogProgressState
        {
            get { return this._dialogProgressState; }
        }
    }
}
