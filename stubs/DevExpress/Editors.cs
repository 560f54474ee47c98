// Stand-in for DevExpress WinForms editors: each one hosts a plain Windows Forms control, written from this project's callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Editor controls built on BaseEdit each wrap one Windows Forms control and keep it in step
    /// with an edit value and a repository item. Setting EditValue writes the value into the hosted
    /// control. The hosted control's change events come back through SetValueFromInner, and the
    /// showing flag blocks them while the editor is writing the value itself. Properties creates
    /// the registered repository item on first use, and that item's Changed event reloads the
    /// appearance, the settings and the value. A changed value raises the editor's event and then
    /// the item's, with the editor as sender, unless Silent is set.
    /// </summary>
    public class XtraForm : Form
    {
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            Appearance.Changed += (sender, e) =>
            {
                if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
                if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
                if (Appearance.Options.UseFont) Font = Appearance.Font;
            };
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class SimpleButton : Button
    {
        BorderStyles buttonStyle;

        /// <summary>
        /// LookAndFeel is created but never read in this stub, so a skin or style set on it leaves
        /// a plain Windows Forms button; DevExpress paints the button by it.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public BorderStyles ButtonStyle
        {
            get { return buttonStyle; }
            set
            {
                buttonStyle = value;
                FlatStyle = value == BorderStyles.NoBorder ? FlatStyle.Flat : FlatStyle.Standard;
                FlatAppearance.BorderSize = value == BorderStyles.NoBorder ? 0 : 1;
            }
        }
    }

    /// <summary>
    /// An editor: hosts one Windows Forms control, holds the edit value and its repository item, and raises
    /// the item's events with the editor as sender.
    /// </summary>
    public abstract class BaseEdit : Control
    {
        RepositoryItem properties;
        object editValue;
        bool showing;
        /// <summary>Set while the grid loads a cell value into its in-place editor: no change events.</summary>
        internal bool Silent;
        /// <summary>Set by a change the user made and not yet posted to the grid.</summary>
        internal bool IsModified;
        internal readonly Control Inner;

        protected BaseEdit()
        {
            Inner = CreateInner();
            Inner.Dock = DockStyle.Fill;
            Inner.KeyDown += (sender, e) => OnKeyDown(e);
            Inner.Click += (sender, e) => OnClick(e);
            Controls.Add(Inner);
            Size = new Size(100, 20);
        }

        public event EventHandler EditValueChanged;

        public abstract string EditorTypeName { get; }

        public RepositoryItem Properties
        {
            get
            {
                if (properties == null) Attach(EditorRegistrationInfo.Default.Editors[EditorTypeName].CreateItem());
                return properties;
            }
        }

        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                ShowValue();
                if (!Silent) OnEditValueChanged();
            }
        }

        internal abstract Control CreateInner();

        internal abstract void ApplyProperties();

        /// <summary>Puts the edit value into the hosted control.</summary>
        internal abstract void ShowValueCore();

        /// <summary>Takes what the user typed into the hosted control as the edit value.</summary>
        internal virtual void CommitText() { }

        /// <summary>Passes the click that opened an in-place editor on to the part under the mouse.</summary>
        internal virtual void ActivateAt(Point point) { }

        internal void Attach(RepositoryItem item)
        {
            properties = item;
            item.Changed += (sender, e) => Reload();
            item.Appearance.Changed += (sender, e) => ApplyAppearance();
            Reload();
        }

        void Reload()
        {
            showing = true;
            try { ApplyAppearance(); ApplyProperties(); ShowValueCore(); }
            finally { showing = false; }
        }

        void ApplyAppearance()
        {
            AppearanceObject appearance = properties.Appearance;
            if (appearance.Options.UseBackColor) Inner.BackColor = appearance.BackColor;
            if (appearance.Options.UseForeColor) Inner.ForeColor = appearance.ForeColor;
            if (appearance.Options.UseFont) Inner.Font = appearance.Font;
        }

        void ShowValue()
        {
            if (properties == null) { Attach(EditorRegistrationInfo.Default.Editors[EditorTypeName].CreateItem()); return; }
            showing = true;
            try { ShowValueCore(); }
            finally { showing = false; }
        }

        /// <summary>Called by the hosted control when the user changes it.</summary>
        internal void SetValueFromInner(object value)
        {
            if (!showing) EditValue = value;
        }

        internal virtual void OnEditValueChanged()
        {
            IsModified = true;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Properties.RaiseClick(this, e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Inner.Focus();
        }
    }

    public class TextEdit : BaseEdit
    {
        TextBox Box => (TextBox)Inner;

        internal override Control CreateInner()
        {
            var box = new TextBox { BorderStyle = BorderStyle.FixedSingle };
            box.TextChanged += (sender, e) => SetValueFromInner(box.Text);
            return box;
        }

        public override string EditorTypeName => "TextEdit";

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

        public override string Text
        {
            get { return Inner == null ? string.Empty : Inner.Text; }
            set { EditValue = value; }
        }

        /// <summary>
        /// Stored but never read here, so it changes no tooltip; in DevExpress it allows HTML
        /// formatting in the editor's tooltip.
        /// </summary>
        public DefaultBoolean AllowHtmlTextInToolTip { get; set; }

        public int SelectionLength
        {
            get { return Box.SelectionLength; }
            set { Box.SelectionLength = value; }
        }

        public void ScrollToCaret() => Box.ScrollToCaret();

        internal override void ApplyProperties()
        {
            Box.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            Box.PasswordChar = Properties.PasswordChar;
            Box.ReadOnly = Properties.ReadOnly;
        }

        internal override void ShowValueCore() => Box.Text = EditValue == null ? string.Empty : EditValue.ToString();
    }

    public class ButtonEdit : TextEdit
    {
        public override string EditorTypeName => "ButtonEdit";

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            foreach (Button old in Controls.OfType<Button>().ToList())
            {
                Controls.Remove(old);
                old.Dispose();
            }
            bool hideText = Properties.TextEditStyle == TextEditStyles.HideTextEditor;
            Inner.Visible = !hideText;
            ((TextBox)Inner).ReadOnly |= Properties.TextEditStyle == TextEditStyles.DisableTextEditor;
            foreach (EditorButton editorButton in Properties.Buttons)
            {
                var button = new Button { Text = editorButton.DisplayText, Width = 22, Dock = hideText ? DockStyle.Fill : DockStyle.Right };
                button.Click += (sender, e) => OnClick(e);
                Controls.Add(button);
            }
        }

        internal override void ActivateAt(Point point)
        {
            (GetChildAtPoint(point, GetChildAtPointSkip.Invisible) as Button)?.PerformClick();
        }
    }

    public class ComboBoxEdit : BaseEdit
    {
        ComboBox Box => (ComboBox)Inner;

        internal override Control CreateInner()
        {
            // The DropDownList style here lets the user only pick a listed item. A DevExpress
            // combo box with the default text edit style also accepts typed text.
            var box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            box.SelectedIndexChanged += (sender, e) => SetValueFromInner(box.SelectedItem);
            return box;
        }

        public override string EditorTypeName => "ComboBoxEdit";

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return Properties.Items.IndexOf(EditValue); }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
        }

        public object SelectedItem
        {
            get { return SelectedIndex >= 0 ? EditValue : null; }
            set { EditValue = value; }
        }

        internal override void ApplyProperties()
        {
            Box.Items.Clear();
            Box.Items.AddRange(Properties.Items.ToArray());
            Box.Enabled = !Properties.ReadOnly;
        }

        internal override void ShowValueCore() => Box.SelectedIndex = SelectedIndex;

        internal override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        internal override void ActivateAt(Point point)
        {
            if (Box.Enabled) Box.DroppedDown = true;
        }
    }

    public class CheckEdit : BaseEdit
    {
        CheckBox Box => (CheckBox)Inner;

        internal override Control CreateInner()
        {
            var box = new CheckBox();
            box.CheckedChanged += (sender, e) => SetValueFromInner(box.Checked);
            return box;
        }

        public override string EditorTypeName => "CheckEdit";

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;

        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get { return EditValue is bool value && value; }
            set { EditValue = value; }
        }

        internal override void ApplyProperties()
        {
            Box.Text = Properties.Caption;
            Box.AutoCheck = !Properties.ReadOnly;
        }

        internal override void ShowValueCore() => Box.Checked = Checked;

        internal override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        internal override void ActivateAt(Point point)
        {
            if (Box.AutoCheck) Box.Checked = !Box.Checked;
        }
    }

    public class RadioGroup : BaseEdit
    {
        internal override Control CreateInner()
        {
            var panel = new Panel();
            panel.Resize += (sender, e) => LayoutButtons();
            return panel;
        }

        public override string EditorTypeName => "RadioGroup";

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;

        internal override void ApplyProperties()
        {
            foreach (Control old in Inner.Controls.Cast<Control>().ToList()) old.Dispose();
            foreach (RadioGroupItem item in Properties.Items)
            {
                var button = new RadioButton { Text = item.Description, Tag = item.Value, AutoCheck = !Properties.ReadOnly };
                button.CheckedChanged += (sender, e) => { if (button.Checked) SetValueFromInner(button.Tag); };
                Inner.Controls.Add(button);
            }
            LayoutButtons();
        }

        void LayoutButtons()
        {
            for (int i = 0; i < Inner.Controls.Count; i++)
                Inner.Controls[i].Bounds = RepositoryItemRadioGroup.Slot(Inner.ClientRectangle, i, Inner.Controls.Count);
        }

        internal override void ShowValueCore()
        {
            foreach (RadioButton button in Inner.Controls) button.Checked = Equals(button.Tag, EditValue);
        }

        internal override void ActivateAt(Point point)
        {
            if (Inner.GetChildAtPoint(point) is RadioButton button && button.AutoCheck) button.Checked = true;
        }
    }

    public class ZoomTrackBarControl : BaseEdit, ISupportInitialize
    {
        readonly ToolTip valueTip = new ToolTip();

        TrackBar Bar => (TrackBar)Inner;

        internal override Control CreateInner()
        {
            var bar = new TrackBar { TickStyle = TickStyle.None, AutoSize = false };
            bar.ValueChanged += (sender, e) => SetValueFromInner(bar.Value);
            bar.Scroll += (sender, e) => ShowValueToolTip();
            return bar;
        }

        public override string EditorTypeName => "ZoomTrackBar";

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemZoomTrackBar Properties => (RepositoryItemZoomTrackBar)base.Properties;

        public int Value
        {
            get { return Bar.Value; }
            set { EditValue = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, value)); }
        }

        internal override void ApplyProperties()
        {
            Bar.SetRange(Properties.Minimum, Math.Max(Properties.Minimum, Properties.Maximum));
            Bar.SmallChange = Properties.SmallChange;
            Bar.LargeChange = Math.Max(1, (Bar.Maximum - Bar.Minimum) / 10);
            Bar.Enabled = !Properties.ReadOnly;
        }

        internal override void ShowValueCore()
        {
            int value = EditValue == null ? Bar.Minimum : Convert.ToInt32(EditValue);
            Bar.Value = Math.Max(Bar.Minimum, Math.Min(Bar.Maximum, value));
        }

        void ShowValueToolTip()
        {
            if (!Properties.ShowValueToolTip) return;
            var e = new TrackBarValueToolTipEventArgs(new ToolTipControllerShowEventArgs { ToolTip = Bar.Value.ToString() });
            Properties.RaiseBeforeShowValueToolTip(this, e);
            int x = Bar.Maximum > Bar.Minimum ? (Bar.Value - Bar.Minimum) * Width / (Bar.Maximum - Bar.Minimum) : 0;
            valueTip.Show(e.ShowArgs.ToolTip, this, x, -20, 1500);
        }

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { }
    }

    /// <summary>The in-place editor of a <see cref="RepositoryItemSpinEdit"/>.</summary>
    class SpinEdit : BaseEdit
    {
        /// <summary>A spin box whose typed text can be validated into its value.</summary>
        class SpinBox : NumericUpDown
        {
            internal void Commit() => ValidateEditText();
        }

        SpinBox Box => (SpinBox)Inner;

        internal override Control CreateInner()
        {
            var box = new SpinBox();
            box.ValueChanged += (sender, e) => SetValueFromInner(box.Value);
            return box;
        }

        public override string EditorTypeName => "SpinEdit";

        internal override void ApplyProperties()
        {
            var item = (RepositoryItemSpinEdit)Properties;
            // MinValue and MaxValue both start at 0, and with both at 0 this box is fixed at 0.
            // DevExpress treats both being 0 as no limit on the value.
            Box.Minimum = item.MinValue;
            Box.Maximum = Math.Max(item.MinValue, item.MaxValue);
            Box.ReadOnly = item.ReadOnly;
        }

        internal override void CommitText() => Box.Commit();

        internal override void ShowValueCore()
        {
            decimal value = EditValue == null ? Box.Minimum : Convert.ToDecimal(EditValue);
            Box.Value = Math.Max(Box.Minimum, Math.Min(Box.Maximum, value));
        }
    }

    public class TrackBarValueToolTipEventArgs : EventArgs
    {
        internal TrackBarValueToolTipEventArgs(ToolTipControllerShowEventArgs showArgs) { ShowArgs = showArgs; }

        public ToolTipControllerShowEventArgs ShowArgs { get; }
    }

    public delegate void TrackBarValueToolTipEventHandler(object sender, TrackBarValueToolTipEventArgs e);

    /// <summary>What the printing of a grid hands to a repository item for one cell.</summary>
    public class PrintCellHelperInfo
    {
        internal PrintCellHelperInfo(object editValue, Rectangle rectangle)
        {
            EditValue = editValue;
            Rectangle = rectangle;
        }

        public object EditValue { get; }
        public Rectangle Rectangle { get; }
    }
}
