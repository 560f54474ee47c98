namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Bootloader operation error codes
    /// </summary>
    public enum Bootloader_ErrorCode : int
    {
        /// <summary>
        /// This value is the sign bit, 0x80000000, so it only fits because the enum is a signed
        /// int.
        /// </summary>
        FILE_WRITE_INCOMPATIBLE = int.MinValue, // previous versions of boot loader used a signed int for the status.
	    // Top 2 bits indicate a warning. This warning if set first time around, the boot loader soft resets the device
	    // and repeats its search for the 'boot file'. The warning bit is however set in the NVRAM, so the second time
	    // around, the warning bit will be set and the boot loader will then continue as normal (and the warning bit will
	    // be cleared in NVRAM by the main application).
	    BAD_FILE_TYPE		    = 0x40000000,
	    BAD_HEADER_CRC		    = 0x20000000,
	    FILE_TOO_BIG		    = 0x10000000,
	    FILE_TO_SMALL		    = 0x08000000,
	    BAD_DATA_CRC		    = 0x04000000,
	    FLASH_WRITE_ERR		    = 0x02000000,
	    FLASH_ACCESS_ERR	    = 0x01000000,
	    FLASH_PROTECTION_VIOLATION = 0x00800000,
	    COMM_ERR			    = 0x00400000,				
	    NO_FILE_LOADED		    = 0x00200000,
	    ATE_TEST_SW_LOADED	    = 0x00100000,

	    /// <summary>
	    /// RESERVED covers the low 20 bits, below every single-bit error flag, so a status should
	    /// be tested bit by bit with masks.
	    /// </summary>
	    RESERVED			    = 0x000FFFFF,
	    COMPLETE			    = 0x00000000,

	    /// <summary>
	    /// The bootloader has programmed the packet and takes the next one.
	    /// </summary>
	    ACK_PROGRAMSUCCESS	    = 0x00000001
    }
}
