/*
 * Runs a firmware update through the FirmwareManager singleton on a background worker and shows
 * its progress in a small dialog with a primary percentage bar and a secondary bar for the current
 * stage. DoWork subscribes to the manager's progress event only for the duration of
 * UpdateFirmware. UpdateDialogState marshals each progress event to the UI thread and maps the
 * reported stage onto the bars and labels through updateProgressBars. When the worker finishes,
 * RunWorkerCompleted shows a message for the stage where the update stopped and closes the dialog.
 * A completed update instead leaves the dialog open with a tick and a Close button, and OnShown
 * restores the in-progress layout so the same form can be shown again.
 */
using DevExpress.XtraEditors;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.FirmwareManager;
using Dorrero.InsightII.Interfaces;
using Dorrero.Resources;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Dialog whose fields hold every argument that UpdateFirmware needs; the constructors only
    /// store them, and the upload starts when the base form runs its background worker.
    /// </summary>
    public class  FirmwareUploadProgress : Dorrero.InsightII.UIController.BackGroundWorkerBaseForm
    {
        string _firmwareFileName = string.Empty;
        BluetoothDeviceInfo _deviceInfo;
        /// <summary>
        /// Asset and firmware identifiers are passed through unchanged to UpdateFirmware.
        /// </summary>
        ushort usAssetID, usFirmwareID;
        FirmwareDeviceType _firmwareDeviceType = FirmwareDeviceType.IS;
        bool  _isInBootLoderMode;        
        byte _byteLevelLoginIndex;
        byte[] _password;
        /// <summary>
        /// Both flags default to true and keep that value unless a constructor overrides them.
        /// </summary>
        bool _bFirmwareUpgrade_IsReconnectRequired = true;
        bool _bFirmwareUpgrade_IsAuthenticationRequired = true;
        //Sets the local property for bootLoader byte
        byte _bootLoaderDeviceTypeCode;

        System.Windows.Forms.ProgressBar secondaryProgress;
        System.Windows.Forms.Label lblPrimaryState;
        System.Windows.Forms.Label lblSecondaryState;
        System.Windows.Forms.ProgressBar primaryProgress;
        System.Windows.Forms.Label lblSecondaryStateTitle;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.PictureBox updateCompleteTickbox;
        System.Windows.Forms.Label updateCompleteLabel;
        System.Windows.Forms.Button CloseButton;
        bool closeButtonClicked = false;

        /// <summary>
        /// Short constructor for a device not yet in bootloader mode: bootloader flag, bootloader
        /// code and login index stay at their default values (false, zero, zero) and the password
        /// stays null.
        /// </summary>
        public FirmwareUploadProgress(string firmwareFileName, BluetoothDeviceInfo deviceInfo, ushort selectedAssetID, ushort firmwareFileID, FirmwareDeviceType firmwareDeviceType, System.Windows.Forms.IWin32Window ownerWindow) :
            base(ownerWindow)
        {
            InitializeComponent();

            _firmwareFileName = firmwareFileName;
            _deviceInfo = deviceInfo;
            usAssetID = selectedAssetID;
            usFirmwareID = firmwareFileID;
            _firmwareDeviceType = firmwareDeviceType;

            // MT and IL devices still reconnect but skip authentication; every other device type
            // keeps both flags true.
            if (firmwareDeviceType == FirmwareDeviceType.MT || firmwareDeviceType == FirmwareDeviceType.IL)
            {
                _bFirmwareUpgrade_IsReconnectRequired = true;
                _bFirmwareUpgrade_IsAuthenticationRequired = false;
            }

            // Called last so the base worker is set up only after all upload parameters are
            // stored.
            InitializeBackgoundWorker();
        }

        /// <summary>
        /// Full constructor: the caller supplies the bootloader state, login index, password and
        /// both upgrade flags directly, with no per-device-type defaults applied.
        /// </summary>
        public FirmwareUploadProgress(string firmwareFileName, BluetoothDeviceInfo deviceInfo, ushort selectedAssetID, ushort firmwareFileID, FirmwareDeviceType firmwareDeviceType, bool isInBootloaderMode, byte bootLoaderDeviceTypeCode, System.Windows.Forms.IWin32Window ownerWindow,
            byte byteLevelIndex, byte[] password, bool bFirmwareUpgrade_IsReconnectRequired, bool bFirmwareUpgrade_IsAuthenticationRequired) :
            base(ownerWindow)
        {
            InitializeComponent();

            _firmwareFileName = firmwareFileName;
            _deviceInfo = deviceInfo;
            usAssetID = selectedAssetID;
            usFirmwareID = firmwareFileID;
            _firmwareDeviceType = firmwareDeviceType;
            _isInBootLoderMode = isInBootloaderMode;
            _bootLoaderDeviceTypeCode = bootLoaderDeviceTypeCode;

            _byteLevelLoginIndex = byteLevelIndex;
            _password = password;
            _bFirmwareUpgrade_IsReconnectRequired = bFirmwareUpgrade_IsReconnectRequired;
            _bFirmwareUpgrade_IsAuthenticationRequired = bFirmwareUpgrade_IsAuthenticationRequired;

            InitializeBackgoundWorker();
        }


        /// <summary>
        /// Builds the layout: the primary bar is Continuous with the default 0–100 range, so its
        /// value is a percentage, while the secondary bar starts as a Marquee. The completion tick,
        /// completion label and Close button start hidden, and Close starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.secondaryProgress = new System.Windows.Forms.ProgressBar();
            this.lblPrimaryState = new System.Windows.Forms.Label();
            this.lblSecondaryState = new System.Windows.Forms.Label();
            this.primaryProgress = new System.Windows.Forms.ProgressBar();
            this.lblSecondaryStateTitle = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.updateCompleteTickbox = new System.Windows.Forms.PictureBox();
            this.updateCompleteLabel = new System.Windows.Forms.Label();
            this.CloseButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.updateCompleteTickbox)).BeginInit();
            this.SuspendLayout();
            // 
            // secondaryProgress
            // 
            this.secondaryProgress.Location = new System.Drawing.Point(21, 96);
            this.secondaryProgress.MarqueeAnimationSpeed = 50;
            this.secondaryProgress.Name = "secondaryProgress";
            this.secondaryProgress.Size = new System.Drawing.Size(388, 15);
            this.secondaryProgress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.secondaryProgress.TabIndex = 0;
            // 
            // lblPrimaryState
            // 
            this.lblPrimaryState.AutoSize = true;
            this.lblPrimaryState.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F);
            this.lblPrimaryState.Location = new System.Drawing.Point(418, 34);
            this.lblPrimaryState.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblPrimaryState.Name = "lblPrimaryState";
            this.lblPrimaryState.Size = new System.Drawing.Size(63, 17);
            this.lblPrimaryState.TabIndex = 3;
            this.lblPrimaryState.Text = "Waiting...";
            // 
            // lblSecondaryState
            // 
            this.lblSecondaryState.AutoSize = true;
            this.lblSecondaryState.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F);
            this.lblSecondaryState.Location = new System.Drawing.Point(418, 94);
            this.lblSecondaryState.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblSecondaryState.Name = "lblSecondaryState";
            this.lblSecondaryState.Size = new System.Drawing.Size(63, 17);
            this.lblSecondaryState.TabIndex = 7;
            this.lblSecondaryState.Text = "Waiting...";
            // 
            // primaryProgress
            // 
            this.primaryProgress.Location = new System.Drawing.Point(21, 36);
            this.primaryProgress.Name = "primaryProgress";
            this.primaryProgress.Size = new System.Drawing.Size(388, 15);
            this.primaryProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.primaryProgress.TabIndex = 11;
            // 
            // lblSecondaryStateTitle
            // 
            this.lblSecondaryStateTitle.AutoSize = true;
            this.lblSecondaryStateTitle.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSecondaryStateTitle.Location = new System.Drawing.Point(20, 75);
            this.lblSecondaryStateTitle.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblSecondaryStateTitle.Name = "lblSecondaryStateTitle";
            this.lblSecondaryStateTitle.Size = new System.Drawing.Size(121, 17);
            this.lblSecondaryStateTitle.TabIndex = 6;
            this.lblSecondaryStateTitle.Text = "Waiting to upload...";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(18, 15);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(157, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "Firmware upload status:";
            // 
            // updateCompleteTickbox
            // 
            this.updateCompleteTickbox.BackgroundImage = global::Dorrero.InsightII.PresentationLayer.InsightIIApp.Properties.Resources.greenCheckMark;
            this.updateCompleteTickbox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.updateCompleteTickbox.Location = new System.Drawing.Point(141, 74);
            this.updateCompleteTickbox.Name = "updateCompleteTickbox";
            this.updateCompleteTickbox.Size = new System.Drawing.Size(67, 50);
            this.updateCompleteTickbox.TabIndex = 12;
            this.updateCompleteTickbox.TabStop = false;
            this.updateCompleteTickbox.Visible = false;
            // 
            // updateCompleteLabel
            // 
            this.updateCompleteLabel.AutoSize = true;
            this.updateCompleteLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.updateCompleteLabel.Location = new System.Drawing.Point(214, 91);
            this.updateCompleteLabel.Name = "updateCompleteLabel";
            this.updateCompleteLabel.Size = new System.Drawing.Size(128, 16);
            this.updateCompleteLabel.TabIndex = 13;
            this.updateCompleteLabel.Text = "Update Complete";
            this.updateCompleteLabel.Visible = false;
            // 
            // CloseButton
            // 
            this.CloseButton.Enabled = false;
            this.CloseButton.Location = new System.Drawing.Point(464, 103);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 14;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Visible = false;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // FirmwareUploadProgress
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(551, 138);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.updateCompleteLabel);
            this.Controls.Add(this.updateCompleteTickbox);
            this.Controls.Add(this.primaryProgress);
            this.Controls.Add(this.lblSecondaryState);
            this.Controls.Add(this.lblSecondaryStateTitle);
            this.Controls.Add(this.lblPrimaryState);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.secondaryProgress);
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "FirmwareUploadProgress";
            this.Text = "Updating Firmware";
            ((System.ComponentModel.ISupportInitialize)(this.updateCompleteTickbox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        /// <summary>
        /// Runs on the worker thread, so progress events raised by the manager during
        /// UpdateFirmware also arrive off the UI thread.
        /// </summary>
        protected override void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The handler is attached before the call so early stages such as Start are reported.
            // The finally block detaches it even when UpdateFirmware throws, so the singleton
            // keeps no reference to this form afterwards.
            try
            {
                // Register for progress notifications with the manager
                FirmwareManager.FirmwareManager.Instance.OnFirmwareUpdateProgressEventHandler +=
                    new OnFirmwareUpdateProgress(Instance_OnFirmwareUpdateProgressEventHandler);

                // The returned FirmwareUpdateUploadStatus becomes e.Result, which
                // RunWorkerCompleted reads as the stage the update ended in.
                e.Result = FirmwareManager.FirmwareManager.Instance.UpdateFirmware(
                    _firmwareFileName, _deviceInfo, usAssetID, usFirmwareID, _firmwareDeviceType, _isInBootLoderMode, _bootLoaderDeviceTypeCode,
                    _byteLevelLoginIndex, _password, _bFirmwareUpgrade_IsReconnectRequired, this._bFirmwareUpgrade_IsAuthenticationRequired);
            }
            finally
            {
                // De-Register from progress notifications of the manager
                FirmwareManager.FirmwareManager.Instance.OnFirmwareUpdateProgressEventHandler -=
                    new OnFirmwareUpdateProgress(Instance_OnFirmwareUpdateProgressEventHandler);
            }
        }

        /// <summary>
        /// An exception from DoWork arrives as e.Error and is shown as its message alone. Otherwise
        /// the returned stage picks an error message. Statuses without a case, such as Start or
        /// UpdateComplete, show nothing.
        /// </summary>
        protected override void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Check if we had any error
            if (e.Error != null)
            {
                // When e.Error is set, e.Result is never read; the close check below
                // short-circuits on the same test.
                MessageBox.Show(e.Error.Message);
            }
            else
            {
                // Check what the result of the firmware update was
                switch ((FirmwareUpdateUploadStatus)e.Result)
                {
                    // Knob found so is in wrong state, need user to update knob
                    case FirmwareUpdateUploadStatus.CheckingKnobPosition:
                        MessageBox.Show(CommonAppResources.FIRMWARE_KNOB_ERROR, CommonAppResources.FIRMWARE_UPLOAD_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;

                    // The boot code sent was wrong
                    case FirmwareUpdateUploadStatus.ConfirmBootloaderMode:
                        // The configured bootloader code is inserted into the mismatch text and
                        // followed on a new line by the bootloader confirmation instructions.
                        MessageBox.Show(String.Format(CommonAppResources.BOOTCODE_MISMATCH, _bootLoaderDeviceTypeCode) + "\n" +
                            CommonAppResources.FIRMWARE_CONFIRM_BOOTLOADER,
                            CommonAppResources.FIRMWARE_UPLOAD_TITLE, 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Hand);
                        break;

                    case FirmwareUpdateUploadStatus.ReadMaxPacketSize:
                        MessageBox.Show(CommonAppResources.FIRMWARE_READ_PACKET, CommonAppResources.FIRMWARE_UPLOAD_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;

                    case FirmwareUpdateUploadStatus.WriteFileSize:
                        MessageBox.Show(CommonAppResources.FIRMWARE_WRITE_SIZE, CommonAppResources.FIRMWARE_UPLOAD_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;
                    case FirmwareUpdateUploadStatus.Reconnecting:
                        MessageBox.Show(CommonAppResources.FIRMWARE_RECONNECT, CommonAppResources.FIRMWARE_UPLOAD_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;

                    case FirmwareUpdateUploadStatus.EnteringBootloader:
                        MessageBox.Show(CommonAppResources.FIRMWARE_ENTER_BOOTLOADER, CommonAppResources.FIRMWARE_UPLOAD_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;

                    case FirmwareUpdateUploadStatus.UploadingFirmware:
                        MessageBox.Show(CommonAppResources.FIRMWARE_UPLOAD, CommonAppResources.FIRMWARE_UPLOAD_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;
                }
            }

            // Close the firmware dialog unless the upload succeeded
            if (e.Error != null || (FirmwareUpdateUploadStatus)e.Result != FirmwareUpdateUploadStatus.UpdateComplete)
            {
                // On success the dialog stays open; the Close button enabled by
                // setUpdateCompleteUi is then the way out.
                Close();
            }
            
        }

        /// <summary>
        /// Resetting before the base call means the form is already back in its in-progress layout
        /// when it appears again after an earlier completed update.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            resetUpdateCompleteUi();
            base.OnShown(e);
        }

        /// <summary>
        /// Attached only while DoWork runs. It forwards to UpdateDialogState, which handles the
        /// thread switch.
        /// </summary>
        void Instance_OnFirmwareUpdateProgressEventHandler(object sender,
            FirmwareUpdateProgressEventArgs updateProgressEvent)
        {
            UpdateDialogState(updateProgressEvent);
        }

        /**
         * Updates the UI state of the dialog to reflect the events raised from the Firmware Manager to show the user which status
         * the update is currently in.
         * */
        void UpdateDialogState(FirmwareUpdateProgressEventArgs updateProgressEvent)
        {
            // Check the UI is execution in the right context
            if (this.InvokeRequired)
            {
                // Invoke is synchronous, so the worker thread waits until this update finishes.
                // That includes the modal CheckingKnobPosition warning below, so an AbortUpload from Cancel
                // happens before the manager continues. The recursive call runs on the UI thread,
                // where InvokeRequired is false.
                this.Invoke(new Action(()=>
                { 
                    UpdateDialogState(updateProgressEvent);
                }));
                return;
            }

            // Bytes and TotalBytes serve as a generic counter pair: byte counts during the upload,
            // and values divided by 1000 and shown as seconds during the reconnect stages.
            FwUpdateDialogProgressState dialogProgressState = updateProgressEvent.dialogProgressState;

            switch (updateProgressEvent.Status)
            {
                // Finding knob (1%)
                case FirmwareUpdateUploadStatus.Start:
                    updateProgressBars(1, 0);
                    break;
                // Waiting for user to boot knob (4%)
                case FirmwareUpdateUploadStatus.RetryCheckingKnobPosition:
                    updateProgressBars(4, 0);
                    break;
                // Knob found, user is warned below (8%)
                case FirmwareUpdateUploadStatus.CheckingKnobPosition:
                    updateProgressBars(8, 0);
                    break;
                // Device is in boot mode (8%)
                case FirmwareUpdateUploadStatus.EnteringBootloader:
                    updateProgressBars(8, 0);
                    break;
                // Awaiting device reconnection (10% - 30%)
                case FirmwareUpdateUploadStatus.SleepingBeforeReconnect:
                    // Maps the wait onto 10–30% of the primary bar. For example, Bytes 2500 of
                    // TotalBytes 5000 gives 10 + 0.5 × 20 = 20%. The remaining text is (5000 −
                    // 2500) / 1000 = 2 in integer division, so the label reads "2 sec remaining".
                    int percent = (int)(10 + ((double)dialogProgressState.Bytes / (double)dialogProgressState.TotalBytes * 20.0));
                    secondaryProgress.Style = ProgressBarStyle.Continuous;
                    string waitTime = ((dialogProgressState.TotalBytes - dialogProgressState.Bytes)/1000).ToString() + " sec remaining";
                    updateProgressBars(percent, dialogProgressState.Bytes, dialogProgressState.TotalBytes, "Awaiting device reconnection...", waitTime);
                    break;
                // Waiting for device to reconnect (31%)
                case FirmwareUpdateUploadStatus.Reconnecting:
                    // Passes 100 with no new maximum, then switches to Marquee, so the secondary
                    // value is not shown while reconnecting.
                    updateProgressBars(31, 100, -1, "Reconnecting...", "Please wait...");
                    secondaryProgress.Style = ProgressBarStyle.Marquee;
                    break;
                // Device not found yet, still searching (31%)
                case FirmwareUpdateUploadStatus.RetryingReconnect:
                    // The search progress is converted to a percentage to match the maximum of 100
                    // passed in the same call. For example, 3000 of 10000 gives 30.
                    double searchProgressPer = (double)dialogProgressState.Bytes / (double)dialogProgressState.TotalBytes * 100;
                    string waitTimeSec = ((dialogProgressState.TotalBytes - dialogProgressState.Bytes)/1000).ToString() + " sec remaining";
                    secondaryProgress.Style = ProgressBarStyle.Continuous;
                    updateProgressBars(31, searchProgressPer, 100, "Unable to find device. Searching...", waitTimeSec);
                    break;
                // Waiting for device to be put into boot loader mode (31%)
                case FirmwareUpdateUploadStatus.ConfirmBootloaderMode:
                    updateProgressBars(31, 0);
                    break;
                // Key exchange happened (33%)
                case FirmwareUpdateUploadStatus.WriteFileSize:
                    updateProgressBars(33, 0);
                    break;
                // Failed to enter boot mode (34%)
                case FirmwareUpdateUploadStatus.ReadMaxPacketSize:
                    updateProgressBars(34, 0);
                    break;
                // Login failed (35%)
                case FirmwareUpdateUploadStatus.IssueDownloadCommand:
                    updateProgressBars(35, 0);
                    break;
                // Uploading firmware, 35% - 100%
                case FirmwareUpdateUploadStatus.UploadingFirmware:
                    // The maximum is set to TotalBytes before calling updateProgressBars, so Bytes
                    // is clamped against the right range on this same call.
                    secondaryProgress.Style = ProgressBarStyle.Continuous;
                    secondaryProgress.Maximum = dialogProgressState.TotalBytes;
                    double secondaryPerc = (double)dialogProgressState.Bytes / (double)dialogProgressState.TotalBytes * 100;

                    // Uses a span of 67 rather than 65, so the sum passes 100 near the end and
                    // updateProgressBars clamps it. For example, half of the file gives 35 + 33.5
                    // = 68, and a full file gives 102, shown as 100.
                    int primaryPerc = (int)(35 + ((double)dialogProgressState.Bytes / (double)dialogProgressState.TotalBytes * 67));
                    // For example, 150000 of 300000 bytes shows "50% - 150 kB", using integer
                    // truncation for both numbers.
                    string secondaryText = string.Format("{0}% - {1} kB", (int)secondaryPerc, dialogProgressState.Bytes / 1000);
                    updateProgressBars(primaryPerc, dialogProgressState.Bytes, dialogProgressState.TotalBytes, "Uploading...", secondaryText);
                    break;
                // Successful upload
                case FirmwareUpdateUploadStatus.UpdateComplete:
                    // Only the completion layout is set; the primary bar keeps its last value
                    // while the label is forced to "100%".
                    setUpdateCompleteUi();
                    break;
            }

            // Placed after the switch so the 8% state is already drawn behind the warning box.
            // Choosing Cancel asks the manager to abort; choosing OK lets the upload continue.
            if (updateProgressEvent.Status == FirmwareUpdateUploadStatus.CheckingKnobPosition)
            {
                if (MessageBox.Show(CommonAppResources.FIRMWARE_KNOB_WARNING, CommonAppResources.FIRMWARE_UPLOAD_TITLE, 
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    FirmwareManager.FirmwareManager.Instance.AbortUpload();
                }
            }

            // Refresh repaints the labels at once instead of waiting for the next paint message.
            lblPrimaryState.Refresh();
            lblSecondaryState.Refresh();
        }

        /// <summary>
        /// Clamps each value into its bar's current range before assigning it, so out-of-range
        /// inputs such as 102 or negative numbers do not reach ProgressBar.Value. Optional
        /// arguments left at -1 or null keep the existing maximum and label texts.
        /// </summary>
        private void updateProgressBars(double primaryProgressValue, double secondaryProgressValue, int secondaryProgressMaxValue = -1, string secondaryProgressLabelTitleText = null, string secondaryProgressLabelSubText = null)
        {
            primaryProgress.Value = (int)Math.Max(primaryProgress.Minimum, Math.Min(primaryProgressValue, primaryProgress.Maximum));
            // The clamp uses the maximum in force before this call, and a new
            // secondaryProgressMaxValue is applied only afterwards. Callers that need the new
            // range for this value must set Maximum first, as the upload stage does.
            secondaryProgress.Value = (int)Math.Max(secondaryProgress.Minimum, Math.Min(secondaryProgressValue, secondaryProgress.Maximum));
            // With the primary maximum at its default of 100, the text equals the clamped value.
            // For example, 68 gives "68%".
            lblPrimaryState.Text = (((double)primaryProgress.Value / (double)primaryProgress.Maximum) * 100.0).ToString() + "%";
            
            if (secondaryProgressMaxValue != -1)
            {
                secondaryProgress.Maximum = secondaryProgressMaxValue;
            }
            if (secondaryProgressLabelTitleText != null)
            {
                lblSecondaryStateTitle.Text = secondaryProgressLabelTitleText;
            }
            if (secondaryProgressLabelSubText != null)
            {
                lblSecondaryState.Text = secondaryProgressLabelSubText;
            }

            primaryProgress.Refresh();
            secondaryProgress.Refresh();
        }

        /// <summary>
        /// Hides the whole secondary row and reveals the tick, completion label and an enabled
        /// Close button.
        /// </summary>
        private void setUpdateCompleteUi()
        {
            lblSecondaryState.Visible = false;
            lblSecondaryStateTitle.Visible = false;
            secondaryProgress.Visible = false;
            updateCompleteLabel.Visible = true;
            updateCompleteTickbox.Visible = true;
            CloseButton.Visible = true;
            CloseButton.Enabled = true;
            lblPrimaryState.Text = "100%";
        }

        // When the dialog is shown again, all components are reset in case the user wants to upgrade firmware again.
        private void resetUpdateCompleteUi()
        {
            // Reverses every change made by setUpdateCompleteUi and sets the primary label back to
            // "0%". Bar values and the secondary label texts are not touched.
            lblSecondaryState.Visible = true;
            lblSecondaryStateTitle.Visible = true;
            secondaryProgress.Visible = true;
            updateCompleteLabel.Visible = false;
            updateCompleteTickbox.Visible = false;
            CloseButton.Visible = false;
            CloseButton.Enabled = false;
            lblPrimaryState.Text = "0%";
        }

        /// <summary>
        /// Adds nothing to the base setup; both constructors call it after storing their fields.
        /// </summary>
        protected override void InitializeBackgoundWorker()
        {
            base.InitializeBackgoundWorker(); 
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Reachable only after completion, since the button is hidden and disabled until
            // setUpdateCompleteUi runs.
            Close();
        }
    }
}
