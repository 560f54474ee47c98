using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using Dorrero.InsightII.BaseDataLogControls;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.Models.DataLoggers;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;
 
namespace Dorrero.InsightII.DatalogControl.BlueToothLogViewerControl
{
    public partial class BlueToothLogViewerControl : DataLogControl
    {
        private BluetoothDataLoggerBaseModel _datalogViewerModel;
        private DataTable _bluetoothDataTable;
        private System.Windows.Forms.PrintPreviewDialog _printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
        private PrintDocument _printDocument;

        /// <summary>
        /// The IFieldDataProvider Instance.
        /// </summary>
        private IFieldDataProvider _fieldDataProvider;

        /// <summary>
        /// The Module ID.
        /// </summary>
        private ushort _moduleID;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="bluetoothDataLoggerBaseModel">The data log entry</param>
        public BlueToothLogViewerControl(BluetoothDataLoggerBaseModel bluetoothDataLoggerBaseModel)
            : base(bluetoothDataLoggerBaseModel)
        {
            InitializeComponent();
            ApplyColorScheme();
            _printDocument = new PrintDocument();
            // Landscape is set once on the document, so every preview opens in landscape.
            _printDocument.DefaultPageSettings.Landscape = true;
            _printDocument.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);
            
            this._datalogViewerModel = bluetoothDataLoggerBaseModel;

            #region Set the standard view definition
            // The column names are the keys used when rows are filled in ConstructLog. Their order
            // here is the order shown in the grid.
            _bluetoothDataTable = new DataTable();
            DataColumn column = new DataColumn(TIME_COL_NAME, typeof(DateTime));
            _bluetoothDataTable.Columns.Add(column);
            column = new DataColumn(BT_FRIENDLY_NAME_COL_NAME, typeof(string));
            _bluetoothDataTable.Columns.Add(column);
            column = new DataColumn(BT_MAC_ADDR_COL_NAME, typeof(string));
            _bluetoothDataTable.Columns.Add(column);
            column = new DataColumn(PRIVILEGE_LEVEL_COL_NAME, typeof(string));
            _bluetoothDataTable.Columns.Add(column);
            #endregion
        }

        /// <summary>
        /// Apply colours from color scheme.
        /// </summary>
        private void ApplyColorScheme()
        {
            // Alternating rows
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            // These styles replace the ones set in InitializeComponent, so this call must come
            // after it.
            cellStyle.BackColor = GlobalConstants.ROW_HEADER_PANEL_BACKCOLOR;
            // Column headers
            DataGridViewCellStyle colHeadersStyle = new DataGridViewCellStyle();
            colHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colHeadersStyle.BackColor = GlobalConstants.CAT_BACKCOLOR;
            colHeadersStyle.Font = GlobalConstants.CAT_FONT;
            colHeadersStyle.ForeColor = Color.Black;
            colHeadersStyle.SelectionBackColor = GlobalConstants.FOCUSED_ROW_BACKCOLOR;
            colHeadersStyle.SelectionForeColor = GlobalConstants.FOCUSED_ROW_FORECOLOR;
            colHeadersStyle.WrapMode = DataGridViewTriState.True;
            // Apply to the log control
            this._bluetoothLogControl.AlternatingRowsDefaultCellStyle = cellStyle;
            this._bluetoothLogControl.ColumnHeadersDefaultCellStyle = colHeadersStyle;
        }

        /// <summary>
        /// Gets- Bluetooth Log Control Type.
        /// </summary>
        /// <value>The data log control type</value>
        public override DataLoggerType DataLogType
        {
            get
            {              
               // This fixed type is what tags the DataLogPlotNotPossibleException raised from this
               // control.
               return DataLoggerType.Bluetooth;
            }
        }

