/*
 * Holds the lookup tables that describe an event log. These cover analog field names and IDs,
 * analog event definitions, and, per digital field ID, maps from zero-based bit position to a bit
 * ID and a name. The constructor gives every dictionary an empty instance and fills the six-entry
 * analog flag list with false, so callers can index them at once.
 */
using System;
using System.Collections.Generic;

using Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer;

namespace Dorrero.InsightII.EventLogControls
{
    public class EventLogMetaData
    {
        public EventLogMetaData()
        {
            this.IsAnalogFieldDefined = new List<Boolean>();
            // Six flags, one per analog field, indexed 0 to 5.
            for (Int32 i = 0; i < 6; i++)
            {
                this.IsAnalogFieldDefined.Add(false);
            }

            this.AnalogEventDefinitionMap = new Dictionary<Int32, AnalogEvent>();
            this.AnalogFieldIDMap = new Dictionary<Int32, String>();
            this.AnalogFieldNameMap = new Dictionary<Int32, String>();

            this.EventIDFieldIDMap = new Dictionary<String, Int32>();

            this.FieldID_BitIDMap = new Dictionary<UInt16, Dictionary<int, String>>();
            this.FieldID_BitNameMap = new Dictionary<UInt16, Dictionary<int, string>>();
        }

        public Dictionary<Int32, String> AnalogFieldNameMap
        {
            get;
            set;
        }

        public Dictionary<String, Int32> EventIDFieldIDMap
        {
            get;
            set;
        }

        public Dictionary<Int32, String> AnalogFieldIDMap
        {
            get;
            set;
        }

        public Dictionary<Int32, AnalogEvent> AnalogEventDefinitionMap
        {
            get;
            set;
        }

        /// <summary>
        /// EventDataEntry reports a bit only when its position is a key here, and indexes this map
        /// by field ID directly, so an absent field ID throws KeyNotFoundException.
        /// </summary>
        public Dictionary<UInt16, Dictionary<Int32, String>> FieldID_BitIDMap
        {
            get;
            set;
        }

        public Dictionary<UInt16, Dictionary<Int32, String>> FieldID_BitNameMap
        {
            get;
            set;
        }

        public List<Boolean> IsAnalogFieldDefined
        {
            get;
            set;
        }
    }
}
