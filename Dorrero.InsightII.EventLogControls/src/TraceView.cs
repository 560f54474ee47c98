/*
 * Builds a trace view of an event log around the controller's current entry. Analog fields are
 * drawn as lines or points in the upper chart area, and chosen digital bits are drawn as stacked
 * step traces in the lower one. At construction the defined analog and digital events become
 * cached chart series, colour swatches and empty snapshot lists. UpdateView then picks a window of
 * entries, either a time span or a count of entries on each side, refills the shared timestamp and
 * snapshot lists, and the two update methods bind them to the series. The checked list and the
 * grid choose which traces are drawn, and the zoom trackbar sets the window width.
 */
namespace Dorrero.InsightII.EventLogControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer;
    using Dorrero.InsightII.DataClient.Models.DataLoggers;
    using Dorrero.InsightII.DataClient.Models;
    using DevExpress.XtraEditors.Repository;
    using Dorrero.InsightII.Interfaces;
    using MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle;

    /// <summary>
    /// Class holding UI & its associated logic of TraceView mode.
    /// </summary>
    internal class TraceView : UserControl, IEventLogView
    {
        /// <summary>
        /// list of Analog Events.
        /// </summary>
        private List<AnalogEvent> _availableAnalogTraces = new List<AnalogEvent>();

        /// <summary>
        /// dictionary of digital events
        /// </summary>
        private Dictionary<string, DigitalEvent> _availableDigitalTraces = new Dictionary<string, DigitalEvent>();

        /// <summary>
        /// dictionary of selected digital events.
        /// </summary>
        private Dictionary<int, DigitalEvent> _digitalPlots = new Dictionary<int, DigitalEvent>();

        /// <summary>
        /// dictionary of selected analog events.
        /// </summary>
        private Dictionary<int, AnalogEvent> _analogPlots = new Dictionary<int, AnalogEvent>();

        /// <summary>
        /// The user defined plot color for the event bits.
        /// </summary>
        private static Dictionary<int, Color> _digitalPlotColors = new Dictionary<int, Color>();

        /// <summary>
        /// digital control UI datasource map
        /// </summary>
        private Dictionary<string, Series> _digitalDataSeriesMap = new Dictionary<string, Series>();

        /// <summary>
        /// digital control UI dashed line datasource map
        /// </summary>
        private Dictionary<string, Series> _digitalLowerLevelSeriesMap = new Dictionary<string, Series>();

        /// <summary>
        /// analog control UI datasource map
        /// </summary>
        private Dictionary<int, Series> _analogDataSeriesMap = new Dictionary<int, Series>();

        /// <summary>
        /// digital  event's snapshot value collection
        /// </summary>
        private Dictionary<int, Dictionary<int, List<int>>> _mapEventSnapShotBitValueCollection = new Dictionary<int, Dictionary<int, List<int>>>();

        /// <summary>
        /// analog event's snapshot value collection
        /// </summary>
        private Dictionary<int, List<double>> _mapEventSnapShotAnalogFieldValueCollection = new Dictionary<int, List<double>>();

        /// <summary>
        /// Logged date timestamp in X axis
        /// </summary>
        private List<DateTime> _xAxisCoordinateList = new List<DateTime>();

        /// <summary>
        /// the wrong timestamp that was rectified by user.
        /// </summary>
        private DateTime _inCorrecttimeStamp;

        /// <summary>
        /// the last timestamp in event definitions file.
        /// </summary>
        private DateTime _lastTimeStamp;

        /// <summary>
        /// the first timestamp in event definitions file.
        /// </summary>
        private DateTime _firstTimeStamp;

        /// <summary>
        /// The event log view controller
        /// </summary>
        private IEventLogViewController _controller;

        /// <summary>
        /// Draws the current-entry cursor in the analog area as a vertical line.
        /// UpdateAnalogTracesPoints clears and rebinds it on every redraw.
        /// </summary>
        private Series _cursorAnalog = new Series("CursorAnalog");

        /// <summary>
        /// The cursor of the digital area, cleared and rebound by UpdateDigitalTracePoints.
        /// </summary>
        private Series _cursorDigital = new Series("CursorDigital");

        /// <summary>
        /// Time of the current entry when it has neighbours on both sides, otherwise null.
        /// UpdateView sets it, and both update methods draw their cursor at it only when it has a
        /// value.
        /// </summary>
        private DateTime? _chartAreaMedian;

        /// <summary>
        /// analog ui marker image collection
        /// </summary>
        private ImageList analogImageList = new ImageList();

        /// <summary>
        /// digital grid far left marker image collection
        /// </summary>
        private ImageList digitalImageList = new ImageList();

        private ImageList digitalImagelist_new = new ImageList();

        /// <summary>
        /// Trackbar value. In points mode it is the number of entries taken on each side of the
        /// current one; in time mode it is the input of GetTimeAroundMidSeconds. It starts at 2,
        /// the same as the designer's trackbar value.
        /// </summary>
        private int _offsetAroundMid = 2;

        /// <summary>
        /// Initializes static members of the <see cref="TraceView"/> class.
        /// </summary>
        static TraceView()
        {
            #region Digital Plot Colors
            // Palette of 32 colours keyed 0 to 31. Digital row i and analog trace i both take
            // colour i.
            _digitalPlotColors = new Dictionary<int, Color>();
            _digitalPlotColors[0] = Color.Gold;
            _digitalPlotColors[1] = Color.DarkRed;
            _digitalPlotColors[2] = Color.Aqua;
            _digitalPlotColors[3] = Color.Blue;
            _digitalPlotColors[4] = Color.BlueViolet;
            _digitalPlotColors[5] = Color.HotPink;
            _digitalPlotColors[6] = Color.GreenYellow;
            _digitalPlotColors[7] = Color.Green;
            _digitalPlotColors[8] = Color.Silver;
            _digitalPlotColors[9] = Color.Cyan;
            _digitalPlotColors[10] = Color.DarkGray;
            _digitalPlotColors[11] = Color.DarkOrange;
            _digitalPlotColors[12] = Color.AntiqueWhite;
            _digitalPlotColors[13] = Color.DarkViolet;
            _digitalPlotColors[14] = Color.DeepSkyBlue;

            _digitalPlotColors[15] = Color.AliceBlue;
            _digitalPlotColors[16] = Color.Brown;
            _digitalPlotColors[17] = Color.Beige;
            _digitalPlotColors[18] = Color.Azure;
            _digitalPlotColors[19] = Color.Lavender;
            _digitalPlotColors[20] = Color.LightGoldenrodYellow;
            _digitalPlotColors[21] = Color.Lime;
            _digitalPlotColors[22] = Color.LimeGreen;
            _digitalPlotColors[23] = Color.Maroon;
            _digitalPlotColors[24] = Color.Olive;
            _digitalPlotColors[25] = Color.Orange;
            _digitalPlotColors[26] = Color.Chocolate;
            _digitalPlotColors[27] = Color.RoyalBlue;
            _digitalPlotColors[28] = Color.Teal;
            _digitalPlotColors[29] = Color.WhiteSmoke;
            _digitalPlotColors[30] = Color.Yellow;
            _digitalPlotColors[31] = Color.SeaGreen;
            #endregion
        }

        /// <summary>
        /// Order matters here. InitializeComponent creates the chart and the lists, and both trace
        /// setups must fill the series maps and snapshot lists before UpdateView reads them.
        /// Checking the first analog item last raises ItemChecked, which adds that trace's series
        /// and draws it. Items[0] requires at least one defined analog event. The three timestamps
        /// are used only by AddVerticalStripLine.
        /// </summary>
        public TraceView(IEventLogViewController controller, DateTime IncorrectTimeStamp, DateTime lastTimeStamp, DateTime firstTimeStamp)
        {
            this.InitializeComponent();

            this._inCorrecttimeStamp = IncorrectTimeStamp;
            this._lastTimeStamp = lastTimeStamp;
            this._firstTimeStamp = firstTimeStamp;

            _controller = controller;
            int columnWidth = 0;

            chkListAnalogTraces.Columns[0].Width = -1;// adjust in initilaization of analog events.
            cloneChkListAnalogTraces.Columns[0].Width = -1;
            // The two cursor series are white step lines, one per chart area, kept out of the
            // legend. The word Cursor in their names lets the removal loops skip them when they
            // clear trace series.
            _cursorAnalog.Color = Color.White;
            _cursorAnalog.XValueType = ChartValueType.DateTime;
            _cursorAnalog.ChartType = SeriesChartType.StepLine;
            _cursorAnalog.ChartArea = this.chartCntrlMain.ChartAreas[0].Name;
            _cursorAnalog.IsVisibleInLegend = false;
            _cursorDigital.Color = Color.White;
            _cursorDigital.IsVisibleInLegend = false;
            _cursorDigital.XValueType = ChartValueType.DateTime;
            _cursorDigital.ChartType = SeriesChartType.StepLine;
            _cursorDigital.ChartArea = this.chartCntrlMain.ChartAreas[1].Name;
            this.chartCntrlMain.Series.Add(_cursorAnalog);
            this.chartCntrlMain.Series.Add(_cursorDigital);

            //add format in xaxis
            this.chartCntrlMain.ChartAreas[0].AxisX.LabelStyle.Format = "{dd-MM-yyyy HH:mm:ss.fff}";
            this.chartCntrlMain.ChartAreas[1].AxisX.LabelStyle.Format = "{dd-MM-yyyy HH:mm:ss.fff}";
            // UpdateView clears and refills the snapshot lists that these two setup methods
            // create, so both must run first.
            this.SetAnalogTraces();
            this.SetDigitalTraces();
            this.UpdateView(true);
            this.AddVerticalStripLine();
            // Checking this item raises chkListAnalogTraces_ItemChecked, which first puts an
            // analog series on the chart. Until then _analogPlots is empty, so UpdateView drew
            // nothing in the analog area.
            this.chkListAnalogTraces.Items[0].Checked = true;

            // Once the items exist, the column width is doubled for both the visible list and its
            // clone.
            columnWidth = this.chkListAnalogTraces.Columns[0].Width * 2;
            this.chkListAnalogTraces.Columns[0].Width = columnWidth;

            columnWidth = this.cloneChkListAnalogTraces.Columns[0].Width * 2;
            this.cloneChkListAnalogTraces.Columns[0].Width = columnWidth;
        }

        /// <summary>
        /// Copies the controller's digital events and makes a swatch for each of the first eight.
        /// It indexes every event by display name, creates an empty snapshot list per field and
        /// bit, and builds a data series and a dashed lower-level series for each event. It then
        /// fills the grid rows with the first eight names as the default plot selection.
        /// </summary>
        private void SetDigitalTraces()
        {
            List<DigitalEvent> allDigitalEvents = new List<DigitalEvent>(_controller.DefinedDigitalEvents);

            // Seven rows are added. Together with the grid's default row for new entries, this
            // gives the eight rows that the fill loop below indexes.
            this.dataGridView1.Rows.Add(7);

            List<string> digitalTraces = new List<string>();

            for (int index = 0; index < allDigitalEvents.Count; index++)
            {
                // Only the first eight events get a swatch, matching the eight grid rows. Swatch i
                // uses palette colour i.
                if (index < 8)
                {
                    #region plot color & marker
                    // configure the symbol colors in the grid
                    Bitmap bmp = new Bitmap(12, 12);
                    // Each swatch is a 12 by 12 bitmap with a one-pixel black outline from 0 to 11
                    // and a 10 by 10 fill inside it, starting at 1,1.
                    Rectangle rect = new Rectangle(0, 0, 11, 11);
                    Graphics g = Graphics.FromImage(bmp);
                    g.DrawRectangle(new Pen(Brushes.Black, 1), rect);
                    SolidBrush sb = new SolidBrush(_digitalPlotColors[index]);
                    g.FillRectangle(sb, 1, 1, 10, 10);
                    digitalImageList.Images.Add(bmp);
                    #endregion
                }

                // Dictionary.Add throws if two digital events share a display name. The name is
                // the key used by the grid and by both digital series maps.
                _availableDigitalTraces.Add(allDigitalEvents[index].DisplayName, allDigitalEvents[index]);
                digitalTraces.Add(allDigitalEvents[index].DisplayName);

                // Several bits can share one FieldID, so the per-field dictionary is created once
                // and each bit position gets its own list. UpdateView appends one integer per
                // window entry to these lists.
                if (!_mapEventSnapShotBitValueCollection.ContainsKey(allDigitalEvents[index].FieldID))
                {
                    _mapEventSnapShotBitValueCollection.Add(allDigitalEvents[index].FieldID, new Dictionary<int, List<int>>());
                }

                _mapEventSnapShotBitValueCollection[allDigitalEvents[index].FieldID][allDigitalEvents[index].BitPosition] = new List<int>();
            }

            // pre-cache all the point collection of all digital events in UI
            ChartArea chartArea = this.chartCntrlMain.ChartAreas[1];
            int counter = 0;
            foreach (KeyValuePair<string, DigitalEvent> entry in _availableDigitalTraces)
            {
                DigitalEvent digitalEvent = entry.Value;

                // Each event gets a step-line series for its bit values and a dashed straight
                // series. UpdateDigitalTracePoints lays the dashed series along the trace's low
                // level across the whole window. Both start named by the event ID, and the first
                // eight are renamed to their grid row below.
                Series dataSeries = new Series();
                dataSeries.XValueType = ChartValueType.DateTime;
                dataSeries.ToolTip = "X: #VALX{HH:mm:ss.fff}\n" + entry.Value.DisplayName;
                dataSeries.ChartArea = chartArea.Name;
                dataSeries.IsVisibleInLegend = false;
                dataSeries.ChartType = SeriesChartType.StepLine;
                dataSeries.Name = digitalEvent.ID;
                dataSeries.MarkerStyle = MarkerStyle.None;

                _digitalDataSeriesMap[entry.Value.DisplayName] = dataSeries;

                Series dataSeriesLowerLevel = new Series();
                dataSeriesLowerLevel.XValueType = ChartValueType.DateTime;
                dataSeriesLowerLevel.ToolTip = "X: #VALX{HH:mm:ss.fff}\n" + entry.Value.DisplayName;
                dataSeriesLowerLevel.ChartArea = chartArea.Name;
                dataSeriesLowerLevel.IsVisibleInLegend = false;
                dataSeriesLowerLevel.ChartType = SeriesChartType.Line;
                dataSeriesLowerLevel.Name = digitalEvent.ID + "LOWER";
                dataSeriesLowerLevel.MarkerStyle = MarkerStyle.None;

                dataSeriesLowerLevel.BorderDashStyle = ChartDashStyle.Dash;
                _digitalLowerLevelSeriesMap[entry.Value.DisplayName] = dataSeriesLowerLevel;

                counter++;
            }

            // create the names collection datasource for digital events dropdown
            this.dataGridView1.CellValueChanged -= new DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);

            // The handler is detached while the rows are filled so the initial values do not run
            // the selection logic. With fewer than eight digital events the last rows stay empty.
            for (int index = 0; index < 8 && index < digitalTraces.Count; index++)
            {
                ((DataGridViewImageCell)this.dataGridView1.Rows[index].Cells[0]).Value = digitalImageList.Images[index];
                ((DataGridViewComboBoxCell)this.dataGridView1.Rows[index].Cells[1]).DataSource = digitalTraces;
                ((DataGridViewComboBoxCell)this.dataGridView1.Rows[index].Cells[1]).Value = digitalTraces[index];
                ((DataGridViewComboBoxCell)this.dataGridView1.Rows[index].Cells[1]).ToolTipText = digitalTraces[index];

                // default 8 digital events in grid
                if (_digitalDataSeriesMap.Count > 0 && _digitalLowerLevelSeriesMap.Count > 0) // to avoid continueous getting this null reference exception upon entering new waveformfile.
                {
                    // The row index becomes the key in _digitalPlots and the palette index. The
                    // series are renamed to the row number and to the row number plus _Lower,
                    // which is how UpdateDigitalTracePoints finds the series to replace for that
                    // row.
                    _digitalPlots[index] = _availableDigitalTraces[digitalTraces[index]];
                    _digitalDataSeriesMap[digitalTraces[index]].Color = _digitalPlotColors[index];
                    _digitalDataSeriesMap[digitalTraces[index]].Name = index.ToString();

                    _digitalLowerLevelSeriesMap[digitalTraces[index]].Color = _digitalPlotColors[index];
                    _digitalLowerLevelSeriesMap[digitalTraces[index]].Name = index.ToString() + "_Lower";
                }
            }
            // The handler is reattached only after all rows hold their initial names, so only
            // later edits run dataGridView1_CellValueChanged.
            this.dataGridView1.CellValueChanged += new DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
        }

        /// <summary>
        /// For each defined analog event in order, adds a swatch and a checked-list item whose
        /// image index equals its position. It also adds an empty snapshot list under that position
        /// and a line series coloured from the shared palette. That position is the key shared by
        /// _analogPlots, _analogDataSeriesMap, the snapshot map and AnalogEventDefinitionMap.
        /// </summary>
        private void SetAnalogTraces()
        {
            List<AnalogEvent> allAnalogEvents = new List<AnalogEvent>(_controller.DefinedAnalogEvents);

            for (int index = 0; index < allAnalogEvents.Count; index++)
            {
                #region plot color & marker
                // configure the symbol colors in the grid
                Bitmap bmp = new Bitmap(12, 12);
                Rectangle rect = new Rectangle(0, 0, 11, 11);
                Graphics g = Graphics.FromImage(bmp);
                g.DrawRectangle(new Pen(Brushes.Black, 1), rect);
                SolidBrush sb = new SolidBrush(_digitalPlotColors[index]);  // 1 to 31 is same as digital colors
                g.FillRectangle(sb, 1, 1, 10, 10);
                analogImageList.Images.Add(bmp);
                #endregion

                _availableAnalogTraces.Add(allAnalogEvents[index]);
                chkListAnalogTraces.Items.Add(allAnalogEvents[index].DisplayName);
                chkListAnalogTraces.Items[index].ImageIndex = index;
                _mapEventSnapShotAnalogFieldValueCollection[index] = new List<double>();
            }
            // The image list is attached after every swatch exists, so item i shows swatch i.
            chkListAnalogTraces.SmallImageList = analogImageList;

            // pre-cache all the point collection of all analog events
            ChartArea chartArea = this.chartCntrlMain.ChartAreas[0];
            for (int index = 0; index < _availableAnalogTraces.Count; index++)
            {
                AnalogEvent analogEvent = _availableAnalogTraces[index];

                // Series start as lines with circle markers. Each time UpdateAnalogTracesPoints
                // draws, it replaces the type, marker and width with the event's defined chart
                // settings.
                Series seriesAnalog = new Series();
                seriesAnalog.XValueType = ChartValueType.DateTime;
                seriesAnalog.ToolTip = "X: #VALX{HH:mm:ss.fff} Y: #VALY\n" + _availableAnalogTraces[index].DisplayName;
                seriesAnalog.Color = _digitalPlotColors[index];
                seriesAnalog.ChartArea = chartArea.Name;
                seriesAnalog.IsVisibleInLegend = false;
                seriesAnalog.ChartType = SeriesChartType.Line;
                seriesAnalog.Name = analogEvent.ID;
                seriesAnalog.MarkerStyle = MarkerStyle.Circle;

                _analogDataSeriesMap[index] = seriesAnalog;
            }
        }

        /// <summary>
        /// Rebinds every checked analog series to the current window and rescales the analog Y axis
        /// to cover all their defined ranges. The cursor is cleared first and redrawn at the end
        /// only when a median timestamp is set.
        /// </summary>
        private void UpdateAnalogTracesPoints()
        {
            _cursorAnalog.Points.Clear();

            // With nothing checked, the axis titles are blanked and the cursor stays cleared. This
            // return also keeps Min and Max below from running on empty lists, which throws in
            // LINQ.
            if (_analogPlots.Count == 0)
            {
                this.chartCntrlMain.ChartAreas[0].AxisY.Title = "";
                this.chartCntrlMain.ChartAreas[0].AxisY2.Title = "";

                return;
            }

            List<SeriesIndexWrapper> plotCollection = new List<SeriesIndexWrapper>();
            List<double> axisMinimums = new List<double>();
            List<double> axisMaximums = new List<double>();
            List<Series> defaultSeriesCollection = new List<Series>();
            List<List<double>> snapshots = new List<List<double>>();

            // Each wrapper keeps the list position of a checked trace. That position is the key
            // for its range, chart settings, series and snapshot list.
            foreach (var item in _analogPlots)
            {
                plotCollection.Add(new SeriesIndexWrapper() { Event = item.Value, SeriesIndex = item.Key });
            }

            foreach (SeriesIndexWrapper entry in plotCollection)
            {
                // The defined range of each trace is collected so the axis can span all of them.
                // For example, ranges 0 to 10 and -5 to 100 give an axis from -5 to 100.
                axisMinimums.Add((double)_controller.GetEventLogConstants().AnalogEventDefinitionMap[entry.SeriesIndex].RangeMinValue);
                axisMaximums.Add((double)_controller.GetEventLogConstants().AnalogEventDefinitionMap[entry.SeriesIndex].RangeMaxValue);
                defaultSeriesCollection.Add(_analogDataSeriesMap[entry.SeriesIndex]);

                // Load series with corresponding analog field data
                snapshots.Add(_mapEventSnapShotAnalogFieldValueCollection[entry.SeriesIndex]);

                // The inner loop runs exactly once, on the series just added at the end of
                // defaultSeriesCollection. Line charts take marker size, marker style and line
                // width from the definition, and point charts take marker size and style. Any
                // other defined type keeps the settings the series already has.
                ChartType definedChartType = _controller.GetEventLogConstants().AnalogEventDefinitionMap[entry.SeriesIndex].Chart.Type;
                for (int i = defaultSeriesCollection.Count() - 1; i < defaultSeriesCollection.Count(); i++)
                {
                    if (definedChartType == ChartType.Line)
                    {
                        defaultSeriesCollection[i].ChartType = SeriesChartType.Line;
                        LineChart lineChart = (LineChart)_controller.GetEventLogConstants().AnalogEventDefinitionMap[entry.SeriesIndex].Chart;
                        defaultSeriesCollection[i].MarkerSize = lineChart.MarkerSize;
                        defaultSeriesCollection[i].MarkerStyle = GetMarkerStyle(lineChart.MarkerStyle);
                        defaultSeriesCollection[i].BorderWidth = lineChart.LineWidth;
                    }
                    else if (definedChartType == ChartType.Point)
                    {
                        defaultSeriesCollection[i].ChartType = SeriesChartType.Point;
                        PointChart pointChart = (PointChart)_controller.GetEventLogConstants().AnalogEventDefinitionMap[entry.SeriesIndex].Chart;
                        defaultSeriesCollection[i].MarkerSize = pointChart.MarkerSize;
                        defaultSeriesCollection[i].MarkerStyle = GetMarkerStyle(pointChart.MarkerStyle);
                    }
                }
            }

            // Add series to the charting area
            for (int i = 0; i < defaultSeriesCollection.Count(); i++)
            {
                // snapshots[i] belongs to defaultSeriesCollection[i] because both lists are filled
                // in the same loop.
                this.ProcessAnalogDataSeries(defaultSeriesCollection[i], snapshots[i]);
            }

            // fix the Y axis scales
            this.chartCntrlMain.ChartAreas[0].AxisY.Minimum = axisMinimums.Min();
            // The scale is fixed to the union of the defined ranges, not to the plotted values, so
            // the axis does not move as the window changes.
            this.chartCntrlMain.ChartAreas[0].AxisY.Maximum = axisMaximums.Max();

            // adjust ypositon of scrollbar,if  YViewmaxnew  > max
            double YViewminnew = this.chartCntrlMain.ChartAreas[0].AxisY.ScaleView.Position;
            double YViewmaxnew = this.chartCntrlMain.ChartAreas[0].AxisY.ScaleView.ViewMaximum;
            // If the current Y view reaches past the new maximum, the view is moved down by the
            // excess. For example, a view at position 40 ending at 120 with a maximum of 100 moves
            // to position 20.
            if (YViewmaxnew > axisMaximums.Max())
            {
                this.chartCntrlMain.ChartAreas[0].AxisY.ScaleView.Position = YViewminnew - (YViewmaxnew - axisMaximums.Max());
            }

            if (_chartAreaMedian != null)
            {
                // The cursor is a vertical line of two points with the same X, the current entry's
                // time, spanning the whole axis range.
                _cursorAnalog.Points.DataBindXY(new DateTime[] { _chartAreaMedian.Value, _chartAreaMedian.Value }, new double[] { axisMinimums.Min(), axisMaximums.Max() });
            }
        }

        /// <summary>
        /// Gets the type of the marker of the series.
        /// </summary>
        /// <returns>Charting Marker Type.</returns>
        private MarkerStyle GetMarkerStyle(InsightII.Interfaces.MarkerStyle definedMarkerStyle)
        {
            // Starts as None, so a defined style with no matching case is drawn without markers.
            MarkerStyle eventSeriesMarkerStyle = MarkerStyle.None;

            switch (definedMarkerStyle)
            {                
                case InsightII.Interfaces.MarkerStyle.Circle:
                    eventSeriesMarkerStyle = MarkerStyle.Circle;
                    break;
                case InsightII.Interfaces.MarkerStyle.Cross:
                    eventSeriesMarkerStyle = MarkerStyle.Cross;
                    break;
                case InsightII.Interfaces.MarkerStyle.Diamond:
                    eventSeriesMarkerStyle = MarkerStyle.Diamond;
                    break;
                case InsightII.Interfaces.MarkerStyle.None:
                    eventSeriesMarkerStyle = MarkerStyle.None;
                    break;
                case InsightII.Interfaces.MarkerStyle.Square:
                    eventSeriesMarkerStyle = MarkerStyle.Square;
                    break;
                case InsightII.Interfaces.MarkerStyle.Triangle:
                    eventSeriesMarkerStyle = MarkerStyle.Triangle;
                    break;
            }

            return eventSeriesMarkerStyle;
        }

        /// <summary>
        /// Binds the series with the shared timestamp list as X and the trace's snapshot values as
        /// Y. Both are filled from the same window in UpdateView, one value per entry when the
        /// field is defined.
        /// </summary>
        private void ProcessAnalogDataSeries(Series dataSeries, List<double> yAxisDataList)
        {
            // Plot the series vs Y Value
            dataSeries.Points.Clear();

            dataSeries.Points.DataBindXY(_xAxisCoordinateList, yAxisDataList);

            LegendItem analogTraceLegendItem = new LegendItem();
            analogTraceLegendItem.Color = dataSeries.Color;
        }

        /// <summary>
        /// Shades both chart areas according to where the rectified timestamp falls in the log. If
        /// it lies strictly between the first and last timestamps, the areas turn gray and a black
        /// strip starts at that timestamp and runs past the last one. Entries before it then sit on
        /// gray and entries from it onward on black. If it equals the first timestamp both areas
        /// are black, and if it equals the last both are gray. Outside the range the designer's
        /// black backgrounds remain.
        /// </summary>
        private void AddVerticalStripLine()
        {
            // Strip lines are placed in OLE Automation dates, so offsets and widths below are
            // measured in days.
            double firstTimeStamp = this._firstTimeStamp.ToOADate();
            double incorrectTimeStamp = this._inCorrecttimeStamp.ToOADate();
            double lastTimeStamp = this._lastTimeStamp.ToOADate();

            if ((firstTimeStamp < incorrectTimeStamp) && (incorrectTimeStamp < lastTimeStamp))
            {
                StripLine stripLineVertical = new StripLine();
                // An interval of 0 draws the strip once instead of repeating it along the axis.
                stripLineVertical.Interval = 0;
                stripLineVertical.IntervalOffset = incorrectTimeStamp;
                stripLineVertical.IntervalOffsetType = DateTimeIntervalType.Days;
                stripLineVertical.StripWidth = (lastTimeStamp + 4) - incorrectTimeStamp;
                stripLineVertical.StripWidthType = DateTimeIntervalType.Days;
                this.chartCntrlMain.ChartAreas[1].BackColor = Color.Gray;
                stripLineVertical.BackColor = Color.Black;
                this.chartCntrlMain.ChartAreas[1].AxisX.StripLines.Add(stripLineVertical);

                // The same strip goes into the analog area, so the two areas, which are aligned on
                // X, are shaded the same way.
                StripLine stripLineVertical2 = new StripLine();
                stripLineVertical2.Interval = 0;
                stripLineVertical2.IntervalOffset = stripLineVertical.IntervalOffset;
                stripLineVertical2.IntervalOffsetType = DateTimeIntervalType.Days;
                stripLineVertical2.StripWidth = stripLineVertical.StripWidth;
                stripLineVertical2.StripWidthType = DateTimeIntervalType.Days;
                this.chartCntrlMain.ChartAreas[0].BackColor = Color.Gray;
                stripLineVertical2.BackColor = Color.Black;
                this.chartCntrlMain.ChartAreas[0].AxisX.StripLines.Add(stripLineVertical2);
            }
            else if (firstTimeStamp == incorrectTimeStamp)
            {
                this.chartCntrlMain.ChartAreas[1].BackColor = Color.Black;
                this.chartCntrlMain.ChartAreas[0].BackColor = Color.Black;
            }
            else if (lastTimeStamp == incorrectTimeStamp)
            {
                this.chartCntrlMain.ChartAreas[1].BackColor = Color.Gray;
                this.chartCntrlMain.ChartAreas[0].BackColor = Color.Gray;
            }
        }

        /// <summary>
        /// Digitals the plot points update.
        /// </summary>
        private void UpdateDigitalTracePoints()
        {
            // Redraws every selected digital trace as a stacked pair of levels and rescales the
            // digital Y axis. The cursor is cleared first and redrawn only when a median timestamp
            // exists.
            this._cursorDigital.Points.Clear();

            if (_digitalPlots.Count == 0)
            {
                return;
            }

            int maxYAxisValue = int.MinValue;
            int minYAxisValue = int.MaxValue;
            // Each trace owns two Y levels, high and low, stacked from the top. With three
            // selected traces, the first uses 6 and 5, the second 4 and 3, and the third 2 and 1.
            // After the padding below, the axis runs from 0 to 7.
            int tickYAxisCounter = (_digitalPlots.Count) * 2;

            foreach (KeyValuePair<int, DigitalEvent> plotEntry in _digitalPlots)
            {
                Series dataSeries = _digitalDataSeriesMap[plotEntry.Value.DisplayName];
                // The colour comes from the row key, so a trace always takes the palette colour of
                // the row it sits in.
                dataSeries.Color = _digitalPlotColors[plotEntry.Key];

                dataSeries.Points.Clear();

                // This trace's bit values are looked up by its field and bit position and were
                // appended by UpdateView in window order.
                List<int> snapshotBitValueCollection = _mapEventSnapShotBitValueCollection[plotEntry.Value.FieldID][plotEntry.Value.BitPosition];
                List<int> tickYAxisValues = new List<int>();

                foreach (int val in snapshotBitValueCollection)
                {
                    // A value of 1 maps to the high level and anything else to the low level. The
                    // minimum and maximum track only levels that appear in the data.
                    int yaxisVal = val == 1 ? tickYAxisCounter : tickYAxisCounter - 1;
                    maxYAxisValue = Math.Max(yaxisVal, maxYAxisValue);
                    minYAxisValue = Math.Min(yaxisVal, minYAxisValue);
                    tickYAxisValues.Add(yaxisVal);
                }

                // Plot the series vs Y Value
                dataSeries.Points.DataBindXY(_xAxisCoordinateList, tickYAxisValues);

                LegendItem digitalLedgendItem = new LegendItem();
                digitalLedgendItem.Name = plotEntry.Value.DisplayName;
                digitalLedgendItem.Color = dataSeries.Color;

                // The dashed series marks the low level from the first to the last timestamp of
                // the window. UpdateView always puts at least the current entry in the timestamp
                // list.
                this._digitalLowerLevelSeriesMap[plotEntry.Value.DisplayName].Points.DataBindXY(
                    new DateTime[] { _xAxisCoordinateList[0], _xAxisCoordinateList[_xAxisCoordinateList.Count - 1] },
                    new int[] { tickYAxisCounter - 1, tickYAxisCounter - 1 });

                // Steps down to the next pair of levels for the next trace.
                tickYAxisCounter = tickYAxisCounter - 2;

                Series oldDigitalSeries = null;
                Series oldDigitalLowerLevelSeries = null;

                // find the old data series
                foreach (Series series in chartCntrlMain.Series)
                {
                    // Searches the digital area for the series whose name ends in this row key,
                    // skipping the cursor. SetDigitalTraces names row series by row number.
                    if (series.ChartArea == this.chartCntrlMain.ChartAreas[1].Name && !series.Name.Contains("Cursor"))
                    {
                        if (series.Name.EndsWith(plotEntry.Key.ToString()))
                        {
                            oldDigitalSeries = series;
                        }
                    }
                }

                // find the old lower level series
                foreach (Series series in chartCntrlMain.Series)
                {
                    // A second pass finds the row's dashed series by the row key plus the _Lower
                    // suffix.
                    if (series.ChartArea == this.chartCntrlMain.ChartAreas[1].Name && !series.Name.Contains("Cursor"))
                    {
                        if (series.Name.EndsWith(plotEntry.Key.ToString() + "_Lower"))
                        {
                            oldDigitalLowerLevelSeries = series;
                        }
                    }
                }

                // remove the old series
                if (oldDigitalSeries != null)
                {
                    // Removing whatever series holds this row's slot and then adding the selected
                    // trace's series keeps one data series and one dashed series per row in the
                    // digital area.
                    chartCntrlMain.Series.Remove(oldDigitalSeries);
                }

                if (oldDigitalLowerLevelSeries != null)
                {
                    chartCntrlMain.Series.Remove(oldDigitalLowerLevelSeries);
                }

                // add the new data series

                chartCntrlMain.Series.Add(dataSeries);
                chartCntrlMain.Series.Add(_digitalLowerLevelSeriesMap[plotEntry.Value.DisplayName]);
            }

            // One unit of padding above and below keeps the top and bottom levels off the plot
            // border.
            int newMinYAxisValue = minYAxisValue - 1;
            int newMaxYAxisValue = maxYAxisValue + 1;
            this.chartCntrlMain.ChartAreas[1].AxisY.Minimum = newMinYAxisValue;
            this.chartCntrlMain.ChartAreas[1].AxisY.Maximum = newMaxYAxisValue;

            if (_chartAreaMedian != null)
            {
                // The digital cursor spans the padded range, so it reaches both borders.
                _cursorDigital.Points.DataBindXY(new DateTime[] { _chartAreaMedian.Value, _chartAreaMedian.Value }, new int[] { newMinYAxisValue, newMaxYAxisValue });
            }
        }

        /// <summary>
        /// Runs the same redraw as the parameterless overload, after a grid row changes its trace.
        /// It also renames each selected series to its row key, and its dashed series to the row
        /// key plus _Lower, before adding it. A trace newly chosen in a row still carries its
        /// earlier name, either its event ID or another row's slot.
        /// </summary>
        private void UpdateDigitalTracePoints(int rowIndex, string digitalTraceName)
        {
            this._cursorDigital.Points.Clear();

            if (_digitalPlots.Count == 0)
            {
                return;
            }

            int maxYAxisValue = int.MinValue;
            int minYAxisValue = int.MaxValue;
            int tickYAxisCounter = (_digitalPlots.Count) * 2;

            foreach (KeyValuePair<int, DigitalEvent> plotEntry in _digitalPlots)
            {
                Series dataSeries = _digitalDataSeriesMap[plotEntry.Value.DisplayName];
                dataSeries.Color = _digitalPlotColors[plotEntry.Key];

                dataSeries.Points.Clear();

                List<int> snapshotBitValueCollection = _mapEventSnapShotBitValueCollection[plotEntry.Value.FieldID][plotEntry.Value.BitPosition];
                List<int> tickYAxisValues = new List<int>();

                foreach (int val in snapshotBitValueCollection)
                {
                    int yaxisVal = val == 1 ? tickYAxisCounter : tickYAxisCounter - 1;
                    maxYAxisValue = Math.Max(yaxisVal, maxYAxisValue);
                    minYAxisValue = Math.Min(yaxisVal, minYAxisValue);
                    tickYAxisValues.Add(yaxisVal);
                }

                // Plot the series vs Y Value
                dataSeries.Points.DataBindXY(_xAxisCoordinateList, tickYAxisValues);

                LegendItem digitalLedgendItem = new LegendItem();
                digitalLedgendItem.Name = digitalTraceName;
                digitalLedgendItem.Color = dataSeries.Color;

                this._digitalLowerLevelSeriesMap[digitalTraceName].Points.DataBindXY(
                    new DateTime[] { _xAxisCoordinateList[0], _xAxisCoordinateList[_xAxisCoordinateList.Count - 1] },
                    new int[] { tickYAxisCounter - 1, tickYAxisCounter - 1 });

                tickYAxisCounter = tickYAxisCounter - 2;

                Series oldDigitalSeries = null;
                Series oldDigitalLowerLevelSeries = null;

                // find the old data series
                foreach (Series series in chartCntrlMain.Series)
                {
                    if (series.ChartArea == this.chartCntrlMain.ChartAreas[1].Name && !series.Name.Contains("Cursor"))
                    {
                        if (series.Name.EndsWith(plotEntry.Key.ToString()))
                        {
                            oldDigitalSeries = series;
                        }
                    }
                }

                // find the old lower level series
                foreach (Series series in chartCntrlMain.Series)
                {
                    if (series.ChartArea == this.chartCntrlMain.ChartAreas[1].Name && !series.Name.Contains("Cursor"))
                    {
                        if (series.Name.EndsWith(plotEntry.Key.ToString() + "_Lower"))
                        {
                            oldDigitalLowerLevelSeries = series;
                        }
                    }
                }

                // remove the old series
                if (oldDigitalSeries != null)
                {
                    chartCntrlMain.Series.Remove(oldDigitalSeries);
                }

                if (oldDigitalLowerLevelSeries != null)
                {
                    chartCntrlMain.Series.Remove(oldDigitalLowerLevelSeries);
                }

                // add the new data series
                dataSeries.Name = plotEntry.Key.ToString();
                chartCntrlMain.Series.Add(dataSeries);

                // The dashed series of each selected trace gets the matching _Lower name, so the
                // next redraw finds and replaces it.
                this._digitalLowerLevelSeriesMap[plotEntry.Value.DisplayName].Name = plotEntry.Key.ToString() + "_Lower";
                chartCntrlMain.Series.Add(this._digitalLowerLevelSeriesMap[plotEntry.Value.DisplayName]);
            }

            int newMinYAxisValue = minYAxisValue - 1;
            int newMaxYAxisValue = maxYAxisValue + 1;
            this.chartCntrlMain.ChartAreas[1].AxisY.Minimum = newMinYAxisValue;
            this.chartCntrlMain.ChartAreas[1].AxisY.Maximum = newMaxYAxisValue;

            if (_chartAreaMedian != null)
            {
                _cursorDigital.Points.DataBindXY(new DateTime[] { _chartAreaMedian.Value, _chartAreaMedian.Value }, new int[] { newMinYAxisValue, newMaxYAxisValue });
            }
        }

        /// <summary>
        /// Chooses whether the analog area's Y selection cursor works on the primary or the
        /// secondary Y axis.
        /// </summary>
        private void SetZoomAxis(AxisType axisType)
        {
            this.chartCntrlMain.ChartAreas[0].CursorY.AxisType = axisType;
        }

        /// <summary>
        /// Keeps between one and four analog traces checked, then rebuilds the analog area from the
        /// checked items. A count of 5 with the event's item checked means this check would be the
        /// fifth, so it is undone and nothing is redrawn. A count of 0 with the item unchecked
        /// means the last one was cleared, so it is checked again. The handler is detached around
        /// each programmatic change so that change does not raise this method again.
        /// </summary>
        private void chkListAnalogTraces_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (chkListAnalogTraces.CheckedItems.Count == 5 && e.Item.Checked == true)
            {
                chkListAnalogTraces.ItemChecked -= new ItemCheckedEventHandler(chkListAnalogTraces_ItemChecked);
                e.Item.Checked = false;
                chkListAnalogTraces.ItemChecked += new ItemCheckedEventHandler(chkListAnalogTraces_ItemChecked);
                return;
            }

            if (chkListAnalogTraces.CheckedItems.Count == 0 && e.Item.Checked == false)
            {
                chkListAnalogTraces.ItemChecked -= new ItemCheckedEventHandler(chkListAnalogTraces_ItemChecked);
                e.Item.Checked = true;
                chkListAnalogTraces.ItemChecked += new ItemCheckedEventHandler(chkListAnalogTraces_ItemChecked);
            }
            else
            {
                chkListAnalogTraces.ItemChecked -= new ItemCheckedEventHandler(chkListAnalogTraces_ItemChecked);
                chkListAnalogTraces.Items[e.Item.Index].Checked = e.Item.Checked ? true : false;
                chkListAnalogTraces.ItemChecked += new ItemCheckedEventHandler(chkListAnalogTraces_ItemChecked);
            }

            // _analogPlots is rebuilt from the checked indices, so it mirrors the list after any
            // correction above.
            this._analogPlots.Clear();

            /* remove all series os the chart area */
            List<Series> seriesToBeRemoved = new List<Series>();
            // Trace series are collected first and removed afterwards because the series
            // collection cannot change while it is enumerated. The cursor series is kept.
            foreach (Series series in chartCntrlMain.Series)
            {
                if (series.ChartArea == this.chartCntrlMain.ChartAreas[0].Name && !series.Name.Contains("Cursor"))
                {
                    seriesToBeRemoved.Add(series);
                }
            }

            foreach (Series item in seriesToBeRemoved)
            {
                chartCntrlMain.Series.Remove(item);
            }

            // Checked indices are list positions, the same keys used by the analog series and
            // snapshot maps.
            foreach (int index in chkListAnalogTraces.CheckedIndices)
            {
                this._analogPlots[index] = _availableAnalogTraces[index];
                //add the curves corresponding to analog event
                this.chartCntrlMain.Series.Add(_analogDataSeriesMap[index]);
            }
            UpdateAnalogTracesPoints();
        }

        /// <summary>
        /// The trackbar value becomes _offsetAroundMid, and the window is rebuilt at once.
        /// </summary>
        private void ZoomTrackBar_EditValueChanged(object sender, EventArgs e)
        {
            _offsetAroundMid = ztrackZoom.Value;
            this.UpdateView(true);
        }

        /// <summary>
        /// Rebuilds the window of entries around the controller's current index and refreshes both
        /// chart areas. In time mode it takes every entry within half the displayed time span
        /// before and after the current entry. In points mode it takes a fixed number of entries on
        /// each side. It then clears and refills the shared timestamp list and the per-trace
        /// snapshot lists before calling the two update methods.
        /// </summary>
        public void UpdateView(bool updateToNextEntry)
        {
            this._chartAreaMedian = null;
            // The cursor is drawn only when the current entry has neighbours on both sides, so at
            // the first or last index no cursor line appears. previousTimeStamp holds the current
            // entry's own time.
            bool hasPrevious = (_controller.CurrentZeroBasedIndex == 0 || _controller.CurrentZeroBasedIndex == (_controller.MaxZeroBasedIndex)) ? false : true;
            DateTime previousTimeStamp = DateTime.MinValue;
            if (hasPrevious)
            {
                previousTimeStamp = this._controller.GetEventEntry(_controller.CurrentZeroBasedIndex).TimeStamp;
            }
            var events = new List<EventDataEntry>();

            if (this._controller.IsPointsAroundMid == false)
            {
                label3.Text = "Time around mid";
                this.DisplayTimeAroundMid();

                #region collect previous
                // Time around mid = Provies the events before and after where each is half of the time around mid.
                // The time around mid is measured in seconds.

                var halfTimeAroundMidSec = Math.Round(GetDisplayTimeAroundMidSec() / 2, 1, MidpointRounding.AwayFromZero);
                // The span is the rounded value shown in the label, not the raw exponential, and
                // half of it is rounded to a tenth of a second. At offset 33 the label shows 2.2
                // minutes, so entries within 66 seconds either side are taken.
                var eventtimestamp = _controller.GetEventEntry(_controller.CurrentZeroBasedIndex).TimeStamp;
                var minTimeStamp = eventtimestamp.AddSeconds(-1 * (halfTimeAroundMidSec));
                var maxTimeStamp = eventtimestamp.AddSeconds(halfTimeAroundMidSec);

                // Walks back from the entry before the current one and stops at the first entry
                // older than the lower bound or at index 0. Entries are read newest first, so the
                // sort afterwards restores time order.
                var currentZeroBasedIndexTmp = _controller.CurrentZeroBasedIndex - 1;
                EventDataEntry evtTmp = currentZeroBasedIndexTmp >= 0 ? _controller.GetEventEntry(currentZeroBasedIndexTmp) : EventDataEntry.Empty;
                while (currentZeroBasedIndexTmp >= 0 && evtTmp.TimeStamp >= minTimeStamp)
                {
                    events.Add(evtTmp);
                    currentZeroBasedIndexTmp--;
                    if (currentZeroBasedIndexTmp >= 0)
                    {
                        evtTmp = _controller.GetEventEntry(currentZeroBasedIndexTmp);
                    }
                }
                events = events.OrderBy(l => l.TimeStamp).ToList();
                #endregion

                // The current entry is always included, between the earlier and the later ones.
                events.Add(_controller.GetEventEntry(_controller.CurrentZeroBasedIndex));

                #region collect next
                // Walks forward from the next entry until one is later than the upper bound or the
                // last index is passed. These entries come out already in time order.
                currentZeroBasedIndexTmp = _controller.CurrentZeroBasedIndex + 1;
                evtTmp = currentZeroBasedIndexTmp <= _controller.MaxZeroBasedIndex ? _controller.GetEventEntry(currentZeroBasedIndexTmp) : EventDataEntry.Empty;
                while (currentZeroBasedIndexTmp <= _controller.MaxZeroBasedIndex && evtTmp.TimeStamp <= maxTimeStamp)
                {
                    events.Add(_controller.GetEventEntry(currentZeroBasedIndexTmp));
                    currentZeroBasedIndexTmp++;
                    if (currentZeroBasedIndexTmp <= _controller.MaxZeroBasedIndex)
                    {
                        evtTmp = _controller.GetEventEntry(currentZeroBasedIndexTmp);
                    }
                }
                #endregion
            }
            else
            {
                #region Points

                //Points = Provides ote scale of event entries before and after.Similar behaviour to scope trace navigation is achieved using point display as, 
                //if a portion of the previous or next event entries are in TimeAroundMid range theyl be displayed.
                int zeroBasedStartIndex = 0;
                int zeroBasedEndIndex = 0;

                label3.Text = "Points around mid";
                // In points mode the label shows the raw offset count rather than a duration.
                DisplayValueLabel.Text = this._offsetAroundMid.ToString();
                // Takes up to _offsetAroundMid entries on each side, clipped to
                // 0..MaxZeroBasedIndex. With offset 2 and 50 as the last index: index 10 gives
                // 8..12, index 0 gives 0..2, index 1 gives 0..3, and index 50 gives 48..50.
                if (_controller.CurrentZeroBasedIndex == 0)
                {
                    zeroBasedStartIndex = 0;
                    zeroBasedEndIndex = Math.Min(this._offsetAroundMid, _controller.MaxZeroBasedIndex);
                }
                else if (_controller.CurrentZeroBasedIndex == _controller.MaxZeroBasedIndex)
                {
                    zeroBasedEndIndex = _controller.MaxZeroBasedIndex;
                    zeroBasedStartIndex = zeroBasedEndIndex - (Math.Min(this._offsetAroundMid, _controller.MaxZeroBasedIndex));
                }
                else
                {
                    zeroBasedStartIndex = _controller.CurrentZeroBasedIndex - (Math.Min(this._offsetAroundMid, _controller.CurrentZeroBasedIndex));
                    zeroBasedEndIndex = _controller.CurrentZeroBasedIndex + (Math.Min(this._offsetAroundMid, Math.Abs(_controller.MaxZeroBasedIndex - _controller.CurrentZeroBasedIndex)));
                }

                // Every index from start to end inclusive is read, so away from the ends offset 2
                // gives five entries.
                for (int index = zeroBasedStartIndex; index <= zeroBasedEndIndex; index++)
                {
                    EventDataEntry eventEntry = _controller.GetEventEntry(index);
                    events.Add(eventEntry);
                }

                #endregion
            }

            //Clear previous values in each event data snapshot cache.

            foreach (var item in _mapEventSnapShotBitValueCollection)
            {
                foreach (var itemBitInfo in item.Value)
                {
                    itemBitInfo.Value.Clear();
                }
            }

            foreach (var item in _mapEventSnapShotAnalogFieldValueCollection)
            {
                item.Value.Clear();
            }

            // All lists are cleared in place rather than replaced, so the references held by the
            // maps stay valid for the update methods.
            _xAxisCoordinateList.Clear();

            for (int pIndex = 0; pIndex < events.Count; pIndex++)
            {
                EventDataEntry eventData = events[pIndex];
                // Timestamps and values are appended in the same loop. Position p in the timestamp
                // list therefore lines up with position p in every snapshot list that received a
                // value for this entry.
                _xAxisCoordinateList.Add(eventData.TimeStamp);

                int eventsPlotted = 0;

                #region Capture snapshot of digital events for each event entry
                foreach (DigitalEventBit digitalEventBit in eventData.ToBitCollection())
                {
                    // Only bits present in the log's FieldID to bit map are recorded. BitStatus is
                    // converted to an integer and appended under the event's field and bit, and
                    // UpdateDigitalTracePoints treats 1 as high.
                    if (_controller.GetEventLogConstants().FieldID_BitIDMap[digitalEventBit.FieldID].ContainsKey(digitalEventBit.ZeroBasedBitPosition))
                    {
                        eventsPlotted++;
                        _mapEventSnapShotBitValueCollection[(int)digitalEventBit.FieldID][digitalEventBit.ZeroBasedBitPosition].Add(Convert.ToInt32(digitalEventBit.BitStatus));
                    }
                }
                #endregion

                #region Capture snapshot of analog events for each entry
                // There are six analog fields. Only those marked defined receive a value, read
                // through GetAnalogField and stored under the field index.
                for (int index = 0; index < 6; index++)
                {
                    if (_controller.GetEventLogConstants().IsAnalogFieldDefined[index])
                    {
                        this._mapEventSnapShotAnalogFieldValueCollection[index].Add(this.GetAnalogField(eventData, index));
                    }
                }

                #endregion

            }
            #region set middle event into panel for time display purpose

            // Set only after the window is rebuilt, so both update methods see the same cursor
            // time.
            if (hasPrevious == true)
            {
                this._chartAreaMedian = previousTimeStamp;
            }

            #endregion

            UpdateAnalogTracesPoints();
            UpdateDigitalTracePoints();
        }

        /// <summary>
        /// Calculates time around mid based on the scrollbar value.
        /// </summary>
        /// <returns>Time around mid in seconds. 1 sec represents shortest time period to 
        /// maximum time.24 Hour for the particular event log duration provided.</returns>
        private double GetTimeAroundMidSeconds()
        {
            // more than initial requirement of 65000 values. having 25 hours = 1 day as maximum.
            Double seconds = (Math.Round(Math.Exp(0.147679403364543 * _offsetAroundMid), 1, MidpointRounding.AwayFromZero));
            // The value grows exponentially with the offset and is rounded to a tenth of a second.
            // Offset 1 gives 1.2 s, offset 2 gives 1.3 s and offset 32 gives 112.8 s.
            return seconds;
        }

        /// <summary>
        /// Picks the unit from the offset: below 33 seconds, below 56 minutes, below 78 hours,
        /// otherwise days. The value is rounded to a tenth of the unit and then to two significant
        /// figures. Offset 32 shows 110 Seconds and offset 33 shows 2.2 Minutes.
        /// </summary>
        private void DisplayTimeAroundMid()
        {
            Double seconds = this.GetTimeAroundMidSeconds();

            if (this._offsetAroundMid < 33)
            {
                this.DisplayValueLabel.Text = this.RoundToSignificantFigures(seconds, 2).ToString() + " Seconds";
            }
            else if (this._offsetAroundMid < 56)
            {
                this.DisplayValueLabel.Text = this.RoundToSignificantFigures(Math.Round(seconds / 60, 1, MidpointRounding.ToEven), 2).ToString() + " Minutes";
            }
            else if (this._offsetAroundMid < 78)
            {
                this.DisplayValueLabel.Text = this.RoundToSignificantFigures(Math.Round(seconds / 3600, 1, MidpointRounding.ToEven), 2).ToString() + " Hours";
            }
            else
            {
                this.DisplayValueLabel.Text = this.RoundToSignificantFigures(Math.Round(seconds / 86400, 1, MidpointRounding.ToEven), 2).ToString() + " Days";
            }
        }

        /// <summary>
        /// Returns the same rounded value that DisplayTimeAroundMid shows, converted back to
        /// seconds, so the window UpdateView selects matches the label. For offset 33 that is 2.2
        /// minutes, about 132 seconds.
        /// </summary>
        private double GetDisplayTimeAroundMidSec()
        {
            Double seconds = this.GetTimeAroundMidSeconds();

            if (this._offsetAroundMid < 33)
            {
                return this.RoundToSignificantFigures(seconds, 2);
            }
            else if (this._offsetAroundMid < 56)
            {
                return this.RoundToSignificantFigures(Math.Round(seconds / 60, 1, MidpointRounding.ToEven), 2) * 60;
            }
            else if (this._offsetAroundMid < 78)
            {
                return this.RoundToSignificantFigures(Math.Round(seconds / 3600, 1, MidpointRounding.ToEven), 2) * 3600;
            }
            else
            {
                return this.RoundToSignificantFigures(Math.Round(seconds / 86400, 1, MidpointRounding.ToEven), 2) * 86400;
            }
        }

        /// <summary>
        /// Scales d into the range 0.1 to 1 by the power of ten just above it, rounds to the given
        /// number of decimals, and scales back. For 112.8 with two digits, the scale is 1000 and
        /// 0.1128 rounds to 0.11, giving 110. Decimal Math.Round rounds a tie to even. Zero returns
        /// at once because Log10 of zero is negative infinity.
        /// </summary>
        private double RoundToSignificantFigures(double d, int digits)
        {
            if (d == 0)
                return 0;

            decimal scale = (decimal)Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(d))) + 1);
            return (double)(scale * Math.Round((decimal)d / scale, digits));
        }

        /// <summary>
        /// Adjusts the trackbar when the controller switches between time and points modes, then
        /// rebuilds the view. Points mode needs at least 2, and time mode allows 1. Entering time
        /// mode with resetTraceViewTracker set starts at offset 1. Entering points mode from offset
        /// 1 moves to 2. Entering time mode when the trackbar reads 1 but the offset is 2 sets both
        /// to 2.
        /// </summary>
        public void HandleDisplayModeChange(bool resetTraceViewTracker)
        {
            this.ztrackZoom.Properties.Minimum = this._controller.IsPointsAroundMid ? 2 : 1;

            if (!this._controller.IsPointsAroundMid && resetTraceViewTracker)
            {
                //Entered into time around mid.
                this._offsetAroundMid = 1;
                this.ztrackZoom.Value = 1;
            }
            else if (this._controller.IsPointsAroundMid && this._offsetAroundMid == 1)
            {
                // Current offset of time around mid (scroll bar value)  is set to 1 by Time around mid 
                // sets it as 2 in Points around Mid
                this._offsetAroundMid = 2;
                this.ztrackZoom.Value = 2;
            }
            else if (!this._controller.IsPointsAroundMid && this.ztrackZoom.Value == 1 && this._offsetAroundMid == 2)
            {
                // Previously Points Around Mid was at (Value = 1, _offsetAroundMid = 2)
                // Entered into time around mid. Replicating the view history
                this._offsetAroundMid = 2;
                this.ztrackZoom.Value = 2;
            }

            // UpdateView runs even when no branch applied, so a mode switch always redraws with
            // the new window rule.
            UpdateView(true);
        }

        /// <summary>
        /// Maps field index 0 to 5 onto AnalogField1 to AnalogField6. Any other index reads as 0.
        /// </summary>
        private double GetAnalogField(EventDataEntry eventData, int index)
        {
            switch (index)
            {
                case 0:
                    return eventData.AnalogField1;
                case 1:
                    return eventData.AnalogField2;
                case 2:
                    return eventData.AnalogField3;
                case 3:
                    return eventData.AnalogField4;
                case 4:
                    return eventData.AnalogField5;
                case 5:
                    return eventData.AnalogField6;
                default:
                    return 0;

            }
        }

        /// <summary>
        /// Fills the non-scrollable clone list with only the checked analog traces. Each keeps its
        /// swatch through the original item index, since both lists share analogImageList. The
        /// clone is returned with the size and location of the checked list, so a caller can place
        /// it where that list sits.
        /// </summary>
        public System.Windows.Forms.ListView GetUpdatedAnalogTracesList(out System.Drawing.Size size, out System.Drawing.Point location)
        {
            this.cloneChkListAnalogTraces.Items.Clear();

            var checkedItems = this.chkListAnalogTraces.CheckedItems;

            cloneChkListAnalogTraces.SmallImageList = analogImageList;

            foreach (var item in checkedItems)
            {
                string name = (item as ListViewItem).Text;
                int index = (item as ListViewItem).Index;
                ListViewItem lv = new ListViewItem(name);
                lv.ImageIndex = index;
                this.cloneChkListAnalogTraces.Items.Add(lv);
            }

            size = this.chkListAnalogTraces.Size;
            location = this.chkListAnalogTraces.Location;
            return this.cloneChkListAnalogTraces;
        }

        /// <summary>
        /// Runs when a row's trace name changes, either through the combo commit below or through
        /// the revert inside this method. A name already shown in another row is refused: a warning
        /// appears and the cell is set back to the row's previous trace. That raises this handler
        /// again, and this time the name matches only the row's own entry, so the row is redrawn
        /// with its old trace. Otherwise the row key is pointed at the new trace and the digital
        /// area is redrawn.
        /// </summary>
        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == 1) // == 1 is to avoid the if condition executing when datasource was bind in initilaizeComponent.
            {
                string selectedTraceName = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();

                // for the time being:ignoire -finding the right time to execute:when datasource added and value already set..there is no check to avoid considering these case.
                if (_digitalDataSeriesMap.Count > 0 && _digitalLowerLevelSeriesMap.Count > 0)
                {
                    foreach (KeyValuePair<int, DigitalEvent> plotEntry in _digitalPlots)
                    {
                        if (string.Compare(plotEntry.Value.DisplayName, selectedTraceName) == 0 && plotEntry.Key != e.RowIndex)
                        {
                            MessageBox.Show("'" + plotEntry.Value.DisplayName + "' already selected.", "Event Log", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value = _digitalPlots[e.RowIndex].DisplayName;
                            return;
                        }
                    }
                    (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = selectedTraceName;
                    // The row index is the key into _digitalPlots, so the new trace also takes
                    // that row's palette colour and series slot.
                    _digitalPlots[e.RowIndex] = _availableDigitalTraces[selectedTraceName];
                    this.UpdateDigitalTracePoints(e.RowIndex, selectedTraceName);
                }
            }
        }

        /// <summary>
        /// Handles the EditingControlShowing event of the grid.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewEditingControlShowingEventArgs"/> instance containing the event data.</param>
        private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid can reuse its editing control, so the handler is removed before it is added
            // to keep one subscription per control.
            if (e.Control.GetType() == typeof(DataGridViewComboBoxEditingControl))
            {
                ComboBox combo = (ComboBox)e.Control;
                combo.SelectionChangeCommitted -= new EventHandler(cmb_SelectionChangeCommitted);

                combo.SelectionChangeCommitted += new EventHandler(cmb_SelectionChangeCommitted);
            }
        }

        /// <summary>
        /// Handles the SelectionChangeCommitted event of the cmb control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cmb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Commits the change
            this.dataGridView1.CurrentCell.Value = ((DataGridViewComboBoxEditingControl)sender).EditingControlFormattedValue;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceView));
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            this.chartCntrlMain = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.ztrackZoom = new DevExpress.XtraEditors.ZoomTrackBarControl();
            this.label3 = new System.Windows.Forms.Label();
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chkListAnalogTraces = new System.Windows.Forms.ListView();
            this.cloneChkListAnalogTraces = new System.Windows.Forms.ListView();
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Column2 = new System.Windows.Forms.DataGridViewImageColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DisplayValueLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.chartCntrlMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ztrackZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ztrackZoom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // chartCntrlMain
            // 
            resources.ApplyResources(this.chartCntrlMain, "chartCntrlMain");
            chartArea1.AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            chartArea1.AxisX.LabelStyle.Interval = 0D;
            chartArea1.AxisX.LabelStyle.IntervalOffset = 0D;
            chartArea1.AxisX.LabelStyle.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            chartArea1.AxisX.LabelStyle.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            chartArea1.AxisX.MajorGrid.Enabled = false;
            chartArea1.AxisX.ScaleView.Zoomable = false;
            chartArea1.AxisY.MajorGrid.Enabled = false;
            chartArea1.AxisY2.MajorGrid.Enabled = false;
            chartArea1.BackColor = System.Drawing.Color.Black;
            chartArea1.CursorX.IsUserSelectionEnabled = true;
            chartArea1.CursorY.IsUserSelectionEnabled = true;
            chartArea1.InnerPlotPosition.Auto = false;
            chartArea1.InnerPlotPosition.Height = 85F;
            chartArea1.InnerPlotPosition.Width = 80F;
            chartArea1.InnerPlotPosition.X = 10F;
            chartArea1.InnerPlotPosition.Y = 1F;
            chartArea1.Name = "chartAreaAnalog";
            chartArea2.AlignmentStyle = System.Windows.Forms.DataVisualization.Charting.AreaAlignmentStyles.PlotPosition;
            chartArea2.AlignWithChartArea = "chartAreaAnalog";
            chartArea2.AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            chartArea2.AxisX.LabelStyle.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            chartArea2.AxisX.LabelStyle.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            chartArea2.AxisX.MajorGrid.Enabled = false;
            chartArea2.AxisX.Title = "Time (ms)";
            chartArea2.AxisY.LabelStyle.Enabled = false;
            chartArea2.AxisY.MajorGrid.Enabled = false;
            chartArea2.AxisY.MajorTickMark.Enabled = false;
            chartArea2.BackColor = System.Drawing.Color.Black;
            chartArea2.InnerPlotPosition.Auto = false;
            chartArea2.InnerPlotPosition.Height = 85F;
            chartArea2.InnerPlotPosition.Width = 80F;
            chartArea2.InnerPlotPosition.X = 9F;
            chartArea2.InnerPlotPosition.Y = 1F;
            chartArea2.Name = "chartAreaDigital";
            this.chartCntrlMain.ChartAreas.Add(chartArea1);
            this.chartCntrlMain.ChartAreas.Add(chartArea2);
            this.chartCntrlMain.Name = "chartCntrlMain";
            // 
            // ztrackZoom
            // 
            resources.ApplyResources(this.ztrackZoom, "ztrackZoom");
            this.ztrackZoom.Name = "ztrackZoom";
            this.ztrackZoom.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.ztrackZoom.Properties.Maximum = 100;
            this.ztrackZoom.Properties.Minimum = 2;
            this.ztrackZoom.Properties.ScrollThumbStyle = DevExpress.XtraEditors.Repository.ScrollThumbStyle.ArrowDownRight;
            this.ztrackZoom.Value = 2;
            this.ztrackZoom.EditValueChanged += new System.EventHandler(this.ZoomTrackBar_EditValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // chkListAnalogTraces
            // 
            this.chkListAnalogTraces.AutoArrange = false;
            this.chkListAnalogTraces.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.chkListAnalogTraces.CheckBoxes = true;
            this.chkListAnalogTraces.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.chkListAnalogTraces.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            resources.ApplyResources(this.chkListAnalogTraces, "chkListAnalogTraces");
            this.chkListAnalogTraces.Name = "chkListAnalogTraces";
            this.chkListAnalogTraces.UseCompatibleStateImageBehavior = false;
            this.chkListAnalogTraces.View = System.Windows.Forms.View.Details;
            this.chkListAnalogTraces.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.chkListAnalogTraces_ItemChecked);
            // 
            // cloneChkListAnalogTraces
            // 
            this.cloneChkListAnalogTraces.AutoArrange = false;
            this.cloneChkListAnalogTraces.BackColor = System.Drawing.SystemColors.Window;
            this.cloneChkListAnalogTraces.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.cloneChkListAnalogTraces.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4});
            this.cloneChkListAnalogTraces.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            resources.ApplyResources(this.cloneChkListAnalogTraces, "cloneChkListAnalogTraces");
            this.cloneChkListAnalogTraces.Name = "cloneChkListAnalogTraces";
            this.cloneChkListAnalogTraces.Scrollable = false;
            this.cloneChkListAnalogTraces.UseCompatibleStateImageBehavior = false;
            this.cloneChkListAnalogTraces.View = System.Windows.Forms.View.Details;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column2,
            this.Column1});
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView1_EditingControlShowing);
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewComboBoxColumn1
            // 
            this.dataGridViewComboBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewComboBoxColumn1, "dataGridViewComboBoxColumn1");
            this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // DisplayValueLabel
            // 
            resources.ApplyResources(this.DisplayValueLabel, "DisplayValueLabel");
            this.DisplayValueLabel.Name = "DisplayValueLabel";
            // 
            // TraceView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.DisplayValueLabel);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.ztrackZoom);
            this.Controls.Add(this.chartCntrlMain);
            this.Controls.Add(this.chkListAnalogTraces);
            this.Controls.Add(this.cloneChkListAnalogTraces);
            this.Name = "TraceView";
            ((System.ComponentModel.ISupportInitialize)(this.chartCntrlMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ztrackZoom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ztrackZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Chart area 0 is chartAreaAnalog and area 1 is chartAreaDigital, aligned on plot
        /// position. The code addresses them by these indices throughout.
        /// </summary>
        private System.Windows.Forms.DataVisualization.Charting.Chart chartCntrlMain;
        /// <summary>
        /// The designer range is 2 to 100, and HandleDisplayModeChange lowers the minimum to 1 in
        /// time mode.
        /// </summary>
        private DevExpress.XtraEditors.ZoomTrackBarControl ztrackZoom;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        /// <summary>
        /// Holds one checkable item per defined analog event, in the order of
        /// _availableAnalogTraces.
        /// </summary>
        private System.Windows.Forms.ListView chkListAnalogTraces;
        private System.Windows.Forms.ListView cloneChkListAnalogTraces;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        /// <summary>
        /// Column 0 holds the swatch and column 1 the trace combo. The row index is the digital
        /// slot.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewImageColumn Column2;
        private System.Windows.Forms.DataGridViewComboBoxColumn Column1;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private System.Windows.Forms.Label DisplayValueLabel;

        # endregion
        /// <summary>
        /// Pairs a checked analog event with its list position, the key into the analog maps.
        /// </summary>
        private class SeriesIndexWrapper
        {
            public int SeriesIndex { get; set; }
            public AnalogEvent Event { get; set; }
        }
    }

}
