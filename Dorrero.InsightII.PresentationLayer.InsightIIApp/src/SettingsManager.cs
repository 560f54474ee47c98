using System;
using System.IO;
using System.Xml.Serialization;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Keeps the user's display settings between runs, in Settings.xml of the per-user data folder.
    /// </summary>
    public static class SettingsManager
    {
        /// <summary>
        /// The display modes of the event log views.
        /// </summary>
        public class Settings
        {
            /// <summary>
            /// True shows all set events in the list view, false only the changed ones.
            /// </summary>
            public bool ListViewDisplayMode { get; set; }

            /// <summary>
            /// True shows points around the middle in the trace view, false time around it.
            /// </summary>
            public bool TraceViewDisplayMode { get; set; }
        }

        private static string SettingsFile
        {
            get { return Path.Combine(GlobalConstants.GetFileCreationDirectory("UserData"), "Settings.xml"); }
        }

        /// <summary>
        /// The saved settings; the defaults when none were saved or the file cannot be read.
        /// </summary>
        public static Settings GetSettings()
        {
            try
            {
                if (File.Exists(SettingsFile))
                {
                    using (FileStream stream = File.OpenRead(SettingsFile))
                    {
                        return (Settings)new XmlSerializer(typeof(Settings)).Deserialize(stream);
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                LogWriter.Write(ex);
            }
            return new Settings();
        }

        public static void SetSettings(Settings settings)
        {
            using (FileStream stream = File.Create(SettingsFile))
            {
                new XmlSerializer(typeof(Settings)).Serialize(stream, settings);
            }
        }
    }
}
