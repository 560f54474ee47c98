/*
 * Defines mission-command opcodes, fatality flags and permission levels, plus one class per
 * command that turns its fields into a byte payload. Each constructor stores the opcode and its
 * arguments. GetBytes then writes the opcode first and the fields in a fixed order through a
 * BinaryWriter, stores the bytes in the inherited _missionCommand field and returns what
 * base.GetBytes() yields. Multi-byte numbers go through CustomBitConverter.GetBytes, and strings
 * are ASCII after a one-byte length. The fatality byte follows the opcode, except in
 * StartOperation, where it comes after the serial number, and in Wait, which has none.
 */
using System;
using System.Text;
using System.IO;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.ConfigurationManager
{
    /// <summary>
    /// Each value is cast to byte and written as the first payload byte by its matching command
    /// class, for example WRITE_INDEX by WriteValueToIndex.
    /// </summary>
    public enum MissionCommandsOpCodes
    {
        START_OPERATION = 0x01,

        WRITE_FILE_TO_OBJECT_ID = 0x22,

        UPDATE_FIRMWARE = 0x66,

        READ_FILE_DOUBLE_INDIRECT = 0x55,

        WAIT = 0x77,

        WRITE_INDEX = 0x11
    }

    /// <summary>
    /// Written as a single byte by every command here except Wait.
    /// </summary>
    public enum MissionFatality
    {
        NON_FATAL = 0x00,

        FATAL = 0x01
    }

    /// <summary>
    /// Only StartOperation writes this, as the final byte of its payload, cast straight to byte.
    /// </summary>
    public enum MissionExecutionPermission
    {
        READONLY = 0x01,

        MODIFY = 0x02,

        DORRERO = 0x03
    }
}

namespace Dorrero.InsightII.ConfigurationManager.MissionCommands
{

    /// <summary>
    /// Payload: opcode, fatality, object ID, primary index byte, secondary index byte and one
    /// file-type byte.
    /// </summary>
    [Serializable]
    class ReadFileDoubleIndirect : MissionCommand
    {
        #region attributes

        /// <summary>
        /// Declared in this class, so the constructor and GetBytes use this field rather than the
        /// inherited _missionFatality that StartOperation sets.
        /// </summary>
        MissionFatality _missionFatality;
        UInt16 _objectID;
        byte _primaryIndex;
        byte _secondaryIndex;
        BSTFileType _fileType;
        #endregion

        #region constructors
        public ReadFileDoubleIndirect(MissionFatality missionFatality, UInt16 objectID, byte primaryIndex,
            byte secondaryIndex, BSTFileType fileType)
            : base()
        {
            _opCode = (byte)MissionCommandsOpCodes.READ_FILE_DOUBLE_INDIRECT;

            _objectID = objectID;
            _primaryIndex = primaryIndex;
            _secondaryIndex = secondaryIndex;
            _fileType = fileType;
            _missionFatality = missionFatality;
        }
        #endregion

        #region methods
        public override byte[] GetBytes()
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);

            binaryWriter.Write(_opCode);

            // A byte is written only for the two named values; an out-of-range value such as
            // (MissionFatality)5 writes nothing, and every later field moves one byte earlier.
            if (_missionFatality == MissionFatality.FATAL)
            {
                binaryWriter.Write((byte)MissionFatality.FATAL);
            }
            else if (_missionFatality == MissionFatality.NON_FATAL)
            {
                binaryWriter.Write((byte)MissionFatality.NON_FATAL);
            }

            binaryWriter.Write(CustomBitConverter.GetBytes(_objectID));
            binaryWriter.Write(_primaryIndex);
            binaryWriter.Write(_secondaryIndex);

            // Only five file types get a byte: CUSTOM_MISSION, IQ2_CONFIG, IQ2_DATALOG, LANGUAGE
            // and NONE fall through every branch and leave the payload one byte shorter. The
            // int-backed values written are all below 256, so the byte cast keeps them intact.
            if (_fileType == BSTFileType.UNKNOWN)
            {
                binaryWriter.Write((byte)BSTFileType.UNKNOWN);
            }
            else if (_fileType == BSTFileType.MISSION)
            {
                binaryWriter.Write((byte)BSTFileType.MISSION);
            }
            else if (_fileType == BSTFileType.DATALOG)
            {
                binaryWriter.Write((byte)BSTFileType.DATALOG);
            }
            else if (_fileType == BSTFileType.FIRMWARE)
            {
                binaryWriter.Write((byte)BSTFileType.FIRMWARE);
            }
            else if (_fileType == BSTFileType.CONFIG)
            {
                binaryWriter.Write((byte)BSTFileType.CONFIG);
            }

