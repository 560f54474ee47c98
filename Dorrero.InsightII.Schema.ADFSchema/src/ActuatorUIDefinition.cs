namespace Dorrero.InsightII.Schema.ADFSchema {
    using System;
    using System.Xml.Serialization;

    // XmlSerializer classes of ADFSchema.xsd: the configuration pages, their parameter groups,
    // parameters, action buttons and editor relations.

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinition {
        /// <remarks/>
        public ActuatorUIDefinitionConfigNodeLevel1 ConfigNodeLevel1 { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1 {
        /// <remarks/>
        public ConfigNodeContents ConfigNodeContents { get; set; }
        /// <remarks/>
        [XmlElement("ConfigNodeLevel2")]
        public ActuatorUIDefinitionConfigNodeLevel1ConfigNodeLevel2[] ConfigNodeLevel2 { get; set; }
        /// <remarks/>
        public ActuatorUIDefinitionConfigNodeLevel1DataLoggerSectionCollection DataLoggerSectionCollection { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string IndexReference { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1ConfigNodeLevel2 {
        /// <remarks/>
        public CultureNeutralString CS_CONFIG_NODE_ID { get; set; }
        /// <remarks/>
        public ConfigNodeContents ConfigNodeContents { get; set; }
        /// <remarks/>
        [XmlElement("ConfigNodeLevel3")]
        public ActuatorUIDefinitionConfigNodeLevel1ConfigNodeLevel2ConfigNodeLevel3[] ConfigNodeLevel3 { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1ConfigNodeLevel2ConfigNodeLevel3 {
        /// <remarks/>
        public CultureNeutralString CS_CONFIG_NODE_ID { get; set; }
        /// <remarks/>
        public ConfigNodeContents ConfigNodeContents { get; set; }
        /// <remarks/>
        [XmlElement("ConfigNodeLevel4")]
        public ActuatorUIDefinitionConfigNodeLevel1ConfigNodeLevel2ConfigNodeLevel3ConfigNodeLevel4[] ConfigNodeLevel4 { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ActuatorUIDefinitionConfigNodeLevel1ConfigNodeLevel2ConfigNodeLevel3ConfigNodeLevel4 {
        /// <remarks/>
        public CultureNeutralString CS_CONFIG_NODE_ID { get; set; }
        /// <remarks/>
        public ConfigNodeContents ConfigNodeContents { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public class ConfigNodeContents {
        /// <remarks/>
        public ParameterGroupCollection ParameterGroupCollection { get; set; }
        /// <remarks/>
        public ConfigNodeContentsExtraDisplayConfigNode ExtraDisplayConfigNode { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public UserLoginLevel Permission { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string HelpID { get; set; }
        /// <remarks/>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] ConfigAssetReference { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ConfigNodeContentsExtraDisplayConfigNode {
        /// <remarks/>
        [XmlArrayItem("Parameter", IsNullable = false)]
        public ConfigNodeContentsExtraDisplayConfigNodeParameter[] ExtraDisplayParameterInfo { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ConfigNodeContentsExtraDisplayConfigNodeDisplayStyle DisplayStyle { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ConfigNodeContentsExtraDisplayConfigNodeDisplayUIType DisplayUIType { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum ConfigNodeContentsExtraDisplayConfigNodeDisplayStyle {
        /// <remarks/>
        Popup,
        /// <remarks/>
        Docked,
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum ConfigNodeContentsExtraDisplayConfigNodeDisplayUIType {
        /// <remarks/>
        ValveStrokeDiagram,
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ConfigNodeContentsExtraDisplayConfigNodeParameter {
        /// <remarks/>
        public CultureNeutralString CS_DISPLAY_NAME_ID { get; set; }
        /// <remarks/>
        public CultureNeutralString CS_TOOL_TIP_KEY { get; set; }
        /// <remarks/>
        public IndexReferencing IndexReferencing { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public float ScalingFactor { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public bool ScalingFactorSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    public class ParameterGroupCollection {
        /// <remarks/>
        [XmlElement("ParameterGroup")]
        public ParameterGroupCollectionParameterGroup[] ParameterGroup { get; set; }
        /// <remarks/>
        public ParameterGroupCollectionActionButtonGroup ActionButtonGroup { get; set; }
        /// <remarks/>
        [XmlArrayItem("EditorRelation", IsNullable = false)]
        public ParameterGroupCollectionEditorRelation[] ParamEditorRelations { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ParameterGroupCollectionParameterGroup {
        /// <remarks/>
        public CultureNeutralString CS_GROUP_NAME_ID { get; set; }
        /// <remarks/>
        [XmlArrayItem("Parameter", IsNullable = false)]
        public ParameterGroupCollectionParameterGroupParameter[] ParameterCollection { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public UserLoginLevel Permission { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ParameterGroupCollectionParameterGroupParameter {
        /// <remarks/>
        public CultureNeutralString CS_DISPLAY_NAME_ID { get; set; }
        /// <remarks/>
        public CultureNeutralString CS_TOOL_TIP_KEY { get; set; }
        /// <remarks/>
        public IndexReferencing IndexReferencing { get; set; }
        /// <remarks/>
        public ParameterGroupCollectionParameterGroupParameterParameterSuffixString ParameterSuffixString { get; set; }
        /// <remarks/>
        public ParameterGroupCollectionParameterGroupParameterAdditionalConstraints AdditionalConstraints { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public UserLoginLevel ViewLoginLevel { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public UserLoginLevel EditLoginLevel { get; set; }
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
        /// <remarks/>
        [XmlAttribute]
        public ParameterGroupCollectionParameterGroupParameterParamEditorType ParamEditorType { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum ParameterGroupCollectionParameterGroupParameterParamEditorType {
        /// <remarks/>
        TextBox,
        /// <remarks/>
        ComboBox,
        /// <remarks/>
        CheckBox,
        /// <remarks/>
        RadioGroup,
        /// <remarks/>
        Slider,
        /// <remarks/>
        SliderWithTextBox,
        /// <remarks/>
        SliderWithReadOnlyTextBox,
        /// <remarks/>
        NumericTextBox,
        /// <remarks/>
        StaticText,
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ParameterGroupCollectionParameterGroupParameterParameterSuffixString {
        /// <remarks/>
        [XmlElement("MetricUnitSuffixString", typeof(MetricUnitSuffix))]
        [XmlElement("NeutralUnitSuffixString", typeof(NeutralUnitSuffix))]
        public object Item { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ParameterGroupCollectionParameterGroupParameterAdditionalConstraints {
        /// <remarks/>
        [XmlElement("EnumDataType", typeof(EnumDataType))]
        [XmlElement("Range", typeof(ParameterGroupCollectionParameterGroupParameterAdditionalConstraintsRange))]
        public object Item { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ParameterGroupCollectionParameterGroupParameterAdditionalConstraintsRange {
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
    public class ParameterGroupCollectionActionButtonGroup {
        /// <remarks/>
        public CultureNeutralString CS_GROUP_NAME_ID { get; set; }
        /// <remarks/>
        [XmlArrayItem("ActionButton", IsNullable = false)]
        public ParameterGroupCollectionActionButtonGroupActionButton[] ActionButtonCollection { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public UserLoginLevel Permission { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ParameterGroupCollectionActionButtonGroupActionButton {
        /// <remarks/>
        public CultureNeutralString CS_DISPLAY_NAME_ID { get; set; }
        /// <remarks/>
        public CultureNeutralString CS_DISPLAY_CAPTION_ID { get; set; }
        /// <remarks/>
        [XmlElement("Command")]
        public ParameterGroupCollectionActionButtonGroupActionButtonCommand[] Command { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public UserLoginLevel Permission { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ParameterGroupCollectionActionButtonGroupActionButtonCommand {
        /// <remarks/>
        public ParameterGroupCollectionActionButtonGroupActionButtonCommandWriteIndex WriteIndex { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ushort Delay { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ParameterGroupCollectionActionButtonGroupActionButtonCommandWriteIndex {
        /// <remarks/>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] ObjectID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public byte IndexID { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public byte IndexFieldLength { get; set; }
        /// <remarks/>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] IndexData { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ParameterGroupCollectionEditorRelation {
        /// <remarks/>
        public ParameterGroupCollectionEditorRelationTarget Target { get; set; }
        /// <remarks/>
        public ParameterGroupCollectionEditorRelationOnPrimaryParameterValue OnPrimaryParameterValue { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string PrimaryParameterReference { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ParameterGroupCollectionEditorRelationTarget {
        /// <remarks/>
        [XmlElement("IndexReference", typeof(string))]
        [XmlElement("ParameterGroupReference", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        /// <remarks/>
        [XmlIgnore]
        public ItemChoiceType2 ItemElementName { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType2 {
        /// <remarks/>
        IndexReference,
        /// <remarks/>
        ParameterGroupReference,
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ParameterGroupCollectionEditorRelationOnPrimaryParameterValue {
        /// <remarks/>
        [XmlAttribute]
        public bool PrimaryParameterValue { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public ParameterGroupCollectionEditorRelationOnPrimaryParameterValueActionOnTargetSection ActionOnTargetSection { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum ParameterGroupCollectionEditorRelationOnPrimaryParameterValueActionOnTargetSection {
        /// <remarks/>
        Enable,
        /// <remarks/>
        Disable,
    }
}
