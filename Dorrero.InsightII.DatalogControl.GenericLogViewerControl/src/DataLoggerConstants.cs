using System.Collections.Generic;

namespace Dorrero.InsightII.DatalogControl.GenericLogViewerControl
{
    /// <summary>
    /// Field IDs the device logs as 4-byte ticks (1/4 s): the event log's tick (2), the settings
    /// log's tick (30) and the Bluetooth log's connection ticks (35 to 44). A plotted field with
    /// one of these IDs is shown as a date and time.
    /// </summary>
    internal static class DataLoggerConstants
    {
        public static readonly ICollection<ushort> TIMESTAMP_FIELDS = new HashSet<ushort>
        {
            2, 30, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44
        };
    }
}
