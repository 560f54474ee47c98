/*
 * Reads IQ2 configuration and data log files from a BST over Bluetooth, splits their raw bytes
 * into named fields and numbered log blocks, and hands itself to a formatter that writes the
 * result to disk. GetRawIQ2Configurations selects a file by its unique ID and reads its bytes.
 * SaveConfiguration then parses those bytes with ParseIQ2ConfigFile or ParseIq2DataLogFile, which
 * fill two dictionaries that GetFieldData, GetDataLogBlock and GetAvailableDataBlockIDs serve.
 * Every command sent to the device uses one completion handler that turns a failed result into an
 * exception. Remove selects and erases each file the BST lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.CommunicationManager.Commands;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;
using Dorrero.InsightII.Schema.ADFSchema;

namespace Dorrero.InsightII.ConfigurationManager
{
    public class BSTIQ2ConfigurationClient : ConfigClient, IConfigurationClient
    {
        /// <summary>
        /// Maps a field name to its raw bytes. ParseIQ2ConfigFile clears and refills it on every
        /// parse, and ParseIq2DataLogFile adds the RTC, SYNC, relay, actuator, stroke and resolver
        /// entries after that. Dictionary.Add throws on a key that is already present, so these
        /// entries can only be added after the clear.
        /// </summary>
        private Dictionary<string, byte[]> _dataFieldProvider = new Dictionary<string, byte[]>();
        /// <summary>
        /// Log blocks of up to 131 bytes, keyed by the first byte of each block.
        /// </summary>
        private Dictionary<byte, byte[]> _dataLogBlockProvider = new Dictionary<byte, byte[]>();

        /// <summary>
        /// Set only by ParseIq2DataLogFile from the software version, so it stays false until a
        /// data log has been parsed.
        /// </summary>
        bool _isIQ2Pro;
        public bool IsIQ2Pro
        {
            get
            {
                return _isIQ2Pro;
            }
        }

        /// <summary>
        /// Cache for GetAvaliableAssetIDs(ADFMetaData); null until the first call fills it.
        /// </summary>
        private List<ushort> _availableAssetIDs;

        private ConfigurationHeader _configHeader;
        private ConfigDataProvider _configDataProvider;

        #region Constructors
        /// <summary>
        /// Both arguments are required. The BST file list supplies the files that
        /// GetRawIQ2Configurations searches and Remove erases.
        /// </summary>
        public BSTIQ2ConfigurationClient(BSTFileInfo bstFileInfo, ConfigurationHeader configHeader)
        {
            if (bstFileInfo == null)
                throw new ArgumentNullException("bstFileInfo");
            if (configHeader == null)
                throw new ArgumentNullException("configHeader");
            BSTFileInfo = bstFileInfo;
            _configHeader = configHeader;
        }
        #endregion

        #region ConfigurationClientImplementation
        public BSTFileInfo BSTFileInfo { get; private set; }

        /// <summary>
        /// Completion handler shared by every command sent here. It unsubscribes itself first, so
        /// each command raises it at most once through this subscription. Busy, Error, Timeout and
        /// CommunicationFailed each become a CommandFailedException with a readable reason, and
        /// only CommunicationFailed also carries the result. Any other non-success result passes
        /// without an exception.
        /// </summary>
        private void Command_OnCmdCompleteEventHandler(object sender, CmdEventArgs e)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Development, "IN: BSTConfigurationClient - Command_OnCmdCompleteEventHandler(...)");
                ((CommandBase)sender).OnCmdCompleteEventHandler -= new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                string debugMsg = string.Format("Command completion call. Result : {0}, ErrorCode : {1}.", e.Result, e.ErrorCode);
                LogWriter.Write(LogWriter.Level.Development, debugMsg);

                if (e.Result != CmdResult.Success)
                {
                    switch (e.Result)
                    {
                        case CmdResult.Success:
                            break;
                        case CmdResult.Busy:
                            throw new CommandFailedException(String.Format(CommonAppResources.COMMAND_FAILURE, "Device Busy"));
                        case CmdResult.Error:
                            throw new CommandFailedException(String.Format(CommonAppResources.COMMAND_FAILURE, String.Format("Unknown Error [Code : {0}]", (int)e.ErrorCode)));
                        case CmdResult.Timeout:
                            throw new CommandFailedException(String.Format(CommonAppResources.COMMAND_FAILURE, "Communication channel timeout"));
                        case CmdResult.CommunicationFailed:
                            throw new CommandFailedException(String.Format(CommonAppResources.COMMAND_FAILURE, "Communication failed."), e.Result);
                        default:
                            break;
                    }
                }
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Development, "OUT: BSTConfigurationClient - Command_OnCmdCompleteEventHandler(...)");
            }
        }

        /// <summary>
        /// Estimates the device clock. The ticks since the file was written are scaled by 1.024
        /// when bIsIQ2Asic is true, added to the main-board connection stamp, and the sum is
        /// divided by 4 with integer division. Example: current 1000 and write 400 give 600, scaled
        /// to 614 because the cast drops the fraction; a connection stamp of 2000 then gives 2614 /
        /// 4 = 653. The subtraction is unsigned, so a current stamp below the write stamp wraps
        /// around.
        /// </summary>
        private uint GetRTC(bool bIsIQ2Asic, uint u32CurrentTimestamp, uint u32BTSTFileWriteTimestamp, uint u32MainBoardConnectionTimestamp)
        {
            uint TimeSinceWrite = u32CurrentTimestamp - u32BTSTFileWriteTimestamp;

            if (bIsIQ2Asic)
            {
                //we need to compensate for the difference in clock speed.
                TimeSinceWrite = (uint)(TimeSinceWrite * 1.024);
            }

            var rtc = (u32MainBoardConnectionTimestamp + TimeSinceWrite) / 4;

            return rtc;
        }

        /// <summary>
        /// rawData starts with a 4-byte prefix that is skipped, so every offset below is counted
        /// from the fifth byte. GetRange throws on a short buffer; the catch logs it and throws it
        /// on, so no file is saved from a partly filled dictionary.
        /// </summary>
        private void ParseIQ2ConfigFile(byte[] rawData, string swVersion)
        {
            try
            {
                _dataFieldProvider.Clear();

                var bytesToPropogate = rawData.Skip(4).ToArray();

                // DATIM is the local time at parse time, not a value read from the file, and its
                // format string ends with a space.
                _dataFieldProvider.Add("DATIM", ASCIIEncoding.ASCII.GetBytes(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss ")));
                _dataFieldProvider.Add("CUR_SLEEP", bytesToPropogate.Skip(0).Take(6).ToArray());
                _dataFieldProvider.Add("BACKUP_SLEEP", bytesToPropogate.Skip(6).Take(6).ToArray());
                _dataFieldProvider.Add("ID_MAIN", bytesToPropogate.Skip(12).Take(16).ToArray());
                _dataFieldProvider.Add("ID_LOCAL", bytesToPropogate.Skip(28).Take(16).ToArray());
                _dataFieldProvider.Add("ID_RESOLVE", bytesToPropogate.Skip(44).Take(16).ToArray());
                _dataFieldProvider.Add("ID_POWER", bytesToPropogate.Skip(60).Take(16).ToArray());
                _dataFieldProvider.Add("ID_OPTION1", bytesToPropogate.Skip(76).Take(16).ToArray());
                _dataFieldProvider.Add("ID_OPTION2", bytesToPropogate.Skip(92).Take(16).ToArray());
                _dataFieldProvider.Add("ID_OPTION3", bytesToPropogate.Skip(108).Take(16).ToArray());
                //This special handling is added as The ID_OPTION4 value which is getting from insight1 exe file is has an extra byte for checksum, which is unwanted. 
                var Id_OPtion4_Data = new List<byte>();
                // ID_OPTION4 joins bytes 124–127 and 130–141, skipping 128–129, so it ends up 16
                // bytes long like the other ID fields.
                Id_OPtion4_Data.AddRange(bytesToPropogate.Skip(124).Take(4).ToArray());
                Id_OPtion4_Data.AddRange(bytesToPropogate.Skip(130).Take(12).ToArray());
                _dataFieldProvider.Add("ID_OPTION4", Id_OPtion4_Data.ToArray());

                _dataFieldProvider.Add("ID_MANU", bytesToPropogate.Skip(142).Take(48).ToArray());
                _dataFieldProvider.Add("NOTES", bytesToPropogate.Skip(190).Take(67).ToArray());
                // The single-byte checksum fields need at least 258, 302, 345 and 372 bytes after
                // the prefix. The Skip/Take fields simply come out shorter on a short buffer.
                _dataFieldProvider.Add("ID_CSUM", bytesToPropogate.ToList().GetRange(257, 1).ToArray());
                _dataFieldProvider.Add("OLD_SLEEP", bytesToPropogate.Skip(260).Take(6).ToArray());
                _dataFieldProvider.Add("MANU_CFIG", bytesToPropogate.Skip(266).Take(35).ToArray());
                _dataFieldProvider.Add("MANU_CSUM", bytesToPropogate.ToList().GetRange(301, 1).ToArray());
                _dataFieldProvider.Add("CUST_CFIG", bytesToPropogate.Skip(302).Take(42).ToArray());
                _dataFieldProvider.Add("CUST_CSUM", bytesToPropogate.ToList().GetRange(344, 1).ToArray());
                _dataFieldProvider.Add("DEF_CFIG", bytesToPropogate.Skip(345).Take(26).ToArray());
                _dataFieldProvider.Add("DEF_CSUM", bytesToPropogate.ToList().GetRange(371, 1).ToArray());

                // UNUSED1 joins bytes 372–387 and 390–453, skipping 388–389, for 80 bytes in all.
                List<byte> Unused1 = new List<byte>();
                Unused1.AddRange(bytesToPropogate.Skip(372).Take(16).ToArray());
                Unused1.AddRange(bytesToPropogate.Skip(390).Take(64).ToArray());
                _dataFieldProvider.Add("UNUSED1", Unused1.ToArray());

                _dataFieldProvider.Add("UNUSED2", bytesToPropogate.Skip(454).Take(64).ToArray());
                // MAIN_SW comes from the version string passed in, not from rawData.
                _dataFieldProvider.Add("MAIN_SW", ASCIIEncoding.ASCII.GetBytes(swVersion));
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Development, "BSTIQ2ConfigurationClient ---> ParseIQ2ConfigFile");
            }
        }

        private void ParseIq2DataLogFile(byte[] rawData, string swVersion, uint uCurrentTimestamp, uint uBSTFileWriteTimestamp, uint uMainBoardConnectionTimestamp)
        {
            try
            {
                // The data log's own 4-byte prefix is skipped here. The next 524 bytes go to
                // ParseIQ2ConfigFile, which skips 4 more, so its config offsets count from byte 8
                // of rawData. Array.Copy throws if fewer than 524 bytes follow the prefix.
                var bytesToPropogate = rawData.Skip(4).ToArray();
                byte[] configData = new byte[524];
                Array.Copy(bytesToPropogate, 0, configData, 0, 524);
                ParseIQ2ConfigFile(configData, swVersion);

                // Only a '1' as the second character of the software version marks a non-Pro unit.
                // Anything else counts as Pro. A version shorter than 2 characters throws.
                _isIQ2Pro = swVersion[1] == '1' ? false : true;
                // Non-Pro units get the 1.024 clock compensation in GetRTC. This call has to come
                // after _isIQ2Pro is set on the line above.
                uint AsicRTC = GetRTC(!IsIQ2Pro, uCurrentTimestamp, uBSTFileWriteTimestamp, uMainBoardConnectionTimestamp);

                // BitConverter stores the 4 bytes in the machine's byte order.
                _dataFieldProvider.Add("RTC", BitConverter.GetBytes(AsicRTC));

                //RTC 
                double SecondsSince1989 = DateTime.Now.Subtract(new DateTime(1989, 1, 1, 0, 0, 0, DateTimeKind.Local)).TotalSeconds;

                //The asic expects the timestamps to be derived at 1mhz system clock
                //if our clock is 1.024 Mhz the timestamps will need to be compensated
                if (!IsIQ2Pro)
                {
                    SecondsSince1989 = SecondsSince1989 * 1.024;
                }

                // The cast drops the fraction of a second.
                uint mainboard1989count = (uint)SecondsSince1989;

                // SYNC is the gap between the host's count of seconds since 1989 (scaled the same
                // way for non-Pro units) and the estimated device RTC. The subtraction is
                // unsigned, so an RTC larger than the host count wraps around.
                uint syncOffset = mainboard1989count - AsicRTC;
                _dataFieldProvider.Add("SYNC", BitConverter.GetBytes(syncOffset));


                //The next 2 fields are simply copied as they are.
                //16 bytes at offset 307
                var relayConfigBytes = new byte[16];
                // Offsets 307, 328, 298 and 331 are counted in the data log bytes after the
                // prefix. They lie inside the same 524-byte area that was also parsed as config.
                Array.Copy(bytesToPropogate, 307, relayConfigBytes, 0, 16);
                _dataFieldProvider.Add("RELAY_CONFIG", relayConfigBytes);

                //2 bytes at offset 328
                var actConfigBytes = new byte[2];
                Array.Copy(bytesToPropogate, 328, actConfigBytes, 0, 2);
                _dataFieldProvider.Add("ACTUATOR_CONFIG_DATA", actConfigBytes);

                var strokeConstant = new byte[1];
                strokeConstant[0] = bytesToPropogate[298];
                _dataFieldProvider.Add("STROKE_CONSTRANT", strokeConstant);

                //40 bytes at offset 331
                var resCount = new byte[40];
                // Only the first 3 resolver bytes come from the file. The other 37 of the 40 are
                // filled with 32, the ASCII space.
                Array.Copy(bytesToPropogate, 331, resCount, 0, 3);
                Array.Copy(Enumerable.Repeat((byte)32, 37).ToArray(), 0, resCount, 3, 37);
                _dataFieldProvider.Add("RESOLVER_COUNT", resCount);

                _dataLogBlockProvider.Clear();

                // Log blocks start right after the 524-byte config area, and each is 131 bytes
                // with its ID in the first byte. If the buffer ends at 524, reading index 524
                // throws. Example: a 786-byte buffer gives blocks at 524 and 655, and the loop
                // stops when i reaches 786.
                int i = 524;
                byte blockID = bytesToPropogate[i];

                // The loop keeps going while both conditions hold. It stops once block 0xF0
                // has been read or the end of the buffer has been reached.
                do
                {
                    blockID = bytesToPropogate[i];
                    // The indexer replaces an earlier block with the same ID. Take stops at the
                    // buffer end, so the last block may be shorter than 131 bytes.
                    _dataLogBlockProvider[blockID] = bytesToPropogate.Skip(i).Take(131).ToArray();
                    i += 131;

                } while ((blockID != 0xF0) && (i < bytesToPropogate.Length));
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Development, "BSTIQ2ConfigurationClient ---> ParseIq2DataLogFile");
            }


        }

        public void executeActionCommand(byte[] objectID, byte indexID, byte indexLength, byte[] indexData)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only ParseIq2DataLogFile clears and fills the block dictionary. A config-only parse
        /// leaves in place any blocks from an earlier data log.
        /// </summary>
        public byte[] GetAvailableDataBlockIDs()
        {
            return _dataLogBlockProvider.Keys.ToArray();
        }

        /// <summary>
        /// An unknown ID throws a plain Exception instead of returning null. The array returned is
        /// the stored one, so changing it changes the block kept here.
        /// </summary>
        public byte[] GetDataLogBlock(byte blockID)
        {
            byte[] returnValue = null;

            if (_dataLogBlockProvider.ContainsKey(blockID))
            {
                returnValue = _dataLogBlockProvider[blockID];
            }
            else
            {
                throw new Exception("Block: " + blockID.ToString() + " Not Found!");
            }

            return returnValue;
        }

        /// <summary>
        /// An unknown field name throws a plain Exception. The returned array is the stored
        /// instance, so changing it changes the field kept here.
        /// </summary>
        public byte[] GetFieldData(string fieldID)
        {
            byte[] returnValue = null;

            if (_dataFieldProvider.ContainsKey(fieldID))
            {
                returnValue = _dataFieldProvider[fieldID];
            }
            else
            {
                throw new Exception("Field: " + fieldID + " Not Found!");
            }

            return returnValue;
        }


        public ConfigDataProvider Configurations
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Finds the BST file whose unique ID, as a string, equals the argument and whose type is
        /// IQ2 config or data log. It then sends a file select, a header read and a file read, in
        /// that order, over the Bluetooth client. It returns null when no such file exists or the
        /// read yields no data; in the second case it also clears _configDataProvider and logs an
        /// error.
        /// </summary>
        public byte[] GetRawIQ2Configurations(string uniqueIQ2FileId)
        {
            byte[] rawFile = null;
            try
            {
                LogWriter.Write(LogWriter.Level.Development, "IN: BSTIQ2ConfigurationClient - RawConfigurations");
                // The as cast gives null if the current communication client is not a Bluetooth
                // one.
                BluetoothCommunicationClient btCommClient = (CommunicationManager.CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient);

                foreach (BSTFile file in BSTFileInfo.BSTFiles)
                {
                    if (file._uniqueFileID.ToString() == uniqueIQ2FileId)
                    {

                        // A file whose ID matches but whose type is neither IQ2 type is passed
                        // over, and the search goes on.
                        if (file._bstFileType == BSTFileType.IQ2_CONFIG || file._bstFileType == BSTFileType.IQ2_DATALOG)
                        {

                            byte[] uniqueFileIDToSent = Utilities.CustomBitConverter.GetBytes(file._uniqueFileID);

                            WriteIndex selectFileCommand = new WriteIndex(BSTConstants.BST_ID, BSTConstants.INDEX_SELECT_SPECIFIC_FILE, 2, uniqueFileIDToSent);
                            selectFileCommand.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                            btCommClient.ExecuteCommand(selectFileCommand);

                            ReadObject readHeader = new ReadObject(BSTConstants.BST_HEADER_INFO, GlobalConstants.REQUESTER_ID, 0);
                            readHeader.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                            btCommClient.ExecuteCommand(readHeader);

                            ReadFile readFile = new ReadFile(BSTConstants.BST_FILE_INFO, GlobalConstants.REQUESTER_ID, 0);
                            readFile.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                            btCommClient.ExecuteCommand(readFile);

                            if (readFile.FileData != null)
                            {
                                rawFile = readFile.FileData;
                            }
                            else
                            {
                                _configDataProvider = null;
                                string errorMessage = string.Format("No configuration data can be retrieved from FileID {0}", uniqueIQ2FileId.ToString());
                                LogWriter.Write(LogWriter.Level.Error, errorMessage);
                            }
                            // Stops at the first file that matches both the ID and the type.
                            break;
                        }
                    }
                }
                return rawFile;
            }
            catch (CommandCreationFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Exception, ex.Message);
                throw;
            }
            catch (CommandFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Exception, ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw new System.Exception("Configurations can't be retrieved from the BST", ex);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Development, "IN: BSTIQ2ConfigurationClient - RawConfigurations");
            }
        }




        public DataLoggerDataProvider GetDataLoggerConfig(ushort dataLoggerFileID, ushort assetID)
        {
            throw new NotImplementedException();
        }

        public void UpdateConfiguration(ReadOnlyCollection<IndexMetaData> indexCollection)
        {
            throw new NotImplementedException();
        }

        public void SaveConfiguration(string acfFileName)
        {
            throw new NotImplementedException();
        }

        public void SaveConfiguration(string acfFileName, ReadOnlyCollection<IndexMetaData> dynamicIndexMetadata, Interfaces.ADFMetaData adfMetadata)
        {
            throw new NotImplementedException();
        }

        public void UploadConfiguration(ConfigDataProvider configDataProvider, Dictionary<ushort, Dictionary<ushort, List<ushort>>> readOnly_Dynamic_File_Object_Index, ReadOnlyCollection<ushort> selectedAssetIDs, ADFMetaData adfMetaData)
        {
            throw new NotImplementedException();
        }

        public void UploadConfiguration(ConfigDataProvider configDataProvider)
        {
            throw new NotImplementedException();
        }

        public void UploadConfigurationAndCalibration(ConfigDataProvider configDataProvider)
        {
            throw new NotImplementedException();
        }

        public void UploadConfigurationAndCalibration(ConfigDataProvider configDataProvider, Dictionary<ushort, Dictionary<ushort, List<ushort>>> readOnly_Dynamic_File_Object_Index, ReadOnlyCollection<ushort> selectedAssetIDs, Interfaces.ADFMetaData adfMetadata)
        {
            throw new NotImplementedException();
        }

        public ConfigurationHeader GetConfigHeader()
        {
            throw new NotImplementedException();
        }

        public ConfigurationHeader GetConfigHeaderinBootLoadeMode()
        {
            throw new NotImplementedException();
        }

        public List<ushort> GetAvaliableAssetIDs()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds the asset IDs that own at least one configuration file. Each file ID from the ADF
        /// is mapped to the first asset that lists it, and then each configured file's ID is looked
        /// up in that map. Each asset ID appears once. The result is cached after the first call,
        /// including the empty list produced when adfMetaData is null, so later calls ignore their
        /// argument.
        /// </summary>
        public List<ushort> GetAvaliableAssetIDs(ADFMetaData adfMetaData)
        {
            if (_availableAssetIDs == null)
            {
                List<ushort> avalableAssetIDs = new List<ushort>();
                Dictionary<ushort, ushort> assetIDAndFileIDMapper = new Dictionary<ushort, ushort>();


                if (adfMetaData != null)
                {
                    foreach (ActuatorDataDefinitionAsset asset in ADFDataProvider.GetADFData(adfMetaData.ADFFileName).DataDefinition.AssetCollection)
                    {
                        // ADF IDs are byte arrays; CustomBitConverter reads a ushort from index 0.
                        var assetId = CustomBitConverter.ToUInt16(asset.ID, 0);
                        foreach (ActuatorDataDefinitionAssetFile file in asset.FileCollection)
                        {
                            var fileId = CustomBitConverter.ToUInt16(file.ID, 0);
                            if (!assetIDAndFileIDMapper.ContainsKey(fileId))
                            {
                                assetIDAndFileIDMapper.Add(fileId, assetId);
                            }
                        }
                    }

                    foreach (ConfigFileMetaData file in Configurations.Files)
                    {
                        if (assetIDAndFileIDMapper.ContainsKey(file.ID))
                        {
                            ushort assetID = assetIDAndFileIDMapper[file.ID];
                            if (!avalableAssetIDs.Contains(assetID))
                            {
                                avalableAssetIDs.Add(assetID);
                            }
                        }
                    }
                }

                _availableAssetIDs = avalableAssetIDs;
            }
            return _availableAssetIDs;
        }

        public byte[] GetRawDynamicIndexData(ushort objectID, ushort indexID, int indexLength)
        {
            throw new NotImplementedException();
        }

        public bool UploadLanguageFileToActuator(ushort objectID, string filePath)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// For each file the BST lists, sends a select and then an erase with the same ID, reusing
        /// the command variable for the erase. An exception stops the loop, so the files after the
        /// failing one are not erased.
        /// </summary>
        public void Remove()
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Development, "IN: BSTIQ2ConfigurationClient - Remove()");
                BluetoothCommunicationClient btCommClient = (CommunicationManager.CommunicationManagerSingleton.Instance.CommunicationClient as BluetoothCommunicationClient);
                foreach (BSTFile file in BSTFileInfo.BSTFiles)
                {
                    byte[] uniqueFileIDToSent = Utilities.CustomBitConverter.GetBytes(file._uniqueFileID);

                    //BST Relevant
                    WriteIndex selectFileCommand = new WriteIndex(BSTConstants.BST_ID, BSTConstants.INDEX_SELECT_SPECIFIC_FILE, 2, uniqueFileIDToSent);
                    selectFileCommand.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                    btCommClient.ExecuteCommand(selectFileCommand);

                    //ACF Relevant
                    selectFileCommand = new WriteIndex(BSTConstants.BST_ID, BSTConstants.INDEX_ERASE_SPECIFIC_FILE, 2, uniqueFileIDToSent);
                    selectFileCommand.OnCmdCompleteEventHandler += Command_OnCmdCompleteEventHandler;
                    btCommClient.ExecuteCommand(selectFileCommand);
                }
            }
            catch (BSTFileRemoveException)
            {
                throw;
            }
            catch (CommandCreationFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Exception, ex.Message);
                throw new BSTFileRemoveException(String.Format(CommonAppResources.BST_FILE_REMOVE_ERROR, ex.Message), ex);
            }
            catch (CommandFailedException ex)
            {
                LogWriter.Write(LogWriter.Level.Exception, ex.Message);
                throw new BSTFileRemoveException(String.Format(CommonAppResources.BST_FILE_REMOVE_ERROR, ex.Message), ex);
            }
            catch (Exception ex)
            {
                throw new System.Exception("Error occured while deleting BST file.", ex);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Development, "OUT: BSTIQ2ConfigurationClient - Remove()");
            }
        }

        /// <summary>
        /// Chooses the parser by file type. IQ2_CONFIG goes through ParseIQ2ConfigFile; every other
        /// type is treated as a data log and needs the BST's current timestamp plus the file's
        /// write and connection stamps for the RTC. Parsing runs first so the dictionaries hold
        /// this file's values when the Insight1 formatter receives this client.
        /// </summary>
        public void SaveConfiguration(string fileName, byte[] rawConfiguration, BSTFile bstFile, IQ2FormatterType TargetFormat)
        {
            if (bstFile._bstFileType == BSTFileType.IQ2_CONFIG)
            {
                ParseIQ2ConfigFile(rawConfiguration, bstFile._swVersion);
                IQ2FileFormatterClient.GetIQ2Formatter(IQ2FormatterType.Insight1_Formatter).FormatAndSaveConfigFile(fileName, this);
            }
            else
            {
                // The BST timestamp is fetched at save time, so the RTC estimate covers the time
                // elapsed up to this call.
                uint BSTtimeStamp = BSTConfigurationHandlerSingleton.Instance.GetBstTimeStamp();

                ParseIq2DataLogFile(rawConfiguration, bstFile._swVersion, BSTtimeStamp, bstFile._uiBTSTFileWriteTimestamp, bstFile._uiMainBoardConnectionTimestamp);

                IQ2FileFormatterClient.GetIQ2Formatter(IQ2FormatterType.Insight1_Formatter).FormatAndSaveDataLogFile(fileName, this);
            }
        }
        #endregion
    }
}
