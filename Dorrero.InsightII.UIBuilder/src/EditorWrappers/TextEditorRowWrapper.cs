using System.Collections.Generic;
using System.Text;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.UIBuilder.Utilities;
using System;
using System.ComponentModel;
using Dorrero.InsightII.Utilities;
using System.Windows.Forms;

namespace Dorrero.InsightII.UIBuilder.EditorWrappers
{
    /// <summary>
    /// Implement a parameter removed mapped to DevExpress RepositoryItemTextEdit
    /// </summary>
    internal class TextEditorRowWrapper : BaseEditRowWrapper
    {
        #region INSTANCE
        /// <summary>
        /// The row shows either the raw value or, for enum constraints, the literal's display
        /// string.
        /// </summary>
        private EditorRow _baseRow;
        private RepositoryItemTextEdit _textEditRepItem;
        /// <summary>
        /// A dictionary map that translates enumeration literals to string values
        /// </summary>
        private Dictionary<int, string> _mapBaseIndexValueToStringValue = new Dictionary<int, string>();
        /// <summary>
        /// A dictionary map that translates string values to base enumeration literals
        /// </summary>
        private Dictionary<string, int> _mapStringValToBaseIndexValue = new Dictionary<string, int>();
        #endregion

        #region CONSTRUCTORS
        public TextEditorRowWrapper(EditorRow editorRow, DataClient.ParamDefinition.Parameter parameter)
            : base(parameter)
        {
            this._baseRow = editorRow;
            this._textEditRepItem = editorRow.Properties.RowEdit as RepositoryItemTextEdit;

            if (StringParameterUtility.GetStringMaxLength(parameter) > 0)
            {
              // MaxLength is applied only when a positive limit is configured. Otherwise the
              // editor keeps its own setting.
              _textEditRepItem.MaxLength = StringParameterUtility.GetStringMaxLength(parameter); //max length configured only for string params 
            }
            
            this._textEditRepItem.ValidateOnEnterKey = true;
            this._textEditRepItem.NullValuePromptShowForEmptyValue = true;
            _textEditRepItem.Validating += new CancelEventHandler(TextEditRepItem_Validating);

            this._baseRow.Properties.Caption = BuildCaptionString();
            // A question mark marks a value not yet read, so the row is not blank.
            this._baseRow.Properties.Value = parameter.Value ?? "?";

            this._baseRow.Properties.ReadOnly = this._isPermanentReadOnly;
            this._defaultRowColor = this._baseRow.Appearance.BackColor;
            //see if this param object has an existing error
            if (this._parameter.HasErrorState == true)
            {
                SetErrorAppearance();
            }

            //If the param's constraint is enum, need to replace the displayed value with the string defined in enum definition
            if (parameter.Constraint is DataClient.ParamDefinition.EnumParamConstraint)
            {
                foreach (DataClient.ParamDefinition.EnumLiteral enumLiteral in ((DataClient.ParamDefinition.EnumParamConstraint)parameter.Constraint).EnumCollection)
                {
                    // Both maps are built by indexer, so a repeated literal value or display
                    // string keeps the last entry instead of throwing.
                    _mapBaseIndexValueToStringValue[enumLiteral.LiteralValue] = enumLiteral.DisplayString;
                    _mapStringValToBaseIndexValue[enumLiteral.DisplayString] = enumLiteral.LiteralValue;
                }
            }

            // The enum text replaces the raw value only for dynamic indexes. The value must parse
            // as Int32, or Int32.Parse throws.
            if (_parameter.IndexReference.IsDynamic == true && _parameter.Value != null &&
                _parameter.Constraint is DataClient.ParamDefinition.EnumParamConstraint &&
                _mapBaseIndexValueToStringValue.ContainsKey(Int32.Parse(_parameter.Value.ToString())))
                _baseRow.Properties.Value = _mapBaseIndexValueToStringValue[Int32.Parse(_parameter.Value.ToString())];
        }
        #endregion

