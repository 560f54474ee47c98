/*
 * Describes one configuration file: its ID, a CalID, the IsUnUsed flag and the objects it
 * contains. Objects are kept in a list for ordered enumeration and in a dictionary for lookup by
 * object ID. The two internal add methods maintain both collections, in the same way
 * ConfigDataProvider maintains its file collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.ConfigurationManager
{
    public sealed class ConfigFileMetaData : IEnumerable<ObjectMetaData>
    {
        private List<ObjectMetaData> _objectsList;
        private Dictionary<ushort, ObjectMetaData> _objectsMap;

        #region Constructor
        /// <summary>
        /// Both IDs are read from offset 0 of their arrays by CustomBitConverter, and IsUnUsed
        /// starts false.
        /// </summary>
        internal ConfigFileMetaData(byte[] fileID, byte[] calibrationFileID)
        {
            ID = CustomBitConverter.ToUInt16(fileID, 0);
            CalID = CustomBitConverter.ToUInt16(calibrationFileID, 0);
            _objectsList = new List<ObjectMetaData>();
            _objectsMap = new Dictionary<ushort, ObjectMetaData>();
            IsUnUsed = false;
        }

        /// <summary>
        /// CalID stays 0 here until it is set through its public setter.
        /// </summary>
        internal ConfigFileMetaData(byte[] fileID)
        {
            ID = CustomBitConverter.ToUInt16(fileID, 0);
            _objectsList = new List<ObjectMetaData>();
            _objectsMap = new Dictionary<ushort, ObjectMetaData>();
            IsUnUsed = false;
        }
        #endregion Constructor

        public UInt16 ID { get; private set; }

        public ushort CalID { get; set; }

        public ReadOnlyCollection<ObjectMetaData> ObjectsCollection
        {
            get
            {
                return _objectsList.AsReadOnly();
            }
        }

        public bool IsUnUsed { get; set; }

        /// <summary>
        /// Returns null for an unknown object ID. After repeated single adds with the same ID, it
        /// returns the last object added.
        /// </summary>
        public ObjectMetaData this[ushort objectID]
        {
            get
            {
                LogWriter.Write(LogWriter.Level.Detail, "IN: FileMetaData - Indexer");
                ObjectMetaData value = null;
                _objectsMap.TryGetValue(objectID, out value);
                LogWriter.Write(LogWriter.Level.Detail, "Out: FileMetaData - Indexer");
                return value;
            }
        }

        #region Member Functions associated with IEnumerable interface

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return _objectsList.GetEnumerator();
        }

        public IEnumerator<ObjectMetaData> GetEnumerator()
        {
            return _objectsList.GetEnumerator();
        }

        #endregion Member Functions associated with IEnumerable interface

        /// <summary>
        /// A repeated object ID is appended to the list again, and its map entry is overwritten.
        /// </summary>
        internal void AddObjectMetaData(ObjectMetaData objectMetaData)
        {
            LogWriter.Write(LogWriter.Level.Detail, "IN: FileMetaData - AddObjectMetaData");
            _objectsList.Add(objectMetaData);
            _objectsMap[objectMetaData.ID] = objectMetaData;
            LogWriter.Write(LogWriter.Level.Detail, "Out: FileMetaData - AddObjectMetaData");
        }

        /// <summary>
        /// Rebuilding the map with ToDictionary throws ArgumentException when any two objects in
        /// the list share an ID.
        /// </summary>
        internal void AddObjectMetaDataRange(ICollection<ObjectMetaData> objectMetaDataRange)
        {
            LogWriter.Write(LogWriter.Level.Detail, "IN: FileMetaData - AddObjectMetaDataRange");
            _objectsList.AddRange(objectMetaDataRange.ToArray<ObjectMetaData>());
            _objectsMap = _objectsList.ToDictionary(pKey => pKey.ID);
            LogWriter.Write(LogWriter.Level.Detail, "Out: FileMetaData - AddObjectMetaDataRange");
        }
    }
}
