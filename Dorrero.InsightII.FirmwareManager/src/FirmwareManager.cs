using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.CommunicationManager.Commands;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Threading;

namespace Dorrero.InsightII.FirmwareManager
{
    /// <summary>
    /// Singleton that runs the firmware update as a polled state machine, caches parsed file
    /// headers by path and reports progress through one event.
    /// </summary>
    public class FirmwareManager
    {
        /// <summary>
        /// The reconnection delay.
        /// </summary>
        // From the serial port interface specification:  When a new bootloader is used, the horsepower parts per million is stored or cleared 
        //  and the schedule structure is changed.  This can take up to 25 seconds to complete on a start up following an update and is ONLY required 
        //  following the firmware update - although no harm if left on 
        // The 25s delay is for the PRO_UIB
        private const int PRO_UIB_DELAY = 25000;
        /// <summary>
        /// Default reconnection wait of 5 s, used unless the controller reports PRO_UIB_TYPE.
        /// </summary>
        private const int TRADITIONAL_UIB_DELAY = 5000;

        /// <summary>
        /// The max CVA packet size.
        /// </summary>
        private const int CVA_MAX_PACKET_SIZE = 2048;

        /// <summary>
        /// CVA Type 1
        /// </summary>
        private const byte CVA_TYPE1 = 12;

        private const byte CVA_TYPE2 = 13;

        /// <summary>
        /// ROM Type
        /// </summary>
        private const byte ROM_TYPE = 14;

        /// <summary>
        /// BST Type
        /// </summary>
        private const byte BST_TYPE = 8;

        /// <summary>
        /// RHSP Type
        /// </summary>
        private const byte RHSP_TYPE = 53;

        /// <summary>
        /// PRO UIB Type
        /// </summary>
        private const byte PRO_UIB_TYPE = 26;

        /// <summary>
        /// Unknown Type
        /// </summary>
        private const byte UNKNOWN_TYPE = 0;

        /// <summary>
        /// The _dict firmware.
        /// </summary>
        private Dictionary<string, FirmwareDetails> _dictFirmware = new Dictionary<string, FirmwareDetails>();

        /// <summary>
        /// Specifies whether state machine is completed.
        /// </summary>
        private bool boolStateMachineCompleted;

        /// <summary>
        /// Specifies message status.
        /// </summary>
        private bool boolWriteSuccess;

        /// <summary>
        /// From the serial port interface specification:  When a new bootloader is used, the horsepower parts per million is stored or cleared 
        /// and the schedule structure is changed.  This can take up to 25 seconds to complete on a start up following an update and is ONLY required 
        /// following the firmware update - although no harm if left on.
        /// </summary>
        private int reconnectionDelay = TRADITIONAL_UIB_DELAY;

        /// <summary>
        /// Delay time finish.
        /// </summary>
        private DateTime delayFinishTime;

        /// <summary>
        /// Protoco Instance.
        /// </summary>
        private static FirmwareManager _instance;

        /// <summary>
        /// The u8 field interface type.
        /// </summary>
        private byte u8FieldInterfaceType;

        /// <summary>
        /// The _firmware status
        /// </summary>
        private FirmwareUpdateUploadStatus _firmwareStatus;

        #region "Constructor"
        /// <summary>
        /// Supress default constructor
        /// </summary>
        private FirmwareManager()
        {

        }
        #endregion Constructor

        #region "Events"

        /// <summary>
        /// Handles FirmwareUpdate Progress
        /// </summary>
        public event OnFirmwareUpdateProgress OnFirmwareUpdateProgressEventHandler;

        #endregion Events

        #region "Singleton Access"
        /// <summary>
        /// Managed Instance.
        /// </summary>
        public static FirmwareManager Instance
        {
            get
            {
                // Created on first access and reused for the rest of the process, so fields such
                // as reconnectionDelay and u8FieldInterfaceType carry over between updates.
                if (_instance == null)
                    _instance = new FirmwareManager();
                return _instance;
            }
        }
        #endregion Singleton Access

        #region "Public Properties"

        /// <summary>
        /// Gets or sets the firm ware collection.
        /// </summary>
        /// <value>The firm ware collection.</value>
        public Dictionary<string, FirmwareDetails> FirmwareCollection
        {
            get { return _dictFirmware; }
            // Replaces the whole cache. A null collection makes GetFirmwareDetails throw.
            set { _dictFirmware = value; }
        }

        #endregion Public Properties

        #region "public Methods "

        /// <summary>
        /// Gets the device list to upload firmware.
        /// </summary>
        /// <param name="firmwareFileName">Name of the firmware file.</param>
        /// <param name="listAvlblDevices">List of available devices.</param>
        /// <returns>The device list compatible to given firmware.</returns>
        public List<string> GetDeviceListToUploadFirmware(string firmwareFileName, List<BluetoothDeviceInfo> listAvlblDevices)
        {
            // Returns every device name in list order. An empty list gives an empty result.
            List<string> listDevicesToUpload = new List<string>();

            foreach (BluetoothDeviceInfo device in listAvlblDevices)	
            {		 
                listDevicesToUpload.Add(device.DeviceName);	
            }		

            return listDevicesToUpload;
        }

        /// <summary>
        /// Gets the firmware details.
        /// </summary>
        /// <param name="firmwareFileName">Name of the firmware file.</param>
        /// <returns>Firmware file details.</returns>
        public FirmwareDetails GetFirmwareDetails(string firmwareFileName)
        {
            // Cached by exact path string. A file changed on disk after its first parse still
            // returns the cached details. Invalid files are not cached and return null on every
            // call.
            if (_dictFirmware.ContainsKey(firmwareFileName))
                return _dictFirmware[firmwareFileName];
            else if (this.IsValidFirmware(firmwareFileName))
            {
                FirmwareDetails objFirmware = ParseFirmwareHeader(firmwareFileName);
                _dictFirmware.Add(firmwareFileName, objFirmware);
                return objFirmware;
            }
            return null;
        }

