// Stand-in for DevExpress WinForms repository items (editor settings shared by grid cells), written from this project's callers.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// Repository items hold an editor's settings and handlers, and raise its events with the
    /// editor as sender. Some setters raise the internal Changed event, which an attached editor
    /// answers by reloading. CreateEditor copies each instance field into a new item of the same
    /// type, drops the Changed handlers and clones the appearance. It then attaches that copy to a
    /// new editor looked up by EditorTypeName. DrawValue paints a cell value without a live editor,
    /// and the text, button, check, radio and track bar items override it.
    /// </summary>
    public enum BorderStyles { Default, NoBorder, Office2003 }

    public enum TextEditStyles { Standard, HideTextEditor, DisableTextEditor }

    public enum ButtonPredefines { Ellipsis, Combo, Glyph }

    public enum ShowDropDown { SingleClick }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }

        internal string DisplayText => Kind == ButtonPredefines.Glyph ? Caption : Kind == ButtonPredefines.Combo ? "v" : "...";
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons) Add(button);
        }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }
        public string Description { get; set; }
    }

    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
    }

    public class ComboBoxItemCollection : ObservableCollection<object>
    {
        public void AddRange(object[] items)
        {
            foreach (object item in items) Add(item);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public enum ScrollThumbStyle { ArrowDownRight }

    /// <summary>
    /// The settings and event handlers of an editor. A grid row keeps one; the grid opens its in-place editor on
    /// a copy, so what the open editor changes (such as its appearance) goes when it closes.
    /// </summary>
    public abstract class RepositoryItem : Component, ISupportInitialize
    {
        bool readOnly;

        internal event EventHandler Changed;

        public event EventHandler EditValueChanged;
        public event EventHandler Click;
        public event CancelEventHandler Validating;

        public abstract string EditorTypeName { get; }
        public AppearanceObject Appearance { get; private set; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public object Tag { get; set; }
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; OnChanged(); } }

        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        internal void RaiseEditValueChanged(object editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);

        internal void RaiseClick(object editor, EventArgs e) => Click?.Invoke(editor, e);

        internal void RaiseValidating(object editor, CancelEventArgs e) => Validating?.Invoke(editor, e);

        protected virtual RepositoryItem CreateRepositoryItem() => (RepositoryItem)Activator.CreateInstance(GetType());

        /// <summary>An in-place editor of the registered kind, working on a copy of this item.</summary>
        internal BaseEdit CreateEditor()
        {
            RepositoryItem copy = CreateRepositoryItem();
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(copy, field.GetValue(this));
            copy.Changed = null;
            copy.Appearance = Appearance.Clone();
            BaseEdit editor = EditorRegistrationInfo.Default.Editors[EditorTypeName].CreateEditor();
            editor.Attach(copy);
            return editor;
        }

        /// <summary>Draws a cell value the way the editor shows it.</summary>
        internal virtual void DrawValue(Graphics g, Rectangle r, object value, AppearanceObject appearance, Font font)
        {
            appearance.DrawText(g, value == null ? string.Empty : value.ToString(), r, font);
        }

        /// <summary>
        /// Null in this stub, since no item here overrides it; DevExpress items return a brick that
        /// prints the cell.
        /// </summary>
        public virtual IVisualBrick GetBrick(PrintCellHelperInfo info) => null;

        protected BaseEditViewInfo PreparePrintViewInfo(PrintCellHelperInfo info)
        {
            Type type = EditorRegistrationInfo.Default.Editors[EditorTypeName]?.ViewInfoType ?? typeof(BaseEditViewInfo);
            var viewInfo = (BaseEditViewInfo)Activator.CreateInstance(type);
            viewInfo.Item = this;
            viewInfo.Bounds = info.Rectangle;
            viewInfo.EditValue = info.EditValue;
            return viewInfo;
        }

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int maxLength;
        char passwordChar;

        public override string EditorTypeName => "TextEdit";
        public int MaxLength { get { return maxLength; } set { maxLength = value; OnChanged(); } }
        public char PasswordChar { get { return passwordChar; } set { passwordChar = value; OnChanged(); } }
        public bool AllowFocused { get; set; } = true;
        /// <summary>
        /// Kept but unread here, so Enter does not validate the value; in DevExpress, setting it
        /// makes Enter validate the editor's value.
        /// </summary>
        public bool ValidateOnEnterKey { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }

        internal override void DrawValue(Graphics g, Rectangle r, object value, AppearanceObject appearance, Font font)
        {
            string text = value == null ? string.Empty : value.ToString();
            base.DrawValue(g, r, PasswordChar == '\0' ? text : new string(PasswordChar, text.Length), appearance, font);
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit() { Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis)); }

        public override string EditorTypeName => "ButtonEdit";
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get; set; }
        public BorderStyles ButtonsStyle { get; set; }

        internal override void DrawValue(Graphics g, Rectangle r, object value, AppearanceObject appearance, Font font)
        {
            bool hideText = TextEditStyle == TextEditStyles.HideTextEditor;
            Rectangle text = r;
            foreach (EditorButton button in Buttons)
            {
                Rectangle bounds = hideText ? r : new Rectangle(text.Right - 22, r.Y, 22, r.Height);
                if (button.Kind == ButtonPredefines.Combo) ControlPaint.DrawComboButton(g, bounds, ButtonState.Normal);
                else
                {
                    ControlPaint.DrawButton(g, bounds, ButtonState.Normal);
                    TextRenderer.DrawText(g, button.DisplayText, font, bounds, SystemColors.ControlText);
                }
                text.Width -= bounds.Width;
            }
            if (!hideText) base.DrawValue(g, text, value, appearance, font);
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox()
        {
            Buttons[0].Kind = ButtonPredefines.Combo;
            Items.CollectionChanged += (sender, e) => OnChanged();
        }

        public override string EditorTypeName => "ComboBoxEdit";
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public ShowDropDown ShowDropDown { get; set; }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemSpinEdit() { Buttons.Clear(); }

        public override string EditorTypeName => "SpinEdit";
        public DefaultBoolean AllowNullInput { get; set; }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = string.Empty;

        public override string EditorTypeName => "CheckEdit";
        public string Caption { get { return caption; } set { caption = value; OnChanged(); } }
        /// <summary>
        /// Kept but unread here, so the check box stays two-state and never draws a grayed state;
        /// DevExpress lets the user set that third state.
        /// </summary>
        public bool AllowGrayed { get; set; }

        internal override void DrawValue(Graphics g, Rectangle r, object value, AppearanceObject appearance, Font font)
        {
            var box = new Rectangle(r.X + 2, r.Y + (r.Height - 13) / 2, 13, 13);
            ControlPaint.DrawCheckBox(g, box, value is bool isChecked && isChecked ? ButtonState.Checked : ButtonState.Normal);
            appearance.DrawText(g, Caption, Rectangle.FromLTRB(box.Right + 2, r.Y, r.Right, r.Bottom), font);
        }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public override string EditorTypeName => "RadioGroup";
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();

        /// <summary>The part of a cell that the i-th of n radio buttons takes.</summary>
        internal static Rectangle Slot(Rectangle r, int i, int n) => new Rectangle(r.X + r.Width * i / n, r.Y, r.Width / n, r.Height);

        internal override void DrawValue(Graphics g, Rectangle r, object value, AppearanceObject appearance, Font font)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                Rectangle slot = Slot(r, i, Items.Count);
                var dot = new Rectangle(slot.X + 2, slot.Y + (slot.Height - 13) / 2, 13, 13);
                ControlPaint.DrawRadioButton(g, dot, Equals(Items[i].Value, value) ? ButtonState.Checked : ButtonState.Normal);
                appearance.DrawText(g, Items[i].Description, Rectangle.FromLTRB(dot.Right + 2, slot.Y, slot.Right, slot.Bottom), font);
            }
        }
    }

    public class RepositoryItemZoomTrackBar : RepositoryItem
    {
        int minimum, maximum = 10, smallChange = 1;

        public event TrackBarValueToolTipEventHandler BeforeShowValueToolTip;

        public override string EditorTypeName => "ZoomTrackBar";
        public int Minimum { get { return minimum; } set { minimum = value; OnChanged(); } }
        public int Maximum { get { return maximum; } set { maximum = value; OnChanged(); } }
        public int SmallChange { get { return smallChange; } set { smallChange = value; OnChanged(); } }
        public bool ShowValueToolTip { get; set; }
        public ScrollThumbStyle ScrollThumbStyle { get; set; }

        internal void RaiseBeforeShowValueToolTip(object editor, TrackBarValueToolTipEventArgs e) => BeforeShowValueToolTip?.Invoke(editor, e);

        internal override void DrawValue(Graphics g, Rectangle r, object value, AppearanceObject appearance, Font font)
        {
            int position = value == null ? Minimum : Math.Max(Minimum, Math.Min(Maximum, Convert.ToInt32(value)));
            int x = r.X + 6 + (r.Width - 12) * (position - Minimum) / Math.Max(1, Maximum - Minimum);
            g.DrawLine(SystemPens.ControlDark, r.X + 6, r.Y + r.Height / 2, r.Right - 6, r.Y + r.Height / 2);
            ControlPaint.DrawButton(g, new Rectangle(x - 4, r.Y + 3, 9, r.Height - 6), ButtonState.Normal);
        }
    }

    /// <summary>A bitmap with a graphics to draw on it.</summary>
    public class BitmapGraphicsHelper : IDisposable
    {
        public BitmapGraphicsHelper(int width, int height)
        {
            Bitmap = new Bitmap(width, height);
            Graphics = Graphics.FromImage(Bitmap);
        }

        public Bitmap Bitmap { get; }
        public Graphics Graphics { get; }

        /// <summary>A copy of the bitmap that outlives this helper.</summary>
        public Bitmap MemSafeBitmap => new Bitmap(Bitmap);

        public void Dispose()
        {
            Graphics.Dispose();
            Bitmap.Dispose();
        }
    }
}
