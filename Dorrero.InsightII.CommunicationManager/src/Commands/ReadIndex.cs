using System;
using System.IO;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.CommunicationManager.Commands
{
    /// <summary>
    /// CommandObject for read index command.
    /// </summary>
    public class ReadIndex : CommandBase
    {
        #region Private Fields
        /// <summary>
        /// Common data location of all response packet
        /// </summary>
        private const int DATA_LOCATION = 5;

        /// <summary>
        /// Length location in request data buffer for long length.
        /// </summary>
        private const int LENGTH_LOCATION = 4;

        /// <summary>
        /// Keep info bootloader index of not.
        /// </summary>
        private bool _boolInBootloader;

        /// <summary>
        /// Keeps the length field, sent in the request by the object.
        /// </summary>
        private int _indexFieldLength;

        /// <summary>
        /// Keeps the Index ID sent in the request message
        /// </summary>
        private byte _indexID;
        #endregion

        /// <summary>
        /// Constructor for ReadIndex command.
        /// </summary>
        /// <param name="objectID">The object ID of the target device</param>
        /// <param name="indexID">The Index ID of the target device</param>
        /// <param name="indexFieldLength">The field length of the index</param>
        public ReadIndex(byte[] objectID, byte indexID, byte indexFieldLength)
            : base(objectID)
        {
            // The constructor argument is only a starting size; the first index response replaces
            // both the buffer and this length with the length byte the device reports.
            _indexID = indexID;
            _indexFieldLength = indexFieldLength;
            // Sized from the caller's expected length so IndexData is never null before a response
            // arrives.
            _totalResponseData = new byte[indexFieldLength];
        }

        /// <summary>
        /// Constructor for ReadIndex command.
        /// </summary>
        /// <param name="objectID">The object ID of the target device</param>
        /// <param name="indexID">The Index ID of the target device</param>
        /// <param name="indexFieldLength">The field length of the index</param>
        /// <param name="boolInBootloader">True if bootloader adress</param>
        public ReadIndex(byte[] objectID, byte indexID, byte indexFieldLength, bool boolInBootloader)
            : base(objectID)
        {
            _indexID = indexID;
            _indexFieldLength = indexFieldLength;
            _boolInBootloader = boolInBootloader;
            // Same as the other constructor, except that in bootloader mode each response's
            // payload length is taken from the packet size instead of the length byte.
            _totalResponseData = new byte[indexFieldLength];
        }

        #region Properties

        /// <summary>
        /// Gets the object index information
        /// </summary>
        public byte[] IndexData
        {
            get { return _totalResponseData; }
        }

        /// <summary>
        /// Gets the length of the data to be read from the target device
        /// </summary>
        public int IndexFieldLength
        {
            get { return _indexFieldLength; }
        }

        /// <summary>
        /// Gets the index ID of the target device
        /// </summary>
        public byte IndexID
        {
            get { return _indexID; }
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
            LogWriter.Write(LogWriter.Level.Verbose, "In: ReadIndex : CreateMessage");
 	 
            // Statuses that only need the last request repeated clear the request data to null,
            // which tells the caller to resend rather than build a new packet.
            switch (_currentCmdMsgStatus)
            {
                case MsgStatus.MsgNoAck:
                case MsgStatus.ACK_OK:
                case MsgStatus.RETRANSMIT:
                case MsgStatus.MsgRetransmitTimeout:
                    //not need to contruct new request, send same message to target
                    _currentRequestData = null;
                    break;
                // The request data is left as it is, so whatever was last built is returned again.
                case MsgStatus.MsgCPerror:
                    break;
                case MsgStatus.GET_NEXT_PACKET:
                    //Next packet is requested, construct new request
                    CreateReadIndexNextPacketRequest();
                    break;

                case MsgStatus.CMD_INITIAL_REQ: // First time message creation
                    CreateReadIndexInitialRequest();
                    break;
                default:
                    _currentRequestData = null;
                    break;
            }
            // The base class must see the final request data, so this call comes after the switch
            // has built or cleared it.
            base.CreateMessage();
            LogWriter.Write(LogWriter.Level.Verbose, "Out: ReadIndex : CreateMessage");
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
            LogWriter.Write(LogWriter.Level.Verbose, "In: ReadIndex : MessageReceived");

            // ReadCPMessage runs first, so every offset checked below is taken from the message it
            // returns.
            resMessage = ReadCPMessage(resMessage);

            if (IsValidResponseObjectID(resMessage))
            {
                if (resMessage[2] == (byte)FunctionCodes.READ_INDEX)
                {

                    // A response for a different index is rejected without counting it or touching
                    // the buffer.
                    if (resMessage[3] != _indexID)
                    {
                        _currentCmdMsgStatus = MsgStatus.INCORRECT_INDEX_RESPONSE;
                    }
                    else
                    {
                        _processedMessagesCount++;

                        //in case of first message, initialise the total response data with data length value
                        if (_currentCmdMsgStatus.Equals(MsgStatus.CMD_INITIAL_REQ) && resMessage.Length > LENGTH_LOCATION)
                        {
                            _totalResponseData = new Byte[resMessage[LENGTH_LOCATION]];
                            _indexFieldLength = _totalResponseData.Length;
                        }

                        int count = 0;
                        // In bootloader mode the payload is everything after the five header
                        // bytes, so a 12-byte message gives 7 data bytes.
                        if (_boolInBootloader)
                            count = resMessage.Length - DATA_LOCATION;
                        else if (resMessage.Length > LENGTH_LOCATION)
                            count = (resMessage[LENGTH_LOCATION] <= 0xFF) ? resMessage[LENGTH_LOCATION] : 0xFF;
                        else
                            count = -1;

                        // Rejects a count that would read past the message or write past the space
                        // left in the buffer, before either copy runs.
                        if (count < 0 || count > resMessage.Length - DATA_LOCATION
                            || _totalResponseData == null || count > _totalResponseData.Length - _bytesProcessed)
                        {
                            _currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
                            // The early return still passes through the base handler so the
                            // failure status is recorded.
                            base.MessageReceived(resMessage);
                            LogWriter.Write(LogWriter.Level.Verbose, "Out: ReadIndex : MessageReceived");
                            return _currentCmdMsgStatus;
                        }
 
                        _currentResponseData = new byte[count];
                        Array.Copy(resMessage, DATA_LOCATION, _currentResponseData, 0, count);
                        
                        //Add to the complete data buffer to maintain object state
                        Array.Copy(resMessage, DATA_LOCATION, _totalResponseData, _bytesProcessed, count);
                        _bytesProcessed += count;
                        // After each packet the field length reports the bytes received so far,
                        // not the size the device announced.
                        _indexFieldLength = _bytesProcessed;

                        //if next packet exists, then set the message status to request message
                        if (resMessage[LENGTH_LOCATION] > 0xFF)
                            _currentCmdMsgStatus = MsgStatus.GET_NEXT_PACKET;
                        else
                            _currentCmdMsgStatus = MsgStatus.ACK_OK;
                    }
                }
                else if (resMessage[2] == (byte)FunctionCodes.ACK_MSG)
                {
                    _currentCmdMsgStatus = GetAckStatus(resMessage);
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
            LogWriter.Write(LogWriter.Level.Verbose, "Out: ReadIndex : MessageReceived");
            return _currentCmdMsgStatus;
        }

        #endregion CommandBase Methods

        /// <summary>
        /// Create an initial message with the Object and index IDs
        /// </summary>
        private void CreateReadIndexInitialRequest()
        {
            _currentRequestData = null;

            // The packet is the object ID, the IndexRequest function code and the index ID, plus a
            // length byte 0x05 only in bootloader mode.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            //Insert Object ID
            bw.Write(_objectID);            

            //Insert function code
            bw.Write((byte)FunctionCodes.READ_INDEX);

            //Insert index number
            bw.Write(_indexID);

            //Insert length when in bootloader
            if (_boolInBootloader)
                bw.Write((byte)0x05);

            _currentRequestData = ms.ToArray();
        }

        /// <summary>
        /// Create a message to request the next packet of an index
        /// Multi-packet index read commands must end with an empty packet
        /// </summary>
        private void CreateReadIndexNextPacketRequest()
        {
            _currentRequestData = null;

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            //Insert Object ID
            bw.Write(_objectID);

            //Insert requester ID
            bw.Write((byte)FunctionCodes.ACK_MSG);

            //Insert function code
            bw.Write((byte)FunctionCodes.READ_INDEX);

            //Insert empty message to indicate end of request
            bw.Write((byte)0x00);

            _currentRequestData = ms.ToArray();
        }
    }
}
