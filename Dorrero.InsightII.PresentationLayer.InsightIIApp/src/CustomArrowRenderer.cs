/*
 * Replaces the drop-down arrow drawing of ToolStripSplitButton items: it paints the drop-down area
 * in a colour for the button's state, then draws a 9 by 6 downward triangle centred in it. Every
 * other item keeps the base renderer's arrow.
 */
using System.Windows.Forms;
using Dorrero.InsightII.PresentationLayer;
using System.Drawing;

public class CustomArrowRenderer : ToolStripProfessionalRenderer
{
    protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
    {
        ToolStripSplitButton splitButton = e.Item as ToolStripSplitButton;
        if (splitButton != null)
        {
            Color arrowColor;
            if (splitButton.Pressed)
            {
                arrowColor = ColorTable.ButtonPressedGradientMiddle;
            }
            else if (splitButton.Selected)
            {
                // Hover colour, used while the button is selected but not pressed.
                arrowColor = Color.FromArgb(184, 212, 244);
            }
            else
            {
                arrowColor = e.Item.BackColor;
            }

            using (Brush brush = new SolidBrush(arrowColor))
            {
                e.Graphics.FillRectangle(brush, splitButton.DropDownButtonBounds);
            }

            Rectangle bounds = splitButton.DropDownButtonBounds;
            Size arrowSize = new Size(9, 6);
            // Centres the triangle: for bounds at (100, 0) sized 11 by 22, the corner is (100 + 1,
            // 0 + 8) = (101, 8).
            Point arrowLocation = new Point(bounds.Left + (bounds.Width - arrowSize.Width) / 2, bounds.Top + (bounds.Height - arrowSize.Height) / 2);

            // The triangle uses the event's arrow colour, not the state colour used for the
            // background fill.
            DrawArrow(e.Graphics, arrowLocation, arrowSize, e.ArrowColor);
        }
        else
        {
            base.OnRenderArrow(e);
        }
    }

    /// <summary>
    /// Fills a downward triangle from the top-left corner: with (101, 8) and 9 by 6 the points are
    /// (101, 8), (110, 8) and (105, 14).
    /// </summary>
    private void DrawArrow(Graphics g, Point location, Size size, Color color)
    {
        using (Brush brush = new SolidBrush(color))
        {
            Point[] arrowPoints = new Point[]
            {
                new Point(location.X, location.Y),
                new Point(location.X + size.Width, location.Y),
                new Point(location.X + size.Width / 2, location.Y + size.Height)
            };

            g.FillPolygon(brush, arrowPoints);
        }
    }
}
