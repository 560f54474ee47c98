using System;
using System.IO;
using System.Collections.Generic;
using Interfaces = Dorrero.InsightII.Interfaces;
using Utilities = Dorrero.InsightII.Utilities;
using Resources = Dorrero.Resources;

namespace Dorrero.InsightII.CommunicationManager.Commands
{
    /// <summary>
    /// Builds a single WriteValue request: object ID, function code, scale, then the full value
    /// field.
    /// </summary>
    public class WriteValue : CommandBase
    {
        byte _arrayIndex;               // startIndex for indexData
        byte _currentBytesToWritten;    // current number of bytes have to be writter
        byte _scale;                    // scale of the value to set
        byte[] _valueData;              // value to wtite
        byte _valueFieldLength;         // total number of the value field bytes

        #region Constructors

        /// <summary>
        /// Throws CommandCreationFailedException when valueData is longer than valueFieldLength.
        /// Shorter data is zero-padded.
        /// </summary>
        public WriteValue(byte[] objectID,
            byte scale,
            byte valueFieldLength,
            byte[] valueData) : base(objectID)
        {      
            // check if valueData bigger than allowed to write (indexFieldLength)
            if (valueData.Length > valueFieldLength)
            {
                Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.Level.Error, Dorrero.Resources.CommonAppResources.TOO_BIG_WRITE_VALUE_DATA);
                throw new Dorrero.InsightII.Interfaces.CommandCreationFailedException(Dorrero.Resources.CommonAppResources.TOO_BIG_WRITE_VALUE_DATA);
            }

            _scale = scale;
            _valueFieldLength = valueFieldLength;
            _currentBytesToWritten = valueFieldLength;

            //copy value data
            _valueData = new byte[valueFieldLength];
            // The buffer was allocated at valueFieldLength, so any bytes past valueData.Length
            // stay zero.
            valueData.CopyTo(_valueData, 0);

            // initialize array index - start writing from the beginning
            _arrayIndex = 0;
        }
        #endregion

        #region Public Methods

        public byte BytesCountToWritten
        {
            get { return _currentBytesToWritten; }
        }

        public byte Scale
        {
            get { return _scale; }
        }

        public byte[] ValueData
        {
            get { return _valueData; }
        }

        public byte ValueLength
        {
            get { return _valueFieldLength; }
        }

        #endregion

        #region Internal Methods

        internal override byte[] CreateMessage()
        {
            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.
                Level.Debug1, "In: WriteValue : CreateMessage");

            // Only CMD_INITIAL_REQ builds a packet. WRITE_MORE_DATA falls to the default and clears the request data,
            // and Received keeps the previous data.
            switch (_currentCmdMsgStatus)
            {
                case Interfaces.MsgStatus.CMD_INITIAL_REQ:
                    CreateWriteValuePacketRequest();
                    break;
                case Interfaces.MsgStatus.ACKNeg:
                case Interfaces.MsgStatus.OBFErrorRetry:
                case Interfaces.MsgStatus.TimeOutRetry:
                case Interfaces.MsgStatus.Unknown:
                case Interfaces.MsgStatus.UnableToSend:
                case Interfaces.MsgStatus.Resending:
                    _currentRequestData = null;
                    break;
                case Interfaces.MsgStatus.Received:
                    break;
                case Interfaces.MsgStatus.NotSent:
                case Interfaces.MsgStatus.Sent:
                    _currentRequestData = null;
                    break;
                default:
                    _currentRequestData = null;
                    break;
            }

            base.CreateMessage();

            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.
                Level.Debug1, "Out: WriteValue : CreateMessage");

            return _currentRequestData;
        }

        internal override Interfaces.MsgStatus MessageReceived(byte[] resMessage)
        {
            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.
                Level.Debug1, "In: WriteValue : MessageReceived");

            resMessage = ReadCPMessage(resMessage);
            if (IsValidResponseObjectID(resMessage))
            {
                // The reply must echo the WriteValue function code at byte 3. Otherwise the status
                // becomes INVALID_RESPONSE.
                if (resMessage[3] == (int)Interfaces.FunctionCodes.WRITE_VALUE)
                {
                    _currentCmdMsgStatus = GetAckStatus(resMessage);
                    if (_currentCmdMsgStatus != Interfaces.MsgStatus.INVALID_RESPONSE)
                        _processedMessagesCount++;
                }
                else
                    _currentCmdMsgStatus = Interfaces.MsgStatus.INVALID_RESPONSE;//invalid response function code
            }
            else
                _currentCmdMsgStatus = Interfaces.MsgStatus.INVALID_RESPONSE;// invalid response ObjectID

            // calculate progress if exists
            base.MessageReceived(resMessage);

            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.Level.Debug1, "Out: WriteValue : MessageReceived");

            return _currentCmdMsgStatus;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// create the write packet request
        /// </summary>
        private void CreateWriteValuePacketRequest()
        {
            _currentRequestData = null; //reset tx buffer

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            bw.Write(_objectID);                                    //ObjectID 
            bw.Write((byte)Interfaces.FunctionCodes.WRITE_VALUE);    //FunctionCode
            bw.Write(_scale);                                       //Scale
            
            // the Value Field Length is implicit in Version 5

            // Always writes all valueFieldLength bytes from offset 0. For example, field length 4
            // with data {0x12} sends 12 00 00 00.
            bw.Write(_valueData, _arrayIndex, _valueFieldLength); //Value Data

            _currentRequestData = ms.ToArray();
        }

        #endregion
    }
}
