using System;
using System.IO;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;


namespace Dorrero.InsightII.CommunicationManager.Commands
{
    /// <summary>
    /// Command that writes a file to the target device.
    /// </summary>
    public class WriteFile : CommandBase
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
        private byte[] _fileData;

        /// <summary>
        ///  Keeps the files length to be written.
        /// </summary>
        private int _fileLength;

        /// <summary>
        /// Keeps the requester ID sent in the message to the target device
        /// </summary>
        private byte[] _requesterID;

        /// <summary>
        /// Keeps track of the current function code being sent to the target device
        /// </summary>
        private FunctionCodes _currFunctionCode = FunctionCodes.WRITE_FILE;


        /// <summary>
        /// Write file constructor.
        /// </summary>
        /// <param name="objectID">The targets object ID</param>
        /// <param name="requesterID">The ID of the issuing device</param>
        /// <param name="fileLength">The length of the data being written to the target device</param>
        /// <param name="objectData">The file being written to the object</param>
        public WriteFile(byte[] objectID, byte[] requesterID, int fileLength, byte[] objectData)
            : base(objectID)
        {
            //throw exception in irecoverable error condition like array size mismatch
            if (objectData.Length > fileLength)
            {
                // Data longer than the declared length can't fit the buffer, so construction fails
                // here and never later during sending.
                LogWriter.Write(LogWriter.Level.Error, CommonAppResources.TOO_BIG_WRITE_FILE_DATA);
                throw new CommandCreationFailedException(CommonAppResources.TOO_BIG_WRITE_FILE_DATA);
            }
            _requesterID = requesterID;
            // Four bytes are added for a big-endian length prefix; a 100-byte file is sent as 104
            // bytes, starting with 00 00 00 64.
            _fileLength = fileLength + 4;
            _currentBytesToWritten = fileLength + 4;
            _fileData = new Byte[fileLength + 4];
            byte[] btArray = BitConverter.GetBytes(fileLength);
            //Need to reverse the byte order, as BitConverter.GetBytes will store in big endian order in little endian machine.
            Array.Reverse(btArray);
            btArray.CopyTo(_fileData, 0);
            // If objectData is shorter than fileLength, the remaining bytes stay zero but are
            // still sent.
            objectData.CopyTo(_fileData, 4);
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
        public byte[] FileData
        {
            get { return _fileData; }
        }

        /// <summary>
        /// Gets the length of the file specified in the constructor for writing to the target device.
        /// </summary>
        public int FileLength
        {
            get { return _fileLength; }
        }

        /// <summary>
        /// Gets the ID of the requester sent in the message to the target device
        /// </summary>
        public byte[] RequesterID
        {
            get { return _requesterID; }
        }

        #endregion Properties

        #region CommandBase Methods

        /// <summary>
        /// This method is called on each command cycle that gets the Command's 
        /// own internal state previously set in the MessageReceived method, 
        /// and returns a CommunicationMessage which defines what CommunicationManager 
        /// needs to do on its way out.
        /// </summary>
        /// <returns>if we return null, the message will not be sent to the target device. 
        /// if we return a message, the message is queued up and will be sent 
        /// when appropriate.
        /// </returns>
        internal override byte[] CreateMessage()
        {
            LogWriter.Write(LogWriter.Level.Verbose, "In: WriteFile : CreateMessage");

            switch (_currentCmdMsgStatus)
            {
                case MsgStatus.CMD_INITIAL_REQ: // First time message creation    
                    // Done only on CMD_INITIAL_REQ, so the shared BufferSize is reduced by three once per
                    // command; a command reset to CMD_INITIAL_REQ would reduce it again.
                    BufferSize -= 3;
                    CreateWriteFileInitialRequest();    
                    break;
                case MsgStatus.WRITE_MORE_DATA:
                    // Each acknowledgement advances to the next chunk; repeat statuses resend the
                    // last chunk without moving the offset.
                    CreateWriteFileNextRequest();
                    break;
                case MsgStatus.MsgNoAck:
                case MsgStatus.ACK_OK:
                case MsgStatus.MsgNack:
                case MsgStatus.MsgFileExist:
                case MsgStatus.MsgRetransmitTimeout:
                    //not need to contruct new request, send same message to target
                    _currentRequestData = null;
                    break;
                case MsgStatus.MsgCPerror:
                case MsgStatus.RETRANSMIT:
                    break;

                default:
                    _currentRequestData = null;
                    break;
            }
            base.CreateMessage();
            LogWriter.Write(LogWriter.Level.Verbose, "Out: WriteFile : CreateMessage");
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
            LogWriter.Write(LogWriter.Level.Verbose, "In: WriteFile : MessageReceived");

            resMessage = ReadCPMessage(resMessage);



            if (IsValidResponseObjectID(resMessage))
            {
                // Every reply is treated as an acknowledgement; only INVALID_RESPONSE leaves the
                // processed count unchanged.
                _currentCmdMsgStatus = GetAckStatus(resMessage);
                if (_currentCmdMsgStatus != MsgStatus.INVALID_RESPONSE)
                {
                    ++_processedMessagesCount;
                }
            }
            else
            {
                _currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
            }

            base.MessageReceived(resMessage);
            LogWriter.Write(LogWriter.Level.Verbose, "Out: WriteFile : MessageReceived");
            return _currentCmdMsgStatus;
        }

        #endregion CommandBase Methods

        /// <summary>
        /// Constructs a Write File message, the first to be constructed. File sent in 
        /// multiple messages after this first message.
        /// </summary>
        private void CreateWriteFileInitialRequest()
        {
            _currentRequestData = null;

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            //Insert Object ID
            bw.Write(_objectID);

            //Insert function code
            bw.Write((byte)_currFunctionCode);
            // The initial request carries only the header and requester ID; file bytes start with
            // the first acknowledged request.
            bw.Write(_requesterID);

            _currentRequestData = ms.ToArray();
        }

        /// <summary>
        /// Constructs Write File messages until the entire packet has been written to the
        /// target device.
        /// </summary>
        private void CreateWriteFileNextRequest()
        {
            _currentRequestData = null;

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            //Insert Object ID
            bw.Write(_objectID);

            //Insert new function code
            bw.Write((byte)ToggleFunctionCode());

            //Decide how many bytes for the data segment of the packet
            int iLength = (_currentBytesToWritten > BufferSize) ? BufferSize : _currentBytesToWritten;

            //Insert actual data to be written
            bw.Write(_fileData, _arrayIndex, iLength);

            _currentRequestData = ms.ToArray();

            // The offset and remaining count move forward as soon as the packet is built, so a
            // repeat status must resend the stored packet rather than call this again.
            _currentBytesToWritten -= iLength;
            _arrayIndex += iLength;

            //processed packet data update
            _bytesProcessed += iLength;
        }

        /// <summary>
        /// Toggles the function code used in the current message between messages that can be reset and messages that can't
        /// </summary>
        /// <returns>The new function code.</returns>
        private FunctionCodes ToggleFunctionCode()
        {
            // AltSeq0 is used only for the initial request; after that the code alternates between
            // AltSeq1 and AltSeq3.
            if (_currFunctionCode == FunctionCodes.WRITE_FILE)
            {
                _currFunctionCode = FunctionCodes.WRITE_FILE_ODD;
            }
            else if (_currFunctionCode == FunctionCodes.WRITE_FILE_ODD)
            {
                _currFunctionCode = FunctionCodes.WRITE_FILE_EVEN;
            }
            else
            {
                _currFunctionCode = FunctionCodes.WRITE_FILE_ODD;
            }

            return (_currFunctionCode);

        }
    }
}
