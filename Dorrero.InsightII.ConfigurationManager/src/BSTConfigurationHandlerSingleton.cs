/*
 * Reads and writes a BST device's file store through the Bluetooth communication client, as a
 * lazily created shared instance. Every device exchange follows one pattern: build a command,
 * attach a completion handler that turns non-success results into CommandFailedException, execute
 * it, then read the command's data straight after ExecuteCommand returns. File headers are read
 * into per-device-type metadata, grouped by mission start timestamp. The mission file is decoded
 * into MissionOperation objects and re-encoded after operations are added, removed or reordered.
 * BSTMissionOperations fills the operation list and duplicate keys that AddOperation and
 * RemoveOperation rely on, so it must be read first. RemoveOperation records the position that a
 * following AddOperation with isRemoved set reuses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.CommunicationManager.Commands;
using Dorrero.InsightII.ConfigurationManager.MissionCommands;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;
using System.IO;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using System.Collections.ObjectModel;

namespace Dorrero.InsightII.ConfigurationManager
{
    /// <summary>
    /// Singleton class to represent BST Configuration Handler
    /// </summary>
    public class BSTConfigurationHandlerSingleton
    {
        /// <summary>
        /// One entry per distinct device type met while reading headers, in discovery order. It is
        /// kept in step with _bstMetaDataMap by AddBSTConfigMetaData, and both are emptied at the
        /// start of every ReadBSTFileHeaders.
        /// </summary>
        private List<BSTConfigMetaData> _bstMetaDataConfigList = new List<BSTConfigMetaData>();
        /// <summary>
        /// Device type byte to metadata lookup behind the indexer. ReadBSTFileHeaders uses it to
        /// create metadata only for the first file of each device type.
        /// </summary>
        private Dictionary<byte, BSTConfigMetaData> _bstMetaDataMap = new Dictionary<byte, BSTConfigMetaData>();
        /// <summary>
        /// Groups header records by their mission start timestamp. All files sharing a timestamp
        /// are added to one BSTFileInfo, whatever their device type or packet type.
        /// </summary>
        private Dictionary<UInt32, BSTFileInfo> _dictFilesAtOneMissionTime = new Dictionary<UInt32, BSTFileInfo>();
        /// <summary>
        /// Operations in mission-file order, which is also the order WriteMissionFile encodes them.
        /// While parsing, every command other than START_OPERATION is appended to the last entry of
        /// this list.
        /// </summary>
        private List<MissionOperation> _lstDefinedMissionOperations = new List<MissionOperation>();

        /// <summary>
        /// Duplicate-detection keys built as operation ID text, then serial number, then the
        /// CustomBitConverter text of the actuator types when there are any. For example, operation
        /// 12 with serial "A1" and no actuator types gives "12A1". ParseMissionFile and
        /// AddOperation build the keys the same way, so they have to stay identical.
        /// </summary>
        private List<string> _definedMissionIDSerialNumberCombinations = new List<string>();

        /// <summary>
        /// File IDs referenced by parsed mission commands or handed out by the upload methods;
        /// random ID choices skip these. Nothing in this class clears it, so it keeps growing
        /// across reads and uploads.
        /// </summary>
        private List<UInt16> lstUsedFileIDsInBST = new List<UInt16>();
        /// <summary>
        /// Filled by ReadBTSTDetails. BTSTDetails reads the device only while this is null, whereas
        /// BSTMissionOperations refreshes it on every access.
        /// </summary>
        private OnlineBSTDetails  _onlineBSTDetails;
        /// <summary>
        /// Position of the operation that RemoveOperation last looked up. AddOperation inserts
        /// there when isRemoved is true, so a remove followed by an add keeps the operation's slot;
        /// before any removal it is 0.
        /// </summary>
        int indexOfMission;

        /// <summary>
        /// The BST packet types
        /// </summary>
        public enum BSTPacketType : int
        {
            /// <summary>
            /// Members are numbered upward from zero: MISSION 1, DATALOG 2, FIRMWARE_LANGUAGE 3,
            /// CONFIG 4, IQ2_DATALOG 5, IQ2_CONFIG 6. These numbers are compared with header
            /// packet-type bytes and written into uploaded headers, so reordering members changes
            /// what is read and written.
            /// </summary>
            UNKNOWN          = 0x00,
            MISSION           ,
            DATALOG          ,
            FIRMWARE_LANGUAGE,
            CONFIG           ,
            IQ2_DATALOG      ,
            IQ2_CONFIG       ,
        }

        /// <summary>
        /// singleton instance referance
        /// </summary>
        private static BSTConfigurationHandlerSingleton _instance;

        /// <summary>
        /// Constructor
        /// </summary>
        public BSTConfigurationHandlerSingleton()
        {
        }

        /// <summary>
        /// Returns Instance of the class
        /// </summary>
        public static BSTConfigurationHandlerSingleton Instance
        {
            // The instance is created on first access and then reused. Because the constructor is
            // also public, an object made with new has its own separate collections and is not the
            // shared one.
            get
            {
                if (_instance == null)
                {
                    _instance = new BSTConfigurationHandlerSingleton();
                }

                return _instance;
            }
        }

        /// <summary>
        /// ReadBSTFileHeaders - Read BST file headers
        /// </summary>
        private void ReadBSTFileHeaders()
        {
            // Rebuilds all metadata from the device. It anchors timestamps with the device tick
            // count, reads the file count, selects the first file, and then, for each file, reads
            // and parses its header and files it under its device type and mission timestamp.
            LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfigurationHandler - ReadBSTFileHeaders");

            //Clear collections
            _dictFilesAtOneMissionTime.Clear();
            // Previous metadata objects are dropped rather than updated, so references taken from
            // an earlier read are no longer reachable through the indexer.
            _bstMetaDataMap.Clear();
            _bstMetaDataConfigList.Clear();

            //Getting device tick count
            double deviceStartTimeInSec;
            // The as-cast yields null when the active client is not a
            // BluetoothCommunicationClient, and the ExecuteCommand call below would then throw
            // NullReferenceException.
            BluetoothCommunicationClient client = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;
            // Index 5 of the tick object is requested with length 0. GetBstTimeStamp performs the
            // identical read.
            ReadIndex readIndexCommand = new ReadIndex(BSTConstants.DEVICETICK_OBJECTID, 5, 0);
            readIndexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(readIndexCommand);

            // tickCount / 4 is integer division on a UInt32, so remainders are dropped before the
            // subtraction. For example, a tick count of 4003 subtracts 1000 seconds from the
            // current time in seconds, counted from DateTime's zero point, to estimate the device
            // start time.
            UInt32 tickCount = CustomBitConverter.ToUInt32(readIndexCommand.IndexData, 0);

            //This is very possibly transforming device tick count to seconds count for setting proper time to Datalogs.
            deviceStartTimeInSec = TimeSpan.FromTicks(DateTime.Now.Ticks).TotalSeconds - tickCount / 4;

            // Find file count
            readIndexCommand = new ReadIndex(BSTConstants.BST_ID, BSTConstants.INDEX_NUMBER_OF_FILES, 2);
            // The file count comes from the first two bytes of the index data, read as Int16.
            readIndexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(readIndexCommand);

            Int16 filesCount = CustomBitConverter.ToInt16(readIndexCommand.IndexData, 0);
            // With no files the method returns with all three collections empty. A negative count
            // also leaves them empty, because the loop below does not run.
            if (filesCount == 0)
            {
                return;
            }

            // Header reads return the currently selected file, so the first file has to be
            // selected before the loop, and the loop advances the selection at its end.
            readIndexCommand = new ReadIndex(BSTConstants.BST_ID, BSTConstants.INDEX_SELECT_FIRST_FILE, 2);
            readIndexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(readIndexCommand);

            for (int i = 0; i < filesCount; i++)
            {
                // Reads the header object of whichever file is selected at this moment.
                ReadObject readObjectCommand = new ReadObject(BSTConstants.BST_HEADER_INFO, GlobalConstants.REQUESTER_ID, 0);
                readObjectCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
                client.ExecuteCommand(readObjectCommand);

                if (readObjectCommand != null)
                {
                    // continue also skips the select-next step at the bottom of the loop, so the
                    // next iteration reads headers with the selection unchanged.
                    if (readObjectCommand.ObjectData == null || readObjectCommand.ObjectData.Length == 0)
                        continue;

                    BSTFile bstFile = null;

                    // Fields whose presence flag was zero stay at their default values, so
                    // usIdentifier is 0 when it is absent.
                    BSTFileHeader headerInfo = ParseBSTHeader(readObjectCommand.ObjectData);                   

                    // Identifiers of 100 or less, including an absent identifier of 0, and the
                    // value 65534 are skipped entirely; such files create no metadata and are not
                    // grouped.
                    if (headerInfo.usIdentifier > 100 && headerInfo.usIdentifier != 65534)
                    {
                        // Only the first listed device type is used; without a device type list
                        // the file is filed under device type 0.
                        byte deviceType = 0;

                        if (headerInfo.arrDeviceTypes != null)
                        {
                            deviceType = headerInfo.arrDeviceTypes[0];
                        }

                        ConfigurationHeader configHeader = new ConfigurationHeader();
                        configHeader.DeviceType = deviceType;
                        // byteSoftwareVersion is the numeric form that ParseBSTHeader derives from
                        // the version string, or 0 when that derivation fails.
                        configHeader.SwVersion = headerInfo.byteSoftwareVersion;

                        if (!_bstMetaDataMap.ContainsKey(deviceType))
                        {
                            BSTConfigMetaData bstConfigMetaData = new BSTConfigMetaData(deviceType);
                            AddBSTConfigMetaData(bstConfigMetaData);
                        }

                            // Maps the packet type to a BSTFile. The IQ2 kinds also carry the
                            // version string, and IQ2_DATALOG additionally carries both header
                            // timestamps; for any other packet type bstFile stays null.
                            if (headerInfo.bytePacketType == (byte)BSTPacketType.CONFIG)
                            {
                                bstFile = new BSTFile(headerInfo.ActuatorSerialNum, headerInfo.usIdentifier, BSTFileType.CONFIG, headerInfo.usActuatorFileID, configHeader);
                            }
                            else if (headerInfo.bytePacketType == (byte)BSTPacketType.DATALOG)
                            {
                                bstFile = new BSTFile(headerInfo.ActuatorSerialNum, headerInfo.usIdentifier, BSTFileType.DATALOG, headerInfo.usActuatorFileID, configHeader);
                            }
                            else if (headerInfo.bytePacketType == (byte)BSTPacketType.IQ2_CONFIG)
                            {
                                bstFile = new BSTFile(headerInfo.ActuatorSerialNum, headerInfo.usIdentifier, BSTFileType.IQ2_CONFIG, headerInfo.usActuatorFileID, configHeader, headerInfo.swVersion);
                            }
                            else if (headerInfo.bytePacketType == (byte)BSTPacketType.IQ2_DATALOG)
                            {
                                bstFile = new BSTFile(headerInfo.ActuatorSerialNum, headerInfo.usIdentifier, BSTFileType.IQ2_DATALOG, headerInfo.usActuatorFileID, configHeader, headerInfo.swVersion, headerInfo.uiBTSTFileWriteTimestamp, headerInfo.uiMainBoardConnectionTimestamp);
                            }
                        
                        // MISSION, FIRMWARE_LANGUAGE and unknown packet types are not grouped,
                        // although metadata for their device type may already have been created
                        // above.
                        if ( headerInfo.bytePacketType == (byte)BSTPacketType.CONFIG
                            || headerInfo.bytePacketType == (byte)BSTPacketType.DATALOG
                            || headerInfo.bytePacketType == (byte)BSTPacketType.IQ2_CONFIG
                            || headerInfo.bytePacketType == (byte)BSTPacketType.IQ2_DATALOG)
                        {
                            // The first file with a given mission timestamp creates the group and
                            // attaches it to its own device type's metadata. Later files with that
                            // timestamp join the same group even when their device type differs.
                            if (!_dictFilesAtOneMissionTime.ContainsKey(headerInfo.uiBTSTMissionStartTimestamp))
                            {
                                // Integer division again drops the remainder: a start timestamp of
                                // 1202 adds 300 seconds to the device start estimate. The sum is
                                // multiplied by TicksPerSecond (10,000,000) to build the DateTime.
                                double fractionsOfSec = deviceStartTimeInSec + headerInfo.uiBTSTMissionStartTimestamp / 4;
                                DateTime dataLogDateTime = new DateTime((long)(fractionsOfSec * TimeSpan.TicksPerSecond));
                                // The group records the packet type and config header of the file
                                // that created it; files added later do not change these.
                                BSTFileInfo bstFileInfo = new BSTFileInfo(headerInfo.ActuatorSerialNum, (BSTPacketType)headerInfo.bytePacketType, dataLogDateTime.Ticks, configHeader, this[deviceType]);
                                _dictFilesAtOneMissionTime.Add(headerInfo.uiBTSTMissionStartTimestamp, bstFileInfo);
                                this[deviceType].AddBSTFileInfo(bstFileInfo);
                            }

                            _dictFilesAtOneMissionTime[headerInfo.uiBTSTMissionStartTimestamp].AddBSTFile(bstFile);
                        }
                    }
                }

                // The selection advances after every file except the last, so exactly filesCount -
                // 1 select-next commands are sent.
                if (i < filesCount - 1)
                {
                    readIndexCommand = new ReadIndex(BSTConstants.BST_ID, BSTConstants.INDEX_SELECT_NEXT_FILE, 2);
                    readIndexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
                    client.ExecuteCommand(readIndexCommand);
                }
            }

            LogWriter.Write(LogWriter.Level.Information, "OUT: BSTConfigurationHandler - ReadBSTFileHeaders");
        }

        /// <summary>
        /// The header is a run of optional fields, each preceded by a presence byte; a zero flag
        /// means the field's bytes are absent and the field keeps its default. Every read advances
        /// the stream, so the read order below must match the device layout exactly.
        /// BinaryReader.ReadByte throws EndOfStreamException when the data ends early, while
        /// ReadBytes just returns fewer bytes.
        /// </summary>
        private BSTFileHeader ParseBSTHeader(byte[] bytesHeaderData)
        {
            BSTFileHeader header = new BSTFileHeader();

            // Parse Command
            //
            MemoryStream headerCommandStream = new MemoryStream(bytesHeaderData);
            BinaryReader headerDataReader = new BinaryReader(headerCommandStream);

            headerDataReader.ReadBytes(4);     // skipping TransactionID and PacketSize

            headerDataReader.ReadByte();       // skipping Data flag

            // Each flag byte is consumed even when it is zero, and only a non-zero flag causes the
            // value bytes after it to be read.
            if (headerDataReader.ReadByte() > 0)
            {
                header.usIdentifier = CustomBitConverter.ToUInt16(headerDataReader.ReadBytes(2), 0);
            }

            if (headerDataReader.ReadByte() > 0)
            {
                // This count sizes the device-type array below. When its flag is zero the count
                // stays 0 and any list read is empty.
                header.byteNumActuatorTypes = headerDataReader.ReadByte();
            }

            if (headerDataReader.ReadByte() > 0)
            {
                // Array.Copy throws ArgumentException when the stream ends before the count is
                // met, because ReadBytes then returns a shorter array.
                header.arrDeviceTypes = new byte[header.byteNumActuatorTypes];

                    Array.Copy(headerDataReader.ReadBytes(header.byteNumActuatorTypes), header.arrDeviceTypes, header.byteNumActuatorTypes);
            }

            if (headerDataReader.ReadByte() > 0)
            {
                header.byteDirection = headerDataReader.ReadByte();
            }

            if (headerDataReader.ReadByte() > 0)
            {
                header.uiBTSTFileWriteTimestamp = CustomBitConverter.ToUInt32(headerDataReader.ReadBytes(4), 0);
            }

            if (headerDataReader.ReadByte() > 0)
            {
                header.uiMainBoardConnectionTimestamp = CustomBitConverter.ToUInt32(headerDataReader.ReadBytes(4), 0);
            }

            if (headerDataReader.ReadByte() > 0)
            {
                header.bytePacketType = headerDataReader.ReadByte();
            }

            // The CRC byte is present unconditionally and has no presence flag, so it is always
            // consumed here.
            headerDataReader.ReadByte();     // skipping CRC

            if (headerDataReader.ReadByte() > 0)
            {
                header.uiDataLength = CustomBitConverter.ToUInt32(headerDataReader.ReadBytes(4), 0);
            }

            if (headerDataReader.ReadByte() > 0)
            {
                // The length must precede the version string because the string read uses it.
                header.byteSoftwareVersionLength = headerDataReader.ReadByte();
            }

            if (headerDataReader.ReadByte() > 0)
            {
                // The version string is kept whole. Its characters at positions 1 to 3 are also
                // parsed as a byte: "A123" gives 123, while non-digits or values above 255 make
                // TryParse fail and leave 0. A string shorter than four characters makes Substring
                // throw ArgumentOutOfRangeException.
                string softwareVersion = Encoding.ASCII.GetString(headerDataReader.ReadBytes(header.byteSoftwareVersionLength), 0, header.byteSoftwareVersionLength);
                header.swVersion = softwareVersion;
                header.byteSoftwareVersion = 0x00;
                byte.TryParse(softwareVersion.Substring(1, 3), out header.byteSoftwareVersion);
            }

            if (headerDataReader.ReadByte() > 0)
            {
                // The serial number length must precede the serial number, because the string read
                // below uses it.
                header.byteActuatorSerialNumLength = headerDataReader.ReadByte();
            }

            if (headerDataReader.ReadByte() > 0)
            {
                header.ActuatorSerialNum = Encoding.ASCII.GetString(headerDataReader.ReadBytes(header.byteActuatorSerialNumLength), 0, header.byteActuatorSerialNumLength);
            }

            if (headerDataReader.ReadByte() > 0)
            {
                header.uiBTSTConnectionTimestamp = CustomBitConverter.ToUInt32(headerDataReader.ReadBytes(4), 0);
            }

            if (headerDataReader.ReadByte() > 0)
            {
                // This timestamp becomes the grouping key in ReadBSTFileHeaders and the offset for
                // the datalog time.
                header.uiBTSTMissionStartTimestamp = CustomBitConverter.ToUInt32(headerDataReader.ReadBytes(4), 0);
            }

            if (headerDataReader.ReadByte() > 0)
            {
                header.usActuatorFileID = CustomBitConverter.ToUInt16(headerDataReader.ReadBytes(2), 0);
            }
            // Only the fields read above are set; the header is returned even when most flags were
            // zero.
            headerDataReader.Close();
            headerCommandStream.Close();

            return header;
        }

        /// <summary>
        /// Shared completion handler for most commands in this class. It detaches itself from the
        /// sender so one subscription fires once, and it logs the outcome. It throws
        /// CommandFailedException for Busy, Error, Timeout and CommunicationFailed; Success and any
        /// result not listed return normally. The finally block logs the exit even when it throws.
        /// </summary>
        private void command_OnCmdCompleteEventHandler(object sender, CmdEventArgs e)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfigurationHandler - Command_OnCmdCompleteEventHandler(...)");
                CommandBase command = (CommandBase)sender;
                // The sender must be a CommandBase, or this cast throws InvalidCastException.
                command.OnCmdCompleteEventHandler -= command_OnCmdCompleteEventHandler;

                string logMsg = string.Format("Command completion call. Result : {0}, ErrorCode : {1}.", e.Result, e.ErrorCode);
                LogWriter.Write(LogWriter.Level.Information, logMsg);
                if (e.Result != CmdResult.Success)
                {
                    switch (e.Result)
                    {
                        case CmdResult.Busy:
                            throw new CommandFailedException(string.Format(CommonAppResources.COMMAND_FAILURE, "Device Busy"), null);


                        case CmdResult.Error:
                            throw new CommandFailedException(string.Format(CommonAppResources.COMMAND_FAILURE,
                                                                            string.Format("Unknown Error [Code : {0}]", (int)e.ErrorCode)), null);

                        case CmdResult.Timeout:
                            throw new CommandFailedException(string.Format(CommonAppResources.COMMAND_FAILURE, "Communication channel timeout"), null);

                        case CmdResult.CommunicationFailed:
                            // Only this case passes e.Result as the exception's second argument;
                            // the other cases pass null.
                            throw new CommandFailedException(string.Format(CommonAppResources.COMMAND_FAILURE, "Communication failed."), e.Result);

                    }
                }
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Information, "OUT: BSTConfigurationHandler - Command_OnCmdCompleteEventHandler(...)");
            }
        }

        /// <summary>
        /// Reads the mission file from BST and parses the defined operations.
        /// </summary>
        private void ReadMissionFile()
        {
            // Reads the whole mission file in one command and decodes it. FileData is used as soon
            // as ExecuteCommand returns, and failures surface through the completion handler.
            LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfigurationHandler - ReadMissionFile");

            BluetoothCommunicationClient client = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;
            ReadFile readMissionCommand = new ReadFile(BSTConstants.BST_MISSION_ID, GlobalConstants.REQUESTER_ID, 0);
            readMissionCommand.OnCmdCompleteEventHandler += new OnCmdComplete(readMissionCommand_OnCmdCompleteEventHandler);
            client.ExecuteCommand(readMissionCommand);

            ParseMissionFile(readMissionCommand.FileData);

            LogWriter.Write(LogWriter.Level.Information, "OUT: BSTConfigurationHandler - ReadMissionFile");
        }

        /// <summary>
        /// Maps the same results to the same exceptions as command_OnCmdCompleteEventHandler, for
        /// the mission file read only.
        /// </summary>
        private void readMissionCommand_OnCmdCompleteEventHandler(object sender, CmdEventArgs e)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfigurationHandler - readMissionCommand_OnCmdCompleteEventHandler(...)");
                CommandBase command = (CommandBase)sender;
                command.OnCmdCompleteEventHandler -= command_OnCmdCompleteEventHandler;

                string logMsg = string.Format("Command completion call. Result : {0}, ErrorCode : {1}.", e.Result, e.ErrorCode);
                LogWriter.Write(LogWriter.Level.Information, logMsg);
                if (e.Result != CmdResult.Success)
                {
                    switch (e.Result)
                    {
                        case CmdResult.Busy:
                            throw new CommandFailedException(string.Format(CommonAppResources.COMMAND_FAILURE, "Device Busy"), null);

                        case CmdResult.Error:
                            throw new CommandFailedException(string.Format(CommonAppResources.COMMAND_FAILURE,
                                                                            string.Format("Unknown Error [Code : {0}]", (int)e.ErrorCode)), null);

                        case CmdResult.Timeout:
                            throw new CommandFailedException(string.Format(CommonAppResources.COMMAND_FAILURE, "Communication channel timeout"), null);

                        case CmdResult.CommunicationFailed:
                            throw new CommandFailedException(string.Format(CommonAppResources.COMMAND_FAILURE, "Communication failed."), e.Result);
                    }
                }
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Information, "OUT: BSTConfigurationHandler - readMissionCommand_OnCmdCompleteEventHandler(...)");
            }
        }

        /// <summary>
        /// Decodes the mission file content into the list of defined operations.
        /// </summary>
        /// <param name="missionFileData">Raw mission file content.</param>
        private void ParseMissionFile(byte[] missionFileData)
        {
            // Decoding starts at offset 4, so the first four bytes are never read. Each record is
            // a 2-byte length followed by an opcode byte and its payload.
            int position = 4;
            UInt16 operationID = 0;

            // Both lists are rebuilt from the device contents, but lstUsedFileIDsInBST keeps its
            // earlier entries and gains the IDs found below.
            _lstDefinedMissionOperations.Clear();
            _definedMissionIDSerialNumberCombinations.Clear();

            // Null or empty data leaves both lists empty, and decoding stops when position reaches
            // the end.
            while (missionFileData != null && missionFileData.Length != 0 && position < missionFileData.Length)
            {
                CheckMissionDataLength(missionFileData, position, 2);
                UInt16 commandLength = CustomBitConverter.ToUInt16(missionFileData, position);
                position += 2;

                // A length below 3 cannot hold the 2-byte length plus an opcode, so the whole
                // parse stops with InvalidDataException.
                if (commandLength < 3)
                {
                    throw new InvalidDataException("Mission file command length is invalid.");
                }
                // The body is bounds-checked before copying, so a truncated record throws
                // InvalidDataException instead of failing inside Array.Copy.
                CheckMissionDataLength(missionFileData, position, commandLength - 2);

                byte[] commandData = new byte[commandLength - 2];
                Array.Copy(missionFileData, position, commandData, 0, commandLength - 2);

                // Unknown opcodes match no case and are skipped, since position still advances
                // below.
                switch ((MissionCommandsOpCodes)commandData[0])
                {
                    // Layout: 2-byte operation ID; name length and name; actuator type count and
                    // types; serial length and serial; a fatality byte; an 8-byte password; and a
                    // permission byte.
                    case MissionCommandsOpCodes.START_OPERATION:
                    {
                        int offset = 1;
                        // 3 bytes cover the operation ID plus the name length byte.
                        CheckMissionDataLength(commandData, offset, 3);
                        operationID = CustomBitConverter.ToUInt16(commandData, offset);
                        // Operations found in the predefined catalog take its file type and
                        // display name; others become CUSTOM_MISSION.
                        MissionOperation predefinedOperation = DefinedMissions.Instance.GetMissionOperation(operationID);
                        offset += 2;

                        byte operationNameLength = commandData[offset];
                        offset++;
                        string operationName = string.Empty;
                        if (operationNameLength > 0)
                        {
                            CheckMissionDataLength(commandData, offset, operationNameLength);
                            operationName = Encoding.ASCII.GetString(commandData, offset, operationNameLength);
                            offset += operationNameLength;
                        }

                        CheckMissionDataLength(commandData, offset, 1);
                        byte actuatorTypesCount = commandData[offset];
                        offset++;
                        byte[] actuatorTypes = null;
                        if (actuatorTypesCount > 0)
                        {
                            CheckMissionDataLength(commandData, offset, actuatorTypesCount);
                            actuatorTypes = new byte[actuatorTypesCount];
                            Array.Copy(commandData, offset, actuatorTypes, 0, actuatorTypesCount);
                            offset += actuatorTypesCount;
                        }

                        CheckMissionDataLength(commandData, offset, 1);
                        byte serialNumberLength = commandData[offset];
                        offset++;
                        string serialNumber = string.Empty;
                        if (serialNumberLength > 0)
                        {
                            CheckMissionDataLength(commandData, offset, serialNumberLength);
                            serialNumber = Encoding.ASCII.GetString(commandData, offset, serialNumberLength);
                            offset += serialNumberLength;
                        }

                        // 10 bytes cover the fatality byte, the 8-byte password and the permission
                        // byte.
                        CheckMissionDataLength(commandData, offset, 10);
                        MissionFatality fatality = MissionFatality.NON_FATAL;
                        if (commandData[offset] != 0)
                        {
                            fatality = MissionFatality.FATAL;
                        }
                        offset++;

                        // The password text is kept exactly as stored in the file; no transform is
                        // applied when reading it.
                        string password = Encoding.ASCII.GetString(commandData, offset, 8);
                        offset += 8;

                        // 1 gives READONLY, 2 gives MODIFY and 3 gives DORRERO; any other value
                        // stays READONLY.
                        MissionExecutionPermission permission = MissionExecutionPermission.READONLY;
                        if (commandData[offset] == 1)
                        {
                            permission = MissionExecutionPermission.READONLY;
                        }
                        else if (commandData[offset] == 2)
                        {
                            permission = MissionExecutionPermission.MODIFY;
                        }
                        else if (commandData[offset] == 3)
                        {
                            permission = MissionExecutionPermission.DORRERO;
                        }

                        StartOperation startOperation = new StartOperation(operationID, operationName, actuatorTypes, serialNumber, password, fatality, permission);

                        MissionOperation missionOperation;
                        if (predefinedOperation != null)
                        {
                            missionOperation = new MissionOperation(operationID, operationName, fatality, permission, predefinedOperation.FileType, predefinedOperation.OperationDispalyName);
                        }
                        else
                        {
                            missionOperation = new MissionOperation(operationID, operationName, fatality, permission, BSTFileType.CUSTOM_MISSION, operationName);
                        }

                        missionOperation.AddCommand(startOperation);
                        _lstDefinedMissionOperations.Add(missionOperation);

                        // This key format matches the one checked in AddOperation and removed in
                        // RemoveOperation.
                        if (actuatorTypes != null)
                        {
                            _definedMissionIDSerialNumberCombinations.Add(missionOperation.OperationID.ToString() + startOperation.SerialNumber + CustomBitConverter.ToString(actuatorTypes));
                        }
                        else
                        {
                            _definedMissionIDSerialNumberCombinations.Add(missionOperation.OperationID.ToString() + startOperation.SerialNumber);
                        }
                        break;
                    }

                    // This and the cases below append to the last operation, so they rely on a
                    // START_OPERATION having come first. Otherwise the index is -1 and List throws
                    // ArgumentOutOfRangeException.
                    case MissionCommandsOpCodes.WRITE_FILE_TO_OBJECT_ID:
                    {
                        int offset = 1;
                        // 7 bytes cover the fatality byte, object ID, file ID and CRC, each of the
                        // last three being 2 bytes.
                        CheckMissionDataLength(commandData, offset, 7);
                        MissionFatality fatality = MissionFatality.NON_FATAL;
                        if (commandData[offset] != 0)
                        {
                            fatality = MissionFatality.FATAL;
                        }
                        offset++;

                        UInt16 objectID = CustomBitConverter.ToUInt16(commandData, offset);
                        offset += 2;
                        UInt16 fileID = CustomBitConverter.ToUInt16(commandData, offset);
                        offset += 2;
                        // The file ID is recorded so that random IDs chosen for later uploads
                        // avoid it.
                        lstUsedFileIDsInBST.Add(fileID);
                        UInt16 fileCRC = CustomBitConverter.ToUInt16(commandData, offset);
                        offset += 2;

                        WriteFileToObjectID writeFileCommand = new WriteFileToObjectID(fatality, objectID, fileID, fileCRC);
                        _lstDefinedMissionOperations[_lstDefinedMissionOperations.Count - 1].AddCommand(writeFileCommand);
                        break;
                    }

                    case MissionCommandsOpCodes.UPDATE_FIRMWARE:
                    {
                        int offset = 1;
                        // 10 bytes cover the fatality byte, four 2-byte fields and the version
                        // length byte. The version text and the force-reconnect byte are checked
                        // next.
                        CheckMissionDataLength(commandData, offset, 10);
                        MissionFatality fatality = MissionFatality.NON_FATAL;
                        if (commandData[offset] != 0)
                        {
                            fatality = MissionFatality.FATAL;
                        }
                        offset++;

                        UInt16 fileID = CustomBitConverter.ToUInt16(commandData, offset);
                        offset += 2;
                        // The file ID is recorded for the same reason as in
                        // WRITE_FILE_TO_OBJECT_ID.
                        lstUsedFileIDsInBST.Add(fileID);
                        UInt16 assetID = CustomBitConverter.ToUInt16(commandData, offset);
                        offset += 2;
                        UInt16 firmwareAssetID = CustomBitConverter.ToUInt16(commandData, offset);
                        offset += 2;
                        UInt16 fileCRC = CustomBitConverter.ToUInt16(commandData, offset);
                        offset += 2;

                        byte swVersionLength = commandData[offset];
                        offset++;
                        CheckMissionDataLength(commandData, offset, swVersionLength + 1);
                        string swVersion = string.Empty;
                        if (swVersionLength > 0)
                        {
                            swVersion = Encoding.ASCII.GetString(commandData, offset, swVersionLength);
                            offset += swVersionLength;
                        }

                        // This is the last field, so offset is not advanced after it.
                        byte forceReconnect = commandData[offset];

                        UpdateFirmware updateFirmwareCommand = new UpdateFirmware(fatality, fileID, assetID, firmwareAssetID, fileCRC, swVersion, forceReconnect);
                        _lstDefinedMissionOperations[_lstDefinedMissionOperations.Count - 1].AddCommand(updateFirmwareCommand);
                        break;
                    }

                    case MissionCommandsOpCodes.WAIT:
                    {
                        int offset = 1;
                        // The wait time is a 4-byte UInt32 that directly follows the opcode.
                        CheckMissionDataLength(commandData, offset, 4);
                        UInt32 waitTime = CustomBitConverter.ToUInt32(commandData, offset);
                        offset += 4;

                        Wait waitCommand = new Wait(waitTime);
                        _lstDefinedMissionOperations[_lstDefinedMissionOperations.Count - 1].AddCommand(waitCommand);
                        break;
                    }

                    case MissionCommandsOpCodes.WRITE_INDEX:
                    {
                        int offset = 1;
                        // 5 bytes cover the fatality byte, 2-byte object ID, index and value
                        // length. A value length of 0 leaves value null.
                        CheckMissionDataLength(commandData, offset, 5);
                        MissionFatality fatality = MissionFatality.NON_FATAL;
                        if (commandData[offset] != 0)
                        {
                            fatality = MissionFatality.FATAL;
                        }
                        offset++;

                        UInt16 objectID = CustomBitConverter.ToUInt16(commandData, offset);
                        offset += 2;
                        byte index = commandData[offset];
                        offset++;
                        byte valueLength = commandData[offset];
                        offset++;
                        byte[] value = null;
                        if (valueLength > 0)
                        {
                            CheckMissionDataLength(commandData, offset, valueLength);
                            value = new byte[valueLength];
                            Array.Copy(commandData, offset, value, 0, valueLength);
                            offset += valueLength;
                        }

                        WriteValueToIndex writeIndexCommand = new WriteValueToIndex(fatality, objectID, index, value);
                        _lstDefinedMissionOperations[_lstDefinedMissionOperations.Count - 1].AddCommand(writeIndexCommand);
                        break;
                    }

                    case MissionCommandsOpCodes.READ_FILE_DOUBLE_INDIRECT:
                    {
                        int offset = 1;
                        // 6 bytes cover the fatality byte, 2-byte object ID, two index bytes and
                        // the file type byte.
                        CheckMissionDataLength(commandData, offset, 6);
                        MissionFatality fatality = MissionFatality.NON_FATAL;
                        if (commandData[offset] != 0)
                        {
                            fatality = MissionFatality.FATAL;
                        }
                        offset++;

                        UInt16 objectID = CustomBitConverter.ToUInt16(commandData, offset);
                        offset += 2;
                        byte firstIndex = commandData[offset];
                        offset++;
                        byte secondIndex = commandData[offset];
                        offset++;
                        // The byte is cast to BSTFileType without a range check, so any value is
                        // accepted.
                        BSTFileType fileType = (BSTFileType)commandData[offset];
                        offset++;

                        ReadFileDoubleIndirect readFileCommand = new ReadFileDoubleIndirect(fatality, objectID, firstIndex, secondIndex, fileType);
                        _lstDefinedMissionOperations[_lstDefinedMissionOperations.Count - 1].AddCommand(readFileCommand);
                        break;
                    }
                }

                // position already sits 2 bytes past the record start. For a record at p with
                // length L the body is p+2 to p+L-1, and the next record is read from p+L+2, so
                // the two bytes after each body are skipped.
                position += commandLength;
            }
        }

        /// <summary>
        /// The check is written as offset &gt; Length - count so that offset + count cannot
        /// overflow. For example, data of length 10 with offset 8 and count 3 gives 8 &gt; 7, which
        /// throws.
        /// </summary>
        private static void CheckMissionDataLength(byte[] data, int offset, int count)
        {
            if (offset < 0 || count < 0 || offset > data.Length - count)
            {
                throw new InvalidDataException("Mission file command exceeds the available data.");
            }
        }

        /// <summary>
        /// BST Meta data list
        /// </summary>
        public ReadOnlyCollection<BSTConfigMetaData> BSTConfigMetaDataList
        {
            // Every access performs a full header read from the device. The returned wrapper views
            // the live list, so a later access clears and refills what an earlier caller sees.
            get
            {
                LogWriter.Write(LogWriter.Level.Information, "BSTConfigurationHandler - BSTConfigMetaDataList");
                ReadBSTFileHeaders();
                return _bstMetaDataConfigList.AsReadOnly();
            }
        }

        /// <summary>
        /// Every access re-reads and re-decodes the mission file and refreshes device details. This
        /// fills the state that AddOperation and RemoveOperation check against.
        /// </summary>
        public ReadOnlyCollection<MissionOperation> BSTMissionOperations
        {
            get
            {
                LogWriter.Write(LogWriter.Level.Information, "BSTConfigurationHandler - BSTMissionOperations");
                ReadMissionFile();
                ReadBTSTDetails();
                return _lstDefinedMissionOperations.AsReadOnly();
            }
        }

        /// <summary>
        /// The device is read only on first use; later accesses return the cached details until
        /// BSTMissionOperations refreshes them.
        /// </summary>
        public OnlineBSTDetails BTSTDetails
        {
            get
            {
                if (_onlineBSTDetails == null)
                {
                    ReadBTSTDetails();
                }
                return _onlineBSTDetails;
            }
        }

        private void ReadBTSTDetails()
        {
            // The firmware version read is not guarded, so its failure propagates to the caller.
            // The four reads after it are best effort: each keeps -1 when it throws
            // CommandFailedException or CommandCreationFailedException.
            String  firmwareVersion = String.Empty;
            Int32   batteryStatus = -1,
                    noOfFiles = -1,
                    freeSpace = -1,
                    flashMemorySize = -1;

            BluetoothCommunicationClient client = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;

            ReadIndex readBstIndexCommand = new ReadIndex(BSTConstants.DEVICETICK_OBJECTID, BSTConstants.BTST_FIRMWARE_VERSION_INDEX_ID, 12);
            readBstIndexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(readBstIndexCommand);

            // All 12 bytes are decoded as ASCII, including any padding the device returns.
            firmwareVersion = Encoding.ASCII.GetString(readBstIndexCommand.IndexData, 0, 12);

            try
            {
                readBstIndexCommand = new ReadIndex(BSTConstants.DEVICETICK_OBJECTID, BSTConstants.BTST_BATTERY_STATUS_INDEX_ID, 2);
                readBstIndexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
                client.ExecuteCommand(readBstIndexCommand);

                // The battery status is read as a 2-byte Int16 and widened to Int32.
                batteryStatus = CustomBitConverter.ToInt16(readBstIndexCommand.IndexData, 0);
            }
            catch (CommandFailedException e)
            {
                LogWriter.Write(LogWriter.Level.Warning, e.Message);
            }
            catch (CommandCreationFailedException e)
            {
                LogWriter.Write(LogWriter.Level.Warning, e.Message);
            }

            try
            {
                readBstIndexCommand = new ReadIndex(BSTConstants.BST_ID, BSTConstants.INDEX_NUMBER_OF_FILES, 2);
                readBstIndexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
                client.ExecuteCommand(readBstIndexCommand);

                noOfFiles = CustomBitConverter.ToInt16(readBstIndexCommand.IndexData, 0);
            }
            catch (CommandFailedException e)
            {
                LogWriter.Write(LogWriter.Level.Warning, e.Message);
            }
            catch (CommandCreationFailedException e)
            {
                LogWriter.Write(LogWriter.Level.Warning, e.Message);
            }

            try
            {
                readBstIndexCommand = new ReadIndex(BSTConstants.BST_ID, BSTConstants.BTST_FREE_MEMORY_SPACE_INDEX_ID, 4);
                readBstIndexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
                client.ExecuteCommand(readBstIndexCommand);

                // Free space and flash size below are read as 4-byte Int32 values.
                freeSpace = CustomBitConverter.ToInt32(readBstIndexCommand.IndexData, 0);

            }
            catch (CommandFailedException e)
            {
                LogWriter.Write(LogWriter.Level.Warning, e.Message);
            }
            catch (CommandCreationFailedException e)
            {
                LogWriter.Write(LogWriter.Level.Warning, e.Message);
            }

            try
            {
                readBstIndexCommand = new ReadIndex(BSTConstants.BST_ID, BSTConstants.BTST_FLASH_MEMORY_SIZE_INDEX_ID, 4);
                readBstIndexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
                client.ExecuteCommand(readBstIndexCommand);

                flashMemorySize = CustomBitConverter.ToInt32(readBstIndexCommand.IndexData, 0);
            }
            catch (CommandFailedException e)
            {
                LogWriter.Write(LogWriter.Level.Warning, e.Message);
            }
            catch (CommandCreationFailedException e)
            {
                LogWriter.Write(LogWriter.Level.Warning, e.Message);
            }

            // A new details object replaces the cached one on every call.
            _onlineBSTDetails = new OnlineBSTDetails(firmwareVersion, batteryStatus, noOfFiles, freeSpace, flashMemorySize);
        }

        /// <summary>
        /// Adds a catalog operation to the mission. It rejects a duplicate key first, then fills in
        /// the operation's commands in place, uploading the given file where a command needs one.
        /// Finally it appends the operation, or inserts it at the slot from the last
        /// RemoveOperation, and rewrites the whole mission file. Uploads happen before the rewrite,
        /// so a failed rewrite leaves the uploaded files on the device.
        /// </summary>
        public void AddOperation(UInt16 usOperationID, Byte[] arrActuatorTypes, Dictionary<ushort, Dictionary<ushort,List<ushort>>> readOnly_Dynamic_File_Object_Index, string strFilePath, string serialNumber, string strPassword, bool isRemoved)
        {
            MissionOperation definedMissionOperaton = DefinedMissions.Instance.GetMissionOperation(usOperationID);
            List<MissionCommand> lstMissioncommands = definedMissionOperaton.Commands;

            // The key is built exactly as in ParseMissionFile, so only a matching operation ID,
            // serial number and actuator type set counts as a duplicate.
            if (arrActuatorTypes != null)
            {
                if (_definedMissionIDSerialNumberCombinations.Contains(usOperationID.ToString() + serialNumber + CustomBitConverter.ToString(arrActuatorTypes)))
                {
                    throw new BSTOperationAlreadyDefinedException(string.Format(CommonAppResources.MISSION_ALREADY_DEFINED, definedMissionOperaton.OperationName + serialNumber));
                }
            }
            else
            {
                if (_definedMissionIDSerialNumberCombinations.Contains(usOperationID.ToString() + serialNumber))
                {
                    throw new BSTOperationAlreadyDefinedException(string.Format(CommonAppResources.MISSION_ALREADY_DEFINED, definedMissionOperaton.OperationName + serialNumber));
                }
            }
         

            // With an empty path, the file-related commands keep whatever FileID and FileCRC the
            // catalog operation already had.
            foreach (MissionCommand command in lstMissioncommands)
            {
                if (command is UpdateFirmware)
                {
                    if (!string.IsNullOrEmpty(strFilePath))
                    {
                        ((UpdateFirmware)command).FileID = UploadMissionRelatedFirmwareFileToBST(strFilePath, arrActuatorTypes, BSTPacketType.FIRMWARE_LANGUAGE);
                        ((UpdateFirmware)command).FileCRC = CalculateFileCRC(strFilePath);
                    }
                }
                else if (command is WriteFileToObjectID)
                {
                    // Only CONFIG and LANGUAGE operations upload here; other file types leave the
                    // command unchanged. For config files the same index selection is passed to
                    // both the upload and the CRC, so the checksum covers the uploaded bytes.
                    if (!string.IsNullOrEmpty(strFilePath))
                    {
                        if(definedMissionOperaton.FileType == BSTFileType.CONFIG)
                        {
                            ((WriteFileToObjectID)command).FileID = UploadMissionRelatedConfigFileToBST(strFilePath, arrActuatorTypes,readOnly_Dynamic_File_Object_Index, BSTPacketType.CONFIG);
                            ((WriteFileToObjectID)command).FileCRC = CalculateConfigFileCRC(strFilePath, readOnly_Dynamic_File_Object_Index);
                        }
                        else if(definedMissionOperaton.FileType == BSTFileType.LANGUAGE)
                        {
                            ((WriteFileToObjectID)command).FileID = UploadMissionRelatedLanguageFileToBST(strFilePath, arrActuatorTypes, BSTPacketType.FIRMWARE_LANGUAGE);
                            ((WriteFileToObjectID)command).FileCRC = CalculateFileCRC(strFilePath);
                        }
                    }
                }
                else if (command is StartOperation)
                {
                    ((StartOperation)command).ActuatorTypes = arrActuatorTypes;
                    ((StartOperation)command).Password = Rot13.Transform(strPassword);
                    ((StartOperation)command).SerialNumber = serialNumber;
                }
            }

            // indexOfMission comes from the most recent RemoveOperation, or is 0 if none has run,
            // so replacing an operation keeps its place in the order.
            if (isRemoved == true)
            {
                _lstDefinedMissionOperations.Insert(indexOfMission, definedMissionOperaton);
            }
            else
            {
                _lstDefinedMissionOperations.Add(definedMissionOperaton);
            }

            // The complete list is re-encoded and written to the device, not just the new
            // operation.
            WriteMissionFile();
        }

        /// <summary>
        /// Concatenates the raw configuration values in the dictionary's enumeration order, the
        /// same way the upload does, and computes the Modbus CRC over the result. The first two
        /// checksum bytes are read back as the UInt16.
        /// </summary>
        private UInt16 CalculateConfigFileCRC(string strFilePath, Dictionary<ushort, Dictionary<ushort,List<ushort>>> readOnly_Dynamic_File_Object_Index)
        {

            IConfigurationClient offlineConfiguartionClient = new OffineConfigurationClient(strFilePath);
            Dictionary<UInt16, byte[]> dictRawConfigData = offlineConfiguartionClient.Configurations.GetRawConfigurations(readOnly_Dynamic_File_Object_Index);

            MemoryStream packetsStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(packetsStream);

            foreach (byte[] value in dictRawConfigData.Values.ToList())
            {
                writer.Write(value);
            }

            Byte[] fullData = packetsStream.ToArray();

            writer.Close();
            packetsStream.Close();

            return CustomBitConverter.ToUInt16(this.GetChecksumBytes(fullData), 0);
        }

        /// <summary>
        /// This function parses the config file and uploads its raw configuration data to BST
        /// together with a file header for the given actuator types.
        /// </summary>
        /// <param name="strFilePath">File path.</param>
        /// <param name="arrActuatorTypes">Actuator types the file applies to.</param>
        /// <param name="readOnly_Dynamic_File_Object_Index">Object indexes used to select the raw configuration data.</param>
        /// <param name="bSTPacketType">Packet type written in the file header.</param>
        /// <returns>returns File transfer ID</returns>
        private UInt16 UploadMissionRelatedConfigFileToBST(string strFilePath, Byte[] arrActuatorTypes, Dictionary<ushort, Dictionary<ushort,List<ushort>>> readOnly_Dynamic_File_Object_Index, BSTPacketType bSTPacketType)
        {
            // Builds the file data like CalculateConfigFileCRC. It then picks an unused random
            // file ID, writes a header object describing the data, and writes the data itself,
            // returning the ID.
            LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfiguraionHandler - UploadMissionRelatedConfigFileToBST (...)");

            Dictionary<UInt16, byte[]> dictRawConfigData = new OffineConfigurationClient(strFilePath).Configurations.GetRawConfigurations(readOnly_Dynamic_File_Object_Index);

            MemoryStream packetsStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(packetsStream);

            foreach (byte[] value in dictRawConfigData.Values.ToList())
            {
                writer.Write(value);
            }

            Byte[] fullData = packetsStream.ToArray();

            writer.Close();
            packetsStream.Close();

            // Random.Next(1, 100) excludes 100, so IDs range from 1 to 99. The loop retries until
            // it finds an ID not in lstUsedFileIDsInBST, and once all 99 are taken it never ends.
            Random random = new Random();
            UInt16 fileID = ((UInt16)random.Next(1, 100));
            while (lstUsedFileIDsInBST.Contains(fileID))
            {
                fileID = ((UInt16)random.Next(1, 100));
            }
            // The ID is recorded before any device write, so it stays reserved even if the upload
            // fails.
            lstUsedFileIDsInBST.Add(fileID);

            WriteObject objectCommand;
            WriteFile fileCommand;

            BluetoothCommunicationClient client = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;

            // Only these header fields are set; identifier, packet type, length and device types
            // are what the device later reports back through ParseBSTHeader.
            BSTFileHeader fileHeader = new BSTFileHeader
                                       {
                                           usIdentifier = fileID,
                                           bytePacketType = (byte)bSTPacketType,
                                           uiDataLength = (UInt32)fullData.Length,
                                           arrDeviceTypes = arrActuatorTypes,
                                           byteNumActuatorTypes = arrActuatorTypes == null ? (byte)0x00 : (byte)arrActuatorTypes.Length
                                       };

            byte[] headerData = fileHeader.GetBytes();

            // The header object is written before the file data.
            objectCommand = new WriteObject(BSTConstants.BST_HEADER_INFO, GlobalConstants.REQUESTER_ID, headerData.Length, headerData);
            objectCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(objectCommand);

            fileCommand = new WriteFile(BSTConstants.BST_FILE_INFO, GlobalConstants.REQUESTER_ID, fullData.Length, fullData);
            fileCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(fileCommand);

            LogWriter.Write(LogWriter.Level.Information, "OUT: BSTConfiguraionHandler - UploadMissionRelatedConfigFileToBST (...)");

            return fileID;
        }

        /// <summary>
        /// This function parses the config file and uploads its raw configuration data to BST
        /// under the given file ID.
        /// </summary>
        /// <param name="strFilePath">File path.</param>
        /// <param name="fileID">File ID used in the file header.</param>
        /// <param name="bSTPacketType">Packet type written in the file header.</param>
        private void UploadCustomMissionRelatedConfigFileToBST(string strFilePath, UInt16 fileID, BSTPacketType bSTPacketType)
        {
            // Differs from the mission-related config upload: the caller supplies the file ID and
            // it is not recorded in lstUsedFileIDsInBST. All raw configurations are taken without
            // an index filter, and the header carries no device types.
            LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfiguraionHandler - UploadCustomMissionRelatedConfigFileToBST (...)");

            IConfigurationClient offlineConfiguartionClient = new OffineConfigurationClient(strFilePath);
            Dictionary<UInt16, byte[]> dictRawConfigData = offlineConfiguartionClient.Configurations.GetRawConfigurations();

            MemoryStream packetsStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(packetsStream);

            foreach (byte[] value in dictRawConfigData.Values.ToList())
            {
                writer.Write(value);
            }

            Byte[] fullData = packetsStream.ToArray();

            writer.Close();
            packetsStream.Close();

            WriteObject objectCommand;
            WriteFile fileCommand;

            BluetoothCommunicationClient client = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;

            BSTFileHeader fileHeader = new BSTFileHeader
                                       {
                                           usIdentifier = fileID,
                                           bytePacketType = (byte)bSTPacketType,
                                           uiDataLength = (UInt32)fullData.Length,
                                           arrDeviceTypes = null,
                                           byteNumActuatorTypes = 0x00
                                       };

            byte[] headerData = fileHeader.GetBytes();

            objectCommand = new WriteObject(BSTConstants.BST_HEADER_INFO, GlobalConstants.REQUESTER_ID, headerData.Length, headerData);
            objectCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(objectCommand);

            fileCommand = new WriteFile(BSTConstants.BST_FILE_INFO, GlobalConstants.REQUESTER_ID, fullData.Length, fullData);
            fileCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(fileCommand);

            LogWriter.Write(LogWriter.Level.Information, "OUT: BSTConfiguraionHandler - UploadCustomMissionRelatedConfigFileToBST (...)");
        }

        /// <summary>
        /// This function encodes the Operations and Writes the file to BST.
        /// </summary>
        private void WriteMissionFile()
        {
            // Concatenates the encoded bytes of every operation in list order and writes them as
            // the mission file. When the list is empty, it sends the erase-specific-file index
            // with a fixed two-byte value instead of an empty write.
            LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfiguraionHandler - WriteMissionFile");

            BluetoothCommunicationClient client = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;
            MemoryStream commandStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(commandStream);

            foreach (MissionOperation missionOperation in _lstDefinedMissionOperations)
            {
                writer.Write(missionOperation.GetBytes());
            }

            byte[] missionContent = commandStream.ToArray();

            if (missionContent.Length != 0)
            {
                WriteFile writeFile = new WriteFile(BSTConstants.BST_MISSION_ID, GlobalConstants.REQUESTER_ID, missionContent.Length, missionContent);
                writeFile.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
                client.ExecuteCommand(writeFile);
            }
            else
            {
                WriteIndex writeIndex = new WriteIndex(BSTConstants.BST_ID, BSTConstants.INDEX_ERASE_SPECIFIC_FILE, 2, new Byte[2] { 0xFF, 0xFE });
                writeIndex.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
                client.ExecuteCommand(writeIndex);
            }

            // The writer and stream are closed only after the device command, so an exception from
            // ExecuteCommand skips these closes.
            writer.Close();
            commandStream.Close();
            LogWriter.Write(LogWriter.Level.Information, "OUT: BSTConfiguraionHandler - WriteMissionFile");
        }

        /// <summary>
        /// The caller's list object becomes the internal list itself, so later changes made through
        /// either reference affect both. The duplicate-key list is not rebuilt here.
        /// </summary>
        public void WriteMissionFile(List<MissionOperation> lstMissionOrder)
        {
            // Clear the Current List
            _lstDefinedMissionOperations.Clear();

            // Assign the new List from Mission Operation Page.
            _lstDefinedMissionOperations = lstMissionOrder;
            // Clear ran on the previous list object first, so a read-only view returned earlier by
            // BSTMissionOperations is now empty.
            WriteMissionFile();
        }

        /// <summary>
        /// Uploads a prepared binary mission file after its supporting files. Supporting files must
        /// be named name.kind.XXXX, where XXXX is four hex digits giving the file ID:
        /// "pump.config.00A3" uploads as CONFIG with ID 0x00A3, which is 163. A missing or empty
        /// mission file uploads nothing, not even the supporting files.
        /// </summary>
        public void WriteMissionFile(string binaryCustomMissionFilePath, string[] SupportedFilesPath)
        {
            LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfiguraionHandler - WriteMissionFile (...)");

            if (File.Exists(binaryCustomMissionFilePath))
            {
                BluetoothCommunicationClient client = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;
                byte[] uploadContent = File.ReadAllBytes(binaryCustomMissionFilePath);

                if (uploadContent.Length != 0)
                {
                    //Upload supported config and firmare files
                    if (SupportedFilesPath != null && SupportedFilesPath.Length > 0)
                    {
                        foreach (string filePath in SupportedFilesPath)
                        {
                            if (File.Exists(filePath))
                            {
                                // Exactly three dot-separated parts are required, so
                                // "a.b.config.0001" is rejected as invalid.
                                string[] fileNameTokens = Path.GetFileName(filePath).Split('.');

                                if (fileNameTokens.Length == 3 && fileNameTokens[2].Length == 4 && HexEncoding.InHexFormat(fileNameTokens[2]))
                                {
                                        //Following parsing of string to unsigned short will never happen to fail as already we have assured that its the hex string using 'InHexFormat()' method
                                        UInt16 fileID = UInt16.Parse(fileNameTokens[2], System.Globalization.NumberStyles.HexNumber);

                                        // A correctly shaped name whose kind is neither "config"
                                        // nor "firmware", compared case-insensitively, is skipped
                                        // without a warning.
                                        try
                                        {
                                            if (string.Compare(fileNameTokens[1], "config", true) == 0)
                                            {
                                                UploadCustomMissionRelatedConfigFileToBST(filePath, fileID, BSTPacketType.CONFIG);
                                            }
                                            else if (string.Compare(fileNameTokens[1], "firmware", true) == 0)
                                            {
                                                UploadCustomMissionRelatedFirmwareFileToBST(filePath, fileID, BSTPacketType.FIRMWARE_LANGUAGE);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // The failure is logged and rethrown, which stops the
                                            // remaining supporting files and the mission upload.
                                            LogWriter.Write(LogWriter.Level.Warning, string.Format(CommonAppResources.CUSTOM_MISSION_SUPPORT_FILE_UPLOAD_FAILED, filePath));
                                            throw ex;
                                        }
                                }
                                else
                                {
                                    // Supporting paths that do not exist are skipped silently;
                                    // only badly shaped names reach this warning.
                                    LogWriter.Write(LogWriter.Level.Warning, string.Format(CommonAppResources.CUSTOM_MISSION_SUPPORT_FILE_INVALID, filePath));
                                }
                            }
                        }
                    }

                    //Upload mission.bst to BST
                    WriteFile writeCommand = new WriteFile(BSTConstants.BST_MISSION_ID, GlobalConstants.REQUESTER_ID, uploadContent.Length, uploadContent);
                    // Because a supporting upload failure throws before reaching this point, the
                    // mission file is written only after every supporting file was uploaded.
                    writeCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
                    client.ExecuteCommand(writeCommand);
                }
            }

            LogWriter.Write(LogWriter.Level.Information, "OUT: BSTConfiguraionHandler - WriteMissionFile (...)");
        }

        /// <summary>
        /// This function removes the defined operation from the list and rewrites the file to BST.
        /// </summary>
        /// <param name="missionOperation">Operation to remove.</param>
        /// <param name="newMissionOperation">Key of the operation replacing it.</param>
        /// <param name="passwordChanged">Whether the password was changed.</param>
        public void RemoveOperation(MissionOperation missionOperation, string newMissionOperation, bool passwordChanged)
        {
            // Looks up the operation's position first, then may return early. Otherwise it deletes
            // the files referenced by the operation's commands, drops its duplicate key, removes
            // it from the list and rewrites the mission file.
            LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfiguraionHandler - RemoveOperation (...)");

            // The position is stored in a field so that AddOperation can reinsert a replacement at
            // the same slot.
            indexOfMission=0;

            // Matching uses Equals. If nothing matches, the index ends at Count and RemoveAt below
            // throws ArgumentOutOfRangeException.
            foreach (MissionOperation mission in _lstDefinedMissionOperations)             
            {
                if (mission.Equals(missionOperation))
                {
                    break;
                }
                indexOfMission++;
            }

            // When the replacement key already exists and the password is unchanged, nothing is
            // removed, though indexOfMission has already been updated.
            if (missionOperation.ActuatorTypes != null)
            {
                if (_definedMissionIDSerialNumberCombinations.Contains(newMissionOperation) && !passwordChanged)
                {
                    return;
                }
            }
            else
            {
                if (_definedMissionIDSerialNumberCombinations.Contains(newMissionOperation) && !passwordChanged)
                {
                    return;
                }
            }

            // Deleted file IDs stay in lstUsedFileIDsInBST, so they are still avoided by random ID
            // choices.
            foreach (MissionCommand command in missionOperation.Commands)
            {
                if (command is UpdateFirmware)
                {
                    DeleteMissionRelatedFileFromBST(((UpdateFirmware)command).FileID);
                }
                else if (command is WriteFileToObjectID)
                {
                    DeleteMissionRelatedFileFromBST(((WriteFileToObjectID)command).FileID);
                }

            }

            // The key is rebuilt from the first command as a StartOperation. If that command is
            // another type, the as-cast gives null and reading SerialNumber throws
            // NullReferenceException.
            if (missionOperation.ActuatorTypes != null)
            {
                String missionKey = string.Format(missionOperation.OperationID.ToString() + ((missionOperation.Commands[0] as StartOperation)).SerialNumber + CustomBitConverter.ToString(missionOperation.ActuatorTypes));
                _definedMissionIDSerialNumberCombinations.Remove(missionKey);
            }
            else
            {
                String missionKey = string.Format(missionOperation.OperationID.ToString() + ((missionOperation.Commands[0] as StartOperation)).SerialNumber);
                _definedMissionIDSerialNumberCombinations.Remove(missionKey);
            }

  
            _lstDefinedMissionOperations.RemoveAt(indexOfMission);
            // If this removed the last operation, WriteMissionFile sends the erase index instead
            // of writing a file.
            WriteMissionFile();

            LogWriter.Write(LogWriter.Level.Information, "OUT: BSTConfiguraionHandler - RemoveOperation (...)");
        }

        /// <summary>
        /// This function uploads the firmware file and returns the FileTransferID
        /// </summary>
        /// <param name="strFilePath">File path.</param>
        /// <returns>FileTransferID</returns>
        private UInt16 UploadMissionRelatedFirmwareFileToBST(string strFilePath, Byte[] arrActuatorTypes, BSTPacketType packetType)
        {
            // Uses the same random-ID scheme as the config upload, but sends the file's bytes
            // unchanged rather than extracted configuration data.
            LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfiguraionHandler - UploadMissionRelatedFirmwareFileToBST (...)");
            
            Random random = new Random();
            UInt16 fileID = ((UInt16)random.Next(1, 100));
            
            while (lstUsedFileIDsInBST.Contains(fileID))
            {
                fileID = ((UInt16)random.Next(1, 100));
            }
            lstUsedFileIDsInBST.Add(fileID);

            byte[] fullData = File.ReadAllBytes(strFilePath);
            WriteObject objectCommand;
            WriteFile fileCommand;

            BluetoothCommunicationClient client = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;

            BSTFileHeader fileHeader = new BSTFileHeader
            {
                usIdentifier = fileID,
                bytePacketType = (byte)packetType,
                uiDataLength = (UInt32)fullData.Length,
                arrDeviceTypes = arrActuatorTypes,
                byteNumActuatorTypes = arrActuatorTypes == null ? (byte)0x00 : (byte)arrActuatorTypes.Length
            };

            byte[] headerData = fileHeader.GetBytes();

            objectCommand = new WriteObject(BSTConstants.BST_HEADER_INFO, GlobalConstants.REQUESTER_ID, headerData.Length, headerData);
            objectCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(objectCommand);

            fileCommand = new WriteFile(BSTConstants.BST_FILE_INFO, GlobalConstants.REQUESTER_ID, fullData.Length, fullData);
            fileCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(fileCommand);

            LogWriter.Write(LogWriter.Level.Information, "OUT: BSTConfiguraionHandler - UploadMissionRelatedFirmwareFileToBST (...)");
            return fileID;
        }

        /// <summary>
        /// This function uploads the language file and returns the FileTransferID
        /// </summary>
        /// <param name="strFilePath">File path.</param>
        /// <returns>FileTransferID</returns>
        private UInt16 UploadMissionRelatedLanguageFileToBST(string strFilePath, Byte[] arrActuatorTypes, BSTPacketType packetType)
        {
            // Follows the same steps as the firmware upload; only the log text differs, and the
            // packet type comes from the caller.
            LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfiguraionHandler - UploadMissionRelatedLanguageFileToBST (...)");

            Random random = new Random();
            UInt16 fileID = ((UInt16)random.Next(1, 100));

            while (lstUsedFileIDsInBST.Contains(fileID))
            {
                fileID = ((UInt16)random.Next(1, 100));
            }
            lstUsedFileIDsInBST.Add(fileID);

            byte[] fullData = File.ReadAllBytes(strFilePath);

            BluetoothCommunicationClient client = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;

            BSTFileHeader fileHeader = new BSTFileHeader
            {
                usIdentifier = fileID,
                bytePacketType = (byte)packetType,
                uiDataLength = (UInt32)fullData.Length,
                arrDeviceTypes = arrActuatorTypes,
                byteNumActuatorTypes = arrActuatorTypes == null ? (byte)0x00 : (byte)arrActuatorTypes.Length
            };

            byte[] headerData = fileHeader.GetBytes();

            WriteObject objectCommand = new WriteObject(BSTConstants.BST_HEADER_INFO, GlobalConstants.REQUESTER_ID, headerData.Length, headerData);
            objectCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(objectCommand);

            WriteFile fileCommand = new WriteFile(BSTConstants.BST_FILE_INFO, GlobalConstants.REQUESTER_ID, fullData.Length, fullData);
            fileCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(fileCommand);

            LogWriter.Write(LogWriter.Level.Information, "OUT: BSTConfiguraionHandler - UploadMissionRelatedLanguageFileToBST (...)");
            return fileID;
        }

        /// <summary>
        /// The file ID comes from the file name, is not recorded in lstUsedFileIDsInBST, and the
        /// header carries no device types.
        /// </summary>
        private void UploadCustomMissionRelatedFirmwareFileToBST(string strFilePath, UInt16 fileID, BSTPacketType packetType)
        {
            LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfiguraionHandler - UploadCustomMissionRelatedFirmwareFileToBST (...)");

            byte[] fullData = File.ReadAllBytes(strFilePath);

            BluetoothCommunicationClient client = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;

            BSTFileHeader fileHeader = new BSTFileHeader
            {
                usIdentifier = fileID,
                bytePacketType = (byte)packetType,
                uiDataLength = (UInt32)fullData.Length,
                arrDeviceTypes = null,
                byteNumActuatorTypes = 0x00
            };

            byte[] headerData = fileHeader.GetBytes();

            WriteObject objectCommand = new WriteObject(BSTConstants.BST_HEADER_INFO, GlobalConstants.REQUESTER_ID, headerData.Length, headerData);
            objectCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(objectCommand);

            WriteFile fileCommand = new WriteFile(BSTConstants.BST_FILE_INFO, GlobalConstants.REQUESTER_ID, fullData.Length, fullData);
            fileCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(fileCommand);

            LogWriter.Write(LogWriter.Level.Information, "OUT: BSTConfiguraionHandler - UploadCustomMissionRelatedFirmwareFileToBST (...)");
        }

        /// <summary>
        /// The erase request carries the file ID as two bytes from CustomBitConverter.GetBytes.
        /// </summary>
        private void DeleteMissionRelatedFileFromBST(UInt16 fileID)
        {
            BluetoothCommunicationClient client = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;
            WriteIndex writeIndexCommand = new WriteIndex(BSTConstants.BST_ID, BSTConstants.INDEX_ERASE_SPECIFIC_FILE, 2, CustomBitConverter.GetBytes(fileID));
            writeIndexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(writeIndexCommand);
        }

        /// <summary>
        /// This function calculates the file CRC for the file specified
        /// </summary>
        /// <param name="strFilePath">File Path</param>
        /// <returns>Calculated CRC</returns>
        private UInt16 CalculateFileCRC(string strFilePath)
        {
            // The checksum covers the whole file exactly as read from disk, matching the bytes the
            // firmware and language uploads send.
            return CustomBitConverter.ToUInt16(this.GetChecksumBytes(File.ReadAllBytes(strFilePath)), 0);
        }
        
        /// <summary>
        /// method Generates Modbus CRC
        /// </summary>
        /// <param name="writeDataArray"></param>
        /// <returns></returns>
        private byte[] GetChecksumBytes(byte[] writeDataArray)
        {
            // The CRC covers the full array. BitConverter.GetBytes uses the machine's byte order,
            // and callers read the result back with CustomBitConverter.ToUInt16.
            UInt16 crc = (UInt16)new Dorrero.InsightII.CommunicationManager.Commands.CRC_Modbus().CRC16(writeDataArray, writeDataArray.Length);

            return BitConverter.GetBytes(crc);
        }
        #region Internal Functions

        /// <summary>
        /// Indexer for accessing BST Device Meta data
        /// </summary>
        /// <param name="deviceType"></param>
        /// <returns></returns>
        public BSTConfigMetaData this[byte deviceType]
        {
            // Unknown device types return null instead of throwing. ReadBSTFileHeaders only uses
            // the indexer after creating the entry.
            get
            {
                LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfigurationHandler - Indexer");

                BSTConfigMetaData bstConfigMetaData = null;
                _bstMetaDataMap.TryGetValue(deviceType, out bstConfigMetaData);

                LogWriter.Write(LogWriter.Level.Information, "Out: BSTConfigurationHandler - Indexer");

                return bstConfigMetaData;
            }
        }

        /// <summary>
        /// Performs the same read as the start of ReadBSTFileHeaders but returns the raw tick count
        /// without converting it to seconds.
        /// </summary>
        public UInt32 GetBstTimeStamp()
        {

            BluetoothCommunicationClient client = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;
            ReadIndex cmd = new ReadIndex(BSTConstants.DEVICETICK_OBJECTID, 5, 0);
            cmd.OnCmdCompleteEventHandler += new OnCmdComplete(command_OnCmdCompleteEventHandler);
            client.ExecuteCommand(cmd);
            return CustomBitConverter.ToUInt32(cmd.IndexData, 0);
        }
        /// <summary>
        /// Function to add BST Meta data
        /// </summary>
        /// <param name="bstConfigMetaData"></param>
        internal void AddBSTConfigMetaData(BSTConfigMetaData bstConfigMetaData)
        {
            // Appends to the list and sets the map entry by device type. Adding the same type
            // twice leaves two list entries while the map keeps only the latest one.
            LogWriter.Write(LogWriter.Level.Information, "IN: BSTConfigurationHandler - AddBSTConfigMetaData");

            _bstMetaDataConfigList.Add(bstConfigMetaData);
            _bstMetaDataMap[bstConfigMetaData.DeviceType] = bstConfigMetaData;

            LogWriter.Write(LogWriter.Level.Information, "Out: BSTConfigurationHandler - AddBSTConfigMetaData");

        }

        #endregion
    }
}
