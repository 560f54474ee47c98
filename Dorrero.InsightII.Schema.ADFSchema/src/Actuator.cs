namespace Dorrero.InsightII.Schema.ADFSchema {
    using System;
    using System.Xml.Serialization;

    // XmlSerializer classes of ADFSchema.xsd: the root, the device information and the data
    // definition. Only the members the program reads are mapped; the serializer skips the rest.

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Actuator {
        /// <remarks/>
        public ActuatorDeviceInfo DeviceInfo { get; set; }
        /// <remarks/>
        public ActuatorDataDefinition DataDefinition { get; set; }
        /// <remarks/>
        public ActuatorUIDefinition UIDefinition { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorDeviceInfo {
        /// <remarks/>
        public ActuatorDeviceInfoDeviceTypeDesc DeviceTypeDesc { get; set; }
        /// <remarks/>
        public DeviceInfoIndex SerialNo { get; set; }
        /// <remarks/>
        public DeviceInfoIndex ValveTag { get; set; }
        /// <remarks/>
        public ActuatorDeviceInfoLanguageSlots LanguageSlots { get; set; }
        /// <remarks/>
        public string HelpPath { get; set; }
        /// <remarks/>
        public string FirmwareIdentifier { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorDeviceInfoDeviceTypeDesc {
        /// <remarks/>
        public byte DeviceTypeCode { get; set; }
        /// <remarks/>
        public uint SwVersion { get; set; }
        /// <remarks/>
        public CultureNeutralString CS_DEVICE_TYPE_HEADER_NAME { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorDeviceInfoLanguageSlots {
        /// <remarks/>
        [XmlAttribute]
        public ushort MainLanguageSlots { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ushort AuxiliaryLanguageSlots { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public class DeviceInfoIndex {
        /// <remarks/>
        public CultureNeutralString CS_DISPLAY_ID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string IndexReference { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorDataDefinition {
        /// <remarks/>
        [XmlArrayItem("Asset", IsNullable = false)]
        public ActuatorDataDefinitionAsset[] AssetCollection { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorDataDefinitionAsset {
        /// <remarks/>
        public ActuatorDataDefinitionAssetFirmwareUpgradeFlags FirmwareUpgradeFlags { get; set; }
        /// <remarks/>
        [XmlArrayItem("File", IsNullable = false)]
        public ActuatorDataDefinitionAssetFile[] FileCollection { get; set; }
        /// <remarks/>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] ID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string Name { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public byte AssetDeviceTypeCode { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public byte AssetDeviceBootTypeCode { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public byte AssetSwVersion { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public byte AssetFirmwareIdentifier { get; set; }
        /// <remarks/>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] FirmwareUpgradeFileID { get; set; }
        /// <remarks/>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] DataLoggerFileID { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorDataDefinitionAssetFirmwareUpgradeFlags {
        /// <remarks/>
        [XmlAttribute]
        public bool IsReconnectRequired { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public bool IsAuthenticationRequired { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorDataDefinitionAssetFile {
        /// <remarks/>
        [XmlArrayItem("Object", IsNullable = false)]
        public ActuatorDataDefinitionAssetFileObject[] ObjectCollection { get; set; }
        /// <remarks/>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] ID { get; set; }
        /// <remarks/>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] CalibrationFileID { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorDataDefinitionAssetFileObject {
        /// <remarks/>
        [XmlArrayItem("Index", IsNullable = false)]
        public ActuatorDataDefinitionAssetFileObjectIndex[] IndexCollection { get; set; }
        /// <remarks/>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] ID { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorDataDefinitionAssetFileObjectIndex {
        /// <remarks/>
        public ActuatorDataDefinitionAssetFileObjectIndexIndexBehaviour IndexBehaviour { get; set; }
        /// <remarks/>
        public ActuatorDataDefinitionAssetFileObjectIndexDataType DataType { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public byte ID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string NAME { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int NoOfBytes { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorDataDefinitionAssetFileObjectIndexIndexBehaviour {
        /// <remarks/>
        [XmlElement("IsDynamic", typeof(bool))]
        [XmlElement("IsReadOnly", typeof(bool))]
        [XmlChoiceIdentifier("ItemElementName")]
        public bool Item { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType {
        /// <remarks/>
        IsDynamic,
        /// <remarks/>
        IsReadOnly,
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorDataDefinitionAssetFileObjectIndexDataType {
        /// <remarks/>
        [XmlElement("BooleanDataType", typeof(DataTypeBooleanDataType))]
        [XmlElement("HexStringDataType", typeof(DataTypeHexStringDataType))]
        [XmlElement("IntegerDataType", typeof(DataTypeIntegerDataType))]
        [XmlElement("StringDataType", typeof(DataTypeStringDataType))]
        [XmlElement("UnsignedIntegerDataType", typeof(DataTypeUnsignedIntegerDataType))]
        public object Item { get; set; }
    }
}
