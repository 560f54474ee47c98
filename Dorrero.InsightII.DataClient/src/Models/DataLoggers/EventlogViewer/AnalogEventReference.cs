/*
 * Event reference that wraps an AnalogEvent under a header name. ReferenceID reads the event's ID,
 * so Event must be non-null first; EventType is always Analog.
 */
using System;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer
{
    [Serializable]
    public class AnalogEventReference : EventReference
    {
        internal AnalogEventReference(string displayHeaderName, AnalogEvent analogEvent)
            : base(displayHeaderName)
        {
            this.Event = analogEvent;
        }
        public override string ReferenceID
        {
            get { return this.Event.ID; }
        }

        public override EventType EventType
        {
            get { return EventType.Analog; }
        }
        public AnalogEvent Event { get; internal set; }
    }
}
