/*
 * Binds a boolean parameter to a check-box row in the vertical grid, in both directions. Index
 * changes arrive in OnIndexValueChanged, are marshalled to the UI thread when needed, and are
 * copied into the row while its change handler is detached, so no edit event fires. User edits go
 * the other way: the handler posts the editor and writes the new checked state into the parameter
 * while the index subscription is dropped. It then raises the dirty, boolean-state and
 * extra-display notifications defined in the base class.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.UIBuilder.Utilities;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Dorrero.InsightII.UIBuilder.EditorWrappers
{
    class CheckEditRowWrapper : BaseEditRowWrapper
    {
        #region Private Members
        private EditorRow _baseRow;
        /// <summary>
        /// Kept as a field so the same delegate instance can be removed and added again; a new
        /// delegate would not unsubscribe.
        /// </summary>
        EventHandler _rowEdit_ValueChanged;
        #endregion

        #region Constructor
        public CheckEditRowWrapper(DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow, Parameter parameter)
            : base(parameter)
        {
            _baseRow = editorRow;
            _baseRow.Properties.Caption = BuildCaptionString();
            // A null parameter value leaves the row's initial value untouched; otherwise
            // Convert.ToBoolean maps, for example, 1 to true and 0 to false.
            if (parameter.Value != null)
            {
                _baseRow.Properties.Value = Convert.ToBoolean(parameter.Value);
            }
            _rowEdit_ValueChanged = new EventHandler(RowEdit_EditValueChanged);
            _baseRow.Properties.RowEdit.EditValueChanged += _rowEdit_ValueChanged;
            // Rows for dynamic or read-only indices start read-only.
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
        public override void OnIndexValueChanged(string indexName, byte indexID, ushort objectID, object newValue)
        {
            // When SYNC_INVOKER exists and the call is off its thread, the update is queued with
            // BeginInvoke and this method returns without waiting.
            if (UIBuilderConstants.SYNC_INVOKER != null && UIBuilderConstants.SYNC_INVOKER.InvokeRequired)
            {
                UIBuilderConstants.SYNC_INVOKER.BeginInvoke(new MethodInvoker(() => { ChnageValueIndex(indexName,indexID,indexID,newValue); }), null);
            }
            else
            {
                ChnageValueIndex(indexName, indexID, indexID, newValue);
            }
        }
        #endregion
        #region Private Methods
        private void ChnageValueIndex(string indexName, byte indexID, ushort objectID, object newValue)
        {
            if (_baseRow.Properties.RowEdit != null)
            {
                // Detaching first stops this programmatic write from being treated as a user edit.
                _baseRow.Properties.RowEdit.EditValueChanged -= _rowEdit_ValueChanged;
                _parameter.DisplayErrorStateIfExisting = false;
                // Takes the value from _parameter.Value rather than from the newValue argument.
                _baseRow.Properties.Value = Convert.ToBoolean(_parameter.Value);
                _baseRow.Properties.RowEdit.EditValueChanged += _rowEdit_ValueChanged;
            }
        }

        protected override void Parameter_OnUnitSystemValueToggle(object sender, EventArgs e)
        {
        }

        protected override void SetDefaultValues()
        {
            // Same detach, write and reattach pattern as the index update, here setting the
            // unchecked state.
            _baseRow.Properties.RowEdit.EditValueChanged -= _rowEdit_ValueChanged;
            _baseRow.Properties.Value = false;
            _baseRow.Properties.RowEdit.EditValueChanged += _rowEdit_ValueChanged;
        }

        void RowEdit_EditValueChanged(object sender, EventArgs e)
        {
            //Fix for redraw editors, on post editor causes all editors to recalulate there draw values. ( IsRowOnScreen() condition
            _baseRow.Grid.PostEditor();

            // Dropping the subscription before writing the parameter stops the write from coming
            // back through OnIndexValueChanged and firing this handler again.
            UnSubscribeIndex();
            // Reads the checked state from the CheckEdit that raised the event, not from the row's
            // Properties.Value.
            var newVal = ((CheckEdit)(sender)).Checked;
            //Code to prevent an endless loop where this event triggers the parameter 
            //to trigger the datapipe to the protocol handler to notify of new value whici generates 
            // a datapipe event(from the same property) which in
            //turn triggers this event again
            _parameter.Value = newVal;
            SubscribeIndex();
            SignalDirtyAppearance();
            // Runs after the parameter has been written and resubscribed, so listeners see the new
            // value.
            NotifyEditorValueDirty();
            if (IsMappedWithEditorRelation)
            {
                NotifyBooleanStateChange(new BooleanEditorEventArgs(_parameter, newVal));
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
