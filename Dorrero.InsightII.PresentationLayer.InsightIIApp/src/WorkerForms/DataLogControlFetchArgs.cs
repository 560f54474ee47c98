/*
 * Carries what DataLogControlFetchForm needs to find one data logger: the open configuration, its
 * kind, the data logger section, and the logger itself.
 */
namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Which data logger of which open configuration to show.
    /// </summary>
    public class DataLogControlFetchArgs
    {
        public DataLogControlFetchArgs(string rootNodeID, string dataLoggerSectionID, string dataLoggerID, ConfigurationType rootConfigNodeType)
        {
            RootNodeID = rootNodeID;
            DataLoggerSectionID = dataLoggerSectionID;
            DataLoggerID = dataLoggerID;
            RootConfigNodeType = rootConfigNodeType;
        }

        public string RootNodeID { get; private set; }

        public string DataLoggerSectionID { get; private set; }

        public string DataLoggerID { get; private set; }

        /// <summary>
        /// Picks which controller call builds the view: offline, online actuator or BST.
        /// </summary>
        public ConfigurationType RootConfigNodeType { get; private set; }
    }
}
