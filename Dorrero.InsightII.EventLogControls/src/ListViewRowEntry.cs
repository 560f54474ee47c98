/*
 * One event-log row as a serializable value type, stored in the memory-mapped arrays ListView
 * reads.
 */
namespace Dorrero.InsightII.EventLogControls
{
    using System;

    [Serializable]
    public struct ListViewRowEntry
    {
        public int EventBitID { get; set; }
        public ushort FieldID { get; set; }
        public DateTime TickTimeStamp { get; set; }
        public double AnalogField1 { get; set; }
        public double AnalogField2 { get; set; }
        public double AnalogField3 { get; set; }
        public double AnalogField4 { get; set; }
        public double AnalogField5 { get; set; }
        public double AnalogField6 { get; set; }
        /// <summary>
        /// Stored in grid cell Tags and matched against the controller's current index.
        /// </summary>
        public int ZeroBasedTickIndex { get; set; }
        public bool IsValidTimeStamp { get; set; }
        public bool EventValue { get; set; }
        public uint EventTickValue { get; set; }

    }
}
