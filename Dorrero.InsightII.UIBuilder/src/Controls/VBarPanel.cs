using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using Dorrero.InsightII.UIBuilder.ExtraDisplayObjects;

namespace Dorrero.InsightII.UIBuilder.Controls
{
	/// <summary>
	/// Panel that draws two vertical bars side by side: the closing bar on the left half and the
	/// opening bar on the right half, filled from the values of its DrawObject.
	/// </summary>
	internal class VBarPanel : Panel
	{
		private InterrupterObject _interrupterObject;
		private System.ComponentModel.IContainer components;

		#region Constructor

		public VBarPanel()
		{
			InitializeComponent();
			// Double buffering, user painting and a full redraw on resize together stop the bars
			// from flickering and keep them scaled to the current size.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
		}
		#endregion

		#region Properties

		/// <summary>
		/// While this is null the panel paints only its default background.
		/// </summary>
		public InterrupterObject DrawObject
		{
			get { return _interrupterObject; }
			set { _interrupterObject = value; }
		}

		#endregion
		#region OnPaint

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_interrupterObject == null)
			{
				base.OnPaint(e);
				return;
			}
			// Holds the object's SyncRoot for the whole paint so its values cannot change between
			// the range checks and the drawing. The lock is released in the finally block, also
			// when the paint throws.
			object syncRoot = _interrupterObject.SyncRoot;
			Monitor.Enter(syncRoot);
			try
			{
			float fClosingInPercent, fvBarClosingHeight;
			Graphics gPanel = e.Graphics;
			// bar section contains 2 rectangles - one for interrupter Closing and one for interrupter Opening.
			RectangleF rfvBarClosing = new RectangleF(0, 0, Size.Width * 0.5F, Size.Height);
			RectangleF rfvBarOpening = new RectangleF(new PointF(rfvBarClosing.X + Size.Width * 0.5F, rfvBarClosing.Y), new SizeF(Size.Width * 0.5F, Size.Height));

			// Both bars are drawn off-screen into one bitmap that is blitted in a single call. The
			// bitmap is disposed after it is drawn.
			Bitmap bmp = new Bitmap(Size.Width, Size.Height);            
			using (Graphics g = Graphics.FromImage(bmp))
			{
                g.SmoothingMode = SmoothingMode.HighQuality;
                
                #region Closing
				// When the value sits exactly on either end of its range, the whole half is
				// painted in one brush and no proportional segment is drawn.
				if (_interrupterObject.ClosingValue == _interrupterObject.ClosingRangeMin || _interrupterObject.ClosingValue == _interrupterObject.ClosingRangeMax)
				{
					Brush barBrush = null;
					// IsStartOpen swaps which end is drawn solid and which is hatched, so the same
					// value reads as the reverse state.
					if (_interrupterObject.IsStartOpen)
					{
						if (_interrupterObject.ClosingValue == _interrupterObject.ClosingRangeMin)
							barBrush = new SolidBrush(Color.SkyBlue);
						else
							barBrush = new HatchBrush(HatchStyle.DarkDownwardDiagonal, Color.Gray);
					}
					else
					{
						if (_interrupterObject.ClosingValue == _interrupterObject.ClosingRangeMin)
							barBrush = new HatchBrush(HatchStyle.DarkDownwardDiagonal, Color.Gray);
						else
							barBrush = new SolidBrush(Color.SkyBlue);
					}
					g.FillRectangle(barBrush, rfvBarClosing);
					barBrush.Dispose();
				}
				else
				{
					// Uses the distance of the value from the minimum over the span of the range.
					// For example, with a range of 0 to 200 and a value
					// of 50 the result is 25 %, so the bottom quarter of a 100 px tall bar (25 px)
					// gets the second brush. The bar shows the value's position in its range.
					fClosingInPercent = (Single)Math.Abs(_interrupterObject.ClosingValue - _interrupterObject.ClosingRangeMin) / (Single)Math.Abs(_interrupterObject.ClosingRangeMax - _interrupterObject.ClosingRangeMin) * 100.0F;
					fvBarClosingHeight = Height * fClosingInPercent / 100;
					Brush firstBrushClosing = null, secondBrushClosing = null;
					if (!_interrupterObject.IsStartOpen)
					{
						firstBrushClosing = new HatchBrush(HatchStyle.DarkDownwardDiagonal, Color.Gray);
						secondBrushClosing = new SolidBrush(Color.SkyBlue);
					}
					else
					{
						firstBrushClosing = new SolidBrush(Color.SkyBlue);
						secondBrushClosing = new HatchBrush(HatchStyle.DarkDownwardDiagonal, Color.Gray);
					}
					// Fills the whole half with the first brush, then draws the second brush over
					// it from the bottom up to the computed height.
					g.FillRectangle(firstBrushClosing, rfvBarClosing);
					RectangleF rfSegmentClosing = new RectangleF(0, Size.Height - fvBarClosingHeight, Size.Width * 0.5F, fvBarClosingHeight);
					g.FillRectangle(secondBrushClosing, rfSegmentClosing);
					secondBrushClosing.Dispose();
					firstBrushClosing.Dispose();
				}
				#endregion
				#region Opening
				if (_interrupterObject.OpeningValue == _interrupterObject.OpeningRangeMin || _interrupterObject.OpeningValue == _interrupterObject.OpeningRangeMax)
				{
					Brush barBrush = null;
					if (_interrupterObject.IsStartOpen)
					{
						if (_interrupterObject.OpeningValue == _interrupterObject.OpeningRangeMin)
							barBrush = new SolidBrush(Color.Yellow);
						else
							barBrush = new HatchBrush(HatchStyle.DarkDownwardDiagonal, Color.Red);
					}
					else
					{
						if (_interrupterObject.OpeningValue == _interrupterObject.OpeningRangeMin)
							barBrush = new HatchBrush(HatchStyle.DarkDownwardDiagonal, Color.Red);
						else
							barBrush = new SolidBrush(Color.Yellow);
					}
					g.FillRectangle(barBrush, rfvBarOpening);
					barBrush.Dispose();
				}
				else
				{
					// Same share calculation as the closing bar, applied to the opening range. For
					// example, a range of 10 to 30 with a value of 15 gives (15 - 10) / 20 = 25 %.
					float fOpeningInPercent = (Single)Math.Abs(_interrupterObject.OpeningValue - _interrupterObject.OpeningRangeMin) / (Single)Math.Abs(_interrupterObject.OpeningRangeMax - _interrupterObject.OpeningRangeMin) * 100.0F;
					float fvBarOpeningHeight = Height * fOpeningInPercent / 100;
					Brush firstBrushOpening = null, secondBrushOpening = null;
					if (!_interrupterObject.IsStartOpen)
					{
						firstBrushOpening = new HatchBrush(HatchStyle.DarkDownwardDiagonal, Color.Red);
						secondBrushOpening = new SolidBrush(Color.Yellow);
					}
					else
					{
						firstBrushOpening = new SolidBrush(Color.Yellow);
						secondBrushOpening = new HatchBrush(HatchStyle.DarkDownwardDiagonal, Color.Red);
					}
					g.FillRectangle(firstBrushOpening, rfvBarOpening);
					RectangleF rfSegmentOpening = new RectangleF(Size.Width * 0.5F, Size.Height - fvBarOpeningHeight, Size.Width * 0.5F, fvBarOpeningHeight);
					g.FillRectangle(secondBrushOpening, rfSegmentOpening);
					secondBrushOpening.Dispose();
					firstBrushOpening.Dispose();
				}
				#endregion
			}

			gPanel.DrawImage(bmp, ClientRectangle);
			bmp.Dispose();
			}
			finally
			{
				Monitor.Exit(syncRoot);
			}
		}
		#endregion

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
            this.components = new System.ComponentModel.Container();
        }
	}
}
