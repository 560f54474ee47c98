/*
 * Holds the configuration file entries for one device and flattens them into one byte array per
 * file. Files are kept in a list, in the order they were added, and in a dictionary keyed by ID.
 * The internal add methods are the only writers of both collections, so they must keep the two in
 * step. The ID indexer reads the dictionary, while enumeration, Files and both
 * GetRawConfigurations overloads walk the list. Each raw record is the object ID bytes, then a
 * one-byte index ID, then a one-byte length, then the value bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.ConfigurationManager
{
    public class ConfigDataProvider : IEnumerable<ConfigFileMetaData>
    {
        /// <summary>
        /// Keeps insertion order, which enumeration and raw output follow. A file ID added twice
        /// through AddFileMetaData appears here twice.
        /// </summary>
        private List<ConfigFileMetaData> _filesList;
        /// <summary>
        /// Lookup by file ID. After repeated single adds with the same ID, it holds the last entry
        /// added.
        /// </summary>
        private Dictionary<ushort, ConfigFileMetaData> _filesMap;

        public ConfigDataProvider()
        {
            _filesList = new List<ConfigFileMetaData>();
            _filesMap = new Dictionary<ushort, ConfigFileMetaData>();
        }

        /// <summary>
        /// Read-only wrapper over the live list, so files added later show through an instance
        /// already handed out.
        /// </summary>
        public ReadOnlyCollection<ConfigFileMetaData> Files
        {
            get
            {
                LogWriter.Write(LogWriter.Level.Detail, "ConfigDataProvider - Files");
                return _filesList.AsReadOnly();
            }
        }

        public byte DeviceType { get; internal set; }
        public uint SWVersion { get; internal set; }

        /// <summary>
        /// Returns null rather than throwing when no file has that ID.
        /// </summary>
        public ConfigFileMetaData this[ushort fileID]
        {
            get
            {
                LogWriter.Write(LogWriter.Level.Detail, "IN: ConfigDataProvider - Indexer");
                ConfigFileMetaData value = null;
                _filesMap.TryGetValue(fileID, out value);
                LogWriter.Write(LogWriter.Level.Detail, "Out: ConfigDataProvider - Indexer");
                return value;
            }
        }

        internal void AddFileMetaData(ConfigFileMetaData fileMetaData)
        {
            LogWriter.Write(LogWriter.Level.Detail, "IN: ConfigDataProvider - AddFileMetaData");
            _filesList.Add(fileMetaData);
            _filesMap[fileMetaData.ID] = fileMetaData;
            LogWriter.Write(LogWriter.Level.Detail, "Out: ConfigDataProvider - AddFileMetaData");
        }

        /// <summary>
        /// ToDictionary rebuilds the map from the entire list, old and new entries alike. It throws
        /// ArgumentException if any two entries share an ID.
        /// </summary>
        internal void AddFileMetaDataRange(ICollection<ConfigFileMetaData> fileMetaDataRange)
        {
            LogWriter.Write(LogWriter.Level.Detail, "IN: ConfigDataProvider - AddFileMetaDataRange");
            _filesList.AddRange(fileMetaDataRange.ToArray<ConfigFileMetaData>());
            _filesMap = _filesList.ToDictionary(pKey => pKey.ID);
            LogWriter.Write(LogWriter.Level.Detail, "Out: ConfigDataProvider - AddFileMetaDataRange");
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return _filesList.GetEnumerator();
        }

        #region IEnumerable<FileMetaData> Members

        public IEnumerator<ConfigFileMetaData> GetEnumerator()
        {
            return _filesList.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Skips each index whose FileID, ObjectID and ID triple appears in the nested lookup; the
        /// triple comes from the index's own fields, not the enclosing file's ID. For example, an
        /// object whose ID converts to bytes B, with index 3 holding {0x0A, 0x0B}, adds B, 0x03,
        /// 0x02, 0x0A, 0x0B. A file that produces no bytes gets no entry, and when two files share
        /// an ID the first one's bytes are kept.
        /// </summary>
        internal Dictionary<ushort, byte[]> GetRawConfigurations(Dictionary<ushort, Dictionary<ushort, List<ushort>>> readOnly_Dynamic_File_Object_Index)
        {
            Dictionary<ushort, byte[]> returnDictionary = new Dictionary<ushort, byte[]>();

            foreach (ConfigFileMetaData fileMetaData in _filesList)
            {
                // Get the bytes for the file.
                List<byte> fileBytes = new List<byte>();
                foreach (ObjectMetaData objectMetaData in fileMetaData.ObjectsCollection)
                {
                    // Get the byte representation of the object ID first.
                    byte[] objIDBytes = CustomBitConverter.GetBytes(objectMetaData.ID);
                    // Loop through the indexes.
                    foreach (IndexMetaData indexMetaData in objectMetaData.IndexCollection)
                    {
                        if (!readOnly_Dynamic_File_Object_Index.ContainsKey(indexMetaData.FileID) ||
                            !readOnly_Dynamic_File_Object_Index[indexMetaData.FileID].ContainsKey(indexMetaData.ObjectID) ||
                            !readOnly_Dynamic_File_Object_Index[indexMetaData.FileID][indexMetaData.ObjectID].Contains((ushort)indexMetaData.ID))
                        {
                            fileBytes.AddRange(objIDBytes);
                            fileBytes.Add(indexMetaData.ID);
                            // The length takes one byte, so a 300-byte value records 44 (300 mod
                            // 256), yet all 300 bytes follow.
                            fileBytes.Add((byte)indexMetaData.Value.Length);
                            byte[] value = new byte[indexMetaData.Value.Length];
                            Array.Copy(indexMetaData.Value, 0, value, 0, indexMetaData.Value.Length);
                            fileBytes.AddRange(value);
                        }
                    }
                }

                if (!returnDictionary.ContainsKey(fileMetaData.ID) && fileBytes.Count > 0)
                {
                    returnDictionary.Add(fileMetaData.ID, fileBytes.ToArray());
                }
            }

            return returnDictionary;
        }

        /// <summary>
        /// Uses the same record layout as the filtered overload, but writes every index. Every file
        /// gets an entry, which is an empty array when the file has no indexes.
        /// </summary>
        internal Dictionary<ushort, byte[]> GetRawConfigurations()
        {
            Dictionary<ushort, byte[]> returnDictionary = new Dictionary<ushort, byte[]>();

            foreach (ConfigFileMetaData fileMetaData in _filesList)
            {
                // Get the bytes for the file.
                List<byte> fileBytes = new List<byte>();
                foreach (ObjectMetaData objectMetaData in fileMetaData.ObjectsCollection)
                {
                    // Get the byte representation of the object ID first.
                    byte[] objIDBytes = CustomBitConverter.GetBytes(objectMetaData.ID);
                    // Loop through the indexes.
                    foreach (IndexMetaData indexMetaData in objectMetaData.IndexCollection)
                    {

                        fileBytes.AddRange(objIDBytes);
                        fileBytes.Add(indexMetaData.ID);
                        fileBytes.Add((byte)indexMetaData.Value.Length);
                        byte[] value = new byte[indexMetaData.Value.Length];
                        Array.Copy(indexMetaData.Value, 0, value, 0, indexMetaData.Value.Length);
                        fileBytes.AddRange(value);

                    }
                }

                // Dictionary.Add throws ArgumentException if two files share an ID.
                returnDictionary.Add(fileMetaData.ID, fileBytes.ToArray());

            }

            return returnDictionary;
        }
    }
}
