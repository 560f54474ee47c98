/*
 * Function codes with explicit values that do not follow declaration order. Object and file reads
 * and writes each have separate odd and even variants with their own codes.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum FunctionCodes
    {
        /// <summary>
        /// ACK_MSG takes the highest value, 0xFF, apart from the others, which all lie between 0x01
        /// and 0x1C.
        /// </summary>
        ACK_MSG             = 0xFF,
        READ_VALUE          = 0x01,
        WRITE_VALUE         = 0x02,
        READ_INDEX          = 0x07,
        WRITE_INDEX         = 0x08,
        READ_BLOCK          = 0x0B,
        OBJECT_LENGTH       = 0x12,
        READ_OBJECT_ODD     = 0x19,
        READ_OBJECT_EVEN    = 0x1B,
        WRITE_OBJECT        = 0x1A,
        WRITE_OBJECT_ODD    = 0x13,
        WRITE_OBJECT_EVEN   = 0x17,
        READ_FILE_ODD       = 0x14,
        READ_FILE_EVEN      = 0x1C,
        WRITE_FILE          = 0x15,
        WRITE_FILE_ODD      = 0x16,
        WRITE_FILE_EVEN     = 0x18,
        WRITE_FIRMWARE      = 0x0F,
    };
}
