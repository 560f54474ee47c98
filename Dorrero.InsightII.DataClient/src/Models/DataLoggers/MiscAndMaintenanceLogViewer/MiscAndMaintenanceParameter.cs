using System;
using Dorrero.InsightII.DataClient.Exceptions;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Interfaces;
using Dorrero.Resources;
using Dorrero.InsightII.Utilities;
using System.Linq;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.MiscAndMaintenanceLogViewer {
    /// <summary>
    /// Represents a parameters that is inside <see cref="MiscAndMaintenanceParameterGroup"/>.
    /// </summary>
    [Serializable]
    public class MiscAndMaintenanceParameter {
        /// <summary>
        /// holds the value of MiscAndMaintenance Refrence
        /// </summary>
        private DataLogField _dataBlockRef;
        /// <summary>
        /// caches the param value after it has been converted to string to by displayed to the
        /// user.
        /// </summary>
        private object _paramValue;
        /// <summary>
        /// the string to display when the value of the field cannot be displayed
        /// because of no permission or bad fieldData.
        /// </summary>
        private readonly string ERROR_STRING = CommonAppResources.PARAM_VALUE_CANNOT_DISPLAY;
        /// <summary>
        /// The synchronization root for this class.
        /// </summary>
        private readonly object _syncRoot = new object();
        
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MiscAndMaintenanceParameter"/> class.
        /// </summary>
        internal MiscAndMaintenanceParameter() {
            // DataBlockRef stays null here, so Value is always null and UpdateParameterValue does
            // nothing.
            Constraint = new EmptyParameterConstraint();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MiscAndMaintenanceParameter"/> class.
        /// </summary>
        /// <param name="dataBlockRef">The data block ref.</param>
        /// <param name="displayName">Display name of the parameter.</param>
        /// <param name="viewLoginLevel">The view login level of this parameter.</param>
        /// <param name="scalingFactor">The scaling factor (null if not needed).</param>
        /// <param name="noOfDecimalPlaces">The no of decimal places (null if not needed).</param>
        internal MiscAndMaintenanceParameter(DataLogField dataBlockRef, string displayName, LoginLevel viewLoginLevel,float? scalingFactor,int? noOfDecimalPlaces)
        {
            DataBlockRef = dataBlockRef;
            EditorType = ParamEditorType.StaticText;
            ScalingFactor = scalingFactor;
            NumberOfDecimalPlaces = noOfDecimalPlaces;
            DisplayName = displayName;
            ViewLoginLevel = viewLoginLevel;
            // Every parameter starts with an empty constraint; a stricter one must be assigned
            // through Constraint.
            Constraint = new EmptyParameterConstraint();
        }

        /// <summary>
        /// Gets the data block ref.(can be null)
        /// </summary>
        /// <value>The data block ref.</value>
        public DataLogField DataBlockRef
        {
            get { return _dataBlockRef; }
            internal set { _dataBlockRef = value; }
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayName { get; internal set; }
        

        /// <summary>
        /// Gets the view login level required to view this parameter.
        /// </summary>
        /// <value>The view login level.</value>
        public LoginLevel ViewLoginLevel { get; internal set; }

        /// <summary>
        /// Gets the constraint(s) associated with this parameter.
        /// </summary>
        /// <value>The constraints.</value>
        public ParamConstraint Constraint { get; internal set; }

        
        /// <summary>
        /// Gets the value associated with this parameter.
        /// </summary>
        /// <value>The value.</value>
        /// <remarks>
        /// Will be null when datablockref is not initalized.
        /// This will also be null till <see cref="UpdateParameterValue"/> is called.
        /// </remarks>
        public object Value {
            get {
                lock (_syncRoot) {
                    // Returns null whenever there is no field, even if a value was cached earlier.
                    if (DataBlockRef == null) {
                        return null;
                    }
                    return _paramValue;
                }
            }
        }

        /// <summary>
        /// Gets the type of editor to be used for this parameter in GUI apps.
        /// </summary>
        /// <value>The type of the editor.</value>
        public ParamEditorType EditorType { get; internal set; }

        /// <summary>
        /// Gets the scaling factor associated with this parameter.
        /// </summary>
        /// <value>The scaling factor(can be null).</value>
        public float? ScalingFactor { get; internal set; }

        /// <summary>
        /// Gets the number of decimal places to round off the value with. Applicable only with <see cref="ScalingFactor"/>.
        /// </summary>
        /// <value>The number of decimal places(nullable).</value>
        public int? NumberOfDecimalPlaces { get; internal set; }

        
        /// <summary>
        /// Updates the parameter value by re-evaluating the latest fieldvalue from 
        /// the datablock.
        /// </summary>
        /// <remarks>
        /// also checks the constraints associated with this param; a failing constraint is logged.
        /// </remarks>
        public void UpdateParameterValue() {
            if (DataBlockRef == null) {
                return;
            }
            // The scaled value is validated before it is cached. On a constraint or type-mismatch
            // failure the previous cached value stays and the error is logged. Any other exception
            // propagates to the caller.
            object value = DoScalingOperationsIfNeeded(DataBlockRef.Value);
            try {
                Constraint.Validate(value);
                _paramValue = value;
            } catch (ConstraintFailedException exp) {
                LogWriter.Write(LogWriter.Level.Error, string.Format("{0} constraint failed. Additional details -> [{1}]", exp.ConstraintName, exp.Message));
            }
            catch (DataTypeMismatchException exp)
            {
                LogWriter.Write(LogWriter.Level.Error, exp.Message);
            }
        }

        private object DoScalingOperationsIfNeeded(object value)
        {
            // STR and BOOL fields are never scaled, whatever ScalingFactor holds.
            if (DataBlockRef.FieldDataType == DataTypeDefinition.String ||
                DataBlockRef.FieldDataType == DataTypeDefinition.Boolean)
            {
                return value;
            }
            if (!ScalingFactor.HasValue)
            {
                return value;
            }
            // A raw value of 1234 with factor 0.1 and 1 decimal place gives 123.4. Once a factor
            // is set, the result is a float even for integer fields.
            float tempValue = Convert.ToSingle(value);
            tempValue *= (float)ScalingFactor;
            if (NumberOfDecimalPlaces.HasValue)
            {
                // Math.Round on decimal rounds halves to even, so 2.25 rounded to 1 place gives
                // 2.2. The number of places must be 0..28, or ArgumentOutOfRangeException is
                // thrown.
                tempValue = (float)Math.Round(Convert.ToDecimal(tempValue), (int)NumberOfDecimalPlaces);
            }
            return tempValue;
        }
    }
}
