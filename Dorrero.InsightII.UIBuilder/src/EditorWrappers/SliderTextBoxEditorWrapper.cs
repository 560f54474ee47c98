/*
 * Connects one parameter to a grid row holding a zoom track bar and a text box, and keeps both
 * editors and the parameter value in step. The slider holds only integers, so parameter values are
 * multiplied by ten to the number of decimal places and divided by any extra scaling factor on the
 * way in, and the reverse is applied when the slider moves. Typed text is range-checked against
 * the unscaled limits before it is written. Programmatic slider changes are bracketed by detaching
 * and reattaching the stored value-changed handler, and parameter writes by UnSubscribeIndex and
 * SubscribeIndex, so edits do not echo back as new events.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.InsightII.UIBuilder.RepositoryItems;
using Dorrero.InsightII.UIBuilder.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;


namespace Dorrero.InsightII.UIBuilder.EditorWrappers
{
    internal class SliderTextBoxEditorWrapper : BaseEditRowWrapper
    {
        MultiEditorRow _multiEditorRow;
        RepositoryItemZoomTrackBar _repItemZoomTrackBarEdit;
        RepositoryItemTextEdit _repItemTextEdit;
        MultiEditorRowProperties _multiEditorPropTrackBar;
        MultiEditorRowProperties _multiEditorPropText;
        /// <summary>
        /// Parameter limits in parameter units, used for the text range check; the slider limits
        /// are derived from them.
        /// </summary>
        float _intParameterMinForText, _intParameterMaxForText;
        /// <summary>
        /// Slider limits in scaled integer units. For example, limits of 0 to 12.5 with one decimal
        /// place give 0 to 125, and an extra factor of 5 turns that into 0 to 25.
        /// </summary>
        int _sliderMin, _sliderMax;
        int _decimalPlaces;
        /// <summary>
        /// Null when no extra scaling factor applies; otherwise slider units are divided by it
        /// going in and multiplied by it coming out.
        /// </summary>
        float? _additionalScalingFactor;
        bool _isTextBoxReadOnly;
        /// <summary>
        /// Kept as one delegate instance so the same handler can be detached and reattached around
        /// programmatic slider changes.
        /// </summary>
        private EventHandler _rowEdit_ValueChanged;

        public SliderTextBoxEditorWrapper(MultiEditorRow multiEditorRow, Dorrero.InsightII.DataClient.ParamDefinition.Parameter parameter, bool isTextBoxReadOnly)
            : base(parameter)
        {
            multiEditorRow.SeparatorKind = SeparatorKind.String;  // remove tail bar from multieditor row
            multiEditorRow.SeparatorString = string.Empty;      // removes tail bar from the row completely
            _multiEditorRow = multiEditorRow;
            _isTextBoxReadOnly = isTextBoxReadOnly;
            ConstructEditors();

            // SetWidth and SetCellWidth are non-public on MultiEditorRowProperties and are reached
            // through reflection; if either lookup returns null, the following Invoke throws.
            MethodInfo setWidthMethod = typeof(MultiEditorRowProperties).GetMethod("SetWidth", BindingFlags.NonPublic | BindingFlags.Instance);

            // if the caption is empty, set width to zero and edit row (the text box) will take whole available cell space. (for show positions it needs to look like this...)
            if (string.IsNullOrEmpty(_multiEditorPropText.Caption))
            {
                // ConstructEditors sets this caption to an empty string, so with the shown code
                // this branch runs and the text box gets no caption column.
                setWidthMethod.Invoke(_multiEditorPropText, new object[] { 0 });
            }

            // the text box gets an eighth of the combined cell width
            int width = (_multiEditorPropTrackBar.CellWidth + _multiEditorPropText.CellWidth) / 8; 
            // For example, cell widths of 300 and 100 give the text box 50.
            MethodInfo setCellWidthMethod = typeof(MultiEditorRowProperties).GetMethod("SetCellWidth", BindingFlags.NonPublic | BindingFlags.Instance);
            setCellWidthMethod.Invoke(_multiEditorPropText, new object[] { width });

            // Records the row's starting back color in the base-class field before any error
            // styling is applied in the next step.
            _defaultRowColor = multiEditorRow.Appearance.BackColor;
            
            if (_parameter.HasErrorState)
            {
                SetErrorAppearance();
            }

        }

        public override bool IsReadOnly
        {
            get
            {
                return base.IsReadOnly;
            }
            set
            {
                // When the wrapper is permanently read-only, the setter changes nothing, so the
                // editors keep the state set in ConstructEditors.
                if (!_isPermanentReadOnly)
                {
                    foreach (MultiEditorRowProperties item in _multiEditorRow.PropertiesCollection)
                    {
                        item.RowEdit.ReadOnly = value;
                    }
                    // The text box stays read-only if the row is, or if it was built read-only,
                    // even when the slider becomes editable.
                    _multiEditorPropText.RowEdit.ReadOnly = value || _isTextBoxReadOnly || _isPermanentReadOnly;
                }
            }
        }

        public override BaseRow GetBaseEditorRow()
        {
            return _multiEditorRow;
        }

        /// <summary>
        /// The arguments are not used; both editors are reloaded from the parameter's current
        /// value.
        /// </summary>
        public override void OnIndexValueChanged(string indexName, byte indexID, ushort objectID, object newValue)
        {
            // Detached so that setting the slider below does not run the slider handler and write
            // the same value back to the parameter.
            this._repItemZoomTrackBarEdit.EditValueChanged -= _rowEdit_ValueChanged;
            object value = _parameter.Value;
            // Here the scaled value is divided by the factor before any rounding. With one decimal
            // place and factor 5, a value of 7.3 gives 73 / 5 = 14.6, which Convert.ToInt32 rounds
            // to 15.
            if (_decimalPlaces != 0)
            {
                value = Convert.ToSingle(_parameter.Value) * Math.Pow(10, _decimalPlaces);
            }
            if (_additionalScalingFactor.HasValue)
            {
                _multiEditorPropTrackBar.Value = Convert.ToInt32(Convert.ToSingle(value) / _additionalScalingFactor.Value);
            }
            else
            {
                _multiEditorPropTrackBar.Value = Convert.ToInt32(value);
            }
            // The text box shows the unscaled parameter value, not the slider integer.
            _multiEditorPropText.Value = _parameter.Value;
            _parameter.DisplayErrorStateIfExisting = false;
            this._repItemZoomTrackBarEdit.EditValueChanged += _rowEdit_ValueChanged; ;
        }

        protected override void SetDefaultValues()
        {
            // Detaching keeps the reset to the minimum from being written to the parameter; the
            // text box is cleared rather than set to a number.
            this._repItemZoomTrackBarEdit.EditValueChanged -= _rowEdit_ValueChanged;
            _multiEditorPropTrackBar.Value = _sliderMin;
            _multiEditorPropText.Value = string.Empty;
            this._repItemZoomTrackBarEdit.EditValueChanged += _rowEdit_ValueChanged; ;
        }

        /// <summary>
        /// The unit system changed, so the caption, limits and positions are recomputed with the
        /// same steps as ConstructEditors.
        /// </summary>
        protected override void Parameter_OnUnitSystemValueToggle(object sender, EventArgs e)
        {
            _multiEditorPropTrackBar.Caption = BuildCaptionString();

            // remove the event handler to add back after panel redraws itself.
            this._repItemZoomTrackBarEdit.EditValueChanged -= _rowEdit_ValueChanged;
            bool hasAdditionalScalingFactor = IntegerParameterUtility.GetFloatRange(_parameter, out _intParameterMinForText, out _intParameterMaxForText, out _additionalScalingFactor);
            _sliderMin = Convert.ToInt32(_intParameterMinForText);
            _sliderMax = Convert.ToInt32(_intParameterMaxForText);

            if (_parameter.NumberOfDecimalPlaces.HasValue)
            {
                _decimalPlaces = _parameter.NumberOfDecimalPlaces.Value;
                _sliderMin = Convert.ToInt32(_intParameterMinForText * Math.Pow(10, _parameter.NumberOfDecimalPlaces.Value));
                _sliderMax = Convert.ToInt32(_intParameterMaxForText * Math.Pow(10, _parameter.NumberOfDecimalPlaces.Value));
            }

            if (hasAdditionalScalingFactor)
            {
                float virtualMinValue = _sliderMin / _additionalScalingFactor.Value;
                float virtualMaxValue = _sliderMax / _additionalScalingFactor.Value;
                _sliderMin = Convert.ToInt32(virtualMinValue);
                _sliderMax = Convert.ToInt32(virtualMaxValue);
            }
            // Minimum drops to 0 before Maximum is set, so the new maximum is not applied against
            // a stale minimum from the previous range; the real minimum follows.
            _repItemZoomTrackBarEdit.Minimum = 0;
            _repItemZoomTrackBarEdit.Maximum = _sliderMax;
            _repItemZoomTrackBarEdit.Minimum = _sliderMin;
            _repItemZoomTrackBarEdit.SmallChange = 1;

            if (_parameter.Value != null)
            {
                float sValue = Convert.ToSingle(_parameter.Value);
                //floats refuse to go into track bar with decimal places.
                if (_decimalPlaces != 0)
                {
                    sValue = (float)(sValue * Math.Pow(10, _decimalPlaces));
                }
                if (hasAdditionalScalingFactor)
                {
                    sValue = Convert.ToInt32(sValue) / _additionalScalingFactor.Value;
                }

                _multiEditorPropTrackBar.Value = Convert.ToInt32(sValue);

                _multiEditorPropText.Value = _parameter.Value;
            }

            // The grid is refreshed before the handler is reattached, so the redraw cannot raise a
            // slider change that writes back.
            _multiEditorRow.Grid.Refresh();
            this._repItemZoomTrackBarEdit.EditValueChanged += _rowEdit_ValueChanged;
        }

        /// <summary>
        /// Builds both repository items, derives the slider range, loads the current value, and
        /// adds the track bar and then the text box to the row. The handler is attached last, so
        /// none of this setup writes to the parameter.
        /// </summary>
        private void ConstructEditors()
        {
            // create and call track bar
            _repItemZoomTrackBarEdit = new CustomRepositoryItemZoomTrackBar();
            _repItemZoomTrackBarEdit.ShowValueToolTip = true;
            // The tooltip shows the parameter value in its own units rather than the slider's
            // scaled integer.
            _repItemZoomTrackBarEdit.BeforeShowValueToolTip += RepItemZoomTrackBarEdit_BeforeShowValueToolTip;
            _repItemTextEdit = new RepositoryItemTextEdit();
            // Returns whether an extra factor applies, and fills the text limits and the factor
            // through out parameters.
            bool hasAdditionalScalingFactor = IntegerParameterUtility.GetFloatRange(_parameter, out _intParameterMinForText, out _intParameterMaxForText, out _additionalScalingFactor);

            _sliderMin = Convert.ToInt32(_intParameterMinForText);
            _sliderMax = Convert.ToInt32(_intParameterMaxForText);

            // Decimal places are moved into the integer part; for example, two places turn a limit
            // of 1.25 into 125.
            if (_parameter.NumberOfDecimalPlaces.HasValue)
            {
                _decimalPlaces = _parameter.NumberOfDecimalPlaces.Value;
                _sliderMin = Convert.ToInt32(_intParameterMinForText * Math.Pow(10, _parameter.NumberOfDecimalPlaces.Value));
                _sliderMax = Convert.ToInt32(_intParameterMaxForText * Math.Pow(10, _parameter.NumberOfDecimalPlaces.Value));
            }

            // The division is done in float, and Convert.ToInt32 then rounds to the nearest
            // integer, with halves going to the even neighbour.
            if (hasAdditionalScalingFactor)
            {
                float virtualMinValue = _sliderMin / _additionalScalingFactor.Value;
                float virtualMaxValue = _sliderMax / _additionalScalingFactor.Value;
                _sliderMin = Convert.ToInt32(virtualMinValue);
                _sliderMax = Convert.ToInt32(virtualMaxValue);
            }
            _repItemZoomTrackBarEdit.Minimum = 0;
            _repItemZoomTrackBarEdit.Maximum = _sliderMax;
            _repItemZoomTrackBarEdit.Minimum = _sliderMin;
            _repItemZoomTrackBarEdit.SmallChange = 1;

            // create and calls the text edit
            _repItemTextEdit = new RepositoryItemTextEdit();
            // Pressing Enter runs the Validating handler below, not only leaving the editor.
            _repItemTextEdit.ValidateOnEnterKey = true;
            _repItemTextEdit.NullValuePromptShowForEmptyValue = true;

            _multiEditorPropTrackBar = new MultiEditorRowProperties();
            _multiEditorPropTrackBar.Caption = BuildCaptionString();
            _multiEditorPropTrackBar.RowEdit = this._repItemZoomTrackBarEdit;
            // The slider starts read-only only when the wrapper is permanently read-only.
            _multiEditorPropTrackBar.ReadOnly = _isPermanentReadOnly;

            _multiEditorPropText = new MultiEditorRowProperties();
            _multiEditorPropText.Caption = string.Empty;
            _multiEditorPropText.RowEdit = this._repItemTextEdit;
            this._repItemTextEdit.Validating += TextEditRepItem_Validating;

            // if there's a value to display
            if (_parameter.Value != null)
            {
                float sValue = Convert.ToSingle(_parameter.Value);
                if (_decimalPlaces != 0)
                {
                    sValue = (float)(sValue * Math.Pow(10, _decimalPlaces));
                }
                //floats refuse to go into track bar with decimal places.
                if (hasAdditionalScalingFactor)
                {
                    // Unlike OnIndexValueChanged, the scaled value is rounded to an integer before
                    // the division and rounded again after it.
                    sValue = Convert.ToInt32(sValue) / _additionalScalingFactor.Value;
                }
                _multiEditorPropTrackBar.Value = Convert.ToInt32(sValue);

                _multiEditorPropText.Value = _parameter.Value;
            }
            _multiEditorPropText.ReadOnly = _isTextBoxReadOnly || _isPermanentReadOnly;

            // add the i/o controls to the row
            _multiEditorRow.PropertiesCollection.AddRange(new MultiEditorRowProperties[] { _multiEditorPropTrackBar, _multiEditorPropText });

            _rowEdit_ValueChanged = new EventHandler(RepItemZoomTrackBarEdit_EditValueChanged);
            // set the edit_change event
            this._repItemZoomTrackBarEdit.EditValueChanged += _rowEdit_ValueChanged; ;
        }

        /// <summary>
        /// Runs before the slider's value tooltip appears; with a null parameter value, the tooltip
        /// text is left as the control supplies it.
        /// </summary>
        void RepItemZoomTrackBarEdit_BeforeShowValueToolTip(object sender, TrackBarValueToolTipEventArgs e)
        {
            if(_parameter.Value != null)
                e.ShowArgs.ToolTip = _parameter.Value.ToString();
        }

        /// <summary>
        /// Checks typed text and, if it is accepted, stores it in the parameter and moves the
        /// slider to match.
        /// </summary>
        void TextEditRepItem_Validating(object sender, CancelEventArgs e)
        {
            TextEdit textEdit = sender as TextEdit;

            string val = textEdit.Text;

            if (!string.IsNullOrEmpty(val))
            {
                float newValue = 0;

                if (float.TryParse(val, out newValue))
                {
                    // Bounds are inclusive and in parameter units, so limits of 0 to 12.5 accept
                    // 12.5 and reject 12.6; float.TryParse reads the text with the current
                    // culture's number format.
                    if (newValue <= _intParameterMaxForText && newValue >= _intParameterMinForText)
                    {
                        // may need to unsubscribe to prevent triggering index which triggers this classes index event
                        this.UnSubscribeIndex();

                        // The parsed value is stored as a boxed float.
                        _parameter.Value = newValue;

                        this.SubscribeIndex();

                        // This part keeps the track bar in sync with a manually typed value
                        this._repItemZoomTrackBarEdit.EditValueChanged -= _rowEdit_ValueChanged;
                        float sValue = Convert.ToSingle(_parameter.Value);
                        if (_decimalPlaces != 0)
                        {
                            sValue = (float)(sValue * Math.Pow(10, _decimalPlaces));
                        }
                        // Uses HasValue rather than hasAdditionalScalingFactor, so a factor is applied
                        // whenever one exists.
                        if (_additionalScalingFactor.HasValue)
                        {
                            sValue = Convert.ToInt32(sValue) / _additionalScalingFactor.Value;
                        }
                        _multiEditorPropTrackBar.Value = Convert.ToInt32(sValue);
                        this._repItemZoomTrackBarEdit.EditValueChanged += _rowEdit_ValueChanged;

                        // Marks the row as edited and reports the change; the extra display is
                        // refreshed only while it is shown.
                        SignalDirtyAppearance();
                        NotifyEditorValueDirty();

                        if (IsExtraDisplayShown)
                        {
                            base.NotifyShowExtraDisplay();
                        }
                    }
                    else
                    {
                        // Cancelling validation keeps the editor from accepting the entry; empty
                        // and unparseable text are handled the same way below.
                        e.Cancel = true;
                        return;
                    }
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Runs when the slider moves and converts the slider integer back to parameter units; for
        /// example, position 15 with one decimal place and factor 5 gives 15 × 0.1 × 5 = 7.5.
        /// </summary>
        void RepItemZoomTrackBarEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Posting first commits the slider's pending edit to the row, so the value read next
            // is the new position.
            _multiEditorRow.Grid.PostEditor();

            // Index events are muted only around the parameter write.
            this.UnSubscribeIndex();
            object value = _multiEditorPropTrackBar.Value;

            if (_decimalPlaces != 0)
            {
                value = Convert.ToSingle(value) * Math.Pow(10, -1 * _decimalPlaces);
            }
            if (_additionalScalingFactor.HasValue)
            {
                value = Convert.ToSingle(value) * _additionalScalingFactor.Value;
            }
            _parameter.Value = value;
            this.SubscribeIndex();
            // The text box takes the converted value, so in the example above it shows 7.5.
            _multiEditorPropText.Value = _parameter.Value;

            SignalDirtyAppearance();
            NotifyEditorValueDirty();

            if (IsExtraDisplayShown)
            {
                base.NotifyShowExtraDisplay();
            }
        }

        /// <summary>
        /// Removes the three handlers added in ConstructEditors. The newly created delegates in the
        /// last two lines still match the ones that were added, because delegate equality compares
        /// target and method.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                this._repItemZoomTrackBarEdit.EditValueChanged -= _rowEdit_ValueChanged;
                this._repItemTextEdit.Validating -= new System.ComponentModel.CancelEventHandler(this.TextEditRepItem_Validating);
                _repItemZoomTrackBarEdit.BeforeShowValueToolTip -= new TrackBarValueToolTipEventHandler(RepItemZoomTrackBarEdit_BeforeShowValueToolTip);
            }
        }
    }
}
