/*
 * Axis settings made of a label, a range and an optional interval. All three start unset, and a
 * null Interval means no interval was given.
 */
using System;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.GenericDataLogViewer
{
    /// <summary>
    /// X-AXIS definition specification
    /// </summary>
    [Serializable]
    public class AxisDefinition
    {
        internal AxisDefinition()
        {
        }
        public string Label
        {
            get;
            internal set;
        }
        public AxisRange Range
        {
            get;
            internal set;
        }
        public int? Interval
        {
            get;
            internal set;
        }
    }
}
