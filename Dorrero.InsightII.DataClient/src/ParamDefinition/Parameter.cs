/******************************************************************************
  
  Source code of Parameter. This is a key class that represents a parameter/property for 
  a given actuator. It populates parameter minimum value, maximum value from the corresponding
  actuator index. This class also holds the values for the parameter with respect to the 
  current unit system.

*******************************************************************************/

#region Using Directives Region
using System;
using System.Runtime.Serialization;

using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.DataClient.UnitConversions;
using Dorrero.InsightII.DataClient.Exceptions;

using CommonStrings = Dorrero.Resources.CommonAppResources;

#endregion

namespace Dorrero.InsightII.DataClient.ParamDefinition
{
    /// <summary>
    /// Keeps a device index's raw value in sync with a scaled, unit-converted display value. Index
    /// changes flow in through OnIndexValueChanged, and edits flow out through the Value setter.
    /// </summary>
    [Serializable]
    public class Parameter : IIndexDataObserver, IDeserializationCallback
    {
        #region Private Members Region

        private string _lastKnownErrorState = string.Empty;
        private readonly string ERROR_STRING = CommonStrings.PARAM_VALUE_CANNOT_DISPLAY;
        private ActuatorIndex _actuatorIndex = null;
        private object _paramValue = null;
        private bool _hasErrorState = false;
        private readonly object _syncRoot = new object();
        //This flag is used to ignore the index data notification when the index value is modified by the Parameter framework itself.
        private bool _ignoreIndexNotification = false;
        //True once the display value has been toggled to imperial: a value read later from the index is converted too.
        private bool _isDisplayedInImperial = false;

        #endregion Private Members Region

        #region Public Members Region

        [field: NonSerialized]
        public event EventHandler OnUnitSystemValueToggle;

        [field: NonSerialized]
        public event EventHandler OnParameterValueUpdated;

        #endregion Public Members Region

        #region Constructor Region

        /// <summary>
        /// This constructor leaves IndexReference null. IsReadOnly and Value therefore throw until
        /// IndexReference is assigned.
        /// </summary>
        internal Parameter()
        {
            this.Constraint = new EmptyParameterConstraint();
            this.DisplayErrorStateIfExisting = false;
        }

        /// <summary>
        /// Creates a parameter bound to the given actuator index.
        /// </summary>
        /// <param name="indexReference"></param>
        /// <param name="paramEditorType"></param>
        /// <param name="toolTipText"></param>
        /// <param name="scalingFactor"></param>
        /// <param name="noOfDecimalPlaces"></param>
        /// <param name="displayName"></param>
        /// <param name="isMappedToUnitSystem"></param>
        /// <param name="imperialUnitType"></param>
        /// <param name="metricUnitType"></param>
        /// <param name="viewLoginLevel"></param>
        /// <param name="editLoginLevel"></param>
        internal Parameter(ActuatorIndex indexReference, ParamEditorType paramEditorType, string toolTipText, float? scalingFactor,
            int? noOfDecimalPlaces, string displayName, bool isMappedToUnitSystem,
            ImperialUnit imperialUnitType, MetricUnit metricUnitType,
            LoginLevel viewLoginLevel, LoginLevel editLoginLevel)
        {
            this.IndexReference = indexReference;
            this.EditorType = paramEditorType;
            this.ToolTipText = toolTipText;
            this.ScalingFactor = scalingFactor;
            this.NumberOfDecimalPlaces = noOfDecimalPlaces;
            this.IsMappedToUnitSystem = isMappedToUnitSystem;
            this.DisplayName = displayName;
            this.ViewLoginLevel = viewLoginLevel;
            this.EditLoginLevel = editLoginLevel;
            this.IsDirty = false;
            this.ImperialUnitType = imperialUnitType;
            this.MetricUnitType = metricUnitType;
            this.Constraint = new EmptyParameterConstraint();
            this.DisplayErrorStateIfExisting = false;
            // Reads the index value right away so the parameter starts with a display value or an
            // error state. Constraint is still the empty constraint at this point, so a constraint
            // assigned later is not applied to this first read.
            UpdateParameterValue();
        }

        #endregion Constructor Region

        #region Public Properties Region

        public string LastKnownErrorState
        {
            get { return _lastKnownErrorState; }
        }

