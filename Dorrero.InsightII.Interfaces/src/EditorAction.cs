/*
 * Holds three enums: editor enable or disable actions, numeric error codes, and digital or analog
 * event types.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum EditorAction
    {
        Enable,
        Disable
    }

    /// <summary>
    /// Error codes with explicit values inside one byte, 0x00 to 0xFF. No names exist for 0x08 to
    /// 0x0B or for 0x1C to 0xFC, so casting such a number gives an unnamed ErrorCode.
    /// </summary>
    public enum ErrorCode
    {
        OK_ERR_CODE	                    = 0x00,
	    MSG_ERROR_ERR_CODE		        = 0x01,
        UNABLE_TO_READ_ERR_CODE         = 0x02,
        UNABLE_TO_WRITE_ERR_CODE        = 0x03,
        BUSY_ERR_CODE                   = 0x04,
        UNSUPPORTED_DATA_ERR_CODE       = 0x05,
        DATA_OUT_OF_BOUNDS              = 0x06,
        WRONG_NO_BYTES                  = 0x07,
        OUT_OF_SYNC                     = 0x0C,
        UNSUPPORTED_OBJECT_ERR_CODE     = 0x0D,
        UNSUPPORTED_FUNC_ERR_CODE       = 0x0E,
        UNSUPPORTED_INDEX               = 0x0F,
        UNSUPPORTED_BLOCK               = 0x10,
        WRITE_MORE_DATA_ERR_CODE        = 0x11,
	    STALL_NOTIFICATION_ERR_CODE 	= 0x12,
	    RETRANSMIT_ERR_CODE			    = 0x13,
	    TIMEOUT_ERR_CODE            	= 0x14,
        NOT_AUTHENTICATED               = 0x15,
	    INVALID_RESPONSE                = 0x16,

        // Results that only the client reports.
        ObjectNotWritableDuringCommand  = 0x17,
        CRCError                        = 0x18,
        NoResponse                      = 0x19,
        NoConnection                    = 0x1A,
        IndexOutOfRange                 = 0x1B,

	    /// <summary>
	    /// These three codes sit at the top of the byte range, apart from the protocol and client
	    /// codes below them.
	    /// </summary>
	    TOO_MANY_STALL			        = 0xFD,
	    BOOTLOADER_NAK		            = 0xFE,
	    UNKNOWN_ERROR	                = 0xFF
    }

    /// <summary>
    /// Event kinds, Digital at 0 and Analog at 1.
    /// </summary>
    public enum EventType
    {
        Digital,
        Analog
    }
}
