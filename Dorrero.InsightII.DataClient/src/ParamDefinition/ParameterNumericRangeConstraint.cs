/*
 * Checks that a parameter's numeric value lies within an inclusive min to max range whose bounds
 * can switch between metric and imperial units. The constructor requires min strictly below max
 * and keeps a metric copy of both bounds. OnUnitSystemToggle converts the public bounds or
 * restores them from that copy, and Validate compares against the public bounds as they stand at
 * call time.
 */
using Dorrero.InsightII.DataClient.Exceptions;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;
using System;

namespace Dorrero.InsightII.DataClient.ParamDefinition
{
    [Serializable]
    public class ParameterNumericRangeConstraint : ParamConstraint
    {
        #region Private variables
        /// <summary>
        /// Metric bounds as given to the constructor; only the constructor writes them, so they
        /// survive any number of toggles.
        /// </summary>
        private float _metricMinValue;
        private float _metricMaxValue;
        #endregion private variables

        #region Internal constructor
        internal ParameterNumericRangeConstraint(float minValue, float maxValue)
        {
            // Equal bounds are rejected too, so a valid range always has MinValue below MaxValue;
            // for example (5, 5) and (10, 0) both throw.
            if (minValue == maxValue)
            {
                throw new InvalidConstraintDefinitionException(string.Format("Min : {0}, value for constraint cannot be equal to Max value : {1}", minValue, maxValue));
            }
            else if (minValue > maxValue)
            {
                throw new InvalidConstraintDefinitionException(string.Format("Min : {0}, value for constraint cannot be greater than Max value : {1}", minValue, maxValue));
            }

            MinValue = minValue;
            MaxValue = maxValue;

            _metricMinValue = MinValue;
            _metricMaxValue = MaxValue;
        }
        #endregion

        #region Public properies
        public float MinValue { get; internal set; }
        public float MaxValue { get; internal set; }
        #endregion

        #region Public overrides
        public override String ConstraintName
        {
            get { return "Parmeter - Numeric range constraint."; }
        }
        #endregion public overrides

        #region Public methods
        public override Object Validate(object valueToValidate)
        {
            if (valueToValidate == null)
            {
                throw new ArgumentNullException("valueToValidate", "Value cannot be null for an index.");
            }

            // The value is parsed from its ToString text, so both strings and boxed numbers are
            // accepted.
            string strValue = valueToValidate.ToString();
            float paramValue = 0;
            
            //Convert to numeric value
            if (!float.TryParse(strValue,out paramValue))
            {
                throw new ConstraintFailedException(ConstraintName, string.Format(CommonAppResources.REC_VALUE_NOT_NUMERIC, valueToValidate));
            }

            if (paramValue < MinValue || paramValue > MaxValue)
            {
                throw new ConstraintFailedException(ConstraintName, string.Format(CommonAppResources.REC_VALUE_NOT_IN_RANGE, valueToValidate, MinValue, MaxValue));
            }
            // A value on either bound comes back as the parsed float, anything strictly inside as
            // the original object: with bounds 0 and 10, "10" returns 10f while "5" returns "5".
            if (paramValue == MinValue || paramValue == MaxValue)
            {
                return paramValue;
            }
            else
            {
                return valueToValidate;
            }
        }
        #endregion public methods

        #region Internal methods
        internal override void OnUnitSystemToggle(IUnitConverter unitConverter)
        {
            // The imperial branch converts MinValue and MaxValue as they stand, so it expects them
            // to hold metric values; the metric branch restores the stored copies rather than
            // converting back.
            if (GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM == UnitSystem.Imperial)
            {
                MinValue = unitConverter.Convert(MinValue);
                MaxValue = unitConverter.Convert(MaxValue);
            }
            else
            {
                MinValue = _metricMinValue;
                MaxValue = _metricMaxValue;
            }
        }
        #endregion
    }
}
