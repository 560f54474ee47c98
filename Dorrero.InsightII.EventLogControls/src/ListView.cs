/*
 * Shows event-log rows in a virtual-mode grid that reads each cell on demand from a memory-mapped
 * array of ListViewRowEntry values. A second memory-mapped array maps visible grid rows to
 * positions in that source. PopulateGridData rebuilds this mapping whenever the source, the
 * display mode or the event filter changes, keeping only entries whose event bit is among the
 * applied filters, or among all defined events when none are applied. Selecting a cell reports its
 * tick index to the controller, and the controller calls UpdateView to scroll to the row holding
 * its current tick index. Ctrl+F opens LookUpForm to jump to the next or previous row of a chosen
 * event, and both that search and UpdateView start from _currScrollIndex.
 */
namespace Dorrero.InsightII.EventLogControls {
    using Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer;
    using Dorrero.InsightII.EventLogControls.Components;
    using Dorrero.InsightII.Utilities;
    using Dorrero.InsightII.Utilities.MemoryMappedIO;

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using DevExpress.XtraVerticalGrid.Rows;
    using DevExpress.XtraVerticalGrid.Events;

    using Timer = System.Windows.Forms.Timer;
    using System.Threading;


    internal partial class ListView : UserControl, IEventLogView, IFilterInfoProvider {
        /// <summary>
        /// Holds the entries for the current display mode; only the first _mainDataSourceLength of
        /// them are read.
        /// </summary>
        private GenericMemoryMappedArray<ListViewRowEntry> _dataSource;
        /// <summary>
        /// Maps a grid row index to a position in _dataSource for rows that pass the filter; it is
        /// valid below _currentGridSourceLength and is replaced on each PopulateGridData.
        /// </summary>
        private GenericMemoryMappedArray<long> _rowIndexToDataSourceMapping;
        private IEventLogViewController _controller;

        /// <summary>
        /// Events chosen in the Event column filter; empty means no filter, so every defined event
        /// is shown.
        /// </summary>
        private DigitalEvent[] _currentlyAppliedFilters = new DigitalEvent[0];

        /// <summary>
        /// Every defined digital event, copied once in the constructor; it is the fallback filter
        /// set and the list returned by GetFilterItems.
        /// </summary>
        private readonly DigitalEvent[] _allAvailableFilterItems;

        /// <summary>
        /// Tick index of the most recently selected cell, -1 until a cell carrying a tick index is
        /// selected.
        /// </summary>
        private int _lastBrowsedTickIndex = -1;
        /// <summary>
        /// Row index the find and UpdateView searches start next to, taken from vertical scroll
        /// events and from the jumps those searches make.
        /// </summary>
        private int _currScrollIndex = 0;
        /// <summary>
        /// Count of entries read from _dataSource, passed in by the caller rather than taken from
        /// the array.
        /// </summary>
        private int _mainDataSourceLength = 0;
        /// <summary>
        /// Number of rows that passed the filter, which is also what the grid's RowCount is set to.
        /// </summary>
        private int _currentGridSourceLength = 0;
        public event EventHandler OnFilterListReloaded;

        /// <summary>
        /// The defined events are copied before PopulateGridData, which falls back on them, and the
        /// columns are built before the rows are populated and the view is scrolled to the last
        /// row.
        /// </summary>
        public ListView(IEventLogViewController controller, GenericMemoryMappedArray<ListViewRowEntry> dataSource, int dataSourceInternalLength) {
            this.InitializeComponent();

            _dataSource = dataSource;
            _mainDataSourceLength = dataSourceInternalLength;
            _controller = controller;

            _rowIndexToDataSourceMapping = new GenericMemoryMappedArray<long>(1024L, Dorrero.InsightII.Utilities.GlobalConstants.GetFileCreationDirectory("MemoryMappedFiles"));
            
            List<DigitalEvent> definedEvents = new List<DigitalEvent>();
            foreach (var digitalEvent in _controller.DefinedDigitalEvents) {
                definedEvents.Add(digitalEvent);
            }
            _allAvailableFilterItems = definedEvents.ToArray();

            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.BackColor = Color.FromArgb(193, 216, 247);

            this.ApplyColorScheme();
            this.ConstructColumns();
            this.PopulateGridData();
            // Skipped when no row passed the filter, since RowCount - 1 would be -1.
            if (this.dgvListView.RowCount != 0) {
                this.dgvListView.FirstDisplayedScrollingRowIndex = this.dgvListView.RowCount - 1;
            }

        }

