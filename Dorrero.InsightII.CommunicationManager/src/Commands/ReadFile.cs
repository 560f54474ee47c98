using System;
using System.IO;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.CommunicationManager.Commands
{
    /// <summary>
    /// Reads a whole file in packets. The first data packet begins with a 4-byte big-endian file
    /// length. Data packets alternate between two function codes, and each request after the first
    /// carries the requester ID.
    /// </summary>
    public class ReadFile : CommandBase
    {
        private const int DATA_LOCATION = 3;
        private const int ACK_REQID_LOCATION = 5;

        private byte[] _requesterID;
        private int _fileLength;
        /// <summary>
        /// Toggled between ReadStringTable and ReadBlockFile for each new packet. A reply is
        /// recognised only when it carries the code currently held here.
        /// </summary>
        private FunctionCodes _currFunctionCode = FunctionCodes.READ_FILE_ODD;
        /// <summary>
        /// Becomes true once the length prefix has been read, so later packets are never
        /// reinterpreted as a length.
        /// </summary>
        private bool boolSizeSet = false;
        public ReadFile(byte[] objectID, byte[] requesterID, int fileLength)
            : base(objectID)
        {
            this._fileLength = fileLength;
            this._requesterID = requesterID;
            // Only a placeholder. It is replaced by an empty, growing buffer once the real length
            // is known.
            this._totalResponseData = new byte[fileLength];
        }

        public byte[] FileData
        {
            get { return _totalResponseData; }
        }

        public int FileLength
        {
            get { return _fileLength; }
        }

        public byte[] RequesterID
        {
            get { return _requesterID; }
        }

        /// <summary>
        /// This Method is the factory used to create messages based on the current commands status.
        /// </summary>
        /// <returns>BYTE array containing the equivalent of what is in the memory stream.</returns>
        internal override byte[] CreateMessage()
        {
            LogWriter.Write(LogWriter.Level.Debug, "In: ReadFile : CreateMessage");
            // Any status without its own request, other than CmdResendMsg, clears the request so
            // that nothing is sent.
            switch (_currentCmdMsgStatus)
            {
                case MsgStatus.CMD_INITIAL_REQ:
                    CreateReadFileInitialRequest();
                    break;

                case MsgStatus.CmdPacketTimeout:
                    _currentRequestData = null;
                    break;

                case MsgStatus.CmdNotComplete:
                case MsgStatus.CmdApplicationTimeout:
                case MsgStatus.ACK_OK:
                case MsgStatus.CmdTxTimeout:
                    _currentRequestData = null;
                    break;

                case MsgStatus.GET_NEXT_PACKET:
                    CreateReadFilePacketRequest(false);
                    break;

                // A retransmit keeps the current function code, so the actuator resends the same
                // packet rather than the next one.
                case MsgStatus.RETRANSMIT:
                    CreateReadFilePacketRequest(true);
                    break;

                case MsgStatus.INVALID_RESPONSE:
                case MsgStatus.NoCommsNoResponse:
                case MsgStatus.NoCommsSerialPortishut:
                    _currentRequestData = null;
                    break;

                // Leaves the last request in place so it is sent again unchanged.
                case MsgStatus.CmdResendMsg:
                    break;

                default:
                    _currentRequestData = null;
                    break;
            }

            //Set the current msg send time
            //Must always be last thing done in message.
            base.CreateMessage();

            LogWriter.Write(LogWriter.Level.Debug, "Out: ReadFile : CreateMessage");
            return _currentRequestData;
        }

        /// <summary>
        /// This method is used to process a valid response message.
        /// </summary>
        /// <param name="resMessage">Response message</param>
        /// <returns>Status after processing a message.</returns>
        internal override MsgStatus MessageReceived(byte[] resMessage)
        {
            LogWriter.Write(LogWriter.Level.Debug, "In: ReadFile : MessageReceived");
            resMessage = this.ReadCPMessage(resMessage);

            //Process Response Msg looking for DataIntegrity Flag
            if (this.IsValidResponseObjectID(resMessage) == true)
            {
                //Processing Response means evaluating the status field
                //If the command sent and the actuator object it is valid then change status to success
                if (resMessage[2] == (byte)this._currFunctionCode)
                {
                    this._processedMessagesCount++;
                    //This method requires the length
                    //of the data in this packet to create a response array.
                    //We use the complete length, gat around strange acknowledge response sizes.
                    int resLength = resMessage.Length - DATA_LOCATION;

                    //Copy response message to current response
                    this._currentResponseData = new byte[resLength];
                    Array.Copy(resMessage, DATA_LOCATION, this._currentResponseData, 0, resLength);
                    bool validLength = true;
                    //copy the first 4 bytes to inspect the packet length
                    if (boolSizeSet == false)
                    {
                        // The length prefix is expected only in the reply to the first request, or
                        // in a reply after a packet timeout.
                        if ((this._currentCmdMsgStatus == MsgStatus.CMD_INITIAL_REQ)
                            || (this._currentCmdMsgStatus == MsgStatus.CmdPacketTimeout))
                        {
                            if (_currentResponseData.Length >= 4)
                            {
                                byte[] length = new byte[4];
                                Array.Copy(_currentResponseData, 0, length, 0, 4);
                                Array.Reverse(length);
                                // Big-endian on the wire, reversed for BitConverter.
                                uint file_length = BitConverter.ToUInt32(length, 0);
                                // Keeps _fileLength + 4 within int range, so the addition below
                                // cannot overflow.
                                if (file_length <= (uint)(int.MaxValue - 4))
                                {
                                    //Storage grows as the packets arrive
                                    _totalResponseData = new byte[0];
                                    // The 4 prefix bytes are stored along with the data, so they
                                    // count toward the total. For example, a prefix value of 100
                                    // gives 104.
                                    _fileLength = (int)file_length + 4;
                                    boolSizeSet = true;
                                }
                                else
                                {
                                    validLength = false;
                                }
                            }
                        }
                    }

                    // Written as _bytesProcessed <= _fileLength - resLength rather than as a sum,
                    // so it cannot overflow. A packet that would run past the declared length is
                    // rejected with CmdInvalidMsg.
                    if (validLength && resLength >= 0 && _bytesProcessed <= _fileLength - resLength)
                    {
                        int requiredLength = _bytesProcessed + resLength;
                        // The buffer grows only as far as the data received so far, instead of
                        // allocating the declared size up front.
                        if (_totalResponseData.Length < requiredLength)
                            Array.Resize(ref _totalResponseData, requiredLength);

                        Array.Copy(resMessage, DATA_LOCATION, this._totalResponseData, _bytesProcessed, resLength);
                        _bytesProcessed += resLength;

                        //Compare msg length to file length
                        if (_bytesProcessed < _fileLength)
                            this._currentCmdMsgStatus = MsgStatus.GET_NEXT_PACKET;
                        else
                            this._currentCmdMsgStatus = MsgStatus.TRANSACTION_COMPLETED;
                    }
                    else
                    {
                        this._currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
                    }

                }
                else if (resMessage[3] == (byte)this._currFunctionCode)
                {
                    //Check the round trip code in order to avoid receiving wrong replies
                    if ((resMessage[ACK_REQID_LOCATION] == _requesterID[0]) && (resMessage[ACK_REQID_LOCATION + 1] == _requesterID[1]))
                        this._currentCmdMsgStatus = GetAckStatus(resMessage);
                    else
                        this._currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
                }
                else
                {
                    this._currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
                }
            }
            else
            {
                this._currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
            }
            //Must always be last thing done in MessageReceived.
            base.MessageReceived(resMessage);

            LogWriter.Write(LogWriter.Level.Debug, "Out: ReadFile : MessageReceived");
            return _currentCmdMsgStatus;
        }

        /// <summary>
		/// Override to send back Acknoledgement of ReadFile event
		/// </summary>
		/// <returns></returns>
		internal override byte[] SendAcknowlegement()
        {
            _currentRequestData = null;
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(this._objectID);
            bw.Write((byte)FunctionCodes.ACK_MSG);
            bw.Write((byte)ToggleFunctionCode());
            bw.Write((byte)0);
            bw.Write(_requesterID);

            _currentRequestData = ms.ToArray();
            // Stamps the send time in the same way as CreateMessage.
            base.CreateMessage();
            return _currentRequestData;

        }

        /// <summary>
        /// First request: the object ID, the current function code (ReadStringTable at the start),
        /// then the requester ID.
        /// </summary>
        private void CreateReadFileInitialRequest()
        {
            _currentRequestData = null;
            //Next Request for ReadFile command
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(this._objectID);

            //Add in read file command and request id
            bw.Write((byte)_currFunctionCode);
            bw.Write(_requesterID);

            _currentRequestData = ms.ToArray();
        }

        /// <summary>
        /// Packet request: the object ID, 255, a function code, a control byte, then the requester
        /// ID. It uses 19 with the unchanged code for a retransmit, and 17 with the toggled code
        /// for the next packet.
        /// </summary>
        private void CreateReadFilePacketRequest(bool boolRetransmit)
        {
            _currentRequestData = null;
            //Next Request for ReadFile packet command
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(this._objectID);
            bw.Write((byte)FunctionCodes.ACK_MSG);

            //Toggle only if not a retransmit and change the function code
            if (boolRetransmit)
            {
                bw.Write((byte)_currFunctionCode);
                bw.Write((byte)19);
            }
            else
            {
                bw.Write((byte)ToggleFunctionCode());
                bw.Write((byte)17);
            }
            bw.Write(_requesterID);

            _currentRequestData = ms.ToArray();
        }

        /// <summary>
        /// Changes _currFunctionCode as a side effect. Each call flips the code that
        /// MessageReceived expects, so call it only once for each new packet.
        /// </summary>
        private FunctionCodes ToggleFunctionCode()
        {
            if (_currFunctionCode == FunctionCodes.READ_FILE_EVEN)
                _currFunctionCode = FunctionCodes.READ_FILE_ODD;
            else
                _currFunctionCode = FunctionCodes.READ_FILE_EVEN;
            return _currFunctionCode;
        }
    }
}
