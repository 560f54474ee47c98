/*
 * Describes one digital event by ID, display name, field ID and bit position. Instances are built
 * and changed only by internal code.
 */
using System;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer
{
    /// <summary>
    /// Digital event definition
    /// </summary>
    [Serializable]
    public class DigitalEvent
    {
        internal DigitalEvent() { }

        /// <summary>
        /// Digital event definition constructor.
        /// </summary>
        internal DigitalEvent(int bitPosition, string id, string displayName, int fieldID)
        {
            this.BitPosition = bitPosition;
            this.DisplayName = displayName;
            this.ID = id;
            this.FieldID = fieldID;
        }
        public string ID { get; internal set; }
        public int BitPosition { get; internal set; }

        public int FieldID { get; internal set; }
        public string DisplayName { get; internal set; }
        /// <summary>
        /// Returns DisplayName, which is null for an instance made by the parameterless
        /// constructor.
        /// </summary>
        public override string ToString()
        {
            return this.DisplayName;
        }
    }
}
