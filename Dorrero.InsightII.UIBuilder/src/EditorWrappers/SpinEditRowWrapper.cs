using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.UIBuilder.Utilities;
using System;

namespace Dorrero.InsightII.UIBuilder.EditorWrappers
{
    /// <summary>
    /// Implement a parameter removed mapped to Devexpress RepositoryItemSpinEdit
    /// </summary>
    /// 
    internal class SpinEditRowWrapper : BaseEditRowWrapper
    {
        #region INSTANCE
        /// <summary>
        /// Spin limits are held in unit-system values, that is, already divided by any additional
        /// scaling factor.
        /// </summary>
        private  DevExpress.XtraVerticalGrid.Rows.BaseRow _baseRow;
        private RepositoryItemSpinEdit _repItemSpinEdit;
        private int _spinEditMin, _spinEditMax;
        private float? _additionalScalingFactor;
        private EventHandler _rowEdit_ValueChanged;
        #endregion

        #region CONSTRUCTORS
        public SpinEditRowWrapper(EditorRow editorRow, DataClient.ParamDefinition.Parameter parameter):
            base(parameter)
        {
            this._baseRow = editorRow;
            _repItemSpinEdit = editorRow.Properties.RowEdit as RepositoryItemSpinEdit;
            long spinMin = 0, spinMax = 0;
            if (IntegerParameterUtility.GetIntegerRangeForSlider(parameter, out spinMin, out spinMax, out _additionalScalingFactor) == true)
            {   //Additional scaling factor exists so divide by the factor first.
                // Raw limits are divided by the factor so the spinner works in display units. For
                // example, 0..1000 with a factor of 10 gives 0..100.
                float scaledMin = ((float)spinMin) / ((float)_additionalScalingFactor);  //this will be converted to unit system value
                float scaledMax = ((float)spinMax) / ((float)_additionalScalingFactor);
                // Convert.ToInt32 rounds half to even, so a limit of 12.5 becomes 12.
                _spinEditMin = Convert.ToInt32(scaledMin);
                _spinEditMax = Convert.ToInt32(scaledMax);
            }
            else
            {
                _spinEditMin = Convert.ToInt32(spinMin);
                _spinEditMax = Convert.ToInt32(spinMax);
            }
            // Max is set before Min. Depending on how the repository item clamps, the reverse
            // order can reject a new min above the old max.
            _repItemSpinEdit.MaxValue = _spinEditMax;
            _repItemSpinEdit.MinValue = _spinEditMin;

            _baseRow.Properties.Caption = BuildCaptionString();

            if (parameter.Value != null)
            {
                if (_additionalScalingFactor != null)
                {
                    // The stored value is divided by the factor for display. A stored 250 with a
                    // factor of 10 shows as 25.
                    this._baseRow.Properties.Value = Convert.ToInt32(Convert.ToSingle(parameter.Value) / (float)_additionalScalingFactor);
                }
                else
                {
                    this._baseRow.Properties.Value = Convert.ToInt32(parameter.Value);
                }
            }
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
            return this._baseRow;
        }
        public override void OnIndexValueChanged(string indexName, byte indexID, ushort objectID, Object newValue)
        {
            // The handler is detached so refreshing from the device does not echo the value back
            // as a user edit.
            this._baseRow.Properties.RowEdit.EditValueChanged -= this._rowEdit_ValueChanged;

            if (_parameter.Value != null)
            {
                if (_additionalScalingFactor != null)
                {
                    this._baseRow.Properties.Value = Convert.ToInt32(Convert.ToSingle(_parameter.Value) / (float)_additionalScalingFactor);
                }
                else
                {
                    this._baseRow.Properties.Value = Convert.ToInt32(_parameter.Value);
                }
                _parameter.DisplayErrorStateIfExisting = false;
            }   
            this._baseRow.Properties.RowEdit.EditValueChanged += this._rowEdit_ValueChanged;
        }
        #endregion

        #region PROTECTED METHODS

        protected override void SetDefaultValues()
        {
            this._baseRow.Properties.RowEdit.EditValueChanged -= this._rowEdit_ValueChanged;
            //spin edit doesn't have default value, clear the value of the editorrow
            this._baseRow.Properties.Value = null;
            this._baseRow.Properties.RowEdit.EditValueChanged += this._rowEdit_ValueChanged;
        }

        /// <summary>
        /// Essentially this is where the value of the row editor is updated. However, the value may not containt the proper units.
        /// Call ReloadEditorValue() to reload value of the row editor from the param object (In cases where the value of the row 
        /// was already updated by the user previously and the user wants to toggle between units). 
        /// </summary>
        protected override void Parameter_OnUnitSystemValueToggle(object sender, EventArgs e)
        {
            this._baseRow.Properties.Caption = BuildCaptionString();
            this._baseRow.Properties.RowEdit.EditValueChanged -= this._rowEdit_ValueChanged;
            long spinMin = 0, spinMax = 0;
            if(IntegerParameterUtility.GetIntegerRangeForSlider(_parameter, out spinMin, out spinMax, out this._additionalScalingFactor) == true)
            {   //Additional scaling factor exists so divide by the factor first.
                 float scaledMin = ((float)spinMin) / ((float)_additionalScalingFactor);  //this will be converted to unit system value
                float scaledMax = ((float)spinMax) / ((float)_additionalScalingFactor);
                _spinEditMin = Convert.ToInt32(scaledMin);
                _spinEditMax = Convert.ToInt32(scaledMax);                
            }
            else
            {
                _spinEditMin = Convert.ToInt32(spinMin);
                _spinEditMax = Convert.ToInt32(spinMax);
            }
            _repItemSpinEdit.MaxValue = _spinEditMax;
            _repItemSpinEdit.MinValue = _spinEditMin;

            // As in the constructor and OnIndexValueChanged, this reload divides by the
            // scaling factor. With a null value, Convert.ToInt32 gives 0.
            if (_additionalScalingFactor != null)
            {
                this._baseRow.Properties.Value = Convert.ToInt32(Convert.ToSingle(this._parameter.Value) / (float)_additionalScalingFactor);
            }
            else
            {
                this._baseRow.Properties.Value = Convert.ToInt32(this._parameter.Value);
            }
            this._baseRow.Properties.RowEdit.EditValueChanged += this._rowEdit_ValueChanged;
        }
        #endregion

        #region PRIVATE METHODS
        private void RowEdit_EditValueChanged(object sender, EventArgs e)
        {
            // The spinner's pending value is committed to the row before it is read.
            this._baseRow.Grid.PostEditor();
            UnSubscribeIndex();
            if (_additionalScalingFactor != null)
            {
                // The display value is multiplied back by the factor, the inverse of the division
                // used on load. A spin of 25 with a factor of 10 stores 250.0 as a nullable float.
                this._parameter.Value = Convert.ToSingle(_baseRow.Properties.Value) * _additionalScalingFactor;
            }
            else
            {
                this._parameter.Value = this._baseRow.Properties.Value;
            }

            SignalDirtyAppearance();
            SubscribeIndex();
            base.NotifyEditorValueDirty();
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
                if(_baseRow.Properties.RowEdit != null)
                {
                    this._baseRow.Properties.RowEdit.EditValueChanged -= this._rowEdit_ValueChanged; 
                }
            }
        }
        #endregion IDisposable Members
    }
}
