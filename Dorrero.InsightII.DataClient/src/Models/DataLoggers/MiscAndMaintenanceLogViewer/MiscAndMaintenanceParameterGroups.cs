using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.MiscAndMaintenanceLogViewer
{
    /// <summary>
    /// Represents the <see cref="ReadOnlyCollection{MiscAndMaintenanceParameterGroup}"/> for use with the MiscAndMaintenance log viewer.
    /// </summary>
    [Serializable]
    public class MiscAndMaintenanceParameterGroups : IEnumerable<MiscAndMaintenanceParameterGroup>
    {
        /// <summary>
        /// Not serialized, so after deserialization both maps are null. The indexer reads the ID
        /// map.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, MiscAndMaintenanceParameterGroup> _miscAndMaintenanceParameterGroupIDMap = new Dictionary<string, MiscAndMaintenanceParameterGroup>();
        [NonSerialized]
        private Dictionary<string, MiscAndMaintenanceParameter> _miscAndMaintenanceParameterQueryCache = new Dictionary<string, MiscAndMaintenanceParameter>();
        private ReadOnlyCollection<MiscAndMaintenanceParameterGroup> _miscAndMaintenanceParameterGroups;
        
        /// <summary>
        /// Synchronization root for this instance.
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="MiscAndMaintenanceParameterGroups"/> class.
        /// </summary>
        internal MiscAndMaintenanceParameterGroups()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MiscAndMaintenanceParameterGroups"/> class.
        /// </summary>
        /// <param name="miscAndMaintenanceParameterGroups">The misc maintenance parameter groups.</param>
        internal MiscAndMaintenanceParameterGroups(ICollection<MiscAndMaintenanceParameterGroup> miscAndMaintenanceParameterGroups)
        {
            // Copied into a new list before wrapping, so changes to the caller's collection are
            // not reflected.
            _miscAndMaintenanceParameterGroups = new ReadOnlyCollection<MiscAndMaintenanceParameterGroup>(new List<MiscAndMaintenanceParameterGroup>(miscAndMaintenanceParameterGroups));
            foreach (MiscAndMaintenanceParameterGroup group in _miscAndMaintenanceParameterGroups)
            {
                _miscAndMaintenanceParameterGroupIDMap[group.ParameterGroupID] = group;
            }
        }
                
        /// <summary>
        /// Gets the misc and maintenance param group with the specified ID.
        /// </summary>
        public MiscAndMaintenanceParameterGroup this[string paramGroupID]
        {
            get
            {
                LogWriter.Write(LogWriter.Level.Debug, "Enter ParameterGroups[parameter id].");
                MiscAndMaintenanceParameterGroup group = null;
                // Returns null for an unknown ID. A null ID makes TryGetValue throw
                // ArgumentNullException.
                _miscAndMaintenanceParameterGroupIDMap.TryGetValue(paramGroupID, out group);
                LogWriter.Write(LogWriter.Level.Debug, "Exit ParameterGroups[parameter id].");
                return group;
            }
        }

        /// <summary>
        /// Gets the misc and maintenance param groups collection.
        /// </summary>
        public ReadOnlyCollection<MiscAndMaintenanceParameterGroup> MiscAndMaintenanceParameterGroupCollection
        {
            get { return _miscAndMaintenanceParameterGroups; }
            internal set { _miscAndMaintenanceParameterGroups = value; }
        }
        
        #region IEnumerable<MiscAndMaintenanceParameterGroup> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        /// <remarks>This method is thread safe.</remarks>
        public IEnumerator<MiscAndMaintenanceParameterGroup> GetEnumerator()
        {
            // The lock covers only creating the enumerator. The parameterless constructor leaves
            // the collection null, so this throws until MiscAndMaintenanceParameterGroupCollection
            // is set.
            lock (_syncRoot)
            {
                return _miscAndMaintenanceParameterGroups.GetEnumerator();
            }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        /// <remarks>This method is thread safe.</remarks>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            lock (_syncRoot)
            {
                // Same enumerator as the generic overload; the lock again covers creation only.
                return _miscAndMaintenanceParameterGroups.GetEnumerator();
            }
        }

        #endregion
    }
}
