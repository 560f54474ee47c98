// Stand-in for the Windows Forms chart control (System.Windows.Forms.DataVisualization.Charting): chart areas, axes, legends and titles.
namespace System.Windows.Forms.DataVisualization.Charting
{
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Linq;

    public class ChartArea : ChartNamedElement
    {
        private Axis _axisX;
        private Axis _axisY;
        private Axis _axisY2;

        public ChartArea() : this("")
        {
        }

        public ChartArea(string name)
        {
            Name = name;
            AxisX = new Axis();
            AxisY = new Axis();
            AxisY2 = new Axis();
        }

        public Axis AxisX { get { return _axisX; } set { _axisX = value.Bind(this, AxisKind.X); } }
        public Axis AxisY { get { return _axisY; } set { _axisY = value.Bind(this, AxisKind.Y); } }
        public Axis AxisY2 { get { return _axisY2; } set { _axisY2 = value.Bind(this, AxisKind.Y2); } }
        public Cursor CursorX { get; } = new Cursor();
        public Cursor CursorY { get; } = new Cursor();

        /// <summary>The plot inside the area, in percent of the area, unless Auto.</summary>
        public ElementPosition InnerPlotPosition { get; } = new ElementPosition();

        /// <summary>With AlignmentStyle PlotPosition, the plot takes the left edge and width of this area's plot.</summary>
        public string AlignWithChartArea { get; set; }
        public AreaAlignmentStyles AlignmentStyle { get; set; }
        public Color BackColor { get; set; }
        public Color BackSecondaryColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public int ShadowOffset { get; set; }

        internal Chart Owner { get; set; }

        /// <summary>The plot rectangle of the last layout on screen.</summary>
        internal Rectangle Plot { get; set; }

        internal bool Shows(Series series)
        {
            return series.ChartArea == Name || (string.IsNullOrEmpty(series.ChartArea) && Owner?.ChartAreas.IndexOf(this) == 0);
        }

        internal bool HasSecondary => Owner != null && Owner.Series.Any(s => s.Enabled && Shows(s) && s.YAxisType == AxisType.Secondary);

        internal bool IsDateX => Owner != null && Owner.Series.Any(s => Shows(s) && s.IsDateX);
    }

    internal enum AxisKind { X, Y, Y2 }

    public class Axis : ChartElement
    {
        public Axis()
        {
            ScaleView = new AxisScaleView(this);
        }

        /// <summary>Fixed ends of the axis; NaN takes them from the data.</summary>
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;

        /// <summary>Step of the labels; 0 or less picks one from the axis length.</summary>
        public double Interval { get; set; }
        public IntervalAutoMode IntervalAutoMode { get; set; }
        public string Title { get; set; } = "";
        public StringAlignment TitleAlignment { get; set; } = StringAlignment.Center;
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Grid MajorGrid { get; } = new Grid { Enabled = true };
        public Grid MinorGrid { get; } = new Grid();
        public TickMark MajorTickMark { get; } = new TickMark { Enabled = true };
        public TickMark MinorTickMark { get; } = new TickMark();
        public AxisScaleView ScaleView { get; }
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
        public Collection<StripLine> StripLines { get; } = new Collection<StripLine>();

        internal ChartArea Area { get; private set; }
        internal AxisKind Kind { get; private set; }

        /// <summary>Length in pixels at the last layout; it sets how many labels fit.</summary>
        internal int Pixels { get; set; } = 300;

        internal bool IsDate => Kind == AxisKind.X && Area != null && Area.IsDateX;

        internal Axis Bind(ChartArea area, AxisKind kind)
        {
            Area = area;
            Kind = kind;
            return this;
        }

        internal double GetInterval(double low, double high)
        {
            if (Interval > 0)
            {
                return Interval;
            }

            double raw = (high - low) / Math.Max(2, Pixels / (Kind == AxisKind.X ? 110 : 40));
            if (IsDate && raw < 1)
            {
                double[] seconds = { 0.001, 0.002, 0.005, 0.01, 0.02, 0.05, 0.1, 0.2, 0.5, 1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600, 7200, 10800, 21600, 43200, 86400 };
                return seconds.First(s => s >= raw * 86400) / 86400;
            }

            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double ratio = raw / magnitude;
            return (ratio <= 1 ? 1 : ratio <= 2 ? 2 : ratio <= 5 ? 5 : 10) * magnitude;
        }

        /// <summary>The whole range: Minimum and Maximum where set, else the data of the area's enabled
        /// series on this axis, widened on a Y axis to whole intervals and on X by half a column.</summary>
        internal void GetRange(out double low, out double high)
        {
            low = double.MaxValue;
            high = double.MinValue;
            double pad = 0;
            foreach (Series series in Area?.Owner?.Series.Where(s => s.Enabled && Area.Shows(s)) ?? Enumerable.Empty<Series>())
            {
                if (Kind != AxisKind.X && (Kind == AxisKind.Y2) != (series.YAxisType == AxisType.Secondary))
                {
                    continue;
                }

                foreach (DataPoint point in series.Points)
                {
                    double value = Kind == AxisKind.X ? point.XValue : point.YValues[0];
                    low = Math.Min(low, value);
                    high = Math.Max(high, value);
                }

                if (Kind == AxisKind.X && series.ChartType == SeriesChartType.Column && series.Points.Count > 1)
                {
                    pad = Math.Max(pad, (high - low) / (series.Points.Count - 1) / 2);
                }
            }

            if (low > high)
            {
                low = 0;
                high = 1;
            }
            else if (low == high)
            {
                low -= 1;
                high += 1;
            }

            if (Kind == AxisKind.X)
            {
                low -= pad;
                high += pad;
            }
            else
            {
                double interval = GetInterval(low, high);
                low = Math.Floor(low / interval) * interval;
                high = Math.Ceiling(high / interval) * interval;
            }

            low = double.IsNaN(Minimum) ? low : Minimum;
            high = double.IsNaN(Maximum) ? high : Maximum;
            if (high <= low)
            {
                high = low + 1;
            }
        }

