using System;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer
{
    /// <summary>
    /// Scale Information
    /// </summary>
    [Serializable]
    public class ScaleInformation
    {
        /// <summary>
        /// Scale information constructor
        /// </summary>
        internal ScaleInformation(float scalingFactor, int noOfDecimalPlaces)
        {
            // Both values come from the event definition and cannot be changed after construction.
            this.ScalingFactor = scalingFactor;
            this.NumberOfDecimalPlaces = noOfDecimalPlaces;
        }
        /// <summary>
        /// Scale number of decimal places
        /// </summary>
        public int NumberOfDecimalPlaces { get; private set; }
        /// <summary>
        /// Scaling factor value
        /// </summary>
        public float ScalingFactor { get; private set; }
    }
}
