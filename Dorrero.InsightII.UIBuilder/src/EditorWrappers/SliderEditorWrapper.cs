using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.UIBuilder.Utilities;
using System;

namespace Dorrero.InsightII.UIBuilder.EditorWrappers
{
    /// <summary>
    /// Binary type values (values with no units, e.g. Index ids) were originally required to always range from 0 to 255, 
    /// which removes the need for additional scaling.
    /// However, with the introduction of the ability to allow the user to change the lengths,
    /// Slider editor controls will be used to display and edit binary type values that have lengths greater than 1.
    /// These will be handled as per all other value types.
    /// ------------
    /// Implement a parameter removed mapped to Devexpress RepositoryItemZoomTrackBar
    /// </summary>
    internal class SliderEditorWrapper : BaseEditRowWrapper
    {
        #region INSTANCE
        /// <summary>
        /// Slider positions are integers. Decimal places are kept by scaling by ten to the power of
        /// the decimal count, and any additional factor by dividing.
        /// </summary>
        private BaseRow _baseRow;
        private RepositoryItemZoomTrackBar _repItemZoomTrackBar;
        private int _sliderMin, _sliderMax;
        private float? _additionalScalingFactor;
        /// <summary>
        /// The number of decimal places, which scales the slider when not 0; default is 0
        /// Not using GlobalSettings.SCALE to prevent global effect
        /// </summary>
        private int _decimalPlaces = 0;
        private EventHandler _rowEdit_ValueChanged;
        #endregion

