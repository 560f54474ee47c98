/*
 * Defines the shared behaviour of a command that exchanges framed packets with a device. Once
 * _currentRequestData holds a payload, CreateMessage stores it and wraps it in a frame made of a
 * 0x55 start byte, a two-byte length, the payload and a two-byte CRC. Incoming frames go through
 * ReadCPMessage, which checks the CRC and strips the framing. Acknowledgement payloads go through
 * GetAckStatus, which maps the status byte at index 4 to a MsgStatus kept in _currentCmdMsgStatus.
 * MessageReceived and RaiseProgressEvent report progress to subscribers, and the CommandFinished
 * overloads raise the completion event.
 */
namespace Dorrero.InsightII.CommunicationManager.Commands
{
	#region Using Directives

	using System;
	using System.Text;
	using Dorrero.InsightII.Interfaces;
	using Dorrero.InsightII.Utilities;
	using Dorrero.Resources;

	#endregion Using Directives

	public abstract class CommandBase
	{
		/// <summary>
		/// Defaults to 1024, and the setter accepts any ushort value without checks.
		/// </summary>
		private ushort bufferSize = 1024;

		/// <summary>
		/// Unframed request payload, set by CreateMessage just before framing.
		/// </summary>
		internal byte[] _currCPRequestMessage;

		/// <summary>
		/// Unframed response payload, set by MessageReceived and RaiseProgressEvent.
		/// </summary>
		internal byte[] _currCPResponseMessage;

		/// <summary>
		/// Framed request, the value CreateMessage also leaves in _currentRequestData.
		/// </summary>
		internal byte[] _currTPRequestMessage;

		/// <summary>
		/// Whole received frame, checksum included, stored by ReadCPMessage before validation.
		/// </summary>
		internal byte[] _currTPResponseMessage;

		/// <summary>
		/// Byte count passed to progress subscribers by MessageReceived.
		/// </summary>
		protected int _bytesProcessed = 0;

		/// <summary>
		/// Holds the payload before CreateMessage runs and the framed packet afterwards, which
		/// CreateMessage uses to tell whether framing has already happened.
		/// </summary>
		protected byte[] _currentRequestData;

		protected byte[] _currentResponseData;

		/// <summary>
		/// Starts as CMD_INITIAL_REQ, is overwritten by GetAckStatus and returned unchanged by
		/// MessageReceived.
		/// </summary>
		protected MsgStatus _currentCmdMsgStatus = MsgStatus.CMD_INITIAL_REQ;

		/// <summary>  Each command must know the associated object ID. 
		/// Defaulted to written value.</summary>
		protected byte[] _objectID = new byte[2];

		/// <summary> The Reply used to contain the NOT of the written value. An update to the 
		/// Communications Protocol V1.3 Document has changed the reply value to the
		/// written value + 1 (ie. 0x1200 = 0x1201).</summary> 
		protected byte[] _resObjectID = new byte[2];

		/// <summary>
		/// Message count passed to every progress event.
		/// </summary>
		protected int _processedMessagesCount;

		/// <summary>
		/// Only its length is used here, as the total in MessageReceived progress; when null, the
		/// total is 0.
		/// </summary>
		protected byte[] _totalResponseData;

		/// <summary>
		/// Index in an acknowledgement payload where the four firmware result bytes begin.
		/// </summary>
		private const int DATA_LOCATION = 5;

		public CommandBase(byte[] targetObjectID)
		{		 
			// Reversing, reading and reversing back restores the caller's array and reads the ID
			// big-endian on a little-endian host: {0x12, 0x00} becomes 0x1200.
			Array.Reverse(targetObjectID);
			short val = BitConverter.ToInt16(targetObjectID, 0);
			Array.Reverse(targetObjectID);
			// Odd IDs are rejected, and negative odd values also fail because their remainder is
			// -1.
			if (val % 2 != 0)
			{
				LogWriter.Write(LogWriter.Level.FATAL, CommonAppResources.INVALID_OBJECT_ID);
				throw new CommandCreationFailedException(CommonAppResources.INVALID_OBJECT_ID);
			}
			// The two bytes are copied into this instance's own array, so later changes to the
			// caller's array do not affect _objectID.
			this._objectID[0] = targetObjectID[0];
			this._objectID[1] = targetObjectID[1];
			// Worked example: 0x1200 gives 0x1201, GetBytes yields {0x01, 0x12}, and the reverse
			// stores {0x12, 0x01} in request byte order.
			short resId = (short)(val + 1); 
			this._resObjectID = BitConverter.GetBytes(resId);
			Array.Reverse(this._resObjectID);	
		}

