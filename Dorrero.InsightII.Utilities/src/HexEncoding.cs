using System;
using System.Globalization;
using System.Text;

namespace Dorrero.InsightII.Utilities
{
    /// <summary>
    /// Hex text to bytes and back. The display form is "0A-1B"; callers strip the dashes and pad
    /// the text with NUL characters to the field width before GetBytes.
    /// </summary>
    public static class HexEncoding
    {
        /// <summary>
        /// Decodes pairs of hex digits. A NUL padding character stands for the digit 0; any other
        /// non-hex character is dropped and counted in <paramref name="discarded"/>, as is a last
        /// unpaired digit.
        /// </summary>
        public static byte[] GetBytes(string hexString, out int discarded)
        {
            discarded = 0;
            StringBuilder digits = new StringBuilder(hexString.Length);
            foreach (char c in hexString)
            {
                if (c == '\0')
                {
                    digits.Append('0');
                }
                else if (IsHexDigit(c))
                {
                    digits.Append(c);
                }
                else
                {
                    discarded++;
                }
            }
            if (digits.Length % 2 != 0)
            {
                digits.Length--;
                discarded++;
            }

            byte[] bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byte.Parse(digits.ToString(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return bytes;
        }

        /// <summary>
        /// True when every character is a hex digit.
        /// </summary>
        public static bool InHexFormat(string hexString)
        {
            foreach (char c in hexString)
            {
                if (!IsHexDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        public static string ToHexFormatString(byte[] bytes)
        {
            return BitConverter.ToString(bytes);
        }

        private static bool IsHexDigit(char c)
        {
            return (c >= '0' && c <= '9') || (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f');
        }
    }
}
