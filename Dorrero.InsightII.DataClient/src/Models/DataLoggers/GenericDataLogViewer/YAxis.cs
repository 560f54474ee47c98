/*
 * Y axis that collects plot fields in the order AddPlotField receives them. It exposes them as a
 * read-only view of the live list, next to an axis definition and a MaxFieldsOnAxis count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.GenericDataLogViewer
{
    /// <summary>
    /// Y-Axis specification
    /// A Y-AXIS can contains several PlotFields
    /// </summary>
    [Serializable]
    public class YAxis
    {
        private List<PlotField> _plotFieldList = new List<PlotField>();

        internal YAxis()
        {
        }

        /// <summary>
        /// Adds Plot field information for the Y-Axis
        /// </summary>
        internal void AddPlotField(PlotField plotField)
        {
            // Appends with no check against MaxFieldsOnAxis and no check for duplicates, so any
            // limit has to be kept by the caller.
            _plotFieldList.Add(plotField);
        }

        public int MaxFieldsOnAxis
        {
            get;
            internal set;
        }

        public AxisDefinition Definition
        {
            get;
            internal set;
        }
        public ReadOnlyCollection<PlotField> PlotFieldCollection
        {
            get
            {
                return _plotFieldList.AsReadOnly();
            }
        }
    }
}
