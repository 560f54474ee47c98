using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dorrero.InsightII.EventLogControls.Components
{
    /// <summary>
    /// Text column whose header can offer a drop-down list of filter items.
    /// </summary>
    internal class DataGridViewAutoFilterTextBoxColumn : DataGridViewTextBoxColumn
    {
        public DataGridViewAutoFilterTextBoxColumn()
        {
            this.HeaderCell = new DataGridViewAutoFilterColumnHeaderCell();
            // The rows of the virtual grid map to a filtered source and are not sorted.
            this.SortMode = DataGridViewColumnSortMode.NotSortable;
        }
    }

    /// <summary>
    /// Column header with a drop-down button once InitializeFilters has given it the items to
    /// choose from. The button opens a checked list; closing it with a changed choice raises
    /// OnFilterPreferenceChanged with the checked items (none checked means no filter).
    /// </summary>
    internal class DataGridViewAutoFilterColumnHeaderCell : DataGridViewColumnHeaderCell
    {
        private const int BUTTON_SIZE = 16;

        private IFilterInfoProvider _filterInfoProvider;
        private object[] _appliedFilters = new object[0];

        public event EventHandler<ColumnFilterEditEventArgs> OnFilterPreferenceChanged;

        /// <summary>
        /// Called once the column is in its grid; a click on the header's button then opens the list.
        /// </summary>
        public void InitializeFilters(IFilterInfoProvider filterInfoProvider)
        {
            _filterInfoProvider = filterInfoProvider;
            this.DataGridView.ColumnHeaderMouseClick += DataGridView_ColumnHeaderMouseClick;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
                                      DataGridViewElementStates dataGridViewElementState, object value, object formattedValue,
                                      string errorText, DataGridViewCellStyle cellStyle,
                                      DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue,
                       errorText, cellStyle, advancedBorderStyle, paintParts);
            if (_filterInfoProvider != null)
            {
                var button = GetButtonBounds(cellBounds.Size);
                button.Offset(cellBounds.Location);
                ControlPaint.DrawComboButton(graphics, button, _appliedFilters.Length == 0 ? ButtonState.Flat : ButtonState.Checked);
            }
        }

        private void DataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == this.ColumnIndex && e.Button == MouseButtons.Left
                && GetButtonBounds(this.DataGridView.GetCellDisplayRectangle(this.ColumnIndex, -1, false).Size).Contains(e.X, e.Y))
            {
                ShowDropDownList();
            }
        }

        private static Rectangle GetButtonBounds(Size cellSize)
        {
            return new Rectangle(cellSize.Width - BUTTON_SIZE - 3, (cellSize.Height - BUTTON_SIZE) / 2, BUTTON_SIZE, BUTTON_SIZE);
        }

        private void ShowDropDownList()
        {
            var filterList = new CheckedListBox { CheckOnClick = true, BorderStyle = BorderStyle.None, IntegralHeight = false };
            foreach (var item in _filterInfoProvider.GetFilterItems())
            {
                filterList.Items.Add(item, _appliedFilters.Contains(item));
            }
            filterList.Size = new Size(Math.Max(this.Size.Width, 150), Math.Min(filterList.Items.Count, 12) * filterList.ItemHeight + 6);

            var dropDown = new ToolStripDropDown { Padding = Padding.Empty, AutoClose = true };
            dropDown.Items.Add(new ToolStripControlHost(filterList) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = filterList.Size });
            dropDown.Closed += (sender, args) =>
            {
                ApplyFilters(filterList.CheckedItems.Cast<object>().ToArray());
                dropDown.Dispose();
            };
            var headerBounds = this.DataGridView.GetCellDisplayRectangle(this.ColumnIndex, -1, false);
            dropDown.Show(this.DataGridView, new Point(headerBounds.Left, headerBounds.Bottom));
        }

        /// <summary>
        /// Keeps the chosen items and tells the listeners when the choice differs from the last one.
        /// </summary>
        private void ApplyFilters(object[] filterItems)
        {
            if (filterItems.SequenceEqual(_appliedFilters))
            {
                return;
            }
            _appliedFilters = filterItems;
            this.DataGridView?.InvalidateCell(this);
            OnFilterPreferenceChanged?.Invoke(this, new ColumnFilterEditEventArgs(filterItems));
        }
    }

    /// <summary>
    /// The filter items chosen in a column header.
    /// </summary>
    internal class ColumnFilterEditEventArgs : EventArgs
    {
        public ColumnFilterEditEventArgs(IEnumerable<object> filterItems)
        {
            FilterItems = filterItems;
        }

        public IEnumerable<object> FilterItems { get; private set; }
    }
}