        #region PROTECTED METHODS
        /// <summary>
        /// Validating delegate
        /// </summary>
        void TextEditRepItem_Validating(object sender, CancelEventArgs e)
        {
            string newValStr = ((TextEdit)sender).Text;
            int length = newValStr.Length;

            //Handle case where editor is for a hex string parameter
            if (_parameter.IndexReference.IndexDataType == DataTypeDefinition.HexString)
            {
                // Dashes are removed so text with separators between byte pairs is accepted.
                StringBuilder sb = new StringBuilder(newValStr);
                sb.Replace("-", "");
                string tempString = sb.ToString();

                //pad string with characters until it representes the full number of bytes
                while (tempString.Length < _parameter.IndexReference.Length)
                {
                    // NUL characters pad the text to the configured length. Validation therefore
                    // decodes a full-width buffer, but only the unpadded text is stored.
                    tempString += '\0';
                }

                int error;
                byte[] bytes = HexEncoding.GetBytes(tempString, out error);

                //cancel edit if hex encoding failed
                if (error != 0)
                {
                    e.Cancel = true;
                    return;
                }
                //index config already limits the number of bytes accepted, but for completeness
                //change count to number of bytes, not number of characters
                else
                {
                    // For hex strings the limit is measured in decoded bytes, not typed
                    // characters.
                    length = bytes.Length;
                }
            }

            // Empty text is always rejected, so a string parameter cannot be cleared from this
            // editor.
            if (string.IsNullOrEmpty(newValStr) == false && length <= _parameter.IndexReference.Length)
            {
                UnSubscribeIndex();
                // The text as typed, dashes included, is written to the parameter, not the decoded
                // bytes.
                _parameter.Value = _mapStringValToBaseIndexValue.ContainsKey(newValStr) ? _mapStringValToBaseIndexValue[newValStr].ToString() : newValStr;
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
        /// <summary>
        /// Default value is not relevant for TextEdit
        /// </summary>
        protected override void SetDefaultValues()
        {
            this._baseRow.Properties.Value = string.Empty;   //RepositoryItemTextEdit doesn't have defautlt setting
        }

        /// <summary>
        /// Essentially this is where the value of the row editor is updated. However, the value may not containt the proper units.
        /// Call ReloadEditorValue() to reload value of the row editor from the param object (In cases where the value of the row 
        /// was already updated by the user previously and the user wants to toggle between units). 
        /// </summary>
        protected override void Parameter_OnUnitSystemValueToggle(object sender, EventArgs e)
        {
            // Text has no units, so only the caption changes on a unit toggle.
            this._baseRow.Properties.Caption = BuildCaptionString();
        }

        /// <summary>
        /// The value of the param change externally from value reading from the device.
        /// This routine is invoked by the top node of of TreeBuilder in response to index
        /// feedback. Subclass should handle this to change display value
        /// </summary>
        public override void OnIndexValueChanged(string indexName, byte indexID, ushort objectID, object newValue)
        {
            //If the param's constraint is enum, need to replace the displayed value with the string defined in enum definition
            if (_parameter.Constraint is DataClient.ParamDefinition.EnumParamConstraint &&
                _mapBaseIndexValueToStringValue.ContainsKey(Int32.Parse(_parameter.Value.ToString())))
                _baseRow.Properties.Value = _mapBaseIndexValueToStringValue[Int32.Parse(_parameter.Value.ToString())];
            else
                _baseRow.Properties.Value = _parameter.Value ?? string.Empty;   //do not call UnSubscribeIndex() to prevent recursion due to the property change event of parameter object

            _parameter.DisplayErrorStateIfExisting = false;
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Return references to the mapped row (either XtraVerticalGrid.RootNode or XtraVerticalGrid.EdtorRow)
        /// </summary>
        public override DevExpress.XtraVerticalGrid.Rows.BaseRow GetBaseEditorRow()
        {
            return this._baseRow;
        }
        #endregion

        #region IDisposable Members
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing == true)
            {
                _textEditRepItem.Validating -= new CancelEventHandler(TextEditRepItem_Validating);
            }
        }
        #endregion IDisposable Members
    }
}
