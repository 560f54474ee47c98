// Stand-in for DevExpress WinForms' vertical grid: rows drawn as caption and value cells, a cell edited with its row's repository item.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    public enum LayoutViewStyle { SingleRecordView }

    public enum ShowButtonModeEnum { Default, ShowAlways }

    public enum TreeButtonStyle { TreeView }

    /// <summary>
    /// The grid here never reads CategoryExpandButton, ExpandButton, FocusedCell, FocusedRecord or
    /// HideSelectionRow when painting, whereas DevExpress draws those parts with them.
    /// </summary>
    public class VGridAppearanceCollection
    {
        public AppearanceObject Category { get; } = new AppearanceObject();
        public AppearanceObject CategoryExpandButton { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject ExpandButton { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject FocusedRecord { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject ReadOnlyRecordValue { get; } = new AppearanceObject();
        public AppearanceObject ReadOnlyRow { get; } = new AppearanceObject();
        public AppearanceObject RecordValue { get; } = new AppearanceObject();
        public AppearanceObject RowHeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
    }

    public class VGridOptionsBehavior
    {
        /// <summary>
        /// Neither flag is read here, and no edge can be dragged, so rows are never resized by the
        /// mouse. DevExpress lets the user drag row header and value edges when these are true.
        /// </summary>
        public bool ResizeRowHeaders { get; set; } = true;
        public bool ResizeRowValues { get; set; } = true;
    }

    public class VGridHitInfo
    {
        internal VGridHitInfo(BaseRow row) { Row = row; }

        public BaseRow Row { get; }
    }

    /// <summary>
    /// One record shown as a column of rows: a category row is a band with a caption that folds its child rows;
    /// an editor row has a caption cell and a value cell (a multi-editor row several of each). A click on a value
    /// cell opens the row's editor there; the grid posts its value back to the row when it closes.
    /// </summary>
    public class VGridControl : Control, ISupportInitialize
    {
        const int Indent = 12;
        readonly VScrollBar scrollBar = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        readonly ToolTip rowTip = new ToolTip();
        BaseRow focusedRow, tipRow;
        RowProperties editedCell;
        int recordWidth = 100, rowHeaderWidth = 100;

        public VGridControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Rows = new VGridRows(this, null);
            scrollBar.ValueChanged += (sender, e) => { EndEdit(); Invalidate(); };
            Controls.Add(scrollBar);
        }

        public event EventHandler<CellValueChangedEventArgs> CellValueChanging;
        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;
        public event EventHandler<GetCustomRowCellStyleEventArgs> RecordCellStyle;

        public VGridRows Rows { get; }
        public VGridAppearanceCollection Appearance { get; } = new VGridAppearanceCollection();
        public VGridOptionsBehavior OptionsBehavior { get; } = new VGridOptionsBehavior();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        /// <summary>
        /// LayoutStyle, ShowButtonMode and TreeButtonStyle are only stored here: painting and
        /// editing ignore them. With ShowAlways, DevExpress shows editor buttons in cells that are
        /// not being edited; here they appear only inside the open editor.
        /// </summary>
        public LayoutViewStyle LayoutStyle { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public TreeButtonStyle TreeButtonStyle { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public int RecordWidth { get { return recordWidth; } set { recordWidth = value; Invalidate(); } }
        public int RowHeaderWidth { get { return rowHeaderWidth; } set { rowHeaderWidth = value; Invalidate(); } }
        public BaseEdit ActiveEditor { get; private set; }

        public BaseRow FocusedRow
        {
            get { return focusedRow; }
            set
            {
                EndEdit();
                focusedRow = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Every row has this one height here, worked out from the font; a DevExpress row can have
        /// a height of its own.
        /// </summary>
        int RowHeight => Font.Height + 8;

        int ContentWidth => ClientSize.Width - (scrollBar.Visible ? scrollBar.Width : 0);

        /// <summary>
        /// Only the Y coordinate is used, and the result holds nothing but the row. DevExpress hit
        /// info also tells which part of the grid was hit.
        /// </summary>
        public VGridHitInfo CalcHitInfo(Point pt) => new VGridHitInfo(RowAt(pt.Y).Row);

        /// <summary>Writes the open editor's value into its cell.</summary>
        public void PostEditor()
        {
            if (ActiveEditor == null || !ActiveEditor.IsModified) return;
            ActiveEditor.IsModified = false;
            editedCell.Value = ActiveEditor.EditValue;
            // The arguments name no row or value here, so handlers must find the changed cell by
            // other means.
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs());
        }

        public void ShowPrintPreview() =>
            new PrintableComponentLink { PrintingSystem = new PrintingSystem(), Component = this }.ShowPreviewDialog(FindForm());

        /// <summary>
        /// Does nothing here; layout is simply recomputed in EndInit.
        /// </summary>
        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() => LayoutChanged();

        /// <summary>The rows shown, in order, with their depth.</summary>
        List<(BaseRow Row, int Level)> VisibleRows()
        {
            var rows = new List<(BaseRow, int)>();
            void Walk(VGridRows level, int depth)
            {
                foreach (BaseRow row in level)
                {
                    if (!row.Visible) continue;
                    rows.Add((row, depth));
                    if (row.Expanded) Walk(row.ChildRows, depth + 1);
                }
            }
            Walk(Rows, 0);
            return rows;
        }

        (BaseRow Row, int Level, Rectangle Bounds) RowAt(int y)
        {
            int top = -scrollBar.Value;
            foreach (var (row, level) in VisibleRows())
            {
                if (y >= top && y < top + RowHeight) return (row, level, new Rectangle(0, top, ContentWidth, RowHeight));
                top += RowHeight;
            }
            return (null, 0, Rectangle.Empty);
        }

        int HeaderWidth(int width) => width * RowHeaderWidth / Math.Max(1, RowHeaderWidth + RecordWidth);

        /// <summary>Each cell of a row with its caption and value rectangles.</summary>
        IEnumerable<(RowProperties Cell, Rectangle Caption, Rectangle Value)> Cells(BaseRow row, Rectangle bounds, int indent)
        {
            IList<RowProperties> cells = row.Cells;
            int header = HeaderWidth(bounds.Width), widths = cells.Sum(c => c.width), cellWidths = cells.Sum(c => c.cellWidth), w = 0, c = 0;
            int Split(int start, int length, int part, int sum) => start + (sum == 0 ? 0 : length * part / sum);
            foreach (RowProperties cell in cells)
            {
                int left = Split(indent, header - indent, w, widths), valueLeft = Split(header + 1, bounds.Width - header - 1, c, cellWidths);
                w += cell.width;
                c += cell.cellWidth;
                yield return (cell,
                    Rectangle.FromLTRB(left, bounds.Y, Split(indent, header - indent, w, widths), bounds.Bottom - 1),
                    Rectangle.FromLTRB(valueLeft, bounds.Y, Split(header + 1, bounds.Width - header - 1, c, cellWidths), bounds.Bottom - 1));
            }
        }

        internal void LayoutChanged()
        {
            int content = VisibleRows().Count * RowHeight;
            scrollBar.Visible = content > ClientSize.Height;
            scrollBar.LargeChange = Math.Max(1, ClientSize.Height);
            scrollBar.SmallChange = RowHeight;
            scrollBar.Maximum = Math.Max(0, content - 1);
            scrollBar.Value = scrollBar.Visible ? Math.Min(scrollBar.Value, content - ClientSize.Height) : 0;
            Invalidate();
        }

        internal void OnCellValueSet(RowProperties cell)
        {
            // Live device values are set from the polling thread; Mono's invalidation is not thread-safe.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => OnCellValueSet(cell)));
                return;
            }
            if (cell == editedCell && ActiveEditor != null)
            {
                ActiveEditor.Silent = true;
                ActiveEditor.EditValue = cell.Value;
                ActiveEditor.Silent = false;
            }
            Invalidate();
        }

        /// <summary>The whole grid, all rows unscrolled, drawn for printing.</summary>
        internal Bitmap CreatePrintImage()
        {
            var image = new Bitmap(Math.Max(1, ContentWidth), Math.Max(1, VisibleRows().Count * RowHeight));
            using (Graphics g = Graphics.FromImage(image)) PaintRows(g, 0, image.Width, image.Height, true);
            return image;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintRows(e.Graphics, -scrollBar.Value, ContentWidth, ClientSize.Height, false);
            if (BorderStyle != BorderStyles.NoBorder) ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        void PaintRows(Graphics g, int top, int width, int height, bool print)
        {
            Appearance.Empty.FillBackground(g, new Rectangle(0, 0, width, height), SystemColors.Window);
            int header = HeaderWidth(width);
            using (var horz = new Pen(Appearance.HorzLine.Options.UseBackColor ? Appearance.HorzLine.BackColor : SystemColors.ControlDark))
            using (var vert = new Pen(Appearance.VertLine.Options.UseBackColor ? Appearance.VertLine.BackColor : SystemColors.ControlDark))
                foreach (var (row, level) in VisibleRows())
                {
                    var bounds = new Rectangle(0, top, width, RowHeight);
                    top += RowHeight;
                    if (bounds.Bottom < 0 || bounds.Top > height) continue;
                    int indent = level * Indent;
                    Appearance.Category.FillBackground(g, new Rectangle(0, bounds.Y, indent, bounds.Height), SystemColors.Control);
                    if (row is CategoryRow) PaintCategory(g, row, Rectangle.FromLTRB(indent, bounds.Y, width, bounds.Bottom));
                    else
                    {
                        foreach (var (cell, caption, value) in Cells(row, bounds, indent)) PaintCell(g, row, cell, caption, value, print);
                        g.DrawLine(vert, header, bounds.Y, header, bounds.Bottom);
                    }
                    g.DrawLine(horz, indent, bounds.Bottom - 1, width, bounds.Bottom - 1);
                }
        }

        void PaintCategory(Graphics g, BaseRow row, Rectangle r)
        {
            AppearanceObject look = Appearance.Category;
            look.FillBackground(g, r, SystemColors.Control);
            var box = new Rectangle(r.X + 4, r.Y + (r.Height - 9) / 2, 8, 8);
            using (var pen = new Pen(look.Fore))
            {
                g.DrawRectangle(pen, box);
                g.DrawLine(pen, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
                if (!row.Expanded) g.DrawLine(pen, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
            }
            look.DrawText(g, row.Properties.Caption, Rectangle.FromLTRB(box.Right + 4, r.Y, r.Right, r.Bottom), Font);
        }

        void PaintCell(Graphics g, BaseRow row, RowProperties cell, Rectangle caption, Rectangle value, bool print)
        {
            RepositoryItem item = cell.RowEdit;
            bool readOnly = cell.ReadOnly || (item != null && item.ReadOnly);
            AppearanceObject header = Appearance.RowHeaderPanel.Merge(row.Appearance)
                .Merge(row == focusedRow && !print ? Appearance.FocusedRow : readOnly ? Appearance.ReadOnlyRow : null);
            header.FillBackground(g, caption, SystemColors.Control);
            header.DrawText(g, cell.Caption, caption, Font);

            AppearanceObject look = Appearance.RecordValue.Merge(readOnly ? Appearance.ReadOnlyRecordValue : null).Merge(item?.Appearance);
            RecordCellStyle?.Invoke(this, new GetCustomRowCellStyleEventArgs(row, look));
            look.FillBackground(g, value, SystemColors.Window);
            if (item == null) look.DrawText(g, cell.Value?.ToString(), value, Font);
            else if (print && item.GetBrick(new PrintCellHelperInfo(cell.Value, value)) is ImageBrick brick && brick.Image != null) brick.Draw(g);
            else item.DrawValue(g, value, cell.Value, look, Font);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutChanged();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!CloseEditor()) return;
            Focus();
            var (row, level, bounds) = RowAt(e.Y);
            if (row == null) return;
            FocusedRow = row;
            if (row is CategoryRow)
            {
                // A category row folds or unfolds on any click inside its band, not just on its
                // expand box.
                row.Expanded = !row.Expanded;
                LayoutChanged();
                return;
            }
            foreach (var (cell, caption, value) in Cells(row, bounds, level * Indent))
                if (value.Contains(e.Location)) ShowEditor(cell, value, e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            BaseRow row = RowAt(e.Y).Row;
            if (row == tipRow) return;
            tipRow = row;
            // The tip comes only from the row's first cell, even over another cell of a
            // multi-editor row.
            rowTip.SetToolTip(this, row?.Properties.ToolTip);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (scrollBar.Visible)
                scrollBar.Value = Math.Max(0, Math.Min(scrollBar.Maximum - scrollBar.LargeChange + 1, scrollBar.Value - e.Delta / 120 * RowHeight));
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            CloseEditor();
        }

        void ShowEditor(RowProperties cell, Rectangle bounds, Point click)
        {
            RepositoryItem item = cell.RowEdit;
            if (item == null || cell.ReadOnly || item.ReadOnly) return;
            BaseEdit editor = item.CreateEditor();
            editor.Silent = true;
            editor.EditValue = cell.Value;
            editor.Silent = false;
            editor.Bounds = bounds;
            editor.EditValueChanged += (sender, e) => CellValueChanging?.Invoke(this, new CellValueChangedEventArgs());
            editor.KeyDown += Editor_KeyDown;
            editedCell = cell;
            ActiveEditor = editor;
            Controls.Add(editor);
            editor.Focus();
            editor.ActivateAt(new Point(click.X - bounds.X, click.Y - bounds.Y));
        }

        void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape) return;
            e.SuppressKeyPress = true;
            if (e.KeyCode == Keys.Enter) BeginInvoke((Action)(() => CloseEditor()));
            else BeginInvoke((Action)HideEditor);
        }

        /// <summary>
        /// Takes the typed text, validates a changed value with the item's Validating handlers (the editor is the sender), posts it and
        /// removes the editor; false, with the editor left open, when a handler cancels.
        /// </summary>
        bool CloseEditor()
        {
            BaseEdit editor = ActiveEditor;
            if (editor == null) return true;
            editor.CommitText();
            if (editor.IsModified)
            {
                var e = new CancelEventArgs();
                editor.Properties.RaiseValidating(editor, e);
                if (e.Cancel) return false;
                PostEditor();
            }
            HideEditor();
            return true;
        }

        /// <summary>Removes the editor without posting what it holds.</summary>
        void HideEditor()
        {
            BaseEdit editor = ActiveEditor;
            if (editor == null) return;
            ActiveEditor = null;
            editedCell = null;
            Controls.Remove(editor);
            editor.Dispose();
            Invalidate();
        }

        void EndEdit()
        {
            if (!CloseEditor()) HideEditor();
        }
    }
}
