/*
 * Abstract base for event references: it stores a settable header name, and each subclass must
 * supply a reference ID and an EventType.
 */
using System;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer
{
    [Serializable]
    public abstract class EventReference
    {
        protected EventReference(string displayHeaderName)
        {
            DisplayHeaderName = displayHeaderName;
        }
        /// <value>The name of the display header.</value>
        public string DisplayHeaderName { get; set; }

        public abstract string ReferenceID { get; }

        public abstract EventType EventType { get; }
    }
}
