using System;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer
{
    /// <summary>
    /// Event data definition
    /// </summary>
    public class EventData
    {
        /// <summary>
        /// Not marked Serializable, unlike the event definitions.
        /// </summary>
        internal EventData() { }

        internal EventData(string eventID, EventType eventType, int data)
        {
            // Data holds the raw value recorded for the event.
            this.EventID = eventID;
            this.EventType = eventType;
            this.Data = data;
        }
        /// <summary>
        /// EventID
        /// </summary>
        public string EventID { get; set; }
        /// <summary>
        /// Type of the event
        /// </summary>
        public EventType EventType { get; set; }
        /// <summary>
        /// Associated data with the event
        /// </summary>
        public int Data { get; set; }
    }
}