        /// <summary>
        /// Swaps in another source and length and rebuilds the rows with the filters already
        /// applied, then scrolls to the last row as the constructor does.
        /// </summary>
        public void HandleDisplayModeChange(GenericMemoryMappedArray<ListViewRowEntry> dataSource, int dataSourceInternalLength) {
            _dataSource = dataSource;
            _mainDataSourceLength = dataSourceInternalLength;
            this.PopulateGridData();
            if (this.dgvListView.RowCount != 0) {
                this.dgvListView.FirstDisplayedScrollingRowIndex = this.dgvListView.RowCount - 1;
            }
        }

        private void ApplyColorScheme() {
            this.dgvListView.BackgroundColor = GlobalConstants.RECORD_VALUE_BACKCOLOR;
            var alternateStyle = this.dgvListView.AlternatingRowsDefaultCellStyle;
            var headerStyle = this.dgvListView.ColumnHeadersDefaultCellStyle;
            var rowHeaderStyle = this.dgvListView.RowHeadersDefaultCellStyle;
            var bodyStyle = this.dgvListView.RowsDefaultCellStyle;
            alternateStyle.BackColor = GlobalConstants.ROW_HEADER_PANEL_BACKCOLOR;
            alternateStyle.SelectionBackColor = GlobalConstants.FOCUSED_ROW_BACKCOLOR;
            alternateStyle.SelectionForeColor = GlobalConstants.FOCUSED_ROW_FORECOLOR;

            this.dgvListView.BackgroundColor = GlobalConstants.RECORD_VALUE_BACKCOLOR;

            headerStyle.Font = GlobalConstants.CAT_FONT;
            headerStyle.ForeColor = GlobalConstants.CAT_FORECOLOR;
            headerStyle.BackColor = GlobalConstants.CAT_BACKCOLOR2;
            headerStyle.SelectionBackColor = GlobalConstants.FOCUSED_ROW_BACKCOLOR;
            headerStyle.SelectionForeColor = GlobalConstants.FOCUSED_ROW_FORECOLOR;

            rowHeaderStyle.BackColor = GlobalConstants.ROW_HEADER_PANEL_BACKCOLOR;
            rowHeaderStyle.Font = GlobalConstants.ROW_HEADER_PANEL_FONT;
            rowHeaderStyle.ForeColor = GlobalConstants.ROW_HEADER_PANEL_FORECOLOR;
            rowHeaderStyle.SelectionBackColor = GlobalConstants.FOCUSED_ROW_BACKCOLOR;
            rowHeaderStyle.SelectionForeColor = GlobalConstants.FOCUSED_ROW_FORECOLOR;

            bodyStyle.BackColor = GlobalConstants.RECORD_VALUE_BACKCOLOR;
            bodyStyle.SelectionBackColor = GlobalConstants.FOCUSED_ROW_BACKCOLOR;
            bodyStyle.SelectionForeColor = GlobalConstants.FOCUSED_ROW_FORECOLOR;
        }

