using System;
using System.IO;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.CommunicationManager.Commands
{
    /// <summary>
    /// Defines the read object command that inherits from CommandBase.
    /// </summary>
    public class ReadObject : CommandBase
    {
        /// <summary>
        /// Acknowledgement requestee ID location for read object command.
        /// </summary>
        private const int ACK_REQID_LOCATION = 5;

        /// <summary>
        /// Read object first message objectID location for read object command.
        /// </summary>
        private const int DATA_LOCATION = 3;
        /// <summary>
        /// Keeps the length of the object
        /// </summary>
        private int _objectLength;
        /// <summary>
        /// Keeps the requester ID sent in the message to the target device
        /// </summary>
        private byte[] _requesterID;

        /// <summary>
        /// Keeps track of the current function code being sent to the target device
        /// </summary>
        private FunctionCodes _currFunctionCode = FunctionCodes.READ_OBJECT_ODD;

        /// <summary>
        /// Constructor for ReadObject command.
        /// </summary>
        /// <param name="objectID">Target device ID </param>
        /// <param name="requesterID">The ID of the requesting device</param>
        /// <param name="objectLength">Object length </param>
        public ReadObject(byte[] objectID, byte[] requesterID, int objectLength)
            : base(objectID)
        {
            // Like the index read, this is replaced by the length the device reports in its first
            // response.
            _objectLength = objectLength;
            _requesterID = requesterID;
            _totalResponseData = new Byte[objectLength];
        }

        #region Properties

        /// <summary>
        /// Gets the object data read from the target device
        /// </summary>
        public byte[] ObjectData
        {
            get { return _totalResponseData; }
        }

        /// <summary>
        /// Gets the length of the object
        /// </summary>
        public int ObjectLength
        {
            get { return _objectLength; }
        }

        /// <summary>
        /// Gets the requester ID of the current command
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
        /// <returns>
        /// if we return null, the message will not be sent to the target device. 
        /// if we return a message, the message is queued up and will be sent 
        /// when appropriate.
        /// </returns>
        internal override byte[] CreateMessage()
        {
            LogWriter.Write(LogWriter.Level.Verbose, "In: ReadObject : CreateMessage");

            // MsgRetransmit rebuilds the packet with the current function code, while
            // MsgNextPacketRequested toggles it first.
            switch (_currentCmdMsgStatus)
            {
                case MsgStatus.CMD_INITIAL_REQ: // First time message creation
                    CreateReadObjectInitialRequest();
                    break;
                case MsgStatus.MsgNoAck:
                case MsgStatus.ACK_OK:
                case MsgStatus.WRITE_MORE_DATA:
                case MsgStatus.MsgNack:
                case MsgStatus.MsgRetransmitTimeout:
                    //not need to contruct new request, send same message to target
                    _currentRequestData = null;
                    break;
                case MsgStatus.GET_NEXT_PACKET:
                    //Next packet is requested, construct new request
                    CreateReadObjectPacketRequest(false);
                    break;
                case MsgStatus.RETRANSMIT:
                    CreateReadObjectPacketRequest(true);
                    break;
                case MsgStatus.MsgCPerror:
                    break;
                default:
                    _currentRequestData = null;
                    break;
            }
            base.CreateMessage();
            LogWriter.Write(LogWriter.Level.Verbose, "Out: ReadObject : CreateMessage");
            return _currentRequestData;
        }

        /// <summary>
        /// This method is called when a message is received from the target object.
        /// A change in state in the command is noted also.
        /// </summary>
        /// <param name="resMessage">Message returned from the Communication Port that are not CP messages</param>
        /// <returns> MsgStatus value, use the defined enum by other  message handling routines.</returns>
        internal override MsgStatus MessageReceived(byte[] resMessage)
        {
            LogWriter.Write(LogWriter.Level.Verbose, "In: ReadObject : MessageReceived");
            
            resMessage = ReadCPMessage(resMessage);

            if (IsValidResponseObjectID(resMessage))
            {
                // A data response carries the expected function code at offset 2, while an
                // acknowledgement carries it at offset 3, as checked below.
                if (resMessage[2] == (byte)_currFunctionCode) //response message
                {
                    ++_processedMessagesCount;

                    //determine the length of the message data.
                    int iLength = resMessage.Length - DATA_LOCATION;

                    _currentResponseData = new Byte[iLength];
                    Array.Copy(resMessage, DATA_LOCATION, _currentResponseData, 0, iLength);

                    bool lengthValid = true;

                    //in case of first message, initialise the total response data with data length value
                    if (_currentCmdMsgStatus.Equals(MsgStatus.CMD_INITIAL_REQ)
                        && _currentResponseData.Length >= 0x04)
                    {
                        Byte[] data = new byte[4];
                        Array.Copy(_currentResponseData, 0, data, 0, 4);
                        // Reversed because BitConverter reads in the machine's byte order, which
                        // on little-endian Windows is the opposite of the wire order.
                        Array.Reverse(data);
                        uint uiLength = BitConverter.ToUInt32(data, 0);
                        // Capped so that adding the four header bytes can't overflow an int array
                        // size.
                        if (uiLength <= (uint)(int.MaxValue - 4))
                        {
                            _totalResponseData = new Byte[uiLength + 4];
                            _objectLength = _totalResponseData.Length;
                        }
                        else
                        {
                            lengthValid = false;
                        }
                    }

                    // The packet is stored only if it fits the space left; otherwise the status
                    // becomes INVALID_RESPONSE and nothing is copied.
                    if (!lengthValid || _totalResponseData == null
                        || iLength > _totalResponseData.Length - _bytesProcessed)
                    {
                        _currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
                    }
                    else
                    {
                        //Add to the complete data buffer to maintain object state
                        Array.Copy(resMessage, DATA_LOCATION, _totalResponseData, _bytesProcessed, iLength);
                        _bytesProcessed += iLength;
                    }

                    if (_currentCmdMsgStatus == MsgStatus.INVALID_RESPONSE)
                    {
                        //length or offset reported by the device does not fit the buffer
                    }
                    //if more packets we make sure that MsgNextPacketRequested is set.
                    else if (_bytesProcessed < _totalResponseData.Length)
                    {
                        _currentCmdMsgStatus = MsgStatus.GET_NEXT_PACKET;
                    }
                    //this is the last packet
                    else
                    {
                        _currentCmdMsgStatus = MsgStatus.TRANSACTION_COMPLETED;
                    }
                }
                else if (resMessage[3] == (byte)_currFunctionCode)
                {
                    // An acknowledgement is accepted only if the two bytes at offset 5 match the
                    // first two bytes of this command's requester ID.
                    if (resMessage[ACK_REQID_LOCATION] == _requesterID[0] && resMessage[ACK_REQID_LOCATION + 1] == _requesterID[1])
                    {
                        _currentCmdMsgStatus = GetAckStatus(resMessage);
                    }
                    else
                    {
                        _currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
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

            base.MessageReceived(resMessage);
            LogWriter.Write(LogWriter.Level.Verbose, "Out: ReadObject : MessageReceived");
            return _currentCmdMsgStatus;
        }

        /// <summary>
        /// Acknowledges the receipt of one packet and requests the next in the current object.
        /// </summary>
        /// <returns>The message that was constructed.</returns>
        internal override byte[] SendAcknowlegement()
        {
            _currentRequestData = null;

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            //Insert Object ID
            bw.Write(_objectID);

            //Insert requester ID
            bw.Write((byte)FunctionCodes.ACK_MSG);

            //Insert the next packet message ID
            bw.Write((byte)ToggleFunctionCode());

            //Insert payload length
            bw.Write((byte)0);

            // The requester ID follows a zero payload-length byte, in the same order as in the
            // packet requests.
            bw.Write(_requesterID);

            _currentRequestData = ms.ToArray();

            //now set up the request
            base.CreateMessage();

            return _currentRequestData;
        }

        #endregion CommandBase Methods

        /// <summary>
        /// Constructs the first message
        /// </summary>
        private void CreateReadObjectInitialRequest()
        {
            _currentRequestData = null;

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            //Insert Object ID
            bw.Write(_objectID);


            //Insert function code
            bw.Write((byte)_currFunctionCode);

            //for Read object the requester ID is just a 2 character ID
            bw.Write(_requesterID);

            _currentRequestData = ms.ToArray();
        }

        /// <summary>
        /// Constructs a Read Object packet.
        /// </summary>
        /// <param name="boolRetransmit">Indicates if the request is a re-transmit of a previous packet.</param>
        private void CreateReadObjectPacketRequest(bool boolRetransmit)
        {
            _currentRequestData = null;

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            //Insert Object ID
            bw.Write(_objectID);

            //Insert requestee ID
            bw.Write((byte)FunctionCodes.ACK_MSG);

            //Insert newfunction code
            if (boolRetransmit)
            {
                bw.Write((byte)_currFunctionCode);
                bw.Write((byte)0x13);

            }
            else
            {
                bw.Write((byte)ToggleFunctionCode());
                bw.Write((byte)0x11);
            }

            //for Read object the requester ID is just a 2 character ID
            bw.Write(_requesterID);

            _currentRequestData = ms.ToArray();
        }
        
        /// <summary>
        /// Toggles the current function code setting between the two values defined (0x19 or 0x1B)
        /// </summary>
        /// <returns>The new function code.</returns>
        private FunctionCodes ToggleFunctionCode()
        {
            if (_currFunctionCode == FunctionCodes.READ_OBJECT_ODD)
            {
                _currFunctionCode = FunctionCodes.READ_OBJECT_EVEN;
            }
            else
            {
                _currFunctionCode = FunctionCodes.READ_OBJECT_ODD;
            }

            return (_currFunctionCode);
        }
    }
}