		public ushort BufferSize{
			get{ return bufferSize;}
			set{
				bufferSize = value;
			}
		}

		/// <summary>
		/// These getters return the stored arrays themselves, so a caller that writes into them
		/// changes the command's state.
		/// </summary>
		public byte[] CPRequestPacket
		{
			get { return this._currCPRequestMessage; }
		}

		public byte[] CPResponsePacket
		{
			get { return this._currCPResponseMessage; }
		}

		public byte[] ObjectID
		{
			get { return this._objectID; }
		}

		public byte[] TPRequestPacket
		{
			get { return this._currTPRequestMessage; }
		}

		public byte[] TPResponsePacket
		{
			get { return this._currTPResponseMessage; }
		}

		/// <summary>
		/// The four overloads differ only in which CmdEventArgs constructor they use. Subscribers
		/// run synchronously on the calling thread. With no subscriber, only the log lines are
		/// written.
		/// </summary>
		internal virtual void CommandFinished(CmdResult cmdResult, ErrorCode resultCode, string errorText)
		{
			LogWriter.Write(LogWriter.Level.DEBUG, "In: CommBase : CommandFinished");
			if (this.OnCmdCompleteEventHandler != null)
				this.OnCmdCompleteEventHandler(this, new CmdEventArgs(cmdResult, resultCode, errorText));
			LogWriter.Write(LogWriter.Level.DEBUG, "Out: CommBase : CommandFinished");
		}

		internal virtual void CommandFinished(Exception ex, string errorText)
		{
			LogWriter.Write(LogWriter.Level.DEBUG, "In: CommBase : CommandFinished");
			if (this.OnCmdCompleteEventHandler != null)
				this.OnCmdCompleteEventHandler(this, new CmdEventArgs(ex, errorText));
			LogWriter.Write(LogWriter.Level.DEBUG, "Out: CommBase : CommandFinished");
		}

		internal virtual void CommandFinished(CmdResult cmdResult, Exception ex)
		{
			LogWriter.Write(LogWriter.Level.DEBUG, "In: CommBase : CommandFinished");
			if (this.OnCmdCompleteEventHandler != null)
				this.OnCmdCompleteEventHandler(this, new CmdEventArgs(cmdResult, ex));
			LogWriter.Write(LogWriter.Level.DEBUG, "Out: CommBase : CommandFinished");
		}

		internal virtual void CommandFinished(CmdResult cmdResult, ErrorCode resultCode)
		{
			LogWriter.Write(LogWriter.Level.DEBUG, "In: CommBase : CommandFinished");
			if (this.OnCmdCompleteEventHandler != null)
				this.OnCmdCompleteEventHandler(this, new CmdEventArgs(cmdResult, resultCode));
			LogWriter.Write(LogWriter.Level.DEBUG, "Out: CommBase : CommandFinished");
		}

		/// <summary>
		/// This stores the protocol-level request, then wraps it in a transport frame and stores
		/// that too. It always returns null, so callers must read TPRequestPacket.
		/// A null request (nothing to send) and a request already framed (sent again unchanged)
		/// are left as they are.
		/// </summary>
		internal virtual byte[] CreateMessage()
		{
			LogWriter.Write(LogWriter.Level.DEBUG, "In: CommBase : CreateMessage");
			// The arrays are compared by reference rather than by content. After framing, both
			// fields point to the same array, so a repeated call skips re-wrapping.
			if (this._currentRequestData != null && this._currentRequestData != this._currTPRequestMessage)
			{
				this._currCPRequestMessage = this._currentRequestData;
				this._currentRequestData = this.GetBtTransportPacket(this._currentRequestData);
				this._currTPRequestMessage = this._currentRequestData;
			}
			LogWriter.Write(LogWriter.Level.DEBUG, "Out: CommBase : CreateMessage");
			return null;
		}

