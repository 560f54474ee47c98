/*
 * Event reference that wraps a DigitalEvent under a header name. ReferenceID reads the event's ID,
 * so Event must be set before it is read; EventType is always Digital.
 */
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer
{
    [System.Serializable]
    public class DigitalEventReference : EventReference
    {
        internal DigitalEventReference(string displayHeaderName, DigitalEvent digitalEvent)
            : base(displayHeaderName)
        {
            this.Event = digitalEvent;
        }
        public override string ReferenceID
        {
            get { return this.Event.ID; }
        }
        public override EventType EventType
        {
            get { return EventType.Digital; }
        }
        public DigitalEvent Event { get; internal set; }
    }
}