        public bool HasErrorState
        {
            get
            {
                lock (_syncRoot)
                {
                    // The error flag is reported only when DisplayErrorStateIfExisting is true. By
                    // default a recorded error is hidden from callers.
                    return _hasErrorState && this.DisplayErrorStateIfExisting;
                }
            }

            internal set
            {
                lock (_syncRoot)
                {
                    _hasErrorState = value;
                }
            }

        }

        public bool IsReadOnly
        {
            get
            {
                return this.IndexReference.IsReadOnly;
            }
        }

        #endregion

        #region Internal Properties Region

        public ActuatorIndex IndexReference
        {
            get
            {
                return _actuatorIndex;
            }
            internal set
            {
                _actuatorIndex = value;
            }
        }

        #endregion Internal Properties Region

        #region Private Methods Region

        /// <summary>
        /// Recomputes the display value from the index's raw value. On a null raw value or a failed
        /// check, the previous _paramValue is kept, the error state is set, and no update event is
        /// raised.
        /// </summary>
        private void UpdateParameterValue()
        {
            object newValue = null;

            if (this._actuatorIndex.Value == null)
            {
                // The index name is placed inside ERROR_STRING so the message says which index had
                // no data.
                string value = string.Format(CommonStrings.INDX_VALUE_NULL, _actuatorIndex.Name);
                _lastKnownErrorState = string.Format(ERROR_STRING, value);
                _hasErrorState = true;
                return;
            }

            //All operations which require scaling for the parameter value is bundled together here.
            newValue = DoScalingOperationsIfNeeded(this.IndexReference.Value);
            bool converted = false;
            if (_isDisplayedInImperial)
                newValue = GetToggleDisplayParameterValue(this, newValue, true, out converted);

            //Run against the given constraint, if the validation exception gets thrown not much that we can do, the
            //error state is recorded for the parameter.
            try
            {
                // The scaled value is validated here. In the setter, by contrast, the value is
                // validated before it is reverse-scaled.
                this.Constraint.Validate(newValue);
                // Like the value the setter stores, this value is in the displayed unit system.
                _paramValue = newValue;
            }
            catch (ConstraintFailedException ce)
            {
                LogWriter.Write(LogWriter.Level.Always, string.Format("{0} constraint failed. Additional details -> [{1}]", ce.ConstraintName, ce.Message));
                _lastKnownErrorState = string.Format(ERROR_STRING, ce.Message);
                _hasErrorState = true;
                return;
            }
            catch (DataTypeMismatchException dataTypeMismatchException)
            {
                LogWriter.Write(LogWriter.Level.Always, dataTypeMismatchException.Message);
                _lastKnownErrorState = string.Format(ERROR_STRING, dataTypeMismatchException.Message);
                _hasErrorState = true;
                return;
            }

            // The error state is cleared only after a value has passed validation.
            _hasErrorState = false;

            // This is raised on every successful refresh coming from the index, not only on edits
            // made through Value.
            if (OnParameterValueUpdated != null) OnParameterValueUpdated(this, EventArgs.Empty);
        }

        #endregion Private Methods Region

        #region Public Properties Region

