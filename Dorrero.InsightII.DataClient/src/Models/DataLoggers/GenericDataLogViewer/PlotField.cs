/*
 * Settings for one plotted series: a field reference and an X field reference, a display name and
 * color, line and marker look, and an optional scaling factor and signedness flag for each of the
 * two fields.
 */
using System;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.GenericDataLogViewer
{
    /// <summary>
    /// Plot field specification
    /// </summary>
    [Serializable]
    public class PlotField
    {
        /// <summary>
        /// Sets the defaults: no markers, marker size 1 and line width 1; every other property
        /// starts at zero, false or null.
        /// </summary>
        internal PlotField()
        {
            PlotPointMarkerStyle = MarkerStyle.None;
            PlotPointMarkerSize = 1;
            PlotLineWidth = 1;
        }
        public ushort FieldReferenceID
        {
            get;
            internal set;
        }
        public ushort X_FieldReferenceID
        {
            get;
            internal set;
        }
        public string DisplayName { get; internal set; }
        public FieldColor Color { get; internal set; }
        public int PlotLineWidth { get; internal set; }
        public int PlotPointMarkerSize { get; internal set; }
        public MarkerStyle PlotPointMarkerStyle { get; internal set; }
        /// <summary>
        /// Nullable, so null stands for no scaling factor supplied rather than a factor of zero.
        /// </summary>
        public float? ScalingFactor { get; internal set; }
        public bool IsUnsigned { get; internal set; }
        public float? X_ScalingFactor { get; internal set; }
        public bool X_IsUnsigned { get; internal set; }
    }
}