        #region CONSTRUCTORS
        public SliderEditorWrapper(EditorRow editorRow, DataClient.ParamDefinition.Parameter parameter) :
            base(parameter)
        {
            _baseRow = editorRow;
            _repItemZoomTrackBar = editorRow.Properties.RowEdit as RepositoryItemZoomTrackBar;
            //Set tooltip to always display unit system values
            _repItemZoomTrackBar.ShowValueToolTip = true;
            _repItemZoomTrackBar.BeforeShowValueToolTip += RepItemZoomTrackBar_BeforeShowValueToolTip; 
            float tmpMin, tmpMax;
            bool sliderWithAdditionalScalingFactor = IntegerParameterUtility.GetFloatRange(parameter, out tmpMin, out tmpMax, out this._additionalScalingFactor);
            _sliderMin = Convert.ToInt32(tmpMin);
            _sliderMax = Convert.ToInt32(tmpMax);

            //Although _decimalPlaces has no effect to Dorrero products so far, following this trend
            if (_parameter.NumberOfDecimalPlaces != null)
            {
                _decimalPlaces = (int)_parameter.NumberOfDecimalPlaces;
                // Decimal places widen the integer range. For example, 0..5 at two decimals
                // becomes 0..500.
                _sliderMin = Convert.ToInt32(tmpMin * Math.Pow(10, (int)_parameter.NumberOfDecimalPlaces));
                _sliderMax = Convert.ToInt32(tmpMax * Math.Pow(10, (int)_parameter.NumberOfDecimalPlaces));
            }

            if (sliderWithAdditionalScalingFactor == true)
            {   //Additional scaling factor exists so must divide by the factor first.
                // When a scaling factor exists, the decimal-scaled limits are divided by the factor,
                // matching how the value is converted.
                float scaledMin = (float)(tmpMin * Math.Pow(10, _decimalPlaces)) / ((float)_additionalScalingFactor);  //this will be converted to unit system value
                float scaledMax = (float)(tmpMax * Math.Pow(10, _decimalPlaces)) / ((float)_additionalScalingFactor);
                _sliderMin = Convert.ToInt32(scaledMin);
                _sliderMax = Convert.ToInt32(scaledMax);
            }
            // Minimum is first reset to 0 so the new maximum is not rejected against a stale
            // minimum before the real minimum is set.
            _repItemZoomTrackBar.Minimum = 0;
            _repItemZoomTrackBar.Maximum = _sliderMax;
            _repItemZoomTrackBar.Minimum = _sliderMin;
            _repItemZoomTrackBar.SmallChange = 1;

            if (_parameter.Value != null)
            {
                float tmpValue = Convert.ToSingle(_parameter.Value);
                if (_decimalPlaces != 0)
                {
                    // The value is converted the same way as the limits. 1.25 at two decimals
                    // becomes position 125, and it is then divided by any factor.
                    tmpValue = (float)(tmpValue * (Math.Pow(10, _decimalPlaces)));
                }
                if (sliderWithAdditionalScalingFactor == true)
                {
                    tmpValue = tmpValue / (float)_additionalScalingFactor;
                }
                // Convert.ToInt32 rounds the scaled value half to even before it becomes the
                // slider position.
                _baseRow.Properties.Value = Convert.ToInt32(tmpValue);
            }

            _baseRow.Properties.Caption = this.BuildCaptionString();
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

        /// <summary>
        /// The value of the param change externally from value reading from the device.
        /// This routine is invoked by the top node of of TreeBuilder in response to index
        /// feedback. Subclass should handle this to change display value
        /// </summary>
        /// <param name="indexName"></param>
        /// <param name="indexID"></param>
        /// <param name="newValue"></param>
        public override void OnIndexValueChanged(string indexName, byte indexID, ushort objectID, Object newValue)
        {
            this._baseRow.Properties.RowEdit.EditValueChanged -= this._rowEdit_ValueChanged;

            if (_parameter.Value != null)
            {
                float tmpValue = Convert.ToSingle(_parameter.Value);
                if (_decimalPlaces != 0)
                {
                    tmpValue = (float)(tmpValue * (Math.Pow(10, _decimalPlaces)));
                }
                if (_additionalScalingFactor != null)
                {
                    tmpValue = tmpValue / (float)_additionalScalingFactor;
                }
                _parameter.DisplayErrorStateIfExisting = false;
                _baseRow.Properties.Value = Convert.ToInt32(tmpValue);
            }

            this._baseRow.Properties.RowEdit.EditValueChanged += this._rowEdit_ValueChanged;
        }
        #endregion

        #region PROTECTED METHODS
        protected override void SetDefaultValues()
        {
            //slider control doesn't have default values
            this._baseRow.Properties.RowEdit.EditValueChanged -= this._rowEdit_ValueChanged;
            // The default is the lowest position, since a track bar cannot show "no value". The
            // handler is detached, so the parameter is not written.
            this._baseRow.Properties.Value = _sliderMin;
            this._baseRow.Properties.RowEdit.EditValueChanged += this._rowEdit_ValueChanged;
        }

        /// <summary>
        /// Essentially this is where the value of the row editor is updated. However, the value may not containt the proper units.
        /// Call ReloadEditorValue() to reload value of the row editor from the param object (In cases where the value of the row 
        /// was already updated by the user previously and the user wants to toggle between units). 
        /// </summary>
        protected override void Parameter_OnUnitSystemValueToggle(object sender, EventArgs e)
        {
            this._baseRow.Properties.Caption = this.BuildCaptionString();
            this._baseRow.Properties.RowEdit.EditValueChanged -= this._rowEdit_ValueChanged;
            float tmpMin, tmpMax;
            bool sliderWithAdditionalScalingFactor = IntegerParameterUtility.GetFloatRange(_parameter, out tmpMin, out tmpMax, out _additionalScalingFactor);
            _sliderMin = Convert.ToInt32(tmpMin);
            _sliderMax = Convert.ToInt32(tmpMax);

            if (_parameter.NumberOfDecimalPlaces != null)
            {
                _decimalPlaces = (int)_parameter.NumberOfDecimalPlaces;
                _sliderMin = Convert.ToInt32(tmpMin * Math.Pow(10, (int)_parameter.NumberOfDecimalPlaces));
                _sliderMax = Convert.ToInt32(tmpMax * Math.Pow(10, (int)_parameter.NumberOfDecimalPlaces));
            }

            if (sliderWithAdditionalScalingFactor == true)
            {   //Additional scaling factor exists so must divide by the factor first.
                float scaledMin = (float)(tmpMin * Math.Pow(10, _decimalPlaces)) / ((float)_additionalScalingFactor);  //this will be converted to unit system value
                float scaledMax = (float)(tmpMax * Math.Pow(10, _decimalPlaces)) / ((float)_additionalScalingFactor);
                _sliderMin = Convert.ToInt32(scaledMin);
                _sliderMax = Convert.ToInt32(scaledMax);
            }
            _repItemZoomTrackBar.Minimum = 0;
            _repItemZoomTrackBar.Maximum = _sliderMax;
            _repItemZoomTrackBar.Minimum = _sliderMin;
            _repItemZoomTrackBar.SmallChange = 1;

            if (_parameter.Value != null)
            {
                float tmpValue = Convert.ToSingle(_parameter.Value);
                if (_decimalPlaces != 0)
                {
                    tmpValue = (float)(tmpValue * (Math.Pow(10, _decimalPlaces)));
                }
                if (sliderWithAdditionalScalingFactor == true)
                {
                    tmpValue = tmpValue / (float)_additionalScalingFactor;
                }
                _baseRow.Properties.Value = Convert.ToInt32(tmpValue);
            }
            // The grid is refreshed so the row repaints with the new range and value.
            this._baseRow.Grid.Refresh();
            this._baseRow.Properties.RowEdit.EditValueChanged += this._rowEdit_ValueChanged;
        }
        #endregion

        #region PRIVATE METHODS
        private void RepItemZoomTrackBar_BeforeShowValueToolTip(object sender, TrackBarValueToolTipEventArgs e)
        {
            if (this._parameter.Value != null)
            {
                // The tooltip shows the parameter's stored value rather than the raw slider
                // position, so scaled units read correctly.
                e.ShowArgs.ToolTip = this._parameter.Value.ToString();
            }
        }
        private void RowEdit_EditValueChanged(object sender, EventArgs e)
        {
            this._baseRow.Grid.PostEditor();
            UnSubscribeIndex();

            Object tmp = this._baseRow.Properties.Value;
            if (_decimalPlaces != 0)
            {
                // This reverses the decimal scaling first and then reapplies the factor, undoing
                // the load steps in reverse order. Position 125 at two decimals stores 1.25.
                tmp = (Convert.ToSingle(tmp) * Math.Pow(10, (-1) * _decimalPlaces));
            }
            if (_additionalScalingFactor != null)
            {
                tmp = Convert.ToSingle(tmp) * (float)_additionalScalingFactor;
            }

            this._parameter.Value = tmp;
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
                if (_baseRow.Properties.RowEdit != null)
                {
                    this._baseRow.Properties.RowEdit.EditValueChanged -= this._rowEdit_ValueChanged;
                }

                // The tooltip handler is also detached so the repository item holds no reference
                // to this wrapper after disposal.
                _repItemZoomTrackBar.BeforeShowValueToolTip -= RepItemZoomTrackBar_BeforeShowValueToolTip; 
            }
        }
        #endregion
    }
}
