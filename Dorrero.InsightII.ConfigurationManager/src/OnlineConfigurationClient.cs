/*
 * Reads and writes the configuration, data logs and identity of a connected actuator through the
 * shared communication client, and saves what it read to ACF and DLF files. Each device access
 * builds a command, attaches the shared completion handler, runs the command through the
 * singleton's CommunicationClient and then reads the reply from the command. The completion
 * handler is what turns failed results into exceptions. GetConfigHeader stores the software
 * version and device type that later providers copy. The Configurations getter fills the cached
 * provider that UpdateConfiguration and the ACF saves need. GetDataLoggerConfig fills the
 * per-asset log map that the saves write out as DLF files.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.CommunicationManager.Commands;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Schema.ACFSchema;
using Dorrero.InsightII.Schema.ADFSchema;
using Dorrero.InsightII.Schema.DLFSchema;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.ConfigurationManager
{
    /// <summary>
    /// Configuration Manager used to fetch actuator configuration
    /// information through bluetooth
    /// </summary>
    internal class OnlineConfigurationClient : IConfigurationClient
    {
        /// <summary>
        /// Requester ID passed with every ReadFile and WriteFile command built here. The upload
        /// methods copy this reference into a local variable before their loops and send that local
        /// with each file.
        /// </summary>
        byte[] REQUESTERID = GlobalConstants.REQUESTER_ID;        
        readonly byte[] DEVICETICK_OBJECTID = new byte[] { 8, 126 };

        /// <summary>
        /// Size of the leading count that is skipped at the start of configuration files and data
        /// logger files. It is also the offset where data logger header entries begin, so both
        /// readers depend on this being 4.
        /// </summary>
        const short DATA_LENGTH_BYTES = 0x04;
        /// <summary>
        /// Reply length requested for both object-ID list reads. The parsing loop needs two whole
        /// bytes per ID, so a 255-byte reply can return at most 127 IDs and its last odd byte is
        /// ignored.
        /// </summary>
        const int MAX_INDEX_LENGTH = 0xFF;
        /// <summary>
        /// Object whose indices supply the object-ID lists, the device tick count, the software
        /// version and the device type. It is converted to two bytes with CustomBitConverter for
        /// each command.
        /// </summary>
        const ushort ASSET_ID = 0x7fc;

        /// <summary>
        /// Index numbers on the asset object for the two object-ID lists. The first lists the
        /// configuration files to read. Configurations keeps only the last ID of the second list,
        /// as the calibration file ID.
        /// </summary>
        const byte INDEX_CONFIG_OBJECTS = 0x07;
        const byte INDEX_CONFIG_CALIB_OBJECTS = 0x08;

        const Int32 MODULE_LENGTH = 10;
        /// <summary>
        /// Fixed and per-field header sizes that GetDataLoggerData uses to find where a module's
        /// field data begins, after its field descriptors.
        /// </summary>
        const Int32 MODULEHEADER_MANFIELD_LENGTH = 6;
        const Int32 MODULEHEADER_FIELDMETA_LENGTH = 7;

        /// <summary>
        /// Byte widths of the 16-bit and 32-bit values in device data, used both as copy lengths
        /// and as cursor steps.
        /// </summary>
        const int SHORT_LENGTH = 2;
        const int LONG_LENGTH = 4;
        /// <summary>
        /// Must equal SHORT_LENGTH plus two LONG_LENGTH. GetDataLoggerHeader steps through entries
        /// by this constant, while GetModulesRawData steps by the separate parts, and the two walks
        /// must land on the same offsets.
        /// </summary>
        const int HEADER_ENTRY_LENGTH = 10;

        /// <summary>
        /// Cached result of the last Configurations read. It is null until that getter runs, and
        /// UpdateConfiguration and both ACF-writing saves read from it.
        /// </summary>
        private ConfigDataProvider _configDataProvider;
        /// <summary>
        /// Singleton whose CommunicationClient runs every command in this class, except in the two
        /// boot code readers, which fetch the singleton again themselves.
        /// </summary>
        CommunicationManagerSingleton commManager = CommunicationManagerSingleton.Instance;
        /// <summary>
        /// Downloaded data logs keyed by asset ID. GetDataLoggerConfig only adds or replaces
        /// entries, so each save writes every log downloaded during this client's lifetime.
        /// </summary>
        private Dictionary<ushort, DataLoggerDataProvider> _assetIDToDataLoggerMap = new Dictionary<ushort, DataLoggerDataProvider>();
        /// <summary>
        /// Asset IDs reported by the actuator. This is null until GetAvaliableAssetIDs first runs,
        /// and later calls return the same list.
        /// </summary>
        private List<ushort> _availableAssetIDs;

        /// <summary>
        /// Field IDs inside a data logger module that carry the log's write position and wrap flag
        /// rather than logged rows.
        /// </summary>
        const short INDEX_FIELD_ID = 0x00;
        const short INDEX_WRAP_FIELD_ID = 0x01;

        /// <summary>
        /// Set by GetConfigHeader from the version reply and reset to 0 by the boot loader paths.
        /// It is copied into each configuration and data logger provider built afterwards.
        /// </summary>
        private uint _swVersion;
        /// <summary>
        /// Device type code read in boot loader mode. It is returned in that header only and is not
        /// copied into providers.
        /// </summary>
        private byte _bootLoaderDeviceTypeCode;
        /// <summary>
        /// Device type taken from the first byte of asset index 0, set by GetConfigHeader and
        /// copied into providers built later.
        /// </summary>
        private byte _deviceType;

        #region Private Methods

        /// <summary>
        /// Gets the set of object ids from the actuator Asset
        /// </summary>
        /// <returns>List of object Ids</returns>
        private List<byte[]> GetConfigObjectIDs()
        {
            // Command exceptions are logged and rethrown unchanged. Any other exception passes up
            // without a log entry, and the exit trace is written either way.
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - GetConfigObjectIDs(...)");
                List<byte[]> configObjectIDs = null;
                // Requests the configuration object list from the asset object with the largest
                // reply length, so the whole list arrives in one reply.
                ReadIndex indexCommand = new ReadIndex(CustomBitConverter.GetBytes(ASSET_ID), INDEX_CONFIG_OBJECTS, MAX_INDEX_LENGTH);
                // The completion handler must be attached before ExecuteCommand. It is the path by
                // which Busy, Timeout, communication and disconnect results become exceptions that
                // this method can catch and log.
                indexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                commManager.CommunicationClient.ExecuteCommand(indexCommand);

                // A reply with no data leaves the result null rather than an empty list.
                // Configurations turns a null list into ConfigProviderCreationFailedException.
                if (indexCommand.IndexData != null)
                {
                    byte[] filesIDData = indexCommand.IndexData;
                    configObjectIDs = new List<byte[]>();
                    // Steps two bytes at a time while a whole pair remains. For a 7-byte reply,
                    // candidates are read at offsets 0, 2 and 4, and the last byte is dropped.
                    for (int i = 0; i + SHORT_LENGTH <= filesIDData.Length; i += SHORT_LENGTH)
                    {
                        byte[] fileIDArr = new byte[SHORT_LENGTH];
                        System.Array.Copy(filesIDData, i, fileIDArr, 0, SHORT_LENGTH);
                        // A zero ID ends the list, so any nonzero bytes after it are ignored. For
                        // the reply 00 05 00 00 00 09, only the first ID is kept.
                        if (CustomBitConverter.ToUInt16(fileIDArr, 0) == 0)
                            break;
                        // Each ID is kept as its own two-byte array. It is passed unchanged as the
                        // file ID of ReadFile and into the configuration metadata.
                        configObjectIDs.Add(fileIDArr);
                    }
                }
                else
                {
                    string errorMsg = "No file object IDs can be retrieved from AssetID {0}";
                    LogWriter.Write(LogWriter.Level.Warning, string.Format(errorMsg, ASSET_ID.ToString()));
                }

                return configObjectIDs;
            }
            catch (CommandFailedException cfe)
            {
                LogWriter.Write(LogWriter.Level.Error, cfe.Message);
                throw;
            }
            catch (CommandCreationFailedException cce)
            {
                LogWriter.Write(LogWriter.Level.Error, cce.Message);
                throw;
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - GetConfigObjectIDs(...)");
            }
        }

        /// <summary>
        /// Reads the configuration-and-calibration list from the asset object and parses it exactly
        /// as GetConfigObjectIDs does: two-byte IDs up to the first zero, or null when the reply
        /// has no data. Configurations keeps only the last ID of this list.
        /// </summary>
        private List<byte[]> GetConfigAndCalibObjectIDs()
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - GetConfigObjectIDs(...)");
                List<byte[]> configObjectIDs = null;
                // Same asset object and reply length as the configuration list; only the index
                // number differs.
                ReadIndex indexCommand = new ReadIndex(CustomBitConverter.GetBytes(ASSET_ID), INDEX_CONFIG_CALIB_OBJECTS, MAX_INDEX_LENGTH);
                indexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                commManager.CommunicationClient.ExecuteCommand(indexCommand);

                if (indexCommand.IndexData != null)
                {
                    byte[] filesIDData = indexCommand.IndexData;
                    configObjectIDs = new List<byte[]>();
                    for (int i = 0; i + SHORT_LENGTH <= filesIDData.Length; i += SHORT_LENGTH)
                    {
                        byte[] fileIDArr = new byte[SHORT_LENGTH];
                        Array.Copy(filesIDData, i, fileIDArr, 0, SHORT_LENGTH);
                        if (CustomBitConverter.ToUInt16(fileIDArr, 0) == 0)
                            break;
                        configObjectIDs.Add(fileIDArr);
                    }
                }
                else
                {
                    string errorMsg = "No file object IDs can be retrieved from AssetID {0}";
                    LogWriter.Write(LogWriter.Level.Warning, string.Format(errorMsg, ASSET_ID.ToString()));
                }

                return configObjectIDs;
            }
            catch (CommandFailedException cfe)
            {
                LogWriter.Write(LogWriter.Level.Error, cfe.Message);
                throw;
            }
            catch (CommandCreationFailedException cce)
            {
                LogWriter.Write(LogWriter.Level.Error, cce.Message);
                throw;
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - GetConfigObjectIDs(...)");
            }
        }

        /// <summary>
        /// Gets the raw data associated with the fileID passed.
        /// </summary>
        /// <param name="fileID">FileID</param>
        /// <returns>Raw configuration/calibration/dataLogger data</returns>
        private byte[] GetRawConfigurationData(byte[] fileID)
        {
            // Command exceptions are logged and rethrown. The returned array is whatever the
            // ReadFile command holds after it completes, and callers check it for null.
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - GetRawConfigurationData(...)");
                int offset = 0; /* keep 0 only as we need to fetch all contents */
                // Reading from offset 0 means the returned data starts with the 4-byte count that
                // every caller skips before parsing records.
                ReadFile fileCommand = new ReadFile(fileID, REQUESTERID, offset);
                fileCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                commManager.CommunicationClient.ExecuteCommand(fileCommand);
                return fileCommand.FileData;
            }
            catch (CommandFailedException cfe)
            {
                LogWriter.Write(LogWriter.Level.Error, cfe.Message);
                throw;
            }
            catch (CommandCreationFailedException cce)
            {
                LogWriter.Write(LogWriter.Level.Error, cce.Message);
                throw;
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - GetRawConfigurationData(...)");
            }
        }

        /// <summary>
        /// Gets the data logger module list form the actuator.
        /// </summary>
        /// <param name="rawDataLoggerData">dataLogger file contents</param>
        /// <returns>List of data header items for the datalogger</returns>
        private List<DataloggerHeaderEntry> GetDataLoggerHeader(byte[] rawDataLoggerData)
        {
            // A null input returns null after an error log entry. Otherwise the list may be empty,
            // when the first entry's ID is zero.
            List<DataloggerHeaderEntry> headerEntries = null;
            if (rawDataLoggerData != null)
            {
                headerEntries = new List<DataloggerHeaderEntry>();
                byte[] buffer = null;
                // Entries start after the first four bytes of the file, each ten bytes long: a
                // 2-byte module ID, a 4-byte start pointer and a 4-byte length. A zero module ID
                // ends the list.
                for (int i = DATA_LENGTH_BYTES; i < rawDataLoggerData.Length; i += HEADER_ENTRY_LENGTH)
                {
                    buffer = new byte[SHORT_LENGTH];
                    // An entry cut short by the end of the data makes Array.Copy throw
                    // ArgumentException. The loop only checks that the entry's first byte lies
                    // inside the array.
                    Array.Copy(rawDataLoggerData, i, buffer, 0, 2);

                    if (CustomBitConverter.ToUInt16(buffer, 0) == 0)
                        break;

                    DataloggerHeaderEntry header = new DataloggerHeaderEntry();
                    // A new buffer is allocated for each part, so every entry owns its own ID,
                    // pointer and length arrays instead of sharing one.
                    header.ModuleID = buffer;

                    buffer = new byte[LONG_LENGTH];
                    // The start pointer sits 2 bytes into the entry and the length 6 bytes in. For
                    // the entry at offset 4, these are bytes 6 to 9 and bytes 10 to 13.
                    Array.Copy(rawDataLoggerData, i + SHORT_LENGTH, buffer, 0, 4);
                    header.StartPntr = buffer;

                    buffer = new byte[LONG_LENGTH];
                    Array.Copy(rawDataLoggerData, i + SHORT_LENGTH + LONG_LENGTH, buffer, 0, 4);
                    header.Length = buffer;

                    headerEntries.Add(header);
                }
            }
            else
            {
                LogWriter.Write(LogWriter.Level.Error, "No datalog header received");
            }
            return headerEntries;
        }

        /// <summary>
        /// Gets the dataLogger module raw data.
        /// </summary>
        /// <param name="rawDataLoggerData">DataLogger file content.</param>
        /// <returns>raw data of datalog modules</returns>
        private List<ModuleRawDataWrapper> GetModulesRawData(byte[] rawDataLoggerData)
        {
            // Walks the same ten-byte header entries as GetDataLoggerHeader, from offset 4 until a
            // zero module ID, and cuts out each module's body. The list must end with a zero ID
            // inside the data or the read runs past the array.
            List<ModuleRawDataWrapper> modulesRawData = new List<ModuleRawDataWrapper>();
            // The cursor j starts at the first header entry, just past the leading count. A null
            // input fails here in Array.Copy with ArgumentNullException.
            int j = 0;
            j = DATA_LENGTH_BYTES;
            int startPtr = 0;
            Int32 length = 0;
            byte[] moduleIDArr = new byte[2];
            Array.Copy(rawDataLoggerData, j, moduleIDArr, 0, moduleIDArr.Length);

            // The module ID is converted once for the loop test. It is kept both as a number and
            // as its raw bytes in the wrapper.
            UInt16 moduleid = CustomBitConverter.ToUInt16(moduleIDArr, 0);
            j += SHORT_LENGTH;

            while (moduleid != 0)
            {
                byte[] startPntr = new byte[LONG_LENGTH];
                byte[] len = new byte[LONG_LENGTH];
                Array.Copy(rawDataLoggerData, j, startPntr, 0, startPntr.Length);
                // Start pointer and length are read as signed 32-bit values, which is why the
                // range check below also rejects negatives.
                startPtr = CustomBitConverter.ToInt32(startPntr, 0);
                j += LONG_LENGTH;

                Array.Copy(rawDataLoggerData, j, len, 0, len.Length);
                length = CustomBitConverter.ToInt32(len, 0);
                j += LONG_LENGTH;

                // The bound check widens to long so a start pointer near Int32.MaxValue cannot
                // overflow the sum and slip past. Each module body is read from startPtr + 4,
                // skipping four bytes at the pointed-to position; for example startPtr 100 and
                // length 50 copy bytes 104 to 153, so the array must hold at least 154 bytes.
                if (length < 0 || startPtr < 0 || (long)startPtr + LONG_LENGTH + length > rawDataLoggerData.Length)
                {
                    throw new InvalidDataException("Datalog module start pointer or length is out of range.");
                }

                byte[] moduleRawData = new byte[length];
                Array.Copy(rawDataLoggerData, startPtr + LONG_LENGTH, moduleRawData, 0, length);
                // The wrapper keeps a reference to moduleIDArr. That is why a fresh array is
                // allocated before the next ID is read, instead of overwriting this one.
                ModuleRawDataWrapper moduleRawDataWrapper = new ModuleRawDataWrapper() { ModuleID = moduleid, ModuleIDRawLevel = moduleIDArr, ModuleRawData = moduleRawData };
                modulesRawData.Add(moduleRawDataWrapper);

                moduleIDArr = new byte[2];
                // After the entry's ten bytes, j points at the next entry's ID. Its value decides
                // whether the loop runs again, so the cursor advances by exactly one entry per
                // pass.
                Array.Copy(rawDataLoggerData, j, moduleIDArr, 0, moduleIDArr.Length);
                moduleid = CustomBitConverter.ToUInt16(moduleIDArr, 0);
                j += SHORT_LENGTH;
            }

            return modulesRawData;
        }

        /// <summary>
        /// Gets the data logger data.
        /// </summary>
        /// <param name="bytesDataLoggerFileID">dataLogger FileID.</param>
        /// <param name="rawDataLoggerData">The raw data logger data.</param>
        /// <param name="deviceTickTime">device Tick Time.</param>
        /// <param name="machineTime">machine Time.</param>
        /// <returns>DataLoggerDataProvider</returns>
        private DataLoggerDataProvider GetDataLoggerData(byte[] bytesDataLoggerFileID, byte[] rawDatalogData
            , uint deviceTickTime, DateTime machineTime, UInt16 assetID)
        {
            // There is no catch here. DataLogProviderCreationFailedException, InvalidDataException
            // and array exceptions go straight to GetDataLoggerConfig, which decides how each one
            // is wrapped.
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - GetDataLoggerData(...)");
                // All module bodies are cut out before any is parsed. A bad header entry therefore
                // fails the whole download before a provider exists.
                List<ModuleRawDataWrapper> modulesRawData = this.GetModulesRawData(rawDatalogData);
                // A log with no modules is treated as a missing header rather than returned empty.
                if (modulesRawData.Count == 0)
                {
                    throw new DataLogProviderCreationFailedException(CommonAppResources.DATA_LOG_HEADER_NOT_FOUND);
                }
                // The provider records the file ID bytes, the tick count and host time paired in
                // GetDataLoggerConfig, and the asset ID as two bytes.
                DataLoggerDataProvider dataLoggerDataProvider = new DataLoggerDataProvider(bytesDataLoggerFileID
                    , deviceTickTime, machineTime, CustomBitConverter.GetBytes(assetID));

                foreach (ModuleRawDataWrapper moduleRawDataWrapper in modulesRawData)
                {
                    byte[] moduleRawData = moduleRawDataWrapper.ModuleRawData;

                    // Each module body opens with a 2-byte field skipped here, then the 2-byte
                    // module version and the 2-byte field count.
                    int incrementor = 0;
                    incrementor += SHORT_LENGTH;

                    byte[] moduleVersionArr = new byte[2];
                    Array.Copy(moduleRawData, incrementor, moduleVersionArr, 0, moduleVersionArr.Length);
                    UInt16 moduleVersion = CustomBitConverter.ToUInt16(moduleVersionArr, 0);
                    // The module is built from the raw ID bytes kept by GetModulesRawData and the
                    // raw version bytes just read from the body.
                    Module module = new Module(moduleRawDataWrapper.ModuleIDRawLevel, moduleVersionArr);
                    incrementor += SHORT_LENGTH;

                    // A fresh array holds the field count, so the version array already handed to
                    // Module is not overwritten.
                    moduleVersionArr = new byte[2];
                    Array.Copy(moduleRawData, incrementor, moduleVersionArr, 0, moduleVersionArr.Length);
                    UInt16 noOfFields = CustomBitConverter.ToUInt16(moduleVersionArr, 0);
                    incrementor += SHORT_LENGTH;

                    // The header ends after the six fixed bytes plus seven bytes per field
                    // descriptor (2-byte field ID, 4-byte record count, 1-byte record width). For
                    // example 3 fields give 6 + 21 = 27, so field data starts at offset 27 of the
                    // module body.
                    Int32 endOfHeaderIncrementor = noOfFields * MODULEHEADER_FIELDMETA_LENGTH + MODULEHEADER_MANFIELD_LENGTH;
                    List<FieldRawDataWrapper> fieldHeaderWrappers = new List<FieldRawDataWrapper>();
                    // Descriptors are read until the cursor reaches the header end. For 2 fields
                    // the end is 20, and descriptors are read at offsets 6 and 13. With 0 fields
                    // the end is 6, no descriptor is read and the module gets no blocks.
                    while (incrementor < endOfHeaderIncrementor)
                    {
                        byte[] fieldIDArr = new byte[2];
                        Array.Copy(moduleRawData, incrementor, fieldIDArr, 0, fieldIDArr.Length);
                        UInt16 fieldID = CustomBitConverter.ToUInt16(fieldIDArr, 0);
                        incrementor += SHORT_LENGTH;

                        byte[] noRecsArr = new byte[4];
                        Array.Copy(moduleRawData, incrementor, noRecsArr, 0, noRecsArr.Length);
                        Int32 noOfRecords = CustomBitConverter.ToInt32(noRecsArr, 0);
                        incrementor += LONG_LENGTH;

                        // Record width is a single byte, so each record is 0 to 255 bytes. A data
                        // field of width 0 has no bytes and yields no rows.
                        byte bytes = moduleRawData[incrementor];
                        incrementor++;

                        FieldRawDataWrapper fieldRawDataWrapper = new FieldRawDataWrapper() { FieldID = fieldID, FieldIDRawLevel = fieldIDArr, NoOfRecords = noOfRecords, NoBytes = bytes };
                        fieldHeaderWrappers.Add(fieldRawDataWrapper);
                    }

                    // Field data begins right after the header whatever the descriptor loop
                    // advanced to, so a descriptor list that overruns its count cannot shift where
                    // data is read.
                    incrementor = endOfHeaderIncrementor;
                    UInt16 writePosition = 0;
                    bool isWrapped = false;
                    bool isIndexFieldFound = false;

                    // Field data lies back to back in descriptor order, starting at the header
                    // end. With the header ending at 27 and fields of 3 two-byte records and then
                    // 4 one-byte records, the first field spans bytes 27 to 32 and the second
                    // bytes 33 to 36.
                    Int32 countByteTill = endOfHeaderIncrementor;
                    foreach (FieldRawDataWrapper fieldRawDataWrapper in fieldHeaderWrappers)
                    {
                        // Record count times record width is taken as long so a large count from
                        // the device cannot wrap negative in Int32 before the range check; a
                        // negative count also fails the check rather than reaching the array
                        // allocation.
                        long fieldByteCount = (long)fieldRawDataWrapper.NoOfRecords * fieldRawDataWrapper.NoBytes;
                        if (fieldByteCount < 0 || countByteTill < 0 || (long)countByteTill + fieldByteCount > moduleRawData.Length)
                        {
                            throw new InvalidDataException("Datalog field record count is out of range.");
                        }
                        // After the check, the byte count fits within the module body, so the cast
                        // to Int32 keeps its value.
                        Int32 countByte = (Int32)fieldByteCount;
                        byte[] tempFieldData = new byte[countByte];
                        Array.Copy(moduleRawData, countByteTill, tempFieldData, 0, tempFieldData.Length);

                        // The field's raw bytes are stored on its wrapper, where the second pass
                        // slices them into rows.
                        fieldRawDataWrapper.FieldRawData = tempFieldData;

                        // Field 1 holds a 16-bit value whose being positive marks the log as
                        // wrapped; field 0 holds the next write position. Both are read from the
                        // first two bytes of their field data, so those fields must carry at least
                        // two bytes.
                        if (fieldRawDataWrapper.FieldID == INDEX_WRAP_FIELD_ID)
                        {
                            isWrapped = CustomBitConverter.ToInt16(tempFieldData, 0) > 0 ? true : false;
                        }
                        else if (fieldRawDataWrapper.FieldID == INDEX_FIELD_ID)
                        {
                            isIndexFieldFound = true;
                            writePosition = CustomBitConverter.ToUInt16(tempFieldData, 0);
                        }

                        // Advancing by the field's byte count moves the cursor to the next field's
                        // first byte, as laid out in the example above.
                        countByteTill += countByte;
                    }

                    // Rows are built in a second pass because the position and wrap fields may
                    // appear anywhere in the descriptor list. Both values must be known before any
                    // data field is sliced.
                    foreach (FieldRawDataWrapper fieldRawDataWrapper in fieldHeaderWrappers)
                    {
                        // The position and wrap fields describe the log itself and are not turned
                        // into data blocks.
                        if (fieldRawDataWrapper.FieldID != INDEX_FIELD_ID && fieldRawDataWrapper.FieldID != INDEX_WRAP_FIELD_ID)
                        {
                            // One list of rows per data field. Each row is a new array of the
                            // field's record width, so rows never share storage with the field
                            // data.
                            List<Byte[]> indexData = new List<byte[]>();
                            // When wrapped, rows are reordered oldest first: from the write
                            // position to the end, then from the start. For example with 5 records
                            // of 2 bytes and position 3, rows 3 and 4 come first, then rows 0, 1
                            // and 2.
                            if (isWrapped)
                            {
                                // A position past the record count would read outside the field
                                // data, so the log is rejected instead.
                                if (writePosition > fieldRawDataWrapper.NoOfRecords)
                                {
                                    throw new DataLogProviderCreationFailedException(CommonAppResources.INCORRECT_INDEX_DETAILS);
                                }

                                // Byte offset of the row at the write position. For width 2 and
                                // position 3, the first row copied starts at byte 6.
                                Int32 indexByteTill = writePosition * fieldRawDataWrapper.NoBytes;
                                Byte[] fieldRawData = fieldRawDataWrapper.FieldRawData;
                                // The field length is records times width, so stepping by width
                                // always lands on row boundaries, and the last row ends exactly at
                                // the field's end.
                                while (indexByteTill < fieldRawData.Length)
                                {
                                    Byte[] rawIndexData = new byte[fieldRawDataWrapper.NoBytes];
                                    Array.Copy(fieldRawData, indexByteTill, rawIndexData, 0, fieldRawDataWrapper.NoBytes);
                                    indexData.Add(rawIndexData);
                                    indexByteTill += fieldRawDataWrapper.NoBytes;
                                }
                                // With position 0, the first pass already covered every row from
                                // the start, so a second pass would only repeat them.
                                if (writePosition != 0)
                                {
                                    // Rows before the write position are appended after the tail
                                    // to complete the oldest-first order. For position 3 and width
                                    // 2, this copies bytes 0 to 5.
                                    indexByteTill = 0;
                                    Int32 endCount = writePosition * fieldRawDataWrapper.NoBytes;
                                    while (indexByteTill < endCount)
                                    {
                                        Byte[] rawIndexData = new byte[fieldRawDataWrapper.NoBytes];
                                        Array.Copy(fieldRawData, indexByteTill, rawIndexData, 0, fieldRawDataWrapper.NoBytes);
                                        indexData.Add(rawIndexData);
                                        indexByteTill += fieldRawDataWrapper.NoBytes;
                                    }
                                }                                
                            }
                            else if (isIndexFieldFound)
                            {
                                // Without wrapping, a position greater than the record count is
                                // rejected the same way as for a wrapped log.
                                if (writePosition > fieldRawDataWrapper.NoOfRecords)
                                {
                                    throw new DataLogProviderCreationFailedException(CommonAppResources.INCORRECT_INDEX_DETAILS);
                                }
                                // Position 0 means nothing has been written yet, so the field's
                                // block is added with no rows.
                                if (writePosition != 0)
                                {
                                    Int32 indexByteTill = 0;
                                    // This equals position times width, so only the rows already
                                    // written are kept. Position 3 with width 2 copies bytes 0 to
                                    // 5, which are rows 0 to 2.
                                    Int32 endCount = (writePosition - 1) * fieldRawDataWrapper.NoBytes + fieldRawDataWrapper.NoBytes;
                                    Byte[] fieldRawData = fieldRawDataWrapper.FieldRawData;
                                    while (indexByteTill < endCount)
                                    {
                                        Byte[] rawIndexData = new byte[fieldRawDataWrapper.NoBytes];
                                        Array.Copy(fieldRawData, indexByteTill, rawIndexData, 0, fieldRawDataWrapper.NoBytes);
                                        indexData.Add(rawIndexData);
                                        indexByteTill += fieldRawDataWrapper.NoBytes;
                                    }
                                }
                            }
                            else
                            {
                                // When the module has no position field, every record is taken in
                                // stored order and the wrap flag plays no part.
                                Int32 indexByteTill = 0;
                                Byte[] fieldRawData = fieldRawDataWrapper.FieldRawData;
                                while (indexByteTill < fieldRawData.Length)
                                {
                                    Byte[] rawIndexData = new byte[fieldRawDataWrapper.NoBytes];
                                    Array.Copy(fieldRawData, indexByteTill, rawIndexData, 0, fieldRawDataWrapper.NoBytes);
                                    indexData.Add(rawIndexData);
                                    indexByteTill += fieldRawDataWrapper.NoBytes;
                                }
                            }

                            // The block is added even when it holds no rows, so each data field of
                            // the module still appears in the provider and in the saved DLF.
                            module.AddDataBlock(new DataBlock(fieldRawDataWrapper.FieldIDRawLevel, indexData));
                        }
                    }
                    // The module is added only after all its fields parse. Any exception abandons
                    // the provider entirely, and nothing is stored in the asset map.
                    dataLoggerDataProvider.AddModule(module);
                }
                return dataLoggerDataProvider;
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - GetDataLoggerData(...)");
            }
        }

        /// <summary>
        /// Command_onprogresseventhandler
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">command event arguments</param>
        private void Command_OnCmdProgressEventHandler(object sender, Dorrero.InsightII.Interfaces.FwUpdateDialogProgressState e)
        { 
        }

        /// <summary>
        /// Command_onCmdCompleteEventHandler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">command event arguments</param>
        private void Command_OnCmdCompleteEventHandler(object sender, CmdEventArgs e)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - Command_OnCmdCompleteEventHandler(...)");
                // Every command raises this once, so the handler unsubscribes itself to keep the
                // command from holding a reference to this client after completion.
                CommandBase cmd = (CommandBase)sender;
                cmd.OnCmdCompleteEventHandler -= Command_OnCmdCompleteEventHandler;
                // Result and error code are logged before the switch, so a failing command leaves
                // a trace even when the switch throws.
                String message = String.Format("Command completion call. Result : {0}, ErrorCode : {1}.", e.Result, e.ErrorCode);
                LogWriter.Write(LogWriter.Level.Debug, message);
                // Failures are reported by throwing from the completion handler, so callers see
                // them as exceptions from ExecuteCommand. Plain failures other than a refused
                // requester ID write pass silently, so the caller must also check the returned
                // data for null.
                switch (e.Result)
                {
                    case CmdResult.Success:
                        //As no action is required return from here.
                        break;
                    case CmdResult.Error:
                        // Error results carry an error code. Only NOT_AUTHENTICATED is escalated;
                        // other codes leave the command's reply data as it is.
                        switch (e.ErrorCode)
                        {
                            // A refused requester ID write surfaces as
                            // UnauthorizedAccessException, which UpdateConfiguration rethrows
                            // unchanged so the caller can treat it as an access problem.
                            case ErrorCode.NOT_AUTHENTICATED:
                                throw new UnauthorizedAccessException();
                            default:
                                //As no action is required return from here.
                                break;
                        }
                        break;
                    case CmdResult.Busy:
                        // Busy and Timeout become CommandFailedException with a resource message.
                        // The public methods then wrap it in their own failure types.
                        throw new Dorrero.InsightII.Interfaces.CommandFailedException(String.Format(CommonAppResources.COMMAND_FAILURE, "Device Busy"));
                    case CmdResult.Timeout:
                        throw new Dorrero.InsightII.Interfaces.CommandFailedException(String.Format(CommonAppResources.COMMAND_FAILURE, "Communication channel timeout"));
                    case CmdResult.CommunicationFailed:
                        // When the transport supplied its own exception, it is rethrown as is.
                        // Callers may then receive a type other than CommandFailedException and
                        // handle it in their general catch clauses.
                        if (e.innerException != null)
                        {
                            throw e.innerException;
                        }
                        else
                        {
                            throw new Dorrero.InsightII.Interfaces.CommandFailedException(String.Format(CommonAppResources.COMMAND_FAILURE, "Communication failed."), e.Result);
                        }
                    case CmdResult.BluetoothDisconnected:
                        // A disconnect keeps the transport's exception as the inner exception,
                        // whether or not one was supplied.
                        throw new Dorrero.InsightII.Interfaces.CommandFailedException("Bluetooth has unexpectedly disconnected.", e.innerException);
                }
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - Command_OnCmdCompleteEventHandler(...)");
            }
        }

        /// <summary>
        /// Writes one index of any object. Every failure is wrapped in ActionCommandFailedException
        /// with the original as inner exception, including the UnauthorizedAccessException raised
        /// for a refused write. The entry trace is written before the try.
        /// </summary>
        public void executeActionCommand(byte[] objectID, byte indexID, byte indexLength, byte[] indexData)
        {
            LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - executeActionCommand()");
            try
            {
                WriteIndex indexCommand = new WriteIndex(objectID, indexID, indexLength, indexData);
                indexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                commManager.CommunicationClient.ExecuteCommand(indexCommand);
            }
            catch (CommandFailedException cfe)
            {
                LogWriter.Write(LogWriter.Level.Error, cfe.Message);
                throw new ActionCommandFailedException(CommonAppResources.ACTION_COMMAND_FAILED, cfe);
            }
            catch (CommandCreationFailedException cce)
            {
                LogWriter.Write(LogWriter.Level.Error, cce.Message);
                throw new ActionCommandFailedException(CommonAppResources.ACTION_COMMAND_FAILED, cce);
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                throw new ActionCommandFailedException(CommonAppResources.ACTION_COMMAND_FAILED, e);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - executeActionCommand()");
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Each access talks to the device: both object-ID lists are read, then every configuration
        /// file, and the cached provider is rebuilt from scratch. Nothing is reused between
        /// accesses.
        /// </summary>
        public ConfigDataProvider Configurations
        {
            get
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - GetConfiguration()");
                    ConfigFileMetaData fileMetaData = null;
                    // The provider is cleared first so that a failed read leaves no stale
                    // configuration for UpdateConfiguration or SaveConfiguration to use.
                    _configDataProvider = null;
                    // Stays null when the calibration list is empty. The metadata built below then
                    // carries a null calibration ID.
                    byte[] fileCalibData = null;
                    // Both lists are read before any file and before a new provider is created. A
                    // failure in either list read leaves the cache null.
                    List<byte[]> filesObjectsData = this.GetConfigObjectIDs();
                    List<byte[]> filesCalibData = this.GetConfigAndCalibObjectIDs();

                    // Only the last ID returned by the configuration-and-calibration index is
                    // kept, and it is attached to every file read below.
                    foreach (byte[] data in filesCalibData)
                    {
                        fileCalibData = data;
                    }

                    if (filesObjectsData != null)
                    {
                        _configDataProvider = new ConfigDataProvider();
                        // Version and device type come from the last GetConfigHeader or boot
                        // loader header call. Without such a call, both are 0.
                        _configDataProvider.SWVersion = _swVersion;
                        _configDataProvider.DeviceType = _deviceType;
                        foreach (byte[] fileObjectData in filesObjectsData)
                        {
                            byte[] configFilesContents = null;
                            // Each listed file is read in full. A file whose read returns no data
                            // is skipped with a warning, and the remaining files are still read.
                            configFilesContents = GetRawConfigurationData(fileObjectData);
                            if (configFilesContents != null)
                            {
                                fileMetaData = new ConfigFileMetaData(fileObjectData, fileCalibData);

                                // File contents start with a 4-byte count that is skipped. Each
                                // record that follows is a 2-byte object ID, a 1-byte index ID, a
                                // 1-byte length and that many value bytes; for example length 3
                                // makes the record 7 bytes.
                                int incrementer = DATA_LENGTH_BYTES; /* Remove the first 4 data bytes count as of now */
                                // Object IDs are byte arrays, so a ByteArrayComparer is needed for
                                // two records with equal bytes to land under the same key.
                                Dictionary<byte[], Dictionary<byte, IndexMetaData>> objectWiseDataCollection = new Dictionary<byte[], Dictionary<byte, IndexMetaData>>(new ByteArrayComparer());
                                // Records are parsed until the cursor reaches the end. A record
                                // cut short makes the byte read or Array.Copy throw, which ends
                                // the whole getter through the catch below.
                                while (incrementer < configFilesContents.Length)
                                {
                                    byte[] objectID = new byte[2];
                                    // Only the first byte is filled and used, because the index ID
                                    // is one byte in the record.
                                    byte[] indexID = new byte[2];
                                    byte[] indexValue = null;

                                    System.Array.Copy(configFilesContents, incrementer, objectID, 0, SHORT_LENGTH);
                                    incrementer += SHORT_LENGTH;

                                    indexID[0] = configFilesContents[incrementer];
                                    incrementer += 1;

                                    byte indexLength = configFilesContents[incrementer];
                                    incrementer++;
                                    // A length of 0 gives an empty value and a 4-byte record. The
                                    // one-byte length limits each value to 255 bytes.
                                    indexValue = new byte[indexLength];

                                    System.Array.Copy(configFilesContents, incrementer, indexValue, 0, indexLength);
                                    incrementer += indexLength;

                                    // Every index records the file ID it was read from and the
                                    // calibration ID chosen above.
                                    IndexMetaData indexMetadata = new IndexMetaData(fileObjectData, fileCalibData, objectID, indexID[0], indexValue);
                                    // When an object and index repeat in a file, the later value
                                    // overwrites the earlier one and the first metadata object is
                                    // kept.
                                    if (objectWiseDataCollection.ContainsKey(objectID))
                                    {
                                        if (objectWiseDataCollection[objectID].ContainsKey(indexID[0]))
                                        {
                                            objectWiseDataCollection[objectID][indexID[0]].Value = indexValue;
                                        }
                                        else
                                        {
                                            objectWiseDataCollection[objectID].Add(indexID[0], indexMetadata);
                                        }
                                    }
                                    else
                                    {
                                        Dictionary<byte, IndexMetaData> indexIDCollection = new Dictionary<byte, IndexMetaData>();
                                        indexIDCollection.Add(indexID[0], indexMetadata);
                                        // objectID is a new array for each record and is not
                                        // changed after it becomes a key, so the comparer keeps
                                        // finding it.
                                        objectWiseDataCollection.Add(objectID, indexIDCollection);
                                    }
                                }

                                foreach (KeyValuePair<byte[], Dictionary<byte, IndexMetaData>> keyValuePair in objectWiseDataCollection)
                                {
                                    // One ObjectMetaData is built per distinct object ID, holding
                                    // all of its indices, and is attached to the file's metadata.
                                    ObjectMetaData objectMetaData = new ObjectMetaData(keyValuePair.Key);
                                    objectMetaData.AddIndexMetaDataRange(keyValuePair.Value.Values);
                                    fileMetaData.AddObjectMetaData(objectMetaData);
                                }
                                // A file is added to the provider only after all of its records
                                // parse.
                                _configDataProvider.AddFileMetaData(fileMetaData);
                            }
                            else
                            {
                                string message = String.Format("No configuration data can be retrieved from FileID {0}", fileObjectData.ToString());
                                LogWriter.Write(LogWriter.Level.Warning, message);
                            }
                        }
                    }
                    else
                    {
                        // Thrown inside the try, so it is logged by the catch below before
                        // reaching the caller.
                        throw new ConfigProviderCreationFailedException(CommonAppResources.ASSET_CONFIG_OBJECTS_NOT_AVAILABLE);
                    }
                    return _configDataProvider;
                }
                catch (Exception e)
                {
                    // Every exception is logged and rethrown unchanged, so callers see the
                    // command, parsing or provider exception itself.
                    LogWriter.Write(e);
                    throw;
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - GetConfiguration()");
                }
            }
        }

        /// <summary>
        /// Returns null for every ID; no raw IQ2 data is read from the device in this mode.
        /// </summary>
        public byte[] GetRawIQ2Configurations(string uniqueIQ2FileId)
        {
            return null;
        }

        /// <summary>
        /// Gets the data logger config.
        /// </summary>
        /// <param name="dataLoggerFileID">dataLogger FileID.</param>
        /// <returns>DataLoggerDataProvider</returns>
        public DataLoggerDataProvider GetDataLoggerConfig(ushort dataLoggerFileID, UInt16 assetID)
        {
            try
            {
                // The device tick count from asset index 5 is read together with the host clock,
                // pairing the two times so log timestamps can later be related to wall time.
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - GetDataLoggerConfig(..)");

                // The file ID is sent as two bytes, and the same bytes are stored in the provider.
                byte[] bytesDataLoggerFileID = CustomBitConverter.GetBytes(dataLoggerFileID);
                int offset = 0;
                /* keep 0 only as we need to fetch all contents */
                ReadFile fileCommand = new ReadFile(bytesDataLoggerFileID, REQUESTERID, offset);
                fileCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                // The file is downloaded before the tick count is read. The tick value and
                // DateTime.Now therefore both describe the moment just after the download.
                commManager.CommunicationClient.ExecuteCommand(fileCommand);
                // Requests 4 bytes, which ToUInt32 below reads from the start of the reply as the
                // tick count.
                ReadIndex indexCommand = new ReadIndex(CustomBitConverter.GetBytes(ASSET_ID), 0x05, 4);
                indexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                commManager.CommunicationClient.ExecuteCommand(indexCommand);

                uint deviceTickTime = CustomBitConverter.ToUInt32(indexCommand.IndexData, 0);

                // If the file read returned no data, GetModulesRawData fails in Array.Copy. That
                // failure ends up wrapped in the general Exception below rather than in
                // DataLogProviderCreationFailedException.
                DataLoggerDataProvider dataLoggerDataProvider = GetDataLoggerData(bytesDataLoggerFileID, fileCommand.FileData
                    , deviceTickTime, DateTime.Now, assetID);

                dataLoggerDataProvider.SWVersion = _swVersion;
                dataLoggerDataProvider.DeviceType = _deviceType;

                // The provider is stored per asset and a repeated download for the same asset
                // replaces the earlier one; SaveConfiguration writes everything in this map.
                _assetIDToDataLoggerMap[assetID] = dataLoggerDataProvider;
                return dataLoggerDataProvider;
            }
            catch (DataLogProviderCreationFailedException)
            {
                // Errors raised while building the provider, such as no modules or a bad write
                // position, pass up unchanged. InvalidDataException from the range checks falls to
                // the general catch instead.
                throw;
            }
            catch (CommandCreationFailedException cce)
            {
                LogWriter.Write(LogWriter.Level.Error, cce.Message);
                // Command failures are wrapped with the command's message, so the caller sees one
                // exception type for device problems during a download.
                throw new DataLogProviderCreationFailedException(String.Format(CommonAppResources.DATA_LOG_CREATION_FAILED, cce.Message), cce);
            }
            catch (CommandFailedException cfe)
            {
                LogWriter.Write(LogWriter.Level.Error, cfe.Message);
                throw new DataLogProviderCreationFailedException(String.Format(CommonAppResources.DATA_LOG_CREATION_FAILED, cfe.Message), cfe);
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                throw new Exception("DataLogger information from connected actuator could not be retrieved", e);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - GetDataLoggerConfig(..)");
            }
        }

        public void UpdateConfiguration(ReadOnlyCollection<IndexMetaData> indexCollection)
        {
            // A null collection is rejected before any logging or device access.
            if (indexCollection == null)
            {
                throw new ArgumentNullException("indexCollection");
            }

            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - UpdateConfiguration");
                // Changes are grouped per calibration file and each group is written in one
                // command, in the same record layout the file reader parses: 2-byte object ID,
                // 1-byte index ID, 1-byte length, value.
                Dictionary<UInt16, List<byte>> fileCalibData = new Dictionary<ushort, List<byte>>();
                // All indices are grouped first, and nothing is written until the loop ends. A bad
                // entry therefore stops the update before any command is sent.
                foreach (IndexMetaData indexData in indexCollection)
                {
                    // The cached provider is updated before any write, so it already holds the new
                    // values even if a later write fails. The cache must have been filled by
                    // Configurations first.
                    this._configDataProvider[indexData.FileID][indexData.ObjectID][indexData.ID].Value = indexData.Value;

                    // Example: two indices in one calibration file, with values of 2 and 1 bytes,
                    // give records of 6 and 5 bytes, written as one 11-byte file.
                    if (fileCalibData.ContainsKey(indexData.CalibrationFileID))
                    {
                        fileCalibData[indexData.CalibrationFileID].AddRange(CustomBitConverter.GetBytes(indexData.ObjectID));
                        fileCalibData[indexData.CalibrationFileID].Add(indexData.ID);
                        // Value length is sent as one byte, so values longer than 255 bytes have
                        // their length truncated.
                        fileCalibData[indexData.CalibrationFileID].Add((byte)indexData.Value.Length);
                        fileCalibData[indexData.CalibrationFileID].AddRange(indexData.Value);
                    }
                    else
                    {
                        List<byte> rawData = new List<byte>();
                        rawData.AddRange(CustomBitConverter.GetBytes(indexData.ObjectID));
                        rawData.Add(indexData.ID);
                        rawData.Add((byte)indexData.Value.Length);
                        rawData.AddRange(indexData.Value);
                        fileCalibData.Add(indexData.CalibrationFileID, rawData);
                    }
                }

                // Sends one WriteFile per calibration file, in the order the dictionary enumerates
                // its keys. Files written before a failing command are not rolled back here.
                foreach (UInt16 calibFileID in fileCalibData.Keys)
                {
                    // The command's length is the byte count of the grouped records, matching the
                    // array passed with it.
                    WriteFile writeCommand = new WriteFile(CustomBitConverter.GetBytes(calibFileID)
                        , REQUESTERID, fileCalibData[calibFileID].Count, fileCalibData[calibFileID].ToArray());
                    writeCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                    commManager.CommunicationClient.ExecuteCommand(writeCommand);
                }
            }
            catch (UnauthorizedAccessException)
            {
                throw;
            }
            catch (OnlineActuatorUpdateFailedException)
            {
                // Update failures already in the final type pass through without a second wrap.
                throw;
            }
            catch (CommandFailedException cfe)
            {
                // Command failures become OnlineActuatorUpdateFailedException, carrying the
                // command message and the original exception. Anything else is logged and wrapped
                // in a general Exception.
                LogWriter.Write(LogWriter.Level.Error, cfe.Message);
                throw new OnlineActuatorUpdateFailedException(String.Format(CommonAppResources.ONLINE_UPDATE_FAILED, cfe.Message), cfe);
            }
            catch (CommandCreationFailedException cce)
            {
                LogWriter.Write(LogWriter.Level.Error, cce.Message);
                throw new OnlineActuatorUpdateFailedException(String.Format(CommonAppResources.ONLINE_UPDATE_FAILED, cce.Message), cce);
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                throw new Exception("Unable to update configuration to the online actuator.", e);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - UpdateConfiguration");
            }
        }

        /// <summary>
        /// Writes the cached configuration as an ACF file and every downloaded data log as one DLF
        /// file beside it. Each part is skipped when it has nothing to write, so with neither
        /// present no file is written.
        /// </summary>
        public void SaveConfiguration(string acfFileName)
        {
            // An empty name is rejected like null, before any file is touched.
            if (string.IsNullOrEmpty(acfFileName))
            {
                throw new ArgumentNullException("acfFileName");
            }

            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - SaveConfiguration");
                // Without a prior Configurations read, the ACF part is skipped silently while data
                // logs are still saved.
                if (_configDataProvider != null)
                {
                    ActuatorConfigurationData acfData = new ActuatorConfigurationData();
                    List<object> fileNodes = new List<object>();
                    Header header = new Header();
                    header.SwVersion = _configDataProvider.SWVersion;
                    header.DeviceTypeCode = _configDataProvider.DeviceType;
                    acfData.Header = header;
                    foreach (ConfigFileMetaData fileMetaData in _configDataProvider.Files)
                    {
                        // A file marked unused is written whole as an unused file node, with every
                        // object and index as unused, whatever the objects' own flags say.
                        if (fileMetaData.IsUnUsed)
                        {
                            ActuatorConfigurationDataUnusedFile unusedFileData = new ActuatorConfigurationDataUnusedFile();
                            unusedFileData.FileID = CustomBitConverter.GetBytes(fileMetaData.ID);
                            unusedFileData.CalibrationFileID = CustomBitConverter.GetBytes(fileMetaData.CalID);

                            List<UnusedObject> unusedObjects = new List<UnusedObject>();
                            foreach (ObjectMetaData objectMetaData in fileMetaData.ObjectsCollection)
                            {
                                UnusedObject unusedObject = new UnusedObject();
                                unusedObject.ObjectID = CustomBitConverter.GetBytes(objectMetaData.ID);

                                List<Index> indices = new List<Index>();
                                foreach (IndexMetaData indexMetaData in objectMetaData.IndexCollection)
                                {
                                    Index index = new Index();
                                    index.IndexID = indexMetaData.ID;
                                    index.Value = indexMetaData.Value;
                                    indices.Add(index);
                                }
                                unusedObject.Indices = indices.ToArray();
                                unusedObjects.Add(unusedObject);
                            }
                            unusedFileData.UnidentifiedObject = unusedObjects.ToArray();
                            fileNodes.Add(unusedFileData);
                        }
                        else
                        {
                            ActuatorConfigurationDataFile fileData = new ActuatorConfigurationDataFile();
                            fileData.FileID = CustomBitConverter.GetBytes(fileMetaData.ID);
                            fileData.CalibrationFileID = CustomBitConverter.GetBytes(fileMetaData.CalID);

                            List<object> objectNodes = new List<object>();
                            foreach (ObjectMetaData objectMetaData in fileMetaData.ObjectsCollection)
                            {
                                // In a used file, an unused object keeps all of its indices under
                                // an UnusedObject node without per-index choice types.
                                if (objectMetaData.IsUnUsed)
                                {
                                    UnusedObject unusedObject = new UnusedObject();
                                    unusedObject.ObjectID = CustomBitConverter.GetBytes(objectMetaData.ID);

                                    List<Index> unusedIndices = new List<Index>();
                                    foreach (IndexMetaData indexMetaData in objectMetaData.IndexCollection)
                                    {
                                        Index index = new Index();
                                        index.IndexID = indexMetaData.ID;
                                        index.Value = indexMetaData.Value;
                                        unusedIndices.Add(index);
                                    }
                                    unusedObject.Indices = unusedIndices.ToArray();
                                    objectNodes.Add(unusedObject);
                                }
                                else
                                {
                                    ActuatorConfigurationDataFileObject fileObjectData = new ActuatorConfigurationDataFileObject();
                                    fileObjectData.ObjectID = CustomBitConverter.GetBytes(objectMetaData.ID);

                                    List<Index> indices = new List<Index>();
                                    List<ItemsChoiceType> indexTypes = new List<ItemsChoiceType>();
                                    foreach (IndexMetaData indexMetaData in objectMetaData.IndexCollection)
                                    {
                                        Index index = new Index();
                                        index.IndexID = indexMetaData.ID;
                                        index.Value = indexMetaData.Value;
                                        indices.Add(index);
                                        // Items and ItemsElementName are parallel arrays. Each
                                        // index added here gets exactly one choice entry, so the
                                        // two arrays keep the same length and order.
                                        if (indexMetaData.IsUnUsed)
                                        {
                                            indexTypes.Add(ItemsChoiceType.UnsedIndex);
                                        }
                                        else
                                        {
                                            indexTypes.Add(ItemsChoiceType.Index);
                                        }
                                    }
                                    fileObjectData.Indices = new ActuatorConfigurationDataFileObjectIndices();
                                    fileObjectData.Indices.Items = indices.ToArray();
                                    fileObjectData.Indices.ItemsElementName = indexTypes.ToArray();

                                    objectNodes.Add(fileObjectData);
                                }
                            }

                            fileData.Items = objectNodes.ToArray();

                            fileNodes.Add(fileData);
                        }
                    }

                    acfData.Items = fileNodes.ToArray();
                    // The ACF is written before the data logs, so a failure in the log part leaves
                    // the ACF already saved.
                    ACFDataProvider.SaveConfigurationData(acfFileName, acfData);
                }
                // Data logs are saved beside the configuration file as name_{ticks}.dlf, the
                // current tick count keeping each save from overwriting an earlier one.
                if (_assetIDToDataLoggerMap.Keys.Count > 0)
                {
                    AssetDataLoggers assetDataLoggers = new AssetDataLoggers();
                    List<AssetDataLoggersDataLogger> dataLoggerNodes = new List<AssetDataLoggersDataLogger>();
                    foreach (KeyValuePair<UInt16, DataLoggerDataProvider> keyValuePair in _assetIDToDataLoggerMap)
                    {
                        AssetDataLoggersDataLogger dataLogger = new AssetDataLoggersDataLogger();
                        dataLogger.AssetID = CustomBitConverter.GetBytes(keyValuePair.Key);
                        dataLogger.FileID = CustomBitConverter.GetBytes(keyValuePair.Value.FileID);

                        AssetDataLoggersDataLoggerHeader header = new AssetDataLoggersDataLoggerHeader();
                        header.DeviceTypeCode = keyValuePair.Value.DeviceType;
                        header.SwVersion = keyValuePair.Value.SWVersion;
                        // Both download times are copied exactly as GetDataLoggerConfig captured
                        // them, together with the device type and version stored on that provider.
                        header.TickTimeDataLogDownload = keyValuePair.Value.DeviceTickTime;
                        header.MachineTimeDataLogDownload = keyValuePair.Value.MachineTime;

                        dataLogger.Header = header;
                        List<AssetDataLoggersDataLoggerDataLoggerModule> dataLogModules = new List<AssetDataLoggersDataLoggerDataLoggerModule>();
                        foreach (Module module in keyValuePair.Value.DataLogModules)
                        {
                            AssetDataLoggersDataLoggerDataLoggerModule dataLogModule = new AssetDataLoggersDataLoggerDataLoggerModule();
                            dataLogModule.ID = CustomBitConverter.GetBytes(module.ID);
                            dataLogModule.Version = CustomBitConverter.GetBytes(module.ModuleVersion);

                            List<AssetDataLoggersDataLoggerDataLoggerModuleDataBlock> dataBlocks = new List<AssetDataLoggersDataLoggerDataLoggerModuleDataBlock>();
                            foreach (DataBlock dataBlock in module.DataBlocks)
                            {
                                AssetDataLoggersDataLoggerDataLoggerModuleDataBlock dataLogDataBlock = new AssetDataLoggersDataLoggerDataLoggerModuleDataBlock();
                                dataLogDataBlock.ID = CustomBitConverter.GetBytes(dataBlock.ID);

                                List<AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow> rows = new List<AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow>();
                                // Each row array is stored as is, one row node per record sliced
                                // in GetDataLoggerData.
                                foreach (byte[] tempRowData in dataBlock.RowDataList)
                                {
                                    AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow dataRow = new AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow();
                                    dataRow.Data = tempRowData;
                                    rows.Add(dataRow);
                                }
                                dataLogDataBlock.Row = rows.ToArray();

                                dataBlocks.Add(dataLogDataBlock);
                            }
                            dataLogModule.DataBlock = dataBlocks.ToArray();
                            dataLogModules.Add(dataLogModule);
                        }
                        dataLogger.DataLoggerModule = dataLogModules.ToArray();
                        dataLoggerNodes.Add(dataLogger);
                    }
                    assetDataLoggers.DataLogger = dataLoggerNodes.ToArray();

                    // The doubled braces emit literal braces, so with a tick count of 123 the name
                    // unit.acf becomes unit_{123}.dlf. A name with no directory gives an empty
                    // directory, and the DLF then lands relative to the current directory.
                    DLFDataProvider.SaveDataLoggerData(
                        Path.Combine(Path.GetDirectoryName(acfFileName),
                        string.Format("{0}_{{{1}}}.dlf",
                        Path.GetFileNameWithoutExtension(acfFileName),
                        DateTime.Now.Ticks)),
                        assetDataLoggers);
                }
            }
            catch (Exception e)
            {
                // Any failure, from building nodes or from writing either file, is logged and
                // wrapped in a general Exception.
                LogWriter.Write(e);
                throw new Exception("Error while saving online configurations to file.", e);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - SaveConfiguration");
            }
        }

        
        /// <summary>
        /// Groups the dynamic indices by file ID and then object ID, keeping input order; duplicate
        /// index IDs stay in the lists and are removed when written.
        /// </summary>
        private Dictionary<UInt16, Dictionary<UInt16, List<Index>>> GetFile_Object_DynamicIndices(ReadOnlyCollection<IndexMetaData> dynamicIndexMetadata)
        {
            Dictionary<UInt16, Dictionary<UInt16, List<Index>>> file_Object_Index = new Dictionary<UInt16, Dictionary<UInt16, List<Index>>>();
            foreach (IndexMetaData indexMetaData in dynamicIndexMetadata)
            {
                // Each dynamic index becomes a plain Index holding only its ID and value.
                Index index = new Index();
                index.IndexID = indexMetaData.ID;
                index.Value = indexMetaData.Value;

                // Example: indices (file 1, object 5, ID 2), (1, 5, 2) and (1, 6, 1) give file 1,
                // with object 5 listing ID 2 twice and object 6 listing ID 1.
                if (file_Object_Index.ContainsKey(indexMetaData.FileID))
                {
                    if (!file_Object_Index[indexMetaData.FileID].ContainsKey(indexMetaData.ObjectID))
                    {
                        // Object ID does not exists, But File is available.
                        file_Object_Index[indexMetaData.FileID].Add(indexMetaData.ObjectID, new List<Index>());
                    }
                }
                else
                {
                    // Both File and ObjectID Does not exists and so create a new File.
                    file_Object_Index.Add(indexMetaData.FileID, new Dictionary<UInt16, List<Index>>());
                    file_Object_Index[indexMetaData.FileID].Add(indexMetaData.ObjectID, new List<Index>());
                }
                // Appending after the checks keeps input order within each object's list. That
                // order decides which duplicate is written first.
                file_Object_Index[indexMetaData.FileID][indexMetaData.ObjectID].Add(index);
            }
            return file_Object_Index;
        }

        /// <summary>
        /// Writes the ACF like the plain save, but merges dynamic indices into it: into matching
        /// objects, as new objects in stored files, and as new files for file IDs the provider
        /// lacks.
        /// </summary>
        public void SaveConfiguration(string acfFileName, ReadOnlyCollection<IndexMetaData> dynamicIndexMetadata, ADFMetaData adfMetadata)
        {
            // Without dynamic indices this is the same as the plain save.
            if (dynamicIndexMetadata == null)
            {
                SaveConfiguration(acfFileName);
                return;
            }

            if (string.IsNullOrEmpty(acfFileName))
            {
                throw new ArgumentNullException("acfFileName");
            }
            
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - SaveConfiguration");
                // Dynamic indices and the ADF are used only inside this block. Without a prior
                // Configurations read, they are not saved at all.
                if (_configDataProvider != null)
                {
                    // The file-to-calibration map is needed only for files that appear solely
                    // among the dynamic indices, since those have no calibration ID of their own.
                    Dictionary<UInt16, Dictionary<UInt16, List<Index>>> file_Object_Index = this.GetFile_Object_DynamicIndices(dynamicIndexMetadata);
                    // Built from every asset in the ADF, without filtering. Dictionary.Add throws
                    // if two assets list the same file ID, and an absent ADF gives an empty map.
                    Dictionary<UInt16, UInt16> fileID_CalibFileID_Mapping = this.GetAvaliableFileID_CalibFileIDs(adfMetadata);

                    ActuatorConfigurationData acfData = new ActuatorConfigurationData();
                    List<object> fileNodes = new List<object>();
                    Header header = new Header();
                    header.SwVersion = _configDataProvider.SWVersion;
                    header.DeviceTypeCode = _configDataProvider.DeviceType;
                    acfData.Header = header;
                    // Reset for each object, so duplicate-ID checks apply within one object only.
                    List<UInt16> writtenIndexIDs = null;
                    // Records the file IDs written from the provider's used files, so the final
                    // loop adds nodes only for files not written yet.
                    List<UInt16> writtenFiles_File = new List<ushort>();

                    foreach (ConfigFileMetaData fileMetaData in _configDataProvider.Files)
                    {
                        if (fileMetaData.IsUnUsed)
                        {
                            ActuatorConfigurationDataUnusedFile unusedFileData = new ActuatorConfigurationDataUnusedFile();
                            unusedFileData.FileID = CustomBitConverter.GetBytes(fileMetaData.ID);
                            unusedFileData.CalibrationFileID = CustomBitConverter.GetBytes(fileMetaData.CalID);

                            List<UnusedObject> unusedObjects = new List<UnusedObject>();
                            foreach (ObjectMetaData objectMetaData in fileMetaData.ObjectsCollection)
                            {
                                UnusedObject unusedObject = new UnusedObject();
                                unusedObject.ObjectID = CustomBitConverter.GetBytes(objectMetaData.ID);

                                List<Index> indices = new List<Index>();
                                foreach (IndexMetaData indexMetaData in objectMetaData.IndexCollection)
                                {
                                    Index index = new Index();
                                    index.IndexID = indexMetaData.ID;
                                    index.Value = indexMetaData.Value;
                                    indices.Add(index);
                                }
                                unusedObject.Indices = indices.ToArray();
                                unusedObjects.Add(unusedObject);
                            }
                            unusedFileData.UnidentifiedObject = unusedObjects.ToArray();
                            fileNodes.Add(unusedFileData);
                            continue;
                        }

                        ActuatorConfigurationDataFile fileData = new ActuatorConfigurationDataFile();
                        fileData.FileID = CustomBitConverter.GetBytes(fileMetaData.ID);
                        fileData.CalibrationFileID = CustomBitConverter.GetBytes(fileMetaData.CalID);

                        List<object> objectNodes = new List<object>();
                        // Object IDs written in this file, so dynamic objects already present are
                        // not added a second time below.
                        List<UInt16> writtenFiles_Object = new List<ushort>();

                        foreach (ObjectMetaData objectMetaData in fileMetaData.ObjectsCollection)
                        {
                            if (objectMetaData.IsUnUsed)
                            {
                                UnusedObject unusedObject = new UnusedObject();
                                unusedObject.ObjectID = CustomBitConverter.GetBytes(objectMetaData.ID);

                                List<Index> unusedIndices = new List<Index>();
                                foreach (IndexMetaData indexMetaData in objectMetaData.IndexCollection)
                                {
                                    Index index = new Index();
                                    index.IndexID = indexMetaData.ID;
                                    index.Value = indexMetaData.Value;
                                    unusedIndices.Add(index);
                                }
                                unusedObject.Indices = unusedIndices.ToArray();
                                objectNodes.Add(unusedObject);
                                continue;
                            }

                            writtenIndexIDs = new List<ushort>();
                            ActuatorConfigurationDataFileObject fileObjectData = new ActuatorConfigurationDataFileObject();
                            fileObjectData.ObjectID = CustomBitConverter.GetBytes(objectMetaData.ID);

                            List<Index> indices = new List<Index>();
                            List<ItemsChoiceType> indexTypes = new List<ItemsChoiceType>();
                            foreach (IndexMetaData indexMetaData in objectMetaData.IndexCollection)
                            {
                                Index index = new Index();
                                index.IndexID = indexMetaData.ID;
                                index.Value = indexMetaData.Value;
                                indices.Add(index);
                                if (indexMetaData.IsUnUsed)
                                {
                                    indexTypes.Add(ItemsChoiceType.UnsedIndex);
                                }
                                else if (writtenIndexIDs.Contains((ushort)indexMetaData.ID))
                                {
                                    continue;
                                }
                                else
                                {
                                    indexTypes.Add(ItemsChoiceType.Index);
                                }
                                // Unused indices are recorded too, so a dynamic index with the
                                // same ID will not be merged into this object.
                                writtenIndexIDs.Add((ushort)indexMetaData.ID);
                            }

                            // Dynamic indices are merged into the matching object after its stored
                            // indices, and only for IDs not yet written, so stored values take
                            // precedence.
                            if (file_Object_Index.ContainsKey(fileMetaData.ID) && file_Object_Index[fileMetaData.ID].ContainsKey(objectMetaData.ID))
                            {
                                foreach (Index dynIndex in file_Object_Index[fileMetaData.ID][objectMetaData.ID])
                                {
                                    // A dynamic index whose ID is already stored or already merged
                                    // is skipped. For a dynamic list with ID 2 twice, only the
                                    // first value is written.
                                    if (!writtenIndexIDs.Contains((ushort)dynIndex.IndexID))
                                    {
                                        indices.Add(dynIndex);
                                        indexTypes.Add(ItemsChoiceType.Index);
                                        writtenIndexIDs.Add((ushort)dynIndex.IndexID);
                                    }
                                }
                            }
                            fileObjectData.Indices = new ActuatorConfigurationDataFileObjectIndices();
                            fileObjectData.Indices.Items = indices.ToArray();
                            fileObjectData.Indices.ItemsElementName = indexTypes.ToArray();

                            objectNodes.Add(fileObjectData);
                            writtenFiles_Object.Add(objectMetaData.ID);
                        }

                        // Dynamic objects missing from the stored file are added as new object
                        // nodes.
                        if (file_Object_Index.ContainsKey(fileMetaData.ID))
                        {
                            foreach (KeyValuePair<UInt16, List<Index>> indexObject in file_Object_Index[fileMetaData.ID])
                            {
                                if (!writtenFiles_Object.Contains(indexObject.Key))
                                {
                                    // A new dynamic object starts with an empty ID list.
                                    // Duplicates within it keep their first occurrence, as in the
                                    // merge above.
                                    writtenIndexIDs = new List<UInt16>();
                                    ActuatorConfigurationDataFileObject fileObjectData = new ActuatorConfigurationDataFileObject();
                                    fileObjectData.ObjectID = CustomBitConverter.GetBytes(indexObject.Key);

                                    List<Index> indices = new List<Index>();
                                    List<ItemsChoiceType> indexTypes = new List<ItemsChoiceType>();
                                    foreach (Index index in indexObject.Value)
                                    {
                                        if (!writtenIndexIDs.Contains((ushort)index.IndexID))
                                        {
                                            indices.Add(index);
                                            indexTypes.Add(ItemsChoiceType.Index);
                                            writtenIndexIDs.Add((ushort)index.IndexID);
                                        }
                                    }

                                    fileObjectData.Indices = new ActuatorConfigurationDataFileObjectIndices();
                                    fileObjectData.Indices.Items = indices.ToArray();
                                    fileObjectData.Indices.ItemsElementName = indexTypes.ToArray();

                                    objectNodes.Add(fileObjectData);
                                    writtenFiles_Object.Add(indexObject.Key);
                                }
                            }
                        }

                        fileData.Items = objectNodes.ToArray();
                        fileNodes.Add(fileData);
                        // The file's ID is recorded from the node's bytes, so dynamic entries for
                        // this file are not written again as a separate file.
                        writtenFiles_File.Add(Utilities.CustomBitConverter.ToUInt16(fileData.FileID, 0));
                    }

                    // Files known only from dynamic indices get their own nodes; their calibration
                    // ID comes from the ADF map, so each such file ID must appear there or the
                    // lookup throws.
                    foreach (KeyValuePair<UInt16, Dictionary<UInt16, List<Index>>> fileObject in file_Object_Index)
                    {
                        if (!writtenFiles_File.Contains(fileObject.Key))
                        {
                            ActuatorConfigurationDataFile fileData = new ActuatorConfigurationDataFile();
                            fileData.FileID = CustomBitConverter.GetBytes(fileObject.Key);

                            List<object> objectNodes = new List<object>();
                            foreach (KeyValuePair<UInt16, List<Index>> indexObject in fileObject.Value)
                            {
                                writtenIndexIDs = new List<UInt16>();
                                ActuatorConfigurationDataFileObject fileObjectData = new ActuatorConfigurationDataFileObject();
                                fileObjectData.ObjectID = CustomBitConverter.GetBytes(indexObject.Key);

                                List<Index> indices = new List<Index>();
                                List<ItemsChoiceType> indexTypes = new List<ItemsChoiceType>();
                                foreach (Index index in indexObject.Value)
                                {
                                    if (!writtenIndexIDs.Contains((ushort)index.IndexID))
                                    {
                                        indices.Add(index);
                                        indexTypes.Add(ItemsChoiceType.Index);
                                        writtenIndexIDs.Add((ushort)index.IndexID);
                                    }
                                }
                                fileObjectData.Indices = new ActuatorConfigurationDataFileObjectIndices();
                                fileObjectData.Indices.Items = indices.ToArray();
                                fileObjectData.Indices.ItemsElementName = indexTypes.ToArray();

                                objectNodes.Add(fileObjectData);
                            }
                            // The calibration ID is set after the object nodes are built. A
                            // KeyNotFoundException from this lookup is caught below and wrapped
                            // like any other save failure.
                            fileData.CalibrationFileID = CustomBitConverter.GetBytes(fileID_CalibFileID_Mapping[fileObject.Key]);
                            writtenFiles_File.Add(fileObject.Key);
                            fileData.Items = objectNodes.ToArray();
                            fileNodes.Add(fileData);
                        }
                    }

                    acfData.Items = fileNodes.ToArray();
                    ACFDataProvider.SaveConfigurationData(acfFileName, acfData);
                }
                // The data log part is the same as in the plain save, and it runs even when no
                // configuration was cached.
                if (_assetIDToDataLoggerMap.Keys.Count > 0)
                {
                    AssetDataLoggers assetDataLoggers = new AssetDataLoggers();
                    List<AssetDataLoggersDataLogger> dataLoggerNodes = new List<AssetDataLoggersDataLogger>();
                    foreach (KeyValuePair<UInt16, DataLoggerDataProvider> keyValuePair in _assetIDToDataLoggerMap)
                    {
                        AssetDataLoggersDataLogger dataLogger = new AssetDataLoggersDataLogger();
                        dataLogger.AssetID = CustomBitConverter.GetBytes(keyValuePair.Key);
                        dataLogger.FileID = CustomBitConverter.GetBytes(keyValuePair.Value.FileID);

                        AssetDataLoggersDataLoggerHeader header = new AssetDataLoggersDataLoggerHeader();
                        header.DeviceTypeCode = keyValuePair.Value.DeviceType;
                        header.SwVersion = keyValuePair.Value.SWVersion;
                        header.TickTimeDataLogDownload = keyValuePair.Value.DeviceTickTime;
                        header.MachineTimeDataLogDownload = keyValuePair.Value.MachineTime;

                        dataLogger.Header = header;
                        List<AssetDataLoggersDataLoggerDataLoggerModule> dataLogModules = new List<AssetDataLoggersDataLoggerDataLoggerModule>();
                        foreach (Module module in keyValuePair.Value.DataLogModules)
                        {
                            AssetDataLoggersDataLoggerDataLoggerModule dataLogModule = new AssetDataLoggersDataLoggerDataLoggerModule();
                            dataLogModule.ID = CustomBitConverter.GetBytes(module.ID);
                            dataLogModule.Version = CustomBitConverter.GetBytes(module.ModuleVersion);

                            List<AssetDataLoggersDataLoggerDataLoggerModuleDataBlock> dataBlocks = new List<AssetDataLoggersDataLoggerDataLoggerModuleDataBlock>();
                            foreach (DataBlock dataBlock in module.DataBlocks)
                            {
                                AssetDataLoggersDataLoggerDataLoggerModuleDataBlock dataLogDataBlock = new AssetDataLoggersDataLoggerDataLoggerModuleDataBlock();
                                dataLogDataBlock.ID = CustomBitConverter.GetBytes(dataBlock.ID);

                                List<AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow> rows = new List<AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow>();
                                foreach (byte[] tempRowData in dataBlock.RowDataList)
                                {
                                    AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow dataRow = new AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow();
                                    dataRow.Data = tempRowData;
                                    rows.Add(dataRow);
                                }
                                dataLogDataBlock.Row = rows.ToArray();

                                dataBlocks.Add(dataLogDataBlock);
                            }
                            dataLogModule.DataBlock = dataBlocks.ToArray();
                            dataLogModules.Add(dataLogModule);
                        }
                        dataLogger.DataLoggerModule = dataLogModules.ToArray();
                        dataLoggerNodes.Add(dataLogger);
                    }
                    assetDataLoggers.DataLogger = dataLoggerNodes.ToArray();

                    // Uses the same tick-stamped name pattern as the other overload, so both
                    // overloads name their DLF files the same way.
                    DLFDataProvider.SaveDataLoggerData(
                        Path.Combine(Path.GetDirectoryName(acfFileName),
                        string.Format("{0}_{{{1}}}.dlf",
                        Path.GetFileNameWithoutExtension(acfFileName),
                        DateTime.Now.Ticks)),
                        assetDataLoggers);
                }
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                throw new Exception("Error while saving online configurations to file.", e);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - SaveConfiguration");
            }
        }

        /// <summary>
        /// Changes the actuator password.
        /// </summary>
        /// <param name="strNewPassword">New password.</param>
        /// <param name="loginLevel">login level.</param>
        public void ChangeActuatorPassword(string strNewPassword, LoginLevel loginLevel)
        {
            // The entry trace is written before the try, while the exit trace is written in the
            // finally.
            LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - ChangeActuatorPassword");
            try
            {
                byte indexId = 0;
                switch (loginLevel)
                {
                    case LoginLevel.User:
                        indexId = 0x09;
                        break;
                    case LoginLevel.ServiceEngineer:
                        indexId = 0x0A;
                        break;
                }
                // Passwords are fixed at 8 bytes padded with ASCII spaces; a password longer than
                // 8 characters makes the copy throw and the change fails. Login levels other than
                // the two listed send index 0.
                byte[] passwordData = new byte[8] { 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20 };
                // Copies as many bytes as the password has characters; for abc, the data is a, b
                // and c followed by five spaces. Encoding.ASCII turns characters outside ASCII
                // into question marks, and a null password throws before any command is sent.
                System.Array.Copy(Encoding.ASCII.GetBytes(strNewPassword), 0, passwordData, 0, strNewPassword.Length);
                // The 8-byte value is written to GlobalConstants.BT_CONNECTION_OBJECT_ID at the
                // chosen index in a single command.
                WriteIndex indexCommand = new WriteIndex(GlobalConstants.BT_CONNECTION_OBJECT_ID, indexId, (byte)passwordData.Length, passwordData);
                indexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                commManager.CommunicationClient.ExecuteCommand(indexCommand);
            }
            catch (CommandFailedException cfe)
            {
                LogWriter.Write(LogWriter.Level.Error, cfe.Message);
                // The login level and command message go into the resource text, so the caller can
                // tell which level's change failed.
                throw new OnlineActuatorChangePasswordFailedException(string.Format(CommonAppResources.CHANGE_PASSWORD_FAILED, loginLevel, cfe.Message), cfe);
            }
            catch (CommandCreationFailedException cce)
            {
                LogWriter.Write(LogWriter.Level.Error, cce.Message);
                throw new OnlineActuatorChangePasswordFailedException(string.Format(CommonAppResources.CHANGE_PASSWORD_FAILED, loginLevel, cce.Message), cce);
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                // Other failures, including a password longer than 8 characters, are logged and
                // wrapped in a general Exception.
                throw new Exception("Password of the actuator could not be changed.", e);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - ChangeActuatorPassword");
            }
        }

        #region Upload

        /// <summary>
        /// Writes every configuration file of the given provider to the device under its own file
        /// ID, with no asset or ADF filtering.
        /// </summary>
        public void UploadConfiguration(ConfigDataProvider configDataProvider)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - UploadConfiguration(...)");

                // Thrown inside the try, so the ArgumentNullException reaches the caller wrapped
                // in the general Exception below, not as itself.
                if (configDataProvider == null)
                {
                    throw new ArgumentNullException("configDataProvider");
                }

                // Every file in the provider is written under its own file ID, one command per
                // file, stopping at the first failure.
                Dictionary<UInt16, byte[]> rawConfiguration = configDataProvider.GetRawConfigurations();
                byte[] appLayerReqIDArr = REQUESTERID;
                foreach (UInt16 fileID in rawConfiguration.Keys)
                {
                    Byte[] rawData = rawConfiguration[fileID];
                    // The length passed is the array's own length, so the command and its data
                    // always agree.
                    WriteFile fileCommand = new WriteFile(CustomBitConverter.GetBytes(fileID), appLayerReqIDArr, rawData.Length, rawData);
                    fileCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                    commManager.CommunicationClient.ExecuteCommand(fileCommand);
                }
            }
            catch (OnlineActuatorUploadFailedException)
            {
                throw;
            }
            catch (CommandCreationFailedException cce)
            {
                LogWriter.Write(LogWriter.Level.Error, cce.Message);
                // The resource text and the command message are joined directly, and the original
                // exception is kept as the inner exception.
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_FAILED + cce.Message, cce);
            }
            catch (CommandFailedException cfe)
            {
                LogWriter.Write(LogWriter.Level.Error, cfe.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_FAILED + cfe.Message, cfe);
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                throw new Exception("Upload of configuration to the online actuator failed.", e);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - UploadConfiguration(...)");
            }
        }

        /// <summary>
        /// Like the plain upload, but the raw data is built with the dynamic index map and only
        /// files of the selected assets are sent.
        /// </summary>
        public void UploadConfiguration(ConfigDataProvider configDataProvider, Dictionary<UInt16, Dictionary<UInt16, List<UInt16>>> readOnly_Dynamic_File_Object_Index, ReadOnlyCollection<ushort> selectedAssetIDs, ADFMetaData adfMetadata)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - UploadConfiguration(...)");

                if (configDataProvider == null)
                {
                    throw new ArgumentNullException("configDataProvider");
                }

                // The dynamic map goes to the provider's GetRawConfigurations overload, which
                // returns the bytes to send per file ID.
                Dictionary<UInt16, byte[]> rawConfiguration = configDataProvider.GetRawConfigurations(readOnly_Dynamic_File_Object_Index);
                byte[] appLayerReqIDArr = REQUESTERID;

                // Only files that the ADF lists under the selected assets are written; without ADF
                // metadata the list is empty and nothing is sent.
                List<UInt16> avaliableFileIDs = this.GetAvaliableFileIDs(adfMetadata, selectedAssetIDs);

                foreach (UInt16 fileID in rawConfiguration.Keys)
                {
                    // Files not listed for the selected assets are skipped without a log entry.
                    // Example: if the selected asset lists files 1 and 2 and raw data exists for
                    // files 1, 2 and 3, only 1 and 2 are sent.
                    if (avaliableFileIDs.Contains(fileID))
                    {
                        Byte[] rawData = rawConfiguration[fileID];
                        WriteFile fileCommand = new WriteFile(CustomBitConverter.GetBytes(fileID), appLayerReqIDArr, rawData.Length, rawData);
                        fileCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                        commManager.CommunicationClient.ExecuteCommand(fileCommand);
                    }
                }
            }
            catch (OnlineActuatorUploadFailedException)
            {
                throw;
            }
            catch (CommandCreationFailedException cce)
            {
                LogWriter.Write(LogWriter.Level.Error, cce.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_FAILED + cce.Message, cce);
            }
            catch (CommandFailedException cfe)
            {
                LogWriter.Write(LogWriter.Level.Error, cfe.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_FAILED + cfe.Message, cfe);
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                throw new Exception("Upload of configuration to the online actuator failed.", e);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - UploadConfiguration(...)");
            }
        }

        /// <summary>
        /// Sends each file's configuration bytes to its calibration file ID, with no asset
        /// filtering.
        /// </summary>
        public void UploadConfigurationAndCalibration(ConfigDataProvider configDataProvider)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - UploadConfigurationAndCalibration(...)");
                if (configDataProvider == null)
                {
                    throw new ArgumentNullException("configDataProvider");
                }

                Dictionary<UInt16, byte[]> rawConfiguration = configDataProvider.GetRawConfigurations();

                byte[] appLayerReqIDArr = REQUESTERID;
                foreach (UInt16 fileID in rawConfiguration.Keys)
                {
                    // The configuration bytes are written to each file's calibration file ID
                    // rather than the file ID itself.
                    UInt16 calibId = configDataProvider[fileID].CalID;
                    // The data is the configuration file's own bytes; only the target ID differs
                    // from UploadConfiguration.
                    Byte[] rawData = rawConfiguration[fileID];
                    WriteFile fileCommand = new WriteFile(CustomBitConverter.GetBytes(calibId), appLayerReqIDArr, rawData.Length, rawData);
                    fileCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                    commManager.CommunicationClient.ExecuteCommand(fileCommand);
                }
            }
            catch (OnlineActuatorUploadFailedException)
            {
                throw;
            }
            catch (CommandCreationFailedException cce)
            {
                LogWriter.Write(LogWriter.Level.Error, cce.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_CONFIG_CALIB_FAILED + cce.Message, cce);
            }
            catch (CommandFailedException cfe)
            {
                LogWriter.Write(LogWriter.Level.Error, cfe.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_CONFIG_CALIB_FAILED + cfe.Message, cfe);
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                throw new Exception(CommonAppResources.UPLOAD_CONFIG_CALIB_FAILED, e);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - UploadConfigurationAndCalibration(...)");
            }
        }

        /// <summary>
        /// Combines the asset filter of the filtered upload with the calibration-ID target of
        /// UploadConfigurationAndCalibration.
        /// </summary>
        public void UploadConfigurationAndCalibration(ConfigDataProvider configDataProvider, Dictionary<UInt16, Dictionary<UInt16, List<UInt16>>> readOnly_Dynamic_File_Object_Index, ReadOnlyCollection<ushort> selectedAssetIDs, ADFMetaData adfMetadata)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - UploadConfigurationAndCalibration(...)");
                if (configDataProvider == null)
                {
                    throw new ArgumentNullException("configDataProvider");
                }

                Dictionary<UInt16, byte[]> rawConfiguration = configDataProvider.GetRawConfigurations(readOnly_Dynamic_File_Object_Index);
                byte[] appLayerReqIDArr = REQUESTERID;
                List<UInt16> avaliableFileIDs = GetAvaliableFileIDs(adfMetadata, selectedAssetIDs);

                foreach (UInt16 fileID in rawConfiguration.Keys)
                {
                    if(avaliableFileIDs.Contains(fileID))
                    {
                        // The calibration ID is looked up only for files that pass the asset
                        // filter.
                        UInt16 calibId = configDataProvider[fileID].CalID;
                        Byte[] rawData = rawConfiguration[fileID];
                        WriteFile fileCommand = new WriteFile(CustomBitConverter.GetBytes(calibId), appLayerReqIDArr, rawData.Length, rawData);
                        fileCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                        commManager.CommunicationClient.ExecuteCommand(fileCommand);
                    }
                }
            }
            catch (OnlineActuatorUploadFailedException)
            {
                throw;
            }
            catch (CommandCreationFailedException cce)
            {
                LogWriter.Write(LogWriter.Level.Error, cce.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_CONFIG_CALIB_FAILED + cce.Message, cce);
            }
            catch (CommandFailedException cfe)
            {
                LogWriter.Write(LogWriter.Level.Error, cfe.Message);
                throw new OnlineActuatorUploadFailedException(CommonAppResources.UPLOAD_CONFIG_CALIB_FAILED + cfe.Message, cfe);
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                throw new Exception(CommonAppResources.UPLOAD_CONFIG_CALIB_FAILED, e);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - UploadConfigurationAndCalibration(...)");
            }
        }

        #endregion

        #endregion Public Methods

        #region Device Methods

        /// <summary>
        /// Gets the configuration header from the connected device.
        /// </summary>
        /// <returns>Configuration Header contaning SW version and Device Type.</returns>
        public ConfigurationHeader GetConfigHeader()
        {
            // Makes two reads on the asset object: the version index first, then index 0 for the
            // device type. Both results are stored in fields as well as returned.
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - GetConfigHeader()");
                ReadIndex indexCommand = new ReadIndex(CustomBitConverter.GetBytes(ASSET_ID), 2, 0);
                indexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                commManager.CommunicationClient.ExecuteCommand(indexCommand);
                // Only three version bytes are copied into this four-byte buffer, so its last byte
                // stays 0.
                byte[] swVer = new byte[4];
                // The version reply begins with a device-type byte, and the next three bytes are
                // taken as an ASCII number. If parsing fails the stored version becomes 0.
                if (indexCommand.IndexData.Length == 0) /* when sw version is empty*/
                {
                    throw new CommunicationFailedException("Communication failure.");
                }
                else
                {
                    // A reply of one to three bytes passes the empty check but makes this copy
                    // throw ArgumentException, which the general catch logs and rethrows.
                    System.Array.Copy(indexCommand.IndexData, 1 /* As the first byte will the actuator type i.e. Ib or IS */, swVer, 0, 3);
                }
                UInt32.TryParse(Encoding.ASCII.GetString(swVer), out _swVersion);

                indexCommand = new ReadIndex(CustomBitConverter.GetBytes(ASSET_ID), 0x00, 0);
                indexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                commManager.CommunicationClient.ExecuteCommand(indexCommand);

                // An empty device-type reply throws IndexOutOfRangeException here, which is logged
                // and rethrown. Any earlier version already stored in _swVersion stays set.
                _deviceType = indexCommand.IndexData[0];

                ConfigurationHeader configHeader = new ConfigurationHeader() { SwVersion = _swVersion, DeviceType = _deviceType };
                return configHeader;
            }
            catch (CommandFailedException cfe)
            {
                LogWriter.Write(LogWriter.Level.Error, cfe.Message);
                // A command failure shows a modal message box and waits for the user to close it,
                // then rethrows the original exception.
                MessageBox.Show("Could not fetch configuration: " + cfe.Message, "Load Failed", MessageBoxButtons.OK);
                throw;
            }
            catch (CommandCreationFailedException cce)
            {
                LogWriter.Write(LogWriter.Level.Error, cce.Message);
                throw new ConfigHeaderCreationFailedException(string.Format(CommonAppResources.CONFIG_HEADER_RETREIVE_FAILED, cce.Message, cce));
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                throw;
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - GetConfigHeader()");
            }
        }
        

        /// <summary>
        /// Reads only the device type code, trying two command kinds in turn. The version is always
        /// reported as 0 in this mode.
        /// </summary>
        public ConfigurationHeader GetConfigHeaderinBootLoadeMode()
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: OnlineConfigurationClient - GetConfigHeaderinBootLoadeMode()");
                // Read Index is tried first, with Read Block as the fallback when it throws; if
                // both fail the type code stays 0 and no error is raised.
                if (!GetBootCodeWithReadIndex(GlobalConstants.ACTUATOR_CONNECTION_OBJECT_ID, out _bootLoaderDeviceTypeCode))
                {
                    GetBootCodeWithReadBlock(GlobalConstants.ACTUATOR_CONNECTION_OBJECT_ID, out _bootLoaderDeviceTypeCode);
                }
                _swVersion = 0;
                // The type code goes into the returned header only. _deviceType keeps its earlier
                // value, so providers built later still use the last GetConfigHeader result.
                return new ConfigurationHeader() { SwVersion = _swVersion, DeviceType = _bootLoaderDeviceTypeCode };
            }
            catch (CommandFailedException cfe)
            {
                LogWriter.Write(LogWriter.Level.Error, cfe.Message);
                throw new ConfigHeaderCreationFailedException(string.Format(CommonAppResources.CONFIG_HEADER_RETREIVE_FAILED, cfe.Message, cfe));
            }
            catch (CommandCreationFailedException cce)
            {
                LogWriter.Write(LogWriter.Level.Error, cce.Message);
                throw new ConfigHeaderCreationFailedException(string.Format(CommonAppResources.CONFIG_HEADER_RETREIVE_FAILED, cce.Message, cce));
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                throw new Exception("Error while retrieving configuration header of the online actuator in bootloader mode.", e);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Debug, "OUT: OnlineConfigurationClient - GetConfigHeaderinBootLoaderMode()");
            }
        }

        /// <summary>
        /// Requests one byte at index 0 of the given object. Any exception, including one raised by
        /// the completion handler or an empty reply, yields false with a code of 0 and only a log
        /// entry.
        /// </summary>
        public bool GetBootCodeWithReadIndex(byte[] objectID, out byte deviceTypeCode)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: GetBootCodeWithReadIndex()");
                CommunicationClient commClient = CommunicationManagerSingleton.Instance.CommunicationClient;
                ReadIndex boot_command = new ReadIndex(objectID, 0x00, 0x01);
                boot_command.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                commClient.ExecuteCommand(boot_command);
                deviceTypeCode = boot_command.IndexData[0];                
                return true;
            }
            catch (Exception ex)
            {
                deviceTypeCode = 0;
                LogWriter.Write(ex);
               return false;
            }
        }

        /// <summary>
        /// Same as the index read, but through a two-byte ReadBlock, taking the first byte. On
        /// success it also resets the stored version to 0.
        /// </summary>
        public bool GetBootCodeWithReadBlock(byte[] objectID, out byte deviceTypeCode)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Debug, "IN: GetBootCodeWithReadBlock()");
                CommunicationClient commClient = CommunicationManagerSingleton.Instance.CommunicationClient;
                ReadBlock boot_command = new ReadBlock(objectID, 0x00, 0x02);
                boot_command.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                commClient.ExecuteCommand(boot_command);
                deviceTypeCode = boot_command.BlockData[0];
                _swVersion = 0;
                return true;
            }
            catch (Exception ex)
            {
                deviceTypeCode = 0;
                LogWriter.Write(ex);
                return false;
            }
        }

        /// <summary>
        /// Gets all available assets in actuator
        /// </summary>
        /// <returns>List of available asset ID's</returns>        
        public List<ushort> GetAvaliableAssetIDs()
        {
            // The asset list is read once and cached; a failed read is only logged and caches an
            // empty list, so later calls will not retry.
            if (_availableAssetIDs == null)
            {
                List<ushort> availableAssetIDs = new List<ushort>();
                // Requests 20 bytes, room for at most 10 asset IDs.
                ReadIndex indexCommand = new ReadIndex(GlobalConstants.ACTUATOR_CONNECTION_OBJECT_ID, 0x11, 20);
                indexCommand.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                try
                {
                    commManager.CommunicationClient.ExecuteCommand(indexCommand);
                    // The reply holds 2-byte asset IDs ending at the first zero, and duplicates
                    // are dropped.
                    for (int i = 0; i < indexCommand.IndexData.Length; i += 2)
                    {
                        UInt16 assetID = CustomBitConverter.ToUInt16(indexCommand.IndexData, i);
                        if (assetID == 0)
                            break;

                        if (!availableAssetIDs.Contains(assetID))
                        {
                            availableAssetIDs.Add(assetID);
                        }
                    }
                }
                catch (Exception e) { LogWriter.Write(LogWriter.Level.Error, e.Message); }

                _availableAssetIDs = availableAssetIDs;
            }

            return _availableAssetIDs;
        }

        /// <summary>
        /// Loads the ADF file named in the metadata on each call and collects the file IDs of
        /// assets whose two-byte ID is among the given ones. A null ADF gives an empty list, and a
        /// file listed under two selected assets appears twice.
        /// </summary>
        private List<UInt16> GetAvaliableFileIDs(ADFMetaData adfMetaData, ReadOnlyCollection<UInt16> assetIDs)
        {
            List<UInt16> avaliableFileIDCollection = new List<UInt16>();
            if (adfMetaData != null)
            {
                Actuator adfData = ADFDataProvider.GetADFData(adfMetaData.ADFFileName);
                foreach (ActuatorDataDefinitionAsset asset in adfData.DataDefinition.AssetCollection)
                {
                    UInt16 assetID = CustomBitConverter.ToUInt16(asset.ID, 0);
                    if (assetIDs.Contains(assetID))
                    {
                        foreach (ActuatorDataDefinitionAssetFile file in asset.FileCollection)
                        {
                            avaliableFileIDCollection.Add(CustomBitConverter.ToUInt16(file.ID, 0));
                        }
                    }
                }
            }
            return avaliableFileIDCollection;
        }

        /// <summary>
        /// Maps every file ID in the ADF to its calibration file ID across all assets. The asset
        /// selection plays no part here.
        /// </summary>
        private Dictionary<UInt16, UInt16> GetAvaliableFileID_CalibFileIDs(ADFMetaData adfMetaData)
        {
            Dictionary<UInt16, UInt16> fileCalibFileID = new Dictionary<ushort, ushort>();
            if (adfMetaData != null)
            {
                Actuator adfData = ADFDataProvider.GetADFData(adfMetaData.ADFFileName);
                foreach (ActuatorDataDefinitionAsset asset in adfData.DataDefinition.AssetCollection)
                {
                    UInt16 assetID = CustomBitConverter.ToUInt16(asset.ID, 0);

                    foreach (ActuatorDataDefinitionAssetFile file in asset.FileCollection)
                    {
                        // Add throws ArgumentException when a file ID is listed twice anywhere in
                        // the ADF.
                        fileCalibFileID.Add(CustomBitConverter.ToUInt16(file.ID, 0), CustomBitConverter.ToUInt16(file.CalibrationFileID, 0));
                    }
                }
            }
            return fileCalibFileID;
        }
        
        /// <summary>
        /// Reads one index of any object and returns null on any failure, so a null result covers
        /// both a failed command and a reply without data. Both IDs are cut to one byte, so an
        /// index ID of 300 is sent as 44.
        /// </summary>
        public byte[] GetRawDynamicIndexData(UInt16 objectID, UInt16 indexID, int  indexLength)
        {
            byte[] rawIndexData = null;
            try
            {
                ReadIndex readIndexCmd = new ReadIndex(CustomBitConverter.GetBytes(objectID), (byte)indexID, (byte)indexLength);
                readIndexCmd.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                commManager.CommunicationClient.ExecuteCommand(readIndexCmd);
                rawIndexData = readIndexCmd.IndexData;
            }
            catch (Exception) { }
            return rawIndexData;
        }

        /// <summary>
        /// Sends the whole file at filePath to the given object in one WriteFile. Any failure, from
        /// opening the file to running the command, returns false without a log entry.
        /// </summary>
        public bool UploadLanguageFileToActuator(UInt16 objectID, string filePath)
        {
            bool status = true;

            try
            {
                // The using block closes the file stream even when the command throws.
                using(FileStream fileStream = File.Open(filePath, FileMode.Open))
                {
                    byte[] rawData = new byte[fileStream.Length];
                    fileStream.Read(rawData, 0, (int)fileStream.Length);                    
                    WriteFile writeFileCmd = new WriteFile(
                        CustomBitConverter.GetBytes(objectID),
                        REQUESTERID, rawData.Length, rawData);
                    writeFileCmd.OnCmdCompleteEventHandler += new OnCmdComplete(Command_OnCmdCompleteEventHandler);
                    commManager.CommunicationClient.ExecuteCommand(writeFileCmd);
                }
            }
            catch (Exception) { status = false; }

            return status;
        }

        /// <summary>
        /// The actuator reports its assets itself, so the ADF is not needed to find them.
        /// </summary>
        public List<ushort> GetAvaliableAssetIDs(ADFMetaData adfMetaData)
        {
            return GetAvaliableAssetIDs();
        }

        public void Remove()
        {
            // Always throws NotImplementedException with a message naming online mode.
            throw new NotImplementedException("Remove is not implemented in online mode.");
        }

        /// <summary>
        /// This overload and the three data block readers below always throw
        /// NotImplementedException.
        /// </summary>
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

        public byte[] GetFieldData(string fieldID)
        {
            throw new NotImplementedException();
        }

        #endregion Device Methods
    }
}
