#region Using Directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections.ObjectModel;
using Dorrero.InsightII.Interfaces;
using System.Runtime.Serialization;
#endregion

namespace Dorrero.InsightII.DataClient
{
    /// <summary>
    /// Groups the indexes of one device object. They can be looked up by name or by ID, and several
    /// indexes may share the same ID.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("ID = {Id}")]
    public sealed class ActuatorObject : IEnumerable<ActuatorIndex>, IDeserializationCallback
    {
        #region Private Variable Declaration
        /// <summary>
        /// List of all indexes
        /// </summary>
        private List<ActuatorIndex> _indexList = new List<ActuatorIndex>();

        /// <summary>
        /// List of read only dynamic indexes.
        /// </summary>
        [NonSerialized]
        private ReadOnlyCollection<ActuatorIndex> _dynamicIndexList;

        /// <summary>
        /// Contains the map between the index name and the actuator index
        /// </summary>
        [NonSerialized]
        private Dictionary<string, ActuatorIndex> _indexNameMap = new Dictionary<string, ActuatorIndex>();
        
        /// <summary>
        /// Collection of all indexes having the same ID
        /// </summary>
        [NonSerialized]
        private Dictionary<byte, List<ActuatorIndex>> _indexIDCollectionMap = new Dictionary<byte, List<ActuatorIndex>>();

        /// <summary>
        /// Variable to hold the lock object
        /// </summary>
        private readonly object _syncRoot = new object();
        #endregion

        #region Constructor
        /// <summary>
        /// internal constructor to initialize an instance of the <see cref="ActuatorObject"/> type.
        /// </summary>
        internal ActuatorObject()
        {

        }

        /// <summary>
        /// Initializes an instance of the <see cref="ActuatorObject"/> type.
        /// </summary>
        /// <param name="objectID">Object identifier of the object.</param>
        internal ActuatorObject(ushort objectID)
        {
            this.Id = objectID;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// <see cref="UInt16"/> value representing the ID.
        /// </summary>
        public ushort Id
        {
            get;
            internal set;
        }

        /// <summary>
        /// <see cref="UInt16"/> value representing the Asset ID.
        /// </summary>
        public ushort AssetID
        {
            get;
            internal set;
        }

        /// <summary>
        /// <see cref="UInt16"/> value representing the File ID.
        /// </summary>
        public ushort FileID
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets an array of all the indexes.
        /// </summary>
        public ReadOnlyCollection<ActuatorIndex> IndexCollection
        {
            get
            {
                // This is a read-only view of the live list, so later AddIndex and
                // RemoveIndexCollection calls show through it.
                return _indexList.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the indexes based on Index ID.
        /// </summary>
        /// <param name="indexID">Unique identifier for the indexes to be fetched.</param>
        /// <returns>List of <see cref="ActuatorIndex"/> objects or null.</returns>
        public List<ActuatorIndex> this[byte indexID]
        {
            get
            {
                lock (_syncRoot)
                {
                    List<ActuatorIndex> index = null;
                    this._indexIDCollectionMap.TryGetValue(indexID, out index);
                    return index;
                }
            }
        }

        /// <summary>
        /// Gets the index based on name.
        /// </summary>
        /// <param name="indexName">Name of the index to be fetched.</param>
        /// <returns>Reference to the <see cref="ActuatorIndex"/> object or null.</returns>
        public ActuatorIndex this[string indexName]
        {
            get
            {
                lock (_syncRoot)
                {
                    ActuatorIndex index = null;
                    this._indexNameMap.TryGetValue(indexName, out index);
                    return index;
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Function used to retrieve list of all dynamic indexes.
        /// </summary>
        /// <returns>Collection of <see cref="ActuatorIndex"/> objects.</returns>
        public ReadOnlyCollection<ActuatorIndex> GetDynamicIndexes()
        {
            // The result is built once and cached until indexes are added or removed, and it
            // includes only indexes that are dynamic and writable.
            if (_dynamicIndexList == null)
            {
                List<ActuatorIndex> dynamicIndexArray = new List<ActuatorIndex>();
                foreach (ActuatorIndex index in _indexList)
                {
                    if (index.IsDynamic && !index.IsReadOnly)
                        dynamicIndexArray.Add(index);
                }

                _dynamicIndexList = dynamicIndexArray.AsReadOnly();
            }
            return _dynamicIndexList;
        }

        /// <summary>
        /// Adds an index to the object
        /// </summary>
        /// <param name="actuatorIndex">Reference to a <see cref="ActuatorIndex"/> object.</param>
        internal void AddIndex(ActuatorIndex actuatorIndex)
        {
            _indexList.Add(actuatorIndex);
            _dynamicIndexList = null;
            // A second index with the same name replaces the first in the name map, but both stay
            // in _indexList and in the ID lists.
            _indexNameMap[actuatorIndex.Name] = actuatorIndex;
            if (!_indexIDCollectionMap.ContainsKey(actuatorIndex.ID))
            {
                _indexIDCollectionMap[actuatorIndex.ID] = new List<ActuatorIndex>();
            }
            _indexIDCollectionMap[actuatorIndex.ID].Add(actuatorIndex);
        }

        /// <summary>
        /// Removes all indexes having the given index ID from the object.
        /// </summary>
        /// <param name="indexID">ID of the indexes to be removed.</param>
        internal void RemoveIndexCollection(byte indexID)
        {
            if (_indexIDCollectionMap.ContainsKey(indexID))
            {
                // Removing by ID also drops the name entry. If another index with a different ID
                // had taken over that name, its name lookup is lost as well.
                foreach (ActuatorIndex index in _indexIDCollectionMap[indexID])
                {
                    string name = index.Name;
                    _indexNameMap.Remove(name);
                    _indexList.Remove(index);
                }
            }
            _indexIDCollectionMap.Remove(indexID);
            _dynamicIndexList = null;
        }
        #endregion

        #region IEnumerable Members
        /// <summary>
        /// Returns the GetEnumerator function.
        /// </summary>
        /// <returns>Enumerated list of indexes.</returns>
        public IEnumerator<ActuatorIndex> GetEnumerator()
        {
            lock (_syncRoot)
            {
                // Only obtaining the enumerator is locked. Iterating it while AddIndex or
                // RemoveIndexCollection runs throws.
                return _indexList.GetEnumerator();
            }
        }

        /// <summary>
        /// Returns the GetEnumerator function.
        /// </summary>
        /// <returns>Enumerated list of indexes.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            lock (_syncRoot)
            {
                return _indexList.GetEnumerator();
            }
        }
        #endregion

        #region Base class Implementations
        /// <summary>
        /// Function provides the unique identifier for the object.
        /// </summary>
        /// <returns>Unique identifier for the object.</returns>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        #endregion

        #region ISerializable Members

        /// <summary>
        /// The lookup maps are not serialized, so they are rebuilt here from _indexList in list
        /// order. With duplicate names, the last index wins, as in AddIndex.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            _indexIDCollectionMap = new Dictionary<byte, List<ActuatorIndex>>();
            _indexNameMap = new Dictionary<string, ActuatorIndex>();
            foreach (ActuatorIndex index in _indexList)
            {
                if (!_indexIDCollectionMap.ContainsKey(index.ID))
                {
                    _indexIDCollectionMap[index.ID] = new List<ActuatorIndex>();
                }
                _indexIDCollectionMap[index.ID].Add(index);
                _indexNameMap[index.Name] = index;
            }
        }

        #endregion
        
    }
}