        /// <summary>The shown range: the zoomed view, else the whole range.</summary>
        internal void GetView(out double low, out double high)
        {
            GetRange(out low, out high);
            if (ScaleView.IsZoomed)
            {
                low = ScaleView.Position;
                high = low + ScaleView.Size;
            }
        }
    }

    /// <summary>The part of an axis that is shown; not zoomed while Size is NaN.</summary>
    public class AxisScaleView
    {
        private readonly Axis _axis;
        private double _position = double.NaN;

        internal AxisScaleView(Axis axis)
        {
            _axis = axis;
        }

        public bool Zoomable { get; set; } = true;
        public double Size { get; set; } = double.NaN;
        public DateTimeIntervalType SizeType { get; set; }

        public double Position
        {
            get
            {
                double low, high;
                _axis.GetRange(out low, out high);
                return IsZoomed && !double.IsNaN(_position) ? _position : low;
            }

            set
            {
                _position = value;
                _axis.Area?.Owner?.Invalidate();
            }
        }

        public double ViewMaximum
        {
            get
            {
                double low, high;
                _axis.GetView(out low, out high);
                return high;
            }
        }

        internal bool IsZoomed => !double.IsNaN(Size) && Size > 0;

        /// <summary>Shows viewSize axis units from viewPosition on; a NaN size shows the whole axis again.</summary>
        public void Zoom(double viewPosition, double viewSize, DateTimeIntervalType viewSizeType, bool saveState)
        {
            _position = viewPosition;
            Size = viewSize;
            SizeType = viewSizeType;
            _axis.Area?.Owner?.Invalidate();
        }
    }

    public class AxisScrollBar
    {
        public bool IsPositionedInside { get; set; } = true;
    }

    public class Grid
    {
        public bool Enabled { get; set; }

        /// <summary>Step of the grid lines; 0 uses the axis interval.</summary>
        public double Interval { get; set; }
        public Color LineColor { get; set; } = Color.Black;
    }

    public class TickMark : Grid
    {
    }

    public class LabelStyle
    {
        public bool Enabled { get; set; } = true;

        /// <summary>A .NET format for the labels, dates or numbers, optionally in braces.</summary>
        public string Format { get; set; } = "";
        public double Interval { get; set; }
        public double IntervalOffset { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public DateTimeIntervalType IntervalOffsetType { get; set; }
    }

    /// <summary>The area's cursor: with IsUserSelectionEnabled a drag over the plot zooms a zoomable
    /// axis (for Y, the axis that AxisType names), its ends snapped to Interval.</summary>
    public class Cursor
    {
        public AxisType AxisType { get; set; }
        public bool IsUserEnabled { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
        public double Interval { get; set; } = 1;
    }

    /// <summary>A band across the plot from IntervalOffset, StripWidth wide, repeated every Interval when it is above 0.</summary>
    public class StripLine
    {
        public Color BackColor { get; set; }
        public double Interval { get; set; }
        public double IntervalOffset { get; set; }
        public DateTimeIntervalType IntervalOffsetType { get; set; }
        public double StripWidth { get; set; }
        public DateTimeIntervalType StripWidthType { get; set; }
    }

    /// <summary>A position in percent of the parent.</summary>
    public class ElementPosition
    {
        public bool Auto { get; set; } = true;
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
    }

    public class Title : ChartNamedElement
    {
        public Title(string text, Docking docking, Font font, Color color)
        {
            Text = text;
            Docking = docking;
            Font = font;
            ForeColor = color;
        }

        public string Text { get; set; }
        public Docking Docking { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
    }

    /// <summary>A legend, drawn right of the chart areas, listing its custom items.</summary>
    public class Legend : ChartNamedElement
    {
        public Legend(string name)
        {
            Name = name;
        }

        public Collection<LegendItem> CustomItems { get; } = new Collection<LegendItem>();
        public string DockedToChartArea { get; set; }
        public bool IsDockedInsideChartArea { get; set; } = true;
        public bool IsTextAutoFit { get; set; } = true;
    }

    /// <summary>A legend row of cells; with no cells it shows a symbol of its colour and its name.</summary>
    public class LegendItem : ChartNamedElement
    {
        public Color Color { get; set; }
        public Collection<LegendCell> Cells { get; } = new Collection<LegendCell>();
    }

    public class LegendCell : ChartNamedElement
    {
        public LegendCell()
        {
        }

        public LegendCell(LegendCellType cellType, string text, ContentAlignment alignment)
        {
            CellType = cellType;
            Text = text;
        }

        public LegendCellType CellType { get; set; }
        public string Text { get; set; } = "";

        /// <summary>Path of the image file an Image cell shows.</summary>
        public string Image { get; set; } = "";

        /// <summary>Sizes in percent of the font height; empty takes the defaults.</summary>
        public Size ImageSize { get; set; }
        public Size SeriesSymbolSize { get; set; } = new Size(200, 70);
    }

    public class HitTestResult
    {
        /// <summary>The legend item or data point under the spot, or null.</summary>
        public object Object { get; internal set; }
    }
}
