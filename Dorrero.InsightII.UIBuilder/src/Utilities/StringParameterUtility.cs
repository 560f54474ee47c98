using System;
using Dorrero.InsightII.DataClient.ParamDefinition;

namespace Dorrero.InsightII.UIBuilder.Utilities
{
    /// <summary>
    /// String parameter utility is a class that extracts information from a parameter to aid
    /// creating a text box with string parameter.
    /// </summary>
    internal static class StringParameterUtility
    {
        /// <summary>
        /// Extracts the maximum string length from a given string parameter.
        /// </summary>
        /// <param name="parameter">Parameter to extract from.</param>
        /// <returns>String length.</returns>
        public static int GetStringMaxLength(Parameter parameter)
        {
            // Returns 0 when the parameter has no string constraint, so callers should treat 0 as
            // meaning no limit was found.
            int maxLength = 0;
            ParameterStringConstraint parameterStringConstraint = parameter.Constraint as ParameterStringConstraint;
            if (null != parameterStringConstraint)
            {
                // Convert.ToInt32 throws OverflowException if the constraint length is larger than
                // int.MaxValue.
                maxLength = Convert.ToInt32(parameterStringConstraint.MaxLength);
            }
            return maxLength;
        }
    }
}
