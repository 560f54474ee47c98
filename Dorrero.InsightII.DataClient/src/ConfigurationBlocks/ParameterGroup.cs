using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.DataClient.ConfigurationBlocks
{
    /// <summary>
    /// Parameters are found by ID through a map that is rebuilt after deserialization.
    /// </summary>
    [Serializable]
    public class ParameterGroup : IEnumerable<Parameter>, IDeserializationCallback
    {
        /// <summary>
        /// A copy of the constructor's collection, wrapped read-only.
        /// </summary>
        private ReadOnlyCollection<Parameter> _parameterList = null;

        /// <summary>
        /// Not serialized; OnDeserialization rebuilds it from the list.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, Parameter> _parameterIDMap = new Dictionary<string, Parameter>();

        private readonly object _syncRoot = new object();

        internal ParameterGroup()
        {
        }

        internal ParameterGroup(string parameterGroupID, string paramGroupName, LoginLevel loginLevel, ICollection<Parameter> paramCollection)
        {
            this.ParameterGroupID = parameterGroupID;
            this.DisplayName = paramGroupName;
            this.Permission = loginLevel;

            this._parameterList = new ReadOnlyCollection<Parameter>(
                new List<Parameter>(paramCollection)
                );
            foreach (Parameter param in this._parameterList)
            {
                this._parameterIDMap[param.ParameterID] = param;
            }
        }

        /// <summary>
        /// Gets the parameter from the ParameterGroup.
        /// </summary>
        /// <param name="parameterID"> Unique identifier of the parameter </param>
        public Parameter this[string parameterID]
        {
            get
            {
                // Returns null for an unknown ID; a null ID throws from Dictionary.TryGetValue.
                LogWriter.Write(LogWriter.Level.LogArgsAndReturnValue, "Enter ParameterGroup[parameter id].");

                Parameter parameter = null;

                this._parameterIDMap.TryGetValue(parameterID, out parameter);

                LogWriter.Write(LogWriter.Level.LogArgsAndReturnValue, "Exit ParameterGroup[parameter id].");

                return parameter;
            }
        }

        /// <summary>
        /// Gets the Unique parameter the group of parameters
        /// </summary>
        public string ParameterGroupID { get; internal set; }

        /// <summary>
        /// Gets the Display Name of the group of parameters
        /// </summary>
        public string DisplayName { get; internal set; }

        /// <summary>
        /// Gets the Login Level.
        /// </summary>
        public LoginLevel Permission { get; internal set; }

        /// <summary>
        /// Gets the collection of parameters to be displayed under the group.
        /// </summary>
        public ReadOnlyCollection<Parameter> ParameterCollection
        {
            get
            {
                // The lock only covers reading the field; callers use the returned collection
                // outside it.
                lock (this._syncRoot)
                {
                    return this._parameterList;
                }
            }
        }

        #region IEnumerable<Parameter> Members
        /// <summary>
        /// Gets the enumerator on the Param Groups.
        /// </summary>
        public IEnumerator<Parameter> GetEnumerator()
        {
            // The enumerator is handed out after the lock is released.
            lock (this._syncRoot)
            {
                return this._parameterList.GetEnumerator();
            }
        }
        #endregion

        #region IEnumerable Members
        /// <summary>
        /// Gets the enumerator on the Param Groups.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (this._syncRoot)
            {
                return this._parameterList.GetEnumerator();
            }
        }
        #endregion

        /// <summary>
        /// Handles deserialization
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Field initializers do not run during deserialization, so the map has to be created
            // here.
            this._parameterIDMap = new Dictionary<string, Parameter>();
            foreach (Parameter param in this._parameterList)
            {
                // Indexer assignment: with duplicate ParameterIDs the last one wins instead of
                // throwing. A null ID throws.
                this._parameterIDMap[param.ParameterID] = param;
            }
        }
    }
}
