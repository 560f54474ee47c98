using System;

namespace Dorrero.InsightII.Utilities
{
    public static class EncryptDecrypt
    {
        /// <summary>
        /// Upper-case hex digits with no separators, e.g. { 0x0A, 0xFF } gives "0AFF". Password
        /// digests in UserDigest.xml are stored in this form.
        /// </summary>
        public static string ByteArrayToString(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", string.Empty);
        }
    }
}
