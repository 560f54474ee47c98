/*
 * Describes one bit of a field's 64-bit event data: its zero-based position, its field ID and
 * whether it is set.
 */
using System;

namespace Dorrero.InsightII.EventLogControls
{
    public struct DigitalEventBit
    {
        public Int32 ZeroBasedBitPosition
        {
            get;
            set;
        }

        public UInt16 FieldID
        {
            get;
            set;
        }

        public Boolean BitStatus
        {
            get;
            set;
        }
    }
}
