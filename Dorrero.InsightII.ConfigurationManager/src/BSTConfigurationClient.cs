/*
 * Reads configuration and data-logger files stored on a BST through a Bluetooth communication
 * client, and writes configuration files back through the current communication client. Each read
 * from the device selects one stored file with a WriteIndex command that carries the file's 2-byte
 * unique ID. It then reads the fixed header object and file object, so the select must come before
 * the reads. Every command registers Command_OnCmdCompleteEventHandler, which turns non-success
 * results into CommandFailedException, and each public member wraps those in its own exception
 * type. The configuration provider and the available asset list are built on first use and cached
 * in fields, and later calls return the cached values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.CommunicationManager.Commands;
using Dorrero.InsightII.Schema.ADFSchema;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.Interfaces;
using Dorrero.Resources;

namespace Dorrero.InsightII.ConfigurationManager
{
    /// <summary>
    /// Serves BST content through IConfigurationClient; a number of interface members here throw
    /// NotImplementedException or return null, so only reading, saving, uploading, removing and
    /// data-log access do real work.
    /// </summary>
    public class BSTConfigurationClient : ConfigClient, IConfigurationClient
    {
        /// <summary>
        /// Requester ID sent with every WriteFile upload; the read commands in Configurations and
        /// GetDataLoggerConfig pass GlobalConstants.REQUESTER_ID directly instead of this field.
        /// </summary>
        private byte[] REQUESTERID = GlobalConstants.REQUESTER_ID;
        /// <summary>
        /// Resolved once per instance; the upload methods send through its CommunicationClient,
        /// while the reads and Remove fetch the client from the singleton again and cast it to
        /// BluetoothCommunicationClient.
        /// </summary>
        private CommunicationManagerSingleton commManager = CommunicationManagerSingleton.Instance;
        private ConfigurationHeader _configHeader;
        /// <summary>
        /// Cache filled by the Configurations getter; it stays null until a read builds it, is set
        /// back to null when a CONFIG file returns no data, and is what SaveConfiguration writes
        /// out.
        /// </summary>
        private ConfigDataProvider _configDataProvider;
        /// <summary>
        /// Cache for GetAvaliableAssetIDs(ADFMetaData); once set, it is returned for every later
        /// call whatever ADF is passed.
        /// </summary>
        private List<UInt16> _availableAssetIDs;

        /// <summary>
        /// File list of the BST; every device operation in this class walks BSTFiles and uses each
        /// entry's unique file ID to select that file on the device.
        /// </summary>
        public BSTFileInfo BSTFileInfo { get; private set; }

        /// <summary>
        /// Both arguments are required; configHeader supplies the DeviceType and SWVersion stamped
        /// onto the configuration provider and is what GetConfigHeader returns.
        /// </summary>
        public BSTConfigurationClient(BSTFileInfo bstFileInfo, ConfigurationHeader configHeader)
        {
            if (bstFileInfo == null)
            {
                throw new ArgumentNullException("bstFileInfo");
            }
            if (configHeader == null)
            {
                throw new ArgumentNullException("configHeader");
            }
            this.BSTFileInfo = bstFileInfo;
            _configHeader = configHeader;
        }

        public void executeActionCommand(Byte[] objectID, Byte indexID, Byte indexLength, Byte[] indexData)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <returns>
        /// ConfigDataProvider
        /// </returns>
        /// <exception cref="System.Exception"></exception>
        public ConfigDataProvider Configurations
        {
            // For each CONFIG entry in BSTFiles, the getter selects the file, reads the header and
            // file objects, and merges the file data into one provider under the entry's actuator
            // file ID. A CONFIG entry with no file data, or no CONFIG entry at all, ends in
            // ConfigProviderCreationFailedException.
            get
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.DebugFine, "IN: BSTConfigurationClient - GetConfigurations()");

                    // Only an access that finds the cache empty talks to the device; once the
                    // provider is built, it is returned with no commands sent.
                    if (_configDataProvider == null)
                    {
                        // The cast yields null when the current client is not a
                        // BluetoothCommunicationClient, and the call that follows then fails into
                        // the general catch below.
                        BluetoothCommunicationClient btClient = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;

                        foreach (BSTFile bstFile in BSTFileInfo.BSTFiles)
                        {
                            // Entries of other types are skipped; several CONFIG entries all feed
                            // the same provider.
                            if (bstFile._bstFileType == BSTFileType.CONFIG)
                            {
                                // Selecting by unique file ID comes first because the header and
                                // file reads below name no file of their own, only the fixed
                                // BST_HEADER_INFO and BST_FILE_INFO objects.
                                byte[] data = CustomBitConverter.GetBytes(bstFile._uniqueFileID);
                                WriteIndex writeIndex = new WriteIndex(BSTConstants.BST_ID, BSTConstants.INDEX_SELECT_SPECIFIC_FILE, 2, data);
                                writeIndex.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                                btClient.ExecuteCommand(writeIndex);

                                ReadObject readObject = new ReadObject(BSTConstants.BST_HEADER_INFO, GlobalConstants.REQUESTER_ID,0);
                                readObject.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                                btClient.ExecuteCommand(readObject);

                                ReadFile readFile = new ReadFile(BSTConstants.BST_FILE_INFO, GlobalConstants.REQUESTER_ID, 0);
                                readFile.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                                btClient.ExecuteCommand(readFile);

                                // FileData is checked straight after ExecuteCommand, so the read
                                // result must already be filled in when that call returns.
                                if (readFile.FileData != null)
                                {
                                    // Created only for the first CONFIG file with data; later
                                    // files are merged into the same instance through the ref
                                    // parameter.
                                    if (_configDataProvider == null)
                                    {
                                        _configDataProvider = new ConfigDataProvider();
                                    }
                                    // These are set on every pass, so the provider carries
                                    // configHeader's DeviceType and SWVersion, not values from the
                                    // files.
                                    _configDataProvider.DeviceType = _configHeader.DeviceType;
                                    _configDataProvider.SWVersion = _configHeader.SwVersion;

                                    // The content is keyed by the entry's 2-byte actuator file ID,
                                    // which is separate from the unique ID used to select the file
                                    // on the BST.
                                    CreateConfigDataProvider(ref _configDataProvider, CustomBitConverter.GetBytes(bstFile._actuatorFileID), readFile.FileData);
                                }
                                else
                                {
                                    // Clearing the cache before throwing means this failure leaves
                                    // nothing cached, so the next access starts again from the
                                    // first file.
                                    _configDataProvider = null;
                                    var errorMsg = string.Format("No configuration data can be retrieved from FileID {0}", bstFile._actuatorFileID.ToString());
                                    LogWriter.Write(LogWriter.Level.Warning, errorMsg);
                                    throw new ConfigProviderCreationFailedException(CommonAppResources.NO_CONFIG_FILES_IN_BST);
                                }
                            }
                        }

                        // Reached with null only when BSTFiles holds no CONFIG entry, since a
                        // CONFIG entry without data has already thrown above.
                        if (_configDataProvider == null)
                        {
                            throw new ConfigProviderCreationFailedException(string.Format(CommonAppResources.CONFIG_CREATION_FAILED, CommonAppResources.BST_NO_CONFIG));
                        }
                    }

                    return _configDataProvider;
                }
                catch (ConfigProviderCreationFailedException)
                {
                    // Exceptions already of this type pass through unchanged; command creation and
                    // command result failures are logged and wrapped with CONFIG_CREATION_FAILED,
                    // and anything else is logged and wrapped in a general Exception.
                    throw;
                }
                catch (CommandCreationFailedException ex)
                {
                    LogWriter.Write(LogWriter.Level.Error, ex.Message);
                    throw new ConfigProviderCreationFailedException(string.Format(CommonAppResources.CONFIG_CREATION_FAILED, ex.Message), ex);
                }
                catch (CommandFailedException ex)
                {
                    LogWriter.Write(LogWriter.Level.Error, ex.Message);
                    throw new ConfigProviderCreationFailedException(string.Format(CommonAppResources.CONFIG_CREATION_FAILED, ex.Message), ex);
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    throw new Exception("Configurations can't be retrieved from the BST", ex);
                }
                finally { LogWriter.Write(LogWriter.Level.DebugFine, "OUT: BSTConfigurationClient - GetConfigurations()"); }
            }
        }

        public byte[] GetRawIQ2Configurations(String uniqueIQ2FileId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Finds BST entries whose actuator file ID equals dataLoggerFileID, reads each one's
        /// header, file and the device tick counter, and builds a data-log provider whose creation
        /// time is worked out from those counters. If several entries match, each is read and the
        /// provider from the last one is kept. If none match,
        /// DataLogProviderCreationFailedException is thrown.
        /// </summary>
        public DataLoggerDataProvider GetDataLoggerConfig(UInt16 dataLoggerFileID, ushort assetID)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.DebugFine, "IN: BSTConfigurationClient - GetDataLoggerConfig(...)");

                DataLoggerDataProvider dataLoggerDataProvider = null;
                foreach (BSTFile bstFile in BSTFileInfo.BSTFiles)
                {
                    if (bstFile._actuatorFileID == dataLoggerFileID)
                    {

                        try
                        {
                            // Same select, header, file sequence as in Configurations, with the
                            // same null result from the cast for a non-Bluetooth client.
                            BluetoothCommunicationClient btClient = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;

                            byte[] data = CustomBitConverter.GetBytes(bstFile._uniqueFileID);
                            WriteIndex writeIndex = new WriteIndex(BSTConstants.BST_ID, BSTConstants.INDEX_SELECT_SPECIFIC_FILE, 2, data);
                            writeIndex.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                            btClient.ExecuteCommand(writeIndex);

                            ReadObject readObject = new ReadObject(BSTConstants.BST_HEADER_INFO, GlobalConstants.REQUESTER_ID,0);
                            readObject.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                            btClient.ExecuteCommand(readObject);

                            UInt32 datalogCreationTimeStampDiff = 0;
                            // Unlike the configuration path, the header is required here because
                            // its timestamps drive both values passed to the provider.
                            if (readObject.ObjectData == null)
                            {
                                throw new DataLogProviderCreationFailedException(CommonAppResources.DATA_LOG_HEADER_NOT_FOUND);
                            }

                            var bstFileHeader = ParseBSTHeader(readObject.ObjectData);

                            ReadFile readFile = new ReadFile(BSTConstants.BST_FILE_INFO, GlobalConstants.REQUESTER_ID, 0);
                            readFile.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                            btClient.ExecuteCommand(readFile);

                            // Reads the device's current tick counter; the first 4 bytes of
                            // IndexData are taken as a UInt32 below.
                            ReadIndex readIndex = new ReadIndex(BSTConstants.DEVICETICK_OBJECTID, 5, 0);
                            readIndex.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                            btClient.ExecuteCommand(readIndex);


                            UInt32 currentDeviceTicks = CustomBitConverter.ToUInt32(readIndex.IndexData, 0);

                            // Both counters are divided by 4 with integer division before being
                            // combined with the double seconds value. With now at S seconds since
                            // DateTime.MinValue, currentDeviceTicks 4002 and write timestamp 1201,
                            // this gives S - 1000 + 300 = S - 700, so the remainders 2 and 1 are
                            // dropped.
                            var datalogCreationTimeStamp = TimeSpan.FromTicks(DateTime.Now.Ticks).TotalSeconds - currentDeviceTicks / 4
                                                           + bstFileHeader.uiBTSTFileWriteTimestamp / 4;


                            // UInt32 arithmetic: write 900, BST connection 400 and main board
                            // connection 50 give 900 - 400 + 50 = 550. A write timestamp below the
                            // BST connection timestamp wraps around in the default unchecked
                            // context instead of going negative.
                            datalogCreationTimeStampDiff = bstFileHeader.uiBTSTFileWriteTimestamp -
                                                            bstFileHeader.uiBTSTConnectionTimestamp +
                                                            bstFileHeader.uiMainBoardConnectionTimestamp;

                            // IDs are passed in their 2-byte forms, and the seconds value is
                            // turned back into DateTime ticks. That is the reverse of the
                            // DateTime.Now.Ticks to seconds step above, so the result lands on the
                            // same calendar scale as local now.
                            dataLoggerDataProvider = CreateDataLoggerDataProvider(CustomBitConverter.GetBytes(dataLoggerFileID),
                                                                            CustomBitConverter.GetBytes((ushort)assetID),
                                                                            datalogCreationTimeStampDiff, new DateTime((long)(datalogCreationTimeStamp * TimeSpan.TicksPerSecond)),
                                                                            readFile.FileData);
                        }
                        catch (DataLogProviderCreationFailedException)
                        {
                            throw;
                        }
                        catch (CommandCreationFailedException ex)
                        {
                            LogWriter.Write(LogWriter.Level.Error, ex.Message);
                            throw new DataLogProviderCreationFailedException(string.Format(CommonAppResources.DATA_LOG_CREATION_FAILED, ex.Message), ex);
                        }
                        catch (CommandFailedException ex)
                        {
                            LogWriter.Write(LogWriter.Level.Error, ex.Message);
                            throw new DataLogProviderCreationFailedException(string.Format(CommonAppResources.DATA_LOG_CREATION_FAILED, ex.Message), ex);
                        }
                        catch (Exception ex)
                        {
                            LogWriter.Write(LogWriter.Level.Error, ex.Message);
                            throw new Exception("Datalogs can't be retrieved from the BST", ex);
                        }
                    }
                }

                // Null here means no BST entry had dataLoggerFileID as its actuator file ID.
                if (dataLoggerDataProvider == null)
                {
                    throw new DataLogProviderCreationFailedException(string.Format(CommonAppResources.DATA_LOG_CREATION_FAILED, CommonAppResources.BST_NO_DATALOG));
                }

                // Recorded under assetID in _assetIDToDataLoggerMap before returning.
                _assetIDToDataLoggerMap[assetID] = dataLoggerDataProvider;

                return dataLoggerDataProvider;
            }
            finally { LogWriter.Write(LogWriter.Level.DebugFine, "OUT: BSTConfigurationClient - GetDataLoggerConfig(...)"); }
        }

        /// <summary>
        /// The header starts with 4 bytes and then one more byte that are consumed and not stored.
        /// Each field after that is preceded by a flag byte and is read only when the flag is
        /// nonzero; otherwise the field keeps its default and no bytes are consumed for it. Running
        /// out of data on a flag read makes BinaryReader throw EndOfStreamException.
        /// </summary>
        private BSTFileHeader ParseBSTHeader(byte[] bytesHeaderData)
        {
            var bstFileHeaderData = new BSTFileHeader();

            #region Parsing BST File Header
            MemoryStream stream = new MemoryStream(bytesHeaderData);
            BinaryReader receivedReader = new BinaryReader(stream);
            receivedReader.ReadBytes(4);

            receivedReader.ReadByte();

            if (receivedReader.ReadByte() > 0)
            {
                bstFileHeaderData.usIdentifier = CustomBitConverter.ToUInt16(receivedReader.ReadBytes(2), 0);
            }

            if (receivedReader.ReadByte() > 0)
            {
                bstFileHeaderData.byteNumActuatorTypes = receivedReader.ReadByte();
            }

            if (receivedReader.ReadByte() > 0)
            {
                // The array is sized from byteNumActuatorTypes, so that count must be flagged and
                // read first; if it was not, the count is 0 and an empty array results.
                bstFileHeaderData.arrDeviceTypes = new byte[bstFileHeaderData.byteNumActuatorTypes];
                Array.Copy(receivedReader.ReadBytes(bstFileHeaderData.byteNumActuatorTypes), bstFileHeaderData.arrDeviceTypes, bstFileHeaderData.byteNumActuatorTypes);
            }

            if (receivedReader.ReadByte() > 0)
            {
                bstFileHeaderData.byteDirection = receivedReader.ReadByte();
            }

            if (receivedReader.ReadByte() > 0)
            {
                // This and the other two UInt32 timestamps feed the creation-time arithmetic in
                // GetDataLoggerConfig; an unflagged timestamp stays 0 there.
                bstFileHeaderData.uiBTSTFileWriteTimestamp = CustomBitConverter.ToUInt32(receivedReader.ReadBytes(4), 0);
            }

            if (receivedReader.ReadByte() > 0)
            {
                bstFileHeaderData.uiMainBoardConnectionTimestamp = CustomBitConverter.ToUInt32(receivedReader.ReadBytes(4), 0);
            }

            if (receivedReader.ReadByte() > 0)
            {
                bstFileHeaderData.bytePacketType = receivedReader.ReadByte();
            }

            // Consumed without being stored, which keeps the flags that follow aligned.
            receivedReader.ReadByte();

            if (receivedReader.ReadByte() > 0)
            {
                bstFileHeaderData.uiDataLength = CustomBitConverter.ToUInt32(receivedReader.ReadBytes(4), 0);
            }

            if (receivedReader.ReadByte() > 0)
            {
                bstFileHeaderData.byteSoftwareVersionLength = receivedReader.ReadByte();
            }

            if (receivedReader.ReadByte() > 0)
            {
                // The string length comes from byteSoftwareVersionLength, which therefore has to
                // be flagged before this field.
                var configVersion = Encoding.ASCII.GetString(receivedReader.ReadBytes(bstFileHeaderData.byteSoftwareVersionLength),
                                                    0,
                                                    bstFileHeaderData.byteSoftwareVersionLength);
                bstFileHeaderData.byteSoftwareVersion = 0;
                // Characters 2 to 4 are parsed as a byte: "x042" gives 42. Non-digits or a value
                // above 255 make TryParse fail and leave 0, and a string shorter than 4 characters
                // makes Substring throw ArgumentOutOfRangeException.
                Byte.TryParse(configVersion.Substring(1, 3), out bstFileHeaderData.byteSoftwareVersion);
            }

            if (receivedReader.ReadByte() > 0)
            {
                bstFileHeaderData.byteActuatorSerialNumLength = receivedReader.ReadByte();
            }

            if (receivedReader.ReadByte() > 0)
            {
                // The length comes from byteActuatorSerialNumLength; if that was unflagged the
                // length is 0 and the serial number is an empty string, and if fewer bytes remain
                // than the length, GetString throws.
                bstFileHeaderData.ActuatorSerialNum = Encoding.ASCII.GetString(receivedReader.ReadBytes(bstFileHeaderData.byteActuatorSerialNumLength),
                                                    0,
                                                    bstFileHeaderData.byteActuatorSerialNumLength);
            }

            if (receivedReader.ReadByte() > 0)
            {
                bstFileHeaderData.uiBTSTConnectionTimestamp = CustomBitConverter.ToUInt32(receivedReader.ReadBytes(4), 0);
            }

            if (receivedReader.ReadByte() > 0)
            {
                bstFileHeaderData.uiBTSTMissionStartTimestamp = CustomBitConverter.ToUInt32(receivedReader.ReadBytes(4), 0);
            }

            if (receivedReader.ReadByte() > 0)
            {
                bstFileHeaderData.usActuatorFileID = CustomBitConverter.ToUInt16(receivedReader.ReadBytes(2), 0);
            }
            receivedReader.Close();
            stream.Close();

            #endregion Parsing BST File Header

            return bstFileHeaderData;
        }

        public void UpdateConfiguration(ReadOnlyCollection<IndexMetaData> indexCollection)
        {
            throw new NotImplementedException("BST configurations are opened in read-only mode and cannot be edited.");
        }

        /// <summary>
        /// Saves whatever _configDataProvider currently holds through the inherited overload;
        /// Configurations is not read here, so nothing is fetched from the device.
        /// </summary>
        public void SaveConfiguration(string saveFileName)
        {
            // An empty name is rejected as well as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(saveFileName))
            {
                throw new ArgumentNullException("saveFileName");
            }
            try
            {
                LogWriter.Write(LogWriter.Level.DebugFine, "IN: BSTConfigurationClient - SaveConfiguration(...)");

                SaveConfiguration(_configDataProvider, saveFileName);
            }
            catch (UnauthorizedAccessException ex)
            {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw new Exception("Error while saving BST configurations to file.", ex);
            }
            finally { LogWriter.Write(LogWriter.Level.DebugFine, "OUT: BSTConfigurationClient - SaveConfiguration(...)"); }
        }

        /// <summary>
        /// Uploads only the raw configuration files that belong to the selected assets according to
        /// the ADF, and writes each one under its own file ID.
        /// </summary>
        public void UploadConfiguration(ConfigDataProvider configDataProvider, Dictionary<ushort, Dictionary<ushort, List<ushort>>> readOnly_Dynamic_File_Object_Index, ReadOnlyCollection<ushort> selectedAssetIDs, Dorrero.InsightII.Interfaces.ADFMetaData adfMetadata)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.DebugFine, "IN: OnlineConfigurationClient - UploadConfiguration(...)");

                if (configDataProvider == null)
                {
                    throw new ArgumentNullException("configDataProvider");
                }

                // readOnly_Dynamic_File_Object_Index goes to the provider, which decides which raw
                // bytes each file ID yields.
                Dictionary<ushort, byte[]> rawConfigs = configDataProvider.GetRawConfigurations(readOnly_Dynamic_File_Object_Index);

                byte[] requesterID = REQUESTERID;

                // Empty when adfMetadata is null, in which case the loop writes nothing.
                List<ushort> availableFileIDs = GetAvaliableFileIDs(adfMetadata, selectedAssetIDs);
                foreach (var keyValue in rawConfigs)
                {
                    var fileID = keyValue.Key;
                    if (availableFileIDs.Contains(fileID))
                    {
                        var rawConfiguration = rawConfigs[fileID];

                        // Each WriteFile carries the file ID as 2 bytes, the requester ID, and the
                        // length and content of the raw bytes.
                        var writeFileCmd = new WriteFile(CustomBitConverter.GetBytes(fileID), requesterID, rawConfiguration.Length, rawConfiguration);
                        writeFileCmd.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                        // Sent through whatever client the singleton holds, with no Bluetooth
                        // cast, unlike the reads.
                        commManager.CommunicationClient.ExecuteCommand(writeFileCmd);
                     }
                }
            }
            catch (OnlineActuatorUploadFailedException)
            {
                throw;
            }
            catch (CommandCreationFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_FAILED + ex.Message, ex);
            }
            catch (CommandFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_FAILED + ex.Message, ex);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw new Exception("Upload of configuration to the online actuator failed.", ex);
            }
            finally { LogWriter.Write(LogWriter.Level.DebugFine, "OUT: BSTConfigurationClient - UploadConfiguration(...)"); }
        }

        /// <summary>
        /// Writes every raw configuration file the provider returns, with no asset or ADF
        /// filtering; an exception from any write ends the loop, so files after it are not sent.
        /// </summary>
        public void UploadConfiguration(ConfigDataProvider configDataProvider)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.DebugFine, "IN: OnlineConfigurationClient - UploadConfiguration(...)");

                if (configDataProvider == null)
                {
                    throw new ArgumentNullException("configDataProvider");
                }

                Dictionary<ushort, byte[]> rawConfigs = configDataProvider.GetRawConfigurations();

                byte[] requesterID = REQUESTERID;

                foreach (var keyValue in rawConfigs)
                {
                    var fileID = keyValue.Key;
                    var rawConfiguration = rawConfigs[fileID];

                    var writeFileCmd = new WriteFile(CustomBitConverter.GetBytes(fileID), requesterID, rawConfiguration.Length, rawConfiguration);
                    writeFileCmd.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                    commManager.CommunicationClient.ExecuteCommand(writeFileCmd);
                }
            }
            catch (OnlineActuatorUploadFailedException)
            {
                throw;
            }
            catch (CommandCreationFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_FAILED + ex.Message, ex);
            }
            catch (CommandFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_FAILED + ex.Message, ex);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw new Exception("Upload of configuration to the online actuator failed.", ex);
            }
            finally { LogWriter.Write(LogWriter.Level.DebugFine, "OUT: BSTConfigurationClient - UploadConfiguration(...)"); }
        }

        /// <summary>
        /// Works like the unfiltered upload, except that each file is written to the ID given by
        /// its CalID in the provider instead of to its own file ID.
        /// </summary>
        public void UploadConfigurationAndCalibration(ConfigDataProvider configDataProvider)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.DebugFine, "IN: BSTConfigurationClient - UploadConfigurationAndCalibration(...)");

                if (configDataProvider == null)
                {
                    throw new ArgumentNullException("configDataProvider");
                }

                Dictionary<ushort, byte[]> rawConfigs = configDataProvider.GetRawConfigurations();

                byte[] requesterID = REQUESTERID;

                foreach (var keyValue in rawConfigs)
                {
                    // Indexes the provider by file ID to get CalID, so every key returned by
                    // GetRawConfigurations must also be a valid index into the provider.
                    var CalID = configDataProvider[keyValue.Key].CalID;
                    var rawConfiguration = rawConfigs[keyValue.Key];

                    var writeFileCmd = new WriteFile(CustomBitConverter.GetBytes(CalID), requesterID, rawConfiguration.Length, rawConfiguration);
                    writeFileCmd.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                    commManager.CommunicationClient.ExecuteCommand(writeFileCmd);
                }
            }
            catch (OnlineActuatorUploadFailedException)
            {
                throw;
            }
            catch (CommandCreationFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_CONFIG_CALIB_FAILED + ex.Message, ex);
            }
            catch (CommandFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_CONFIG_CALIB_FAILED + ex.Message, ex);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw new Exception(CommonAppResources.UPLOAD_CONFIG_CALIB_FAILED, ex);
            }
            finally { LogWriter.Write(LogWriter.Level.DebugFine, "OUT: BSTConfigurationClient - UploadConfigurationAndCalibration(...)"); }
        }

        /// <summary>
        /// Combines the asset filter of the four-argument UploadConfiguration with the CalID
        /// targeting of UploadConfigurationAndCalibration: the filter tests the file ID, but the
        /// write goes to CalID.
        /// </summary>
        public void UploadConfigurationAndCalibration(ConfigDataProvider configDataProvider, Dictionary<ushort, Dictionary<ushort, List<ushort>>> readOnly_Dynamic_File_Object_Index, ReadOnlyCollection<ushort> selectedAssetIDs, Dorrero.InsightII.Interfaces.ADFMetaData adfMetadata)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.DebugFine, "IN: BSTConfigurationClient - UploadConfigurationAndCalibration(...)");

                if (configDataProvider == null)
                {
                    throw new ArgumentNullException("configDataProvider");
                }

                Dictionary<ushort, byte[]> rawConfigs = configDataProvider.GetRawConfigurations(readOnly_Dynamic_File_Object_Index);

                byte[] requesterID = REQUESTERID;

                List<ushort> availableFileIDs = GetAvaliableFileIDs(adfMetadata, selectedAssetIDs);
                foreach (var keyValue in rawConfigs)
                {
                    var fileID = keyValue.Key;
                    if (availableFileIDs.Contains(fileID))
                    {
                        var CalID = configDataProvider[keyValue.Key].CalID;
                        var rawConfiguration = rawConfigs[keyValue.Key];

                        var writeFileCmd = new WriteFile(CustomBitConverter.GetBytes(CalID), requesterID, rawConfiguration.Length, rawConfiguration);
                        writeFileCmd.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                        commManager.CommunicationClient.ExecuteCommand(writeFileCmd);
                    }
                }
            }
            catch (OnlineActuatorUploadFailedException)
            {
                throw;
            }
            catch (CommandCreationFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_CONFIG_CALIB_FAILED + ex.Message, ex);
            }
            catch (CommandFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_CONFIG_CALIB_FAILED + ex.Message, ex);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw new Exception(CommonAppResources.UPLOAD_CONFIG_CALIB_FAILED, ex);
            }
            finally { LogWriter.Write(LogWriter.Level.DebugFine, "OUT: BSTConfigurationClient - UploadConfigurationAndCalibration(...)"); }
        }

        /// <summary>
        /// Returns the header given to the constructor; no device command is sent.
        /// </summary>
        public ConfigurationHeader GetConfigHeader()
        {
            return _configHeader;
        }

        #region BST Client Callback Methods

        /// <summary>
        /// Runs once per command because it unsubscribes itself from the sender before doing
        /// anything else. It logs the result and throws CommandFailedException for Busy, Error,
        /// Timeout and CommunicationFailed; Success and any other result value return normally.
        /// </summary>
        private void Command_OnCmdCompleteEventHandler(object sender, CmdEventArgs e)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.DebugFine, "IN: BSTConfigurationClient - Command_OnCmdCompleteEventHandler(...)");
                // Remove event handler
                (sender as CommandBase).OnCmdCompleteEventHandler -= Command_OnCmdCompleteEventHandler;

                // Check result of action
                string resultMessage = string.Format("Command completion call. Result : {0}, ErrorCode : {1}.", e.Result, e.ErrorCode);
                LogWriter.Write(LogWriter.Level.DebugFine, resultMessage);

                if (e.Result != Interfaces.CmdResult.Success)
                {
                    switch (e.Result)
                    {
                        case Interfaces.CmdResult.Busy:
                            throw new CommandFailedException(string.Format(CommonAppResources.COMMAND_FAILURE, "Device Busy"), null);

                        case Interfaces.CmdResult.Error:
                            // Only the Error case includes the numeric error code in the message;
                            // CommunicationFailed passes e.Result as the second constructor
                            // argument, where the other cases pass null.
                            throw new CommandFailedException(string.Format(CommonAppResources.COMMAND_FAILURE, string.Format("Unknown Error [Code : {0}]", (int)e.ErrorCode)), null);

                        case Interfaces.CmdResult.Timeout:
                            throw new CommandFailedException(string.Format(CommonAppResources.COMMAND_FAILURE, "Communication channel timeout"), null);

                        case Interfaces.CmdResult.CommunicationFailed:
                            throw new CommandFailedException(string.Format(CommonAppResources.COMMAND_FAILURE, "Communication failed."), e.Result);

                        default:
                            break;
                    }
                }
            }
            finally { LogWriter.Write(LogWriter.Level.DebugFine, "OUT: BSTConfigurationClient - Command_OnCmdCompleteEventHandler(...)"); }
        }

        #endregion BST Client Callback Methods

        /// <summary>
        /// Erases every file listed in BSTFileInfo, not only CONFIG files, by first selecting each
        /// one and then issuing an erase with the same 2-byte unique ID. Any exception thrown
        /// inside the loop ends it, leaving the files after that one on the BST.
        /// </summary>
        public void Remove()
        {
            try
            {
                LogWriter.Write(LogWriter.Level.DebugFine, "IN: BSTConfigurationClient - Remove()");

                BluetoothCommunicationClient btClient = CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient;

                // loop through each file in the BST & delete the respective file
                foreach (var bstFile in BSTFileInfo.BSTFiles)
                {
                    byte[] data = CustomBitConverter.GetBytes(bstFile._uniqueFileID);
                    WriteIndex writeIndex = new WriteIndex(BSTConstants.BST_ID, BSTConstants.INDEX_SELECT_SPECIFIC_FILE, 2, data);
                    writeIndex.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                    btClient.ExecuteCommand(writeIndex);

                    // The erase reuses the selection payload and follows the select for the same
                    // file, so the two commands must stay in this order.
                    writeIndex = new WriteIndex(BSTConstants.BST_ID, BSTConstants.INDEX_ERASE_SPECIFIC_FILE, 2, data);
                    writeIndex.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                    btClient.ExecuteCommand(writeIndex);
                }
            }
            catch (BSTFileRemoveException)
            {
                throw;
            }
            catch (CommandCreationFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw new BSTFileRemoveException(string.Format(CommonAppResources.BST_FILE_REMOVE_ERROR, ex.Message), ex);
            }
            catch (CommandFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw new BSTFileRemoveException(string.Format(CommonAppResources.BST_FILE_REMOVE_ERROR, ex.Message), ex);
            }
            catch (Exception ex)
            {
                // Unlike the other catches in this class, this one wraps the exception without
                // logging it.
                throw new Exception("Error occured while deleting BST file.", ex);
            }
            finally { LogWriter.Write(LogWriter.Level.DebugFine, "OUT: BSTConfigurationClient - Remove()"); }
        }

        public ConfigurationHeader GetConfigHeaderinBootLoadeMode()
        {
            throw new NotImplementedException("Not implemeted in case of BST");
        }

        public List<UInt16> GetAvaliableAssetIDs()
        {
            throw new NotImplementedException("GetAvaliableAssetIDs function is not implemented in BST mode.");
        }

        /// <summary>
        /// Maps each ADF file ID to its asset, then keeps the assets whose files appear in the
        /// configuration read from the BST. The result is computed once and reused afterwards.
        /// </summary>
        public List<UInt16> GetAvaliableAssetIDs(Dorrero.InsightII.Interfaces.ADFMetaData adfMetaData)
        {
            if (_availableAssetIDs == null)
            {
                var availableAssetIDs = new List<UInt16>();
                // When the ADF lists a file ID under more than one asset, the first asset wins.
                var fileIDToAssetIDMap = new Dictionary<UInt16, UInt16>();
                if (adfMetaData != null)
                {
                    var adfData = ADFDataProvider.GetADFData(adfMetaData.ADFFileName);
                    foreach (ActuatorDataDefinitionAsset asset in adfData.DataDefinition.AssetCollection)
                    {
                        var assetID = CustomBitConverter.ToUInt16(asset.ID, 0);
                        foreach (ActuatorDataDefinitionAssetFile file in asset.FileCollection)
                        {
                            var fileID = CustomBitConverter.ToUInt16(file.ID, 0);
                            if (!fileIDToAssetIDMap.ContainsKey(fileID))
                            {
                                fileIDToAssetIDMap.Add(fileID, assetID);
                            }
                        }
                    }
                    // Reading Configurations here performs the device read if the provider is not
                    // cached yet, and any of its exceptions surface from this method.
                    foreach (ConfigFileMetaData configFile in Configurations.Files)
                    {
                        if (fileIDToAssetIDMap.ContainsKey(configFile.ID))
                        {
                            var assetID = fileIDToAssetIDMap[configFile.ID];
                            // Keeps asset IDs unique, in the order in which their first matching
                            // config file appears.
                            if (!availableAssetIDs.Contains(assetID))
                            {
                                availableAssetIDs.Add(assetID);
                            }
                        }
                    }
                }
                // Cached even when adfMetaData is null and the list is empty, so a later call with
                // an ADF still returns the empty list.
                _availableAssetIDs = availableAssetIDs;
            }
            return _availableAssetIDs;
        }

        /// <summary>
        /// Collects the file IDs of every ADF asset whose ID is in assetIDs; a file listed under
        /// two selected assets appears twice, which does not change the Contains checks in the
        /// uploads. Returns an empty list for a null adfMetaData; a null assetIDs with a non-null
        /// ADF makes Contains throw.
        /// </summary>
        private List<UInt16> GetAvaliableFileIDs(Dorrero.InsightII.Interfaces.ADFMetaData adfMetaData, ReadOnlyCollection<UInt16> assetIDs)
        {
            var availableFileIDs = new List<UInt16>();
            if (adfMetaData != null)
            {
                // The ADF is fetched by file name on every call; nothing is cached in this method.
                var adfData = ADFDataProvider.GetADFData(adfMetaData.ADFFileName);
                foreach (ActuatorDataDefinitionAsset asset in adfData.DataDefinition.AssetCollection)
                {
                    var assetID = CustomBitConverter.ToUInt16(asset.ID, 0);
                    if (assetIDs.Contains(assetID))
                    {
                        foreach (ActuatorDataDefinitionAssetFile file in asset.FileCollection)
                        {
                            availableFileIDs.Add(CustomBitConverter.ToUInt16(file.ID, 0));
                        }
                    }
                }
            }
            return availableFileIDs;
        }

        /// <summary>
        /// BST content has no dynamic index data here, so this always returns null.
        /// </summary>
        public byte[] GetRawDynamicIndexData(UInt16 objectID, UInt16 indexID, int indexLength)
        {
            return null;
        }

        /// <summary>
        /// The dynamic index metadata and the ADF are ignored; only the file name reaches the
        /// single-argument SaveConfiguration.
        /// </summary>
        public void SaveConfiguration(string acfFileName, ReadOnlyCollection<IndexMetaData> dynamicIndexMetadata, Dorrero.InsightII.Interfaces.ADFMetaData adfMetadata)
        {
            SaveConfiguration(acfFileName);
        }

        public bool UploadLanguageFileToActuator(UInt16 objectID, string filePath)
        {
            throw new NotImplementedException();
        }


        public void SaveConfiguration(string fileName, byte[] rawConfiguration, BSTFile bstFile, IQ2FormatterType targetFormat)
        {
            throw new NotImplementedException();
        }

        public byte[] GetAvailableDataBlockIDs()
        {
            throw new NotImplementedException();
        }

        public byte[] GetDataLogBlock(byte blockID)
        {
            throw new NotImplementedException();
        }

        public byte[] GetFieldData(String fieldID)
        {
            throw new NotImplementedException();
        }
    }
}
