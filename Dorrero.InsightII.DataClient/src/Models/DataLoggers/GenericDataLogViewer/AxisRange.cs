using System;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.GenericDataLogViewer
{
    /// <summary>
    /// Axis range specification
    /// </summary>	
    [Serializable]
    public class AxisRange
    {
        /// <summary>
        /// Instances are built inside this assembly, which fills the bounds through the internal
        /// setters.
        /// </summary>
        internal AxisRange()
        {
        }
        /// <summary>
        /// Maximum range of the axis.
        /// </summary>
        public int Maximum
        {
            get;
            internal set;
        }

        /// <summary>
        /// Minimum range of the axis.
        /// </summary>
        public int Minimum
        {
            get;
            internal set;
        }
    }
}
