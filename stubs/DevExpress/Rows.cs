// Stand-in for DevExpress WinForms vertical grid rows and grid events, written from this project's callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraVerticalGrid.Rows
{
    public enum SeparatorKind { String }

    /// <summary>A list of rows, at the top of a grid or under a row; rows added join the grid.</summary>
    public class VGridRows : Collection<BaseRow>
    {
        readonly VGridControl grid;
        readonly BaseRow parent;

        internal VGridRows(VGridControl grid, BaseRow parent)
        {
            this.grid = grid;
            this.parent = parent;
        }

        VGridControl Grid => grid ?? parent.Grid;

        /// <summary>The row of this name at any depth, or null.</summary>
        public BaseRow this[string name]
        {
            get
            {
                foreach (BaseRow row in this)
                {
                    BaseRow found = row.Name == name ? row : row.ChildRows[name];
                    if (found != null) return found;
                }
                return null;
            }
        }

        public void AddRange(BaseRow[] rows)
        {
            foreach (BaseRow row in rows) Add(row);
        }

        protected override void InsertItem(int index, BaseRow item)
        {
            base.InsertItem(index, item);
            item.SetGrid(Grid);
            Grid?.LayoutChanged();
        }
    }

    public abstract class BaseRow
    {
        bool visible = true;

        protected BaseRow()
        {
            ChildRows = new VGridRows(null, this);
            Properties = new RowProperties(this);
            Appearance.Changed += (sender, e) => Grid?.Invalidate();
        }

        public string Name { get; set; } = string.Empty;
        public bool Visible { get { return visible; } set { visible = value; Grid?.LayoutChanged(); } }
        public VGridRows ChildRows { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public VGridControl Grid { get; private set; }
        public virtual RowProperties Properties { get; }

        /// <summary>
        /// Internal here, so callers cannot fold or unfold a row; in DevExpress, Expanded is a
        /// public property of the row.
        /// </summary>
        internal bool Expanded { get; set; } = true;

        /// <summary>The cells of the row, each with its caption and value.</summary>
        internal virtual IList<RowProperties> Cells => new[] { Properties };

        internal void SetGrid(VGridControl grid)
        {
            Grid = grid;
            foreach (BaseRow child in ChildRows) child.SetGrid(grid);
        }
    }

    public class EditorRow : BaseRow
    {
    }

    public class CategoryRow : BaseRow
    {
        public CategoryRow(string caption) { Properties.Caption = caption; }
    }

    public class MultiEditorRow : BaseRow
    {
        public MultiEditorRow() { PropertiesCollection = new MultiEditorRowPropertiesCollection(this); }

        public MultiEditorRowPropertiesCollection PropertiesCollection { get; }
        public SeparatorKind SeparatorKind { get; set; }
        public string SeparatorString { get; set; }
        public override RowProperties Properties => PropertiesCollection.Count > 0 ? PropertiesCollection[0] : base.Properties;

        internal override IList<RowProperties> Cells => PropertiesCollection.Cast<RowProperties>().ToList();
    }

    public class MultiEditorRowPropertiesCollection : Collection<MultiEditorRowProperties>
    {
        readonly MultiEditorRow row;

        internal MultiEditorRowPropertiesCollection(MultiEditorRow row) { this.row = row; }

        public void AddRange(MultiEditorRowProperties[] items)
        {
            foreach (MultiEditorRowProperties item in items) Add(item);
        }

        protected override void InsertItem(int index, MultiEditorRowProperties item)
        {
            base.InsertItem(index, item);
            item.Row = row;
            row.Grid?.LayoutChanged();
        }
    }

    /// <summary>The caption, value and editor of one cell.</summary>
    public class RowProperties
    {
        string caption;
        object value;
        RepositoryItem rowEdit;
        /// <summary>The shares of the row's caption and value widths that this cell takes.</summary>
        internal int width = 100, cellWidth = 100;

        internal RowProperties(BaseRow row) { Row = row; }

        internal BaseRow Row { get; set; }

        public string Caption { get { return caption; } set { caption = value; Repaint(this, EventArgs.Empty); } }
        public string CustomizationCaption { get; set; }
        public string ToolTip { get; set; }
        public bool ReadOnly { get; set; }

        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                Row?.Grid?.OnCellValueSet(this);
            }
        }

        public RepositoryItem RowEdit
        {
            get { return rowEdit; }
            set
            {
                rowEdit = value;
                if (value != null)
                {
                    value.Changed += Repaint;
                    value.Appearance.Changed += Repaint;
                }
                Repaint(this, EventArgs.Empty);
            }
        }

        void Repaint(object sender, EventArgs e) => Row?.Grid?.Invalidate();
    }

    public class MultiEditorRowProperties : RowProperties
    {
        public MultiEditorRowProperties() : base(null) { }

        /// <summary>
        /// Read-only here, unlike DevExpress, where CellWidth and Width can be set on the cell.
        /// </summary>
        public int CellWidth => cellWidth;

        internal void SetWidth(int width)
        {
            this.width = width;
            Row?.Grid?.Invalidate();
        }

        internal void SetCellWidth(int width)
        {
            cellWidth = width;
            Row?.Grid?.Invalidate();
        }
    }
}

namespace DevExpress.XtraVerticalGrid.Events
{
    using DevExpress.XtraVerticalGrid.Rows;

    /// <summary>
    /// Carries no data here, unlike DevExpress, whose arguments give the row and the new value.
    /// </summary>
    public class CellValueChangedEventArgs : EventArgs
    {
    }

    public class GetCustomRowCellStyleEventArgs : EventArgs
    {
        internal GetCustomRowCellStyleEventArgs(BaseRow row, AppearanceObject appearance)
        {
            Row = row;
            Appearance = appearance;
        }

        public BaseRow Row { get; }
        public AppearanceObject Appearance { get; }
    }
}
