using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.FirmwareManager;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Tag of a configuration node: the root node id names the open configuration (offline file
    /// path, actuator serial number, or BST name~file id) and the node id the view inside it.
    /// </summary>
    internal class ConfigNodeIdentifier : IAppNodeIdentifier
    {
        public ConfigNodeIdentifier(ConfigurationType rootConfigNodeType, string rootNodeID, string configNodeID)
        {
            RootConfigNodeType = rootConfigNodeType;
            RootNodeID = rootNodeID;
            ConfigNodeID = configNodeID;
        }

        public AppNodeType NodeType { get { return AppNodeType.Configuration; } }

        public ConfigurationType RootConfigNodeType { get; private set; }

        public string RootNodeID { get; private set; }

        public string ConfigNodeID { get; private set; }

        /// <summary>
        /// True for the node that stands for the whole configuration.
        /// </summary>
        public bool IsRootNode { get; set; }
    }

    /// <summary>
    /// Tag of an online actuator's node and of the root of its configuration.
    /// </summary>
    internal class OnlineActuatorConfigNodeIdentifier : ConfigNodeIdentifier
    {
        public OnlineActuatorConfigNodeIdentifier(Actuator onlineActuator, ConfigurationType rootConfigNodeType, string rootNodeID, string configNodeID)
            : base(rootConfigNodeType, rootNodeID, configNodeID)
        {
            OnlineActuator = onlineActuator;
        }

        public Actuator OnlineActuator { get; private set; }
    }

    /// <summary>
    /// Tag of a file stored on a BST.
    /// </summary>
    internal class BSTConfigFileIdentifier : IAppNodeIdentifier
    {
        public BSTConfigFileIdentifier(BSTFileInfo fileInfo, ConfigurationType rootConfigNodeType, string rootNodeID, string configNodeID)
        {
            FileInfo = fileInfo;
            RootConfigNodeType = rootConfigNodeType;
            RootNodeID = rootNodeID;
            ConfigNodeID = configNodeID;
        }

        public AppNodeType NodeType { get { return AppNodeType.BSTConfigFile; } }

        public BSTFileInfo FileInfo { get; private set; }

        public ConfigurationType RootConfigNodeType { get; private set; }

        public string RootNodeID { get; private set; }

        public string ConfigNodeID { get; private set; }

        public bool IsRootNode { get; set; }

        /// <summary>
        /// True once the file's configuration has been read from the BST.
        /// </summary>
        public bool IsFileRetrieved { get; set; }
    }

    /// <summary>
    /// Tag of a discovered Bluetooth device's node.
    /// </summary>
    internal class BTDeviceNodeIdentifier : IAppNodeIdentifier
    {
        public AppNodeType NodeType { get { return AppNodeType.BTDevice; } }

        public BlueToothDevice Device { get; set; }
    }

    /// <summary>
    /// Tag of a mission defined on a BST.
    /// </summary>
    internal class MissionOperationIdentifier : IAppNodeIdentifier
    {
        public MissionOperationIdentifier(MissionOperation bstMissionOperation)
        {
            BSTMissionOperation = bstMissionOperation;
        }

        public AppNodeType NodeType { get { return AppNodeType.MissionOperation; } }

        public MissionOperation BSTMissionOperation { get; private set; }
    }

    /// <summary>
    /// Tag of a data logger of an open configuration.
    /// </summary>
    internal class DataLoggerIdentifier : IAppNodeIdentifier
    {
        public DataLoggerIdentifier(ConfigurationType rootConfigNodeType, string rootNodeID, string dataLoggerSectionID, string dataLoggerID)
        {
            RootConfigNodeType = rootConfigNodeType;
            RootNodeID = rootNodeID;
            DataLoggerSectionID = dataLoggerSectionID;
            DataLoggerID = dataLoggerID;
        }

        public AppNodeType NodeType { get { return AppNodeType.DataLoggerEntry; } }

        public ConfigurationType RootConfigNodeType { get; private set; }

        public string RootNodeID { get; private set; }

        public string DataLoggerSectionID { get; private set; }

        public string DataLoggerID { get; private set; }
    }

    /// <summary>
    /// Tag of an opened firmware file.
    /// </summary>
    internal class FirmwareNodeIdentifier : IAppNodeIdentifier
    {
        public FirmwareNodeIdentifier(FirmwareDetails fwDetails)
        {
            FWDetails = fwDetails;
        }

        public AppNodeType NodeType { get { return AppNodeType.Firmware; } }

        public FirmwareDetails FWDetails { get; private set; }
    }

    /// <summary>
    /// Tag of the node that groups the data loggers of one asset (a data logger section).
    /// </summary>
    internal class AssetRootNodeIdentifier : IAppNodeIdentifier
    {
        public AssetRootNodeIdentifier(string assetID)
        {
            AssetID = assetID;
        }

        public AppNodeType NodeType { get { return AppNodeType.AssetRoot; } }

        /// <summary>
        /// The id of the data logger section.
        /// </summary>
        public string AssetID { get; private set; }
    }

    /// <summary>
    /// Tag of an installed actuator definition (ADF) entry.
    /// </summary>
    internal class ADFEntryIdentifier : IAppNodeIdentifier
    {
        public AppNodeType NodeType { get { return AppNodeType.ADFEntry; } }
    }
}