        public object Value
        {
            get
            {
                lock (_syncRoot)
                {
                    // A null raw index value makes the value null, even if an earlier value is
                    // still cached in _paramValue.
                    if (this.IndexReference.Value == null)
                    {
                        return null;
                    }

                    return _paramValue;
                }
            }
            set
            {
                lock (_syncRoot)
                {
                    // Constraint and type-mismatch failures are logged and swallowed, so an
                    // invalid assignment leaves the old value and IsDirty unchanged. Read-only and
                    // null assignments are not caught, so they still throw to the caller.
                    try
                    {
                        if (this.IndexReference.IsReadOnly)
                        {
                            throw (new InvalidOperationException("Cannot assign value to the parameter as the referenced index is declared as read-only."));
                        }

                        if (value == null)
                        {
                            throw (new InvalidOperationException("Parameter value cannot be null."));
                        }

                        //Temporary variable for handling scaling operations
                        object paramValueToBeAssigned = value;

                        //Validate the value against the constraint before setting it with the index
                        this.Constraint.Validate(value);

                        //Certain parameters are mapped to Unit System which means that the value derived from the SI format is converted
                        //to the needed format.
                        bool result = false;

                        // In Imperial mode the entered value is converted back to SI before it is
                        // unscaled, because the index always holds SI-based raw data.
                        if (GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM == UnitSystem.Imperial)
                        {
                            paramValueToBeAssigned = GetToggleDisplayParameterValue(this, paramValueToBeAssigned, false, out result);
                        }

                        /*
                         * Donot use the value directly as the valid value for the index whose parameter has certain scaling factor associated...
                         * Scaling factor apply to the index fields only in specific, so the needed checks operate on the index fields, kindly note the code below
                         */
                        //Reverse the result if there was a scaling factor defined for this index.
                        //The operation that is performed above is reversed and the actual value is passed.

                        //Temporarily disable monitoring the parameter value because the following changes
                        //are only for updating the raw data value in the actuator not for the parameter
                        //framework alone.
                        _ignoreIndexNotification = true;
                        // SetValue notifies observers, including this parameter. With the flag
                        // set, the notification is skipped, so UpdateParameterValue does not
                        // overwrite _paramValue with an unconverted value while the lock is held.
                        // The flag is cleared even if SetValue throws.
                        try
                        {
                            this.IndexReference.SetValue(ReverseScalingOperationsIfNeeded(paramValueToBeAssigned));
                        }
                        finally
                        {
                            _ignoreIndexNotification = false;
                        }


                        //Scale values back to show the closest accurate value in the GUI.
                        // Gets the (possibly converted) parameter value based on the parameter's associated
                        //IndexReference object.
                        object newValue = DoScalingOperationsIfNeeded(this.IndexReference.Value);

                        // Reads the raw value back rather than keeping the entered value. Rounding
                        // in the integer cast then shows in the GUI; for example, 2.47 with a
                        // scaling factor of 0.1 becomes raw 25 and displays as 2.5.
                        if (GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM == UnitSystem.Imperial)
                        {
                            //Retain the initial value created in SI.
                            newValue = GetToggleDisplayParameterValue(this, newValue, true, out result);
                        }
                        _paramValue = newValue;

                        // A successful write clears any error left over from an earlier refresh.
                        _hasErrorState = false;

                        //Mark the parameter as dirty as it got modified, so that it can be checked while downloading the 
                        //ADF to the actuator.
                        this.IsDirty = true;

                        if (OnParameterValueUpdated != null) OnParameterValueUpdated(this, EventArgs.Empty);
                    }
                    catch (ConstraintFailedException ce)
                    {
                        LogWriter.Write(LogWriter.Level.Always, string.Format("{0} constraint failed. Additional details [{1}]", ce.ConstraintName, ce.Message));
                    }
                    catch (DataTypeMismatchException dataTypeMismatchException)
                    {
                        LogWriter.Write(LogWriter.Level.Always, dataTypeMismatchException.Message);
                    }
                }
            }
        }

        #endregion Public Properties Region

        #region Public Properties

        public ParamEditorType EditorType
        {
            get;
            internal set;
        }

        public string ToolTipText
        {
            get;
            internal set;
        }

        public float? ScalingFactor
        {
            get;
            internal set;
        }

        public int? NumberOfDecimalPlaces
        {
            get;
            internal set;
        }

        public string ParameterID
        {
            get;
            internal set;
        }

        public string DisplayName
        {
            get;
            internal set;
        }

        public LoginLevel ViewLoginLevel
        {
            get;
            internal set;
        }

        public LoginLevel EditLoginLevel
        {
            get;
            internal set;
        }

        public ParamConstraint Constraint
        {
            get;
            internal set;
        }

        public bool IsDirty
        {
            get;
            set;
        }

        public bool DisplayErrorStateIfExisting
        {
            get;
            set;
        }

        #endregion Public Properties

        #region Internal Properties

        internal ImperialUnit ImperialUnitType
        {
            get;
            set;
        }

        internal MetricUnit MetricUnitType
        {
            get;
            set;
        }

        internal NeutralUnit NeutralUnitType
        {
            get;
            set;
        }

        internal bool IsMappedToUnitSystem
        {
            get;
            set;
        }

        internal bool IsMappedToMetricUnit
        {
            get;
            set;
        }


        #endregion Internal Properties

        #region Public Methods Region

