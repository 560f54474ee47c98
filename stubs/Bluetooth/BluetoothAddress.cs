// Stand-in for the Bluetooth library's address type (32feet.NET style); see BluetoothFactory.cs.
using System;
using System.Globalization;

namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    /// <summary>
    /// A 48-bit Bluetooth address. A stand-in device's address is the 127.0.0.1 port where it
    /// answers (see BluetoothFactory).
    /// </summary>
    public sealed class BluetoothAddress : ICloneable
    {
        private readonly long _value;

        public BluetoothAddress(long value)
        {
            _value = value & 0xFFFFFFFFFFFFL;
        }

        /// <summary>
        /// The bytes are least significant first, as in SOCKADDR_BTH; at least 6 are read.
        /// </summary>
        public BluetoothAddress(byte[] address)
        {
            for (int i = 5; i >= 0; i--)
                _value = (_value << 8) | address[i];
        }

        public byte[] ToByteArray()
        {
            byte[] bytes = BitConverter.GetBytes(_value);
            if (!BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return bytes;
        }

        public long ToInt64()
        {
            return _value;
        }

        /// <summary>
        /// 12 hex digits, as they appear in a PNP device id.
        /// </summary>
        public override string ToString()
        {
            return _value.ToString("X12", CultureInfo.InvariantCulture);
        }

        public object Clone()
        {
            return new BluetoothAddress(_value);
        }

        public override bool Equals(object obj)
        {
            BluetoothAddress other = obj as BluetoothAddress;
            return other != null && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }
    }
}
