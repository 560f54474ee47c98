using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.UIBuilder.Utilities;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Dorrero.InsightII.UIBuilder.EditorWrappers
{
    /// <summary>
    /// Implement a parameter removed mapped to DevExpress RepositoryItemTextEdit with integer validation
    /// </summary>
    internal class IntTextEditorRowWrapper : BaseEditRowWrapper
    {
        #region INSTANCE
        /// <summary>
        /// Row whose value is shown and edited. The range fields hold limits from
        /// IntegerParameterUtility.GetFloatRange and are refreshed on every unit toggle.
        /// </summary>
        private DevExpress.XtraVerticalGrid.Rows.EditorRow _baseRow;
        private float _intParameterMin, _intParameterMax;
        private RepositoryItemTextEdit _textEditRepItem;
        #endregion

        #region CONSTRUCTORS
        public IntTextEditorRowWrapper(EditorRow editorRow, DataClient.ParamDefinition.Parameter parameter) :
            base(parameter)
        {
            this._baseRow = editorRow;
            _textEditRepItem = _baseRow.Properties.RowEdit as RepositoryItemTextEdit;
            this._textEditRepItem.AllowFocused = true;
            this._textEditRepItem.ValidateOnEnterKey = true;
            this._textEditRepItem.NullValuePromptShowForEmptyValue = true;
            // Validating drives the only write-back to the parameter. Cancelling it keeps the
            // editor open, so bad text never reaches the parameter.
            _textEditRepItem.Validating += new CancelEventHandler(TextEditRepItem_Validating);
            float? additionalScalingFactorDummy;
            // The scaling factor is discarded, so the range check compares the typed number
            // directly with these limits.
            IntegerParameterUtility.GetFloatRange(_parameter, out _intParameterMin, out _intParameterMax, out additionalScalingFactorDummy);
            _baseRow.Properties.Caption = BuildCaptionString();
            // With a null parameter value the row keeps whatever value it already had, and the
            // caption still shows.
            if (parameter.Value != null)
            {
                _baseRow.Properties.Value = parameter.Value;
            }

            _baseRow.Properties.ReadOnly = _isPermanentReadOnly;
            _defaultRowColor = _baseRow.Appearance.BackColor;
            //see if this param object has an existing error
            if (_parameter.HasErrorState == true)
            {
                SetErrorAppearance();
            }
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Return references to the mapped row (either XtraVerticalGrid.RootNode or XtraVerticalGrid.EdtorRow)
        /// </summary>
        /// <returns></returns>
        public override DevExpress.XtraVerticalGrid.Rows.BaseRow GetBaseEditorRow()
        {
            return _baseRow;
        }
        public override void OnIndexValueChanged(string indexName, byte indexID, ushort objectID, object newValue)
        {
            if (_parameter.Value != null)
            {
                _parameter.DisplayErrorStateIfExisting = false;
                // Only the displayed value changes here. The parameter is not written, so no
                // change event is raised back.
                _baseRow.Properties.Value = _parameter.Value;   //do not call UnSubscribeIndex() to prevent recursion due to the property change event of parameter object    
            }
        }
        #endregion

        #region PROTECTED MEHTODS
        protected override void SetDefaultValues()
        {
            _baseRow.Properties.Value = string.Empty;   //RepositoryItemTextEdit doesn't have defautlt setting
        }

        /// <summary>
        /// Essentially this is where the value of the row editor is updated. However, the value may not containt the proper units.
        /// Call ReloadEditorValue() to reload value of the row editor from the param object (In cases where the value of the row 
        /// was already updated by the user previously and the user wants to toggle between units). 
        /// </summary>
        protected override void Parameter_OnUnitSystemValueToggle(object sender, EventArgs e)
        {
            _baseRow.Properties.Caption = BuildCaptionString();
            float? additionalScalingFactorDummy;
            // Limits are refreshed before the value reloads, so later validation uses the range of
            // the new unit system.
            IntegerParameterUtility.GetFloatRange(_parameter, out _intParameterMin, out _intParameterMax, out additionalScalingFactorDummy);
            _baseRow.Properties.Value = _parameter.Value;
        }
        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Empty, unparsable and out-of-range text all cancel. Only a whole-range match writes to
        /// the parameter.
        /// </summary>
        void TextEditRepItem_Validating(object sender, CancelEventArgs e)
        {
            String s = ((TextEdit)sender).Text;
            if (string.IsNullOrEmpty(s) == false)
            {
                float f = 0;
                if (float.TryParse(s, out f) == true)
                {
                    // Convert.ToInt64 rounds half to even, so 2.5 is checked as 2 and 3.5 as 4. A
                    // float outside the Int64 range, or NaN, cancels the edit.
                    if (!(f >= long.MinValue && f < long.MaxValue))
                    {
                        e.Cancel = true;
                        return;
                    }
                    long i = Convert.ToInt64(f);
                    if ((i >= _intParameterMin) && (i <= _intParameterMax))
                    {
                        // Unsubscribing around the write stops the parameter's own change notice
                        // from reloading the row mid-edit.
                        UnSubscribeIndex();
                        // The rounded number is stored, so an entry of 7.4 passes as 7 and writes 7;
                        // a scaled parameter keeps the decimals its scaling gives.
                        _parameter.Value = _parameter.ScalingFactor.HasValue ? f : (float)i;
                        SubscribeIndex();
                        SignalDirtyAppearance();
                        base.NotifyEditorValueDirty();
                        if (IsExtraDisplayShown == true)
                        {
                            base.NotifyShowExtraDisplay();
                        }
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region IDisposable Members
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing == true)
            {
                // A new delegate over the same method and target compares equal, so this detaches
                // the handler added in the constructor.
                _textEditRepItem.Validating -= new CancelEventHandler(TextEditRepItem_Validating);
            }
        }
        #endregion IDisposable Members
    }
}
