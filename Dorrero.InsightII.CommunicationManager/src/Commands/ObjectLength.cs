using System;
using System.IO;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.CommunicationManager.Commands
{
    /// <summary>
    /// Command that asks the actuator for the total length of an object. The result is read from
    /// the four bytes at index 3 to 6 of the success response.
    /// </summary>
    public class ObjectLength : CommandBase
    {
        // data length for ObjectLength
        // Lengh is index 3,4,5,6
        private const int DATA_LOCATION = 3;
        /// <summary>
        /// A success response is 7 bytes: the object ID and function code in bytes 0 to 2, then the
        /// 4-byte length.
        /// </summary>
        private const int OBJECT_RESPONSE_LENGTH = 7;
        /// <summary>
        /// Stays 0 until a success response has been processed.
        /// </summary>
        private int _lengthObject;

        public ObjectLength(byte[] objectID)
            : base(objectID)
        {
        }

        /// <summary>
        /// This property contains the length of the Actuator object.
        /// This property is only valid after the command has been successfully sent to the actuator and a response command has been received.
        /// </summary>
        public int Length
        {
            get { return _lengthObject; }
        }

        /// <summary>
        /// This Method is the factory used to create messages based on the current commands status.
        /// </summary>
        /// <returns>BYTE array containing the equivalent of what is in the memory stream.</returns>
        internal override byte[] CreateMessage()
        {
            // Only CMD_INITIAL_REQ builds a request. Every other status clears the request data, so
            // the command sends nothing further.
            switch (_currentCmdMsgStatus)
            {
                case MsgStatus.ACK_OK:
                    _currentRequestData = null;
                    break;
                case MsgStatus.CMD_INITIAL_REQ:
                    this.CreateObjectLengthRequest();
                    break;
                default:
                    _currentRequestData = null;
                    break;
            }

            //Set the current msg send time
            //Must always be last thing done in message.
            base.CreateMessage();

            // Null means there is nothing to send for the current status.
            return this._currentRequestData;
        }

        /// <summary>
        /// This method is used to process a valid response message.
        /// </summary>
        /// <param name="resMessage">Response message</param>
        /// <returns>Status after processing a message.</returns>
        internal override MsgStatus MessageReceived(byte[] resMessage)
        {
            //Add any response CP messagge processing to take care of Wide CP messages
            resMessage = this.ReadCPMessage(resMessage);

            //Process Response Msg looking for DataIntegrity Flag
            if (this.IsValidResponseObjectID(resMessage) == true)
            {
                //Processing Response means evaluating the status field
                //If the command sent and the actuator object it is valid then change status to success
                if (resMessage[2] == (byte)FunctionCodes.OBJECT_LENGTH)
                {
                    // Success path: byte 2 echoes the ObjectLength function code.
                    this._processedMessagesCount++;
                    //take Length from message data
                    byte[] objectLength = new byte[4];
                    Array.Copy(resMessage, DATA_LOCATION, objectLength, 0, objectLength.Length);
                    // The length arrives most significant byte first. Reversing the bytes turns it
                    // into the little-endian order BitConverter expects on x86. For example, 00 00
                    // 01 00 gives 256.
                    Array.Reverse(objectLength);
                    _lengthObject = BitConverter.ToInt32(objectLength, 0);

                    this._currentCmdMsgStatus = MsgStatus.ACK_OK;
                }
                else
                {
                    // Byte 2 did not match, but byte 3 holds the function code. This is treated as
                    // an acknowledgement frame, and its status digit decides the next step.
                    if (resMessage[3] == (byte)FunctionCodes.OBJECT_LENGTH)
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
            //Must always be last thing done in MessageReceived.
            base.MessageReceived(resMessage);

            // If the object ID was not valid, the status is left as it was before this response.
            return this._currentCmdMsgStatus;
        }


        /// <summary>
        /// Request layout: the object ID bytes followed by one function-code byte, with no payload.
        /// </summary>
        private void CreateObjectLengthRequest()
        {
            _currentRequestData = null;
            //Next Request for ObjectLength command
            //ObjectLength,
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(this._objectID);

            bw.Write((byte)FunctionCodes.OBJECT_LENGTH);


            _currentRequestData = ms.ToArray();
        }
    }
}
