using System;
using System.IO;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.CommunicationManager.Commands
{
    /// <summary>
    /// Defines the read value command used by the Insight II Engine
    /// </summary>
    public class ReadValue : CommandBase
    {
        /// <summary>
        /// Scale data location in all response packet
        /// </summary>
        private const int SCALE_DATA_LOCATION = 3;

        /// <summary>
        /// Value data location in all response packet
        /// </summary>
        private const int VALUE_DATA_LOCATION = 4;

        /// <summary>
        /// Keeps the scale of the read value, returned from the target device
        /// </summary>
        private byte _scale;

        /// <summary>
        /// Keeps the value length of the read value, returned from the target device
        /// </summary>
        private byte _valueLength;

        /// <summary>
        /// Constructor for ReadValue command.
        /// </summary>
        /// <param name="objectID">Target device ID</param>
        /// <param name="scale">The scale to be applied to the requested value</param>
        /// <param name="valueLength">The value length</param>
        public ReadValue(byte[] objectID, byte scale, byte valueLength)
            : base(objectID)
        {
            // The scale is sent in the request, and a response with a different scale byte is
            // rejected.
            _scale = scale;
            _valueLength = valueLength;
            // Sized to the expected value length, so ValueData always has that length even before
            // a response arrives.
            _totalResponseData = new Byte[valueLength];
        }

        #region Properties

        /// <summary>
        /// Property to get Read Value command defined scale
        /// </summary>
        public byte Scale
        {
            get { return _scale; }
        }


        /// <summary>
        /// Property to get Read Value command data.
        /// </summary>
        public byte[] ValueData
        {
            get { return _totalResponseData; }
        }

        /// <summary>
        /// Property to get Read Value command defined value length
        /// </summary>
        public byte ValueLength
        {
            get { return _valueLength; }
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
            LogWriter.Write(LogWriter.Level.Verbose, "In: ReadValue : CreateMessage");

            // No state builds a follow-up request: a value read is a single request and response.
            switch (_currentCmdMsgStatus)
            {

                case MsgStatus.MsgNoAck:
                case MsgStatus.ACK_OK:
                case MsgStatus.MsgRetransmitTimeout:
                    //not need to contruct new request, send same message to target
                    _currentRequestData = null;
                    break;
                case MsgStatus.MsgCPerror:
                    break;
                case MsgStatus.CMD_INITIAL_REQ: // First time message creation
                    CreateReadValueRequest();
                    break;

                default:
                    _currentRequestData = null;
                    break;
            }
            base.CreateMessage();
            LogWriter.Write(LogWriter.Level.Verbose, "Out: ReadValue : CreateMessage");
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
            LogWriter.Write(LogWriter.Level.Verbose, "In: ReadValue : MessageReceived");

            resMessage = ReadCPMessage(resMessage);

            if (IsValidResponseObjectID(resMessage))
            {
                if (resMessage[2] == (byte)FunctionCodes.READ_VALUE)
                {
                    // A scale mismatch leaves the buffer and the processed count untouched.
                    if (resMessage[SCALE_DATA_LOCATION] != _scale)
                    {
                        _currentCmdMsgStatus = MsgStatus.INCORRECT_SCALE_RESPONSE;
                    }
                    else
                    {
                        _processedMessagesCount++;

                        // The copy length comes from the constructor's value length, not from the
                        // message.
                        int count = _valueLength;
                        // The copy starts at offset 4, the first byte of the value data, just after
                        // the scale byte.
                        if (count > resMessage.Length - VALUE_DATA_LOCATION
                            || _totalResponseData == null || count > _totalResponseData.Length - _bytesProcessed)
                        {
                            _currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
                        }
                        else
                        {
                            _currentResponseData = new Byte[count];
                            Array.Copy(resMessage, VALUE_DATA_LOCATION, _currentResponseData, 0, count);

                            //Add to the complete data buffer to maintain object state
                            Array.Copy(resMessage, VALUE_DATA_LOCATION, _totalResponseData, _bytesProcessed, count);
                            _bytesProcessed += count;

                            // Bytes are added at _bytesProcessed, so a second matching response
                            // would fail the space check and be marked invalid.
                            _currentCmdMsgStatus = MsgStatus.ACK_OK;
                        }
                    }
                }
                else if (resMessage[3] == (byte)FunctionCodes.READ_VALUE)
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
            LogWriter.Write(LogWriter.Level.Verbose, "Out: ReadValue : MessageReceived");
            return _currentCmdMsgStatus;
        }

        #endregion CommandBase Methods

        /// <summary>
        /// Message used to initialise a Read Value command
        /// </summary>
        private void CreateReadValueRequest()
        {
            _currentRequestData = null;

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            //Insert Object ID
            bw.Write(_objectID);

            //Insert function code
            bw.Write((byte)FunctionCodes.READ_VALUE);

            //Insert read value scale
            bw.Write(_scale);

            _currentRequestData = ms.ToArray();
        }
    }
}
