using System;

namespace Dorrero.InsightII.ConfigurationManager
{
    /// <summary>
    /// Shared object ids and index ids for BST requests. The byte arrays are single shared
    /// instances, so callers must not write into them.
    /// </summary>
    class BSTConstants
    {
        /// <summary>
        /// BST Device Id Type & Prog Code
        /// </summary>
        public static readonly byte[] BST_ID = new byte[2] { 7, 0 }; //BST Index : 7:0
        public static readonly byte[] BST_HEADER_INFO = new byte[2] { 7, 2 }; //BST Index : 7:2
        public static readonly byte[] BST_FILE_INFO = new byte[2] { 7, 4 }; //BST Index : 7:4

        /// <summary>
        /// Index for Mission ID Counter
        /// </summary>
        public static readonly byte[] BST_MISSION_ID = new byte[2] { 7, 6 };//BST Mission ID Counter

        public static readonly byte[] DEVICETICK_OBJECTID = new byte[2] { 0x08, 0x7E };

        /// <summary>
        /// Index ids within a file object. INDEX_NUMBER_OF_FILES and BTST_NO_OF_FILES_INDEX_ID both
        /// equal 1, so either name selects the same index.
        /// </summary>
        public const int INDEX_NUMBER_OF_FILES = 1;
        public const int INDEX_SELECT_FIRST_FILE = 2;
        public const int INDEX_SELECT_NEXT_FILE = 3;
        public const int INDEX_SELECT_SPECIFIC_FILE = 4;
        public const int INDEX_ERASE_SPECIFIC_FILE = 6;

        /// <summary>
        /// BST Firmware Version Index Id
        /// </summary>
        public const int BTST_FIRMWARE_VERSION_INDEX_ID = 0x02;

        /// <summary>
        /// BST Battery Status Index Id
        /// </summary>
        public const int BTST_BATTERY_STATUS_INDEX_ID = 0x1E;

        /// <summary>
        /// No Of Files Index ID
        /// </summary>
        public const int BTST_NO_OF_FILES_INDEX_ID = 1;

        /// <summary>
        /// Free Memory Index ID
        /// </summary>
        public const int BTST_FREE_MEMORY_SPACE_INDEX_ID = 5;

        /// <summary>
        /// Flash Memory Index ID
        /// </summary>
        public const int BTST_FLASH_MEMORY_SIZE_INDEX_ID = 0;

    }
}