		public event OnCmdComplete OnCmdCompleteEventHandler;

		public event OnCmdProgress OnCmdProgressEventHandler;

		/// <summary>
		/// Same as the reporting in MessageReceived, except that the caller supplies the byte
		/// counts. The message is stored even when no one subscribes.
		/// </summary>
		protected void RaiseProgressEvent(byte[] resMessage, int bytesDownloaded, int totalBytes)
		{
			LogWriter.Write(LogWriter.Level.DEBUG, "In: CommBase : RaiseProgressEvent");
			this._currCPResponseMessage = resMessage;
			if (this.OnCmdProgressEventHandler != null)
			{
				FwUpdateDialogProgressState state = new FwUpdateDialogProgressState(this._processedMessagesCount, bytesDownloaded, totalBytes);
				this.OnCmdProgressEventHandler(this, state);
			}
			LogWriter.Write(LogWriter.Level.DEBUG, "Out: CommBase : RaiseProgressEvent");
		}

		/// <summary>
		/// The base returns null; overrides may return bytes instead.
		/// </summary>
		internal virtual byte[] SendAcknowlegement()
		{
			return null;
		}

		/// <summary>
		/// The base version changes no status. It records the response, reports progress, and
		/// returns whatever GetAckStatus or a subclass last set.
		/// </summary>
		internal virtual MsgStatus MessageReceived(byte[] resMessage)
		{
			LogWriter.Write(LogWriter.Level.DEBUG, "In: CommBase : MessageReceived");
			this._currCPResponseMessage = resMessage;
			int totalBytes = 0;
			if (this._totalResponseData != null)
				totalBytes = this._totalResponseData.Length;
			if (this.OnCmdProgressEventHandler != null)
			{
				FwUpdateDialogProgressState state = new FwUpdateDialogProgressState(this._processedMessagesCount, this._bytesProcessed, totalBytes);
				this.OnCmdProgressEventHandler(this, state);
			}
			LogWriter.Write(LogWriter.Level.DEBUG, "Out: CommBase : MessageReceived");
			return this._currentCmdMsgStatus;
		}

