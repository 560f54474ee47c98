namespace Dorrero.InsightII.Schema.ADFSchema {
    using System;
    using System.Xml.Serialization;

    // XmlSerializer classes of the named types of ADFSchema.xsd and of its DataType group.

    /// <remarks/>
    [Serializable]
    public class CultureNeutralString {
        /// <remarks/>
        [XmlAttribute]
        public string Key { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string Value { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public class IndexReferencing {
        /// <remarks/>
        [XmlElement("BooleanIndexReference", typeof(string))]
        [XmlElement("NormalIndexReference", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public ItemChoiceType1 ItemElementName { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType1 {
        /// <remarks/>
        BooleanIndexReference,
        /// <remarks/>
        NormalIndexReference,
    }

    /// <remarks/>
    [Serializable]
    public class DataLoggerDetails {
        /// <remarks/>
        public CultureNeutralString CS_DISPLAY_ID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ushort ModuleID { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public enum UserLoginLevel {
        /// <remarks/>
        Read,
        /// <remarks/>
        User,
        /// <remarks/>
        ServiceEngineer,
        /// <remarks/>
        Administrator,
        /// <remarks/>
        DorreroEngineer,
    }

    /// <remarks/>
    [Serializable]
    public enum ChartMarkerStyle {
        /// <remarks/>
        None,
        /// <remarks/>
        Square,
        /// <remarks/>
        Circle,
        /// <remarks/>
        Diamond,
        /// <remarks/>
        Triangle,
        /// <remarks/>
        Cross,
    }

    /// <remarks/>
    [Serializable]
    public enum MetricUnitSuffix {
        /// <remarks/>
        Millimetre,
        /// <remarks/>
        Centimetre,
        /// <remarks/>
        Meter,
        /// <remarks/>
        DegreeCelsius,
        /// <remarks/>
        NewtonMeter,
        /// <remarks/>
        Newton,
        /// <remarks/>
        Kilogram,
        /// <remarks/>
        Bar,
        /// <remarks/>
        LitrePerHour,
        /// <remarks/>
        LitrePerMinute,
        /// <remarks/>
        MillimetrePerSecond,
        /// <remarks/>
        MeterPerSecond,
    }

    /// <remarks/>
    [Serializable]
    public enum NeutralUnitSuffix {
        /// <remarks/>
        Volts,
        /// <remarks/>
        MilliVolt,
        /// <remarks/>
        Amperes,
        /// <remarks/>
        MilliAmpere,
        /// <remarks/>
        Degrees,
        /// <remarks/>
        Percent,
        /// <remarks/>
        Seconds,
        /// <remarks/>
        Milliseconds,
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class DataTypeBooleanDataType {
        /// <remarks/>
        [XmlArrayItem("BooleanEntry", IsNullable = false)]
        public DataTypeBooleanDataTypeBooleanEntry[] BooleanCollection { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class DataTypeBooleanDataTypeBooleanEntry {
        /// <remarks/>
        [XmlAttribute]
        public int ByteIndex { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int BitIndex { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string INDEX_BIT_NAME { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class DataTypeStringDataType {
        /// <remarks/>
        public DataTypeStringDataTypeConstraints Constraints { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class DataTypeStringDataTypeConstraints {
        /// <remarks/>
        [XmlElement("StringConstraint")]
        public DataTypeStringDataTypeConstraintsStringConstraint Item { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class DataTypeStringDataTypeConstraintsStringConstraint {
        /// <remarks/>
        [XmlAttribute]
        public string InvalidCharacters { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public bool IsNullAllowed { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class DataTypeHexStringDataType {
        /// <remarks/>
        public DataTypeHexStringDataTypeConstraints Constraints { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class DataTypeHexStringDataTypeConstraints {
        /// <remarks/>
        [XmlElement("HexStringConstraint")]
        public DataTypeHexStringDataTypeConstraintsHexStringConstraint Item { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class DataTypeHexStringDataTypeConstraintsHexStringConstraint {
        /// <remarks/>
        [XmlAttribute]
        public bool IsNullAllowed { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class DataTypeIntegerDataType {
        /// <remarks/>
        public IntegerConstraints Constraints { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class DataTypeUnsignedIntegerDataType {
        /// <remarks/>
        public IntegerConstraints Constraints { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public class IntegerConstraints {
        /// <remarks/>
        [XmlElement("Range")]
        public IntegerConstraintsRange Item { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class IntegerConstraintsRange {
        /// <remarks/>
        [XmlAttribute]
        public long Min { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public long Max { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public class EnumDataType {
        /// <remarks/>
        [XmlElement("EnumLiteral")]
        public EnumDataTypeEnumLiteral[] EnumLiteral { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class EnumDataTypeEnumLiteral {
        /// <remarks/>
        public CultureNeutralString StringValue { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int IntValue { get; set; }
    }
}
