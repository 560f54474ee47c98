/*
 * Holds what is known about files on a BST device. BSTFile is a plain record of one file's unique
 * and actuator file IDs, type, configuration header, serial number, software version and
 * timestamps. BSTFileInfo groups such records for one device serial number and mission time. It
 * picks an IQ2 or standard configuration client from the packet type when constructed, and it
 * removes itself from its BSTConfigMetaData on Delete. BSTOperationAlreadyDefinedException returns
 * the message text it was built with.
 */
using System;
using System.Collections.Generic;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.ConfigurationManager
{
    /// <summary>
    /// Three constructors each fill more fields than the last. A field a constructor does not set
    /// keeps its default: an empty string for the version, zero for both timestamps.
    /// </summary>
    public class BSTFile
    {
        public ushort _uniqueFileID;

        public BSTFileType _bstFileType;

        public ushort _actuatorFileID;

        public ConfigurationHeader _configHeader;
        public string _serialNumber = string.Empty;
        public string _swVersion = string.Empty;
        public uint _uiBTSTFileWriteTimestamp;
        public uint _uiMainBoardConnectionTimestamp;

        /// <summary>
        /// Leaves _swVersion empty and both timestamps zero.
        /// </summary>
        public BSTFile(string serialNumber,
                               ushort   uniqueFileID, 
                               BSTFileType fileType, 
                               ushort   actuatorFileID,
                               ConfigurationHeader      configHeader)
        {
            _serialNumber = serialNumber;
            _uniqueFileID = uniqueFileID;
            _bstFileType = fileType;
            _actuatorFileID = actuatorFileID;
            _configHeader = configHeader;
        }

        /// <summary>
        /// Leaves both timestamps zero.
        /// </summary>
        public BSTFile(string serialNumber,
                               ushort uniqueFileID,
                               BSTFileType fileType,
                               ushort actuatorFileID,
                               ConfigurationHeader configHeader,string swVersion)
        {
            _serialNumber = serialNumber;
            _uniqueFileID = uniqueFileID;
            _bstFileType = fileType;
            _actuatorFileID = actuatorFileID;
            _configHeader = configHeader;
            _swVersion = swVersion;
        }

        public BSTFile(string serialNumber,
                               ushort uniqueFileID,
                               BSTFileType fileType,
                               ushort actuatorFileID,
                               ConfigurationHeader configHeader,string strswVersion, 
                               uint uiBTSTFileWriteTimestamp, 
                               uint uiMainBoardConnectionTimestamp)
        {
            _serialNumber = serialNumber;
            _uniqueFileID = uniqueFileID;
            _bstFileType = fileType;
            _actuatorFileID = actuatorFileID;
            _configHeader = configHeader;
            _swVersion = strswVersion;
            _uiBTSTFileWriteTimestamp = uiBTSTFileWriteTimestamp;
            _uiMainBoardConnectionTimestamp = uiMainBoardConnectionTimestamp;
        }

    }

    public class BSTFileInfo
    {
        private IConfigurationClient _configClient;
        List<BSTFile> _availableBSTFiles = new List<BSTFile>();
            
        /// <summary>
        /// Only the IQ2_CONFIG and IQ2_DATALOG packet types get a BSTIQ2ConfigurationClient; every
        /// other packet type gets a BSTConfigurationClient. Both clients receive this instance and
        /// the configuration header.
        /// </summary>
        internal BSTFileInfo(string deviceSerialNumber, 
                             BSTConfigurationHandlerSingleton.BSTPacketType packetType,
                             long missionTime,
                             ConfigurationHeader configHeader,
                             BSTConfigMetaData configMetaData)
        {
            DeviceSerialNumber = deviceSerialNumber;
            if (packetType == BSTConfigurationHandlerSingleton.BSTPacketType.IQ2_CONFIG
                || packetType == BSTConfigurationHandlerSingleton.BSTPacketType.IQ2_DATALOG)
            {
                _configClient = new BSTIQ2ConfigurationClient(this,configHeader);
            }
            else
            {
                _configClient = new BSTConfigurationClient(this,configHeader);
            }
            ConfigHeader = configHeader;
            ConfigMetaData = configMetaData;
            MissionTime = missionTime;
        }

        /// <summary>
        /// Removal goes through ConfigMetaData, which the constructor assigns from configMetaData.
        /// If null was passed there, this call throws a NullReferenceException.
        /// </summary>
        public void Delete()
        {
            ConfigMetaData.RemoveBSTFileInfo(this);
        }

        public ConfigurationHeader ConfigHeader { get; private set; }

        public string DeviceSerialNumber { get; private set; }
        public long MissionTime { get; private set; }

        /// <summary>
        /// Returns the internal list itself, not a copy, so a caller who adds or removes items
        /// changes this object's file set directly.
        /// </summary>
        public List<BSTFile> BSTFiles
        {
            get { return _availableBSTFiles; }
        }

        public string DeviceType { get; set; }
        public string DeviceSubType { get; set; }
        internal IConfigurationClient ConfigClient
        {
            get { return _configClient; }
        }

        internal BSTConfigMetaData ConfigMetaData { get; set; }
        /// <summary>
        /// There is no duplicate check, so adding the same BSTFile twice stores it twice.
        /// </summary>
        internal void AddBSTFile(BSTFile bstFile)
        {
            LogWriter.Write(LogWriter.Level.INFO, "IN: BSTConfigMetaData - AddBSTFileInfo");
            _availableBSTFiles.Add(bstFile);
            LogWriter.Write(LogWriter.Level.INFO, "Out: BSTConfigMetaData - AddBSTFileInfo");
        }

        /// <summary>
        /// List.Remove drops only the first match. BSTFile does not override Equals, so the match
        /// is by reference. Removing an object that is not in the list does nothing.
        /// </summary>
        internal void RemoveBSTFile(BSTFile bstFile)
        {
            LogWriter.Write(LogWriter.Level.INFO, "IN: BSTConfigMetaData - RemoveBSTFile");
            _availableBSTFiles.Remove(bstFile);
            LogWriter.Write(LogWriter.Level.INFO, "Out: BSTConfigMetaData - RemoveBSTFile");
        }
    }

    /// <summary>
    /// The text is kept in a private field and returned by the overridden Message property, because
    /// it is not passed to the base Exception constructor.
    /// </summary>
    public class BSTOperationAlreadyDefinedException : Exception
    {
        private string _errMessage;

        public BSTOperationAlreadyDefinedException(string strErrorMessage)
        {
            _errMessage = strErrorMessage;
        }

        public override string Message
        {
            get { return _errMessage; }
        }  
    }
}
