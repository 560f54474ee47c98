/*
 * Parses raw byte blocks read from a device into in-memory providers and saves them as files.
 * CreateConfigDataProvider decodes a flat list of object, index and value records into one
 * ConfigFileMetaData on a ConfigDataProvider. GetDataLoggerHeader and GetModulesRawData walk a
 * module table of 10-byte entries that ends at a zero module ID. CreateDataLoggerDataProvider then
 * turns each module's field table and field data into DataBlocks of rows, reordering fields stored
 * as a ring buffer. SaveConfiguration writes a configuration provider to an ACF file, and it
 * writes the data loggers held in _assetIDToDataLoggerMap to a DLF file beside it when that map
 * has entries.
 */
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Schema.ACFSchema;
using Dorrero.InsightII.Schema.DLFSchema;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dorrero.InsightII.ConfigurationManager
{
    public abstract class ConfigClient
    {
        /// <summary>
        /// Every raw block handled here begins with a 4-byte data length field. Parsing starts at
        /// this offset, and module start pointers are counted from just after it.
        /// </summary>
        private const short DATA_LENGTH_BYTES = 4;
        /// <summary>
        /// Module = ModuleID (2) + NoOfFields (2) + FieldInfos ((7*NoOfFields))
        /// </summary>
        private const int MODULE_LENGTH = 10;
        /// <summary>
        /// ModuleHeader 1 Man field = ModuleID (2) + NoOfFields (2) + N/A(2)
        /// </summary>
        private const int MODULEHEADER_MANFIELD_LENGTH = 6;
        /// <summary>
        /// FieldInfos for unknown fields = N/A(2) + NoOfrecords (4) + NoBytes (1) 
        /// </summary>
        private const int MODULEHEADER_FIELDMETA_LENGTH = 7;
        private const int SHORT_LENGTH = 2;
        private const int LONG_LENGTH = 4;
        /// <summary>
        /// One module table entry is a 2-byte module ID, a 4-byte start pointer and a 4-byte
        /// length: 2 + 4 + 4 = 10 bytes.
        /// </summary>
        private const int HEADER_ENTRY_LENGTH = 10;
        /// <summary>
        /// In a data log module, field IDs 0 and 1 mark the index and wrap fields. These two fields
        /// steer row ordering and are never emitted as data blocks.
        /// </summary>
        private const short INDEX_FIELD_ID = 0;
        private const short INDEX_WRAP_FIELD_ID = 1;

        /// <summary>
        /// Returns null, after logging an error, when no data is given. Otherwise it walks the
        /// table from offset 4 in 10-byte steps and stops at a zero module ID or the end of the
        /// data. Example: the first entry has its module ID at bytes 4–5, its start pointer at 6–9
        /// and its length at 10–13, and the next entry begins at 14. Each part is copied into its
        /// own array and kept undecoded.
        /// </summary>
        protected List<DataloggerHeaderEntry> GetDataLoggerHeader(byte[] rawDataLoggerData)
        {
            List<DataloggerHeaderEntry> dataLoggerHeaders = null;
            if (rawDataLoggerData != null )
            {
                dataLoggerHeaders = new List<DataloggerHeaderEntry>(); 
                byte[] buffer = null;
                  
                for (int index = DATA_LENGTH_BYTES; index < rawDataLoggerData.Length; index += HEADER_ENTRY_LENGTH)
                {
                    
                    buffer = new byte[SHORT_LENGTH];
                    Array.Copy(rawDataLoggerData,index,buffer,0,SHORT_LENGTH);

                    // A zero module ID ends the table, so neither that entry nor anything after it
                    // is returned.
                    if(CustomBitConverter.ToUInt16(buffer,0) == 0x0000)
                    {
                        break;
                    }

                    DataloggerHeaderEntry dataLoggerHeader = new DataloggerHeaderEntry();
                    dataLoggerHeader.ModuleID = buffer;
                    
                    buffer = new byte[LONG_LENGTH];
                    Array.Copy(rawDataLoggerData, index + SHORT_LENGTH, buffer, 0, LONG_LENGTH);
                    dataLoggerHeader.StartPntr = buffer;

                    buffer = new byte[LONG_LENGTH];
                    Array.Copy(rawDataLoggerData, index + SHORT_LENGTH + LONG_LENGTH, buffer, 0, LONG_LENGTH);
                    dataLoggerHeader.Length = buffer;

                    dataLoggerHeaders.Add(dataLoggerHeader);
                }
            }
            else
            {
                LogWriter.Write(LogWriter.Level.ERROR,"No datalog header received");
            }
            return dataLoggerHeaders;

        }

        /// <summary>
        /// The index entry of configuration data.
        /// </summary>
        ///  Index hex value of 
        /// <see cref="System.Byte"/>[2] + <see cref="System.Byte"/> + <see cref="System.Byte"/> + Data[]
        protected void CreateConfigDataProvider(ref ConfigDataProvider configDataProvider,byte[] actuatorFileID, byte[] rawData)
        {
            ConfigFileMetaData configFile = new ConfigFileMetaData(actuatorFileID);
            int index = DATA_LENGTH_BYTES;
            // ByteArrayComparer is supplied because each record allocates a new objectId array.
            // The default comparer for byte[] compares by reference, which would give every record
            // its own key.
            Dictionary<byte[], Dictionary<byte, IndexMetaData>> objectCollection = new Dictionary<byte[], Dictionary<byte, IndexMetaData>>(new ByteArrayComparer());
            while(index < rawData.Length)
            {
                byte[] objectId = new byte[SHORT_LENGTH];
                byte indexId;
                byte length;
                byte[] value = null;
                Array.Copy(rawData, index, objectId, 0, SHORT_LENGTH);
                index += SHORT_LENGTH;

                indexId = rawData[index++];
                length = rawData[index++];
                value = new byte[length];
                Array.Copy(rawData, index, value, 0, length);
                index += length;
                IndexMetaData indexMetaData = new IndexMetaData(actuatorFileID, objectId, indexId, value);
                // When the same object and index appear twice, the later record overwrites the
                // Value of the stored IndexMetaData, so the last occurrence wins.
                if (objectCollection.ContainsKey(objectId))
                {
                    if (objectCollection[objectId].ContainsKey(indexId))
                    {
                        objectCollection[objectId][indexId].Value = value;
                    }
                    else
                    {
                        objectCollection[objectId].Add(indexId, indexMetaData);
                    }
                }
                else
                {
                    Dictionary<byte, IndexMetaData> indCollection = new Dictionary<byte, IndexMetaData>();
                    indCollection.Add(indexId, indexMetaData);

                    objectCollection.Add(objectId, indCollection);
                }
            }

            foreach(KeyValuePair<byte[],Dictionary<byte,IndexMetaData>> objpair in objectCollection)
            {
                ObjectMetaData objectMetaData = new ObjectMetaData(objpair.Key);
                objectMetaData.AddIndexMetaDataRange(objpair.Value.Values);

                configFile.AddObjectMetaData(objectMetaData);
            }

            configDataProvider.AddFileMetaData(configFile);
        }

        /// <summary>
        /// Builds one Module per module table entry. It throws
        /// DataLogProviderCreationFailedException when the table is empty, or when field sizes or
        /// the index value do not fit the module data. Each module holds a 6-byte head, then a
        /// field table of 7 bytes per field, then every field's data concatenated in table order.
        /// </summary>
        protected DataLoggerDataProvider CreateDataLoggerDataProvider( byte[] dataLoggerFileID,byte[] assetID, uint deviceTickTime, DateTime machineTime, byte[] datalogData)
        {
            DataLoggerDataProvider dataLoggerDataProvider = new DataLoggerDataProvider(dataLoggerFileID,deviceTickTime,machineTime, assetID);
            List<ModuleRawDataWrapper> modules = GetModulesRawData(datalogData);

            if (modules.Count == 0)
            {
                throw new DataLogProviderCreationFailedException(CommonAppResources.DATA_LOG_HEADER_NOT_FOUND);
            }
          
            foreach (ModuleRawDataWrapper moduleRawData in modules)
            {
                byte[] dataLogModuleData = moduleRawData.ModuleRawData;
                //index 0 : contains ModuleID ,  2 byes
                int dataRead = 0;
                // Reading starts at offset 2. Bytes 2–3 are decoded into moduleID, and the raw
                // bytes are passed to Module together with the raw module ID from the module
                // table.
                dataRead += SHORT_LENGTH;
                byte[] buffer = new byte[SHORT_LENGTH];
                Array.Copy(dataLogModuleData, dataRead, buffer, 0, buffer.Length);
                ushort moduleID = CustomBitConverter.ToUInt16(buffer, 0);
                Module module = new Module(moduleRawData.ModuleIDRawLevel, buffer);
                dataRead += SHORT_LENGTH;

                //index 2 : Contains NoFields recorded for the module, 2 bytes
                buffer = new byte[SHORT_LENGTH];
                // The field count comes from offset 4, because dataRead has already been moved
                // past bytes 2–3.
                Array.Copy(dataLogModuleData, dataRead, buffer, 0, buffer.Length);
                ushort noOfFields = CustomBitConverter.ToUInt16(buffer, 0);
                dataRead += SHORT_LENGTH;


                //index 4 : The order of fields captured. a. 1st Field is the Wrap field.
                //         - Will have a 7 bytes fixed value (x00x01xFF-x00x00x00x00)
                //      b. 2nd Field is the Index. 
                //         - Will have a 7bytes fixed value ((x00x00xFF-x01x00x00x00)
                //      c. 3rd onwards will be the fields captured in sequence
                //         - will have 7 bytes fixed value (MSB:LSB - 0000:0000h)

                int fieldInfoListLength = (noOfFields * MODULEHEADER_FIELDMETA_LENGTH) + MODULEHEADER_MANFIELD_LENGTH;
                // fieldInfoListLength marks the end of the field table: 6 + 7 × fields. Example: 3
                // fields give 27, so the entries sit at offsets 6, 13 and 20, and field data
                // starts at 27.
                List<FieldRawDataWrapper> arrFieldMeta = new List<FieldRawDataWrapper>();
                // Each 7-byte entry is a 2-byte field ID, a signed 4-byte record count and a
                // 1-byte record size. The raw field ID bytes are kept to tag the output DataBlock.
                while (dataRead < fieldInfoListLength)
                {
                    byte[] fieldIDBuffer = new byte[SHORT_LENGTH];
                    Array.Copy(dataLogModuleData, dataRead, fieldIDBuffer, 0, fieldIDBuffer.Length);
                    ushort fieldID = CustomBitConverter.ToUInt16(fieldIDBuffer, 0);
                    dataRead += SHORT_LENGTH;

                    buffer = new byte[LONG_LENGTH];
                    Array.Copy(dataLogModuleData, dataRead, buffer, 0, buffer.Length);
                    int noOfRecords = CustomBitConverter.ToInt32(buffer, 0);
                    dataRead += LONG_LENGTH;

                    byte noOfBytes = dataLogModuleData[dataRead];
                    dataRead += 1;

                    FieldRawDataWrapper fieldData = new FieldRawDataWrapper()
                    {
                        FieldID = fieldID,
                        FieldIDRawLevel = fieldIDBuffer,
                        NoOfRecords = noOfRecords,
                        NoBytes = noOfBytes
                    };

                    arrFieldMeta.Add(fieldData);
                }

                dataRead = fieldInfoListLength;
                ushort wrapCount = 0;
                bool wrapfieldPresent = false;
                bool indexFieldPresent = false;
                // The first pass slices each field's data, NoOfRecords × NoBytes bytes, starting
                // from a running offset, and notes whether index and wrap fields exist. It must
                // finish before any rows are built, because those two fields may appear anywhere
                // in the table.
                int index = fieldInfoListLength;
                foreach (FieldRawDataWrapper fieldMetaInfo in arrFieldMeta)
                {
                    // The product is computed as a long so that a large record count cannot
                    // overflow an int before the bounds check. A negative count, or data running
                    // past the module end, is rejected.
                    long fieldDataLength = (long)fieldMetaInfo.NoOfRecords * fieldMetaInfo.NoBytes;
                    if (fieldMetaInfo.NoOfRecords < 0 || index + fieldDataLength > dataLogModuleData.Length)
                    {
                        throw new DataLogProviderCreationFailedException(CommonAppResources.INCORRECT_INDEX_DETAILS);
                    }
                    int dataLength = (int)fieldDataLength;
                    byte[] fieldData = new byte[dataLength];
                    Array.Copy(dataLogModuleData, index, fieldData, 0, fieldData.Length);
                    fieldMetaInfo.FieldRawData = fieldData;

                    if (fieldMetaInfo.FieldID == INDEX_WRAP_FIELD_ID)
                    {
                        // The wrap flag is set when the field's first two bytes, read as a signed
                        // 16-bit value, are greater than zero.
                        wrapfieldPresent = CustomBitConverter.ToInt16(fieldData, 0) > 0 ? true : false;
                    }
                    else if (fieldMetaInfo.FieldID == INDEX_FIELD_ID)
                    {
                        indexFieldPresent = true;
                        // The index field's first two bytes give wrapCount. For a wrapped buffer
                        // this is the row where reading starts; otherwise it is the number of rows
                        // kept.
                        wrapCount = CustomBitConverter.ToUInt16(fieldData, 0);
                    }

                    index += dataLength;
                }

                // The second pass turns every other field into a DataBlock of NoBytes-sized rows,
                // ordered by one of the three cases below. wrapCount and both flags apply to every
                // field of this module.
                foreach (FieldRawDataWrapper fieldMetaInfo in arrFieldMeta)
                {
                    if (fieldMetaInfo.FieldID == INDEX_FIELD_ID || fieldMetaInfo.FieldID == INDEX_WRAP_FIELD_ID)
                    {
                        continue;
                    }

                    List<byte[]> dataBlocks = new List<byte[]>();

                    if (wrapfieldPresent)
                    {
                        //The row data is saved in a circular buffer; the stored index marks where the oldest records start
                        if (wrapCount > fieldMetaInfo.NoOfRecords)
                        {
                            // Rejected because a start row beyond the record count lies past the
                            // field data. A wrapCount equal to the count is allowed, and then step
                            // 2 alone reads all rows.
                            throw new DataLogProviderCreationFailedException(CommonAppResources.INCORRECT_INDEX_DETAILS);
                        }

                        //Step 1 - Read from oldest to the actuator index stored.
                        int ptr = wrapCount * fieldMetaInfo.NoBytes;
                        // Rows are emitted from wrapCount to the end, then from 0 up to wrapCount
                        // - 1. Example: 5 records of 2 bytes with wrapCount 3 give rows 3, 4, 0,
                        // 1, 2. With wrapCount 0, rows 0 to 4 come out in stored order.
                        byte[] indexedData = fieldMetaInfo.FieldRawData;
                        while (ptr < indexedData.Length)
                        {
                            byte[] rowData = new byte[fieldMetaInfo.NoBytes];
                            Array.Copy(indexedData, ptr, rowData, 0,fieldMetaInfo.NoBytes);

                            dataBlocks.Add(rowData);
                            ptr += fieldMetaInfo.NoBytes;
                        }

                        //Step 2 - Read from the start of the buffer up to the index stored at the index field
                        if (wrapCount != 0)
                        {
                            ptr = 0;
                            int stopAt = wrapCount * fieldMetaInfo.NoBytes;
                            while (ptr < stopAt)
                            {
                                byte[] rowData = new byte[fieldMetaInfo.NoBytes];
                                Array.Copy(indexedData, ptr, rowData, 0, fieldMetaInfo.NoBytes);
                                dataBlocks.Add(rowData);
                                ptr += fieldMetaInfo.NoBytes;
                            }
                        }
                    }
                    else if (indexFieldPresent)
                    {
                        // Rejected because keeping more rows than the field holds would read past
                        // its data.
                        if (wrapCount > fieldMetaInfo.NoOfRecords)
                        {
                            throw new DataLogProviderCreationFailedException(CommonAppResources.INCORRECT_INDEX_DETAILS);
                        }

                        if (wrapCount != 0)
                        {
                            // endAt equals wrapCount × NoBytes, so only the first wrapCount rows
                            // are kept. Example: wrapCount 3 with 2-byte records gives endAt 6 and
                            // rows 0, 1, 2. With wrapCount 0, the block is still added but has no
                            // rows.
                            int endAt = (wrapCount - 1) * fieldMetaInfo.NoBytes + (fieldMetaInfo.NoBytes);
                            int ptr = 0;
                            byte[] indexedData = fieldMetaInfo.FieldRawData;
                            while (ptr < endAt)
                            {
                                byte[] rowData = new byte[fieldMetaInfo.NoBytes];
                                Array.Copy(indexedData, ptr, rowData, 0, fieldMetaInfo.NoBytes);

                                dataBlocks.Add(rowData);
                                ptr += fieldMetaInfo.NoBytes;
                            }
                        }
                    }
                    else
                    {
                        //No index present, copy all the row raw data in stored order.
                        int ptr = 0;
                        byte[] indexedData = fieldMetaInfo.FieldRawData;
                        while (ptr < indexedData.Length)
                        {
                            byte[] rowData = new byte[fieldMetaInfo.NoBytes];
                            Array.Copy(indexedData, ptr, rowData, 0, fieldMetaInfo.NoBytes);

                            dataBlocks.Add(rowData);
                            ptr += fieldMetaInfo.NoBytes;
                        }
                    }

                    // The block is tagged with the raw field ID bytes from the field table, and
                    // its rows are in the order chosen above.
                    module.AddDataBlock(new DataBlock(fieldMetaInfo.FieldIDRawLevel, dataBlocks));

                }

                dataLoggerDataProvider.AddModule(module);
            }

            return dataLoggerDataProvider;
        }

        /// <summary>
        /// Reads the module table starting at offset 4 and copies each module's bytes into its own
        /// array. It stops at the first zero module ID, so a table that starts with zero yields an
        /// empty list.
        /// </summary>
        private List<ModuleRawDataWrapper> GetModulesRawData(byte[] rawDataLoggerData)
        {
            List<ModuleRawDataWrapper> modulesRawData = new List<ModuleRawDataWrapper>();
          
            int datalogRead = 0;
            datalogRead += DATA_LENGTH_BYTES;

            int moduleBlockStartPntr = 0;
            int moduleBlockLength = 0;

            byte[] buffer = new byte[SHORT_LENGTH];
            Array.Copy(rawDataLoggerData, datalogRead, buffer, 0, buffer.Length);
            ushort moduleID = CustomBitConverter.ToUInt16(buffer, 0);
            datalogRead += SHORT_LENGTH;
            while (moduleID != 0)
            {

                byte[] bufferStartPntr = new byte[LONG_LENGTH];
                byte[] bufferLength = new byte[LONG_LENGTH];

                Array.Copy(rawDataLoggerData, datalogRead, bufferStartPntr, 0, bufferStartPntr.Length);
                moduleBlockStartPntr = CustomBitConverter.ToInt32(bufferStartPntr, 0);

                datalogRead += LONG_LENGTH;

                Array.Copy(rawDataLoggerData, datalogRead, bufferLength, 0, bufferLength.Length);
                moduleBlockLength = CustomBitConverter.ToInt32(bufferLength, 0);

                datalogRead += LONG_LENGTH;
                //Actual module data is present at 4 bytes (data length) + <moduleBlockStartPntr>
                if (moduleBlockStartPntr < 0 || moduleBlockLength < 0 ||
                    (long)moduleBlockStartPntr + DATA_LENGTH_BYTES + moduleBlockLength > rawDataLoggerData.Length)
                {
                    throw new DataLogProviderCreationFailedException(CommonAppResources.INCORRECT_INDEX_DETAILS);
                }

                // Module data begins at start pointer + 4, because pointers do not count the
                // length prefix. Example: pointer 40 and length 100 copy bytes 44 to 143, which
                // needs at least 144 input bytes. The check above uses long arithmetic so this sum
                // cannot overflow.
                byte[] dataLogModuleData = new byte[moduleBlockLength];
                Array.Copy(rawDataLoggerData, moduleBlockStartPntr + DATA_LENGTH_BYTES, dataLogModuleData, 0, moduleBlockLength);

                ModuleRawDataWrapper module = new ModuleRawDataWrapper()
                {
                    ModuleID = moduleID,
                    ModuleIDRawLevel = buffer,
                    ModuleRawData = dataLogModuleData                 
                };
                // The buffer is stored by reference as ModuleIDRawLevel. A new array is therefore
                // allocated before the next ID is read, so this module's raw ID is not
                // overwritten.
                modulesRawData.Add(module);

                // Get next module
                buffer = new byte[SHORT_LENGTH];
                Array.Copy(rawDataLoggerData, datalogRead, buffer, 0, buffer.Length);
                moduleID = CustomBitConverter.ToUInt16(buffer, 0);

                datalogRead += SHORT_LENGTH;
            }

            return modulesRawData;
        }

        /// <summary>
        /// Converts the provider into an ActuatorConfigurationData and saves it to acfFilename. A
        /// null provider leaves that data null, and it is still passed to SaveConfigurationData.
        /// </summary>
        protected void SaveConfiguration(ConfigDataProvider configDataProvider, string acfFilename)
        {
            ActuatorConfigurationData actuatorConfigData = null;

            if (configDataProvider != null)
            {
                actuatorConfigData = new ActuatorConfigurationData();

                List<object> fileItems = new List<object>();
                Header actuatorConfigHeader = new Header();
                actuatorConfigHeader.SwVersion = configDataProvider.SWVersion;

                actuatorConfigHeader.DeviceTypeCode = configDataProvider.DeviceType;

                actuatorConfigData.Header = actuatorConfigHeader;
                foreach (ConfigFileMetaData configFile in configDataProvider.Files)
                {
                    // A file marked unused writes every object as an UnusedObject, whatever each
                    // object's own flag. A used file chooses between UnusedObject and a regular
                    // file object using each object's flag.
                    if (configFile.IsUnUsed)
                    {
                        ActuatorConfigurationDataUnusedFile unusedFile = new ActuatorConfigurationDataUnusedFile();
                        unusedFile.FileID = CustomBitConverter.GetBytes(configFile.ID);
                        unusedFile.CalibrationFileID = CustomBitConverter.GetBytes(configFile.CalID);
                        List<UnusedObject> unusedObjectList = new List<UnusedObject>();
                        foreach (ObjectMetaData metaData in configFile.ObjectsCollection)
                        {
                            UnusedObject unusedObject = new UnusedObject();
                            unusedObject.ObjectID = CustomBitConverter.GetBytes(metaData.ID);
                            List<Index> indicesList = new List<Index>();
                            foreach (IndexMetaData indexMetaData in metaData.IndexCollection)
                            {
                                Index indices = new Index();
                                indices.IndexID = indexMetaData.ID;
                                indices.Value = indexMetaData.Value;
                                indicesList.Add(indices);
                            }
                            unusedObject.Indices = indicesList.ToArray();
                            unusedObjectList.Add(unusedObject);
                        }
                        unusedFile.UnidentifiedObject = unusedObjectList.ToArray();
                        fileItems.Add(unusedFile);
                    }
                    else
                    {
                        ActuatorConfigurationDataFile file = new ActuatorConfigurationDataFile();
                        file.FileID = CustomBitConverter.GetBytes(configFile.ID);
                        file.CalibrationFileID = CustomBitConverter.GetBytes(configFile.CalID);
                        List<object> objectItems = new List<object>();
                        foreach (ObjectMetaData metaData in configFile.ObjectsCollection)
                        {
                            if (metaData.IsUnUsed)
                            {
                                UnusedObject unusedObject = new UnusedObject();

                                unusedObject.ObjectID = CustomBitConverter.GetBytes(metaData.ID);
                                List<Index> indicesList = new List<Index>();
                                foreach (IndexMetaData indexMetaData in metaData.IndexCollection)
                                {
                                    Index indices = new Index();
                                    indices.IndexID = indexMetaData.ID;
                                    indices.Value = indexMetaData.Value;
                                    indicesList.Add(indices);
                                }
                                unusedObject.Indices = indicesList.ToArray();
                                objectItems.Add(unusedObject);
                            }
                            else
                            {
                                ActuatorConfigurationDataFileObject fileObject = new ActuatorConfigurationDataFileObject();
                                fileObject.ObjectID = CustomBitConverter.GetBytes(metaData.ID);
                                List<Index> indicesList = new List<Index>();
                                List<ItemsChoiceType> indItemChoiceList = new List<ItemsChoiceType>();
                                foreach (IndexMetaData indexMetaData in metaData.IndexCollection)
                                {
                                    Index indices = new Index();

                                    indices.IndexID = indexMetaData.ID;
                                    indices.Value = indexMetaData.Value;
                                    indicesList.Add(indices);
                                    if (indexMetaData.IsUnUsed)
                                    {
                                        indItemChoiceList.Add(ItemsChoiceType.UnsedIndex);
                                    }
                                    else
                                    {
                                        indItemChoiceList.Add(ItemsChoiceType.Index);
                                    }
                                }
                                // Items and ItemsElementName are parallel arrays. Entry i of the
                                // element names says whether Items[i] is written as Index or
                                // UnsedIndex, so both lists are filled in the same loop and stay
                                // the same length.
                                fileObject.Indices = new ActuatorConfigurationDataFileObjectIndices();
                                fileObject.Indices.Items = indicesList.ToArray();
                                fileObject.Indices.ItemsElementName = indItemChoiceList.ToArray<ItemsChoiceType>();
                                objectItems.Add(fileObject);
                            }
                        }
                        file.Items = objectItems.ToArray();
                        fileItems.Add(file);
                    }
                }
                actuatorConfigData.Items = fileItems.ToArray();
            }
            ACFDataProvider.SaveConfigurationData(acfFilename, actuatorConfigData);

            // The DLF file is written only when the map has entries. It holds one DataLogger per
            // asset ID, containing its header, modules, data blocks and rows in the provider's
            // order.
            if (_assetIDToDataLoggerMap.Keys.Count > 0)
            {

                AssetDataLoggers dataLoggerCollection = new AssetDataLoggers();
                List<AssetDataLoggersDataLogger> dataLoggers = new List<AssetDataLoggersDataLogger>();
                foreach (KeyValuePair<ushort, DataLoggerDataProvider> mapPair in _assetIDToDataLoggerMap)
                {
                    AssetDataLoggersDataLogger dataLogger = new AssetDataLoggersDataLogger();
                    dataLogger.AssetID = CustomBitConverter.GetBytes(mapPair.Key);
                    dataLogger.FileID = CustomBitConverter.GetBytes(mapPair.Value.FileID);

                    AssetDataLoggersDataLoggerHeader dataLoggerHeader = new AssetDataLoggersDataLoggerHeader();
                    dataLoggerHeader.DeviceTypeCode = mapPair.Value.DeviceType;
                    dataLoggerHeader.SwVersion = mapPair.Value.SWVersion;
                    dataLoggerHeader.TickTimeDataLogDownload = mapPair.Value.DeviceTickTime;
                    dataLoggerHeader.MachineTimeDataLogDownload = mapPair.Value.MachineTime;
                    dataLogger.Header = dataLoggerHeader;

                    List<AssetDataLoggersDataLoggerDataLoggerModule> loggerModules = new List<AssetDataLoggersDataLoggerDataLoggerModule>();

                    foreach (Module module in mapPair.Value.DataLogModules)
                    {
                        AssetDataLoggersDataLoggerDataLoggerModule loggerModule = new AssetDataLoggersDataLoggerDataLoggerModule();
                        loggerModule.ID = CustomBitConverter.GetBytes(module.ID);
                        loggerModule.Version = CustomBitConverter.GetBytes(module.ModuleVersion);


                        List<AssetDataLoggersDataLoggerDataLoggerModuleDataBlock> dataBlocks = new List<AssetDataLoggersDataLoggerDataLoggerModuleDataBlock>();
                        foreach (DataBlock dataBlock in module.DataBlocks)
                        {
                            AssetDataLoggersDataLoggerDataLoggerModuleDataBlock dataLoggerDataBlock = new AssetDataLoggersDataLoggerDataLoggerModuleDataBlock();
                            dataLoggerDataBlock.ID = CustomBitConverter.GetBytes(dataBlock.ID);

                            List<AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow> dataRows = new List<AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow>();

                            foreach (byte[] data in dataBlock.RowDataList)
                            {
                                AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow row = new AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow();
                                row.Data = data;
                                dataRows.Add(row);
                            }

                            dataLoggerDataBlock.Row = dataRows.ToArray();

                            dataBlocks.Add(dataLoggerDataBlock);
                        }

                        loggerModule.DataBlock = dataBlocks.ToArray();

                        loggerModules.Add(loggerModule);
                    }

                    dataLogger.DataLoggerModule = loggerModules.ToArray();
                    dataLoggers.Add(dataLogger);
                }

                dataLoggerCollection.DataLogger = dataLoggers.ToArray();

                DLFDataProvider.SaveDataLoggerData(
                    System.IO.Path.Combine(System.IO.Path.GetDirectoryName(acfFilename),
                    string.Format("{0}_{{{1}}}.dlf",
                    System.IO.Path.GetFileNameWithoutExtension(acfFilename),
                    System.DateTime.Now.Ticks)),
                 dataLoggerCollection);
            }
        }
        /// <summary>
        /// Maps an asset ID to its data logger provider. SaveConfiguration reads this map, but no
        /// method in this class adds entries to it.
        /// </summary>
        protected Dictionary<ushort, DataLoggerDataProvider> _assetIDToDataLoggerMap = new Dictionary<ushort, DataLoggerDataProvider>();
    }
}
