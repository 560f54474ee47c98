namespace Dorrero.InsightII.Schema.MDFSchema {
    using System;
    using System.Xml.Serialization;

    // XmlSerializer classes of MDFSchema.xsd.

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class BSTMissionOperations {
        /// <remarks/>
        [XmlArrayItem("BSTMissionOperation", IsNullable = false)]
        public BSTMissionOperation[] MissionOperations { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class BSTMissionOperation {
        /// <remarks/>
        public ushort OperationID { get; set; }
        /// <remarks/>
        public string OperationShortDescription { get; set; }
        /// <remarks/>
        public string OperationDescription { get; set; }
        /// <remarks/>
        public bool IsFatal { get; set; }
        /// <remarks/>
        public BSTMissionOperationMissionExecutionPermission MissionExecutionPermission { get; set; }
        /// <remarks/>
        public MissionFileType ExpectedFileType { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool ExpectedFileTypeSpecified { get; set; }
        /// <remarks/>
        [XmlArrayItem("Mission_Command", IsNullable = false)]
        public BSTMissionOperationMission_Command[] MissionCommands { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum BSTMissionOperationMissionExecutionPermission {
        /// <remarks/>
        READONLY,
        /// <remarks/>
        MODIFY,
        /// <remarks/>
        DORRERO,
    }

    /// <remarks/>
    [Serializable]
    public enum MissionFileType {
        /// <remarks/>
        UNKNOWN,
        /// <remarks/>
        MISSION,
        /// <remarks/>
        DATALOG,
        /// <remarks/>
        FIRMWARE,
        /// <remarks/>
        CONFIG,
        /// <remarks/>
        CUSTOM_MISSION,
        /// <remarks/>
        IQ2_CONFIG,
        /// <remarks/>
        IQ2_DATALOG,
        /// <remarks/>
        LANGUAGE,
        /// <remarks/>
        NONE,
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class BSTMissionOperationMission_Command {
        /// <remarks/>
        public BSTMissionOperationMission_CommandCommandDetails CommandDetails { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class BSTMissionOperationMission_CommandCommandDetails {
        /// <remarks/>
        [XmlElement("CMD_ReadFileDoubleIndirect", typeof(BSTMissionOperationMission_CommandCommandDetailsCMD_ReadFileDoubleIndirect))]
        [XmlElement("CMD_UpdateFirmware", typeof(BSTMissionOperationMission_CommandCommandDetailsCMD_UpdateFirmware))]
        [XmlElement("CMD_Wait", typeof(BSTMissionOperationMission_CommandCommandDetailsCMD_Wait))]
        [XmlElement("CMD_WriteFileToObjectID", typeof(BSTMissionOperationMission_CommandCommandDetailsCMD_WriteFileToObjectID))]
        [XmlElement("CMD_WriteValueToIndex", typeof(BSTMissionOperationMission_CommandCommandDetailsCMD_WriteValueToIndex))]
        public object Item { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class BSTMissionOperationMission_CommandCommandDetailsCMD_ReadFileDoubleIndirect {
        /// <remarks/>
        [XmlElement(DataType = "hexBinary")]
        public byte[] ObjectId { get; set; }
        /// <remarks/>
        public byte PrimaryIndex { get; set; }
        /// <remarks/>
        public byte SecondaryIndex { get; set; }
        /// <remarks/>
        public MissionFileType FileType { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class BSTMissionOperationMission_CommandCommandDetailsCMD_UpdateFirmware {
        /// <remarks/>
        [XmlElement(DataType = "hexBinary")]
        public byte[] Asset_ID { get; set; }
        /// <remarks/>
        [XmlElement(DataType = "hexBinary")]
        public byte[] FirmwareAsset_ID { get; set; }
        /// <remarks/>
        public bool ForceReconnect_FLAG { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class BSTMissionOperationMission_CommandCommandDetailsCMD_Wait {
        /// <remarks/>
        public uint Delay { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class BSTMissionOperationMission_CommandCommandDetailsCMD_WriteFileToObjectID {
        /// <remarks/>
        [XmlElement(DataType = "hexBinary")]
        public byte[] ObjectID { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class BSTMissionOperationMission_CommandCommandDetailsCMD_WriteValueToIndex {
        /// <remarks/>
        [XmlElement(DataType = "hexBinary")]
        public byte[] ObjectID { get; set; }
        /// <remarks/>
        public byte IndexID { get; set; }
        /// <remarks/>
        [XmlElement(DataType = "hexBinary")]
        public byte[] IndexData { get; set; }
    }
}