        /// <summary>
        /// Each source entry n is kept when its EventBitID is in the filter list, and kept entries
        /// get consecutive grid rows. Example: bits {3, 5} against entries with bits 3, 7, 5 at n =
        /// 0, 1, 2 give mapping[0] = 0 and mapping[1] = 2, so two rows. Each entry costs a linear
        /// search of the list.
        /// </summary>
        private void PopulateGridData() {
            List<int> filteredEvents = new List<int>();
            // The old mapping is disposed and a new one made, so no indices from an earlier source
            // or filter carry over.
            _rowIndexToDataSourceMapping.Dispose();
            _rowIndexToDataSourceMapping = new GenericMemoryMappedArray<long>(1024L, Dorrero.InsightII.Utilities.GlobalConstants.GetFileCreationDirectory("MemoryMappedFiles"));

            // An empty applied set means no filter, yet entries whose bit is not a defined event
            // are still left out.
            if (_currentlyAppliedFilters.Length == 0) {
                foreach (var filter in _allAvailableFilterItems) {
                    filteredEvents.Add(filter.BitPosition);
                }
            } else {
                foreach (var filter in _currentlyAppliedFilters) {
                    filteredEvents.Add(filter.BitPosition);
                }
            }


            int filteredIndexer = 0;
            _currentGridSourceLength = 0;
            for (long n = 0; n < _mainDataSourceLength; n++) {
                ListViewRowEntry currentObject = _dataSource[n];
                
                if (filteredEvents.Contains(currentObject.EventBitID)) {
                    _rowIndexToDataSourceMapping[filteredIndexer++] = n;
                    _currentGridSourceLength++;
                }
            }

            // Setting RowCount to 0 first clears the rows the grid already holds, so every visible
            // cell asks for its value again even when the new count equals the old one.
            this.dgvListView.RowCount = 0;
            this.dgvListView.RowCount = _currentGridSourceLength;
        }

        /// <summary>
        /// Builds Time, Event and Event Value columns, then one column per defined analog field
        /// among the six, in field order. Column 1, the Event column, then gets this control as its
        /// filter provider and reports filter changes to ListView_OnFilterPreferenceChanged.
        /// </summary>
        private void ConstructColumns() {
            // create list of columns
            List<DataGridViewColumn> allColumns = new List<DataGridViewColumn>();

            // add time column
            DataGridViewTextBoxColumn timeColumn = new DataGridViewTextBoxColumn();
            timeColumn.HeaderText = "Time";
            timeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            allColumns.Add(timeColumn);

            // add event fired column
            var eventColumn = new DataGridViewAutoFilterTextBoxColumn();
            eventColumn.HeaderText = "Event";
            eventColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            allColumns.Add(eventColumn);

            // add event value column
            var eventValueColumn = new DataGridViewAutoFilterTextBoxColumn();
            eventValueColumn.HeaderText = "Event Value";
            eventValueColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            allColumns.Add(eventValueColumn);
            
            for (int n = 0; n < 6; n++) {
                if (_controller.GetEventLogConstants().IsAnalogFieldDefined[n]) {
                    var analogValueColumn = new DataGridViewTextBoxColumn();
                    analogValueColumn.HeaderText = _controller.GetEventLogConstants().AnalogFieldNameMap[n];
                    analogValueColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    allColumns.Add(analogValueColumn);
                }
            }

            // Time and Event take 20 each and the other columns split 60 by integer division:
            // Event Value plus three analog columns gives 60 / 4 = 15 each, while seven columns
            // would get 60 / 7 = 8 each.
            allColumns[0].FillWeight = 20f;
            allColumns[1].FillWeight = 20f;

            for (var n = 2; n < allColumns.Count(); n++) {
                allColumns[n].FillWeight = (float)(60 / (allColumns.Count() - 2));
            }

            foreach (var column in allColumns) {
                this.dgvListView.Columns.Add(column);
            }

            // hook the eventhandler for filter edit
            ((this.dgvListView.Columns[1].HeaderCell) as DataGridViewAutoFilterColumnHeaderCell).InitializeFilters(this);
            ((this.dgvListView.Columns[1].HeaderCell) as DataGridViewAutoFilterColumnHeaderCell).OnFilterPreferenceChanged += this.ListView_OnFilterPreferenceChanged;
        }

