namespace Dorrero.InsightII.PresentationLayer.InsightIIApp {
    /// <summary>
    /// This is the type of the node. The node type has to
    /// map with the source of the data.
    /// </summary>
    public enum AppNodeType
    {
        /// <summary>
        /// Values are implicit, BTDevice 0 through AssetRoot 8, so inserting or reordering members
        /// changes them.
        /// </summary>
        BTDevice,
        OnlineConfiguration,
        Configuration,
        DataLoggerEntry,
        Firmware,
        BSTConfigFile,
        MissionOperation,
        ADFEntry,
        AssetRoot
    }

    internal enum BTDeviceType
    {
        BST,
        Actuator        
    }

    /// <summary>
    /// The Configuration type the configuration was 
    /// created in.
    /// </summary>
    public enum ConfigurationType
    {
        Offline,
        OnlineActuator,
        BST
    }

    /// <summary>
    /// Upload choice; None selects neither configuration nor calibration data.
    /// </summary>
    public enum UploadConfigurationDataOption
    {
        ConfigurationOnly,
        CalibrationOnly,
        Both,
        None
    }
}
