/*
 * Holds five values given once to the constructor and exposes them through get-only properties;
 * nothing in the type changes them afterward, and the numbers are stored as passed without range
 * checks.
 */
using System;

namespace Dorrero.InsightII.ConfigurationManager
{
    public class OnlineBSTDetails
    {
        private string _firmwareVersion;
        public string FirmwareVersion
        {
            get
            {
                return _firmwareVersion;
            }
        }

        private Int32 _batteryStatus;
        public Int32 BatteryStatus
        {
            get
            {
                return _batteryStatus;
            }
        }

        private Int32 _NoOfFiles;
        public Int32 NoOfFiles
        {
            get
            {
                return _NoOfFiles;
            }
        }

        private Int32 _freeSpace;
        public Int32 FreeSpace
        {
            get
            {
                return _freeSpace;
            }
        }

        private Int32 _flashMemorySize;
        public Int32 FlashMemorySize
        {
            get
            {
                return _flashMemorySize;
            }
        }

        /// <summary>
        /// Copies each argument into its private backing field; a null firmwareVersion stays null,
        /// and negative or zero counts and sizes are kept unchanged.
        /// </summary>
        public OnlineBSTDetails(string firmwareVersion, Int32 batteryStatus, Int32 noOfFiles, Int32 freeSpace, Int32 flashMemorySize)
        {
            this._firmwareVersion = firmwareVersion;
            this._batteryStatus = batteryStatus;
            this._NoOfFiles = noOfFiles;
            this._freeSpace = freeSpace;
            this._flashMemorySize = flashMemorySize;
        }
    }
}
