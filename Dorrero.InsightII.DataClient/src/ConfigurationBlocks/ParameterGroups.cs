using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.DataClient.ConfigurationBlocks
{
    /// <summary>
    /// This class maintains a collection of ParameterGroup objects that form the foundation of the MI web configuration pages.
    /// </summary>
    [Serializable]
    public class ParameterGroups : IEnumerable<ParameterGroup>, IDeserializationCallback
    {
        //Private attributes of this class.
        private ReadOnlyCollection<ParameterGroup> _parameterGroups;
        // This collection will be null if there are no relations or if relation parsing is not possible.
        private ReadOnlyCollection<ParamEditorRelation> _paramEditorRelations;
        
        private ActionButtonGroup _actionButtonGroup;

        /// <summary>
        /// Built lazily by GetDynamicIndexes and serialized with the object, so a deserialized
        /// instance keeps the list computed before serialization.
        /// </summary>
        private List<ActuatorIndex> _dynamicIndexList;

        //These maps need not be serialized as they will be empty when the object is created.
        [NonSerialized]
        private Dictionary<string, ParameterGroup> _parameterGroupIDMap = new Dictionary<string, ParameterGroup>();
        /// <summary>
        /// Holds only parameters that were found, so a lookup for an unknown ID searches every
        /// group again on each call.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, Parameter> _parameterQueryCache = new Dictionary<string, Parameter>();
        /// <summary>
        /// Not marked NonSerialized, so it is serialized along with the rest of the object.
        /// </summary>
        private readonly object _syncRoot = new object();
        
        /// <summary>
        /// Empty Constructor. No default empty collection is set since this collection is guaranteed to be populated by the Instrument Object.
        /// </summary>
        internal ParameterGroups() { }

        /// <summary>
        /// parameterEditorRelations and actionButtonGroup may be null. When they are, the fields
        /// stay null.
        /// </summary>
        internal ParameterGroups(ICollection<ParameterGroup> parameterGroups, ICollection<ParamEditorRelation> paramEditorRelations, ActionButtonGroup actionButtonGroup)
        {
            // Copies the input into a new list, so later changes to the caller's collection do not
            // show here. A null parameterGroups throws.
            _parameterGroups = new ReadOnlyCollection<ParameterGroup>(new List<ParameterGroup>(parameterGroups));
            foreach (ParameterGroup grp in _parameterGroups)
            {
                _parameterGroupIDMap[grp.ParameterGroupID] = grp;
            }
            //If there are parameter editor relations add them to the collection. 
            if (paramEditorRelations != null)
            {
                _paramEditorRelations = new ReadOnlyCollection<ParamEditorRelation>(new List<ParamEditorRelation>(paramEditorRelations));
            }
            if (actionButtonGroup != null)
            {
                _actionButtonGroup = actionButtonGroup;
            }
        }

        /// <summary>
        /// Looks up a group by its ID and returns null when no group has that ID. The map is filled
        /// by the constructor and by OnDeserialization.
        /// </summary>
        public ParameterGroup this[string paramGroupID]
        {
            get
            {
                LogWriter.Write(LogWriter.Level.Debug, "Enter ParameterGroups[parameter id].");
                ParameterGroup grp = null;
                _parameterGroupIDMap.TryGetValue(paramGroupID, out grp);
                LogWriter.Write(LogWriter.Level.Debug, "Exit ParameterGroups[parameter id].");
                return grp;
            }
        }
        
        /// <summary>
        /// returns true if the parameterEditor Dependency block is present in the parameter descriptor
        /// </summary>
        public bool AreRelationsPresent
        {
            get
            {
                // False both when no relations were given and when the given collection was empty.
                return _paramEditorRelations != null && _paramEditorRelations.Count > 0;
            }
        }

        /// <summary>
        /// This property gives the ParameterEditorDependency block in the Parameter file.
        /// </summary>
        public ReadOnlyCollection<ParamEditorRelation> ParameterEditorRelations
        {
            get
            {
                // Returns an empty collection rather than null, so callers can iterate without a
                // check.
                return _paramEditorRelations ?? new List<ParamEditorRelation>().AsReadOnly();
            }
            internal set
            {
                _paramEditorRelations = value;
            }
        }

        /// <summary>
        /// This property gives the ActionButtonGroup block in the Parameter file.
        /// </summary>
        public ActionButtonGroup ActionButtonGroupObj
        {
            get
            {
                return _actionButtonGroup;
            }
            internal set
            {
                _actionButtonGroup = value;
            }
        }

        /// <summary>
        /// This Property is used to get the the collection of ParameterGroup objects in MI web configuration pages.
        /// </summary>
        public ReadOnlyCollection<ParameterGroup> ParameterGroupCollection
        {
            get
            {
                return _parameterGroups;
            }
            internal set
            {
                _parameterGroups = value;
            }
        }

        /// <summary>
        /// The list is built on the first call and then reused, so groups or parameters changed
        /// afterwards are not reflected. The same index is added once for each parameter that
        /// refers to it, so duplicates are possible.
        /// </summary>
        public ReadOnlyCollection<ActuatorIndex> GetDynamicIndexes()
        {
            // Populate the dynamic Indexes if it has not been populated still. This exists for the report editor.
            if (_dynamicIndexList == null)
            {
                _dynamicIndexList = new List<ActuatorIndex>();
                // For each group and each parameter in the group, find out the indexes that are dynamic and add them to the _dynamicIndexList.
                foreach (ParameterGroup group in _parameterGroups)
                {
                    foreach (Parameter param in group)
                    {

                        if (param.IndexReference.IsDynamic)
                        {
                            _dynamicIndexList.Add(param.IndexReference);
                        }
                    }
                }
            }
            return _dynamicIndexList.AsReadOnly();
        }

        /// <summary>
        /// This method gives the parameter when the parameter ID is supplied in the form stpoe1pc
        /// </summary>
        public Parameter GetParameter(string parameterID)
        {
            LogWriter.Write(LogWriter.Level.Debug, "Entering function 'GetParameter'.");
            Parameter param = null;
            // The dictionary throws on a null key, so parameterID must not be null.
            if (_parameterQueryCache.ContainsKey(parameterID))
            {
                param = _parameterQueryCache[parameterID];
            }
            else
            {
                foreach (ParameterGroup group in _parameterGroups)
                {
                    foreach (Parameter foundParam in group)
                    {
                        if (foundParam.ParameterID == parameterID)
                        {
                            // Caches the match and returns at once, so the exit log line is
                            // skipped on this path. When IDs repeat, the first match in group
                            // order wins.
                            return _parameterQueryCache[parameterID] = foundParam;
                        }
                    }
                }
            }
            LogWriter.Write(LogWriter.Level.Debug, "Exit function 'GetParameter'.");
            return param;
        }

        #region IEnumerable<ParameterGroup> Members

        /// <summary>
        /// Returns an enumerator for the collection
        /// </summary>
        public IEnumerator<ParameterGroup> GetEnumerator()
        {
            // The lock covers only the creation of the enumerator, not the iteration that follows.
            lock (_syncRoot)
            {
                return _parameterGroups.GetEnumerator();
            }
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (_syncRoot)
            {
                return _parameterGroups.GetEnumerator();
            }
        }

        #endregion

        #endregion

        #region IDeserializationCallback Members

        /// <summary>
        /// The two maps are not serialized and come back null after deserialization, so they have
        /// to be recreated here before any lookup. A later group with the same ID replaces an
        /// earlier one in the map.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            _parameterGroupIDMap = new Dictionary<string, ParameterGroup>(); //Create new ParameterGroup ID map.
            _parameterQueryCache = new Dictionary<string, Parameter>();      //Create new query cache.
            foreach (ParameterGroup grp in _parameterGroups)
            {
                _parameterGroupIDMap[grp.ParameterGroupID] = grp;     //Add the rebuilt parameter group ID objects to the dictionary.
            }
        }

        #endregion
    }
}