            // The payload is copied out before the writer and stream close, and the override
            // passes nothing else to base.GetBytes(), so _missionCommand has to be set first.
            _missionCommand = memoryStream.ToArray();

            binaryWriter.Close();
            memoryStream.Close();

            return base.GetBytes();
        }
        #endregion
    }

    /// <summary>
    /// Payload: opcode, mission identifier, length-prefixed comment, length-prefixed actuator type
    /// bytes, length-prefixed serial number, fatality, an 8-byte password block and the permission
    /// byte.
    /// </summary>
    [Serializable]
    class StartOperation : MissionCommand
    {
        #region attributes
        UInt16 _missionIdentifier;
        string _comment = string.Empty;
        byte[] _actuatorTypes;
        string _serialNumber;
        string _password = string.Empty;
        string _missionName = string.Empty;

        /// <summary>
        /// The default is overwritten by the constructor's permission argument, so only the
        /// property setter can change it afterwards.
        /// </summary>
        MissionExecutionPermission _permission = MissionExecutionPermission.READONLY;
        #endregion

        #region constructors
        public StartOperation(UInt16 usMissionIdentifier, string strComment,
            byte[] actuatorTypes, string serialNumber, string password,
            MissionFatality missionFatality, MissionExecutionPermission permission)
            : base()
        {
            _opCode = (byte)MissionCommandsOpCodes.START_OPERATION;
            _missionIdentifier = usMissionIdentifier;
            _comment = strComment;
            _actuatorTypes = actuatorTypes;
            _serialNumber = serialNumber;
            // The mission name also takes the comment argument; only the MissionName setter gives
            // it a different value, and GetBytes never writes it.
            _missionName = strComment;
            _password = password;
            _missionFatality = missionFatality;
            _permission = permission;
        }
        #endregion

        #region properties
        public byte[] ActuatorTypes
        {
            get { return _actuatorTypes; }
            set { _actuatorTypes = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        public string MissionName
        {
            get
            { return _missionName; }
            set { _missionName = value; }
        }

        public MissionExecutionPermission PermissionOfMission
        {
            get { return _permission; }
            set { _permission = value; }
        }
        #endregion

        #region methods
        public override byte[] GetBytes()
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);

            binaryWriter.Write(_opCode);

            binaryWriter.Write(CustomBitConverter.GetBytes(_missionIdentifier));

            // The length is the character count cut to 8 bits, so a 300-character comment records
            // 44 while all 300 characters are still written. ASCII encoding gives one byte per
            // character, with non-ASCII characters turned into '?', so the count matches the bytes
            // up to 255. A null comment throws here.
            byte commentLength = (byte)_comment.Length;
            binaryWriter.Write(commentLength);
            if (commentLength > 0)
            {
                binaryWriter.Write(ASCIIEncoding.ASCII.GetBytes(_comment));
            }

            // A null array and an empty one both give one zero length byte with nothing after it.
            // The same 8-bit cut applies: 256 entries record 0 and write no entries, while 300
            // record 44 and write all 300.
            byte byteActuatorTypesSize = 0;
            if (_actuatorTypes != null)
            {
                byteActuatorTypesSize = (byte)_actuatorTypes.Length;
                binaryWriter.Write(byteActuatorTypesSize);
            }
            else
            {
                binaryWriter.Write((byte)0x00);
            }
            if (byteActuatorTypesSize > 0)
            {
                foreach (byte b in _actuatorTypes)
                {
                    binaryWriter.Write(b);
                }
            }

            // The serial number follows the same rule: null writes a zero length and no text.
            byte serialLength = 0;
            if (_serialNumber != null)
            {
                serialLength = (byte)_serialNumber.Length;
                binaryWriter.Write(serialLength);
            }
            else
            {
                binaryWriter.Write((byte)0x00);
            }
            if (serialLength > 0)
            {
                binaryWriter.Write(ASCIIEncoding.ASCII.GetBytes(_serialNumber));
            }

            if (_missionFatality == MissionFatality.FATAL)
            {
                binaryWriter.Write((byte)MissionFatality.FATAL);
            }
            else if (_missionFatality == MissionFatality.NON_FATAL)
            {
                binaryWriter.Write((byte)MissionFatality.NON_FATAL);
            }

            // The password always takes exactly 8 bytes, pre-filled with ASCII spaces, so "abc"
            // becomes a, b, c and five spaces. A password longer than 8 characters makes
            // Array.Copy throw, and a null one throws even earlier, in GetBytes.
            byte[] bytePassword = new byte[8] { 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20 };
            Array.Copy(ASCIIEncoding.ASCII.GetBytes(_password), 0, bytePassword, 0, _password.Length);
            binaryWriter.Write(bytePassword);
            binaryWriter.Write((byte)_permission);

            _missionCommand = memoryStream.ToArray();

            binaryWriter.Close();
            memoryStream.Close();

            return base.GetBytes();
        }
        #endregion
    }

    /// <summary>
    /// Payload: opcode, fatality, file ID, asset ID, firmware asset ID, file CRC, length-prefixed
    /// version string and one reconnect byte, in the same order as the constructor's parameters.
    /// </summary>
    [Serializable]
    class UpdateFirmware : MissionCommand
    {
        #region attributes
        MissionFatality _missionFatality;

        UInt16 _assetID;

        UInt16 _fileID;

        UInt16 _firmwareAssetID;

        UInt16 _fileCRC;

        string _swVersion = string.Empty;

        /// <summary>
        /// Only 0x01 counts as set, and GetBytes sends it as FORCE_RECONNECT; every other value,
        /// including 0x02 itself, sends DONT_FORCE_RECONNECT.
        /// </summary>
        byte _forceReconnect;

        // Constants for support of "Force Reconnect" flag
        const byte FORCE_RECONNECT = 0x02;
        const byte DONT_FORCE_RECONNECT = 0x00;
        #endregion

        #region constructors
        // Added extra "byte" parameter for "Force Reconnect" flag
        public UpdateFirmware(MissionFatality missionFatality, UInt16 fileID, UInt16 assetID,
            UInt16 firmwareAssetID, UInt16 fileCRC, string swVersion, byte forceReconnect)
            : base()
        {
            _opCode = (byte)MissionCommandsOpCodes.UPDATE_FIRMWARE;

            _missionFatality = missionFatality;
            _fileID = fileID;
            _assetID = assetID;
            _firmwareAssetID = firmwareAssetID;
            _fileCRC = fileCRC;
            _swVersion = swVersion;
            _forceReconnect = forceReconnect;
        }
        #endregion

        #region properties
        public UInt16 FileID
        {
            get { return _fileID; }
            set { _fileID = value; }
        }

        public UInt16 FileCRC
        {
            get { return _fileCRC; }
            set { _fileCRC = value; }
        }

        public string SoftwareVersion
        {
            get { return _swVersion; }
            set { _swVersion = value; }
        }
        #endregion

        #region methods
        public override byte[] GetBytes()
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);

            binaryWriter.Write(_opCode);
            if (_missionFatality == MissionFatality.FATAL)
            {
                binaryWriter.Write((byte)MissionFatality.FATAL);
            }
            else if (_missionFatality == MissionFatality.NON_FATAL)
            {
                binaryWriter.Write((byte)MissionFatality.NON_FATAL);
            }
            binaryWriter.Write(CustomBitConverter.GetBytes(_fileID));
            binaryWriter.Write(CustomBitConverter.GetBytes(_assetID));
            binaryWriter.Write(CustomBitConverter.GetBytes(_firmwareAssetID));
            binaryWriter.Write(CustomBitConverter.GetBytes(_fileCRC));
            // Writes a length byte, then the version as ASCII bytes with no further prefix.
            binaryWriter.Write((byte)_swVersion.Length);
            // A null version has already thrown at the length write above; an empty one leaves
            // only the zero length byte.
            if (_swVersion.Length > 0)
            {
                binaryWriter.Write(ASCIIEncoding.ASCII.GetBytes(_swVersion));
            }
            // write the "Force Reconnect" flag if needed
            if (_forceReconnect == 0x01)
            {
                // Send "Force Reconnect" for Boot Loader
                binaryWriter.Write(FORCE_RECONNECT);
            }
            else
            {
                // Don't use when a real download
                binaryWriter.Write(DONT_FORCE_RECONNECT);
            }

            _missionCommand = memoryStream.ToArray();

            binaryWriter.Close();
            memoryStream.Close();

            return base.GetBytes();
        }
        #endregion
    }

    /// <summary>
    /// Payload is only the opcode and the 32-bit duration from CustomBitConverter, with no fatality
    /// byte.
    /// </summary>
    [Serializable]
    class Wait : MissionCommand
    {
        #region attributes
        UInt32 _waitDuration;
        #endregion

        #region constructors
        public Wait(UInt32 waitDuration)
            : base()
        {
            _opCode = (byte)MissionCommandsOpCodes.WAIT;
            _waitDuration = waitDuration;
        }
        #endregion

        #region methods
        public override byte[] GetBytes()
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);

            binaryWriter.Write(_opCode);
            binaryWriter.Write(CustomBitConverter.GetBytes(_waitDuration));

            _missionCommand = memoryStream.ToArray();

            binaryWriter.Close();
            memoryStream.Close();

            return base.GetBytes();
        }
        #endregion
    }

    /// <summary>
    /// Payload: opcode, fatality, then object ID, file ID and file CRC, matching the constructor's
    /// parameter order.
    /// </summary>
    [Serializable]
    class WriteFileToObjectID : MissionCommand
    {
        #region attributes
        MissionFatality _missionFatality;
        UInt16 _objectID;
        UInt16 _fileID;
        UInt16 _fileCRC;
        #endregion

        #region constructors
        public WriteFileToObjectID(MissionFatality missionFatality, UInt16 objectID, UInt16 fileID, UInt16 fileCRC)
            : base()
        {
            _opCode = (byte)MissionCommandsOpCodes.WRITE_FILE_TO_OBJECT_ID;

            _missionFatality = missionFatality;
            _objectID = objectID;
            _fileCRC = fileCRC;
            _fileID = fileID;
        }
        #endregion

        #region properties
        public UInt16 FileID
        {
            get { return _fileID; }
            set { _fileID = value; }
        }

        public UInt16 FileCRC
        {
            get { return _fileCRC; }
            set { _fileCRC = value; }
        }
        #endregion

        #region methods
        public override byte[] GetBytes()
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);

            binaryWriter.Write(_opCode);
            if (_missionFatality == MissionFatality.FATAL)
            {
                binaryWriter.Write((byte)MissionFatality.FATAL);
            }
            else if (_missionFatality == MissionFatality.NON_FATAL)
            {
                binaryWriter.Write((byte)MissionFatality.NON_FATAL);
            }
            binaryWriter.Write(CustomBitConverter.GetBytes(_objectID));
            binaryWriter.Write(CustomBitConverter.GetBytes(_fileID));
            binaryWriter.Write(CustomBitConverter.GetBytes(_fileCRC));

            _missionCommand = memoryStream.ToArray();

            binaryWriter.Close();
            memoryStream.Close();

            return base.GetBytes();
        }
        #endregion
    }

    /// <summary>
    /// Payload: opcode, fatality, object ID, index byte, a one-byte data length and the data bytes.
    /// </summary>
    [Serializable]
    class WriteValueToIndex : MissionCommand
    {
        #region attributes
        MissionFatality _missionFatality;
        UInt16 _objectID;
        byte _index;
        byte _indexLength;
        byte[] _data;
        #endregion

        #region constructors
        public WriteValueToIndex(MissionFatality missionFatality, UInt16 objectID, byte index, byte[] bytesData)
            : base()
        {
            _opCode = (byte)MissionCommandsOpCodes.WRITE_INDEX;

            _missionFatality = missionFatality;
            _objectID = objectID;
            _index = index;
            // The length is fixed here from the array, so a null array gives length 0 and GetBytes
            // then writes no data.
            if (bytesData == null)
            {
                _indexLength = 0;
            }
            else
            {
                // The byte cast keeps the low 8 bits: 300 bytes record a length of 44 yet all 300
                // are written, and exactly 256 bytes record 0, so no data is written at all.
                _indexLength = (byte)bytesData.Length;
            }
            _data = bytesData;
        }
        #endregion

        #region methods
        public override byte[] GetBytes()
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);

            binaryWriter.Write(_opCode);
            if (_missionFatality == MissionFatality.FATAL)
            {
                binaryWriter.Write((byte)MissionFatality.FATAL);
            }
            else if (_missionFatality == MissionFatality.NON_FATAL)
            {
                binaryWriter.Write((byte)MissionFatality.NON_FATAL);
            }
            binaryWriter.Write(CustomBitConverter.GetBytes(_objectID));
            binaryWriter.Write(_index);
            binaryWriter.Write(_indexLength);
            // Writing only for a non-zero stored length keeps a null _data from reaching Write.
            if (_indexLength > 0)
            {
                binaryWriter.Write(_data);
            }

            _missionCommand = memoryStream.ToArray();

            binaryWriter.Close();
            memoryStream.Close();

            return base.GetBytes();
        }
        #endregion
    }
}
