/*
 * Restricts a parameter to the integer values of a set of enum literals. The constructor indexes
 * the literals by LiteralValue, and Validate parses the value as a float, rounds it to an int and
 * requires that int to be in the index.
 */
using Dorrero.InsightII.DataClient.Exceptions;
using Dorrero.Resources;
using System;
using System.Collections.Generic;

namespace Dorrero.InsightII.DataClient.ParamDefinition
{
    [Serializable]
    public sealed class EnumParamConstraint:ParamConstraint
    {
        #region Private variable
        private Dictionary<int, EnumLiteral> _literalsByValue = new Dictionary<int, EnumLiteral>();
        #endregion

        #region Internal constructor
        internal EnumParamConstraint(ICollection<EnumLiteral> enumLiterals)
        {
            EnumCollection = enumLiterals;

            foreach (EnumLiteral enumParam in enumLiterals)
            {
                // Assigning through the indexer rather than Add lets a later literal with the same
                // value replace an earlier one instead of throwing.
                _literalsByValue[enumParam.LiteralValue] = enumParam;
            }
        }
        #endregion

        #region Public properties
        public ICollection<EnumLiteral> EnumCollection { get; private set; }
        #endregion

        #region Public methods
        public override String ConstraintName
        {
            get { return "Enum constraint - Parameter."; }
        }
        #endregion

        public override object Validate(object valueToValidate)
        {
            if (valueToValidate == null)
            {
                throw new ArgumentNullException("valueToValidate", "Value cannot be null for a parameter.");
            }

            string strValue = valueToValidate.ToString();
            float paramValue = 0;

            //Convert to numeric value
            if (!float.TryParse(strValue, out paramValue))
            {
                throw new ConstraintFailedException(ConstraintName, string.Format(CommonAppResources.REC_VALUE_NOT_NUMERIC, valueToValidate));
            }


            // Convert.ToInt32 rounds to the nearest integer with ties to even, so "2.5" checks
            // literal 2, "3.5" checks 4 and "1.4" checks 1; a float beyond the int range throws
            // OverflowException.
            int intEnumValue = Convert.ToInt32(paramValue);
            if (!_literalsByValue.ContainsKey(intEnumValue))
            {
                throw new ConstraintFailedException(ConstraintName, string.Format(CommonAppResources.REC_VALUE_NOT_IN_ENUM_RANGE, intEnumValue), null);
            }

            // The value is returned as given, not in its rounded integer form.
            return valueToValidate;
        }
    }
}
