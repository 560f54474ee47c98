/*
 * Label that fills its whole client area with a dark downward diagonal hatch in HatchColor, red
 * unless changed, and then lets the base Label draw its text on top.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Dorrero.InsightII.UIBuilder.Controls
{
    public class HatchedLabel : Label
    {
        private System.ComponentModel.IContainer components;

        public HatchedLabel()
            : base()
        {
            this.InitializeComponent();

            // assign default hatch color
            HatchColor = Color.Red;
        }

        [ReadOnly(false)]
        public Color HatchColor { get; set; }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // The brush is created on each paint and disposed right after the fill.
            using (Brush hBrush = new HatchBrush(
                System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal, HatchColor))
            {
                pe.Graphics.FillRectangle(hBrush, ClientRectangle);
            }
            // Called after the fill so the text is drawn over the hatch rather than hidden by it.
            base.OnPaint(pe);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
