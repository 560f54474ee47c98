using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Dorrero.InsightII.DataClient
{
    /// <summary>
    /// Represents an asset.
    /// </summary>
    [Serializable]
    public sealed class Asset: IEnumerable<AssetFile>, IDeserializationCallback
    {
        // Storing the files in asset
        private List<AssetFile> _fileList = new List<AssetFile>();

        // Storing using map now.
        [NonSerialized]
        private Dictionary<ushort, AssetFile> _fileMap = new Dictionary<ushort, AssetFile>();

        /// <summary>
        /// Gets the ID  of the asset
        /// </summary>
        public ushort ID { get; internal set; }
        /// <summary>
        /// Gets the firmware file id for the asset.
        /// </summary>
        public ushort? FirmwareFileID { get; internal set; }
        /// <summary>
        /// Gets the datalogger file ID for the asset
        /// </summary>
        public ushort? DataLoggerFileID { get; internal set; }
        /// <summary>
        /// Gets the Name of the asset.
        /// </summary>
        public string Name { get; internal set; }
        /// <summary>
        /// Gets the Asset Device type code, as specified in the
        /// internationalization file.
        /// </summary>
        public ushort AssetDeviceTypeCode { get; internal set; }
        /// <summary>
        /// Gets the Asset Boot device type code, as specified in the
        /// internationalization file. Host side firmware upgrade
        /// will use this device type code to compute the hash of the file 
        /// and append this hash to the end of the firmware file.
        /// </summary>
        public ushort AssetBootDeviceTypeCode { get; internal set; }
        /// <summary>
        /// Gets the Asset Software Version, as specified in the
        /// internationalization file.
        /// </summary>
        public uint AssetSWVersion { get; internal set; }
        /// <summary>
        /// Gets the asset firmware identifier. Can be null if no
        /// identifier was specified in the configuration file.
        /// </summary>
        public string AssetFirmwareIdentifier { get; internal set; }

        /// <summary>
        /// Gets the asset file for a given file id
        /// </summary>
        /// <param name="fileID">file id</param>
        /// <returns>Asset file corresponding to file id. Null
        /// if the associate does not exist.</returns>
        public AssetFile this[ushort fileID]
        {
            get
            {
                AssetFile assetFile = null;
                // Returns null for an unknown ID instead of throwing.
                _fileMap.TryGetValue(fileID, out assetFile);

                return assetFile;
            }
        }

        /// <summary>
        /// Indicates if reconnect is required.
        /// </summary>
        public bool FirmwareUpgrade_IsReconnectRequired { get; internal set; }
        
        /// <summary>
        /// Indicates if a authentication is required.
        /// </summary>
        public bool FirmwareUpgrade_IsAuthenticationRequired { get; internal set; }
        
        public ReadOnlyCollection<AssetFile> FileCollection { get { return _fileList.AsReadOnly(); } }

        // Object used for sync access.
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Built empty; files are added afterwards through AddFile.
        /// </summary>
        internal Asset()
        {
        }

        internal void AddFile(AssetFile assetFile)
        {
            // The list keeps insertion order and also holds duplicates. The map keeps only the
            // last file for each ID, so with a repeated ID the indexer and the enumeration can
            // disagree.
            _fileList.Add(assetFile);
            _fileMap[assetFile.ID] = assetFile;
        }

        public IEnumerator<AssetFile> GetEnumerator()
        {
            // The lock guards only the creation of the enumerator, not the iteration. AddFile does
            // not take this lock, so adding a file while enumerating still invalidates the
            // enumerator.
            lock (_syncRoot)
            {
                return _fileList.GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (_syncRoot)
            {
                return _fileList.GetEnumerator();
            }
        }

        public override string ToString()
        {
            return Name;
        }

        // Compute the hash code.
        public override int GetHashCode()
        {
            // Hashes by ID alone while Equals stays reference equality. Two assets with the same
            // ID share a bucket but do not compare equal.
            return this.ID.GetHashCode();
        }

        /// <summary>
        /// The map is not serialized, so it must be rebuilt from the list after deserialization or
        /// every indexer lookup would return null. The readonly sync object is serialized with the
        /// asset.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The last file with a repeated ID wins, matching AddFile.
            _fileMap = new Dictionary<ushort, AssetFile>();
            foreach (AssetFile assetFile in _fileList)
            {
                _fileMap[assetFile.ID] = assetFile;
            }
        }
    }
}
