using System;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.SettingsLogViewer
{
    /// <summary>
    /// Represents an entry in the setting log viewer.
    /// </summary>
    [Serializable]
    public class SettingsEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsEntry"/> class.
        /// </summary>
        /// <param name="indexReference">The index reference.</param>
        /// <param name="entryDisplayName">Display name of the entry.</param>
        internal SettingsEntry(ActuatorIndex indexReference, string entryDisplayName)
        {
            // Pairs an actuator index with the label shown for it; both are stored as given.
            IndexReference = indexReference;
            EntryDisplayName = entryDisplayName;
        }

        /// <summary>
        /// Gets the settings log viewer ref id for this entry.
        /// </summary>
        public ActuatorIndex IndexReference { get; internal set; }

        /// <summary>
        /// Gets the display name for this entry.
        /// </summary>
        public string EntryDisplayName { get; internal set; }
    }
}
