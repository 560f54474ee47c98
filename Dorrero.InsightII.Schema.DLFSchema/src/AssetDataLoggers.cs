namespace Dorrero.InsightII.Schema.DLFSchema {
    using System;
    using System.Xml.Serialization;

    // XmlSerializer classes of DLFSchema.xsd.

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class AssetDataLoggers {
        /// <remarks/>
        [XmlElement("DataLogger")]
        public AssetDataLoggersDataLogger[] DataLogger { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class AssetDataLoggersDataLogger {
        /// <remarks/>
        [XmlElement(DataType = "hexBinary")]
        public byte[] AssetID { get; set; }
        /// <remarks/>
        [XmlElement(DataType = "hexBinary")]
        public byte[] FileID { get; set; }
        /// <remarks/>
        public AssetDataLoggersDataLoggerHeader Header { get; set; }
        /// <remarks/>
        [XmlElement("DataLoggerModule")]
        public AssetDataLoggersDataLoggerDataLoggerModule[] DataLoggerModule { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class AssetDataLoggersDataLoggerHeader {
        /// <remarks/>
        public byte DeviceTypeCode { get; set; }
        /// <remarks/>
        public uint SwVersion { get; set; }
        /// <remarks/>
        public uint TickTimeDataLogDownload { get; set; }
        /// <remarks/>
        public DateTime MachineTimeDataLogDownload { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class AssetDataLoggersDataLoggerDataLoggerModule {
        /// <remarks/>
        [XmlElement(DataType = "hexBinary")]
        public byte[] ID { get; set; }
        /// <remarks/>
        [XmlElement(DataType = "hexBinary")]
        public byte[] Version { get; set; }
        /// <remarks/>
        [XmlElement("DataBlock")]
        public AssetDataLoggersDataLoggerDataLoggerModuleDataBlock[] DataBlock { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class AssetDataLoggersDataLoggerDataLoggerModuleDataBlock {
        /// <remarks/>
        [XmlElement(DataType = "hexBinary")]
        public byte[] ID { get; set; }
        /// <remarks/>
        [XmlElement("Row")]
        public AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow[] Row { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow {
        /// <remarks/>
        [XmlElement(DataType = "hexBinary")]
        public byte[] Data { get; set; }
    }
}
