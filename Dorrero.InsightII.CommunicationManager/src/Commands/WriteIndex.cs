using System;
using System.IO;
using System.Collections.Generic;
using Interfaces = Dorrero.InsightII.Interfaces;
using Utilities = Dorrero.InsightII.Utilities;
using Resources = Dorrero.Resources;

namespace Dorrero.InsightII.CommunicationManager.Commands
{
    /// <summary>
    /// Builds one WriteIndex request whose payload always spans the full IndexFieldLength; data
    /// shorter than the field is padded with zero bytes.
    /// </summary>
    public class WriteIndex : CommandBase
    {
        byte _arrayIndex;               // startIndex for indexData
        bool _boolInBootloader;
        byte _currentBytesToWritten;    // current number of bytes have to be writter
        byte[] _indexData;              // value to wtite
        byte _indexFieldLength;         // total number of the index field bytes
        byte _indexID;                  // Index Identifier

        #region Constructors

        /// <summary>
        /// Throws CommandCreationFailedException when indexData is longer than indexFieldLength.
        /// For example, 3 bytes into a field of 5 gives a payload of d0 d1 d2 00 00.
        /// </summary>
        public WriteIndex(byte[] objectID,
            byte indexID,
            byte indexFieldLength,
            byte[] indexData ) : base(objectID)
        {
            // check if indexData bigger than allowed to write (indexFieldLength)
            if (indexData.Length > indexFieldLength)
            {
                Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.Level.Error, Dorrero.Resources.CommonAppResources.TOO_BIG_WRITE_INDEX_DATA);
                throw new Dorrero.InsightII.Interfaces.CommandCreationFailedException(Dorrero.Resources.CommonAppResources.TOO_BIG_WRITE_INDEX_DATA);
            }

            _indexID = indexID;
            _indexFieldLength = indexFieldLength;
            // Starts equal to the field length, not indexData.Length, so the padding bytes are
            // sent too.
            _currentBytesToWritten = indexFieldLength;

            //copy index data
            _indexData = new byte[indexFieldLength];
            // The buffer was allocated at indexFieldLength, so any bytes past indexData.Length
            // stay zero.
            indexData.CopyTo(_indexData, 0);

            // initialize array index - start writing from the beginning
            _arrayIndex = 0;
        }

        /// <summary>
        /// Same rules as the other constructor. boolInBootloader selects the unsegmented packet
        /// layout in CreateWriteIndexPacketRequest.
        /// </summary>
        public WriteIndex(byte[] objectID,
            byte indexID,
            byte indexFieldLength,
            byte[] indexData,
            bool boolInBootloader) : base(objectID)
        {
            // check if indexData bigger than allowed to write (indexFieldLength)
            if (indexData.Length > indexFieldLength)
            {
                Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.Level.Error, Dorrero.Resources.CommonAppResources.TOO_BIG_WRITE_INDEX_DATA);
                throw new Dorrero.InsightII.Interfaces.CommandCreationFailedException(Dorrero.Resources.CommonAppResources.TOO_BIG_WRITE_INDEX_DATA);
            }

            _indexID = indexID;
            _indexFieldLength = indexFieldLength;
            _currentBytesToWritten = indexFieldLength;
            _boolInBootloader = boolInBootloader;

            //copy index data
            _indexData = new byte[indexFieldLength];
            indexData.CopyTo(_indexData, 0);

            // initialize array index - start writing from the beginning
            _arrayIndex = 0;
        }
        #endregion

        #region Public Methods

        public byte BytesCountToWritten
        {
            get { return _currentBytesToWritten; }
        }

        public byte[] IndexData
        {
            get { return _indexData; }
        }

        public byte IndexFieldLength
        {
            get { return _indexFieldLength; }
        }

        public byte IndexID
        {
            get { return _indexID; }
        }

        #endregion

        #region Internal Methods

        internal override byte[] CreateMessage()
        {
            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.
                Level.Debug1, "In: WriteIndex : CreateMessage");

            // Only CMD_INITIAL_REQ and WRITE_MORE_DATA build a packet. Received keeps the previous request data, and
            // every other status clears it before base.CreateMessage runs.
            switch (_currentCmdMsgStatus)
            {
                case Interfaces.MsgStatus.WRITE_MORE_DATA:
                case Interfaces.MsgStatus.CMD_INITIAL_REQ:
                    CreateWriteIndexPacketRequest();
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
                    _currentRequestData =null;
                    break;
                default:
                    _currentRequestData = null;
                    break;
            }

            base.CreateMessage();

            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.
                Level.Debug1, "Out: WriteIndex : CreateMessage");

            return _currentRequestData;
        }

        internal override Interfaces.MsgStatus MessageReceived(byte[] resMessage)
        {
            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.
                Level.Debug1, "In: WriteIndex : MessageReceived");

            resMessage = ReadCPMessage(resMessage);
            if (IsValidResponseObjectID(resMessage))
            {
                // The unwrapped reply must echo the WriteIndex function code at byte 3. Any other
                // code is treated as INVALID_RESPONSE.
                if (resMessage[3] == (int)Interfaces.FunctionCodes.WRITE_INDEX)
                {
                    _currentCmdMsgStatus = GetAckStatus(resMessage);
                    // A reply counts as processed only when its ack status is not
                    // INVALID_RESPONSE.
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

            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.Level.Debug1, "Out: WriteIndex : MessageReceived");

            return _currentCmdMsgStatus;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// create the write packet request
        /// </summary>
        private void CreateWriteIndexPacketRequest()
        {
            _currentRequestData = null; //reset tx buffer

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            bw.Write(_objectID);                               //ObjectID 
            bw.Write((byte)Interfaces.FunctionCodes.WRITE_INDEX);   //FunctionCode
            bw.Write(_indexID);                                //IndexID
            // Carries the bytes still to write, which on the first packet equals the full field
            // length.
            bw.Write(_currentBytesToWritten);                  //IndexLength

            byte writeLength = 0; //size to write
            if (_boolInBootloader == false)
            {
                // Both sides are byte-sized, so the chunk is at most 255 bytes. For example, 10
                // remaining bytes give writeLength 10.
                writeLength = _currentBytesToWritten > 0xFF ? (byte)0xFF : (byte)_currentBytesToWritten;//packet size is 255

                bw.Write(_indexData, _arrayIndex, writeLength); //Index Data
                // Offset and remainder advance only after the bytes are written, because
                // _arrayIndex is the read offset for this chunk.
                _currentBytesToWritten -= writeLength;          //calculate number of bytes left to write
                _arrayIndex += writeLength;                     //calculate index for next sending
            }
            // Bootloader isn't capable of segmenting the index write
            else
            {
                // _indexData.Length equals indexFieldLength (at most 255), so the cast does not
                // truncate. The counters are not advanced on this path, so each build carries the
                // same whole payload.
                writeLength = (byte)_indexData.Length;

                bw.Write(_indexData, _arrayIndex, writeLength); 
            }


            _currentRequestData = ms.ToArray();
        }

        #endregion
    }
}
