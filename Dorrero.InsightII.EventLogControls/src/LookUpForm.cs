/*
 * A small modal dialog for picking an event from a drop-down and closing with Prev or Next;
 * ListView reads SearchItem and SearchPreviousEntry once ShowDialog returns OK.
 */
namespace Dorrero.InsightII.EventLogControls {
    using Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer;

    using DevExpress.XtraEditors;

    using System;
    using System.Windows.Forms;

    internal partial class LookUpForm : Form {
        private IFilterInfoProvider _filterInfoProvider;

        public LookUpForm(IFilterInfoProvider filterInfoProvider, object[] lastAppliedFilterValues) {
            this.InitializeComponent();

            _filterInfoProvider = filterInfoProvider;
            // With no applied filters, the drop-down falls back to every item the provider offers.
            cmbEvents.DataSource = (lastAppliedFilterValues.Length == 0 ? _filterInfoProvider.GetFilterItems() : lastAppliedFilterValues);
        }

        /// <summary>
        /// Set by the button's Click handler before ShowDialog returns; it stays false unless Prev
        /// was pressed.
        /// </summary>
        public bool SearchPreviousEntry { get; private set; }

        public object SearchItem {
            get {
                return cmbEvents.SelectedItem;
            }
        }

        private void BtnPrev_Click(object sender, EventArgs e) {
            this.SearchPreviousEntry = true;
        }

        private void BtnNext_Click(object sender, EventArgs e) {
            this.SearchPreviousEntry = false;
        }
    }
}
