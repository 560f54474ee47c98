/*
 * Builds one or two charts from a generic data-logger model and places them in the top and bottom
 * panels of a split container. ConstructView reads the field data provider and module ID, then
 * ConstructGraph creates a chart for each graph instance present. CreateGraph builds the X axis
 * first because that step fills the shared _xAxis list and the IsXTimestamp flag, which
 * FillYAxisData then reads to pair X values with each plot field's Y values. GetSeriesData turns
 * raw field bytes into doubles, and timestamp fields become DateTime ticks measured back from the
 * provider's machine time. Mouse handlers track the selected chart, toggle series from custom
 * legend items and record recent zoom views of the first chart, which a thread-exception handler
 * uses to rebuild that chart after an overflow. A shared context menu offers image saving and a
 * choice of which Y axis the cursor zooms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using AxisType = System.Windows.Forms.DataVisualization.Charting.AxisType;
using MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.DataClient.Models.DataLoggers;
using Dorrero.InsightII.DataClient.Models.DataLoggers.GenericDataLogViewer;
using Dorrero.InsightII.BaseDataLogControls;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.Utilities;
using LegendItem = System.Windows.Forms.DataVisualization.Charting.LegendItem;
using GenericDataLogViewer = Dorrero.InsightII.DataClient.Models.DataLoggers.GenericDataLogViewer;
using Resources = Dorrero.Resources; 

namespace Dorrero.InsightII.DatalogControl.GenericLogViewerControl
{
    public partial class GenericLogViewerControl : DataLogControl
    {
        #region constants
        /// <summary>
        /// Used as both the chart area name and the legend name of each chart, so FillYAxisData can
        /// find the legend by the chart area's name.
        /// </summary>
        private const string GRAPH1 = "Graph1";
        private const string GRAPH2 = "Graph2";
        #endregion

        #region private properties
        /// <summary>
        /// GenericDataLoggerBaseModel
        /// </summary>
        private GenericDataLoggerBaseModel _datalogViewerModel = null;

        /// <summary>
        /// FieldDataProvider property
        /// </summary>
        private IFieldDataProvider _fieldDataProvider = null;

        /// <summary>
        /// Module ID
        /// </summary>
        private ushort _moduleID = 0;

        /// <summary>
        /// ChartControl1
        /// </summary>
        private Chart _chartControl1 = null;

        /// <summary>
        /// ChartControl2
        /// </summary>
        private Chart _chartControl2 = null;

        /// <summary>
        /// _currSelectedChart property
        /// </summary>
        private Chart _currSelectedChart = null;

        /// <summary>
        /// scaleXSize property
        /// </summary>
        private List<double> scaleXSize = new List<double>();

        /// <summary>
        /// scaleXStartPosition property
        /// </summary>
        private List<double> scaleXStartPosition = new List<double>();

        /// <summary>
        /// scaleYSize property
        /// </summary>
        private List<double> scaleYSize = new List<double>();

        /// <summary>
        /// scaleYStartPosition property
        /// </summary>
        private List<double> scaleYStartPosition = new List<double>();

        /// <summary>
        /// _xAxis property
        /// </summary>
        private List<double> _xAxis = null;

        /// <summary>
        /// Set by the X-axis builder when the X values come from a timestamp field; while true,
        /// points are added with DateTime X values and time formatting.
        /// </summary>
        private bool IsXTimestamp = false;

        private SplitContainer spcSplitPanels;

        /// <summary>
        /// The components
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Count of enabled primary-axis series in each chart, raised as FillYAxisData adds them
        /// and kept by the legend click handler so that the last visible primary series cannot be
        /// hidden.
        /// </summary>
        private int _primarySeriesShown1;
        private int _primarySeriesShown2;
        private ToolStripMenuItem saveAsImageToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem zoomableYAxisToolStripMenuItem;
        private ToolStripMenuItem toolStripPrimary_Y_AxisMenuItem;
        private ToolStripMenuItem toolStripSecondary_Y_AxisMenuItem;
        private ContextMenuStrip contextMenuGraph;
        #endregion

        #region constructors
        /// <summary>
        /// Instantiate GenericLogViewerControl.
        /// </summary>
        /// <param name="genericDataloggerBaseModel">Instance of GenericDataLoggerBaseModel</param>
        public GenericLogViewerControl(GenericDataLoggerBaseModel genericDataloggerBaseModel)
            : base(genericDataloggerBaseModel)
        {
            // Components must exist before ConstructView, which puts the charts into
            // spcSplitPanels and attaches contextMenuGraph to them.
            InitializeComponent();
            // Application.ThreadException is a static event, so this subscription outlives the
            // control unless it is removed; the Disposed handler below and the visibility handler
            // take it off again.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            this.Disposed += (s, args) => Application.ThreadException -= new ThreadExceptionEventHandler(Application_ThreadException);
            this.VisibleChanged += new EventHandler(GenericLogViewerControl_VisibleChanged);
            _datalogViewerModel = genericDataloggerBaseModel;
        }

        /// <summary>
        /// Handle visible changed event
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        void GenericLogViewerControl_VisibleChanged(object sender, EventArgs e)
        {
            // Only a visible control listens for thread exceptions.
            if (!this.Visible)
            {
                Application.ThreadException -= new ThreadExceptionEventHandler(Application_ThreadException);
            }
            else
            {
                // Removing first keeps the handler registered at most once, since removing a
                // delegate that is not subscribed does nothing and repeated Visible changes would
                // otherwise stack subscriptions.
                Application.ThreadException -= new ThreadExceptionEventHandler(Application_ThreadException);
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            }
        }

        /// <summary>
        /// Handle Application_ThreadException
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">ThreadExceptionEventArgs</param>
        void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Only overflows are handled here; any other thread exception is left untouched.
            if (e.Exception is OverflowException)
            {
                try
                {
                    // Rebuilds the charts from the model and restores chart 1 to the older of the
                    // up to two saved views, index 0, recorded by the legend mouse-down handler;
                    // the lists must already hold an entry, otherwise the indexing throws and the
                    // catch rethrows it.
                    _chartControl1 = null;
                    ConstructGraph();
                    // The final argument true saves the view state, so the restored view becomes
                    // part of the axis zoom history.
                    _chartControl1.ChartAreas[0].AxisX.ScaleView.Zoom(scaleXStartPosition[0],
                                                                       scaleXSize[0],
                                                                       DateTimeIntervalType.Auto, true);
                    _chartControl1.ChartAreas[0].AxisY.ScaleView.Zoom(scaleYStartPosition[0],
                                                                       scaleYSize[0],
                                                                       DateTimeIntervalType.Auto, true);
                    _chartControl1.Invalidate(true);
                    // Tells the user the zoom limit was reached, after the view has been restored.
                    MessageBox.Show(Dorrero.Resources.CommonAppResources.ZOOM_LIMIT_REACHED, 
                        AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// GenericLogViewerControl_MouseUp
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GenericLogViewerControl_MouseUp(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Handle legend click event
        /// </summary>
        /// <param name="sender">Chart</param>
        /// <param name="e">MouseEventArgs</param>
        private void _chartControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Shared by both charts, so the sender decides which chart and which primary-series
            // counter apply.
            var _currControl = (Chart)sender;
           
            // With a single series there is nothing to toggle, and FillYAxisData also removes the
            // checkbox cell from the legend in that case; returning here also skips recording the
            // zoom view below.
            if (_currControl.Series.Count <= 1)
            {
                return;
            }
           
            // HitTest reports what lies under the cursor; only a hit on a legend item goes on to
            // toggle, and the item's Tag holds the Series set by CreateLegendItem.
            var hitRes = _currControl.HitTest(e.X, e.Y);
            int primarySeriesShown = 0;
            if (hitRes != null && hitRes.Object != null && hitRes.Object is LegendItem)
            {
                var currLegendItem = (LegendItem)hitRes.Object;
                var currSeries = (Series)currLegendItem.Tag;

                if (currSeries != null)
                {
                    if (_currControl.Equals(_chartControl1))
                    {
                        primarySeriesShown = _primarySeriesShown1;
                    }
                    else
                    {
                        primarySeriesShown = _primarySeriesShown2;
                    }

                    // Checkbox images are looked up under lib/Images in the application base
                    // directory; when a file is missing, the legend cell keeps its current image
                    // while the series state still changes.
                    string _imagesDirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lib");
                    _imagesDirPath = Path.Combine(_imagesDirPath, "Images");

                    if (currSeries.Enabled)
                    {
                        // A secondary-axis series can always be hidden, but a primary one only
                        // while more than one primary series is shown, so each chart keeps at
                        // least one primary series visible. Example: with two primary series
                        // shown, hiding one leaves the count at 1, and a click on the other then
                        // does nothing.
                        if ((primarySeriesShown > 1)||(currSeries.YAxisType == AxisType.Secondary))
                        {
                            currSeries.Enabled = false;

                            string _imgunchecked = Path.Combine(_imagesDirPath, "imgUnchecked.png");
                            if (File.Exists(_imgunchecked))
                            {
                                currLegendItem.Cells[0].Image = _imgunchecked;
                            }

                            if (currSeries.YAxisType == AxisType.Primary)
                            {
                                primarySeriesShown--;
                            }
                        }
                    }
                    else
                    {
                        // Re-enabling raises the primary count again, so another primary series
                        // can later be hidden.
                        currSeries.Enabled = true;

                        string _imgChecked = Path.Combine(_imagesDirPath, "imgChecked.png");
                        if (File.Exists(_imgChecked))
                        {
                            currLegendItem.Cells[0].Image = _imgChecked;
                        }

                        if (currSeries.YAxisType == AxisType.Primary)
                        {
                            primarySeriesShown++;
                        }
                    }

                    // Writes the working copy back into the counter of the chart that was clicked.
                    if (_currControl.Equals(_chartControl1))
                    {
                        _primarySeriesShown1 = primarySeriesShown;
                    }
                    else
                    {
                        _primarySeriesShown2 = primarySeriesShown;
                    }
                }
            }

            // The four view lists move in step and hold at most the two most recent entries: when
            // two are present the oldest is dropped before the new one is appended, so index 0 is
            // the older view. The view recorded is always chart 1's, whichever chart raised the
            // event, and it is taken on every mouse-down that gets this far, whether or not a
            // legend item was hit.
            if (this.scaleXStartPosition.Count == 2)
            {
                this.scaleXStartPosition.RemoveAt(0);
                this.scaleXSize.RemoveAt(0);
                this.scaleYStartPosition.RemoveAt(0);
                this.scaleYSize.RemoveAt(0);
            }

            this.scaleXStartPosition.Add(this._chartControl1.ChartAreas[0].AxisX.ScaleView.Position);
            this.scaleXSize.Add(this._chartControl1.ChartAreas[0].AxisX.ScaleView.Size);
            this.scaleYStartPosition.Add(this._chartControl1.ChartAreas[0].AxisY.ScaleView.Position);
            this.scaleYSize.Add(this._chartControl1.ChartAreas[0].AxisY.ScaleView.Size); 
        }
        #endregion

        #region public properties
        /// <summary>
        /// Returns Datalog type
        /// </summary>
        public override DataLoggerType DataLogType
        {
            // Identifies this viewer as the generic data-logger type; the same value goes with
            // every DataLogPlotNotPossibleException thrown here.
            get { return DataLoggerType.Generic; }
        }

        /// <summary>
        /// Printing the graph
        /// </summary>
        public override void Print()
        {
            // Runs the same print preview as the print menu handler, with no sender or event data.
            printToolStripMenuItem_Click(null, null);
        }

        /// <summary>
        /// Get printable image
        /// </summary>
        /// <param name="pageSettings">PageSettings</param>
        /// <returns>Display image.</returns>
        public override Bitmap GetPrintableBitmap(System.Drawing.Printing.PageSettings pageSettings)
        {
            // The bitmap matches the control's client area. The selected chart, or chart 1 when
            // none is selected, is painted into it with the given page settings; when neither
            // chart exists, the blank bitmap is returned.
            Bitmap b = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);            
            Graphics g = Graphics.FromImage(b);            

            if (_currSelectedChart != null)
            {
                _currSelectedChart.Printing.PrintDocument.DefaultPageSettings = pageSettings;
                _currSelectedChart.Printing.PrintPaint(g, ClientRectangle);
                
                return b;
            }
            else if (_chartControl1 != null)
            {
                _chartControl1.Printing.PrintDocument.DefaultPageSettings = pageSettings;
                _chartControl1.Printing.PrintPaint(g, ClientRectangle);
            }
            return b;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Construct Graph
        /// </summary>
        public override void ConstructView()
        {
            try
            {
                // The provider and module ID must be set before ConstructGraph, because the X-axis
                // builder and FillYAxisData read field data through them.
                _fieldDataProvider = _datalogViewerModel.FieldDataProvider;
                _moduleID = _datalogViewerModel.DataLogEntry.ModuleID;

                ConstructGraph();               

                // Hands the split container, now holding the charts, to the base control for
                // display.
                AddDataLogControl(spcSplitPanels);
            }
            catch (Exception ex)
            {
                // The exception message is appended to the resource text before formatting, and
                // the logger's display name fills its placeholder; the failure is logged and
                // rethrown as DataLogPlotNotPossibleException for this log type.
                string strMessage = string.Format(Dorrero.Resources.CommonAppResources.DATALOG_VIEW_CREATION_FAILED 
                    + ex.Message, _datalogViewerModel.DataLogEntry.DataLoggerDisplayName);
                LogWriter.Write(LogWriter.Level.Error, strMessage);
                throw new DataLogPlotNotPossibleException(strMessage, DataLogType);
            }
            finally
            {
                // Runs on success and failure alike, writing a trace entry at Error level on each
                // call.
                LogWriter.Write(LogWriter.Level.Error, "GenericLogViewerControl --> ConstructView()");
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Construct Graph.
        /// </summary>
        private void ConstructGraph()
        {
            // Each panel is cleared only when its graph exists.
            if (_datalogViewerModel.ViewModel.GraphInstance1 != null)
            {
                // remove the previous chart from the panel
                this.spcSplitPanels.Panel1.Controls.Clear();

                // Each call creates a fresh chart, so the mouse-down handler that CreateGraph adds
                // belongs only to this new instance.
                _chartControl1 = new Chart();
                // Non-critical chart exceptions are suppressed rather than thrown.
                _chartControl1.SuppressExceptions = true;
             
                // Mouse-up marks this chart as selected for printing and for the zoomable Y-axis
                // menu.
                _chartControl1.MouseUp += new MouseEventHandler(_chartControl1_MouseUp);

                // Both charts share one context menu, whose handlers find the active chart through
                // SourceControl or _currSelectedChart.
                _chartControl1.ContextMenuStrip = contextMenuGraph;

                // The area shares its name with the legend added below, which FillYAxisData relies
                // on to reach the legend.
                ChartArea chartArea1 = new ChartArea(GRAPH1);
                chartArea1.BackSecondaryColor = GlobalConstants.ROW_HEADER_PANEL_BACKCOLOR;
                chartArea1.ShadowOffset = 3;
                chartArea1.BackGradientStyle = GradientStyle.TopBottom;
                // Turning off automatic layout fixes the plot region at 10% from the left and 5%
                // from the top, 80% wide and 80% high, all as percentages of the chart area.
                chartArea1.InnerPlotPosition.Auto = false;
                chartArea1.InnerPlotPosition.X = 10;
                chartArea1.InnerPlotPosition.Y = 5;
                chartArea1.InnerPlotPosition.Width = 80;
                chartArea1.InnerPlotPosition.Height = 80;
                
                _chartControl1.ChartAreas.Add(chartArea1);

                _chartControl1.Legends.Add(GRAPH1);
                // The legend sits outside the plot area but stays tied to this chart area, and its
                // text is not auto-sized.
                _chartControl1.Legends[GRAPH1].IsDockedInsideChartArea = false;
                _chartControl1.Legends[GRAPH1].DockedToChartArea = GRAPH1;
                _chartControl1.Legends[GRAPH1].IsTextAutoFit = false;

                // Axes, series and legend items are filled from the first graph instance.
                CreateGraph(ref _chartControl1, _datalogViewerModel.ViewModel.GraphInstance1);

                spcSplitPanels.Panel1.Controls.Add(_chartControl1);

                _chartControl1.Dock = DockStyle.Fill;
            }

            // Panel 2 is filled only from a second graph instance; without one the panel is
            // collapsed and its contents are not cleared.
            if (_datalogViewerModel.ViewModel.GraphInstance2 != null)
            {
                this.spcSplitPanels.Panel2.Controls.Clear();

                // Built like chart 1, except that the legend keeps the default text auto-fit.
                _chartControl2 = new Chart();
                _chartControl2.SuppressExceptions = true;
                
                _chartControl2.MouseUp += new MouseEventHandler(_chartControl2_MouseUp);
                _chartControl2.ContextMenuStrip = contextMenuGraph;

                ChartArea chartArea2 = new ChartArea(GRAPH2);
                chartArea2.BackSecondaryColor = GlobalConstants.ROW_HEADER_PANEL_BACKCOLOR;
                chartArea2.ShadowOffset = 3;
                chartArea2.BackGradientStyle = GradientStyle.TopBottom;
                chartArea2.InnerPlotPosition.Auto = false;
                chartArea2.InnerPlotPosition.X = 10;
                chartArea2.InnerPlotPosition.Y = 5;
                chartArea2.InnerPlotPosition.Width = 80;
                chartArea2.InnerPlotPosition.Height = 80;

                _chartControl2.ChartAreas.Add(chartArea2);

                _chartControl2.Legends.Add(GRAPH2);
                _chartControl2.Legends[GRAPH2].IsDockedInsideChartArea = false;
                _chartControl2.Legends[GRAPH2].DockedToChartArea = GRAPH2;

                CreateGraph(ref _chartControl2, _datalogViewerModel.ViewModel.GraphInstance2);

                spcSplitPanels.Panel2.Controls.Add(_chartControl2);

                _chartControl2.Dock = DockStyle.Fill;
            }
            else
            {
                // Collapsing gives the whole height of the control to panel 1.
                spcSplitPanels.Panel2Collapsed = true;
            }
        }

        /// <summary>
        /// GraphContextMenu strip open click event
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        void _chartControl2_MouseUp(object sender, MouseEventArgs e)
        {
            // Selects chart 2 and syncs the two Y-axis menu checks with the axis its cursor
            // currently zooms, so the menu shows this chart's state when it opens.
            _currSelectedChart = _chartControl2;

            if (_currSelectedChart.ChartAreas[0].CursorY.AxisType == AxisType.Primary)
            {
                toolStripPrimary_Y_AxisMenuItem.Checked = true;
                toolStripSecondary_Y_AxisMenuItem.Checked = false;
            }
            else
            {
                toolStripPrimary_Y_AxisMenuItem.Checked = false;
                toolStripSecondary_Y_AxisMenuItem.Checked = true;
            }
        }

        /// <summary>
        /// GraphContextMenu strip open click event
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        void _chartControl1_MouseUp(object sender, MouseEventArgs e)
        {
            // Same as the chart 2 handler, for chart 1.
            _currSelectedChart = _chartControl1;

            if (_currSelectedChart.ChartAreas[0].CursorY.AxisType == AxisType.Primary)
            {
                toolStripPrimary_Y_AxisMenuItem.Checked = true;
                toolStripSecondary_Y_AxisMenuItem.Checked = false;
            }
            else
            {
                toolStripPrimary_Y_AxisMenuItem.Checked = false;
                toolStripSecondary_Y_AxisMenuItem.Checked = true;
            }
        }

        /// <summary>
        /// Create the graph from the DataModel
        /// </summary>
        /// <param name="chartControl">reference to the chart (graph)</param>
        /// <param name="dataGraph">the data model to create the graph with</param>
        private void CreateGraph(ref Chart chartControl, GenericDataLogViewer.Graph dataGraph)
        {
            // Set the title
            if (dataGraph.XAxisInstance != null)
            {
                // The title uses the graph's name in bold 12-point Times New Roman docked at the
                // top, and it is added only when the graph has an X axis.
                Title titlePrimaryGraph = new Title(dataGraph.Name,
                                                    Docking.Top,
                                                    new Font("Times New Roman", 12, FontStyle.Bold),
                                                    GlobalConstants.CAT_BACKCOLOR2);

                chartControl.Titles.Add(titlePrimaryGraph);

                // Create an x axis and add it to the chart
                chartControl.ChartAreas[0].AxisX = CreateAxis(dataGraph.XAxisInstance);
                // The X axis must be built before any Y axis, because the CreateAxis call above
                // fills _xAxis and IsXTimestamp, which FillYAxisData reads. Enabling the user
                // cursor and selection together with a zoomable scale view lets the user drag to
                // zoom the X range, with the scrollbar drawn inside the plot.
                chartControl.ChartAreas[0].AxisX.ScrollBar.IsPositionedInside = true;
                chartControl.ChartAreas[0].CursorX.IsUserEnabled = true;
                chartControl.ChartAreas[0].CursorX.IsUserSelectionEnabled = true;
                chartControl.ChartAreas[0].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
                chartControl.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
                chartControl.ChartAreas[0].AxisX.ScrollBar.IsPositionedInside = true;
            }

            // Holds what the X axis set, or the value left from the previous graph when this graph
            // has no X axis.
            if (IsXTimestamp == true)
            {
                chartControl.ChartAreas[0].AxisX.ScaleView.SizeType = DateTimeIntervalType.Auto;
                // The cursor step drops from its default of 1 to 0.0001, so a selection on a time
                // axis is not snapped to whole units.
                chartControl.ChartAreas[0].CursorX.Interval = 0.0001;
            }

            if (dataGraph.YAxisInstance1 != null)
            {
                // Create a y axis and add it to the chart
                Axis axisY = CreateAxis(dataGraph.YAxisInstance1);
                // The primary Y axis becomes zoomable through the cursor, and its plot fields are
                // added as primary-axis series.
                chartControl.ChartAreas[0].AxisY = axisY;
                chartControl.ChartAreas[0].AxisY.ScrollBar.IsPositionedInside = true;
                chartControl.ChartAreas[0].CursorY.IsUserEnabled = true;
                chartControl.ChartAreas[0].CursorY.IsUserSelectionEnabled = true;
                chartControl.ChartAreas[0].AxisY.IntervalAutoMode = IntervalAutoMode.VariableCount;
                chartControl.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
                chartControl.ChartAreas[0].AxisY.ScrollBar.IsPositionedInside = true;
                FillYAxisData(dataGraph.YAxisInstance1, AxisType.Primary, dataGraph.Chart, ref chartControl);                
            }
            
            // The secondary Y axis goes on AxisY2, and its series are added after the primary
            // ones, so primary series come first in a chart's series list.
            if (dataGraph.YAxisInstance2 != null)
            {
                // Create a y axis and add it to the chart
                Axis axisY2 = CreateAxis(dataGraph.YAxisInstance2);
                chartControl.ChartAreas[0].AxisY2 = axisY2;
                chartControl.ChartAreas[0].AxisY2.ScrollBar.IsPositionedInside = true;
                chartControl.ChartAreas[0].CursorY.IsUserEnabled = true;
                chartControl.ChartAreas[0].CursorY.IsUserSelectionEnabled = true;
                chartControl.ChartAreas[0].AxisY.IntervalAutoMode = IntervalAutoMode.VariableCount;
                chartControl.ChartAreas[0].AxisY2.ScaleView.Zoomable = true;
                chartControl.ChartAreas[0].AxisY2.ScrollBar.IsPositionedInside = true;
                FillYAxisData(dataGraph.YAxisInstance2, AxisType.Secondary, dataGraph.Chart, ref chartControl);
            }

            // Subscribed once per new chart; the handler toggles series from the legend and
            // records the zoom view.
            chartControl.MouseDown += new MouseEventHandler(_chartControl_MouseDown);            
        }

        /// <summary>
        /// Fill Y-axis data
        /// </summary>
        /// <param name="yAxis">YAxis</param>
        /// <param name="axisType">AxisType</param>
        /// <param name="dataChart">DataChart</param>
        /// <param name="_chartControl">Chart</param>
        private void FillYAxisData(GenericDataLogViewer.YAxis yAxis, AxisType axisType, 
            IChart dataChart, ref Chart chartControl)
        {
            try
            {
                // The defaults give a line chart with no markers; only a bar chart sets bar
                // spacing, a marker and the bar flag that later adds range labels.
                SeriesChartType _serCharttype = SeriesChartType.Line;
                float _fltBarSpacing = 0.5f;
                MarkerStyle _serMarkerStyle = MarkerStyle.None;
                bool _isBarChart = false;

                if (dataChart.Type == ChartType.Bar)
                {
                    _serCharttype = SeriesChartType.Column;
                    // BarSpacing is treated as a percentage and becomes a fraction, which is used
                    // below as the series border width after truncation to int; for example, 50
                    // gives 0.5 and then a border width of 0.
                    _fltBarSpacing = ((BarChart)dataChart).BarSpacing / 100f;
                    _isBarChart = true;
                    _serMarkerStyle = MarkerStyle.Star4;
                }
                else if (dataChart.Type == ChartType.Line)
                {
                    _serCharttype = SeriesChartType.Line;
                }
                else if (dataChart.Type == ChartType.SpLine)
                {
                    _serCharttype = SeriesChartType.Spline;
                }
                else if (dataChart.Type == ChartType.Point)
                {
                    _serCharttype = SeriesChartType.Point;
                }

                // Collects the indices of X values that are not strictly greater than every
                // earlier value, so only a rising X sequence is plotted. Example: _xAxis [1, 2, 2,
                // 3, 1] marks indices 2 and 4. This depends on _xAxis from an earlier
                // CreateAxis(XAxis) call, and the same indices are skipped for each plot field,
                // whichever X list that field uses.
                List<int> itemsToBeRemoved = new List<int>();
                double highestX = double.MinValue;
                // Mark the repeated count which needs to be removed.
                for (int count = 0; count < _xAxis.Count; count++)
                {
                    if (_xAxis[count] > highestX)
                    {
                        highestX = _xAxis[count];
                    }
                    else
                    {
                        itemsToBeRemoved.Add(count);
                    }
                }

                foreach (PlotField plotField in yAxis.PlotFieldCollection)
                {
                    // create a new series
                    Series series = new Series();
                    // The plot field's color is converted to text and looked up as a
                    // System.Drawing color name.
                    series.Color = Color.FromName(plotField.Color.ToString());
                    series.Name = plotField.DisplayName;
                    series.YAxisType = axisType;
                    series.ChartType = _serCharttype;

                    // Line and spline charts take line width, marker style and marker size from
                    // the plot field; bar charts take the spacing-derived border and the star
                    // marker; point charts take only the marker style and size.
                    if ((dataChart is LineChart) || (dataChart is SpLineChart))
                    {
                        series.BorderWidth = plotField.PlotLineWidth;
                        series.MarkerStyle = GetMarkerStyle(plotField.PlotPointMarkerStyle);
                        series.MarkerSize = plotField.PlotPointMarkerSize;
                    }
                    else if (dataChart is BarChart)
                    {
                        series.BorderWidth = (int)_fltBarSpacing;
                        series.MarkerStyle = _serMarkerStyle;
                    }    
                    else if (dataChart is PointChart)
                    {
                        series.MarkerStyle = GetMarkerStyle(plotField.PlotPointMarkerStyle);
                        series.MarkerSize = plotField.PlotPointMarkerSize;
                    }                

                    // Each plot field's raw values are read for this module and converted by
                    // GetSeriesData using the field's scaling and sign.
                    List<byte[]> lstFieldData = _fieldDataProvider.GetFieldData(_moduleID, plotField.FieldReferenceID);
                    List<double> lstSeriesData = GetSeriesData(plotField.FieldReferenceID, lstFieldData, plotField.ScalingFactor, plotField.IsUnsigned);

                    // A field with no values adds no series and no legend item.
                    if (lstSeriesData.Count > 0)
                    {
                        List<byte[]> lstXFieldData = null;
                        List<double> lstXSeriesData = null;

                        // A nonzero X_FieldReferenceID means the field has its own X data; zero
                        // means it uses the shared _xAxis.
                        if (plotField.X_FieldReferenceID != 0)
                        {
                            lstXFieldData = _fieldDataProvider.GetFieldData(_moduleID, plotField.X_FieldReferenceID);
                            lstXSeriesData = GetSeriesData(plotField.X_FieldReferenceID, lstXFieldData, 
                                plotField.X_ScalingFactor, plotField.X_IsUnsigned);
                            // When the X axis is a timestamp axis, the field's own X data is kept
                            // only if it is also a timestamp field, and otherwise _xAxis replaces
                            // it. When the X axis is not a timestamp axis, the field's own X data
                            // is used and IsXTimestamp stays false.
                            if (DataLoggerConstants.TIMESTAMP_FIELDS.Contains(plotField.X_FieldReferenceID) && 
                                this.IsXTimestamp == true)
                            {
                                this.IsXTimestamp = true;                              
                            }
                            else if (this.IsXTimestamp == true)
                            {
                                lstXSeriesData = this._xAxis;
                            }
                            else
                            {
                                this.IsXTimestamp = false;
                            }

                            // X and Y lists are cut to the shorter length so they pair index by
                            // index; for example, 120 X values and 100 Y values leave 100 of each.
                            if (lstXSeriesData.Count != lstSeriesData.Count)
                            {
                                if (lstXSeriesData.Count > lstSeriesData.Count)
                                {
                                    lstXSeriesData.RemoveRange(lstSeriesData.Count, lstXSeriesData.Count - lstSeriesData.Count);
                                }
                                else
                                {
                                    lstSeriesData.RemoveRange(lstXSeriesData.Count, lstSeriesData.Count - lstXSeriesData.Count);
                                }
                            }
                        }
                        else
                        {
                            // This is the same list object as _xAxis, so trimming it here shortens
                            // _xAxis itself for every later plot field, and the same holds where
                            // _xAxis is taken above.
                            lstXSeriesData = this._xAxis;
                            if (lstXSeriesData.Count != lstSeriesData.Count)
                            {
                                if (lstXSeriesData.Count > lstSeriesData.Count)
                                {
                                    lstXSeriesData.RemoveRange(lstSeriesData.Count, lstXSeriesData.Count - lstSeriesData.Count);
                                }
                                else
                                {
                                    lstSeriesData.RemoveRange(lstXSeriesData.Count, lstSeriesData.Count - lstXSeriesData.Count);
                                }
                            }
                        }
                        // For a timestamp Y field, points are added only when the X axis is also a
                        // timestamp axis, built from the X list with DateTime X values; with a
                        // numeric X axis this field's series stays empty.
                        if (DataLoggerConstants.TIMESTAMP_FIELDS.Contains(plotField.FieldReferenceID))
                        {
                            GetDateTimes(lstSeriesData);
                            if (IsXTimestamp == true)
                            {
                                // X tick values become DateTime values, so the chart holds them as
                                // times.
                                List<DateTime> XAxisDates = GetDateTimes(lstXSeriesData);

                                for (int count = 0; count < lstXSeriesData.Count; count++)
                                {
                                    if (!itemsToBeRemoved.Contains(count))
                                    {
                                        series.Points.AddXY(XAxisDates[count] ,lstXSeriesData[count]);
                                    }
                                }
                                // Tooltips and axis labels show the X value as a date and time,
                                // with the tooltip down to milliseconds.
                                series.ToolTip = "Y: #VALY \n X: #VALX{dd/MM/yyyy HH:mm:ss.fff}";
                                series.XValueType = ChartValueType.Time;
                                chartControl.ChartAreas[0].AxisX.LabelStyle.Format = "{dd/MM/yyyy \n HH:mm:ss}";
                            }
                        }
                        else
                        {
                            // For a non-timestamp Y field, each kept index pairs a DateTime X with
                            // the Y value on a time axis; otherwise both coordinates are plain
                            // numbers.
                            if (IsXTimestamp == true)
                            {
                                
                                List<DateTime> XAxisDates = GetDateTimes(lstXSeriesData);

                                for (int count = 0; count < lstXSeriesData.Count; count++)
                                {
                                    if (!itemsToBeRemoved.Contains(count))
                                    {
                                        series.Points.AddXY(XAxisDates[count], lstSeriesData[count]);
                                    }
                                }
                                series.ToolTip = "Y: #VALY \n X: #VALX{dd/MM/yyyy HH:mm:ss.fff}";
                                series.XValueType = ChartValueType.Time;
                                chartControl.ChartAreas[0].AxisX.LabelStyle.Format = "{dd/MM/yyyy \n HH:mm:ss}";

                            }
                            else
                            {
                                series.ToolTip = "Y: #VALY \n X: #VALX";
                                for (int count = 0; count < lstXSeriesData.Count; count++)
                                {
                                    if (!itemsToBeRemoved.Contains(count))
                                    {
                                        series.Points.AddXY(lstXSeriesData[count], lstSeriesData[count]);
                                    }
                                }
                            }
                        }
                        // Bar points get range labels such as 0-5, built from neighbouring X
                        // values.
                        if (_isBarChart == true)
                        {
                            UpdateXAxisLabel(series);
                        }
                        series.ChartArea = chartControl.ChartAreas[0].Name;
                        // The built-in legend entry is hidden in favour of the custom item below,
                        // whose checkbox cell the mouse-down handler toggles.
                        series.IsVisibleInLegend = false;

                        System.Windows.Forms.DataVisualization.Charting.LegendItem itm = CreateLegendItem(series);
                        // The legend is found by the chart area's name, which ConstructGraph gave
                        // to both.
                        chartControl.Legends[chartControl.ChartAreas[0].Name].CustomItems.Add(itm);

                        chartControl.Series.Add(series);

                        // Only primary-axis series count toward the counter that keeps one primary
                        // series visible.
                        if (series.YAxisType == AxisType.Primary)
                        {
                            if (chartControl.Equals(_chartControl1))
                            {
                                this._primarySeriesShown1++;
                            }
                            else
                            {
                                this._primarySeriesShown2++;
                            }
                        }
                    }
                }                              
                
                // With one series or fewer in the chart, the first cell (the checkbox image) is
                // removed from every custom item, matching the mouse-down handler's refusal to
                // toggle in that case. This runs after each Y axis, so after the secondary pass
                // the count includes the primary series.
                if (chartControl.Series.Count <= 1)
                {
                    foreach (System.Windows.Forms.DataVisualization.Charting.LegendItem itm in chartControl.Legends[chartControl.ChartAreas[0].Name].CustomItems)
                    {
                        itm.Cells.RemoveAt(0);
                    }
                }
            }
            catch (DataLogModuleNotFoundException ex)
            {
                // Module and field lookup failures from the data provider are logged and rethrown
                // as DataLogPlotNotPossibleException for this log type; other exceptions pass out
                // unchanged.
                string strMessage = string.Format(Dorrero.Resources.CommonAppResources.DATA_LOG_MODULE_NOT_FOUND, ex.ModuleID);
                LogWriter.Write(LogWriter.Level.Error, strMessage);
                throw new DataLogPlotNotPossibleException(strMessage, DataLogType);
            }
            catch (DataLoggerFieldNotFoundException ex)
            {
                string strMessage = string.Format(Dorrero.Resources.CommonAppResources.DATA_LOG_FIELD_NOT_FOUND, ex.FieldID, ex.ModuleID);
                LogWriter.Write(LogWriter.Level.Error, strMessage);
                throw new DataLogPlotNotPossibleException(strMessage, DataLogType);
            }
        }

        /// <summary>
        /// Labels each bar with the range from its X value to the next one's; for example, X values
        /// 0, 5 and 10 give the labels 0-5 and 5-10, and the last point keeps its default label.
        /// With no points the loop does not run.
        /// </summary>
        private void UpdateXAxisLabel(Series series)
        {
            for (int index = 0; index < series.Points.Count - 1; index++)
            {
                series.Points[index].AxisLabel = series.Points[index].XValue.ToString() + "-" + series.Points[index + 1].XValue.ToString();
                // The tooltip shows that range in place of the plain X value.
                series.Points[index].ToolTip = "Y: #VALY \n X: " + series.Points[index].AxisLabel;
            }
           
        }

        /// <summary>
        /// Converts the Seried data from ticks into date and time.
        /// </summary>
        /// <param name="lstSeriesData"></param>
        /// <returns></returns>
        private List<DateTime> GetDateTimes(List<double> lstSeriesData)
        {
            // Each value is read as DateTime ticks of 100 nanoseconds and truncated to a whole
            // count by the cast to long; the output keeps the input's order and length.
            List<DateTime> seriesDataDateTime = new List<DateTime>(lstSeriesData.Count);

            foreach (double value in lstSeriesData)
            {
                seriesDataDateTime.Add(new DateTime((long)value));
            }

            return seriesDataDateTime;
        }

        /// <summary>
        /// Creates the legend item.
        /// </summary>
        /// <param name="_series">The _series.</param>
        /// <returns></returns>
        private System.Windows.Forms.DataVisualization.Charting.LegendItem CreateLegendItem(Series _series)
        {
            // A legend item has three cells: the checkbox image at index 0, which the mouse-down
            // handler swaps and FillYAxisData may remove, then the series symbol, then the series
            // name.
            LegendItem itm = new LegendItem();
            LegendCell cell = new LegendCell();
            cell.CellType = LegendCellType.Image;

            String strDirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lib");
            strDirPath = Path.Combine(strDirPath, "Images");
            String strFilePath = Path.Combine(strDirPath, "imgChecked.png");
            // Without the image file, the cell is still added, but with no image.
            if (File.Exists(strFilePath))
            {
                cell.Image = strFilePath;
            }
            cell.ImageSize = new Size(150, 150);
            itm.Cells.Add(cell);

            cell = new LegendCell();
            cell.CellType = LegendCellType.SeriesSymbol;
            cell.SeriesSymbolSize = new Size(200, 70);
            itm.Cells.Add(cell);


            cell = new LegendCell(LegendCellType.Text, _series.Name, ContentAlignment.MiddleLeft);
            itm.Cells.Add(cell);

            // Tag holds the series, so a legend click can find it and toggle it.
            itm.Tag = _series;
            itm.Color = _series.Color;

            return itm;
        }

        /// <summary>
        /// Gets the series data.
        /// </summary>
        /// <param name="shFieldRefID">The sh field ref ID.</param>
        /// <param name="lstFieldData">The field data.</param>
        /// <param name="fltScalingFactor">The scaling factor.</param>
        /// <param name="isUnsigned">if set to <c>true</c> [is unsigned].</param>
        /// <returns></returns>
        private List<double> GetSeriesData(ushort shFieldRefID, List<byte[]> lstFieldData, float? fltScalingFactor,
            bool isUnsigned)
        {
            // Each raw entry becomes one double chosen by its byte count: 1 byte as byte or sbyte,
            // 2 bytes as a 16-bit value and 4 bytes as a 32-bit value, signed or unsigned by the
            // flag and read through CustomBitConverter. Any other length gives 0.
            List<double> lstSeriesData = new List<double>();
            bool isTimestampField = DataLoggerConstants.TIMESTAMP_FIELDS.Contains(shFieldRefID);

            foreach (var item in lstFieldData)
            {
                double fltValue = 0;

                if (item.Length == 1) // Byte
                {
                    if (isUnsigned)
                        fltValue = item[0];
                    else
                        fltValue = (sbyte)item[0];
                }
                else if (item.Length == 2) // Integer
                {
                    if (isUnsigned)
                        fltValue = CustomBitConverter.ToUInt16(item, 0);
                    else
                        fltValue = CustomBitConverter.ToInt16(item, 0);
                }
                else if (item.Length == 4) // Long
                {
                    // A 4-byte timestamp is a device tick count, turned into DateTime ticks by
                    // CalculateTicks regardless of the sign flag.
                    if (isTimestampField)
                        fltValue = CalculateTicks(CustomBitConverter.ToUInt32(item, 0));
                    else if (isUnsigned)
                        fltValue = CustomBitConverter.ToUInt32(item, 0);
                    else
                        fltValue = CustomBitConverter.ToInt32(item, 0);
                }

                // Scaling skips timestamp fields and casts the product to float, so scaled values
                // carry single precision; for example, raw 300 with factor 0.1 gives about 30.
                if (fltScalingFactor != null && !isTimestampField)
                    fltValue = (float)(fltValue * fltScalingFactor);

                lstSeriesData.Add(fltValue);
            }

            return lstSeriesData;
        }

        /// <summary>
        /// Calculates the ticks.
        /// </summary>
        /// <param name="iTickTime">The _i tick time.</param>
        /// <returns></returns>
        private long CalculateTicks(uint iTickTime)
        {
            // The gap between the provider's current device tick count and the sample's tick count
            // is multiplied by 250 to give milliseconds, which are subtracted from the machine
            // time. Example: DeviceTickTime 1000 and a sample at 996 give 4 × 250 = 1000 ms, so
            // the sample lies one second before MachineTime.
            double timeDiffMilliseconds = (_fieldDataProvider.DeviceTickTime - iTickTime) * 250d;
            DateTime time = _fieldDataProvider.MachineTime.Subtract(TimeSpan.FromMilliseconds(timeDiffMilliseconds));
            return time.Ticks;
        }

        /// <summary>
        /// Create a y axis
        /// </summary>
        /// <param name="yAxis">The graph YAxis data object</param>
        /// <returns>The created y axis</returns>
        private Axis CreateAxis(GenericDataLogViewer.YAxis yAxis)
        {
            // The major grid ends up on with gray lines, while the minor grid and tick marks are
            // off. A positive interval sets both label and grid spacing, a label becomes the
            // centred title, and a range fixes the minimum and maximum.
            Axis axis = new Axis();
            axis.MajorGrid.LineColor = Color.Gray;
            axis.MajorGrid.Enabled = false;
            axis.MinorGrid.Enabled = false;
            axis.MajorTickMark.Enabled = false;
            axis.MinorTickMark.Enabled = false;
            axis.MajorGrid.Enabled = true;

            if (yAxis.Definition.Interval != null && yAxis.Definition.Interval > 0)
            {
                axis.Interval = (double)yAxis.Definition.Interval;
                axis.MajorGrid.Interval = (double)yAxis.Definition.Interval;
                axis.MajorGrid.Enabled = true;
            }

            if (!string.IsNullOrEmpty(yAxis.Definition.Label))
            {
                axis.Title = yAxis.Definition.Label;
                axis.TitleAlignment = StringAlignment.Center;
            }

            if (yAxis.Definition.Range != null)
            {
                axis.Maximum = yAxis.Definition.Range.Maximum;
                axis.Minimum = yAxis.Definition.Range.Minimum;
            }

            return axis;
        }

        /// <summary>
        /// Create a x axis
        /// </summary>
        /// <param name="xAxis">The graph XAxis data object</param>
        /// <returns>The created x axis</returns>
        private Axis CreateAxis(GenericDataLogViewer.XAxis xAxis)
        {
            try
            {
                // Styled like the Y axis, except that a zero or negative interval is still
                // assigned but turns the major grid off.
                Axis axis = new Axis();
                axis.MajorGrid.LineColor = Color.Gray;
                axis.MajorGrid.Enabled = false;
                axis.MinorGrid.Enabled = false;
                axis.MajorTickMark.Enabled = false;
                axis.MinorTickMark.Enabled = false;
                axis.MajorGrid.Enabled = true;

                if (xAxis.Definition.Interval != null && xAxis.Definition.Interval > 0)
                {
                    axis.Interval = (double)xAxis.Definition.Interval;
                    axis.MajorGrid.Interval = (double)xAxis.Definition.Interval;
                }
                else if (xAxis.Definition.Interval != null)
                {
                    // A zero or negative interval switches the grid off but is still written to
                    // the axis and the grid.
                    axis.MajorGrid.Enabled = false;
                    axis.Interval = (double)xAxis.Definition.Interval;
                    axis.MajorGrid.Interval = (double)xAxis.Definition.Interval;
                }

                if (!string.IsNullOrEmpty(xAxis.Definition.Label))
                {
                    axis.Title = xAxis.Definition.Label;
                    axis.TitleAlignment = StringAlignment.Center;
                }

                // Building the X axis also loads its values into the shared _xAxis list that
                // FillYAxisData pairs with Y data, either from a field or as a generated sequence.
                if (xAxis.AxisDataProvider.DataProviderType == AxisDataProviderType.FieldBased)
                {
                    XAxisDataProviderField xAxisDataProvider = (XAxisDataProviderField)xAxis.AxisDataProvider;
                    // Field-based X data comes from the provider's own module ID rather than
                    // _moduleID, and IsXTimestamp is set when the field is a timestamp field.
                    List<byte[]> lstFieldData = _fieldDataProvider.GetFieldData(xAxisDataProvider.ModuleID, xAxisDataProvider.FieldReferenceID);
                    List<double> lstSeriesData = GetSeriesData(xAxisDataProvider.FieldReferenceID, lstFieldData, xAxis.ScalingFactor, xAxis.IsUnSigned);
                    _xAxis = lstSeriesData;
                    if (DataLoggerConstants.TIMESTAMP_FIELDS.Contains(xAxisDataProvider.FieldReferenceID))
                    {
                        IsXTimestamp = true;
                    }
                    else
                    {
                        IsXTimestamp = false;
                    }
                }
                else
                {
                    // Incremental X data needs a range: the axis is clamped to it, and the values
                    // run from the minimum in equal steps.
                    XAxisDataProviderIncremental xAxisDataProvider = (XAxisDataProviderIncremental)xAxis.AxisDataProvider;
                    axis.Maximum = xAxis.Definition.Range.Maximum;
                    axis.Minimum = xAxis.Definition.Range.Minimum;
                    // The count is the range divided by the step, truncated, plus one. Example:
                    // range 0 to 10 with step 2.5 gives 10 / 2.5 + 1 = 5 values, 0 to 10; with
                    // step 3 the quotient 3.33 truncates to 3, giving 4 values: 0, 3, 6, 9.
                    int noOfDataPoints = (int)((xAxis.Definition.Range.Maximum - xAxis.Definition.Range.Minimum) / xAxisDataProvider.IncrementalValue) + 1;

                    _xAxis = new List<double>();

                    double startValue = xAxis.Definition.Range.Minimum;

                    for (int count = 0; count < noOfDataPoints; count++)
                    {
                        _xAxis.Add(startValue);
                        startValue = startValue + xAxisDataProvider.IncrementalValue;
                    }
                }
                
                return axis;
            }
            catch (DataLogModuleNotFoundException ex)
            {
                string strMessage = string.Format(Dorrero.Resources.CommonAppResources.DATA_LOG_MODULE_NOT_FOUND, ex.ModuleID);
                LogWriter.Write(LogWriter.Level.Error, strMessage);
                throw new DataLogPlotNotPossibleException(strMessage, DataLogType);
            }
            catch (DataLoggerFieldNotFoundException ex)
            {
                string strMessage = string.Format(Dorrero.Resources.CommonAppResources.DATA_LOG_FIELD_NOT_FOUND, ex.FieldID, ex.ModuleID);
                LogWriter.Write(LogWriter.Level.Error, strMessage);
                throw new DataLogPlotNotPossibleException(strMessage, DataLogType);
            }
        }

        /// <summary>
        /// GetMarkerStyle
        /// </summary>
        /// <param name="markerStyle">Interfaces.MarkerStyle</param>
        /// <returns>Windows.Forms.DataVisualization.Charting.MarkerStyle</returns>
        private MarkerStyle GetMarkerStyle(Interfaces.MarkerStyle markerStyle)
        {
            // Circle is returned for any style that has no case of its own.
            MarkerStyle mkrStyle = MarkerStyle.Circle;

            switch (markerStyle)
            {
                case Interfaces.MarkerStyle.Circle:
                    mkrStyle = MarkerStyle.Circle;
                    break;
                case Interfaces.MarkerStyle.Cross:
                    mkrStyle = MarkerStyle.Cross;
                    break;
                case Interfaces.MarkerStyle.Diamond:
                    mkrStyle = MarkerStyle.Diamond;
                    break;
                case Interfaces.MarkerStyle.Square:
                    mkrStyle = MarkerStyle.Square;
                    break;
                case Interfaces.MarkerStyle.Triangle:
                    mkrStyle = MarkerStyle.Triangle;
                    break;
                default:
                    break;
            }

            return mkrStyle;
        }
        #endregion

        #region InitializeComponent

        /// <summary>
        /// Creates a split container that fills the control and stacks two panels top and bottom
        /// behind a fixed one-pixel splitter, plus one context menu offering image saving and a
        /// choice of the cursor's zoomable Y axis, which both charts later share.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.spcSplitPanels = new System.Windows.Forms.SplitContainer();
            this.saveAsImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomableYAxisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripPrimary_Y_AxisMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSecondary_Y_AxisMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuGraph = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.spcSplitPanels.SuspendLayout();
            this.contextMenuGraph.SuspendLayout();
            this.SuspendLayout();
            // 
            // spcSplitPanels
            // 
            this.spcSplitPanels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spcSplitPanels.IsSplitterFixed = true;
            this.spcSplitPanels.Location = new System.Drawing.Point(0, 0);
            this.spcSplitPanels.Name = "spcSplitPanels";
            this.spcSplitPanels.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spcSplitPanels.Panel2MinSize = 0;
            this.spcSplitPanels.Size = new System.Drawing.Size(273, 212);
            this.spcSplitPanels.SplitterDistance = 106;
            this.spcSplitPanels.SplitterWidth = 1;
            this.spcSplitPanels.TabIndex = 0;
            // 
            // saveAsImageToolStripMenuItem
            // 
            this.saveAsImageToolStripMenuItem.Name = "saveAsImageToolStripMenuItem";
            this.saveAsImageToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.saveAsImageToolStripMenuItem.Text = "Save As Image";
            this.saveAsImageToolStripMenuItem.Click += new System.EventHandler(this.saveAsImageToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(159, 6);
            // 
            // zoomableYAxisToolStripMenuItem
            // 
            this.zoomableYAxisToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripPrimary_Y_AxisMenuItem,
            this.toolStripSecondary_Y_AxisMenuItem});
            this.zoomableYAxisToolStripMenuItem.Name = "zoomableYAxisToolStripMenuItem";
            this.zoomableYAxisToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.zoomableYAxisToolStripMenuItem.Text = "Zoomable Y axis";
            // 
            // toolStripPrimary_Y_AxisMenuItem
            // 
            this.toolStripPrimary_Y_AxisMenuItem.Checked = true;
            this.toolStripPrimary_Y_AxisMenuItem.CheckOnClick = true;
            this.toolStripPrimary_Y_AxisMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripPrimary_Y_AxisMenuItem.Name = "toolStripPrimary_Y_AxisMenuItem";
            this.toolStripPrimary_Y_AxisMenuItem.Size = new System.Drawing.Size(167, 22);
            this.toolStripPrimary_Y_AxisMenuItem.Text = "Primary Y axis";
            this.toolStripPrimary_Y_AxisMenuItem.Click += new System.EventHandler(this.toolStripPrimary_Y_AxisMenuItem_Click);
            // 
            // toolStripSecondary_Y_AxisMenuItem
            // 
            this.toolStripSecondary_Y_AxisMenuItem.CheckOnClick = true;
            this.toolStripSecondary_Y_AxisMenuItem.Name = "toolStripSecondary_Y_AxisMenuItem";
            this.toolStripSecondary_Y_AxisMenuItem.Size = new System.Drawing.Size(167, 22);
            this.toolStripSecondary_Y_AxisMenuItem.Text = "Secondary Y axis";
            this.toolStripSecondary_Y_AxisMenuItem.Click += new System.EventHandler(this.toolStripSecondary_Y_AxisMenuItem_Click);
            // 
            // contextMenuGraph
            // 
            this.contextMenuGraph.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAsImageToolStripMenuItem,
            this.toolStripSeparator1,
            this.zoomableYAxisToolStripMenuItem});
            this.contextMenuGraph.Name = "contextMenuGraph";
            this.contextMenuGraph.Size = new System.Drawing.Size(163, 76);
            // 
            // GenericLogViewerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.spcSplitPanels);
            this.Name = "GenericLogViewerControl";
            this.spcSplitPanels.ResumeLayout(false);
            this.contextMenuGraph.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region SaveAsImage
        /// <summary>
        /// Event handler for the save as image option
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        void saveAsImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The filter offers five image types; FilterIndex is 1-based, so JPEG is preselected.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|PNG (*.png)|*.png|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif";              
            sfd.FilterIndex = 2;
            sfd.RestoreDirectory = true;

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                ChartImageFormat format = ChartImageFormat.Bmp;

                // The format follows the file name's ending, compared case-sensitively, and an
                // ending not matched here keeps Bmp; for example, chart.PNG is saved as a bitmap.
                if (sfd.FileName.EndsWith("bmp"))
                    format = ChartImageFormat.Bmp;
                else if (sfd.FileName.EndsWith("jpg"))
                    format = ChartImageFormat.Jpeg;
                else if (sfd.FileName.EndsWith("gif"))
                    format = ChartImageFormat.Gif;
                else if (sfd.FileName.EndsWith("png"))
                    format = ChartImageFormat.Png;
                else if (sfd.FileName.EndsWith("tif"))
                    format = ChartImageFormat.Tiff;

                // The chart is the control that opened the context menu, reached through the menu
                // item's owner, so whichever chart was right-clicked is the one saved.
                Chart chart = (Chart)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
                chart.SaveImage(sfd.FileName, format);
            }        
        }
        #endregion

        /// <summary>
        /// Event handler for the print option
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Previews the selected chart, or chart 1 when no chart has been clicked yet, in
            // landscape; with neither chart present nothing happens.
            if (_currSelectedChart != null)
            {
                _currSelectedChart.Printing.PrintDocument.DefaultPageSettings.Landscape = true;
                _currSelectedChart.Printing.PrintPreview();
            }
            else if (_chartControl1 != null)
            {
                _chartControl1.Printing.PrintDocument.DefaultPageSettings.Landscape = true;
                _chartControl1.Printing.PrintPreview();
            }
        }

        #region CreatePrinterFriendlyChart
        /// <summary>
        /// To create a chart with monochrome type color patterns to optimize printing
        /// </summary>
        /// <param name="originalChart">Chart</param>
        /// <returns>Chart</returns>
        private Chart CreatePrinterFriendlyChart(Chart originalChart)
        {
           // Copies the chart by saving its default serializable content to a memory stream and
           // loading that into a new chart, so the original keeps its colors.
           MemoryStream ms = new MemoryStream();
            originalChart.Serializer.Content = SerializationContents.Default;
            originalChart.Serializer.Save(ms);

            Chart newChart = new Chart();
            ms.Seek(0, SeekOrigin.Begin);
            newChart.Serializer.Load(ms);
            ms.Close();

            // Every point of every series gets a black border, white fill and a hatch pattern. The
            // patterns step through the ChartHatchStyle values from index 1 and wrap back to 1, so
            // the first value, None, is never used and neighbouring points differ.
            int index = 1;
            Array HatchStylesValues = Enum.GetValues(typeof(ChartHatchStyle));
            foreach (Series series in newChart.Series)
            {
                foreach (DataPoint point in series.Points)
                {
                    point.BorderColor = Color.Black;
                    point.Color = Color.White;
                    point.BackSecondaryColor = Color.Black;
                    point.BackHatchStyle = (ChartHatchStyle)HatchStylesValues.GetValue(index++);
                    if (index >= HatchStylesValues.Length)
                        index = 1;
                }
            }

            return newChart;
        }
        #endregion
       
        /// <summary>
        /// Event handler for the primary yaxis check
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void toolStripPrimary_Y_AxisMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick flips the clicked item before Click fires, so the other item takes the
            // opposite state and exactly one of the two ends up checked.
            toolStripSecondary_Y_AxisMenuItem.Checked = !((ToolStripMenuItem)sender).Checked;
            SetZoomableAxis();
        }

        /// <summary>
        /// Event handler for the Secondary yaxis check
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void toolStripSecondary_Y_AxisMenuItem_Click(object sender, EventArgs e)
        {
            // Mirror of the primary handler, for the secondary item.
            toolStripPrimary_Y_AxisMenuItem.Checked = !((ToolStripMenuItem)sender).Checked;
            SetZoomableAxis();
        }

        /// <summary>
        /// Event handler to the cursor axis clicks
        /// </summary>
        void SetZoomableAxis()
        {
            // Points the Y cursor of every area in the selected chart at the checked axis, so
            // drag-zooming works on that axis; when no chart has been selected yet, nothing
            // changes.
            if (toolStripPrimary_Y_AxisMenuItem.Checked)
            {
                if (_currSelectedChart != null)
                {
                    foreach (ChartArea chartArea in _currSelectedChart.ChartAreas)
                    {
                        chartArea.CursorY.AxisType = AxisType.Primary;
                    }
                }
            }
            else
            {
                if (_currSelectedChart != null)
                {
                    foreach (ChartArea chartArea in _currSelectedChart.ChartAreas)
                    {
                        chartArea.CursorY.AxisType = AxisType.Secondary;
                    }
                }
            }
        }
    }
}
