/*
 * Hosts a three-tab event log viewer (list, trace and time line) over one logger module. It
 * decodes the raw tick and event fields into two memory-mapped arrays: one entry per accepted
 * tick, and one row per shown bit. The views read these arrays through the IEventLogViewController
 * members. The constructor builds the digital and analog lookup maps from the model's event
 * definitions, and ConstructView must then run once before the views or the record boxes are used,
 * because it fills the arrays and creates the views. The shared position is CurrentZeroBasedIndex,
 * which the zoom track bar or a view (through UpdateZeroBasedIndex) changes under the _syncRoot
 * lock; either path refreshes the record, date and time boxes and tells the other views to redraw.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Dorrero.InsightII.BaseDataLogControls;
using Dorrero.InsightII.DataClient.Models.DataLoggers;
using Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.Utilities.MemoryMappedIO;
using Dorrero.Resources;

namespace Dorrero.InsightII.EventLogControls
{
    public partial class EventLogHost : DataLogControl, IEventLogViewController
    {
        /// <summary>
        /// Lock shared by ConstructView, the track bar handler, UpdateZeroBasedIndex and both
        /// GetEventEntry overloads; Monitor locks are reentrant, so the nested lock taken by
        /// UpdateZeroBasedIndex while ConstructView holds it does not block.
        /// </summary>
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Lookup tables filled by the constructor (event ID to field, and per field the bit
        /// position to event ID and display name, plus analog definitions by column) and by
        /// GetListAnalogData (which analog columns exist); handed to the views through
        /// GetEventLogConstants.
        /// </summary>
        private EventLogMetaData _eventLogMetaData = new EventLogMetaData();

        private Dictionary<short, List<EventLogMetaData>> _fieldIDEventLogMetaDataMap
                                            = new Dictionary<short, List<EventLogMetaData>>();
        private List<IEventLogView> _listEventLogViews = new List<IEventLogView>();
        /// <summary>
        /// Number of ticks accepted by CreateMemoryMappedStructure; during the scan it is also the
        /// dense index the next accepted entry is written to, and MaxZeroBasedIndex is this value
        /// minus one.
        /// </summary>
        private int _validTickCounter;
        /// <summary>
        /// Result for the entry being scanned; CreateMemoryMappedStructure sets it back to true
        /// after each stored entry, and UpdateView picks the box colours from it.
        /// </summary>
        private bool isValidTimeStamp = true;
        /// <summary>
        /// Screen capture taken by Print and drawn by the print page handler; disposed when the
        /// preview dialog closes.
        /// </summary>
        private Bitmap _screenCapture;
        private ListView _listViewControl;
        private TimeLineView _timeLineViewControl;
        private TraceView _traceViewControl;
        private short _timeStampIncorrectBitIndex = -1;

        /// <summary>
        /// Primary reference to all the event log data.
        /// </summary>
        private EventDataLoggerBaseModel _eventLogModel;
        /// <summary>
        /// Fields provider to load the event log data.
        /// </summary>
        private IFieldDataProvider _fieldDataProvider;
        /// <summary>
        /// List of all the grouped digital event parameter defined to be shown in
        /// the Event Log. These are grouped based on field names.
        /// </summary>
        private ReadOnlyCollection<EventParameterGroup> _eventParameterGroups;
        /// <summary>
        /// The maximum possible value of the zerobased tick index for the current display context. 
        /// This value will always be equal to the length of the data source being shown the
        /// selected view.
        /// </summary>
        private int _maxZeroBasedOffset;
        /// <summary>
        /// Count of entries in _dataSourceEvents, copied from _validTickCounter when a scan
        /// finishes; it bounds the forward search in GetEventEntry.
        /// </summary>
        private int _eventDataEntryLength;
        /// <summary>
        /// This structure holds data for each unique time stamp in the Event Log.
        /// </summary>
        private GenericMemoryMappedArray<EventDataEntry> _dataSourceEvents;
        /// <summary>
        /// Two structures are used to hold data for trace views. 
        /// This holds event data only corrosponding those bits which are active.
        /// </summary>
        private GenericMemoryMappedArray<ListViewRowEntry> _dataSourceForListView;
        /// <summary>
        /// Count of rows written to _dataSourceForListView; during the scan it is the index of the
        /// next row.
        /// </summary>
        private int _listViewDataSourceLength;

        /// <summary>
        /// Print Method instance variables
        /// </summary>
        private PrintDocument _printDocument;

        /// <summary>
        /// Time of the most recent accepted tick that carried the incorrect timestamp bit; passed
        /// to the TraceView constructor.
        /// </summary>
        private DateTime _incorrectTimeStampStart;
        /// <summary>
        /// Time of the last accepted tick, which can be earlier than the last raw record when
        /// trailing ticks were skipped.
        /// </summary>
        private DateTime _lastProcessedTimeStamp;
        /// <summary>
        /// Time of the first raw record, read before the scan starts.
        /// </summary>
        private DateTime _firstProcessedTimeStamp;

        /// <summary>
        /// Builds the metadata maps from the model's event definitions before any data is read; no
        /// log data is loaded until ConstructView runs.
        /// </summary>
        public EventLogHost(EventDataLoggerBaseModel eventDataLoggerBaseModel)
            : base(eventDataLoggerBaseModel)
        {
            // InitializeComponent must run first so the designer controls exist before anything
            // below touches them.
            InitializeComponent();

            // Default mode: every high bit is shown on each tick. With false,
            // CreateMemoryMappedStructure shows only the bits that changed since the previous
            // accepted tick.
            this.ShowActiveStatus = true;
            this.IsPointsAroundMid = true;

            //
            //Setting control to have the best performance for screen drawing.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // Together with DoubleBuffer, AllPaintingInWmPaint and UserPaint, this makes the
            // control repaint fully on resize, in one WM_PAINT pass through an off-screen buffer,
            // which avoids flicker.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            // One PrintDocument serves every Print call; its page handler draws whatever
            // _screenCapture holds at that moment.
            _printDocument = new PrintDocument();
            _printDocument.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);

            //// Holding the reference to the PCCV LIB EventDataLoggerBaseModel class.
            _eventLogModel = eventDataLoggerBaseModel;
            //Collect all the meta info for the Event Log View.
            _fieldDataProvider = _eventLogModel.FieldDataProvider;

            // Each digital event is registered under its field: event ID to field ID, and within
            // the field, bit position to event ID and to display name. Dictionary.Add throws
            // ArgumentException if two events share a bit position in the same field.
            foreach (var definedDigitalEvent in this.DefinedDigitalEvents)
            {
                // Indexer assignment, so a repeated event ID keeps the field of the last
                // definition instead of throwing.
                _eventLogMetaData.EventIDFieldIDMap[definedDigitalEvent.ID] = definedDigitalEvent.FieldID;

                // The per-field inner dictionary is created by the first event seen for that
                // field; later events of the same field add to it.
                if (!_eventLogMetaData.FieldID_BitIDMap.ContainsKey((ushort)definedDigitalEvent.FieldID))
                {
                    // Field IDs are cast to ushort for every map key, the same key type used by
                    // the event entries and the bit lookups.
                    _eventLogMetaData.FieldID_BitIDMap[(ushort)definedDigitalEvent.FieldID]
                                         = new Dictionary<int, string>();
                }
                _eventLogMetaData.FieldID_BitIDMap[(ushort)definedDigitalEvent.FieldID]
                                 .Add(definedDigitalEvent.BitPosition, definedDigitalEvent.ID);

                //Prepare for the Display Name for corrosponding bit in the map.
                if (!_eventLogMetaData.FieldID_BitNameMap.ContainsKey((ushort)definedDigitalEvent.FieldID))
                {
                    _eventLogMetaData.FieldID_BitNameMap[(ushort)definedDigitalEvent.FieldID]
                                             = new Dictionary<int, string>();
                }
                _eventLogMetaData.FieldID_BitNameMap[(ushort)definedDigitalEvent.FieldID]
                                 .Add(definedDigitalEvent.BitPosition, definedDigitalEvent.DisplayName);
            }

            // Analog definitions are keyed by their position in DefinedAnalogEvents, the same
            // column index that GetListAnalogData and CreateEventDataEntry use.
            for (int tmpCounter = 0; tmpCounter < this.DefinedAnalogEvents.Count; tmpCounter++)
            {
                // The negated comparison rejects equal limits as well, so a range of 0 to 0 throws
                // DataLogPlotNotPossibleException just like a reversed one.
                if (!(this.DefinedAnalogEvents[tmpCounter].RangeMaxValue > this.DefinedAnalogEvents[tmpCounter].RangeMinValue))
                {
                    throw new DataLogPlotNotPossibleException(CommonAppResources.ANALOG_FIELD_INVALID_RANGE,
                                                              this.DataLogType);
                }

                _eventLogMetaData.AnalogEventDefinitionMap[tmpCounter] = this.DefinedAnalogEvents[tmpCounter];
                _eventLogMetaData.AnalogFieldIDMap[tmpCounter] = this.DefinedAnalogEvents[tmpCounter].ID;
                _eventLogMetaData.AnalogFieldNameMap[tmpCounter] = this.DefinedAnalogEvents[tmpCounter].DisplayName;
            }

            // The model itself is enumerated to get its parameter groups; copying them into a new
            // list fixes the set at construction time.
            _eventParameterGroups = new ReadOnlyCollection<EventParameterGroup>(
                                                                         new List<EventParameterGroup>(_eventLogModel));

            // The memory-mapped arrays are released from the Disposed event, separate from the
            // designer's Dispose override.
            this.Disposed += EventLogHost_Disposed;
        }

        public override DataLoggerType DataLogType
        {
            get { return DataLoggerType.Event; }
        }

        /// <summary>
        /// Takes a screen capture of the control and opens a modal print preview of it.
        /// BringToFront comes first because CreateBitmap copies pixels from the screen, so any
        /// window covering the control would appear in the capture.
        /// </summary>
        public override void Print()
        {
            this.BringToFront();
            // Must come before ShowDialog, because the preview prints its page through
            // PrintDocument_PrintPage, which draws _screenCapture.
            CreateBitmap(this);

            // Create preview dialog box
            CustomPrintPreviewDialog previewDlg = new CustomPrintPreviewDialog(_printDocument);
            previewDlg.Text = CommonAppResources.PRINT_PREVIEW_TITLE;
            // The capture is disposed when the preview closes; the next Print call creates a new
            // one.
            previewDlg.FormClosed += PrintPreviewDialog_FormClosed;
            previewDlg.ShowDialog();
        }

        /// <summary>
        /// Renders the control with DrawToBitmap into a new bitmap that the caller owns and must
        /// dispose. When the Time Line tab is selected, the three grids of the time line view are
        /// rendered separately and drawn on top at their offsets from the host.
        /// </summary>
        public override Bitmap GetPrintableBitmap(PageSettings pageSettings)
        {
            Bitmap bitMap = new Bitmap(this.Width, this.Height);
            this.DrawToBitmap(bitMap, this.ClientRectangle);
            Graphics bitmapGrphics = Graphics.FromImage(bitMap);
            // Tab pages are added in the order Time Line, Trace View, List View, so index 0 is the
            // time line; the other two tabs keep the plain DrawToBitmap image.
            switch (tabControlEventViews.SelectedIndex)
            {
                case 0:

                    // Reference point for placing the grid images: the screen point of the host's
                    // Location, against which each grid's own screen point is measured.
                    Point parentControlPoint = this.PointToScreen(this.Location);
                    int x, y;

                    // Property Grid 1 Image
                    Bitmap timeLineGrid1Bitmap = new Bitmap(_timeLineViewControl.VGrid1.Width, _timeLineViewControl.VGrid1.Height);
                    _timeLineViewControl.VGrid1.DrawToBitmap(timeLineGrid1Bitmap, _timeLineViewControl.VGrid1.ClientRectangle);
                    Point timeLineGrid1ScreenPoint = _timeLineViewControl.VGrid1.PointToScreen(_timeLineViewControl.VGrid1.Location);
                    // The grid's offset from the reference, moved 10 left and 15 up, is where its
                    // image goes; for example, a grid at screen (300, 200) against a reference at
                    // (100, 50) is drawn at (190, 135).
                    x = timeLineGrid1ScreenPoint.X - parentControlPoint.X - 10;
                    y = timeLineGrid1ScreenPoint.Y - parentControlPoint.Y - 15;
                    bitmapGrphics.DrawImage(timeLineGrid1Bitmap, x, y);
                    // Each temporary grid image is disposed as soon as it has been drawn onto the
                    // result.
                    timeLineGrid1Bitmap.Dispose();

                    // Property Grid 2 Image
                    Bitmap timeLineGrid2Bitmap = new Bitmap(_timeLineViewControl.VGrid2.Width, _timeLineViewControl.VGrid2.Height);
                    _timeLineViewControl.VGrid2.DrawToBitmap(timeLineGrid2Bitmap, _timeLineViewControl.VGrid2.ClientRectangle);
                    Point timeLineGrid2ScreenPoint = _timeLineViewControl.VGrid2.PointToScreen(_timeLineViewControl.VGrid2.Location);
                    x = timeLineGrid2ScreenPoint.X - parentControlPoint.X - 10;
                    y = timeLineGrid2ScreenPoint.Y - parentControlPoint.Y - 15;
                    bitmapGrphics.DrawImage(timeLineGrid2Bitmap, x, y);
                    timeLineGrid2Bitmap.Dispose();

                    // Property Grid 3 Image
                    Bitmap timeLineGrid3Bitmap = new Bitmap(_timeLineViewControl.VGrid3.Width, _timeLineViewControl.VGrid3.Height);
                    _timeLineViewControl.VGrid3.DrawToBitmap(timeLineGrid3Bitmap, _timeLineViewControl.VGrid3.ClientRectangle);
                    Point timeLineGrid3ScreenPoint = _timeLineViewControl.VGrid3.PointToScreen(_timeLineViewControl.VGrid3.Location);
                    x = timeLineGrid3ScreenPoint.X - parentControlPoint.X - 10;
                    y = timeLineGrid3ScreenPoint.Y - parentControlPoint.Y - 15;
                    bitmapGrphics.DrawImage(timeLineGrid3Bitmap, x, y);
                    timeLineGrid3Bitmap.Dispose();
                    break;

                case 1:
                    break;

                case 2:
                    break;
            }
            // Only the Graphics is disposed here; the bitmap itself is returned to the caller.
            bitmapGrphics.Dispose();
            return bitMap;
        }

        /// <summary>
        /// Fills the data arrays, creates the three views in their tab panels and moves every view
        /// to the last accepted tick. Any failure is logged and rethrown as
        /// DataLogPlotNotPossibleException. Meant to run once: each call adds another set of views
        /// to the panels and to _listEventLogViews.
        /// </summary>
        public override void ConstructView()
        {
            try
            {
                // The lock is held for the whole build, and the finally block releases it whether
                // the build succeeds or throws.
                Monitor.Enter(_syncRoot);
                CreateMemoryMappedStructure();

                // The track bar spans the dense entry indices 0 to count-1, not the raw record
                // indices, because skipped ticks have no entry.
                this.ztrckMain.Properties.Maximum = _validTickCounter - 1;
                this.ztrckMain.Properties.Minimum = 0;

                // The list view gets the row array and its length directly; the time line and
                // trace views get this controller and read data back through it.
                _listViewControl = new ListView(this, _dataSourceForListView, _listViewDataSourceLength);
                _listViewControl.Dock = DockStyle.Fill;
                panelListView.Controls.Add(_listViewControl);

                _timeLineViewControl = new TimeLineView(this);
                _timeLineViewControl.Dock = DockStyle.Fill;
                panelTimeLine.Controls.Add(_timeLineViewControl);

                _traceViewControl = new TraceView(this, _incorrectTimeStampStart, _lastProcessedTimeStamp, _firstProcessedTimeStamp);
                _traceViewControl.Dock = DockStyle.Fill;
                panelTraceView.Controls.Add(_traceViewControl);

                // The order of this list is the order in which NotifyAllViews updates the views.
                _listEventLogViews.Add(_listViewControl);
                _listEventLogViews.Add(_traceViewControl);
                _listEventLogViews.Add(_timeLineViewControl);

                // Each call moves to the last entry and notifies the two views other than the one
                // passed, so each view is updated twice. Only the first call can count as moving
                // forward, because after it the index no longer changes.
                foreach (var nextView in _listEventLogViews)
                {
                    this.UpdateZeroBasedIndex(_validTickCounter - 1, nextView);
                }

                this.ztrckMain.Value = this.CurrentZeroBasedIndex;
                var dataEntry = this._dataSourceEvents[this.CurrentZeroBasedIndex];
                // Shows a one-based record number, so entry 0 is record 1.
                this.txtCurrRecord.Text = (dataEntry.ZeroBasedTickValue + 1).ToString();
                var eventTime = dataEntry.TimeStamp;
                this.txtEventDate.Text = eventTime.ToString("dd/MM/yyyy",
                                                            GlobalConstants.FORMAT_PROVIDER_EN_US);
                // An entry that carries the incorrect timestamp bit, or lies before one, turns the
                // date and time red and shows the warning text; otherwise the colours and warning
                // are reset.
                if (!dataEntry.IsValidTimeStamp)
                {
                    txtEventTime.ForeColor = Color.Red;
                    txtEventDate.ForeColor = Color.Red;
                    invalidTimestampWarning.Text = CommonAppResources.WARNING_INVALID_POSSIBLE_TIMESTAP;
                }
                else
                {
                    txtEventTime.ForeColor = Color.Black;
                    txtEventDate.ForeColor = Color.Black;
                    invalidTimestampWarning.Text = string.Empty;
                }
                this.txtEventTime.Text = eventTime.ToString("HH:mm:ss.fff",
                                                            GlobalConstants.FORMAT_PROVIDER_EN_US);
            }
            catch (Exception ex)
            {
                // The resource text is joined with the exception message, and the result is used
                // as the format string, with the event log name as its argument.
                string errorMsg = string.Format(CommonAppResources.DATALOG_VIEW_CREATION_FAILED + ex.Message,
                                                CommonAppResources.EVENT_LOG_NAME);
                LogWriter.Write(LogWriter.Level.Error, errorMsg);

                throw new DataLogPlotNotPossibleException(errorMsg, DataLogType);
            }
            finally
            {
                // Written at Error level on every call, success or failure, just before the lock
                // is released.
                LogWriter.Write(LogWriter.Level.Error, "EventLogHost --> ConstructView()");
                Monitor.Exit(_syncRoot);
            }
        }

        private void PrintToGraphics(Graphics graphics, Rectangle bounds)
        {
            // The capture is drawn at the page origin at the control's own width and height.
            Rectangle scaledRect = new Rectangle(0, 0, this.Width, this.Height);
            graphics.DrawImage(_screenCapture, scaledRect);
        }

        /// <summary>
        /// Creates a Bitmap from the specified control on Cross Platform
        /// </summary>
        /// <param name="ctrl"></param>
        private void CreateBitmap(Control ctrl)
        {
            // Replaces _screenCapture with a bitmap the size of the control and fills it by
            // copying the screen area the control covers, so the control must be visible and
            // uncovered.
            _screenCapture = new Bitmap(ctrl.Width, ctrl.Height);
            using (Graphics screenGraphics = Graphics.FromImage(_screenCapture))
            {
                // Client origin in screen coordinates; CopyFromScreen copies from there into the
                // bitmap's top-left corner.
                System.Drawing.Point point = ctrl.PointToScreen(System.Drawing.Point.Empty);
                screenGraphics.CopyFromScreen(point.X, point.Y, 0, 0, new Size(ctrl.Width, ctrl.Height));
            }
        }

        #region Private Functions

        /// <summary>
        /// Rebuilds both arrays from the raw log: one EventDataEntry per accepted tick and one
        /// ListViewRowEntry per bit to show, then marks entries whose timestamps can't be trusted.
        /// Module and field lookup failures become DataLogPlotNotPossibleException; other
        /// exceptions pass through to the caller.
        /// </summary>
        private void CreateMemoryMappedStructure()
        {
            // Both counters restart at zero, so a rebuild writes from the start of the newly
            // created arrays.
            this._validTickCounter = 0;
            this._listViewDataSourceLength = 0;
            var incorrectEventEntryCount = 0;
            var incorrectListRowEntryCount = 0;

            try
            {
                // Both arrays start with 1024 elements and have AutoGrow set; the scan below
                // writes past that size without any size check of its own.
                _dataSourceEvents = new GenericMemoryMappedArray<EventDataEntry>(1024L,
                                                                                 GlobalConstants.GetFileCreationDirectory("MemoryMappedFiles"));
                _dataSourceEvents.AutoGrow = true;
                _dataSourceForListView = new GenericMemoryMappedArray<ListViewRowEntry>(1024L,
                                                                                        GlobalConstants.GetFileCreationDirectory("MemoryMappedFiles"));
                _dataSourceForListView.AutoGrow = true;

                // Field 2 is read as the tick timestamps (one UInt32 per record) and field 7 as
                // the event bits. The scan indexes field 7 with the tick index, so both lists must
                // have the same count.
                var listTickData = _fieldDataProvider.GetFieldData(
                                                            _eventLogModel.DataLogEntry.ModuleID,
                                                            2);

                ////NOTE: The timestamp field would be a DWORD and is always saved in the LogFile
                ////      as a Byte[4] array.
                var listEventData = _fieldDataProvider.GetFieldData(
                                                            _eventLogModel.DataLogEntry.ModuleID,
                                                            7);
                // Highest raw record index; skipped ticks still count here, unlike in
                // _validTickCounter.
                this._maxZeroBasedOffset = listTickData.Count - 1;

                //Populate Digital Field values
                var fieldIDEventDataMap = CreateFieldIdEventDataMap(listEventData);
                // Every analog column must have exactly one value per event record, or
                // GetListAnalogData throws.
                var listAnalogData = GetListAnalogData(listEventData.Count);
                //// Scan the Event Data
                UInt32 prevUniqueTimeStamp = 0;
                isValidTimeStamp = true;
                // Read from the first raw record before the scan starts; indexing listTickData[0]
                // throws if the log has no records.
                _firstProcessedTimeStamp = GetTimeStamp(CustomBitConverter.ToUInt32(listTickData[0], 0));
                for (int tickIndex = 0; tickIndex < listTickData.Count; tickIndex++)
                {
                    UInt32 currentTimeStamp = CustomBitConverter.ToUInt32(listTickData[tickIndex], 0);

                    // Ticks that go back in time are skipped without creating an entry, while
                    // equal timestamps are kept. For example, ticks 10, 12, 11, 12 give entries
                    // from records 0, 1 and 3.
                    if (currentTimeStamp >= prevUniqueTimeStamp)
                    {
                        // The entry takes _validTickCounter as its index, so it must be built
                        // before the counter is incremented below.
                        var eventEntry = CreateEventDataEntry(listEventData, fieldIDEventDataMap, listAnalogData, tickIndex, currentTimeStamp);
                        //fills FieldID_BitsToShow_Map
                        Dictionary<ushort, List<int>> fieldID_BitsToShow_Map = new Dictionary<ushort, List<int>>();

                        foreach (var fieldIdEventDataPair in fieldIDEventDataMap)
                        {
                            List<int> bitsToShowOnTheEventViews = null;

                            // In active mode, and always for the first record, every high bit of
                            // the field is shown. In change mode only the bits that differ from
                            // the previous accepted entry are shown; that entry is read back from
                            // the array already written.
                            if (ShowActiveStatus || tickIndex == 0)
                            {
                                bitsToShowOnTheEventViews = eventEntry.GetHighStateBits(true, this._eventLogMetaData,
                                                                                        fieldIdEventDataPair.Key);
                            }
                            else
                            {
                                var prevEventEntry = _validTickCounter <= 0 ? new EventDataEntry() : this._dataSourceEvents[_validTickCounter - 1];
                                bitsToShowOnTheEventViews = eventEntry.GetChangedStateBits(fieldIdEventDataPair.Key, prevEventEntry, _eventLogModel);
                            }

                            fieldID_BitsToShow_Map.Add(fieldIdEventDataPair.Key, bitsToShowOnTheEventViews);
                        }

                        // The check uses the shown bits, so the incorrect timestamp bit only
                        // counts on ticks where it is displayed.
                        eventEntry.IsValidTimeStamp = IsValidTimeStamp(fieldID_BitsToShow_Map, eventEntry);
                        isValidTimeStamp = eventEntry.IsValidTimeStamp;
                        // Stored before its rows are written; UpdateInvalidTimeStampFlag may
                        // rewrite it later if a following entry carries the incorrect timestamp
                        // bit.
                        this._dataSourceEvents[this._validTickCounter] = eventEntry;

                        // One list row per shown bit, carrying that bit's current value together
                        // with the entry's analog values and validity.
                        foreach (var fieldIDEventPair in fieldID_BitsToShow_Map)
                        {
                            foreach (var bit_set in fieldIDEventPair.Value)
                            {
                                var eventValue = eventEntry.GetBitValue(fieldIDEventPair.Key, bit_set);
                                this._dataSourceForListView[_listViewDataSourceLength++] = this.CreateListViewRowEntry(eventEntry, bit_set, eventEntry.TimeStamp, fieldIDEventPair.Key, eventValue);
                            }
                        }

                        // An entry with the incorrect timestamp bit invalidates every entry and
                        // row since the previous such entry, or since the start. For example, if
                        // entries 0 to 4 are valid and entry 5 is flagged, entries 0 to 4 are
                        // marked as well, and the next window starts at entry 6.
                        if (!isValidTimeStamp)
                        {
                            _incorrectTimeStampStart = GetTimeStamp(currentTimeStamp);
                            // End bounds are exclusive. For entries the range stops before the
                            // current one; for rows it includes the current entry's rows, which
                            // are already stored as invalid and are skipped.
                            UpdateInvalidTimeStampFlag(_validTickCounter, _listViewDataSourceLength, incorrectEventEntryCount, incorrectListRowEntryCount);
                            incorrectEventEntryCount = _validTickCounter + 1;
                            incorrectListRowEntryCount = _listViewDataSourceLength;
                        }

                        // The counter advances only for accepted ticks, which keeps the event
                        // array dense.
                        _validTickCounter += 1;
                        prevUniqueTimeStamp = currentTimeStamp;
                        // Reset so that the next entry is checked from a valid state.
                        isValidTimeStamp = true;
                    }
                }
                // Uses the last accepted timestamp, not the last raw record.
                _lastProcessedTimeStamp = GetTimeStamp(prevUniqueTimeStamp);
                this._eventDataEntryLength = this._validTickCounter;
            }
            catch (DataLogModuleNotFoundException e)
            {
                var errorMsg = string.Format(CommonAppResources.DATA_LOG_MODULE_NOT_FOUND, e.ModuleID);
                LogWriter.Write(LogWriter.Level.Error, errorMsg);

                throw new DataLogPlotNotPossibleException(errorMsg, DataLogType);
            }
            catch (DataLoggerFieldNotFoundException e)
            {
                var errorMsg = string.Format(CommonAppResources.DATA_LOG_FIELD_NOT_FOUND,
                                             e.FieldID, e.ModuleID);
                LogWriter.Write(LogWriter.Level.Error, errorMsg);

                throw new DataLogPlotNotPossibleException(errorMsg, DataLogType);
            }
        }

        /// <summary>
        /// Builds the entry for one raw record: the field 7 value and each digital field's value
        /// widened to UInt64, up to six scaled analog values, and the timestamp converted by
        /// GetTimeStamp. A 4-byte field is read as UInt32; a field of any other length is read as
        /// UInt64.
        /// </summary>
        private EventDataEntry CreateEventDataEntry(List<byte[]> listEventData,
                                                    Dictionary<ushort, List<byte[]>> fieldID_ListEventDataMap,
                                                    List<List<int>> listAnalogData,
                                                    int tickIndex,
                                                    UInt32 tickValue)
        {
            UInt64 rawEventData = 0;
            if (listEventData[tickIndex].Length == 4)
            {
                rawEventData = CustomBitConverter.ToUInt32(listEventData[tickIndex], 0);
            }
            else
            {
                rawEventData = CustomBitConverter.ToUInt64(listEventData[tickIndex], 0);
            }

            // Keyed by field ID; CreateFieldIdEventDataMap guarantees that field 7 is among the
            // keys.
            var rawFieldIDEventData = new Dictionary<ushort, UInt64>();
            //Collect the digital field data in the Dictionary
            foreach (var nextFieldIDEventData in fieldID_ListEventDataMap)
            {
                if (nextFieldIDEventData.Value[tickIndex].Length == 4)
                {
                    rawFieldIDEventData.Add(nextFieldIDEventData.Key, CustomBitConverter.ToUInt32(nextFieldIDEventData.Value[tickIndex], 0));
                }
                else
                {
                    rawFieldIDEventData.Add(nextFieldIDEventData.Key, CustomBitConverter.ToUInt64(nextFieldIDEventData.Value[tickIndex], 0));
                }
            }

            // Collect the analog data from the lists in the sequence of column indices
            var analogFieldValues = new List<double>();
            // At most six analog columns are used, and missing ones default to 0.0 through
            // GetValueAtIndex; for example, two defined columns leave AnalogField3 to AnalogField6
            // at 0.0.
            for (int analogFieldIndex = 0; 
                analogFieldIndex < listAnalogData.Count() && analogFieldIndex < 6; 
                analogFieldIndex++)
            {
                analogFieldValues.Add(ScaleAnalogField(_eventLogMetaData.AnalogEventDefinitionMap[analogFieldIndex],
                                            listAnalogData[analogFieldIndex][tickIndex]));
            }

            // The index passed is _validTickCounter, the position the entry will take in the dense
            // array, not the raw record index.
            return new EventDataEntry(this._validTickCounter, GetTimeStamp(tickValue), 
                                      tickValue, rawEventData,
                                      rawFieldIDEventData,
                                      GetValueAtIndex(analogFieldValues, 0), GetValueAtIndex(analogFieldValues, 1),
                                      GetValueAtIndex(analogFieldValues, 2), GetValueAtIndex(analogFieldValues, 3),
                                      GetValueAtIndex(analogFieldValues, 4), GetValueAtIndex(analogFieldValues, 5));
        }

        /// <summary>
        /// Loads every digital field the model lists, each of which must have the same record count
        /// as field 7. Field 7 itself is added from the already loaded list if the model does not
        /// list it. A duplicate ID in the model's list makes Add throw.
        /// </summary>
        private Dictionary<ushort, List<byte[]>> CreateFieldIdEventDataMap(List<byte[]> listEventData)
        {
            var fieldIDEventDataMap = new Dictionary<ushort, List<byte[]>>();

            if (_eventLogModel.AvailableDigitalFieldRefIDs != null)
            {
                foreach (ushort fieldID in _eventLogModel.AvailableDigitalFieldRefIDs)
                {
                    var digitalFieldData = _fieldDataProvider.GetFieldData(_eventLogModel.DataLogEntry.ModuleID,
                                            fieldID);
                    if (digitalFieldData.Count != listEventData.Count)
                    {
                        throw new DataLogPlotNotPossibleException(
                           string.Format(CommonAppResources.DIGITAL_FIELD_COUNT_MISMATCH, fieldID),
                           this.DataLogType);
                    }
                    fieldIDEventDataMap.Add(fieldID, digitalFieldData);
                }
            }
            // After this, field 7 is always present, which IsValidTimeStamp relies on for its
            // fallback lookup.
            if (!fieldIDEventDataMap.ContainsKey(7))
            {
                fieldIDEventDataMap.Add(7, listEventData);
            }
            return fieldIDEventDataMap;
        }

        /// <summary>
        /// Checks whether the timestamp of the given event entry is valid, based on the
        /// incorrect timestamp bit shown for the entry.
        /// </summary>
        /// <param name="fieldID_BitsToShow_Map"></param>
        /// <param name="eventEntry"></param>
        /// <returns></returns>
        private bool IsValidTimeStamp(Dictionary<ushort, List<int>> fieldID_BitsToShow_Map, EventDataEntry eventEntry)
        {
            // The result is valid unless the configured incorrect timestamp bit is both shown for
            // this entry and set.
            var validTimeStamp = true;
            //when user specifies Incorrect Timestamp Field ID and Incorrect Timestamp Bit Index
            ushort incorrectTimestampFieldID = (ushort)_eventLogModel.IncorrectTimestampFieldID;
            short incorrectTimeStampBitIndex = _eventLogModel.IncorrectTimestampBitIndex;
            // Nothing is checked when no bit index is configured. The isValidTimeStamp field is
            // reset to true before each call made by the scan, so the second condition holds
            // there.
            if (_eventLogModel.IsIncorrectTimestampBitIndexSpecified && this.isValidTimeStamp)
            {
                // The configured field is used only when one is specified and it is among the
                // loaded fields; otherwise the bit is looked up in field 7.
                if (_eventLogModel.IsIncorrectTimestampFieldIDSpecified
                    && fieldID_BitsToShow_Map.ContainsKey(incorrectTimestampFieldID))
                {
                    // The bit must be in the shown list and also read as true, so with
                    // changed-state lists a bit is flagged only on the ticks where it appears as
                    // changed.
                    if (fieldID_BitsToShow_Map[incorrectTimestampFieldID].Contains(incorrectTimeStampBitIndex)
                        && eventEntry.GetBitValue(incorrectTimestampFieldID, incorrectTimeStampBitIndex) == true)
                    {
                        validTimeStamp = false;
                    }
                }
                else
                {
                    if (fieldID_BitsToShow_Map[7].Contains(incorrectTimeStampBitIndex)
                        && eventEntry.GetBitValue(7, incorrectTimeStampBitIndex) == true)
                    {
                        validTimeStamp = false;
                    }
                }
            }
            return validTimeStamp;
        }

        /// <summary>
        /// Clears IsValidTimeStamp on event entries from invalidEventEntryCount up to tickCounter,
        /// and on list rows from invalidListRowEntryCount up to listViewCounter, with both ends
        /// exclusive; elements that are already false are left as they are.
        /// </summary>
        private void UpdateInvalidTimeStampFlag(int tickCounter, int listViewCounter, int invalidEventEntryCount, int invalidListRowEntryCount)
        {
            //update for each struct which timestamp is invalid
            for (int z = invalidEventEntryCount; z < tickCounter; z++)
            {
                if (this._dataSourceEvents[z].IsValidTimeStamp == true)
                {
                    // Read into a local, changed and written back through the indexer, so the
                    // change reaches the mapped storage.
                    var invalidEventEntry = this._dataSourceEvents[z];
                    invalidEventEntry.IsValidTimeStamp = false;
                    this._dataSourceEvents[z] = invalidEventEntry;
                }
            }
            //now update the ListViewRowEntry struct for the same
            for (int z = invalidListRowEntryCount; z < listViewCounter; z++)
            {
                if (this._dataSourceForListView[z].IsValidTimeStamp == true)
                {
                    var invalidListViewRowEntry = this._dataSourceForListView[z];
                    invalidListViewRowEntry.IsValidTimeStamp = false;
                    this._dataSourceForListView[z] = invalidListViewRowEntry;
                }
            }
        }

        /// <summary>
        /// After being scalled, these analog signals are all 2 byte signed shorts, hence
        /// the choice to use byte[][] to contain the analog data.
        /// </summary>
        /// <returns></returns>
        private List<List<int>> GetListAnalogData(int eventDataEntryLength)
        {
            var totalListAnalogData = new List<List<int>>();
            var rawAnalogData = new List<List<byte[]>>();
            // Reads at most six analog fields in definition order, so each column's index matches
            // the AnalogEventDefinitionMap key used when scaling.
            for (int analogFieldIndex = 0; analogFieldIndex < 6 
                    && analogFieldIndex < this.DefinedAnalogEvents.Count; analogFieldIndex++)
            {
                rawAnalogData.Add(_fieldDataProvider.GetFieldData(_eventLogModel.DataLogEntry.ModuleID,
                                                            this.DefinedAnalogEvents[analogFieldIndex].FieldReferenceID));
                // A field that the provider returns as null, or with a record count different from
                // the event data, stops the load with DataLogPlotNotPossibleException.
                if (rawAnalogData[analogFieldIndex] == null)
                {
                    throw new DataLogPlotNotPossibleException(
                            string.Format(CommonAppResources.ANALOG_FIELD_DATA_MISSING,
                                          this.DefinedAnalogEvents[analogFieldIndex].FieldReferenceID),
                            this.DataLogType);
                }
                if (rawAnalogData[analogFieldIndex].Count != eventDataEntryLength)
                {
                    throw new DataLogPlotNotPossibleException(
                            string.Format(CommonAppResources.ANALOG_FIELD_COUNT_MISMATCH,
                                          this.DefinedAnalogEvents[analogFieldIndex].FieldReferenceID),
                            this.DataLogType);
                }

                // Extract from the raw data, the data for the individual analog fields
                totalListAnalogData.Add(GetIntegerData(rawAnalogData[analogFieldIndex]));
                // Marks the column as present so the views can tell which analog columns exist.
                _eventLogMetaData.IsAnalogFieldDefined[analogFieldIndex] = true;
            }
            return totalListAnalogData;
        }

        /// <summary>
        /// Returns 0.0 for an index past the end; for example, index 4 of a three-value list gives
        /// 0.0.
        /// </summary>
        private double GetValueAtIndex(List<double> values, int index)
        {
            if (values.Count > index)
            {
                return values[index];
            }
            return 0.0d; 
        }

        //Creates the list view row directly from the values of the event entry. Creating a separate
        //EventDataEntry for every digital bit of every field was too slow and memory hungry for large logs.
        public ListViewRowEntry CreateListViewRowEntry(EventDataEntry event_data, int bit_set, DateTime datetimestamp, ushort field_id, bool value)
        {
            // ZeroBasedTickIndex comes from _validTickCounter, not from the entry, so the row gets
            // the right index only while the scan is building the current entry.
            ListViewRowEntry retVal = new ListViewRowEntry()
            {
                AnalogField1 = event_data.AnalogField1,
                AnalogField2 = event_data.AnalogField2,
                AnalogField3 = event_data.AnalogField3,
                AnalogField4 = event_data.AnalogField4,
                AnalogField5 = event_data.AnalogField5,
                AnalogField6 = event_data.AnalogField6,
                EventBitID = bit_set,
                TickTimeStamp = datetimestamp,
                ZeroBasedTickIndex = _validTickCounter,
                IsValidTimeStamp = event_data.IsValidTimeStamp,
                FieldID = field_id,
                EventValue = value,
                EventTickValue = event_data.TickValue
            };

            return retVal;
        }

        /// <summary>
        /// Scale each and every analog field applicable, in the given logentry.
        /// </summary>
        /// <param name="analogEventDefinition"></param>
        /// <param name="rawAnalogFieldValue"></param>
        /// <returns></returns>
        private double ScaleAnalogField(AnalogEvent analogEventDefinition, int rawAnalogFieldValue)
        {
            // Without scaling information the raw integer is returned as is. Otherwise it is
            // multiplied by the factor and rounded; for example, raw 1234 with factor 0.1 and one
            // decimal place gives 123.4.
            var analogFieldValue = Convert.ToDouble(rawAnalogFieldValue);

            if (analogEventDefinition.AdditionalScalingInformation != null)
            {
                analogFieldValue = Math.Round(
                                Convert.ToDouble(rawAnalogFieldValue * analogEventDefinition.AdditionalScalingInformation.ScalingFactor),
                                analogEventDefinition.AdditionalScalingInformation.NumberOfDecimalPlaces);
            }
            return analogFieldValue;
        }
        /// <summary>
        /// Generic method to convert the size and format of byte array to integers.
        /// </summary>
        /// <param name="rawData">Array of raw data to be converted into integer.</param>
        /// <returns>Array of integer values converted from raw byte</returns>
        private List<int> GetIntegerData(List<byte[]> rawData)
        {
            List<int> outputValueList = new List<int>();

            ByteArrayLengthIndicator byteLengthIndicator = ByteArrayLengthIndicator.Integer;
            // The length of the first element decides how every element is read, so all elements
            // must share that length; an empty list fails at rawData[0].
            if (rawData[0].Length == 1)
            {
                byteLengthIndicator = ByteArrayLengthIndicator.Byte;
            }
            else if (rawData[0].Length == 2)
            {
                byteLengthIndicator = ByteArrayLengthIndicator.Short;
            }
            else if (rawData[0].Length == 4)
            {
                byteLengthIndicator = ByteArrayLengthIndicator.Integer;
            }
            else
            {
                throw new DataLogPlotNotPossibleException(
                                    string.Format("Length : {0} for the integer type field is invalid. The only valid values are 1, 2 and 4.",
                                    rawData[0].Length),
                                    DataLoggerType.Event);
            }

            foreach (var nextItem in rawData)
            {
                var outputValue = 0;
                switch (byteLengthIndicator)
                {
                    case ByteArrayLengthIndicator.Byte:
                        // A single byte is read unsigned, giving 0 to 255.
                        outputValue = (int)nextItem[0];
                        break;
                    case ByteArrayLengthIndicator.Short:
                        // Two bytes are read as a signed value, giving -32768 to 32767.
                        outputValue = (int)CustomBitConverter.ToInt16(nextItem, 0);
                        break;
                    case ByteArrayLengthIndicator.Integer:
                        // Four bytes are read as a signed Int32.
                        outputValue = CustomBitConverter.ToInt32(nextItem, 0);
                        break;
                }
                outputValueList.Add(outputValue);
            }

            return outputValueList;
        }

        /// <summary>
        /// Updates every view when no notifier is given, as for track bar moves. Otherwise it skips
        /// the view that caused the change, compared with Equals.
        /// </summary>
        private void NotifyAllViews(bool updateForward, IEventLogView notifyingViewIfAny)
        {
            foreach (var targetView in _listEventLogViews)
            {
                if (notifyingViewIfAny == null)
                {
                    targetView.UpdateView(updateForward);
                }
                else if (!targetView.Equals(notifyingViewIfAny))
                {
                    targetView.UpdateView(updateForward);
                }
            }
        }

        /// <summary>
        /// Converts a device tick to wall-clock time by counting back from MachineTime by the
        /// tick's distance from DeviceTickTime, at 250 ms per tick. For example, DeviceTickTime
        /// 1000 and tick 960 give 40 ticks, or 10,000 ms, so the result is ten seconds before
        /// MachineTime.
        /// </summary>
        private DateTime GetTimeStamp(UInt32 actuatorTick)
        {
            var deviceTickDiff = _fieldDataProvider.DeviceTickTime - actuatorTick;

            var msInterval = deviceTickDiff * 250d;

            return _fieldDataProvider.MachineTime.Subtract(TimeSpan.FromMilliseconds(msInterval));
        }

        /// <summary>
        /// Runs when the user moves the track bar. The direction is taken before the index changes,
        /// and every view is updated, because none of them started the move.
        /// </summary>
        private void ZoomTrackBar_EditValueChanged(object sender, EventArgs e)
        {
            lock (_syncRoot)
            {
                var moveForward = true; //Default

                int newIndex = this.ztrckMain.Value;
                moveForward = newIndex > CurrentZeroBasedIndex;

                CurrentZeroBasedIndex = newIndex;
                this.UpdateTickLabels(CurrentZeroBasedIndex);
                NotifyAllViews(moveForward, null);
            }
        }

        /// <summary>
        /// Fills the record, date and time boxes for the given entry: the record number is the
        /// index plus one, and the date is day/month/year with en-US formatting. An invalid
        /// timestamp is shown in red with the warning text.
        /// </summary>
        private void UpdateTickLabels(int zeroBasedIndexToUpdate)
        {
            var dataEntry = this._dataSourceEvents[zeroBasedIndexToUpdate];
            this.txtCurrRecord.Text = (zeroBasedIndexToUpdate + 1).ToString();
            var eventTime = dataEntry.TimeStamp;
            this.txtEventDate.Text = eventTime.ToString("dd/MM/yyyy",
                                                        GlobalConstants.FORMAT_PROVIDER_EN_US);
            this.txtEventTime.Text = eventTime.ToString("HH:mm:ss.fff",
                                                        GlobalConstants.FORMAT_PROVIDER_EN_US);
            if (!dataEntry.IsValidTimeStamp)
            {
                txtEventTime.ForeColor = Color.Red;
                txtEventDate.ForeColor = Color.Red;
                invalidTimestampWarning.Text = CommonAppResources.WARNING_INVALID_POSSIBLE_TIMESTAP;
            }
            else
            {
                txtEventTime.ForeColor = Color.Black;
                txtEventDate.ForeColor = Color.Black;
                invalidTimestampWarning.Text = string.Empty;
            }
        }

        #endregion Private Functions

        /// <summary>
        /// Releases both memory-mapped arrays when the control is disposed; either may still be
        /// null if ConstructView never ran or failed before creating it.
        /// </summary>
        private void EventLogHost_Disposed(object sender, EventArgs e)
        {
            if (this._dataSourceForListView != null)
                this._dataSourceForListView.Dispose();
            if (this._dataSourceEvents != null)
                this._dataSourceEvents.Dispose();
        }

        #region Print Method

        /// ---------------------------------------------------------
        /// <summary>
        /// printDocument_PrintPage - 
        /// 
        /// </summary>
        /// <param name="sender">reference to the object raising this event</param>
        /// <param name="e">reference to an instance of the PrintPageEventArgs class
        /// containing PrintPage event data</param>
        /// ---------------------------------------------------------
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Print event log view
            PrintToGraphics(e.Graphics, e.MarginBounds);
        }

        /// ---------------------------------------------------------
        /// <summary>
        /// PrintPreviewDialog_FormClosed - 
        /// 
        /// </summary>
        /// <param name="sender">reference to the object raising this event</param>
        /// <param name="e">reference to an instance of the FormClosedEventArgs class
        /// containing form closed event data</param>
        /// ---------------------------------------------------------
        private void PrintPreviewDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Release the used memory
            if (_screenCapture != null)
                _screenCapture.Dispose();
        }

        #endregion Print Method

        #region IEventLogViewController Implementation

        /// <summary>
        /// List of all the analog events defined to be shown in trace view.
        /// </summary>
        public ReadOnlyCollection<AnalogEvent> DefinedAnalogEvents
        {
            get { return this._eventLogModel.DefinedAnalogEvents; }
        }

        /// <summary>
        /// List of all the digital events defined to be shown in trace view.
        /// </summary>
        public ReadOnlyCollection<DigitalEvent> DefinedDigitalEvents
        {
            get { return this._eventLogModel.DefinedDigitalEvents; }
        }

        /// <summary>
        /// Exposes a reference to the "current data source" for the active event view.
        /// </summary>
        public IFieldDataProvider DataLoggerSource
        {
            // The same provider the constructor stored in _fieldDataProvider, read from the model
            // on each access.
            get { return this._eventLogModel.FieldDataProvider; }
        }

        /// <summary>
        /// List of all the grouped digital event parameter defined to be shown in
        /// the Event Log. These are grouped based on field names.
        /// </summary>
        public ReadOnlyCollection<EventParameterGroup> EventParameterGroups
        {
            get { return _eventParameterGroups; }
        }

        /// <summary>
        /// Exposes the current index, indicating the current position for positioning for
        /// display data in the current display.
        /// This value has a meaning as long as it has a value >= 0 and strictly less
        /// than the current MaxZeroBasedIndex value.
        /// </summary>
        public int CurrentZeroBasedIndex
        {
            // Starts at 0 and is changed only by the track bar handler and UpdateZeroBasedIndex.
            get;
            private set;
        }

        public EventLogMetaData GetEventLogConstants()
        {
            return _eventLogMetaData;
        }

        /// <summary>
        /// Indicates the total number of rows of data in the current view. It is calculated
        /// as the current length of the DataSource in case of listview or the last event
        /// in case of the TimeLine.
        /// </summary>
        public int MaxZeroBasedIndex
        {
            // Gives -1 when no entry was accepted.
            get { return _validTickCounter - 1; }
        }

        /// <summary>
        /// Indicates whether or not the current display is in "Active status" mode.
        /// </summary>
        public bool ShowActiveStatus
        {
            // Read by CreateMemoryMappedStructure and by the GetEventEntry search; a change
            // reaches the stored rows only after OnListviewFilterChange rebuilds the arrays.
            get;
            set;
        }

        /// <summary>
        /// Indicates whether or not the current display is in "Around mid status" mode.
        /// </summary>
        public bool IsPointsAroundMid
        {
            get;
            set;
        }

        /// <summary>
        /// Sets the box colours and the warning from the isValidTimeStamp field rather than from
        /// the current entry; UpdateTickLabels is the method that uses the current entry.
        /// </summary>
        public void UpdateView()
        {
            if (isValidTimeStamp)
            {
                txtEventTime.ForeColor = Color.Black;
                txtEventDate.ForeColor = Color.Black;
                invalidTimestampWarning.Text = string.Empty;
            }
            else
            {
                txtEventTime.ForeColor = Color.Red;
                txtEventDate.ForeColor = Color.Red;
                invalidTimestampWarning.Text = CommonAppResources.WARNING_INVALID_POSSIBLE_TIMESTAP;
            }
        }

        /// <summary>
        /// Locked read of one entry by its dense index.
        /// </summary>
        public EventDataEntry GetEventEntry(int zeroBasedTickIndex)
        {
            lock (_syncRoot)
            {
                return _dataSourceEvents[zeroBasedTickIndex];
            }
        }

        /// <summary>
        /// Finds the next or previous entry where the given digital event occurs. The search starts
        /// after or before lastSearchIndex, or at the current index when that is -1, and returns
        /// EventDataEntry.Empty if nothing matches. In active mode a match is the bit shown as
        /// high; in change mode with the bit currently high, a match is the bit shown as low.
        /// </summary>
        public EventDataEntry GetEventEntry(DigitalEvent digitalEvent,
                                            bool isSearchForNextEntry, int lastSearchIndex)
        {
            // The current value is read before the lock is taken, and it decides what counts as a
            // match.
            var currentDataEntry = _dataSourceEvents[CurrentZeroBasedIndex];
            var currentEventEntryValue = currentDataEntry.GetBitValue((ushort)digitalEvent.FieldID,
                                                                        digitalEvent.BitPosition);
            lock (_syncRoot)
            {
                var foundEntry = EventDataEntry.Empty;
                var searchindex = lastSearchIndex == -1 ? CurrentZeroBasedIndex : lastSearchIndex;
                if (isSearchForNextEntry)
                {
                    searchindex++;
                    // The forward scan stops at the last stored entry.
                    for (;searchindex < _eventDataEntryLength; searchindex++)
                    {
                        var nextEventEntry = _dataSourceEvents[searchindex];
                        // The non-short-circuit & gives the same result here because both sides
                        // are plain bools. In change mode with the bit high, this block either
                        // skips the entry or returns it, so the high-state test below is not
                        // reached.
                        if (!ShowActiveStatus & currentEventEntryValue == true)
                        {
                            if (!nextEventEntry.GetLowStateBits(false, _eventLogMetaData, (ushort)digitalEvent.FieldID)
                                .Contains(digitalEvent.BitPosition))
                            {
                                continue;
                            }
                            //// Found it !!
                            foundEntry = nextEventEntry;
                            break;
                        }

                        // Otherwise the first later entry with the bit high is returned; for
                        // example, from index 10 with the bit next high at 14, entry 14 is
                        // returned.
                        if (nextEventEntry.GetHighStateBits(false, _eventLogMetaData, (ushort)digitalEvent.FieldID)
                                                .Contains(digitalEvent.BitPosition))
                        {
                            // Found it !!
                            foundEntry = nextEventEntry;
                            break;
                        }
                    }
                }
                else
                {
                    // The backward scan runs down to entry 0.
                    searchindex--;
                    for (; searchindex >= 0; searchindex--)
                    {
                        var nextEventEntry = _dataSourceEvents[searchindex];
                        // In change mode the scan continues while entries match and stops at the
                        // first non-match after them, so it returns the earliest entry of the
                        // nearest block of matches. For example, starting at 9 with the bit high,
                        // if entries 8, 7 and 6 show it low and entry 5 does not, entry 6 is
                        // returned.
                        if (!ShowActiveStatus)
                        {
                            var found = false;
                            if (currentEventEntryValue)
                            {
                                found = nextEventEntry.GetLowStateBits(false, _eventLogMetaData, (ushort)digitalEvent.FieldID)
                                            .Contains(digitalEvent.BitPosition);
                            }
                            else
                            {
                                found = nextEventEntry.GetHighStateBits(false, _eventLogMetaData, (ushort)digitalEvent.FieldID)
                                            .Contains(digitalEvent.BitPosition);
                            }
                            if (found)
                            {
                                foundEntry = nextEventEntry;
                                continue;
                            }
                            // Non-matching entries before any match are passed over.
                            if (foundEntry != EventDataEntry.Empty)
                            {
                                break;
                            }
                            continue;
                        }

                        // In active mode the nearest earlier entry with the bit high is returned.
                        if (nextEventEntry.GetHighStateBits(false, _eventLogMetaData, (ushort)digitalEvent.FieldID)
                                                .Contains(digitalEvent.BitPosition))
                        {
                            // Found it !!
                            foundEntry = nextEventEntry;
                            break;
                        }
                    }
                }

                // Found it !!
                return foundEntry;
            }
        }

        /// <summary>
        /// Called by a view to move the shared position: it sets the track bar, records the index,
        /// fills the boxes and then updates every view except the notifier.
        /// </summary>
        public void UpdateZeroBasedIndex(int newZeroBasedTickIndex, IEventLogView notifyingView)
        {
            lock (_syncRoot)
            {
                var moveForward = false;

                // The handler is detached while the bar is set, so it does not also run and update
                // every view, including the one that asked for the move.
                this.ztrckMain.EditValueChanged -= ZoomTrackBar_EditValueChanged;
                this.ztrckMain.Value = newZeroBasedTickIndex;

                // The direction is computed against the old index, so it must be taken before
                // CurrentZeroBasedIndex is overwritten.
                moveForward = (newZeroBasedTickIndex > CurrentZeroBasedIndex);
                this.CurrentZeroBasedIndex = newZeroBasedTickIndex;
                this.UpdateTickLabels(CurrentZeroBasedIndex);
                this.ztrckMain.EditValueChanged += ZoomTrackBar_EditValueChanged;

                NotifyAllViews(moveForward, notifyingView);
            }
        }

        /// <summary>
        /// These properties return whatever arrays the last build created; a reference kept from
        /// before OnListviewFilterChange still points at the earlier arrays.
        /// </summary>
        public GenericMemoryMappedArray<ListViewRowEntry> DataSourceForListView
        {
            get { return this._dataSourceForListView; }
        }

        public int ListViewDataSourceLength
        {
            get { return this._listViewDataSourceLength; }
        }

        public GenericMemoryMappedArray<EventDataEntry> DataSourceMain
        {
            get { return this._dataSourceEvents; }
        }

        public int DataSourceMainLength
        {
            get { return this._eventDataEntryLength; }
        }

        /// <summary>
        /// Handler for the designer's Print button, which the designer sets to hidden.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.Print();
        }

        /// <summary>
        /// Rebuilds both arrays under the current ShowActiveStatus, moves every view to the last
        /// entry and hands the new row array to the list view. It requires ConstructView to have
        /// run, since it uses the views that ConstructView created.
        /// </summary>
        public void OnListviewFilterChange(bool resetTraceViewTracker)
        {
            this.CreateMemoryMappedStructure();

            // The maximum is set again from the rebuilt entry count.
            this.ztrckMain.Properties.Maximum = this._validTickCounter - 1;

            foreach (var nextView in _listEventLogViews)
            {
                this.UpdateZeroBasedIndex(_validTickCounter - 1, nextView);
            }
            this.ztrckMain.Value = this.CurrentZeroBasedIndex;
            var dataEntry = this._dataSourceEvents[this.CurrentZeroBasedIndex];
            this.txtCurrRecord.Text = (dataEntry.ZeroBasedTickValue + 1).ToString();

            // The list view needs the new row array and its length, and the trace view is told
            // whether to reset its tracker.
            _listViewControl.HandleDisplayModeChange(_dataSourceForListView, _listViewDataSourceLength);
            _traceViewControl.HandleDisplayModeChange(resetTraceViewTracker);//here true indicates change in radiobutton 'Change in status' and 'Active Status'
        }

        #endregion IEventLogViewController Implementation

        #region DLLImport

        /// <summary>
        /// Platform invoke declarations for the Win32 BitBlt, GetDC and ReleaseDC functions, with
        /// native handles passed as IntPtr.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool BitBlt(IntPtr hdcDest,
        int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc,
            int nXSrc, int nYSrc, int dwRop);
        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        #endregion DLLImport

        /// <summary>
        /// Width of one raw analog value, chosen by GetIntegerData from the first element's length
        /// of 1, 2 or 4 bytes.
        /// </summary>
        private enum ByteArrayLengthIndicator
        {
            Byte,
            Short,
            Integer
        }
    }
}
