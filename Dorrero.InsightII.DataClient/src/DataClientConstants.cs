/*
 * Holds shared string tokens and two byte-length values for the data client as compile-time
 * constants in one holder class. Because they are const, each value is copied into the code that
 * uses it at build time, so changing one means rebuilding the code that uses it.
 */
using System;

namespace Dorrero.InsightII.DataClient
{
    class DataClientConstants
    {
        // Object indicating that this action index contains a digital event reference 
        public const string DIGITAL_EVT_REF_INDICATOR = "DigitalEventReference";

        // Object indicating that this action index contains an analog event reference 
        public const string ANALOG_EVT_REF_INDICATOR = "AnalogEventReference";

        public const string INCREMENTAL_X_AXIS_INDICATOR = "IncrementalValue";

        public const string FIELD_REF_X_AXIS_INDICATOR = "FieldReferenceID";
        
        public const string LINE_PLOT_TYPE_ENTRY = "LineChart";

        public const string BAR_PLOT_TYPE_ENTRY = "BarChart";

        public const string BOOL_DATA_TYPE_ENTRY = "BooleanDataType";

        public const string STRING_DATA_TYPE_ENTRY = "StringDataType";

        public const string INTEGER_DATA_TYPE_ENTRY = "IntegerDataType";

        public const string UN_INTEGER_DATA_TYPE_ENTRY = "UnsignedIntegerDataType";

        public const string CULTURE_INVARIANT_ENTRY = "CultureSpecificString";

        public const string ADD_CONSTRAINT_INTEGER_ENTRY = "IntegerRange";

        public const string ADD_CONSTRAINT_ENUMERATION_ENTRY = "EnumDataType";

        public const string EVENT_LOG_ENTRY = "EventLog";

        public const string BLUETOOTH_LOG_ENTRY = "BluetoothLog";

        public const string SETTINGS_LOG_ENTRY = "SettingsLog";

        public const string MISC_LOG_ENTRY = "MiscLogViewer";

        public const string GENERIC_LOG_ENTRY = "DataLogViewer";

        public const string METRIC_UNIT_INDICATOR = "MetricUnitSuffixString";

        public const string NEUTRAL_UNIT_INDICATOR = "NeutralUnitSuffixString";

        public const string EDITOR_RELATION_PARAM_TARGET = "TargetParameterReference";

        public const string EDITOR_RELATION_PARAMGROUP_TARGET = "TargetParameterGroupReference";

        public const string INDEX_REF_NORMAL_ENTRY = "NormalIndexReference";

        public const string INDEX_REF_BOOLEAN_ENTRY = "BooleanIndexReference";

        /// <summary>
        /// 0x04 is 4, the byte size of a C# int (Int32).
        /// </summary>
        public const int INTEGER_BYTES_LENGTH = 0x04;

        /// <summary>
        /// 0x02 is 2, the byte size of a C# short (Int16).
        /// </summary>
        public const int SHORT_BYTES_LENGTH = 0x02;

        /// <summary>
        /// The private constructor stops anyone creating an instance. Const members are implicitly
        /// static, so callers read them as DataClientConstants.NAME.
        /// </summary>
        private DataClientConstants() { }
    }
}
