using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dorrero.InsightII.DataClient.Models.DataLoggers.SettingsLogViewer;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers
{
    /// <summary>
    /// Represents the view model for the datalog settings viewer.
    /// </summary>
    [Serializable]
    public class SettingsDataLoggerBaseModel : DataLoggerBaseModel
    {
        /// <summary>
        /// generic list for storing SettingsEntry
        /// </summary>
        private readonly List<SettingsEntry> _listSettingsParameter = new List<SettingsEntry>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsDataLoggerBaseModel"/> class.
        /// </summary>
        /// <param name="dataLoggerEntry">The data logger entry.</param>
        /// <param name="settingsEntries">The settings entries.</param>
        internal SettingsDataLoggerBaseModel(DataLoggerEntry dataLoggerEntry, ICollection<SettingsEntry> settingsEntries)
            : base(dataLoggerEntry)
        {
            // The entries are copied once, so later changes to the caller's collection are not
            // reflected. SettingsEntries exposes this copy as read-only.
            _listSettingsParameter = new List<SettingsEntry>(settingsEntries);
        }

        /// <summary>
        /// Gets the setting parameter collections.
        /// </summary>
        public ReadOnlyCollection<SettingsEntry> SettingsEntries
        {
            get { return _listSettingsParameter.AsReadOnly(); }
        }
    }
}
