/*
 * Carries event data pairing a parameter with a boolean editor's checked state; both are set once
 * by the constructor, as the private setters allow no later change.
 */
#region Using directives

using System;

using Dorrero.InsightII.DataClient.ParamDefinition;

#endregion

namespace Dorrero.InsightII.UIBuilder {
    internal class BooleanEditorEventArgs : EventArgs {
        #region Constructors

        public BooleanEditorEventArgs(Parameter parameter, bool isEditorChecked) {
            WrappedParameter = parameter;
            IsEditorChecked = isEditorChecked;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds the flag exactly as passed in; it is not read from the wrapped parameter.
        /// </summary>
        public bool IsEditorChecked { get; private set; }

        public Parameter WrappedParameter { get; private set; }

        #endregion
    }
}
