/*
 * Binds a parameter to a radio-group row in a vertical grid. The constructor reads every radio
 * item's value as Int64, shows the parameter's value only when it matches one of them, and then
 * starts listening for user edits. A user pick is written back to the parameter with index
 * feedback paused, and the row is marked dirty. Values arriving from outside go to the UI thread
 * and are shown with the edit handler detached, so they are never treated as user edits.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.UIBuilder.Utilities;
using System;
using System.Windows.Forms;

namespace Dorrero.InsightII.UIBuilder.EditorWrappers
{
    /// <summary>
    /// Implement a parameter removed mapped to DevExpress XtraEditors.Repository.RepositoryItemRadioGroup
    /// </summary>
    internal class RadioGroupEditorRowWrapper: BaseEditRowWrapper
    {
        #region INSTANCE
        private  DevExpress.XtraVerticalGrid.Rows.BaseRow _baseRow;
        /// <summary>
        /// List all int values of context radio group items
        /// </summary>
        private List<Object> _listRadioGroupIntegerItems = new List<Object>();
        /// <summary>
        /// Kept in a field so every detach and reattach below uses this one delegate.
        /// </summary>
        private EventHandler _rowEdit_ValueChanged;
        #endregion

        #region CONSTRUCTORS
        public RadioGroupEditorRowWrapper(EditorRow editorRow, DataClient.ParamDefinition.Parameter parameter):
            base(parameter)
        {
            
            _baseRow = editorRow;
            _baseRow.Properties.Caption = BuildCaptionString();

            // The row's editor must be a RepositoryItemRadioGroup; otherwise radioGroup is null
            // and the loop throws.
            RepositoryItemRadioGroup radioGroup = _baseRow.Properties.RowEdit as RepositoryItemRadioGroup;
            foreach (DevExpress.XtraEditors.Controls.RadioGroupItem item in radioGroup.Items)
            {
                // Every item is boxed as Int64 because List.Contains compares boxed values with
                // Equals, so a boxed int 2 would not match a boxed long 2.
                _listRadioGroupIntegerItems.Add(Convert.ToInt64(item.Value)); 
            }

            if (parameter.Value != null)
            {
                Object value = Convert.ToInt64(parameter.Value);
                // A value with no matching item, such as 5 when the items are 0, 1 and 2, leaves
                // the row's current value as it was.
                if (_listRadioGroupIntegerItems.Contains(value))
                {
                    _baseRow.Properties.Value = value;
                }
            }
            // Subscribed only after the initial value is set, so loading the row does not count as
            // a user edit.
            this._rowEdit_ValueChanged = new EventHandler(this.RowEdit_EditValueChanged);
            this._baseRow.Properties.RowEdit.EditValueChanged += this._rowEdit_ValueChanged;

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
        public override void OnIndexValueChanged(string indexName, byte indexID, ushort objectID, Object newValue)
        {
            //This param is a radio group now so the new value sent by base will be an enumval, range the same as the int...
            if (UIBuilderConstants.SYNC_INVOKER != null && UIBuilderConstants.SYNC_INVOKER.InvokeRequired)
            {
                // BeginInvoke queues the update on the UI thread and returns at once; the return
                // stops the update from also running on the calling thread.
                UIBuilderConstants.SYNC_INVOKER.BeginInvoke(new MethodInvoker(() => ChnageValueIndex(indexName, indexID, indexID, newValue)), null);
                return;
            }
            ChnageValueIndex(indexName,indexID,indexID,newValue);
      }

        private void ChnageValueIndex(string indexName, byte indexID, ushort objectID, Object newValue)
        {
            if (_parameter.Value == null)
            {
                return;
            }

            // Converted to Int64 for the same boxed-type match as the items list.
            Object paramValue = Convert.ToInt64(_parameter.Value);
            if(_listRadioGroupIntegerItems.Contains(paramValue) == true && _baseRow.Properties.RowEdit != null)
            {
                // Detached so that setting the row value does not run RowEdit_EditValueChanged,
                // which would write the value back and mark the row dirty.
                _baseRow.Properties.RowEdit.EditValueChanged -= this._rowEdit_ValueChanged; 
                _parameter.DisplayErrorStateIfExisting = false;
                _baseRow.Properties.Value = paramValue;     //do not call UnSubscribeIndex() to prevent recursion due to the property change event of parameter object
                _baseRow.Properties.RowEdit.EditValueChanged += this._rowEdit_ValueChanged; 
            }
        }
        #endregion

        #region PROTECTED METHODS

        protected override void SetDefaultValues()
        {
            // The handler is detached for the same reason: clearing the row must not be taken as a
            // user choice.
            _baseRow.Properties.RowEdit.EditValueChanged -= this._rowEdit_ValueChanged; 
            _baseRow.Properties.Value = null;           //RepositoryItemRadioGroup doesn't have defautlt setting
            _baseRow.Properties.RowEdit.EditValueChanged += this._rowEdit_ValueChanged;
        }

        /// <summary>
        /// This is not be used
        /// </summary>
        protected override void Parameter_OnUnitSystemValueToggle(object sender, EventArgs e)
        {
            
        }

        private void RowEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Commits the editor's pending choice to the row, so the Properties.Value read below
            // holds the new selection.
            _baseRow.Grid.PostEditor();
            // Index feedback is paused while the parameter is written, so this change does not
            // come back through OnIndexValueChanged.
            UnSubscribeIndex();
            _parameter.Value = _baseRow.Properties.Value;
            SubscribeIndex();
            SignalDirtyAppearance();
            base.NotifyEditorValueDirty();
            if (this.IsMappedWithEditorRelation == true)
            {
                // Convert.ToBoolean maps 0 to false and any other number to true, so picking the
                // item with value 1 reports true.
                base.NotifyBooleanStateChange(new BooleanEditorEventArgs(_parameter, Convert.ToBoolean(_parameter.Value)));
            }
            if (IsExtraDisplayShown == true)
            {
                base.NotifyShowExtraDisplay();
            }
        }
        #endregion

        #region IDisposable Members

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing == true)
            {
                // Skips detaching when the row no longer has an editor.
                if (_baseRow.Properties.RowEdit != null)
                {
                    this._baseRow.Properties.RowEdit.EditValueChanged -= this._rowEdit_ValueChanged; 
                }
            }
        }
        #endregion IDisposable Members

    }
}
