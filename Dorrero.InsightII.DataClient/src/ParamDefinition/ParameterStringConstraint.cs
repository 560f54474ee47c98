/*
 * Validates a parameter that must be a string, applying the rules of a wrapped
 * IndexStringConstraint: the value's length against MaxLength and a regular expression of
 * disallowed characters. Checks run in a fixed order, and the first failure is reported through
 * ConstraintFailedException with a single message; a value that passes is returned.
 */
using Dorrero.InsightII.DataClient.Exceptions;
using Dorrero.InsightII.Interfaces;
using Dorrero.Resources;
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Dorrero.InsightII.DataClient.ParamDefinition
{
    [Serializable]
    public class ParameterStringConstraint:ParamConstraint
    {
        #region Private variable
        /// <summary>
        /// Supplies the limits read by MaxLength and by Validate on each call.
        /// </summary>
        IndexStringConstraint _stringConstraint = null;
        #endregion

        #region Internal constructor
        internal ParameterStringConstraint(IndexStringConstraint indexStringConstraint)
        {
            _stringConstraint = indexStringConstraint;
        }
        #endregion

        #region Public override overrides
        public override String ConstraintName
        {
            get { return "String constraint - Paramter"; }
        }
        #endregion
 
        #region Public properties
        public int MaxLength
        {
            get { return _stringConstraint.MaxLength; }
        }
        #endregion

        #region Public methods
        public override Object Validate(Object valueToValidate)
        {
            if (valueToValidate == null)
            {
                throw new ArgumentNullException("valueToValidate", "Value cannot be null for an index.");
            }

            // Requires the runtime type to be exactly string; any other object, such as a number
            // or a StringBuilder, throws DataTypeMismatchException rather than being converted
            // with ToString.
            if (valueToValidate.GetType() != typeof(string))
            {
                throw new DataTypeMismatchException(string.Format("Received value data type : {0} is invalid. Expected data type is 'String'", valueToValidate.GetType().Name));
            }

            string errorMessage = string.Empty;
            bool validationFailed = false;

            if ((_stringConstraint.IsNullAllowed == false) && (valueToValidate == null))
            {
                errorMessage = CommonAppResources.REC_STR_VALUE_NULL;
                validationFailed = true;
            }
            else if(Encoding.ASCII.GetBytes((string)valueToValidate).Length > _stringConstraint.MaxLength)
            {
                // Length is counted as the bytes of the ASCII encoding of the value; with
                // MaxLength 5, "abcdef" encodes to 6 bytes and fails.
                errorMessage = string.Format(CommonAppResources.REC_STR_VALUE_LENGTH_EXCEED, valueToValidate, _stringConstraint.MaxLength);
                validationFailed = true;
            }
            else if (!string.IsNullOrEmpty(_stringConstraint.InvalidCharacters) && Regex.IsMatch((string)valueToValidate, _stringConstraint.InvalidCharacters))
            {
                // InvalidCharacters is used as a regex pattern, and a match anywhere in the value
                // fails it; an empty or null pattern skips this check.
                errorMessage = string.Format(CommonAppResources.REC_STR_VALUE_INV_CHARCTERS, valueToValidate, _stringConstraint.InvalidCharacters);
                validationFailed = true;
            }

            // Only the first failing check's message is kept, because the checks are chained with
            // else.
            if (validationFailed)
            {
                throw new ConstraintFailedException(ConstraintName, errorMessage);
            }

            // When nulls are allowed, an empty value that passes is returned as an empty string.
            if (_stringConstraint.IsNullAllowed && string.IsNullOrEmpty((string)valueToValidate))
            {
                valueToValidate = string.Empty;
            }

            // If everything success then returned the validated given string.
            return valueToValidate;
        }
        #endregion
    }
}
