namespace Dorrero.InsightII.Schema.ADFSchema {
    using System;
    using System.Xml.Serialization;

    // XmlSerializer classes of ADFSchema.xsd: the data-logger sections (event, generic chart,
    // settings, Bluetooth and misc & maintenance logs) and their charts.

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollection {
        /// <remarks/>
        public CultureNeutralString CS_DATA_LOGGER_SECTION_COLLECTION_HEADER { get; set; }
        /// <remarks/>
        [XmlElement("DataLoggerSection")]
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSection[] DataLoggerSection { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSection {
        /// <remarks/>
        public CultureNeutralString CS_DATA_LOGGER_SECTION_HEADER { get; set; }
        /// <remarks/>
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinition UIDefinition { get; set; }
        /// <remarks/>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] AssetReference { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinition {
        /// <remarks/>
        [XmlElement("EventLog")]
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLog[] EventLog { get; set; }
        /// <remarks/>
        [XmlArrayItem("FieldReferenceID", IsNullable = false)]
        public ushort[] EventLogAvailableDigitalFieldRefIDs { get; set; }
        /// <remarks/>
        [XmlElement("DataLogViewer")]
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionDataLogViewer[] DataLogViewer { get; set; }
        /// <remarks/>
        [XmlElement("SettingsLog")]
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionSettingsLog[] SettingsLog { get; set; }
        /// <remarks/>
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionBluetoothLog BluetoothLog { get; set; }
        /// <remarks/>
        [XmlElement("MiscellaneousAndMaintenanceLog")]
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionMiscellaneousAndMaintenanceLog[] MiscellaneousAndMaintenanceLog { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLog {
        /// <remarks/>
        public DataLoggerDetails DataLoggerDetails { get; set; }
        /// <remarks/>
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerData EventLoggerData { get; set; }
        /// <remarks/>
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshot EventSnapshot { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public short TimeIncorrectBitPosition { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool TimeIncorrectBitPositionSpecified { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ushort TimeIncorrectFieldID { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool TimeIncorrectFieldIDSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerData {
        /// <remarks/>
        [XmlArrayItem("Event", IsNullable = false)]
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataEvent[] DigitalData { get; set; }
        /// <remarks/>
        [XmlArrayItem("Field", IsNullable = false)]
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataField[] AnalogData { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataEvent {
        /// <remarks/>
        public CultureNeutralString CS_EVENT_DISPLAY_ID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int BitPosition { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int FieldReferenceID { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool FieldReferenceIDSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataField {
        /// <remarks/>
        public CultureNeutralString CS_FIELD_DISPLAY_ID { get; set; }
        /// <remarks/>
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataFieldRange Range { get; set; }
        /// <remarks/>
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataFieldScalingInformation ScalingInformation { get; set; }
        /// <remarks/>
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataFieldPlotType PlotType { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ushort FieldReferenceID { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataFieldRange {
        /// <remarks/>
        [XmlAttribute]
        public float Min { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public float Max { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataFieldScalingInformation {
        /// <remarks/>
        [XmlAttribute]
        public float ScalingFactor { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int NumberOfDecimalPlaces { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventLoggerDataFieldPlotType {
        /// <remarks/>
        [XmlElement("LineChart", typeof(LineChartPlot))]
        [XmlElement("PointChart", typeof(PointChartPlot))]
        public object Item { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshot {
        /// <remarks/>
        [XmlArrayItem("EventParameterGroup", IsNullable = false)]
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroup[] EventParameterGroupCollection { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroup {
        /// <remarks/>
        public CultureNeutralString CS_EVENT_GROUP_DISPLAY_ID { get; set; }
        /// <remarks/>
        [XmlElement("AnalogEventReference", typeof(ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroupAnalogEventReference))]
        [XmlElement("DigitalEventReference", typeof(ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroupDigitalEventReference))]
        public object[] Items { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int ViewID { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroupAnalogEventReference {
        /// <remarks/>
        public CultureNeutralString CS_DISPLAY_ID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string Event { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionEventLogEventSnapshotEventParameterGroupDigitalEventReference {
        /// <remarks/>
        public CultureNeutralString CS_DISPLAY_ID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string Event { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionDataLogViewer {
        /// <remarks/>
        public DataLoggerDetails DataLoggerDetails { get; set; }
        /// <remarks/>
        [XmlElement("DataLogView")]
        public GenericGraph[] DataLogView { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionSettingsLog {
        /// <remarks/>
        public DataLoggerDetails DataLoggerDetails { get; set; }
        /// <remarks/>
        [XmlElement("SettingsParameter")]
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionSettingsLogSettingsParameter[] SettingsParameter { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionSettingsLogSettingsParameter {
        /// <remarks/>
        public CultureNeutralString CS_DISPLAY_NAME { get; set; }
        /// <remarks/>
        public IndexReferencing IndexReferencing { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionBluetoothLog {
        /// <remarks/>
        public DataLoggerDetails DataLoggerDetails { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionMiscellaneousAndMaintenanceLog {
        /// <remarks/>
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionMiscellaneousAndMaintenanceLogUIDefinition UIDefinition { get; set; }
        /// <remarks/>
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionMiscellaneousAndMaintenanceLogDataDefinition DataDefinition { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionMiscellaneousAndMaintenanceLogUIDefinition {
        /// <remarks/>
        public CultureNeutralString CS_CONFIG_NODE_ID { get; set; }
        /// <remarks/>
        [XmlArrayItem("MiscLogParameterGroup", IsNullable = false)]
        public MiscLogParameterGroupCollectionMiscLogParameterGroup[] MiscLogParameterGroupCollection { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionMiscellaneousAndMaintenanceLogDataDefinition {
        /// <remarks/>
        [XmlArrayItem("DataEntry", IsNullable = false)]
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionMiscellaneousAndMaintenanceLogDataDefinitionDataEntry[] DataEntryCollection { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollectionDataLoggerSectionUIDefinitionMiscellaneousAndMaintenanceLogDataDefinitionDataEntry {
        /// <remarks/>
        public ActuatorDataDefinitionAssetFileObjectIndexDataType DataType { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string Name { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ushort ModuleID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ushort DataFieldID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int NoOfBytes { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class MiscLogParameterGroupCollectionMiscLogParameterGroup {
        /// <remarks/>
        public CultureNeutralString CS_GROUP_NAME_ID { get; set; }
        /// <remarks/>
        [XmlArrayItem("Parameter", IsNullable = false)]
        public MiscLogParameterGroupCollectionMiscLogParameterGroupParameter[] ParameterCollection { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class MiscLogParameterGroupCollectionMiscLogParameterGroupParameter {
        /// <remarks/>
        public CultureNeutralString CS_DISPLAY_NAME_ID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public UserLoginLevel ViewLoginLevel { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string MiscLogParameterDataReference { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public float ScalingFactor { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool ScalingFactorSpecified { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int NumberOfDecimalPlaces { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool NumberOfDecimalPlacesSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public class GenericGraph {
        /// <remarks/>
        public CultureNeutralString GraphName { get; set; }
        /// <remarks/>
        public GenericGraphPlotType PlotType { get; set; }
        /// <remarks/>
        public GenericGraphXAxes XAxes { get; set; }
        /// <remarks/>
        [XmlArrayItem("YAxis", IsNullable = false)]
        public GenericGraphYAxis[] YAxes { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class GenericGraphPlotType {
        /// <remarks/>
        [XmlElement("BarChart", typeof(BarChartPlot))]
        [XmlElement("LineChart", typeof(LineChartPlot))]
        [XmlElement("PointChart", typeof(PointChartPlot))]
        [XmlElement("SPLineChart", typeof(SPLineChartPlot))]
        public object Item { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class GenericGraphXAxes {
        /// <remarks/>
        public GenericGraphXAxesXAxis XAxis { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class GenericGraphXAxesXAxis {
        /// <remarks/>
        public GenericAxisDefinition GenericAxisDefinition { get; set; }
        /// <remarks/>
        public GenericGraphXAxesXAxisAxisBreakup AxisBreakup { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public float ScalingFactor { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool ScalingFactorSpecified { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public bool IsUnsigned { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool IsUnsignedSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class GenericGraphXAxesXAxisAxisBreakup {
        /// <remarks/>
        [XmlElement("FieldReferenceID", typeof(ushort))]
        [XmlElement("IncrementalValue", typeof(float))]
        public object Item { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class GenericGraphYAxis {
        /// <remarks/>
        public GenericAxisDefinition GenericAxisDefinition { get; set; }
        /// <remarks/>
        [XmlArrayItem("PlotField", IsNullable = false)]
        public GenericGraphYAxisPlotField[] PlotFieldCollection { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int MaxFieldsOnAxis { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class GenericGraphYAxisPlotField {
        /// <remarks/>
        public CultureNeutralString CS_FIELD_DISPLAY_NAME { get; set; }
        /// <remarks/>
        public GenericGraphYAxisPlotFieldXField XField { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ushort FieldReferenceID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public GenericGraphYAxisPlotFieldColor Color { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public float ScalingFactor { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool ScalingFactorSpecified { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public bool IsUnsigned { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool IsUnsignedSpecified { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int PlotLineWidth { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool PlotLineWidthSpecified { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ChartMarkerStyle PlotMarkerStyle { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool PlotMarkerStyleSpecified { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int PlotMarkerSize { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool PlotMarkerSizeSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum GenericGraphYAxisPlotFieldColor {
        /// <remarks/>
        Aqua,
        /// <remarks/>
        Blue,
        /// <remarks/>
        DarkBlue,
        /// <remarks/>
        Green,
        /// <remarks/>
        GreenYellow,
        /// <remarks/>
        LemonChiffon,
        /// <remarks/>
        LightBlue,
        /// <remarks/>
        LightGreen,
        /// <remarks/>
        Lime,
        /// <remarks/>
        Purple,
        /// <remarks/>
        Red,
        /// <remarks/>
        SkyBlue,
        /// <remarks/>
        Teal,
        /// <remarks/>
        Violet,
        /// <remarks/>
        White,
        /// <remarks/>
        Yellow,
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class GenericGraphYAxisPlotFieldXField {
        /// <remarks/>
        [XmlAttribute]
        public ushort X_FieldReferenceID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public float X_ScalingFactor { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public bool X_IsUnsigned { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool X_IsUnsignedSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public class GenericAxisDefinition {
        /// <remarks/>
        public CultureNeutralString CS_LABEL { get; set; }
        /// <remarks/>
        public GenericAxisDefinitionRange Range { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public float Interval { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool IntervalSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class GenericAxisDefinitionRange {
        /// <remarks/>
        [XmlAttribute]
        public int Minimum { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int Maximum { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public class LineChartPlot {
        /// <remarks/>
        [XmlAttribute]
        public int LineWidth { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int MarkerSize { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ChartMarkerStyle MarkerStyle { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool MarkerStyleSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public class SPLineChartPlot {
        /// <remarks/>
        [XmlAttribute]
        public int LineWidth { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public int MarkerSize { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ChartMarkerStyle MarkerStyle { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool MarkerStyleSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public class PointChartPlot {
        /// <remarks/>
        [XmlAttribute]
        public int MarkerSize { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ChartMarkerStyle MarkerStyle { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool MarkerStyleSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public class BarChartPlot {
        /// <remarks/>
        [XmlAttribute]
        public int BarWidth { get; set; }
    }
}