		/// <summary>
		/// Every check requires the function code to be ACK_MSG and then looks at byte 4. The first
		/// match wins, so the order decides the result. Anything unmatched becomes Msg_error,
		/// including any other function code and status values such as 8 to 11.
		/// </summary>
		protected MsgStatus GetAckStatus(byte[] ackResMessage)
		{
			LogWriter.Write(LogWriter.Level.DEBUG, "In: CommBase : GetAckStatus");
			if (this.IsAckOKResponse(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.ACK_OK;
			else if (this.IsMessageError(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.Msg_error;
			else if (IsUnableToRead(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.UNABLE_READ;
			else if (this.IsWriteFailedResponse(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.WRITE_FAILED;
			else if (this.IsBusyResponse(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.BUSY;
			else if (this.IsUnsupportedResponse(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.UNSUPPORTED_DATA;
			else if (this.IsDataOutBounds(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.DATA_OUT_BOUNDS;
			else if (this.IsWrongNoBytes(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.WRONG_NO_BYTES;
			else if (this.IsOutOfSync(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.OUT_OF_SYNC;
			else if (this.IsUnsupportedObject(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.UNSUPPORTED_OBJECT;
			else if (this.IsUnsupportedFunction(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.UNSUPPORTED_FUNCTION;
			else if (this.IsUnsupportedIndex(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.UNSUPPORTED_INDEX;
			else if (this.IsUnsupportedBlock(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.UNSUPPORTED_BLOCK;
			else if (this.IsWriteMoreDataResponse(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.WRITE_MORE_DATA;
			else if (this.IsStallResponse(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.STALL;
			else if (this.IsRetransmit(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.RETRANSMIT;
			else if (this.IsTimeout(ackResMessage))
				this._currentCmdMsgStatus = MsgStatus.TIMEOUT;
            else if (this.IsNotAuthenticated(ackResMessage))
                this._currentCmdMsgStatus = MsgStatus.NOT_AUTHENTICATED;
            else if (this.IsWriteFirmwareResponse(ackResMessage))
            {
                // Status 0xFE carries a four-byte bootloader result at DATA_LOCATION, so the
                // payload must hold at least nine bytes. A copy is taken because
                // GetFirmwareACKMsgStatus reverses its argument in place.
                byte[] acks = new byte[4];
                Array.Copy(ackResMessage, DATA_LOCATION, acks, 0, acks.Length);
                this._currentCmdMsgStatus  = this.GetFirmwareACKMsgStatus(acks);
            }
            else if (this.IsUnKnownError(ackResMessage))
                this._currentCmdMsgStatus = MsgStatus.UNKNOWN_ERROR;
			else
				this._currentCmdMsgStatus = MsgStatus.Msg_error;

			LogWriter.Write(LogWriter.Level.DEBUG, "Out: CommBase : GetAckStatus");
			return this._currentCmdMsgStatus;
		}

		/// <summary>
		/// Compares the first two payload bytes with the expected reply ID, which is the request ID
		/// plus one.
		/// </summary>
		protected bool IsValidResponseObjectID(byte[] resMessage)
		{
			if ((resMessage[0] == this._resObjectID[0]) && (resMessage[1] == this._resObjectID[1]))
				return true;
			//If command was 080F, and response id was 080E then 
			//actuator is sending stall response message
			//and 080F command was already sent.
			else if ((resMessage[0] == this._objectID[0] && resMessage[1] == this._objectID[1])
				&& this.IsStallResponse(resMessage))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Expects a frame with a three-byte header and a two-byte CRC. Worked example: a 9-byte
		/// frame has its CRC computed over bytes 0 to 6, and on a match bytes 3 to 6 come back as a
		/// 4-byte payload. On a mismatch, InvalidCRCException is thrown.
		/// </summary>
		protected byte[] ReadCPMessage(byte[] bytesTPMessage)
		{
			//Store response message
			this._currTPResponseMessage = bytesTPMessage;

			//Calculate checksum value
			byte[] byteActualMessage = new byte[bytesTPMessage.Length - 2];
			Array.Copy(bytesTPMessage, 0, byteActualMessage, 0, byteActualMessage.Length);
			byte[] byteChecksum = this.GetChecksumBytes(byteActualMessage);

			byte[] byteCommand = null;

			//Checksum values are in MSB format - i.e. LSB is last byte, MSB is second last byte

			//Compare checksum values
			if ((bytesTPMessage[bytesTPMessage.Length - 1] == byteChecksum[0]) &&
				(bytesTPMessage[bytesTPMessage.Length - 2] == byteChecksum[1]))
			{
				byteCommand = new byte[bytesTPMessage.Length - 5];
				Array.Copy(bytesTPMessage, 3, byteCommand, 0, byteCommand.Length);
			}
			else
			{
				throw new InvalidCRCException("Error in CRC.");
			}
			return byteCommand;
		}

		/// <summary>
		/// Builds the frame that ReadCPMessage takes apart. Worked example: a 4-byte payload gives
		/// a 9-byte frame whose length field is 6, which counts the payload plus the CRC, stored
		/// high byte first as 0x00 then 0x06. The CRC covers the start byte, the length and the
		/// payload.
		/// </summary>
		private byte[] GetBtTransportPacket(byte[] writeDataArray)
		{
			byte[] transportMessage = new byte[writeDataArray.Length + 5];
			transportMessage[0] = 0x55;

			byte[] transportMessageCount = BitConverter.GetBytes((short)(writeDataArray.Length + 2));
			transportMessage[1] = transportMessageCount[1];
			transportMessage[2] = transportMessageCount[0];
			Array.Copy(writeDataArray, 0, transportMessage, 3, writeDataArray.Length);

			byte[] sendDataArray = new byte[transportMessage.Length - 2];
			Array.Copy(transportMessage, 0, sendDataArray, 0, sendDataArray.Length);
			byte[] checkSum = this.GetChecksumBytes(sendDataArray);

			// GetChecksumBytes returns the low byte at index 0, so writing [1] then [0] puts the
			// CRC high byte first.
			transportMessage[transportMessage.Length - 2] = checkSum[1];
			transportMessage[transportMessage.Length - 1] = checkSum[0];
			return transportMessage;
		}

		/// <summary>
		/// Computes CRC16 over the whole array through CRC_Modbus and returns the two bytes in
		/// BitConverter order, low byte first on little-endian hosts.
		/// </summary>
		private byte[] GetChecksumBytes(byte[] writeDataArray)
		{
			CRC_Modbus crcMB = new CRC_Modbus();
			return BitConverter.GetBytes((ushort)crcMB.CRC16(writeDataArray, writeDataArray.Length));
		}

		private MsgStatus GetFirmwareACKMsgStatus(byte[] ackResMessage)
		{
			// The four bytes arrive high byte first, and the reverse lets ToInt32 read them as a
			// big-endian value on a little-endian host.
			Array.Reverse(ackResMessage);
			Bootloader_ErrorCode errcode = (Bootloader_ErrorCode)BitConverter.ToInt32(ackResMessage, 0);
			// Any bootloader code other than the two handled below maps to UNKNOWN_ERROR.
			MsgStatus stat = MsgStatus.UNKNOWN_ERROR;
            switch (errcode)
            {
                case Bootloader_ErrorCode.COMPLETE:
                    stat = MsgStatus.STALL;
                    break;

                case Bootloader_ErrorCode.ACK_PROGRAMSUCCESS:
                    stat = MsgStatus.WRITE_MORE_DATA;
                    break;

                default:
                    break;
            }
			return stat;
		}

		private bool IsAckOKResponse(byte[] resMessage)
		{
			// Status byte 0 means success. Each Is* helper below tests the same function code and
			// differs only in the value it expects at byte 4.
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 0)
				return true;
			return false;
		}

		private bool IsBusyResponse(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 4)
				return true;
			return false;
		}

		private bool IsDataOutBounds(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 6)
				return true;
			return false;

		}

		private bool IsMessageError(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 1)
				return true;
			return false;

		}
        
        /// <summary>
        /// Status 21, checked late in GetAckStatus after timeout.
        /// </summary>
        private bool IsNotAuthenticated(byte[] resMessage)
        {
            if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 21)
                return true;
            return false;
        }

		private bool IsObjectSupportedResponse(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 13)
				return true;
			return false;
		}

		private bool IsOutOfSync(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 12)
				return true;
			return false;
		}

		private bool IsRetransmit(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 19)
				return true;
			return false;
		}

		private bool IsStallResponse(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 18)
				return true;
			return false;
		}

		private bool IsTimeout(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 20)
				return true;
			return false;
		}

		private bool IsUnableToRead(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 2)
				return true;
			return false;
		}
        
        /// <summary>
        /// Status 0xFF is tested last in GetAckStatus, after the firmware status 0xFE.
        /// </summary>
        private bool IsUnKnownError(byte[] resMessage)
		{
            if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 0xFF)
				return true;
			return false;
        }

		private bool IsUnsupportedBlock(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 16)
				return true;
			return false;
		}

		private bool IsUnsupportedFunction(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 14)
				return true;
			return false;
		}

		private bool IsUnsupportedIndex(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 15)
				return true;
			return false;
		}

		/// <summary>
		/// Status 13, the same value tested by IsObjectSupportedResponse.
		/// </summary>
		private bool IsUnsupportedObject(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 13)
				return true;
			return false;
		}

		private bool IsUnsupportedResponse(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 5)
				return true;
			return false;
		}

		private bool IsWriteFailedResponse(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 3)
				return true;
			return false;
		}

		/// <summary>
		/// When this matches, GetAckStatus reads the four result bytes after the status byte
		/// instead of using a fixed mapping.
		/// </summary>
		private bool IsWriteFirmwareResponse(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 0xFE)
				return true;
			return false;
		}

		private bool IsWriteMoreDataResponse(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 17)
				return true;
			return false;
		}

		private bool IsWrongNoBytes(byte[] resMessage)
		{
			if (resMessage[Constants.FUNCTION_CODE_LOCATION] == (byte)FunctionCodes.ACK_MSG && resMessage[4] == 7)
				return true;
			return false;
		}
	}
}
