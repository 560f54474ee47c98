using System;
using System.IO;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;


namespace Dorrero.InsightII.CommunicationManager.Commands
{
    /// <summary>
    /// Command that writes firmware to the target device.
    /// </summary>
    public class WriteFirmware : CommandBase
    {

        /// <summary>
        /// Index into indexData whilst constructing messages split over more than one packet.
        /// </summary>
        private int _arrayIndex;

        /// <summary>
        /// Indicates how many bytes from the packet have yet to be sent to the target device.
        /// </summary>
        private int _currentBytesToWritten;

        /// <summary>
        ///  This stores the packet which is to be sent to the connected object. This is only used 
        ///  for command types which need to break the contents of the message up into more than 
        ///  one packet.
        /// </summary>
        private byte[] _firmwareData;

        /// <summary>
        ///  Keeps the firmware length to be written.
        /// </summary>
        private int _firmwareLength;

        /// <summary>
        /// Keeps the maximum number of data bytes sent in one packet.
        /// </summary>
        private int _iMaxPacketSize;

        /// <summary>
        /// Write firmware constructor.
        /// </summary>
        /// <param name="objectID">The targets object ID</param>
        /// <param name="firmwareLength">The length of the data being written to the target device</param>
        /// <param name="firmwareData">The file being written to the object</param>
        /// <param name="iMaxPacketSize">The maximum number of data bytes in each packet</param>
        public WriteFirmware(byte[] objectID, int firmwareLength, byte[] firmwareData, int iMaxPacketSize)
            : base(objectID)
        {
            //throw exception in irecoverable error condition like array size mismatch
            if (firmwareData.Length > firmwareLength)
            {
                // Too much data is rejected at construction; shorter data is padded with zeros up
                // to firmwareLength.
                LogWriter.Write(LogWriter.Level.Error, CommonAppResources.TOO_BIG_WRITE_FIRMWARE_DATA);
                throw new CommandCreationFailedException(CommonAppResources.TOO_BIG_WRITE_FIRMWARE_DATA);
            }
            // A value of zero or less would make every chunk empty, so the transfer would never
            // finish.
            _iMaxPacketSize = iMaxPacketSize;
            _firmwareLength = firmwareLength;
            _currentBytesToWritten = firmwareLength;
            _firmwareData = new Byte[firmwareLength];
            firmwareData.CopyTo(_firmwareData, 0);
            _arrayIndex = 0;
        }

        #region Properties

        /// <summary>
        /// Gets the count of bytes waiting to be written to the target device.
        /// </summary>
        public int BytesCountToWritten
        {
            get { return _currentBytesToWritten; }
        }

        /// <summary>
        /// Gets the file data that was specified in the constructor for writing to the target device.
        /// </summary>
        public byte[] FirmwareData
        {
            get { return _firmwareData; }
        }

        /// <summary>
        /// Gets the length of the file specified in the constructor for writing to the target device.
        /// </summary>
        public int FirmwareLength
        {
            get { return _firmwareLength; }
        }

        #endregion Properties

        #region CommandBase Methods

        /// <summary>
        /// This method is called on each command cycle that gets the Command's 
        /// own internal state previously set in the MessageReceived method, 
        /// and returns a CommunicationMessage which defines what CommunicationManager 
        /// needs to do on its way out.
        /// </summary>
        /// <returns>
        /// if we return null, the message will not be sent to the target device. 
        /// if we return a message, the message is queued up and will be sent 
        /// when appropriate.
        /// </returns>
        internal override byte[] CreateMessage()
        {
            LogWriter.Write(LogWriter.Level.Verbose, "In: WriteFirmware : CreateMessage");

            switch (_currentCmdMsgStatus)
            {
                // The first packet already carries data, so the initial and acknowledged states
                // build the same kind of request.
                case MsgStatus.CMD_INITIAL_REQ: // First time message creation,
                case MsgStatus.WRITE_MORE_DATA:                    
                    CreateWriteFirmwareRequest();
                    break;
                case MsgStatus.MsgNoAck:
                case MsgStatus.ACK_OK:
                case MsgStatus.MsgNack:
                case MsgStatus.MsgRetransmitTimeout:
                    //not need to contruct new request, send same message to target
                    _currentRequestData = null;
                    break;
                case MsgStatus.MsgCPerror:
                    break;

                default:
                    _currentRequestData = null;
                    break;
            }
            base.CreateMessage();
            LogWriter.Write(LogWriter.Level.Verbose, "Out: WriteFirmware : CreateMessage");
            return _currentRequestData;
        }

        /// <summary>
        /// This method is called when a message is received from the target object.
        /// A change in state in the command is noted also.
        /// </summary>
        /// <param name="resMessage">Message returned from the Communication Port that are not CP messages</param>
        /// <returns>MsgStatus value, use the defined enum by other  message handling routines.</returns>
        internal override MsgStatus MessageReceived(byte[] resMessage)
        {
            LogWriter.Write(LogWriter.Level.Verbose, "In: WriteFirmware : MessageReceived");

            resMessage = ReadCPMessage(resMessage);



            if (IsValidResponseObjectID(resMessage))
            {
                // Only an acknowledgement carrying the WriteFirmware code at offset 3 is accepted.
                if (resMessage[3] == (byte)FunctionCodes.WRITE_FIRMWARE)
                {
                    _currentCmdMsgStatus = GetAckStatus(resMessage);
                    if (_currentCmdMsgStatus != MsgStatus.INVALID_RESPONSE)
                    {
                        ++_processedMessagesCount;
                    }
                }
                else // Invalid Response type returned
                {
                    _currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
                }
            }
            else
            {
                _currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
            }

            // inform to the client bootloader firmware write feedback
            RaiseProgressEvent(resMessage, FirmwareLength - BytesCountToWritten, FirmwareLength);

            LogWriter.Write(LogWriter.Level.Verbose, "Out: WriteFirmware : MessageReceived");
            return _currentCmdMsgStatus;
        }

        #endregion CommandBase Methods

        /// <summary>
        /// Constructs the next Write Firmware message
        /// </summary>
        private void CreateWriteFirmwareRequest()
        {
            _currentRequestData = null;

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            //Insert Object ID
            bw.Write(_objectID);

            //Insert function code
            bw.Write((byte)FunctionCodes.WRITE_FIRMWARE);

            //Decide how many bytes for the data segment of the packet
            int iLength = (_currentBytesToWritten > _iMaxPacketSize) ? _iMaxPacketSize : _currentBytesToWritten;

            //Insert actual data to be written
            bw.Write(_firmwareData, _arrayIndex, iLength);

            _currentRequestData = ms.ToArray();

            // The counters move forward when the packet is built, so a resend must reuse the
            // stored packet and not rebuild it.
            _currentBytesToWritten -= iLength;
            _arrayIndex += iLength;
        }
    }
}
