using System;
using System.Runtime.InteropServices;

namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    /// <summary>
    /// The Win32 SYSTEMTIME record (16 bytes) held in BLUETOOTH_DEVICE_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEMTIME
    {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;

        /// <summary>
        /// An unset record (year 0) gives DateTime.MinValue.
        /// </summary>
        public DateTime ToDateTime(DateTimeKind kind)
        {
            if (wYear == 0)
                return DateTime.MinValue;
            return new DateTime(wYear, wMonth, wDay, wHour, wMinute, wSecond, wMilliseconds, kind);
        }
    }
}
