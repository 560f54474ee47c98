// Stand-in for the Windows Forms chart control (System.Windows.Forms.DataVisualization.Charting): series, data points and the chart's collections.
namespace System.Windows.Forms.DataVisualization.Charting
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;

    /// <summary>Base of the chart's parts; Tag carries the caller's own object.</summary>
    public abstract class ChartElement
    {
        public object Tag { get; set; }
    }

    /// <summary>A chart part that is found by its name.</summary>
    public abstract class ChartNamedElement : ChartElement
    {
        public string Name { get; set; } = "";
    }

    /// <summary>Looks shared by a series and its points; a point's empty values fall back to its series'.</summary>
    public class DataPointCustomProperties : ChartNamedElement
    {
        public Color Color { get; set; }
        public Color BorderColor { get; set; }
        public Color BackSecondaryColor { get; set; }
        public ChartHatchStyle BackHatchStyle { get; set; }
        public int BorderWidth { get; set; } = 1;
        public ChartDashStyle BorderDashStyle { get; set; } = ChartDashStyle.Solid;
        public int MarkerSize { get; set; } = 5;
        public MarkerStyle MarkerStyle { get; set; }
        public string ToolTip { get; set; } = "";
        public string AxisLabel { get; set; } = "";
        public bool IsVisibleInLegend { get; set; } = true;
    }

    public class Series : DataPointCustomProperties
    {
        private bool _enabled = true;

        public Series() : this("")
        {
        }

        public Series(string name)
        {
            Name = name;
            Points = new DataPointCollection(this);
        }

        /// <summary>Name of the chart area the series is drawn in; empty means the first.</summary>
        public string ChartArea { get; set; } = "";
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;
        public ChartValueType XValueType { get; set; }
        public AxisType YAxisType { get; set; }
        public DataPointCollection Points { get; }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; Owner?.Invalidate(); }
        }

        internal Chart Owner { get; set; }

        internal bool IsDateX => XValueType == ChartValueType.DateTime || XValueType == ChartValueType.Time;
    }

    public class DataPoint : DataPointCustomProperties
    {
        public DataPoint(double x, params double[] yValues)
        {
            XValue = x;
            YValues = yValues.Length > 0 ? yValues : new double[] { 0 };
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    /// <summary>A collection that redraws its chart when it changes.</summary>
    public class ChartCollection<T> : Collection<T>
    {
        internal Func<Chart> Owner = () => null;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Attach(item, Owner());
            Owner()?.Invalidate();
        }

        protected override void SetItem(int index, T item)
        {
            Attach(this[index], null);
            base.SetItem(index, item);
            Attach(item, Owner());
            Owner()?.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            Attach(this[index], null);
            base.RemoveItem(index);
            Owner()?.Invalidate();
        }

        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                Attach(item, null);
            }

            base.ClearItems();
            Owner()?.Invalidate();
        }

        /// <summary>Ties an added item to the chart, or unties a removed one (chart null).</summary>
        internal virtual void Attach(T item, Chart chart)
        {
        }
    }

    public class SeriesCollection : ChartCollection<Series>
    {
        internal override void Attach(Series item, Chart chart) => item.Owner = chart;
    }

    public class ChartAreaCollection : ChartCollection<ChartArea>
    {
        public ChartArea this[string name] => this.First(a => a.Name == name);

        internal override void Attach(ChartArea item, Chart chart) => item.Owner = chart;
    }

    public class LegendCollection : ChartCollection<Legend>
    {
        public Legend this[string name] => this.First(l => l.Name == name);

        public Legend Add(string name)
        {
            Legend legend = new Legend(name);
            Add(legend);
            return legend;
        }
    }

    public class DataPointCollection : ChartCollection<DataPoint>
    {
        private readonly Series _series;

        internal DataPointCollection(Series series)
        {
            _series = series;
            Owner = () => _series.Owner;
        }

        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
            return Count - 1;
        }

        public int AddXY(object xValue, params object[] yValue)
        {
            Add(new DataPoint(ToX(xValue), yValue.Select(ToDouble).ToArray()));
            return Count - 1;
        }

        /// <summary>Replaces the points by pairs of the x values and each list of y values, taken by position.</summary>
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            List<object> xs = xValue.Cast<object>().ToList();
            List<List<object>> ys = yValues.Select(y => y.Cast<object>().ToList()).ToList();
            Clear();
            for (int i = 0; i < xs.Count; i++)
            {
                Add(new DataPoint(ToX(xs[i]), ys.Select(y => ToDouble(y[i])).ToArray()));
            }
        }

        /// <summary>Dates are kept as OLE dates, in days; the first one makes an Auto series a date series.</summary>
        private double ToX(object value)
        {
            if (value is DateTime && _series.XValueType == ChartValueType.Auto)
            {
                _series.XValueType = ChartValueType.DateTime;
            }

            return ToDouble(value);
        }

        private static double ToDouble(object value)
        {
            return value is DateTime date ? date.ToOADate() : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }
}
