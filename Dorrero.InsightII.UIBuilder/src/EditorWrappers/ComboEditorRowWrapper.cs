/*
 * Binds an enumerated parameter to a combo-box row. Two dictionaries, filled once in the
 * constructor, translate between the enum's integer literal values and their display strings. The
 * combo lists the display strings. Index changes map the parameter's integer to its string and
 * write it into the row while the change handler is detached. User edits map the chosen string
 * back to its integer and store it in the parameter while the index subscription is dropped, then
 * raise the base-class dirty notification, and the boolean and extra-display notifications when
 * those are enabled.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Dorrero.InsightII.UIBuilder.EditorWrappers
{
    class ComboEditorRowWrapper : BaseEditRowWrapper
    {
        #region Private Members
        private BaseRow _baseRow;
        EventHandler _rowEdit_ValueChanged;
        /// <summary>
        /// Forward and reverse lookups; a duplicate literal value or display string overwrites the
        /// earlier entry, so the last one wins.
        /// </summary>
        Dictionary<Int32, String> _mapBaseIndexValueToStringValue = new Dictionary<int, string>();
        Dictionary<String, Int32> _mapStringValToBaseIndexValue = new Dictionary<string, int>();
        #endregion

        #region Constructor
        public ComboEditorRowWrapper(EditorRow editorRow, Parameter parameter)
            : base(parameter)
        {
            _baseRow = editorRow;
            _baseRow.Properties.Caption = BuildCaptionString();
            // Requires the constraint to be an EnumParamConstraint; with any other type the cast
            // gives null and reading EnumCollection throws.
            foreach (EnumLiteral enumLiteral in (_parameter.Constraint as EnumParamConstraint).EnumCollection)
            {
                _mapBaseIndexValueToStringValue[enumLiteral.LiteralValue] = enumLiteral.DisplayString;
                _mapStringValToBaseIndexValue[enumLiteral.DisplayString] = enumLiteral.LiteralValue;
            }
            ComboBoxItemCollection cboBoxItems = (editorRow.Properties.RowEdit as DevExpress.XtraEditors.Repository.RepositoryItemComboBox).Items;
            // Items are added in the order the dictionary enumerates its values.
            cboBoxItems.AddRange(_mapBaseIndexValueToStringValue.Values.ToArray());
            // Example: with literals 0 "Off" and 1 "On" and a parameter value of 1, the row shows
            // "On"; a value of 5 leaves the row unset.
            if (parameter.Value != null && _mapBaseIndexValueToStringValue.ContainsKey(Convert.ToInt32(parameter.Value)))
            {
                _baseRow.Properties.Value = _mapBaseIndexValueToStringValue[Convert.ToInt32(parameter.Value)];
            }
            _rowEdit_ValueChanged = new EventHandler(RowEdit_EditValueChanged);
            _baseRow.Properties.RowEdit.EditValueChanged += _rowEdit_ValueChanged;
            _baseRow.Properties.ReadOnly = _isPermanentReadOnly;
            _defaultRowColor = _baseRow.Appearance.BackColor;
            if (_parameter.HasErrorState)
            {
                SetErrorAppearance();
            }
        }
        #endregion

        #region Public Methods
        public override BaseRow GetBaseEditorRow()
        {
            return _baseRow;
        }

        #endregion

        #region IIndexDataObserver Implementation
        /// <summary>
        /// Runs on the calling thread without marshalling. A parameter value that is not among the
        /// literals leaves the row unchanged.
        /// </summary>
        public override void OnIndexValueChanged(string indexName, byte indexID, ushort objectID, object newValue)
        {
            _baseRow.Properties.RowEdit.EditValueChanged -= _rowEdit_ValueChanged;
            if (_mapBaseIndexValueToStringValue.ContainsKey(Convert.ToInt32(_parameter.Value)))
            {
                _parameter.DisplayErrorStateIfExisting = false;
                _baseRow.Properties.Value = _mapBaseIndexValueToStringValue[Convert.ToInt32(_parameter.Value)];
            }
            _baseRow.Properties.RowEdit.EditValueChanged += _rowEdit_ValueChanged;

        }
        #endregion

        #region Private Methods

        //EditorWrapper Methds
        protected override void SetDefaultValues()
        {
            _baseRow.Properties.RowEdit.EditValueChanged -= _rowEdit_ValueChanged;
            // Null clears the combo selection.
            _baseRow.Properties.Value = null;
            _baseRow.Properties.RowEdit.EditValueChanged += _rowEdit_ValueChanged;
        }

        protected override void Parameter_OnUnitSystemValueToggle(object sender, EventArgs e)
        {

        }

        void RowEdit_EditValueChanged(object sender, EventArgs e)
        {
            //Fix for redraw editors, on post editor causes all editors to recalulate there draw values. ( IsRowOnScreen() condition
            _baseRow.Grid.PostEditor();

            // Dropping the subscription around the write stops the parameter update from coming
            // back through OnIndexValueChanged.
            UnSubscribeIndex();
            // Code to prevent an endless loop where this event triggers the parameter 
            // to trigger the datapipe to the protocol handler to notify of new value which generates
            // a datapipe event (from the same property) which in turn triggers this event again
            _parameter.Value = _mapStringValToBaseIndexValue[_baseRow.Properties.Value.ToString()];
            SubscribeIndex();
            SignalDirtyAppearance();
            NotifyEditorValueDirty();
            if (IsMappedWithEditorRelation)
            {
                // Convert.ToBoolean on the stored integer gives false for 0 and true for any other
                // value.
                NotifyBooleanStateChange(new BooleanEditorEventArgs(_parameter, Convert.ToBoolean(_parameter.Value)));
            }

            if (IsExtraDisplayShown)
            {
                NotifyShowExtraDisplay();
            }
        }
        #endregion

        #region IDisposable Implementation
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_baseRow.Properties.RowEdit != null)
                {
                    // Removes the same delegate instance that the constructor added.
                    _baseRow.Properties.RowEdit.EditValueChanged -= _rowEdit_ValueChanged;
                }
            }
        }
        #endregion
    }
}
