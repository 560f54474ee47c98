/*
 * Holds X-axis settings and one of two sources of X values behind IXAxisDataProvider. The
 * field-based source names a module, a field reference and a signedness flag. The incremental
 * source holds an axis range and a fixed step. Each source reports its kind through
 * DataProviderType, so callers can check it before casting to the concrete class.
 */
using System;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.GenericDataLogViewer
{
    /// <summary>
    /// X-axis specification
    /// </summary>
    [Serializable]
    public class XAxis
    {
        internal XAxis()
        {
        }

        /// <summary>
        /// X-axis definition
        /// </summary>
        public AxisDefinition Definition
        {
            get;
            internal set;
        }
        /// <summary>
        /// Null means no scaling factor was given, which is distinct from a factor of zero.
        /// </summary>
        public float? ScalingFactor { get; internal set; }
        public bool IsUnSigned { get; internal set; }
        public IXAxisDataProvider AxisDataProvider
        {
            get;
            internal set;
        }
    }

    [Serializable]
    public class XAxisDataProviderField : IXAxisDataProvider
    {
        /// <summary>
        /// Unlike most types here, the constructor is public; the values are fixed once built,
        /// since the backing fields have no setters.
        /// </summary>
        public XAxisDataProviderField(ushort moduleID, ushort fieldReferenceID, bool isUnsigned)
        {
            this._moduleID = moduleID;
            this._fieldReferenceID = fieldReferenceID;
            _isUnsigned = isUnsigned;
        }

        private ushort _moduleID;
        public ushort ModuleID
        {
            get { return this._moduleID; }
        }
        private ushort _fieldReferenceID;
        public ushort FieldReferenceID
        {
            get { return this._fieldReferenceID; }
        }
        private bool _isUnsigned;
        public bool IsUnsigned
        {
            get { return this._isUnsigned; }
        }
        public AxisDataProviderType DataProviderType
        {
            get { return AxisDataProviderType.FieldBased; }
        }
    }

    [Serializable]
    public class XAxisDataProviderIncremental : IXAxisDataProvider
    {
        private AxisRange _axisRange;
        private float _incrementalValue;
        public XAxisDataProviderIncremental(AxisRange axisRange, float incrementalValue)
        {
            _axisRange = axisRange;
            _incrementalValue = incrementalValue;
        }
        public float IncrementalValue
        {
            get { return this._incrementalValue; }
        }
        public AxisDataProviderType DataProviderType
        {
            get { return AxisDataProviderType.Incremental; }
        }
    }
}
