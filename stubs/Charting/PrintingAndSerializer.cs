// Stand-in for the Windows Forms chart control (System.Windows.Forms.DataVisualization.Charting): printing and saving a chart's series.
namespace System.Windows.Forms.DataVisualization.Charting
{
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    public class PrintingManager
    {
        private readonly Chart _chart;

        internal PrintingManager(Chart chart)
        {
            _chart = chart;
            PrintDocument.PrintPage += (sender, e) => PrintPaint(e.Graphics, e.MarginBounds);
        }

        /// <summary>The document that prints the chart into the page margins.</summary>
        public PrintDocument PrintDocument { get; } = new PrintDocument();

        public void PrintPaint(Graphics graphics, Rectangle position)
        {
            _chart.Render(graphics, position, null);
        }

        public void PrintPreview()
        {
            using (PrintPreviewDialog dialog = new PrintPreviewDialog { Document = PrintDocument })
            {
                dialog.ShowDialog();
            }
        }
    }

    /// <summary>Saves a chart's areas and series with their points as tab-separated lines, and loads them back.</summary>
    public class ChartSerializer
    {
        private readonly Chart _chart;

        internal ChartSerializer(Chart chart)
        {
            _chart = chart;
        }

        /// <summary>
        /// Content is never read in this stub, so Save and Load always cover every area, series and
        /// point, whereas in the library it selects which parts of the chart the serializer saves
        /// and loads.
        /// </summary>
        public SerializationContents Content { get; set; }

        /// <summary>
        /// This stub writes one tab-separated line per area, series and point, unlike the library's
        /// serializer, which by default writes the chart as XML.
        /// </summary>
        public void Save(Stream stream)
        {
            using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8, 1024, true))
            {
                foreach (ChartArea area in _chart.ChartAreas)
                {
                    writer.WriteLine(Line("area", area.Name));
                }

                foreach (Series s in _chart.Series)
                {
                    writer.WriteLine(Line("series", s.Name, s.ChartArea, s.ChartType, s.Color.ToArgb(), s.YAxisType, s.XValueType, s.BorderWidth, s.MarkerStyle, s.MarkerSize, s.Enabled));
                    foreach (DataPoint p in s.Points)
                    {
                        writer.WriteLine(Line(new object[] { "point", p.XValue }.Concat(p.YValues.Cast<object>()).ToArray()));
                    }
                }
            }
        }

        /// <summary>Replaces the chart's areas and series by those in the stream.</summary>
        public void Load(Stream stream)
        {
            _chart.ChartAreas.Clear();
            _chart.Series.Clear();
            Series series = null;
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8, false, 1024, true))
            {
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                {
                    string[] f = line.Split('\t');
                    if (f[0] == "area")
                    {
                        _chart.ChartAreas.Add(new ChartArea(f[1]));
                    }
                    else if (f[0] == "series")
                    {
                        series = new Series(f[1])
                        {
                            ChartArea = f[2],
                            ChartType = Parse<SeriesChartType>(f[3]),
                            Color = Color.FromArgb(int.Parse(f[4], CultureInfo.InvariantCulture)),
                            YAxisType = Parse<AxisType>(f[5]),
                            XValueType = Parse<ChartValueType>(f[6]),
                            BorderWidth = int.Parse(f[7], CultureInfo.InvariantCulture),
                            MarkerStyle = Parse<MarkerStyle>(f[8]),
                            MarkerSize = int.Parse(f[9], CultureInfo.InvariantCulture),
                            Enabled = bool.Parse(f[10]),
                        };
                        _chart.Series.Add(series);
                    }
                    else if (f[0] == "point" && series != null)
                    {
                        series.Points.Add(new DataPoint(double.Parse(f[1], CultureInfo.InvariantCulture), f.Skip(2).Select(y => double.Parse(y, CultureInfo.InvariantCulture)).ToArray()));
                    }
                }
            }
        }

        private static T Parse<T>(string text) => (T)Enum.Parse(typeof(T), text);

        private static string Line(params object[] fields)
        {
            return string.Join("\t", fields.Select(f => f is double d ? d.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(f, CultureInfo.InvariantCulture)));
        }
    }
}
