/*
 * Holds the modules read from one data logger download, together with the file and asset IDs and
 * the device tick and machine times captured at download. Modules are kept in a list for ordered
 * enumeration and in a dictionary for lookup by module ID, and the internal add methods maintain
 * both. Through IFieldDataProvider, callers fetch one block's rows by module and block ID, or all
 * blocks of a module keyed by block ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.ConfigurationManager
{
    public class DataLoggerDataProvider : IEnumerable<Module>, IFieldDataProvider
    {
        private List<Module> _modulesList;
        private Dictionary<ushort, Module> _modulesMap;
        #region Constructor

        /// <summary>
        /// Both IDs are read from offset 0 by CustomBitConverter. DeviceType and SWVersion keep
        /// their default values until they are set internally.
        /// </summary>
        public DataLoggerDataProvider(byte[] dataLoggerFileID, uint downloadDeviceTickTime, DateTime downLoadMachineTime, string adfFileName, byte[] assetID)
        {
            FileID = CustomBitConverter.ToUInt16(dataLoggerFileID, 0);
            DeviceTickTime = downloadDeviceTickTime;
            MachineTime = downLoadMachineTime;
            AssetID = CustomBitConverter.ToUInt16(assetID, 0);
            _modulesList = new List<Module>();
            _modulesMap = new Dictionary<ushort, Module>();
        }

        /// <summary>
        /// Sets the same state as the other constructor.
        /// </summary>
        public DataLoggerDataProvider(byte[] dataLoggerFileID, uint downloadDeviceTickTime, DateTime downLoadMachineTime, byte[] assetID)
        {
            FileID = CustomBitConverter.ToUInt16(dataLoggerFileID, 0);
            DeviceTickTime = downloadDeviceTickTime;
            MachineTime = downLoadMachineTime;
            AssetID = CustomBitConverter.ToUInt16(assetID, 0);
            _modulesList = new List<Module>();
            _modulesMap = new Dictionary<ushort, Module>();
        }

        #endregion Constructor

        public ReadOnlyCollection<Module> DataLogModules
        {
            get
            {
                LogWriter.Write(LogWriter.Level.Detail, "DataloggerFileMetaData - DataLogModules");
                return _modulesList.AsReadOnly();
            }
        }

        public UInt16 AssetID { get; private set; }

        public byte DeviceType { get; internal set; }

        public UInt16 FileID { get; private set; }

        public uint SWVersion { get; internal set; }

        /// <summary>
        /// Returns null for an unknown module ID.
        /// </summary>
        public Module this[ushort moduleID]
        {
            get
            {
                LogWriter.Write(LogWriter.Level.Detail, "IN: DataloggerFileMetaData - Indexer");
                Module value = null;
                _modulesMap.TryGetValue(moduleID, out value);
                LogWriter.Write(LogWriter.Level.Detail, "Out: DataloggerFileMetaData - Indexer");
                return value;
            }
        }

        /// <summary>
        /// A repeated module ID is appended to the list again, and its map entry is overwritten.
        /// </summary>
        internal void AddModule(Module module)
        {
            LogWriter.Write(LogWriter.Level.Detail, "IN: DataloggerFileMetaData - AddModule");
            _modulesList.Add(module);
            _modulesMap[module.ID] = module;
            LogWriter.Write(LogWriter.Level.Detail, "Out: DataloggerFileMetaData - AddModule");
        }

        /// <summary>
        /// ToDictionary over the whole list throws ArgumentException if any two modules share an
        /// ID.
        /// </summary>
        internal void AddModulesRange(ICollection<Module> modulesRange)
        {
            LogWriter.Write(LogWriter.Level.Detail, "IN: DataloggerFileMetaData - AddModulesRange");
            _modulesList.AddRange(modulesRange.ToArray<Module>());
            _modulesMap = _modulesList.ToDictionary(pKey => pKey.ID);
            LogWriter.Write(LogWriter.Level.Detail, "Out: DataloggerFileMetaData - AddModulesRange");
        }

        #region Member Functions associated with IEnumerable interface

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return _modulesList.GetEnumerator();
        }

        public IEnumerator<Module> GetEnumerator()
        {
            return _modulesList.GetEnumerator();
        }

        #endregion Member Functions associated with IEnumerable interface

        #region IFieldDataProvider Members

        /// <summary>
        /// Throws DataLogModuleNotFoundException for an unknown module. Throws
        /// DataLoggerFieldNotFoundException when the module's indexer yields null for the block.
        /// The returned list is the block's own list, not a copy.
        /// </summary>
        public List<byte[]> GetFieldData(ushort moduleID, ushort blockID)
        {
            if (!_modulesMap.ContainsKey(moduleID))
            {
                throw new DataLogModuleNotFoundException(moduleID);
            }

            DataBlock dataBlock = _modulesMap[moduleID][blockID];
            if (dataBlock == null)
            {
                throw new DataLoggerFieldNotFoundException(blockID, moduleID);
            }

            return dataBlock.RowDataList;
        }

        /// <summary>
        /// The module check comes first, so an unknown ID throws rather than iterating a null
        /// module. The result has one entry per block and is empty for a module with no blocks.
        /// </summary>
        public Dictionary<ushort, List<byte[]>> GetFieldDataDictionary(ushort moduleID)
        {
            if (!_modulesMap.ContainsKey(moduleID))
            {
                throw new DataLogModuleNotFoundException(moduleID);
            }
            Dictionary<ushort, List<byte[]>> returnDictionary = new Dictionary<ushort, List<byte[]>>();

            // Get data blocks for the given module. 
            foreach (DataBlock dataBlock in this[moduleID].DataBlocks)
            {
                // Indexer assignment overwrites rather than throwing, so a repeated block ID keeps
                // the rows of the last block with that ID.
                returnDictionary[dataBlock.ID] = dataBlock.RowDataList;
            }

            return returnDictionary;
        }

        /// <summary>
        /// Gets the device tick time(ms) at the time of Data collection activity ot the device.
        /// </summary>
        public uint DeviceTickTime { get; private set; }

        /// <summary>
        /// Gets the machine time the Data collection activity ot the device.
        /// </summary>
        public DateTime MachineTime { get; private set; }
        #endregion
    }
}