        /// <summary>
        /// Method to retrieve the prefix string which may equate to units, count, percent or special for K
        /// i.e. ^0C or lb or ft or m or pulses. Do not apply to Booleans types or where not applicable (e.g. mapping of 
        /// controlled class or control law string )
        /// </summary>
        /// <returns></returns>
        public string GetPrefixString()
        {
            if (this.IsMappedToUnitSystem)
            {
                if (!this.IsMappedToMetricUnit)
                {
                    return (UnitSystemTable.GetNeutralUnitSuffixString(this.NeutralUnitType));
                }
                else
                {
                    if (GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM == UnitSystem.Metric)
                    {
                        return UnitSystemTable.GetMetricUnitSuffixString(this.MetricUnitType);
                    }
                    else
                    {
                        return UnitSystemTable.GetImperialUnitSuffixString(this.ImperialUnitType);
                    }
                }
            }
            return null;
        }

        public void ToggleDisplayValueForUnitSystem()
        {            
            bool result = false;

            // Converts the cached value into whichever unit system is now current. When the
            // current system is Imperial, the cached value is treated as SI and converted forward;
            // otherwise it is reversed.
            _isDisplayedInImperial = (GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM == UnitSystem.Imperial);
            _paramValue = GetToggleDisplayParameterValue(this, _paramValue, _isDisplayedInImperial, out result);
            // result is false for null, bool, string and unmapped parameters. In those cases the
            // constraint bounds stay as they are and no toggle event is raised.
            if (result)
            {
                // Adjust the parameter constraint min/max as well.
                IUnitConverter converter = UnitSystemTable.GetMetricConverter(this.MetricUnitType);
                // The constraint min/max must move with the value. Otherwise later validation
                // would compare values in one unit against limits in the other.
                this.Constraint.OnUnitSystemToggle(converter);

                // Publish the fact the parameter units have changed via it's event
                if (OnUnitSystemValueToggle != null) 
                    OnUnitSystemValueToggle(this, EventArgs.Empty);
            }

        }

        #endregion Public Methods Region

        #region Private/Internal Methods Region

        /// <summary>
        /// Scaling operations for scaled values  i.e. YCustom values
        /// Should only apply to (individually mapped) fields of 32 bit index data types (not booleans or strings)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private object ReverseScalingOperationsIfNeeded(object value)
        {
            //No need for scaling if the index data is boolean or string, simply return the value for further use
            if (this.IndexReference.IndexDataType == DataTypeDefinition.Boolean ||
                this.IndexReference.IndexDataType == DataTypeDefinition.String)
            {
                // Bool and String indexes carry no scale, so they are written through unchanged.
                return value;
            }

            //No need for scaling if the scaling factor is not defined, simply return the value for further use
            if (!this.ScalingFactor.HasValue)
            {
                return value;
            }

            //Convert it to float for further operation if all the above is passed
            float scaledValue = Convert.ToSingle(value);

            //Convert back the value to its "Scaled" handles unscaling.
            scaledValue /= this.ScalingFactor.Value;

            //Convert it back to its original type for further passing.
            switch (this.IndexReference.IndexDataType)
            {
                case DataTypeDefinition.Byte:
                    // The Convert methods round to the nearest integer, with midpoints going to
                    // even. A quotient outside the target type's range throws OverflowException,
                    // which the setter does not catch.
                    return (Convert.ToSByte(scaledValue));
                case DataTypeDefinition.UnSignedByte:
                    return (Convert.ToByte(scaledValue));
                case DataTypeDefinition.Short:
                    return (Convert.ToInt16(scaledValue));
                case DataTypeDefinition.UnSignedShort:
                    return (Convert.ToUInt16(scaledValue));
                case DataTypeDefinition.Integer:
                    return (Convert.ToInt32(scaledValue));
                case DataTypeDefinition.UnSignedInteger:
                    return (Convert.ToUInt32(scaledValue));
                default:
                    break;
            }

            // Any other numeric type, such as a float index, is returned without the division.
            // Only the integer types above are unscaled.
            return value;
        }

        /// <summary>
        /// Scaling operations for scaled values  i.e. YCustom values
        /// Should only apply to (individually mapped) fields of 32 bit index data types (not booleans or strings)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private object DoScalingOperationsIfNeeded(object value)
        {
            //No need for scaling if the data type is boolean or string.
            if (this.IndexReference.IndexDataType == DataTypeDefinition.Boolean ||
                this.IndexReference.IndexDataType == DataTypeDefinition.String)
            {
                return value;
            }

            //No need for scaling if the scaling factor is not existing.
            if (!this.ScalingFactor.HasValue)
            {
                // With no scaling factor, no rounding to decimal places happens either, because
                // the rounding step is reached only when scaling applies.
                return value;
            }

            //Convert it for further operation.
            float scaledValue = Convert.ToSingle(value);

            //Return the "Scaled" value for the value passed.
            scaledValue *= this.ScalingFactor.Value;

            //According to the documentation, number of decimal places is exclusively for custom parameters.. so these values need to be analyzed over a cross-referencing table 
            if (this.NumberOfDecimalPlaces.HasValue)
                scaledValue = (float)Math.Round(Convert.ToDecimal(scaledValue), this.NumberOfDecimalPlaces.Value);

            // The result is always a float whenever scaling applies, even if the index holds an
            // integer type.
            return scaledValue;
        }




