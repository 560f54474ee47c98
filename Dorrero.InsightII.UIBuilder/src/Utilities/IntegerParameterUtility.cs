using System;
using Dorrero.InsightII.DataClient.ParamDefinition;

namespace Dorrero.InsightII.UIBuilder.Utilities
{
    /// <summary>
    /// Helper class based out of the same concepts as with floating point parameter.
    /// The reason for redundancy is that, for the sake of the dde we cant deal with the same class structure to
    /// resolve the float and the integer parameter scenarios. This is because one would need to hide all the float related buisness
    /// logic when trying to solve integer parameter situations.
    /// </summary>
    internal static class IntegerParameterUtility
    {
        #region "Public methods"
        /// <summary>
        /// Gets the integer range for a parameter.
        /// </summary>
        /// <param name="parameter">parameter</param>
        /// <param name="min"> min value to be altered if needed</param>
        /// <param name="max">max value to be altered if needed</param>
        /// <param name="scalingFactorIfNeeded">Output holds the expected scaling factor is the value is out of the range of sint-32 and uint-32</param>
        /// <returns>true if the value is beyond the range supported by the slider control, false otherwise</returns>
        public static bool GetIntegerRangeForSlider(Parameter parameter, out long min, out long max, out float? scalingFactorIfNeeded)
        {
            // If the constraint is not a numeric range, the "as" cast gives null and the
            // limits stay at zero with no trim down reported.
            long minValue = 0;
            long maxValue = 0;
            bool isTrimDownNeeded = false;
            scalingFactorIfNeeded = null;
            ParameterNumericRangeConstraint numericRangeConstraint = parameter.Constraint as ParameterNumericRangeConstraint;
            if (numericRangeConstraint != null)
            {
                minValue = Convert.ToInt64(numericRangeConstraint.MinValue);
                maxValue = Convert.ToInt64(numericRangeConstraint.MaxValue);
                // if any of the two parameters are int32 or uint32, then we need to trim the down for the sake of the slider
                // control. Because slider takes in only int values.
                if (minValue >= int.MaxValue - 1 || maxValue >= int.MaxValue - 1)
                {
                    isTrimDownNeeded = true;
                    // The factor is 0.5, so callers that divide by it double the values instead of
                    // halving them.
                    scalingFactorIfNeeded = 0.5f;
                }
            }
            // The returned limits are unscaled. Callers apply the factor themselves.
            min = minValue;
            max = maxValue;
            return isTrimDownNeeded;
        }

        /// <summary>
        /// Because we are dealing with a floating strategy here, we need to compute the range on the fly and bump down the constraint max and min values if scaling factor is
        /// needed due to the constraint on the .net numeric track bar control that it cannot support beyond 32 bit variables.
        /// </summary>
        /// <param name="parameter">parameter</param>
        /// <param name="min">floaring point minimum value</param>
        /// <param name="max">floaring point max value</param>
        /// <param name="scalingFactorIfNeeded">float scaling factor</param>
        /// <returns>true if trim down is needed, false otherwise</returns>
        public static bool GetFloatRange(Parameter parameter, out float min, out float max, out float? scalingFactorIfNeeded)
        {
            ParameterNumericRangeConstraint numericRangeConstraint = parameter.Constraint as ParameterNumericRangeConstraint;
            // Without a numeric range the limits stay at zero with no trim down reported.
            if (numericRangeConstraint == null)
            {
                min = 0;
                max = 0;
                scalingFactorIfNeeded = null;
                return false;
            }
            long minValue = 0;
            long maxValue = 0;
            bool isTrimDownNeeded = false;

            // Limits are converted to long only for the threshold test. Fractional parts are
            // rounded by Convert.ToInt64, but that does not affect the result.
            minValue = Convert.ToInt64(numericRangeConstraint.MinValue);
            maxValue = Convert.ToInt64(numericRangeConstraint.MaxValue);
            // if any of the two parameters are int32 or uint32, then we need to trim the down for the sake of the slider
            // control. Because slider takes in only int values.
            if (minValue >= int.MaxValue - 1 || maxValue >= int.MaxValue - 1)
            {
                isTrimDownNeeded = true;
                scalingFactorIfNeeded = 0.5f;
            }
            else
            {
                scalingFactorIfNeeded = null;
            }
            // The returned float limits are the raw constraint values, not scaled.
            min = numericRangeConstraint.MinValue;
            max = numericRangeConstraint.MaxValue;
            return isTrimDownNeeded;
        }
        #endregion
    }
}
