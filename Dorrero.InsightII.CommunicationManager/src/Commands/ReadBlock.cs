using System;
using System.IO;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.CommunicationManager.Commands
{
    /// <summary>
    /// Command that reads one block by its ID. The response carries a one-byte data length at index
    /// 4, and the data starts at index 5.
    /// </summary>
    public class ReadBlock : CommandBase
    {
        private const int DATA_LOCATION = 5;
        private const int LENGTH_LOCATION = 4;

        private byte _blockID;
        private int _blockLength;
        //Constructor
        public ReadBlock(byte[] objectID, byte blockID, byte blockLength)
            : base(objectID)
        {
            this._blockID = blockID;
            // This is only the expected size. It is replaced by the length actually reported in
            // the response.
            this._blockLength = blockLength;
            //Create space for the block
            this._totalResponseData = new byte[blockLength];
        }
        public byte[] BlockData
        {
            get { return _totalResponseData; }
        }

        public int BlockLength
        {
            get { return _blockLength; }
        }

        public byte BlockNumber
        {
            get { return _blockID; }
        }

        /// <summary>
        /// This Method is the factory used to create messages based on the current commands status.
        /// </summary>
        /// <returns>BYTE array containing the equivalent of what is in the memory stream.</returns>
        internal override byte[] CreateMessage()
        {
            // Returns the same request for CmdResendMsg, builds a new one for CMD_INITIAL_REQ, and
            // returns null for every other status.
            LogWriter.Write(LogWriter.Level.Debug, "In: ReadBlock : CreateMessage");
            switch (this._currentCmdMsgStatus)
            {
                // Keeps the previous _currentRequestData so the identical frame is sent again.
                case MsgStatus.CmdResendMsg:
                    break;

                case MsgStatus.CmdTxTimeout:
                case MsgStatus.CmdApplicationTimeout:
                case MsgStatus.CmdNotComplete:
                    _currentRequestData = null;
                    break;

                case MsgStatus.CMD_INITIAL_REQ:
                    this.CreateReadBlockInitialRequest();
                    break;
                default:
                    _currentRequestData = null;
                    break;
            }
            //Set the current msg send time
            //Must always be last thing done in message.
            base.CreateMessage();

            LogWriter.Write(LogWriter.Level.Debug, "Out: ReadBlock : CreateMessage");
            return this._currentRequestData;
        }

        /// <summary>
        /// This method is used to process a valid response message.
        /// </summary>
        /// <param name="resMessage">Response message</param>
        /// <returns>Status after processing a message.</returns>
        internal override MsgStatus MessageReceived(byte[] resMessage)
        {
            LogWriter.Write(LogWriter.Level.Debug, "In: ReadBlock : MessageReceived");

            //Add any response CP messagge processing to take care of Wide CP messages
            resMessage = this.ReadCPMessage(resMessage);

            //Process Response Msg looking for DataIntegrity Flag
            if (this.IsValidResponseObjectID(resMessage) == true)
            {
                //Processing Response means evaluating the status field
                //If the command sent and the actuator object it is valid then change status to success
                if (resMessage[2] == (byte)FunctionCodes.READ_BLOCK)
                {
                    //Check if response contains the original block id.
                    if (resMessage[3] != _blockID)
                    {
                        //Change this error type.
                        _currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
                    }
                    else if (resMessage.Length < DATA_LOCATION || resMessage.Length - DATA_LOCATION < resMessage[LENGTH_LOCATION])
                    {
                        _currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
                    }
                    else
                    {
                        this._processedMessagesCount++;

                        int resLength = resMessage[LENGTH_LOCATION];
                        // The buffer is resized to the reported length, which can be from 0 to
                        // 255, rather than the length given to the constructor.
                        this._totalResponseData = new byte[resLength];
                        // A block arrives in a single response, so the offset restarts at 0 each
                        // time.
                        _bytesProcessed = 0;
                        //Copy response message to current response
                        this._currentResponseData = new byte[resLength];
                        Array.Copy(resMessage, DATA_LOCATION, this._currentResponseData, 0, resLength);

                        Array.Copy(resMessage, DATA_LOCATION, this._totalResponseData, _bytesProcessed, resLength);
                        _bytesProcessed += resLength;

                        // BlockLength now reports the size actually received.
                        _blockLength = _bytesProcessed;
                        this._currentCmdMsgStatus = MsgStatus.ACK_OK;

                    }
                }
                else
                {
                    // Not a data reply. If byte 3 carries the BlockRead code, it is an
                    // acknowledgement frame handled by GetAckStatus.
                    if (resMessage[3] == (byte)FunctionCodes.READ_BLOCK)
                    {
                        //according to the received digit, change current status for next request
                        this._currentCmdMsgStatus = GetAckStatus(resMessage);
                    }
                    else
                    {
                        this._currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
                    }
                }
            }
            else
            {
                // Unlike ObjectLength, a frame with an invalid object ID is marked as an invalid
                // response here.
                this._currentCmdMsgStatus = MsgStatus.INVALID_RESPONSE;
            }
            //Must always be last thing done in MessageReceived.
            base.MessageReceived(resMessage);

            LogWriter.Write(LogWriter.Level.Debug, "In: ReadBlock : MessageReceived");
            return this._currentCmdMsgStatus;
        }

        /// <summary>
        /// Request layout: the object ID bytes, the BlockRead function code, then the one-byte
        /// block ID.
        /// </summary>
        private void CreateReadBlockInitialRequest()
        {
            _currentRequestData = null;
            //Next Request for BlockRead command
            //OBJECTID-1, Block Read command-1, BLK ID-1
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(this._objectID);

            //Add in block read command and blkID
            bw.Write((byte)FunctionCodes.READ_BLOCK);
            bw.Write((byte)_blockID);

            _currentRequestData = ms.ToArray();
        }
    }
}
