/*
 * Holds the parameters of an extra display, together with its UI control type and editor display
 * style. The parameter list is set only by the constructor. GetDynamicIndexes scans it once for
 * index references marked dynamic and caches the matches in _dynamicIndexList. Later calls return
 * a read-only view of that cache without scanning again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.ConfigurationBlocks
{
    [Serializable]
    public class ExtraDisplayConfigNode
    {
        /// <summary>
        /// Null until the first GetDynamicIndexes call; null means not yet computed, while an empty
        /// list means no parameter had a dynamic index.
        /// </summary>
        private List<ActuatorIndex> _dynamicIndexList;
        private List<Parameter> _parameterList = new List<Parameter>();

        internal ExtraDisplayConfigNode()
        {
        }

        internal ExtraDisplayConfigNode(ICollection<Parameter> parameterColl, DisplayStyle displayStyle, DisplayUIType displayUIType)
        {
            this._parameterList = new List<Parameter>(parameterColl);
            this.DisplayControl = displayUIType;
            this.EditorDisplayStyle = displayStyle;
        }
        public ReadOnlyCollection<Parameter> ParameterCollection
        {
            get
            {
                return this._parameterList.AsReadOnly();
            }
        }
        public DisplayUIType DisplayControl
        {
            get;
            internal set;
        }
        public DisplayStyle EditorDisplayStyle
        {
            get;
            internal set;
        }
        public ReadOnlyCollection<ActuatorIndex> GetDynamicIndexes()
        {
            // Example: with three parameters where only the second has a dynamic index, the first
            // call stores one entry and every later call returns that same entry.
            if (this._dynamicIndexList == null)
            {
                this._dynamicIndexList = new List<ActuatorIndex>();
                foreach (Parameter parameter in this._parameterList)
                {
                    if (parameter.IndexReference.IsDynamic)
                    {
                        this._dynamicIndexList.Add(parameter.IndexReference);
                    }
                }
            }
            return this._dynamicIndexList.AsReadOnly();
        }
    }
}
