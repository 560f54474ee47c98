namespace Dorrero.InsightII.FirmwareManager
{
    /// <summary>
    /// Immutable holder for one firmware file's header details; every value is a string set once by
    /// the constructor and exposed read-only.
    /// </summary>
    public class FirmwareDetails
    {
        private string _buildNumber;
        private string _deviceType;
        private string _filename;
        private string _firmwareVersion;
        /// <summary>
        /// This initializer is always overwritten by the constructor, so DateOfHeader can still be
        /// null if null is passed.
        /// </summary>
        private string _dateOfHeader = string.Empty;

        /// <summary>
        /// Custom constructor.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="deviceType"></param>
        /// <param name="buildNumber"></param>
        /// <param name="firmwareVersion"></param>
        ///<param name="dateOfHeader"></param>
        public FirmwareDetails(string fileName, string deviceType, string buildNumber, string firmwareVersion, string dateOfHeader)
        {
            // No argument is checked, so null or empty values pass straight through to the
            // accessors.
            _filename = fileName;
            _deviceType = deviceType;
            _buildNumber = buildNumber;
            _firmwareVersion = firmwareVersion;
            _dateOfHeader = dateOfHeader;
        }

        // *************************************************************************
        // Start of Accessor Methods
        // *************************************************************************

        /// <summary>
        /// Returns the build number from the firmware file header.
        /// </summary>
        public string BuildNumber
        {
            get { return _buildNumber; }

        }

        /// <summary>
        /// Returns the date and time of firmware file header.
        /// </summary>
        public string DateOfHeader
        {
            // Kept as text rather than a DateTime, so callers must parse it themselves if they
            // need to compare dates.
            get { return _dateOfHeader; }
        }
        /// <summary>
        /// Returns the device type from the firmware file header.
        /// </summary>
        public string DeviceType
        {
            get { return _deviceType; }
        }

        /// <summary>
        /// Returns the firmware file.
        /// </summary>
        public string Filename
        {
            get
            {
                return _filename;
            }
        }

        /// <summary>
        /// Returns the firmware version from the firmware file header.
        /// </summary>
        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
        }
    }
}