        /// <summary>
        /// Determines whether [is firmware compatible] [the specified firmware file name].
        /// </summary>
        /// <param name="firmwareFileName">Name of the firmware file.</param>
        /// <param name="firmwareDeviceType">Type of the firmware device.</param>
        /// <returns>
        /// 	<c>true</c> if [is firmware compatible] [the specified firmware file name]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsFirmwareCompatible(string firmwareFileName, string firmwareDeviceType)
        {
            // Returns false when the file has no valid header. The device type comparison trims
            // both sides and ignores case. firmwareDeviceType must not be null.
            bool result = false;
            FirmwareDetails details = this.GetFirmwareDetails(firmwareFileName);
            if (details != null)
                if (String.Compare(details.DeviceType.Trim(), firmwareDeviceType.Trim(), true) == 0)
                    result = true;
            return result;
        }

        /// <summary>
        /// Opens the firmware file.
        /// </summary>
        /// <param name="firmwareFileName">Name of the firmware file.</param>
        /// <returns>Firmware details.</returns>
        public FirmwareDetails OpenFirmware(string firmwareFileName)
        {
            // Same lookup as GetFirmwareDetails, so opening a file also caches its header.
            return GetFirmwareDetails(firmwareFileName);
        }

        /// <summary>
        /// Updates the firmware.
        /// </summary>
        /// <param name="firmwareFileName">Name of the firmware file.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="assetID"> Field controller asset id.</param>
        /// <param name="firmwareFileID"> Firmware file id to be updated.</param>
        /// <param name="firmwareDeviceType">Firmware device type--Actuator/BSEM/BST etc </param>
        /// <param name="isInBootloaderMode">Whether device is in bootloader mode. </param>
        /// <param name="bootLoaderDeviceTypeCode">The field controller bootloader code.</param>
        /// <param name="byteLevelLoginIndex">Specifies login index.</param>
        /// <param name="password">Specifies password.</param>
        /// <param name="bFirmwareUpgrade_IsReconnectRequired">FirmwareUpgrade_IsReconnectRequired</param>
        /// <param name="bFirmwareUpgrade_IsAuthenticationRequired">FirmwareUpgrade_IsAuthenticationRequired </param>
        /// <returns> The firmware update progress status. </returns>
        public FirmwareUpdateUploadStatus UpdateFirmware(string firmwareFileName, BluetoothDeviceInfo deviceName, ushort assetID,
            ushort firmwareFileID, FirmwareDeviceType firmwareDeviceType, bool isInBootloaderMode, byte bootLoaderDeviceTypeCode,
            byte byteLevelLoginIndex, byte[] password, bool bFirmwareUpgrade_IsReconnectRequired, bool bFirmwareUpgrade_IsAuthenticationRequired)
        {
            FwUpdateDialogProgressState state = new FwUpdateDialogProgressState(0, 0, 0);
            FirmwareUpdateProgressEventArgs progress = new FirmwareUpdateProgressEventArgs(FirmwareUpdateUploadStatus.Start, state);

            try
            {
                LogWriter.Write(LogWriter.Level.DebugInfo, "In: Upload Firmware");

                // The completion flag is a field shared with AbortUpload, so it must be cleared
                // before each run; the status starts again too.
                boolStateMachineCompleted = false;
                _firmwareStatus = FirmwareUpdateUploadStatus.Start;

                // Max Packet Size
                int iMaxPacketSize = 0;

                // Does firmware file exist?
                if (File.Exists(firmwareFileName) == false)
                {
                    LogWriter.Write(LogWriter.Level.DebugInfo, "Exception: Upload Firmware: FileNotFoundException");
                    throw new FileNotFoundException(CommonAppResources.FILE_NOT_FOUND, firmwareFileName);
                }
                // Parse the firmware file.
                FirmwareDetails firmwareDetails = GetFirmwareDetails(firmwareFileName);

                // Initiate firmware update process.
                if (OnFirmwareUpdateProgressEventHandler != null)
                {
                    progress.Status = _firmwareStatus;
                    OnFirmwareUpdateProgressEventHandler(this, progress);
                    LogWriter.Write(LogWriter.Level.DebugInfo, "Progress: Upload Firmware: " + progress.Status);
                }

                // BSEM0 does not use the state machine. It sends the download command, waits up to
                // 500 ms for a "BeginFwUpdate" line, then streams the raw file in 4000-byte
                // packets.
                if (firmwareDeviceType == FirmwareDeviceType.BSEM0)
                {
                    _firmwareStatus = FirmwareUpdateUploadStatus.Start;

                    // Fail if the BST is disconnected
                    if (!DeviceManagement.DeviceConnected)
                    {
                        return FirmwareUpdateUploadStatus.UpdateFailed;
                    }

                    if (IssueDownloadCommand(FirmwareDeviceType.BSEM0, firmwareFileID, false) == MsgStatus.ACK_OK)
                    {
                        NetworkStream stream = ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).GetStream();
                        stream.ReadTimeout = 500;

                        try
                        {
                            // A read timeout throws IOException, which the catch below turns into
                            // UpdateFailed.
                            if (new StreamReader(stream).ReadLine() == "BeginFwUpdate")
                            {
                                _firmwareStatus = FirmwareUpdateUploadStatus.UploadingFirmware;
                                if (OnFirmwareUpdateProgressEventHandler != null)
                                {
                                    progress = new FirmwareUpdateProgressEventArgs(_firmwareStatus, state);
                                    OnFirmwareUpdateProgressEventHandler(this, progress);
                                    LogWriter.Write(LogWriter.Level.DebugInfo, "Progress: Upload Firmware: " + progress.Status);
                                }
                            }
                            else
                            {
                                _firmwareStatus = FirmwareUpdateUploadStatus.UpdateFailed;
                            }
                        }
                        catch (Exception)
                        {
                            _firmwareStatus = FirmwareUpdateUploadStatus.UpdateFailed;
                        }
                    }
                    else
                    {
                        _firmwareStatus = FirmwareUpdateUploadStatus.UpdateFailed;
                        boolStateMachineCompleted = true;
                        MessageBox.Show("Firmware update failed. Please ensure the Setting Tool is close to your PC and that the batteries are fresh, and try again.");
                        return _firmwareStatus;
                    }

                    // 4000 is the packet size used for BSEM0 raw data.
                    if (_firmwareStatus != FirmwareUpdateUploadStatus.UpdateFailed && UploadEspModemFirmware(firmwareFileName, 4000, progress))
                        _firmwareStatus = FirmwareUpdateUploadStatus.UpdateComplete;
                    else
                    {
                        _firmwareStatus = FirmwareUpdateUploadStatus.UpdateFailed;
                        MessageBox.Show("Firmware update failed. Please ensure the Setting Tool is close to your PC and that the batteries are fresh, and try again.");
                    }

                    return _firmwareStatus;
                }
                if (firmwareDeviceType == FirmwareDeviceType.BST)
                {
                    _firmwareStatus = FirmwareUpdateUploadStatus.EnteringBootloader;
                }
                else
                {
                    // Get the firmware controller type from the device. Based on the controller type, wait sequence varies prior to attempting firmware download.
                    ReadIndex fieldInterface = new ReadIndex(GlobalConstants.ACTUATOR_CONNECTION_OBJECT_ID, 0x22, 0x01);
                    fieldInterface.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                    try
                    {
                        ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(fieldInterface);

                        // Only a controller that reports PRO_UIB_TYPE switches to the 25 s
                        // reconnection delay. Any other value leaves reconnectionDelay as it is.
                        if (fieldInterface.IndexData[0] == PRO_UIB_TYPE)
                        {
                            reconnectionDelay = PRO_UIB_DELAY;
                        }

                        // A device already in bootloader mode skips the knob check and the reset
                        // and goes straight to confirmation.
                        if (isInBootloaderMode)
                            _firmwareStatus = FirmwareUpdateUploadStatus.ConfirmBootloaderMode;
                        else
                            _firmwareStatus = FirmwareUpdateUploadStatus.CheckingKnobPosition;
                    }
                    catch (CommandFailedException commandFailedException) when (commandFailedException.Error == ErrorCode.UNSUPPORTED_INDEX)
                    {
                        // Device is a traditional UIB, other controller or Cloud UIB. 
                        reconnectionDelay = TRADITIONAL_UIB_DELAY;
                        if (isInBootloaderMode)
                            _firmwareStatus = FirmwareUpdateUploadStatus.ConfirmBootloaderMode;
                        else
                            _firmwareStatus = FirmwareUpdateUploadStatus.CheckingKnobPosition;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

                // Get the firmware file size.
                FileStream fileStream = new FileStream(firmwareFileName, FileMode.Open, FileAccess.Read);
                // The size is that of the whole file, header included, which matches the bytes
                // UploadFirmware later sends.
                uint firmwareFileSize = (uint)fileStream.Length;
                fileStream.Close();

                bool isMainBoard = false;
                // The main board is recognised by the actuator connection object id. This choice
                // selects the packet size, the download command and the form of the size write.
                if (assetID == CustomBitConverter.ToUInt16(GlobalConstants.ACTUATOR_CONNECTION_OBJECT_ID, 0))
                {
                    // downloading CVA main firmware
                    isMainBoard = true;
                }
                else
                {
                    // downloading CVA payload firmware
                    isMainBoard = false;
                }

                // Counts reconnect attempts. Every pass through ReconnectDevice uses one, whether
                // or not the connect throws. The fifth failed attempt ends the run with an
                // exception, and each earlier failure waits the full reconnection delay again.
                // With a PRO_UIB that is up to 25 s after the reset plus four more 25 s waits.
                int retryCnt = 5;
                do
                {
                    switch (_firmwareStatus)
                    {
                        case FirmwareUpdateUploadStatus.CheckingKnobPosition:
                            // This state repeats, re-reading the status flags on every pass, until
                            // the knob reads as stop or the update is aborted.
                            if (isKnobInStop())
                                _firmwareStatus = FirmwareUpdateUploadStatus.EnteringBootloader;
                            else
                                _firmwareStatus = FirmwareUpdateUploadStatus.CheckingKnobPosition;
                            break;

                        case FirmwareUpdateUploadStatus.EnteringBootloader:
                            if (EnterBootloader(firmwareFileID))
                            {
                                // Drops the BST link here so that ReconnectDevice opens a new one.
                                // ReconnectDevice only connects when DeviceConnected is false.
                                if (firmwareDeviceType == FirmwareDeviceType.BST)
                                { DeviceManagement.DisconnectDevice(); }
                                _firmwareStatus = FirmwareUpdateUploadStatus.SleepingBeforeReconnect;
                                if ((firmwareDeviceType != FirmwareDeviceType.CVA && isMainBoard) || firmwareDeviceType == FirmwareDeviceType.BST || u8FieldInterfaceType == RHSP_TYPE)
                                {
                                    // Delay dependant on UIB Type (0xFC)
                                    progress = new FirmwareUpdateProgressEventArgs(_firmwareStatus, new FwUpdateDialogProgressState(0, 0, this.reconnectionDelay));
                                    // delayFinishTime is reconnectionDelay after the reset was
                                    // sent, for example 25000 ms for a PRO_UIB. The same value
                                    // goes into the progress state so the dialog can show the
                                    // wait.
                                    this.delayFinishTime = System.DateTime.Now.AddMilliseconds(this.reconnectionDelay);
                                }
                                else
                                {
                                    // Delay dependant on UIB Type (0xFC)
                                    progress = new FirmwareUpdateProgressEventArgs(_firmwareStatus, new FwUpdateDialogProgressState(0, 0, this.reconnectionDelay));
                                    this.delayFinishTime = System.DateTime.Now.AddMilliseconds(this.reconnectionDelay);
                                }
                            }
                            else
                            {
                                boolStateMachineCompleted = true;
                            }
                            break;

                        case FirmwareUpdateUploadStatus.SleepingBeforeReconnect:
                        case FirmwareUpdateUploadStatus.RetryingReconnect:
                            // Both states wait for delayFinishTime, checked once per loop pass.
                            // Reconnecting is entered after a failed connect with a fresh delay.
                            if (System.DateTime.Compare(System.DateTime.Now, this.delayFinishTime) >= 0)
                            {
                                _firmwareStatus = FirmwareUpdateUploadStatus.Reconnecting;
                            }
                            else
                            {
                                // Bytes is set to TotalBytes minus the milliseconds still left.
                                // With TotalBytes 5000 and 1200 ms remaining it becomes 3800.
                                if (OnFirmwareUpdateProgressEventHandler != null)
                                {
                                    // Update the elapsed delay for the update dialog
                                    progress.dialogProgressState.Bytes = (progress.dialogProgressState.TotalBytes - (int)((this.delayFinishTime.Ticks - System.DateTime.Now.Ticks) / TimeSpan.TicksPerMillisecond));
                                    LogWriter.Write(LogWriter.Level.DebugInfo, "Progress: Delaying: " + progress.Status);
                                    System.Threading.Thread.Sleep(100);
                                }
                            }
                            break;

                        case FirmwareUpdateUploadStatus.Reconnecting:

                            try
                            {
                                // Counted before connecting so that the fifth failure is the last.
                                retryCnt--;
                                if (DeviceManagement.DeviceConnected == false)
                                {
                                    DeviceManagement.ConnectDevice();
                                }
                            }
                            catch (Exception exception)
                            {
                                if (retryCnt == 0)
                                {
                                    throw new CommunicationFailedException("Could not reconnect after sending reset-to-bootloader packet. Please power cycle the " +
                                    (firmwareDeviceType == FirmwareDeviceType.BST ? "Setting Tool" : "actuator TWICE") + " and try again.", exception);
                                }
                                _firmwareStatus = FirmwareUpdateUploadStatus.RetryingReconnect;
                                // A failed connect waits the full reconnection delay again before
                                // the next attempt.
                                this.delayFinishTime = System.DateTime.Now.AddMilliseconds(this.reconnectionDelay);
                                break;
                            }

                            // If the connect call returns without error but the device is still
                            // disconnected, the run ends with status ReconnectDevice.
                            if (DeviceManagement.DeviceConnected)
                            {
                                // Login to bootloader mode
                                if (bFirmwareUpgrade_IsAuthenticationRequired == true)
                                {
                                    // Authentication failures are only logged. The run goes on,
                                    // and ConfirmBootloaderMode decides whether the device answers
                                    // as expected.
                                    Thread.Sleep(2000);
                                    try
                                    {
                                        CommunicationManagerSingleton.Instance.AuthenticateActuator(byteLevelLoginIndex, password, Command_OnCmdCompleteEventHandler);
                                    }
                                    catch (Exception exp)
                                    {
                                        LogWriter.Write(LogWriter.Level.DebugInfo, exp.Message);
                                    }
                                }
                                _firmwareStatus = FirmwareUpdateUploadStatus.ConfirmBootloaderMode;
                            }
                            else
                            {
                                boolStateMachineCompleted = true;
                            }
                            break;

                        case FirmwareUpdateUploadStatus.ConfirmBootloaderMode:
                            Thread.Sleep(2000);
                            // BST skips the confirmation read. Other devices must report the
                            // expected bootloader code, or the run stops in this state.
                            if (firmwareDeviceType == FirmwareDeviceType.BST || ConfirmBootloaderMode(firmwareDeviceType, assetID, bootLoaderDeviceTypeCode))
                            {
                                _firmwareStatus = FirmwareUpdateUploadStatus.WriteFileSize;
                            }
                            else
                            {
                                boolStateMachineCompleted = true;
                            }
                            break;

                        case FirmwareUpdateUploadStatus.WriteFileSize:
                            if (WriteFileSize(firmwareFileSize, firmwareDeviceType, firmwareFileID, assetID) == MsgStatus.ACK_OK)
                            {
                                _firmwareStatus = FirmwareUpdateUploadStatus.ReadMaxPacketSize;
                            }
                            else
                            {
                                boolStateMachineCompleted = true;
                            }
                            break;

                        case FirmwareUpdateUploadStatus.ReadMaxPacketSize:
                            if (ReadMaxPacketSize(ref iMaxPacketSize, firmwareDeviceType, firmwareFileID, isMainBoard))
                            {
                                _firmwareStatus = FirmwareUpdateUploadStatus.IssueDownloadCommand;
                            }
                            else
                            {
                                boolStateMachineCompleted = true;
                            }
                            break;

                        case FirmwareUpdateUploadStatus.IssueDownloadCommand:
                            if (IssueDownloadCommand(firmwareDeviceType, firmwareFileID, isMainBoard) == MsgStatus.ACK_OK)
                            {
                                _firmwareStatus = FirmwareUpdateUploadStatus.UploadingFirmware;
                            }
                            else
                            {
                                boolStateMachineCompleted = true;
                            }
                            break;

                        case FirmwareUpdateUploadStatus.UploadingFirmware:
                            if (UploadFirmware(firmwareFileName, iMaxPacketSize, firmwareFileID) == MsgStatus.ACK_OK)
                            {
                                _firmwareStatus = FirmwareUpdateUploadStatus.UpdateComplete;
                                // Both outcomes end the loop. Only an ACK_OK result
                                // leaves the status at UpdateComplete.
                                boolStateMachineCompleted = true;
                            }
                            else
                            {
                                boolStateMachineCompleted = true;
                            }
                            break;
                    }

                    // Raised after every pass, so states that repeat, such as the knob wait and
                    // the reconnect delay, produce a stream of events.
                    if (OnFirmwareUpdateProgressEventHandler != null)
                    {
                        progress.Status = _firmwareStatus;
                        OnFirmwareUpdateProgressEventHandler(this, progress);
                        LogWriter.Write(LogWriter.Level.DebugInfo, "Progress: Upload Firmware: " + progress.Status);
                    }
                }
                // The loop ends only when boolStateMachineCompleted is set, either by a step or by
                // AbortUpload. On failure, _firmwareStatus still holds the state that stopped the
                // run (for example WriteFileSize), and that is the value returned. It is not
                // UpdateFailed.
                while (boolStateMachineCompleted != true)
                    ;
                LogWriter.Write(LogWriter.Level.DebugInfo, "Out: Upload Firmware");
                return _firmwareStatus;
            }
            catch (Exception ex)
            {
                LogWriter.Write(LogWriter.Level.DebugInfo, "Exception Block: Upload Firmware: " + ex.Message);

                throw ex;
            }
            finally
            {
                // To make sure subsequent attempt to upgrade firmware will not be rejected from where bluetooth connection is already active.
                DeviceManagement.DisconnectDevice();
            }
        }

        /// <summary>
        /// Scans the first 20 bytes of the sub-device list as ten two-byte entries, looking for
        /// 0x08 0x30. A shorter reply throws, and the exception is logged and rethrown. On a match,
        /// u8FieldInterfaceType is set from that object and is later used to pick the delay branch.
        /// With no match the field keeps any earlier value.
        /// </summary>
        private bool CheckIfRHSConnected()
        {
            uint count;
            try
            {
                /// Reads the Sub Device Device Type
                ReadIndex subDeviceType = new ReadIndex(GlobalConstants.ACTUATOR_CONNECTION_OBJECT_ID, 0x11, 0x01);
                subDeviceType.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(subDeviceType);

                for (count = 0; count < 20; count = count + 2)
                {
                    if ((subDeviceType.IndexData[count] == 0x08) && (subDeviceType.IndexData[count + 1] == 0x30))
                    {
                        try
                        {
                            // Reads the Field Interface Device Type
                            ReadIndex FieldInterface = new ReadIndex(new byte[] { 0x08, 0x30 }, 0x00, 0x01);
                            FieldInterface.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                            ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(FieldInterface);

                            u8FieldInterfaceType = FieldInterface.IndexData[0];
                        }
                        catch (Exception exp)
                        {
                            LogWriter.Write(LogWriter.Level.DebugInfo, "Exception Block: Upload Firmware: " + exp.Message + "RHS FieldInterface Not Read");
                            u8FieldInterfaceType = 0;
                            throw exp;
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Write(LogWriter.Level.DebugInfo, "Exception Block: Upload Firmware: " + ex.Message + "RHS Not connected/powered");
                throw ex;
            }
            return false;
        }

        /// <summary>
        /// Knob in stop or not
        /// </summary>
        /// <returns>Returns true if knob is in stop</returns>
        private bool isKnobInStop()
        {
            bool bIsKnobInStop = false;

            /// Reads the Status Flags
            ReadIndex statusFlag = new ReadIndex(new byte[] { 0x01, 0x62 }, 0x00, 0x01);
            statusFlag.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
            ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(statusFlag);

            if (CheckIfRHSConnected() == true)
            {
                ReadIndex subDeviceType = new ReadIndex(new byte[] { 0x09, 0xB0 }, 0x00, 0x01);
                subDeviceType.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(subDeviceType);

                if ((subDeviceType.IndexData[0] == 0x03) && (statusFlag.IndexData[0] == 0x02))
                {
                    bIsKnobInStop = true;
                }
                else if (statusFlag.IndexData[0] == 0x03)
                {
                    bIsKnobInStop = true;
                }
                else
                {
                    bIsKnobInStop = false;
                }
            }
            else if (statusFlag.IndexData[0] == 0x03)
            {
                bIsKnobInStop = true;
            }
            else
            {
                bIsKnobInStop = false;
            }
            return bIsKnobInStop;
        }

        /// <summary>
        /// Confirm bootloader mode.
        /// </summary>
        /// <param name="firmwareDeviceType"> The firmware actuator controller type.</param>
        /// <param name="assetID"> The Field contoller asset id.</param>
        /// <param name="bootLoaderDeviceTypeCode">The Field controller bootloader code. </param>
        /// <returns> Returns whether the device is in bootloader mode.</returns>
        private bool ConfirmBootloaderMode(FirmwareDeviceType firmwareDeviceType, ushort assetID, byte bootLoaderDeviceTypeCode)
        {
            bool result = false;
            if ((firmwareDeviceType == FirmwareDeviceType.CVA) && (assetID == CustomBitConverter.ToUInt16(GlobalConstants.ACTUATOR_CONNECTION_OBJECT_ID, 0)))
            {
                // Read the device type
                ReadBlock objDeviceType = new ReadBlock(CustomBitConverter.GetBytes(assetID), 0, 0x0A);
                objDeviceType.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(objDeviceType);

                // The first byte of the device type block must equal the bootloader code supplied
                // by the caller.
                if (objDeviceType.BlockData[0] == bootLoaderDeviceTypeCode)
                    result = true;
                else
                    result = false;
            }
            else if (firmwareDeviceType == FirmwareDeviceType.BST)
            {
                // Read the device status flag (bootloader mode is always set to 1).
                ReadIndex objStatusFlag = new ReadIndex(CustomBitConverter.GetBytes(assetID), 0, 0x01);
                objStatusFlag.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(objStatusFlag);

                // Removing higher order bit as the value represents vector for status flags.
                if ((objStatusFlag.IndexData[0] & 0x7F)> 0)
                    result = true;
                else
                    result = false;
            }
            else
            {
                ReadIndex objDeviceType = new ReadIndex(CustomBitConverter.GetBytes(assetID), 0, 0x01);
                objDeviceType.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(objDeviceType);

                if (objDeviceType.IndexData[0] == bootLoaderDeviceTypeCode)
                    result = true;
                else
                    result = false;
            }

            return result;
        }

        /// <summary>
        /// To Enter in to Bootloader Mode
        /// </summary>
        /// <param name="firmwareFileID"></param>
        /// <returns></returns>
        private bool EnterBootloader(ushort firmwareFileID)
        {
            // The reset to bootloader may drop the link before a reply arrives, so any exception
            // is swallowed. The method always returns true.
            try
            {
                boolWriteSuccess = false;
                WriteIndex writeIndex = new WriteIndex(CustomBitConverter.GetBytes(firmwareFileID), 0x00, 0x02, new byte[] { 0xAA, 0x55 });
                writeIndex.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(writeIndex);
            }
            catch (Exception)
            { }
            return true; // Ignore any exception that may occur.
        }

        /// <summary>
        /// To issue a download command, which is CVA SM specific.
        /// </summary>
        /// <param name="firmwareDeviceType"> The actuator controller type.</param>
        /// <param name="firmwareFileID"> The firmware file id.</param>
        /// <param name="isMainBoard"> Specifies whether it is the main image or the payload image.</param>
        /// <returns>The message status.</returns>
        private MsgStatus IssueDownloadCommand(FirmwareDeviceType firmwareDeviceType, ushort firmwareFileID, bool isMainBoard)
        {
            boolWriteSuccess = false;

            // An actuator main board gets WriteValue, BSEM0 writes two zero bytes to a fixed
            // object, and every other device, including actuator payload boards, falls through to
            // WriteIndex with the same 0x55 0xAA data.
            if (firmwareDeviceType == FirmwareDeviceType.CVA)
            {
                // If bootloader is a CVA SM (agreed standard) then issue a download command.
                if (isMainBoard == true)
                {
                    WriteValue writeValue = new WriteValue(CustomBitConverter.GetBytes(firmwareFileID), 0x00, 0x02, new byte[] { 0x55, 0xAA });
                    writeValue.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                    return ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(writeValue);
                }
            }
            if (firmwareDeviceType == FirmwareDeviceType.BSEM0)
            {
                WriteIndex writeIndex = new WriteIndex(new byte[] { 0x07, 0xB4 }, 0x00, 0x02, new byte[2]);
                writeIndex.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                return ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(writeIndex);                
            }
            else
            {
                WriteIndex writeIndex = new WriteIndex(CustomBitConverter.GetBytes(firmwareFileID), 0x00, 0x02, new byte[] { 0x55, 0xAA });
                writeIndex.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                return ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(writeIndex);  
            }   
        }

        /// <summary>
        /// To verify the given file is valid
        /// </summary>
        /// <param name="firmwareFileName"></param>
        /// <returns></returns>
        public bool IsValidFirmware(string firmwareFileName)
        {
            bool valid = true;

            FileStream fileStream = null;
            BinaryReader binaryReader = null;
            try
            {
                if (File.Exists(firmwareFileName))
                {
                    // This constructor opens the file for reading. A file that cannot be
                    // read raises UnauthorizedAccessException, which is
                    // rethrown rather than reported as invalid.
                    fileStream = new FileStream(firmwareFileName, FileMode.Open, FileAccess.Read);

                    binaryReader = new BinaryReader(fileStream);
                    // Reads the first 64 bytes as fixed-width ASCII fields. Only the fields at
                    // bytes 5–7 and 12–14 are checked, and each must be " - " or "_-_". A short
                    // file gives shorter strings that fail the comparison, so it is reported as
                    // invalid without an exception.
                    String deviceTypeString = Encoding.ASCII.GetString(binaryReader.ReadBytes(5));
                    String separator1 = Encoding.ASCII.GetString(binaryReader.ReadBytes(3));
                    String buildNumberString = Encoding.ASCII.GetString(binaryReader.ReadBytes(4));
                    String separator2 = Encoding.ASCII.GetString(binaryReader.ReadBytes(3));
                    String remainder = Encoding.ASCII.GetString(binaryReader.ReadBytes(49));

                    if ((separator1 != " - ") && (separator1 != "_-_"))
                        valid = false;

                    if ((separator2 != " - ") && (separator2 != "_-_"))
                        valid = false;

                }
                else
                    valid = false;
            }
            catch (UnauthorizedAccessException)
            {
                // Access errors reach the caller so they are not mistaken for a bad header.
                throw;
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                valid = false;
            }
            finally
            {
                if (binaryReader != null)
                    binaryReader.Close();
                if (fileStream != null)
                    fileStream.Close();
            }

            return valid;
        }


        /// <summary>
        /// To Parse the firmware file header
        /// </summary>
        /// <param name="firmwareFileName"></param>
        /// <returns></returns>
        private FirmwareDetails ParseFirmwareHeader(string firmwareFileName)
        {
            FileStream fileStream = null;
            BinaryReader binaryReader = null;
            try
            {
                fileStream = new FileStream(firmwareFileName, FileMode.Open, FileAccess.Read);

                binaryReader = new BinaryReader(fileStream);
                // Header layout by offset: bytes 0–4 header text, 5–7 separator, 8–11 passed on as
                // buildNumberString, 12–14 separator, 15–19 device type, 20–22 separator, 23–30 date and
                // time.
                String deviceTypeString = Encoding.ASCII.GetString(binaryReader.ReadBytes(5));
                String separator1 = Encoding.ASCII.GetString(binaryReader.ReadBytes(3));
                String buildNumberString = Encoding.ASCII.GetString(binaryReader.ReadBytes(4));
                String separator2 = Encoding.ASCII.GetString(binaryReader.ReadBytes(3));
                String firmwareVersionString = Encoding.ASCII.GetString(binaryReader.ReadBytes(5));
                String separator3 = Encoding.ASCII.GetString(binaryReader.ReadBytes(3));
                String dateTimeString = Encoding.ASCII.GetString(binaryReader.ReadBytes(8));

                return new FirmwareDetails(firmwareFileName, deviceTypeString, buildNumberString, firmwareVersionString, dateTimeString);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw ex;
            }
            finally
            {
                binaryReader.Close();
                fileStream.Close();
            }
        }

        /// <summary>
        /// Reads the max packet size.
        /// </summary>
        /// <param name="iMaxPacketSize">Size of the max packet.</param>
        /// <param name="firmwareDeviceType">Type of the STR act.</param>
        /// <param name="firmwareFileID">The firmware file id.</param>
        /// <param name="isMainBoard">if set to <c>true</c> [is main board].</param>
        /// <returns>Success status.</returns>
        private bool ReadMaxPacketSize(ref int iMaxPacketSize, FirmwareDeviceType firmwareDeviceType, ushort firmwareFileID, bool isMainBoard)
        {
            /// Gets the Max Packet size
            if ((firmwareDeviceType == FirmwareDeviceType.CVA) && isMainBoard != false)
            {
                // The actuator main board is not asked for a size. It always uses the fixed CVA
                // size of 2048 bytes.
                iMaxPacketSize = CVA_MAX_PACKET_SIZE;
            }
            else
            {
                ReadIndex readIndex = new ReadIndex(CustomBitConverter.GetBytes(firmwareFileID), 0x02, 0x04, true);
                readIndex.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(readIndex);

                // The device sends the size most significant byte first, and BitConverter on
                // Windows reads least significant first, so the bytes are reversed. For example,
                // 00 00 04 00 reversed gives 1024.
                Array.Reverse(readIndex.IndexData);
                iMaxPacketSize = BitConverter.ToInt32(readIndex.IndexData, 0);

                //#For Bluetooth CVA limitation
                if ((isMainBoard == false) && (iMaxPacketSize > ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).BufferSize))
                {
                    iMaxPacketSize = ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).BufferSize;
                }
            }
            // Always returns true. A failed read shows up as an exception instead.
            return true;
        }

        /// <summary>
        /// Uploads the esp modem firmware.
        /// </summary>
        /// <param name="firmwareFileName">Name of the firmware file.</param>
        /// <param name="maxPacketSize">Size of the UI max packet.</param>
        /// <param name="fwProgress">The firmware update progress event args.</param>
        /// <returns>The success status.</returns>
        private bool UploadEspModemFirmware(string firmwareFileName, int maxPacketSize, FirmwareUpdateProgressEventArgs fwProgress)
        {
            FwUpdateDialogProgressState state = new FwUpdateDialogProgressState(0, 0, 0);
            FirmwareUpdateProgressEventArgs progress = new FirmwareUpdateProgressEventArgs(FirmwareUpdateUploadStatus.Start, state);

            boolWriteSuccess = false;

            FileStream fileStream = new FileStream(firmwareFileName, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fileStream);
            Byte[] contents = reader.ReadBytes((int)reader.BaseStream.Length);

            reader.Close();
            fileStream.Close();

            progress = new FirmwareUpdateProgressEventArgs(_firmwareStatus, new FwUpdateDialogProgressState(0, 0, this.reconnectionDelay));

            Thread.Sleep(200);

            Byte[] contentsToSend = new Byte[maxPacketSize];
            int maxBuffer = 0;
            fwProgress.dialogProgressState.TotalBytes = contents.Length;

            // A 10000-byte file with 4000-byte packets is sent at offsets 0, 4000 and 8000, and
            // the last packet is 2000 bytes. Progress is reported before each packet with Bytes set
            // to its offset.
            for (int offset = 0; offset < contents.Length; offset = offset + maxPacketSize)
            {
                if (offset + maxPacketSize > contents.Length)
                {
                    maxBuffer = contents.Length - offset;
                    contentsToSend = new Byte[maxBuffer];
                }
                else
                {
                    maxBuffer = maxPacketSize;
                }

                fwProgress.dialogProgressState.Bytes = offset;
                if (this.OnFirmwareUpdateProgressEventHandler != null)
                    this.OnFirmwareUpdateProgressEventHandler(this, fwProgress);

                LogWriter.Write(LogWriter.Level.DebugInfo, "Progress: Upload Firmware: " + fwProgress.Status);

                Buffer.BlockCopy(contents, offset, contentsToSend, 0, maxBuffer);

                boolWriteSuccess = ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).writeRawData(contentsToSend);
                if (!boolWriteSuccess)
                    return boolWriteSuccess;

                // Check on progress of the download. “OK” shows no errors, “Failed” shows that flash write failed.
                NetworkStream stream = ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).GetStream();
                stream.ReadTimeout = 500;

                try
                {
                    StreamReader sr = new StreamReader(stream);
                    String reply;
                    // Each packet must be answered with one line. "OK" moves to the next packet
                    // and "Complete" ends with success. Any other line, a timeout or an exception
                    // ends with failure. If the stream ends without a line, the next packet is
                    // sent.
                    while ((reply = sr.ReadLine()) != null)
                    {
                        if (reply == "OK") { break; }
                        if (reply == "Failed") { return false; }		// but the upgrade has failed
                        if (reply == "Complete") { return true; }
                        if (reply == "InvalidHeader") { return false; }
                        if (reply == "InvalidChecksum") { return false; }
                        return false;                               // "Timeout" or any other reply
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                Thread.Sleep(200);
            }

            return boolWriteSuccess;
        }

        /// <summary>
        /// To Upload firmware file
        /// </summary>
        /// <param name="firmwareFileName"></param>
        /// <param name="maxPacketSize"></param>
        /// <param name="firmwareFileID"></param>
        /// <returns></returns>
        private MsgStatus UploadFirmware(string firmwareFileName, int maxPacketSize, ushort firmwareFileID)
        {
            boolWriteSuccess = false;

            FileStream fileStream = new FileStream(firmwareFileName, FileMode.Open, FileAccess.Read);

            BinaryReader reader = new BinaryReader(fileStream);
            Byte[] contents = reader.ReadBytes((int)reader.BaseStream.Length);
            reader.Close();
            fileStream.Close();

            // The whole file is held in memory. WriteFirmware splits it by maxPacketSize, and
            // its progress is relayed through firmware_OnCmdProgressEventHandler.
            WriteFirmware writeFirmware = new WriteFirmware(CustomBitConverter.GetBytes(firmwareFileID), contents.Length, contents, maxPacketSize);
            writeFirmware.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
            writeFirmware.OnCmdProgressEventHandler += new OnCmdProgress(firmware_OnCmdProgressEventHandler);

            return ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(writeFirmware);
        }

        /// <summary>
        /// Firmwares the on CMD progress event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dorrero.InsightII.Interfaces.FwUpdateDialogProgressState"/> instance containing the event data.</param>
        private void firmware_OnCmdProgressEventHandler(object sender, FwUpdateDialogProgressState e)
        {
            if (OnFirmwareUpdateProgressEventHandler != null)
            {
                // Progress relayed from WriteFirmware is always reported as UploadFirmware.
                FirmwareUpdateProgressEventArgs progress = new FirmwareUpdateProgressEventArgs(FirmwareUpdateUploadStatus.UploadingFirmware, e);
                OnFirmwareUpdateProgressEventHandler(this, progress);
                LogWriter.Write(LogWriter.Level.DebugInfo, "Progress: Upload Firmware: " + FirmwareUpdateUploadStatus.UploadingFirmware);
            }
        }

        /// <summary>
        /// Commands the on CMD complete event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dorrero.InsightII.Interfaces.CmdEventArgs"/> instance containing the event data.</param>
        /// <exception cref="CommandFailedException">CommandFailedException</exception>
        private void Command_OnCmdCompleteEventHandler(object sender, CmdEventArgs e)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.DebugInfo, "IN: FirmwareManager - Command_OnCmdCompleteEventHandler(...)");

                ((CommandBase)sender).OnCmdCompleteEventHandler -= Command_OnCmdCompleteEventHandler;

                string detail = string.Format("Command completion call. Result : {0}, ErrorCode : {1}.", e.Result, e.ErrorCode);
                LogWriter.Write(LogWriter.Level.DebugInfo, detail);

                // Busy, failure, timeout and communication failure throw CommandFailedException.
                // Other non-success results fall through and leave boolWriteSuccess false.
                if (e.Result != CmdResult.Success)
                {
                    switch (e.Result)
                    {
                        case CmdResult.Busy:
                            throw new CommandFailedException(String.Format(CommonAppResources.COMMAND_FAILURE, "Device Busy"), null);
                        case CmdResult.Error:
                            throw new CommandFailedException(String.Format(CommonAppResources.COMMAND_FAILURE, String.Format("Unknown Error [Code : {0}]", (int)e.ErrorCode)), e.ErrorCode);
                        case CmdResult.Timeout:
                            throw new CommandFailedException(String.Format(CommonAppResources.COMMAND_FAILURE, "Communication channel timeout"), null);
                        case CmdResult.CommunicationFailed:
                            throw new CommandFailedException(String.Format(CommonAppResources.COMMAND_FAILURE, "Communication failed."), e.Result);
                    }
                }

                // boolWriteSuccess becomes true only for a Success result with NoError.
                if (e.Result == CmdResult.Success && e.ErrorCode == ErrorCode.OK_ERR_CODE)
                {
                    boolWriteSuccess = true;
                }
                else
                {
                    boolWriteSuccess = false;
                }
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.DebugInfo, "OUT: FirmwareManager - Command_OnCmdCompleteEventHandler(...)");
            }
        }

        /// <summary>
        /// To write the file size to device
        /// </summary>
        /// <param name="uiFileSize"></param>
        /// <param name="firmwareDeviceType"></param>
        /// <param name="firmwareFileID"></param>
        /// <param name="assetID"> The Field contoller asset id.</param>
        /// <returns></returns>
        private MsgStatus WriteFileSize(uint uiFileSize, FirmwareDeviceType firmwareDeviceType, ushort firmwareFileID, ushort assetID)
        {
            boolWriteSuccess = false;
            // Sends the size most significant byte first. For 70000 (0x00011170) the four bytes
            // written are 00 01 11 70.
            byte[] fileSizeArray = BitConverter.GetBytes(uiFileSize);
            Array.Reverse(fileSizeArray);

            WriteIndex writeIndex = null;
            // Non-actuator devices write four bytes with the last flag false. An actuator main
            // board writes with length 0x05 and a payload board with 0x04, both with the flag
            // true.
            if (firmwareDeviceType != FirmwareDeviceType.CVA)
            {
                writeIndex = new WriteIndex(Dorrero.InsightII.Utilities.CustomBitConverter.GetBytes(firmwareFileID), 0x01, 0x04, fileSizeArray, false);
            }
            else if (assetID == CustomBitConverter.ToUInt16(GlobalConstants.ACTUATOR_CONNECTION_OBJECT_ID, 0))
            {
                writeIndex = new WriteIndex(Dorrero.InsightII.Utilities.CustomBitConverter.GetBytes(firmwareFileID), 0x01, 0x05,
                    fileSizeArray, true);
            }
            else
            {
                writeIndex = new WriteIndex(Dorrero.InsightII.Utilities.CustomBitConverter.GetBytes(firmwareFileID), 0x01, 0x04,
                    fileSizeArray, true);
            }

            writeIndex.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;

            return ((BluetoothCommunicationClient)CommunicationManagerSingleton.Instance.CommunicationClient).ExecuteCommand(writeIndex);
        }

        /// <summary>
        /// Aborts the upload.
        /// </summary>
        public void AbortUpload()
        {
            // The loop notices the flag only after the current step returns. A blocking command or
            // the knob wait is not interrupted, and that step may still overwrite the status.
            boolStateMachineCompleted = true;
            _firmwareStatus = FirmwareUpdateUploadStatus.UpdateFailed;
        }
        #endregion "public Methods "
    }
}