        /// <summary>
        /// We can either convert from SI to Unit System or we can convert from Unit System to SI and return the same for further use.
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="currentParameterValue"></param>
        /// <param name="isValueCreatedInSI"></param>
        /// <param name="isToggleRequired"></param>
        /// <returns></returns>
        internal static object GetToggleDisplayParameterValue(Parameter parameter, object currentParameterValue,
            bool isValueCreatedInSI, out bool isToggleRequired)
        {
            // isToggleRequired is assigned only after this check. The out parameter is never read
            // when this throws.
            if (parameter == null)
            {
                throw (new System.ArgumentNullException("parameter", "Parameter reference cannot be null."));
            }

            isToggleRequired = false;

            // If the parameter is not yet set (e.g. on specialized parameters where not supported) just return the value
            // (which might be 'null').
            if (currentParameterValue == null)
                return null;

            //This applies only for the parameters whose index are numbers and not booleans and strings
            DataTypeDefinition definition = parameter.IndexReference.IndexDataType;
            // Bool and String values cannot be unit-converted, so they pass through with
            // isToggleRequired left false.
            if (definition == DataTypeDefinition.Boolean || definition == DataTypeDefinition.String)
            {
                return currentParameterValue;
            }

            //Check for the parameters that are not mapped to a unit system
            if (!parameter.IsMappedToUnitSystem || !parameter.IsMappedToMetricUnit)
            {
                return currentParameterValue;
            }

            // Get a converter instance for the SI-unit to UnitSystem conversion.
            IUnitConverter converter = UnitSystemTable.GetMetricConverter(parameter.MetricUnitType);

            //This needs to be done because we may also need to convert the values that are received from the index into the
            //corresponding Unit system form.
            float convertedValue = Convert.ToSingle(currentParameterValue);

            //Distinguish between convert and reverse operations.
            if (isValueCreatedInSI)
            {
                //Take the value in SI and bring it to the corresponding Unit System format and then return that
                //value for further assignment
                convertedValue = converter.Convert(convertedValue);
            }
            else
            {
                // Reverse takes a display-system value back to SI. The setter relies on this
                // before writing to the index.
                convertedValue = converter.Reverse(convertedValue);
            }


            //Round to the prescribed no. of decimal places(if existing)
            if (parameter.NumberOfDecimalPlaces.HasValue)
                convertedValue = (float)Decimal.Round((decimal)convertedValue, parameter.NumberOfDecimalPlaces.Value);

            //The result was requested
            isToggleRequired = true;

            return convertedValue;
        }

        #endregion

        #region IIndexDataObserver Members

        /// <summary>
        /// The Value of the Index referenced by this parameter got modified, do the needful to the parameter as well.
        /// </summary>
        /// <param name="indexName"></param>
        /// <param name="indexID"></param>
        /// <param name="objectID"></param>
        /// <param name="newValue"></param>
        public void OnIndexValueChanged(string indexName, byte indexID, UInt16 objectID, object newValue)
        {
            lock (_syncRoot)
            {
                // The flag is read under the same lock the Value setter holds while it writes. A
                // notification from another thread therefore waits until the setter has finished.
                if (_ignoreIndexNotification)
                {
                    return;
                }

                this.UpdateParameterValue();
            }
        }

        #endregion

        #region IDeserializationCallback Members

        /// <summary>
        /// We have decided that Parameter class itself would be the index data observer in the actuator, because we 
        /// would need to update the value of the parameter everytime the index gets modified.
        /// </summary>
        /// <param name="sender"></param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Event fields are not serialized, and the observer link is not restored by
            // deserialization either. Re-registering here keeps a deserialized parameter tracking
            // its index.
            if (_actuatorIndex != null)
            {
                _actuatorIndex.AddObserver(this);
            }
        }

        #endregion

    }
}
