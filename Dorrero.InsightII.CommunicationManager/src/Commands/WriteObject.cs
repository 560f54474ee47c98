using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Interfaces = Dorrero.InsightII.Interfaces;
using Utilities = Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.CommunicationManager.Commands
{
	/// <summary>
	/// Writes an object in several packets. An initial packet carries the requester ID, then data
	/// packets follow with alternating function codes. The data buffer is prefixed with a 4-byte
	/// big-endian length.
	/// </summary>
	public class WriteObject : CommandBase
    {
        int _arrayIndex;                // startIndex for indexData
        int _currentBytesToWritten;     // current number of bytes have to be writter
        byte[] _objectData;             // value to wtite
        int _objectLength;              // total number of the value field bytes
        byte[] _requesterID;            // Identifier for device writing the value

        Interfaces.FunctionCodes _currFunctionCode = Interfaces.FunctionCodes.WRITE_OBJECT;

        #region Constructors

        /// <summary>
        /// Throws CommandCreationFailedException when objectData is longer than objectLength.
        /// Shorter data is zero-padded up to objectLength.
        /// </summary>
        public WriteObject(byte[] objectID,
            byte[] requesterID,
            int objectLength,
            byte[] objectData) : base(objectID)
        {      
            // check if valueData bigger than allowed to write (indexFieldLength)
            if (objectData.Length > objectLength)
            {
                Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.Level.Error, Dorrero.Resources.CommonAppResources.TOO_BIG_WRITE_OBJECT_DATA);
                throw new Dorrero.InsightII.Interfaces.CommandCreationFailedException(Dorrero.Resources.CommonAppResources.TOO_BIG_WRITE_OBJECT_DATA);
            }

            _requesterID = requesterID;     // who's writing the file
            // The 4 extra bytes hold the length prefix. For example, objectLength 100 gives a
            // 104-byte buffer starting 00 00 00 64.
            _objectLength = objectLength + 4;   // total length of the file (plus space to write length)
            _currentBytesToWritten = objectLength + 4;  // store current length

            // create a byte array to store the write data
            _objectData = new byte[objectLength + 4];

            // save the object length to the start of the buffer
            byte[] targetLen = BitConverter.GetBytes(objectLength);
            // BitConverter uses host byte order, so on little-endian hosts this reversal puts the
            // most significant byte first.
            System.Array.Reverse(targetLen);
            targetLen.CopyTo(_objectData, 0);

            // save the object data to the rest of the buffer
            objectData.CopyTo(_objectData, 4);

            // start writing from the beginning
            _arrayIndex = 0;
        }
        #endregion

        #region Public Methods

        public int BytesCountToWritten
        {
            get { return _currentBytesToWritten; }
        }

        public byte[] ObjectData
        {
            get { return _objectData; }
        }

        public int ObjectLength
        {
            get { return _objectLength; }
        }

        public byte[] RequesterID
        {
            get { return _requesterID; }
        }

        #endregion

        #region Internal Methods

        internal override byte[] CreateMessage()
        {
            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.
                Level.Debug1, "In: WriteObject : CreateMessage");

            switch (_currentCmdMsgStatus)
            {
                case Interfaces.MsgStatus.CMD_INITIAL_REQ:
                    // The first packet carries 3 extra bytes, and BufferSize is reduced here
                    // before the data chunks are sized against it.
                    BufferSize -= 3;    // Inital function code needs 3 extra bytes
                    CreateWriteObjectInitialRequest();
                    break;
                // Each positive ack sends the next data chunk from the current offset.
                case Interfaces.MsgStatus.WRITE_MORE_DATA:
                    CreateWriteObjectNextRequest();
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
                // Received and Sent keep the last request data. NotSent falls to the default and
                // clears it.
                case Interfaces.MsgStatus.Sent:
                    break;
                default:
                    _currentRequestData = null;
                    break;
            }

            base.CreateMessage();

            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.
                Level.Debug1, "Out: WriteObject : CreateMessage");

            return _currentRequestData;
        }

        internal override Interfaces.MsgStatus MessageReceived(byte[] resMessage)
        {
            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.
                Level.Debug1, "In: WriteObject : MessageReceived");

            resMessage = ReadCPMessage(resMessage);
            if (IsValidResponseObjectID(resMessage))
            {
                // Unlike WriteIndex and WriteValue, the reply's function code is not compared
                // here, only the object ID.
                _currentCmdMsgStatus = GetAckStatus(resMessage);
                if (_currentCmdMsgStatus != Interfaces.MsgStatus.INVALID_RESPONSE)
                    _processedMessagesCount++;
            }
            else
                _currentCmdMsgStatus = Interfaces.MsgStatus.INVALID_RESPONSE;// invalid response ObjectID

            // calculate progress if exists
            base.MessageReceived(resMessage);

            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.
                Level.Debug1, "Out: WriteObject : MessageReceived");

            return _currentCmdMsgStatus;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// create the write packet request
        /// </summary>
        private void CreateWriteObjectInitialRequest()
        {
            _currentRequestData = null; //reset tx buffer

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            // The initial packet has no data bytes: object ID, InitialFuncCode (the toggle has not
            // run yet), then the requester ID.
            bw.Write(_objectID);
            bw.Write((byte)_currFunctionCode);
            bw.Write(_requesterID);         

            _currentRequestData = ms.ToArray();
        }

        /// <summary>
        /// create the write packet request
        /// </summary>
        private void CreateWriteObjectNextRequest()
        {
            _currentRequestData = null;

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            bw.Write(_objectID);
            // The first data packet gets ConFunFunCode; after that the code alternates
            // FinFunFunCode, ConFunFunCode, and so on.
            bw.Write((byte)ToggleFunctionCode());   // toggle function code

            // determine how much data to write now
            int writeLength = _currentBytesToWritten > BufferSize ? BufferSize : _currentBytesToWritten;
            // The final chunk is whatever remains once it no longer exceeds BufferSize.
            bw.Write(_objectData, _arrayIndex, writeLength); // write specified bytes

            _currentRequestData = ms.ToArray();

            // Counters move only after the chunk is copied out of _objectData at the old
            // _arrayIndex.
            _currentBytesToWritten -= writeLength;  // calculate number of bytes left to write
            _arrayIndex += writeLength;             // calculate index for next sending
            // Advances by the data bytes of this packet only, so the 4-byte length prefix is
            // counted in the first chunk.
            _bytesProcessed += writeLength;
        }

        /// <summary>
        /// Returns the correct function code toggle one
        /// </summary>
        /// <returns></returns>
        private Interfaces.FunctionCodes ToggleFunctionCode()
        {
            // InitialFuncCode goes to ConFunFunCode, ConFunFunCode goes to FinFunFunCode, and
            // anything else goes back to ConFunFunCode.
            if (_currFunctionCode == Interfaces.FunctionCodes.WRITE_OBJECT)
                _currFunctionCode = Interfaces.FunctionCodes.WRITE_OBJECT_ODD;
            else if (_currFunctionCode == Interfaces.FunctionCodes.WRITE_OBJECT_ODD)
                _currFunctionCode = Interfaces.FunctionCodes.WRITE_OBJECT_EVEN;
            else
                _currFunctionCode = Interfaces.FunctionCodes.WRITE_OBJECT_ODD;

            return _currFunctionCode;
        }
        #endregion
    }
}