        /// <summary>
        /// Offers the applied filters, or all events when none apply. On OK it scans the mapped
        /// rows from one past (Next) or one before (Prev) _currScrollIndex for the first row with
        /// the chosen event bit. Example: with _currScrollIndex = 10, Next checks rows 11 onward
        /// and Prev rows 9 down to 0, so row 10 itself is never matched; when nothing matches, the
        /// view stays put.
        /// </summary>
        private void ShowFindDialog() {
            var findDialog = new LookUpForm(this, _currentlyAppliedFilters) { 
                StartPosition = FormStartPosition.CenterScreen
            };
            // Both dialog buttons return OK, so closing the dialog any other way does nothing.
            if (findDialog.ShowDialog() == DialogResult.OK) {
                var searchItem = findDialog.SearchItem as DigitalEvent;
                bool searchPrevious = findDialog.SearchPreviousEntry;
                int newIndex = _currScrollIndex;
                int lookupIndex = 0;
                if (searchPrevious) {
                    lookupIndex = _currScrollIndex - 1;
                    for (; lookupIndex >= 0; lookupIndex--) {
                        ListViewRowEntry rowEntry = _dataSource[_rowIndexToDataSourceMapping[lookupIndex]];
                        if (rowEntry.EventBitID == searchItem.BitPosition) {
                            newIndex = lookupIndex;
                            break;
                        }
                    }
                } else {
                    lookupIndex = _currScrollIndex + 1;
                    for (; lookupIndex < _currentGridSourceLength; lookupIndex++) {
                        if (_dataSource[_rowIndexToDataSourceMapping[lookupIndex]].EventBitID == searchItem.BitPosition) {
                            newIndex = lookupIndex;
                            break;
                        }
                    }
                }

                if (newIndex != _currScrollIndex) {
                    _currScrollIndex = newIndex;
                    this.dgvListView.FirstDisplayedScrollingRowIndex = newIndex;
                }
            }
        }

        /// <summary>
        /// Horizontal scrolling is ignored; NewValue of a vertical scroll is stored as the row the
        /// searches start from.
        /// </summary>
        private void DgvListView_Scroll(object sender, ScrollEventArgs e) {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll) {
                _currScrollIndex = e.NewValue;
            }
        }

        /// <summary>
        /// Opens the find dialog only for Ctrl+F with Ctrl as the sole modifier and at least one
        /// row, so Ctrl+Shift+F is ignored.
        /// </summary>
        private void DgvListView_KeyDown(object sender, KeyEventArgs e) {
            if (dgvListView.RowCount > 0 && Control.ModifierKeys == (Keys.Control) && e.KeyCode == Keys.F) {
                this.ShowFindDialog();
            }
        }

        /// <summary>
        /// Replaces the applied filters with the items chosen in the Event column header, read as
        /// DigitalEvent, and rebuilds the rows; an empty choice brings back every defined event.
        /// </summary>
        private void ListView_OnFilterPreferenceChanged(object sender, ColumnFilterEditEventArgs e) {
            List<DigitalEvent> digitalEvents = new List<DigitalEvent>();

            foreach (var eventItem in e.FilterItems) {
                digitalEvents.Add(eventItem as DigitalEvent);
            }

            _currentlyAppliedFilters = digitalEvents.ToArray();

            this.dgvListView.SuspendLayout();
            this.PopulateGridData();
            this.dgvListView.ResumeLayout();
        }