        /// <summary>
        /// Call this method to construct the view.
        /// </summary>
        public override void ConstructView()
        {
            try
            {
                this._fieldDataProvider = _datalogViewerModel.FieldDataProvider;
                // Convert.ToUInt16 throws for a module ID outside 0 to 65535; the catch below
                // turns that into DataLogPlotNotPossibleException.
                this._moduleID = _datalogViewerModel.DataLogEntry.ModuleID;

                ConstructLog();
                foreach (DataGridViewColumn column in _bluetoothLogControl.Columns)
                {
                    // Fill is set on each column after ConstructLog has bound the data, since only
                    // then do the generated columns exist.
                    column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;   // We must use fill, not auto size columns mode (which is a different enumeration)
                }
            }
            catch (Exception ex)
            {
                // The resource text and the exception message are joined first, and the result is
                // then used as the format string, with the logger display name as argument 0.
                String strMessage = String.Format(CommonAppResources.DATALOG_VIEW_CREATION_FAILED + ex.Message, _datalogViewerModel.DataLogEntry.DataLoggerDisplayName);
                LogWriter.Write(LogWriter.Level.IIError, strMessage);
                // Every failure, including those ConstructLog has already converted, leaves this
                // method as DataLogPlotNotPossibleException.
                throw new DataLogPlotNotPossibleException(strMessage, this.DataLogType);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.IIError, "BlueToothLogViewerControl --> ConstructView()");
            }
        }

        /// <summary>
        /// Build an object to represent a Bluetooth Log
        /// </summary>
        private void ConstructLog()
        {
            try
            {
                // The dictionary indexer throws KeyNotFoundException for an absent field. The
                // catches below do not handle it, so it reaches ConstructView and is wrapped
                // there.
                Dictionary<UInt16, List<byte[]>> BTFieldList = _fieldDataProvider.GetFieldDataDictionary(_moduleID);

                List<byte[]> NumberOfConnections = BTFieldList[NO_OF_BT_CONNECTIONS];

                // The count field must hold exactly one value. Otherwise the method returns early,
                // leaving the table and the grid's data source as they were (empty on a first
                // call).
                if (NumberOfConnections == null || NumberOfConnections.Count != 1)
                {
                    return;
                }

                // The first four bytes of the count field are read as an unsigned 32-bit count.
                UInt32 uintNumberOfConnSaved = CustomBitConverter.ToUInt32(NumberOfConnections[0], 0);
                List<DateTime> Times = new List<DateTime>(); 
                List<string> sFriendlyNames = new List<string>();
                List<string> sMACAddr = new List<string>();
                List<byte[]> connectionMode = new List<byte[]>();
                List<byte[]> connectionLogField;

                for (UInt32 i = 0; i < uintNumberOfConnSaved; i++)
                {
                    connectionLogField = null;

                    // Only ten log slots exist (field IDs 35 to 44). For i of 10 or more no case
                    // matches, connectionLogField stays null, and the check below ends the loop.
                    switch (i)
                    {
                        case 0:
                            connectionLogField = BTFieldList[BT_CONNECTION_LOG_0];
                            break;
                        case 1:
                            connectionLogField = BTFieldList[BT_CONNECTION_LOG_1];
                            break;
                        case 2:
                            connectionLogField = BTFieldList[BT_CONNECTION_LOG_2];
                            break;
                        case 3:
                            connectionLogField = BTFieldList[BT_CONNECTION_LOG_3];
                            break;
                        case 4:
                            connectionLogField = BTFieldList[BT_CONNECTION_LOG_4];
                            break;
                        case 5:
                            connectionLogField = BTFieldList[BT_CONNECTION_LOG_5];
                            break;
                        case 6:
                            connectionLogField = BTFieldList[BT_CONNECTION_LOG_6];
                            break;
                        case 7:
                            connectionLogField = BTFieldList[BT_CONNECTION_LOG_7];
                            break;
                        case 8:
                            connectionLogField = BTFieldList[BT_CONNECTION_LOG_8];
                            break;
                        case 9:
                            connectionLogField = BTFieldList[BT_CONNECTION_LOG_9];
                            break;
                    }

                    if (connectionLogField == null || connectionLogField.Count != 1)
                    {
                        // Shrinking the count to the number of slots actually read keeps the
                        // second loop within the lists filled here. Without it, Times[i] would go
                        // out of range when a slot is missing or the stored count is above ten.
                        uintNumberOfConnSaved = i;
                        break;
                    }
                   
                    Times.Add(CalculateTicks(CustomBitConverter.ToUInt32(connectionLogField[0], 0)));
                    sFriendlyNames.Add(string.Empty);
                    sMACAddr.Add(string.Empty);
                    connectionMode.Add(new byte[0]);                             
                }

                // Clearing first stops rows from piling up when the view is constructed again.
                _bluetoothDataTable.Clear();

                for (int i = 0; i < uintNumberOfConnSaved; i++)
                {
                    DataRow BTLogRecord = _bluetoothDataTable.NewRow();
  
                    BTLogRecord[TIME_COL_NAME] = Times[i];
                    BTLogRecord[BT_FRIENDLY_NAME_COL_NAME] = sFriendlyNames[i];
                    BTLogRecord[BT_MAC_ADDR_COL_NAME] = sMACAddr[i];
                    BTLogRecord[PRIVILEGE_LEVEL_COL_NAME] = string.Empty;

                    _bluetoothDataTable.Rows.Add(BTLogRecord);
                }

                // Binding creates the grid columns from the table. Columns are first sized to
                // content, then switched to Fill so they stretch across the control.
                _bluetoothLogControl.DataSource = _bluetoothDataTable;
                _bluetoothLogControl.AutoResizeColumns();
                _bluetoothLogControl.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            }
            catch (DataLogModuleNotFoundException moduleNotFoundEx)
            {
                string message = String.Format(CommonAppResources.DATA_LOG_MODULE_NOT_FOUND, moduleNotFoundEx.ModuleID);
                LogWriter.Write(LogWriter.Level.IIError, message);
                throw new DataLogPlotNotPossibleException(message, this.DataLogType);
            }
            catch (DataLoggerFieldNotFoundException fieldNotFoundEx)
            {
                string message = String.Format(CommonAppResources.DATA_LOG_FIELD_NOT_FOUND, fieldNotFoundEx.FieldID, fieldNotFoundEx.ModuleID);
                LogWriter.Write(LogWriter.Level.IIError, message);
                throw new DataLogPlotNotPossibleException(message, this.DataLogType);
            }
        }

       #region printing
  
            /// <summary>
            /// Print the Bluetooth Log View Bitmap
            /// </summary>
            public override void Print()
            {
                _printPreviewDialog.Document = _printDocument;
                _printPreviewDialog.UseAntiAlias = true;
                _printPreviewDialog.ShowDialog();
            }

            /// <summary>
            /// Get A Bitmap containing a printable instance of the Bluetooth Log View
            /// </summary>
            /// <param name="pageSettings">PageSettings Object</param>
            /// <returns>A Bitmap containing a printable instance of the Bluetooth Log View</returns>
            public override Bitmap GetPrintableBitmap(PageSettings pageSettings)
            {
                // The capture is at the control's current size; the page settings do not change
                // it.
                Bitmap bitmap = new Bitmap(Width, Height);
                DrawToBitmap(bitmap, ClientRectangle);
                return bitmap;
            }

            /// <summary>
            /// Called by the PrintDocument object to render the print page.
            /// </summary>
            /// <param name="sender">Object which sent the print instruction</param>
            /// <param name="e">Print Page Event Arguments</param>
            void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
            {
                PrintToGraphics(e.Graphics, e.MarginBounds);
            }
            #region Private Members

            /// <summary>
            /// Render the Log Object to the graphics object contained in the e argument ready for printing an instance of the Bitmap containing the 
            /// Log trend.
            /// </summary>
            /// <param name="graphics">The graphics object to render to. Provided by the Page Rendering(Print Page) event listener</param>
            /// <param name="bounds">area to render to.</param>
            private void PrintToGraphics(Graphics graphics, Rectangle bounds)
            {
                //Create a bitmap from the Trend Plot Parent Control
                Bitmap bitmap = new Bitmap(Width, Height);
                // The bitmap is the control's size, so the printout shows the view as it appears
                // on screen before scaling.
                DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));

                //Resize the bitmap to fit the page
                Rectangle destRect = new Rectangle(0, 0, bounds.Width, bounds.Height);


                // Each scale is bitmap size over page size; the larger one governs, so the image
                // fits the margins with its aspect ratio kept. Example: a 792x391 bitmap on
                // 1000x700 bounds gives xScale 0.792 and yScale about 0.559, so the height becomes
                // 0.559 * 700 / 0.792, about 493, and the image is drawn 1000x493.
                double xScale = (double)bitmap.Width / bounds.Width;
                double yScale = (double)bitmap.Height / bounds.Height;
                if (xScale < yScale)
                {
                    destRect.Width = (int)((xScale * destRect.Width) / yScale);
                }
                else
                {
                    destRect.Height = (int)((yScale * destRect.Height) / xScale);
                }


                // For printers the Display unit is 1/100 inch, the same unit as MarginBounds, so
                // destRect is drawn at the size computed above.
                graphics.PageUnit = GraphicsUnit.Display;
                graphics.DrawImage(bitmap, destRect);
                bitmap.Dispose();
            }

            #endregion
            #endregion //printing

            #region Private constants

            /// <summary>
            /// The count field is 34, and the ten slots follow it in order from 35 to 44.
            /// </summary>
            private const UInt16 NO_OF_BT_CONNECTIONS = 34;         // UINT32 NumberOfBTConnectionLoggedRecords;

            private const UInt16 BT_CONNECTION_LOG_0 = 35;          // UINT32 Connection0TickTime;
            private const UInt16 BT_CONNECTION_LOG_1 = 36;          // UINT32 Connection1TickTime;
            private const UInt16 BT_CONNECTION_LOG_2 = 37;          // UINT32 Connection2TickTime;
            private const UInt16 BT_CONNECTION_LOG_3 = 38;          // UINT32 Connection3TickTime;
            private const UInt16 BT_CONNECTION_LOG_4 = 39;          // UINT32 Connection4TickTime;
            private const UInt16 BT_CONNECTION_LOG_5 = 40;          // UINT32 Connection5TickTime;
            private const UInt16 BT_CONNECTION_LOG_6 = 41;          // UINT32 Connection6TickTime;
            private const UInt16 BT_CONNECTION_LOG_7 = 42;          // UINT32 Connection7TickTime;
            private const UInt16 BT_CONNECTION_LOG_8 = 43;          // UINT32 Connection8TickTime;
            private const UInt16 BT_CONNECTION_LOG_9 = 44;          // UINT32 Connection9TickTime;

            private const UInt16 TICK_TIME_FIELDID = 0x0000;
            private const UInt16 BT_FRIENDLY_NAME_FIELDID = 0x0000;
            private const UInt16 BT_MAC_ADDRESS_FIELDID = 0x0000;
            private const UInt16 CONNECTION_MODE_FIELDID = 0x0000;

            private const string TIME_COL_NAME = "Time";            //Column Name for the time column
            private const string BT_FRIENDLY_NAME_COL_NAME = "Bluetooth Device Name";   //Column Name for the Bluetooth Friendly Name column
            private const string BT_MAC_ADDR_COL_NAME = "MAC Address";   //Column Name for the Bluetooth MAC Address column
            private const string PRIVILEGE_LEVEL_COL_NAME = "Privilege Level";   //Column Name for the Privilege Level col

            #endregion


        #region Bluetooth
        /// <summary>
            /// Calculate a DateTime from the time in ticks.  Ticks are a field that can be read from the device.
            /// The time in ticks is passed in a paramter
            /// </summary>
            /// <param name="iTickTime"></param>
            /// <returns>DateTime calculated from tick time</returns>
            private DateTime CalculateTicks(uint iTickTime)
            {
                // One device tick is 250 ms. Example: a device tick of 1000 and a record tick of
                // 600 give 400 * 250 = 100000 ms, so the record is dated 100 seconds before
                // MachineTime.
                double milliseconds = (_fieldDataProvider.DeviceTickTime - iTickTime) * 250;

                DateTime TimeOfThisRecord = _fieldDataProvider.MachineTime.Subtract(TimeSpan.FromMilliseconds(milliseconds));
                return TimeOfThisRecord;
            }

            /// <summary>
            /// Pass a List of byte arrays that represent Tick times to this method, it will convert them to a List of human readable times
            /// </summary>
            /// <param name="Ticks">List of byte arrays representing Ticks</param>
            /// <returns>List of human readable times</returns>
            private List<DateTime> GetDateTimes(List<byte[]> Ticks)
            {
                List<DateTime> dtTimes = new List<DateTime>(Ticks.Count);

                foreach (byte[] aTicks in Ticks)
                {
                    // Each entry's first four bytes are read as an unsigned 32-bit tick count.
                    dtTimes.Add(CalculateTicks(CustomBitConverter.ToUInt32(aTicks, 0)));
                }

                return dtTimes;
            }

            /// <summary>
            /// Pass a list of byte arrays to this method a list of human readable strings (Bluetooth friendly name) will be returned
            /// </summary>
            /// <param name="bytes">List of byte arrays representing Device Friendly Names</param>
            /// <returns>List of human readable strings</returns>
            private List<string> GetString(List<byte[]> bytes)
            {
                List<string> strNames = new List<string>(bytes.Count);

                foreach (byte[] aBytes in bytes)
                {
                    // ASCII decoding turns any byte above 0x7F into '?'.
                    string s = Encoding.ASCII.GetString(aBytes);
                    strNames.Add(s);
                }

                return strNames;
            }
            #endregion
    }
}
