/*
 * Message statuses. Those up to NOT_AUTHENTICATED have explicit values 0x00 to 0x1B, and every
 * later member takes the previous value plus one. These numbers are separate from ErrorCode's; for
 * example, NOT_AUTHENTICATED is 0x1B here but 0x15 in ErrorCode. Inserting a member anywhere after
 * 0x1B shifts the value of every member below it.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum MsgStatus
    {
        ACK_OK                      = 0x00,
        ACK_BOOTLOADER              = 0x01,
        BUSY                        = 0x02, 
        STALL                       = 0x03, 
        UNSUPPORTED_DATA            = 0x04,
        UNSUPPORTED_FUNCTION        = 0x05, 
        UNSUPPORTED_OBJECT          = 0x06,
        UNSUPPORTED_INDEX           = 0x07, 
        UNSUPPORTED_BLOCK           = 0x08,
        INVALID_RESPONSE            = 0x09,
        WRITE_FAILED                = 0x0A,
        WRITE_MORE_DATA             = 0x0B,
	    NEXT_MSG                    = 0x0C,
        RETRANSMIT			        = 0x0D,
        BOOTLOADER_INCOMPLETE       = 0x0E,
        GET_NEXT_PACKET             = 0x0F,
        INVALID_OBJECT_ID           = 0x10,
        INCORRECT_INDEX_RESPONSE    = 0x11,
        TRANSACTION_COMPLETED       = 0x12,
	    CMD_INITIAL_REQ 		    = 0x13,
        UNKNOWN_ERROR               = 0x14,
        INCORRECT_SCALE_RESPONSE    = 0x15,
        TIMEOUT                     = 0x16,
        UNABLE_READ                 = 0x17,
        DATA_OUT_BOUNDS             = 0x18,
        WRONG_NO_BYTES              = 0x19,
        OUT_OF_SYNC                 = 0x1A,
        NOT_AUTHENTICATED           = 0x1B,
        /// <summary>
        /// SEND_ACK has no explicit value, so it takes 0x1C, one more than NOT_AUTHENTICATED.
        /// </summary>
        SEND_ACK,

        // The client's own statuses, below SEND_ACK so that the values above stay as they are.
        Idle,
        /// <summary>
        /// Counting on from SEND_ACK, Idle is 0x1D and TransmitAfterTime is 0x1E.
        /// </summary>
        TransmitAfterTime,
        TransmitImmediately,
        Msg_error,
        NAK_NOTFUNCTIONWRITABLE,
        NAK_CRCERROR,
        NAK_NORESPONSE,
        NAK_NOCONNECTION,
        /// <summary>
        /// NAK_INDEXOUTOFRANGE works out to 37 (0x25), so MsgNoAck on the next value line is 38.
        /// </summary>
        NAK_INDEXOUTOFRANGE,

        // Command states that no reply sets; each needs only a value of its own.
        MsgNoAck,
        MsgNack,
        MsgCPerror,
        MsgFileExist,
        MsgRetransmitTimeout,
        CmdPacketTimeout,
        CmdNotComplete,
        CmdApplicationTimeout,
        CmdTxTimeout,
        CmdResendMsg,
        NoCommsNoResponse,
        NoCommsSerialPortishut,
        ACKNeg,
        OBFErrorRetry,
        TimeOutRetry,
        Unknown,
        UnableToSend,
        Resending,
        Received,
        NotSent,
        /// <summary>
        /// Sent is the last member, at 58 (0x3A). Members added after it leave every existing value
        /// unchanged.
        /// </summary>
        Sent,
    }
}
