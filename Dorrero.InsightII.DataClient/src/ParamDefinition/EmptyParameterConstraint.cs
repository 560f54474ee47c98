/*
 * Parameter constraint that accepts any value: Validate returns its argument unchanged, including
 * null, and never throws. Only code in this assembly can create one, through the internal
 * constructor.
 */
using System;

namespace Dorrero.InsightII.DataClient.ParamDefinition
{
    [Serializable]
    public class EmptyParameterConstraint:ParamConstraint
    {
        #region Internal constructor
        internal EmptyParameterConstraint()
        {
        }
        #endregion

        #region Public properties
        public override String ConstraintName
        {
            get { return "Empty Parameter constraint"; }
        }
        #endregion

        #region Public methods

        public override Object Validate(object valueToValidate)
        {
            return valueToValidate;  
        }

        #endregion

    }
}
