/*
 * Converts integers to and from big-endian byte arrays by shifting, so results don't depend on
 * this machine's byte order. Each GetBytes overload widens its value to ulong for ToBigEndian, and
 * each To method reads its size in bytes through FromBigEndian, then narrows the result.
 */
using System;

namespace Dorrero.InsightII.Utilities
{
    /// <summary>
    /// BitConverter for the device protocol, which is big-endian: the most significant byte comes
    /// first, whatever the byte order of this machine.
    /// </summary>
    public static class CustomBitConverter
    {
        /// <summary>
        /// Casting to ushort keeps the bit pattern, so -2 becomes 0xFFFE and gives { 0xFF, 0xFE }.
        /// </summary>
        public static byte[] GetBytes(short value) { return ToBigEndian((ushort)value, 2); }
        public static byte[] GetBytes(ushort value) { return ToBigEndian(value, 2); }
        public static byte[] GetBytes(int value) { return ToBigEndian((uint)value, 4); }
        public static byte[] GetBytes(uint value) { return ToBigEndian(value, 4); }
        public static byte[] GetBytes(ulong value) { return ToBigEndian(value, 8); }

        /// <summary>
        /// The narrowing cast reinterprets the bits: bytes FF FE give 0xFFFE, which is -2 as a
        /// short.
        /// </summary>
        public static short ToInt16(byte[] value, int startIndex) { return (short)FromBigEndian(value, startIndex, 2); }
        public static ushort ToUInt16(byte[] value, int startIndex) { return (ushort)FromBigEndian(value, startIndex, 2); }
        public static int ToInt32(byte[] value, int startIndex) { return (int)FromBigEndian(value, startIndex, 4); }
        public static uint ToUInt32(byte[] value, int startIndex) { return (uint)FromBigEndian(value, startIndex, 4); }
        public static ulong ToUInt64(byte[] value, int startIndex) { return FromBigEndian(value, startIndex, 8); }

        /// <summary>
        /// The bytes in their order as "0A-1B-2C"; an empty array gives "".
        /// </summary>
        public static string ToString(byte[] value)
        {
            return BitConverter.ToString(value);
        }

        private static byte[] ToBigEndian(ulong value, int size)
        {
            byte[] bytes = new byte[size];
            // Fills from the last index back: 0x1234 with size 2 writes 0x34 to bytes[1], then
            // 0x12 to bytes[0].
            for (int i = size - 1; i >= 0; i--)
            {
                bytes[i] = (byte)value;
                value >>= 8;
            }
            return bytes;
        }

        private static ulong FromBigEndian(byte[] value, int startIndex, int size)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // Needs size bytes from startIndex: a 3-byte array with size 2 accepts only 0 or 1,
            // and an array shorter than size accepts none.
            if (startIndex < 0 || startIndex > value.Length - size)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }
            ulong result = 0;
            for (int i = 0; i < size; i++)
            {
                // Shifts earlier bytes up, so { 0x12, 0x34 } gives 0x12, then 0x1234.
                result = (result << 8) | value[startIndex + i];
            }
            return result;
        }
    }
}
