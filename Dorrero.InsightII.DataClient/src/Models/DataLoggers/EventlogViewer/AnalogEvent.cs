/*
 * Describes one analog event: an ID, a display name, a field reference number, a float minimum and
 * maximum, optional extra scaling, and the chart it belongs to. Only internal code can build or
 * change one.
 */
using System;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer
{
    /// <summary>
    /// Analog event definition
    /// </summary>
    [Serializable]
    public class AnalogEvent
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        internal AnalogEvent() { }

        /// <summary>
        /// Analog event definition contructor
        /// </summary>
        internal AnalogEvent(ushort fieldReferenceID, string id, string displayName, float rangeMinValue, float rangeMaxValue, IChart chart)
        {
            this.FieldReferenceID = fieldReferenceID;
            this.ID = id;
            this.DisplayName = displayName;
            this.RangeMinValue = rangeMinValue;
            this.RangeMaxValue = rangeMaxValue;
            this.Chart = chart;
        }

        public string ID { get; internal set; }
        public string DisplayName { get; internal set; }
        public ushort FieldReferenceID { get; internal set; }
        public float RangeMinValue { get; internal set; }
        public float RangeMaxValue { get; internal set; }
        /// <summary>
        /// Not set by either constructor, so it stays null unless internal code assigns it after
        /// construction.
        /// </summary>
        public ScaleInformation AdditionalScalingInformation { get; internal set; }
        public IChart Chart { get; internal set; }
    }
}