        /// <summary>
        /// Serves each visible cell in virtual mode: the grid row goes through the mapping to a
        /// source entry, all nine possible values are built, and the one at the column index is
        /// returned.
        /// </summary>
        private void DgvListView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e) {
            // some protective check - this should never happen
            if (e.RowIndex >= _currentGridSourceLength) {
                // Rows at or past the filtered length get no value.
                return;
            }

            ListViewRowEntry currEntry = _dataSource[_rowIndexToDataSourceMapping[e.RowIndex]];
            // Values in column order: the timestamp to the millisecond in day/month/year form, the
            // event name looked up by field ID and then bit ID, the event flag as 0 or 1, and the
            // six analog fields.
            object[] valueCollection = new object[] {
                currEntry.TickTimeStamp.ToString("dd/MM/yyyy HH:mm:ss.fff", GlobalConstants.FORMAT_PROVIDER_EN_US),
                _controller.GetEventLogConstants().FieldID_BitNameMap[currEntry.FieldID][currEntry.EventBitID],
                Convert.ToInt32(currEntry.EventValue),
                currEntry.AnalogField1,
                currEntry.AnalogField2,
                currEntry.AnalogField3,
                currEntry.AnalogField4,
                currEntry.AnalogField5,
                currEntry.AnalogField6
            };
            e.Value = valueCollection[e.ColumnIndex];

            // The tick index rides on the cell's Tag so DgvListView_CurrentCellChanged can report
            // the selected row to the controller without another lookup.
            dgvListView[e.ColumnIndex, e.RowIndex].Tag = currEntry.ZeroBasedTickIndex;
            // Entries flagged with an invalid timestamp show their time in red.
            if (!currEntry.IsValidTimeStamp && e.ColumnIndex == 0) {
                dgvListView[e.ColumnIndex, e.RowIndex].Style.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Cells without a Tag, which CellValueNeeded has not yet served, are ignored, and an index
        /// equal to the controller's current one is not sent again.
        /// </summary>
        private void DgvListView_CurrentCellChanged(object sender, EventArgs e) {
            if (dgvListView.CurrentCell == null) {
                return;
            }

            if (dgvListView.CurrentCell.Tag == null) {
                return;
            }

            _lastBrowsedTickIndex = (int)dgvListView.CurrentCell.Tag;
            if (_lastBrowsedTickIndex != _controller.CurrentZeroBasedIndex) {
                _controller.UpdateZeroBasedIndex(_lastBrowsedTickIndex, this);
            }

        }

        /// <summary>
        /// Scrolls to the row holding the controller's current tick index, searching forward from
        /// the row after _currScrollIndex or backward from the row before it. Example: with
        /// _currScrollIndex = 4 and a forward match at row 9, row 9 becomes the first displayed
        /// row; with no match, newScrollIndex stays 4 and nothing moves.
        /// </summary>
        public void UpdateView(bool updateToNextEntry) {
            int newScrollIndex = _currScrollIndex;
            int indexer = 0;
            if (updateToNextEntry) {
                indexer = _currScrollIndex + 1;
                for (; indexer < _currentGridSourceLength; indexer++) {
                    var dataSourceLocation = _rowIndexToDataSourceMapping[indexer];
                    var rowEntry = _dataSource[dataSourceLocation];
                    if (rowEntry.ZeroBasedTickIndex == _controller.CurrentZeroBasedIndex) {
                        newScrollIndex = indexer;
                        break;
                    }
                }
            } else {
                indexer = _currScrollIndex - 1;
                for (; indexer >= 0; indexer--) {
                    var dataSourceLocation = _rowIndexToDataSourceMapping[indexer];
                    var rowEntry = _dataSource[dataSourceLocation];
                    if (rowEntry.ZeroBasedTickIndex == _controller.CurrentZeroBasedIndex) {
                        newScrollIndex = indexer;
                        break;
                    }
                }
            }

            // The bounds check keeps the scroll target inside the filtered rows.
            if (newScrollIndex != _currScrollIndex && _currentGridSourceLength > newScrollIndex && newScrollIndex >= 0) {
                _currScrollIndex = newScrollIndex;
                dgvListView.FirstDisplayedScrollingRowIndex = newScrollIndex;
            }
        }

        /// <summary>
        /// Returns every defined event, not only the applied ones; LookUpForm uses this list when
        /// no filter is applied.
        /// </summary>
        public object[] GetFilterItems() {
            return _allAvailableFilterItems;
        }
    }
}
