// Stand-in for DevExpress WinForms: appearances, tool tips, look-and-feel and drawing helpers, written from this project's callers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum ToolTipIconType { None, Information, Error }

    /// <summary>Which values of an appearance are in force; assigning a value switches its flag on.</summary>
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseBorderColor { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    /// <summary>Colours and font of one painted element.</summary>
    public class AppearanceObject
    {
        Color backColor, backColor2, foreColor, borderColor;
        Font font;

        internal event EventHandler Changed;

        public AppearanceOptions Options { get; private set; } = new AppearanceOptions();
        public TextOptions TextOptions { get; private set; } = new TextOptions();
        public LinearGradientMode GradientMode { get; set; }
        public Color BackColor { get { return backColor; } set { backColor = value; Options.UseBackColor = true; OnChanged(); } }
        public Color BackColor2 { get { return backColor2; } set { backColor2 = value; OnChanged(); } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; Options.UseForeColor = true; OnChanged(); } }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; Options.UseBorderColor = true; OnChanged(); } }
        public Font Font { get { return font; } set { font = value; Options.UseFont = true; OnChanged(); } }

        void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        internal AppearanceObject Clone()
        {
            var copy = (AppearanceObject)MemberwiseClone();
            copy.Changed = null;
            copy.Options = new AppearanceOptions { UseBackColor = Options.UseBackColor, UseForeColor = Options.UseForeColor, UseFont = Options.UseFont, UseBorderColor = Options.UseBorderColor };
            copy.TextOptions = new TextOptions { HAlignment = TextOptions.HAlignment };
            return copy;
        }

        /// <summary>A copy of this appearance with the values that <paramref name="over"/> uses laid on top.</summary>
        internal AppearanceObject Merge(AppearanceObject over)
        {
            AppearanceObject result = Clone();
            if (over == null) return result;
            if (over.Options.UseBackColor) { result.BackColor = over.backColor; result.backColor2 = over.backColor2; result.GradientMode = over.GradientMode; }
            if (over.Options.UseForeColor) result.ForeColor = over.foreColor;
            if (over.Options.UseFont) result.Font = over.font;
            if (over.Options.UseBorderColor) result.BorderColor = over.borderColor;
            if (over.TextOptions.HAlignment != HorzAlignment.Default) result.TextOptions.HAlignment = over.TextOptions.HAlignment;
            return result;
        }

        internal Color Fore => Options.UseForeColor ? foreColor : SystemColors.ControlText;

        internal void FillBackground(Graphics g, Rectangle r, Color fallback)
        {
            if (r.Width <= 0 || r.Height <= 0) return;
            Color back = Options.UseBackColor ? backColor : fallback;
            using (Brush brush = Options.UseBackColor && !backColor2.IsEmpty
                ? new LinearGradientBrush(r, back, backColor2, GradientMode) : (Brush)new SolidBrush(back))
                g.FillRectangle(brush, r);
        }

        internal void DrawText(Graphics g, string text, Rectangle r, Font fallback)
        {
            TextFormatFlags align = TextOptions.HAlignment == HorzAlignment.Far ? TextFormatFlags.Right
                : TextOptions.HAlignment == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left;
            TextRenderer.DrawText(g, text, Options.UseFont ? font : fallback, Rectangle.Inflate(r, -3, 0), Fore,
                align | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }

    public class ToolTipControlInfo
    {
        public ToolTipControlInfo(object @object, string text, ToolTipIconType iconType)
        {
            Object = @object;
            Text = text;
            IconType = iconType;
        }

        internal object Object { get; }
        internal string Text { get; }
        internal ToolTipIconType IconType { get; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        internal ToolTipControllerGetActiveObjectInfoEventArgs(Point position) { ControlMousePosition = position; }

        public Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public string ToolTip { get; set; }
    }

    /// <summary>Asks its handlers what the mouse is over in each client control and shows the text they give.</summary>
    public class ToolTipController
    {
        readonly ToolTip tip = new ToolTip();
        object shownObject;
        string shownText;

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        public void AddClientControl(Control control)
        {
            control.MouseMove += (sender, e) => OnMouseMove(control, e.Location);
        }

        void OnMouseMove(Control control, Point position)
        {
            var e = new ToolTipControllerGetActiveObjectInfoEventArgs(position);
            GetActiveObjectInfo?.Invoke(this, e);
            ToolTipControlInfo info = e.Info;
            if (Equals(info?.Object, shownObject) && info?.Text == shownText) return;
            shownObject = info?.Object;
            shownText = info?.Text;
            tip.ToolTipIcon = info?.IconType == ToolTipIconType.Error ? ToolTipIcon.Error : ToolTipIcon.Info;
            tip.ToolTipTitle = info == null ? string.Empty : info.IconType.ToString();
            tip.SetToolTip(control, info?.Text);
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }

        public Graphics Graphics { get; }

        public void FillRectangle(Brush brush, Rectangle rect) => Graphics.FillRectangle(brush, rect);

        public void Dispose() { }
    }

    public static class XtraBufferedGraphicsManager
    {
        public static BufferedGraphicsContext Current => BufferedGraphicsManager.Current;
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, Office2003 }

    public class UserLookAndFeel
    {
        /// <summary>
        /// Only stored here: nothing in these stubs reads Style, whereas DevExpress controls paint
        /// by it.
        /// </summary>
        public LookAndFeelStyle Style { get; set; }
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }
}

namespace DevExpress.Accessibility
{
    /// <summary>
    /// These accessibility classes are empty here. The DevExpress ones expose each editor to
    /// accessibility clients.
    /// </summary>
    public class ButtonEditAccessible { }

    public class CheckEditAccessible { }

    public class RadioGroupAccessible { }

    public class ZoomTrackBarAccessible { }
}
