/*
 * Base for parameter constraints: a subclass names itself and validates a value, returning the
 * value to use or throwing on failure. It may override OnUnitSystemToggle, which does nothing
 * here, to adjust to a change of unit system.
 */
using Dorrero.InsightII.Interfaces;
using System;

namespace Dorrero.InsightII.DataClient.ParamDefinition
{
    [Serializable]
    public abstract class ParamConstraint
    {
        #region Protected constructor
        protected ParamConstraint()
        {
            //Protected to avoid direct instantiation
        }
        #endregion

        #region Public properties
        public abstract String ConstraintName { get; }
        #endregion

        #region Public methods
        public abstract Object Validate(Object valueToValidate);
        #endregion

        #region Internal methods
        internal virtual void OnUnitSystemToggle(IUnitConverter unitConverter)
        {
            //no code intentionally
        }
        #endregion
    }
}
