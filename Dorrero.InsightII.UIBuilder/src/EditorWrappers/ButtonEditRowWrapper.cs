/*
 * Wraps a grid row that runs an ActionButton when its editor is clicked. The row caption is the
 * button's display name. A successful run shows a confirmation message box, while an
 * ActionCommandFailedException is shown in an error message box instead; other exceptions are not
 * caught here. No parameter stands behind this row, so the observer, unit-toggle and dispose
 * overrides are empty.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.UIBuilder.Utilities;
using Dorrero.Resources;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dorrero.InsightII.UIBuilder.EditorWrappers
{
    class ButtonEditRowWrapper : BaseEditRowWrapper
    {
        #region Private Members
        private EditorRow _baseRow;
        EventHandler _rowEdit_ValueChanged;
        #endregion

        #region Constructor
        /// <summary>
        /// Uses the base constructor that takes an ActionButton, so no index subscription is made.
        /// </summary>
        public ButtonEditRowWrapper(DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow, ActionButton actionButton)
            : base(actionButton)
        {
            _baseRow = editorRow;
            _baseRow.Properties.Caption = actionButton.DisplayName;
            _baseRow.Properties.RowEdit.Click += RowEdit_Click;
            // Captures the row's current background as the default colour.
            _defaultRowColor = _baseRow.Appearance.BackColor;
        }

        private void RowEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // The success box is shown only if ExecuteAction returns without throwing.
                _actionButton.ExecuteAction();
                // The button's Caption is placed into the resource format string for the success
                // text.
                MessageBox.Show(string.Format(CommonAppResources.ACTION_BUTTON_EXECUTION_SUCCESS, _actionButton.Caption), AppResources.INSIGHT_II, MessageBoxButtons.OK);
            }
            catch (ActionCommandFailedException actEx)
            {
                MessageBox.Show(actEx.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Error);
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
            
        }
        #endregion

        #region Private Methods
        private void ChnageValueIndex(string indexName, byte indexID, ushort objectID, object newValue)
        {
           
        }

        protected override void Parameter_OnUnitSystemValueToggle(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Writes false into the row while the value-changed handler is detached, then attaches it
        /// again.
        /// </summary>
        protected override void SetDefaultValues()
        {
            _baseRow.Properties.RowEdit.EditValueChanged -= _rowEdit_ValueChanged;
            _baseRow.Properties.Value = false;
            _baseRow.Properties.RowEdit.EditValueChanged += _rowEdit_ValueChanged;
        }

        void RowEdit_EditValueChanged(object sender, EventArgs e)
        {
           
        }
        #endregion

        #region IDisposable Implementation
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
            }
        }
        #endregion
    }
}
