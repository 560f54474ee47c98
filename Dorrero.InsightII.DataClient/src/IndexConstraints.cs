using System;

namespace Dorrero.InsightII.DataClient
{
    /// <summary>
    /// Constraint for a boolean value.
    /// </summary>
    [Serializable]
    class IndexBooleanConstraint : IIndexConstraint
    {
        /// <summary>
        /// Byte index
        /// </summary>
        public Int32 ByteIndex { get; set; }
        /// <summary>
        /// Bit index.
        /// </summary>
        public Int32 BitIndex { get; set; }
        /// <summary>
        /// Constraint type.
        /// </summary>
        public IndexConstraintType ConstraintType
        {
            // Fixed per class, so the type never needs to be set when the constraint is built.
            get
            {
                return IndexConstraintType.Boolean;
            }
        }
    }

    /// <summary>
    /// Constraint for a hexadecimal string value.
    /// </summary>
    [Serializable]
    class IndexHexStringConstraint : IIndexConstraint
    {
        /// <summary>
        /// Indicates if null is allowed.
        /// </summary>
        public bool IsNullAllowed { get; set; }
        /// <summary>
        /// Maximum length.
        /// </summary>
        public Int32 MaxLength { get; set; }
        /// <summary>
        /// Constraint type.
        /// </summary>
        public IndexConstraintType ConstraintType
        {
            get
            {
                return IndexConstraintType.HexString;
            }
        }
    }

    /// <summary>
    /// Constraint for an integer range value.
    /// </summary>
    [Serializable]
    class IndexIntegerRangeConstraint : IIndexConstraint
    {
        /// <summary>
        /// Minimum value.
        /// </summary>
        public int MinValue { get; set; }
        /// <summary>
        /// Maximum value.
        /// </summary>
        public int MaxValue { get; set; }

        /// <summary>
        /// Scales the min and max values using the
        /// scale factor.
        /// </summary>
        /// <param name="scalingFactor">Scaling factor</param>
        /// <param name="minValue">Scaled min value</param>
        /// <param name="maxValue">Scaled max value</param>
        public void Scale(float scalingFactor, out float minValue, out float maxValue)
        {
            // Float has a 24-bit mantissa, so bounds beyond 16,777,216 in magnitude may round
            // before scaling. For example, min 10 and max 200 with factor 0.5 give 5 and 100.
            minValue = (float)MinValue * scalingFactor;
            maxValue = (float)MaxValue * scalingFactor;
        }

        /// <summary>
        /// Constraint type.
        /// </summary>
        public IndexConstraintType ConstraintType
        {
            get
            {
                return IndexConstraintType.IntRange;
            }
        }
    }
    /// <summary>
    /// Constraint for a string value
    /// </summary>
    [Serializable]
    class IndexStringConstraint : IIndexConstraint
    {
        /// <summary>
        /// Is Null Allowed
        /// </summary>
        public bool IsNullAllowed { get; set; }
        /// <summary>
        /// Maximum length
        /// </summary>
        public Int32 MaxLength { get; set; }
        /// <summary>
        /// invalid characters
        /// </summary>
        public string InvalidCharacters { get; set; }
        /// <summary>
        /// Constraint type.
        /// </summary>
        public IndexConstraintType ConstraintType
        {
            get
            {
                return IndexConstraintType.String;
            }
        }
    }

    /// <summary>
    /// Constraint for an unsigned integer value.
    /// </summary>
    [Serializable]
    class IndexUIntegerRangeConstraint : IIndexConstraint
    {
        /// <summary>
        /// Minimum value.
        /// </summary>
        public uint MinValue { get; set; }
        /// <summary>
        /// Maximum value.
        /// </summary>
        public uint MaxValue { get; set; }

        /// <summary>
        /// Scales the min and max values using the
        /// scale factor.
        /// </summary>
        /// <param name="scalingFactor">Scaling factor</param>
        /// <param name="minValue">Scaled min value</param>
        /// <param name="maxValue">Scaled max value</param>
        public void Scale(float scalingFactor, out float minValue, out float maxValue)
        {
            // A uint above 16,777,216 may not be exact as a float. For example, max 4294967295
            // becomes 4294967296 before it is scaled.
            minValue = (float)MinValue * scalingFactor;
            maxValue = (float)MaxValue * scalingFactor;
        }

        /// <summary>
        /// Constraint type.
        /// </summary>
        public IndexConstraintType ConstraintType
        {
            get
            {
                return IndexConstraintType.UIntRange;
            }
        }
    }
}
