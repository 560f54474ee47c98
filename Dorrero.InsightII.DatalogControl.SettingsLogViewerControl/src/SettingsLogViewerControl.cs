/*
 * Shows a module's logged settings changes as a four-column grid of time, parameter name, before
 * value and after value, and prints that grid. ConstructView must run first: it takes the field
 * data provider and module ID from the model, then ConstructLog reads the tick, index, old-value
 * and new-value fields and binds the filled DataTable to the grid. Records in those four field
 * lists are matched by position, so one position describes one change. Each settings entry in the
 * model gives at most one row. Print and GetPrintableBitmap both take a snapshot of the control as
 * it currently appears on screen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using Dorrero.InsightII.DataClient.Models.DataLoggers;
using Dorrero.InsightII.DataClient.Models.DataLoggers.SettingsLogViewer;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.DatalogControl.SettingsLogViewerControl
{
    /// <summary>
    /// Settings log viewer control.
    /// </summary>
    public class SettingsLogViewerControl : BaseDataLogControls.DataLogControl
    {
        #region FieldIDConstants

        /// <summary>
        /// Field IDs passed to GetFieldData together with _moduleID; each call returns a list of
        /// raw byte records for that field.
        /// </summary>
        private const ushort TICK_TIME_FIELDID = 30;
        private const ushort OBJECTID_FIELDID = 0;
        private const ushort INDEXID_FIELDID = 33;
        private const ushort OLD_VALUE_FIELDID = 32;
        private const ushort NEW_VALUE_FIELDID = 31;

        /// <summary>
        /// Keys of the DataTable columns created in the constructor and filled per row in
        /// ConstructLog.
        /// </summary>
        private const String TIME_COL_NAME = "Time";
        private const String PARAMETER_COL_NAME = "Parameter";
        private const String OLD_VALUE_COL_NAME = "Before Value";
        private const String NEW_VALUE_COL_NAME = "After Value";

        /// <summary>
        /// Source of the field data provider, module ID, display name and the SettingsEntries list
        /// that decides which rows appear.
        /// </summary>
        private SettingsDataLoggerBaseModel _datalogViewerModel;
        /// <summary>
        /// Cleared and refilled by each ConstructLog call, then bound to the grid.
        /// </summary>
        private DataTable _SettingDataTable;

        #endregion FieldIDConstants

        #region Private methods

        /// <summary>
        /// A device tick is 250 ms: the age of a record is the current device tick minus the
        /// record's tick, taken back from machine time. Example: DeviceTickTime 1000 and iTickTime
        /// 960 give 40 * 250 = 10000 ms, so the result is 10 seconds before MachineTime.
        /// </summary>
        private DateTime CalculateTicks(UInt32 iTickTime)
        {
            double fMilliSeconds = (_fieldDataProvider.DeviceTickTime - iTickTime) * 250;

            return _fieldDataProvider.MachineTime.Subtract(TimeSpan.FromMilliseconds(fMilliSeconds));
        }

        private List<DateTime> GetDateTimes(List<byte[]> Ticks)
        {
            var dateTimes = new List<DateTime>(Ticks.Count);

            foreach (byte[] bytes in Ticks)
            {
                dateTimes.Add(CalculateTicks(CustomBitConverter.ToUInt32(bytes, 0)));
            }

            return dateTimes;
        }

        /// <summary>
        /// Decodes each record as ASCII, one string per record, in the same order.
        /// </summary>
        private List<string> GetString(List<byte[]> bytes)
        {
            var str = new List<string>(bytes.Count);

            foreach (byte[] bytearray in bytes)
            {
                str.Add(System.Text.Encoding.ASCII.GetString(bytearray));
            }

            return str;
        }

        /// <summary>
        /// Only the first byte of each record is kept, so results are 0 to 255; a record {0x05,
        /// 0x01} gives 5.
        /// </summary>
        private List<ushort> GetUshort(List<byte[]> bytes)
        {
            var ushorts = new List<ushort>(bytes.Count);

            foreach (byte[] bytearray in bytes)
            {
                ushorts.Add(bytearray[0]);
            }

            return ushorts;
        }
        
        private List<string> GetParameterNames(List<byte[]> lstObjectIDs, List<byte[]> lstIndexIDs)
        {
            var objectNames = new List<string>(lstObjectIDs.Count);

            return objectNames;
        }

        #endregion Private methods
        private PrintDocument _printDocument;
        /// <summary>
        /// Shown by Print with _printDocument attached; printing from the preview raises PrintPage.
        /// </summary>
        private System.Windows.Forms.PrintPreviewDialog _printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
        /// <summary>
        /// Set by ConstructView; ConstructLog and CalculateTicks rely on it being set first.
        /// </summary>
        IFieldDataProvider _fieldDataProvider;

        UInt16 _moduleID;

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsLogViewerControl"/> class.
        /// </summary>
        /// <param name="settingsDataLoggerBaseModel">The Parameter Change Datalogger Model</param>
        public SettingsLogViewerControl(SettingsDataLoggerBaseModel settingsDataLoggerBaseModel)
            : base(settingsDataLoggerBaseModel)
        {
            // InitializeComponent must come first because it creates _SettingLogControl, which
            // ApplyColorScheme then restyles.
            InitializeComponent();
            ApplyColorScheme();

            // Landscape suits the wide grid; each page is drawn by PrintDocument_PrintPage.
            _printDocument = new PrintDocument();
            _printDocument.DefaultPageSettings.Landscape = true;
            _printDocument.PrintPage += PrintDocument_PrintPage;

            _datalogViewerModel = settingsDataLoggerBaseModel;
            _SettingDataTable = new DataTable();
            
            // Time is typed DateTime so the grid holds real times from CalculateTicks; the other
            // three columns hold text.
            var column = new DataColumn(TIME_COL_NAME, typeof(DateTime));
            _SettingDataTable.Columns.Add(column);
            column = new DataColumn(PARAMETER_COL_NAME, typeof(string));
            _SettingDataTable.Columns.Add(column);
            column = new DataColumn(OLD_VALUE_COL_NAME, typeof(string));
            _SettingDataTable.Columns.Add(column);
            column = new DataColumn(NEW_VALUE_COL_NAME, typeof(string));
            _SettingDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Sets the background colors etc.
        /// </summary>
        private void ApplyColorScheme()
        {
            // These styles replace the alternating-row and column-header styles set in
            // InitializeComponent with the application's shared colors and font.
            var rowHeaderCellStyle = new DataGridViewCellStyle
            {
                BackColor = GlobalConstants.ROW_HEADER_PANEL_BACKCOLOR
            };

            var columnHeaderCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter,
                BackColor = GlobalConstants.CAT_BACKCOLOR,
                Font = GlobalConstants.CAT_FONT,
                ForeColor = Color.Black,
                SelectionBackColor = GlobalConstants.FOCUSED_ROW_BACKCOLOR,
                SelectionForeColor = GlobalConstants.FOCUSED_ROW_FORECOLOR,
                WrapMode = DataGridViewTriState.True
            };

            _SettingLogControl.AlternatingRowsDefaultCellStyle = rowHeaderCellStyle;
            _SettingLogControl.ColumnHeadersDefaultCellStyle = columnHeaderCellStyle;
        }

        #endregion Construction

        #region Overriden Properties

        /// <summary>
        /// Gets the type of the data logger
        /// </summary>
        public override DataLoggerType DataLogType
        {
            get
            {
                // Passed to DataLogPlotNotPossibleException so callers know which log type failed.
                return DataLoggerType.Settings;
            }
        }

        #endregion Overriden Properties

        #region Overriden methods

        /// <summary>
        /// Constructs the parameter change datalog viewer using the module IDs given
        /// </summary>
        public override void ConstructView()
        {
            try
            {
                // Both values are read on each call, so a later ConstructView picks up any change
                // in the model.
                _fieldDataProvider = _datalogViewerModel.FieldDataProvider;
                _moduleID = _datalogViewerModel.DataLogEntry.ModuleID;
              
                 ConstructLog();
                 // Runs after ConstructLog because the grid's columns come from binding the
                 // DataTable, and only then can they be set to fill the width.
                 foreach (DataGridViewColumn col in _SettingLogControl.Columns)
                {
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a DataLogPlotNotPossibleException already raised by
                // ConstructLog, is logged and rethrown as a DataLogPlotNotPossibleException that
                // carries the logger's display name.
                string strMessage =
                    String.Format(CommonAppResources.DATALOG_VIEW_CREATION_FAILED + ex.Message, _datalogViewerModel.DataLogEntry.DataLoggerDisplayName);

                LogWriter.Write(LogWriter.Level.Error, strMessage);
                throw new DataLogPlotNotPossibleException(strMessage, DataLogType);
            }
            finally
            {
                // Runs whether construction succeeded or failed, so each ConstructView call writes
                // one log entry here.
                LogWriter.Write(LogWriter.Level.Error, "SettingsLogViewerControl --> ConstructView()");
            }
        }

        /// <summary>
        /// Print the data log.
        /// Not very efficient, but does deliver a reliable result first time.
        /// </summary>
        public override void Print()
        {
            // The preview renders the pages through _printDocument, so printing from it uses the
            // same PrintPage path.
            _printPreviewDialog.Document = _printDocument;
            _printPreviewDialog.UseAntiAlias = true; // nicer output
            _printPreviewDialog.ShowDialog();
        }

        /// <summary>
        /// Renders this control into a bitmap for printing purposes
        /// </summary>
        /// <param name="pageSettings">Information about the page dimensions on which this image will be printed</param>
        /// <returns>bitmap image representing this control</returns>
        public override Bitmap GetPrintableBitmap(System.Drawing.Printing.PageSettings pageSettings)
        {
            // The bitmap uses the control's current size; the caller owns it and must dispose it.
            var printableImage = new Bitmap(Width, Height);
            DrawToBitmap(printableImage, ClientRectangle);

            return printableImage;
        }
        #endregion Overriden methods

        #region Private Methods
        
        /// <summary>
        /// Constructs the parameter change log from the the data in the _fieldDataProvider  
        /// </summary>
        private void ConstructLog()
        {
            try
            {
                // The four lists are parallel: position i in each describes the same change
                // record.
                List<byte[]> lstTick = _fieldDataProvider.GetFieldData(_moduleID, TICK_TIME_FIELDID);

                // Index IDs are turned into ushort values so they can be matched against each
                // setting's IndexReference.ID.
                List<ushort> lstIndexIDs = GetUshort(_fieldDataProvider.GetFieldData(_moduleID, INDEXID_FIELDID));
                
                List<byte[]> lstOldValue = _fieldDataProvider.GetFieldData(_moduleID, OLD_VALUE_FIELDID);
                List<byte[]> lstNewValue = _fieldDataProvider.GetFieldData(_moduleID, NEW_VALUE_FIELDID);

                String strOldValue = String.Empty;
                String strNewValue = String.Empty;

                // Clearing first stops rows from being repeated when ConstructView runs again.
                _SettingDataTable.Clear();

                // Rows follow the order of the model's SettingsEntries, not the order of the
                // logged records.
                foreach (SettingsEntry setting in _datalogViewerModel.SettingsEntries)
                {
                    ushort index = setting.IndexReference.ID;
                    int intIndexRow = -1;
                    strOldValue = String.Empty;
                    strNewValue = String.Empty;

                    if (lstIndexIDs.Contains(index))
                    {
                        // IndexOf returns the first matching record, so only the earliest logged
                        // change for an index is shown.
                        intIndexRow = lstIndexIDs.IndexOf(index);

                        if (intIndexRow > -1)
                        {
                            byte[] bOldValue = lstOldValue[intIndexRow];
                            byte[] bNewValue = lstNewValue[intIndexRow];

                            // If either logged value is shorter than the setting's declared
                            // length, no decoding happens and the row still appears with empty
                            // before and after text.
                            if ((setting.IndexReference.Length <= bOldValue.Length) && (setting.IndexReference.Length <= bNewValue.Length))
                            {
                                // Most types are decoded by loading the bytes into the shared
                                // IndexReference and casting its Value. The new value is loaded
                                // last, so after this loop the reference holds the logged after
                                // value. Boolean and any type not listed here leave both strings
                                // empty.
                                switch (setting.IndexReference.IndexDataType)
                                {
                                    case DataTypeDefinition.Boolean:
                                        break;

                                    case DataTypeDefinition.Byte:
                                        setting.IndexReference.SetValue(bOldValue);
                                        strOldValue = ((byte)setting.IndexReference.Value).ToString();

                                        setting.IndexReference.SetValue(bNewValue);
                                        strNewValue = ((byte)setting.IndexReference.Value).ToString();
                         
                                        break;

                                    case DataTypeDefinition.Integer:
                                        setting.IndexReference.SetValue(bOldValue);
                                        strOldValue = ((int)setting.IndexReference.Value).ToString();

                                        setting.IndexReference.SetValue(bNewValue);
                                        strNewValue = ((int)setting.IndexReference.Value).ToString();
                                        break;

                                    case DataTypeDefinition.Short:
                                        setting.IndexReference.SetValue(bOldValue);
                                        strOldValue = ((Int16)setting.IndexReference.Value).ToString();

                                        setting.IndexReference.SetValue(bNewValue);
                                        strNewValue = ((Int16)setting.IndexReference.Value).ToString(); 
                                        break;

                                    case DataTypeDefinition.String:
                                        setting.IndexReference.SetValue(bOldValue);
                                        strOldValue = ((string)setting.IndexReference.Value);

                                        setting.IndexReference.SetValue(bNewValue);
                                        strNewValue = ((string)setting.IndexReference.Value); 


                                        break;

                                    case DataTypeDefinition.UnSignedByte:
                                        // Unsigned bytes are read straight from the first byte,
                                        // without going through IndexReference.
                                        strOldValue = bOldValue[0].ToString();
                                        strNewValue = bNewValue[0].ToString(); 
                                        break;

                                    case DataTypeDefinition.UnSignedInteger:
                                        setting.IndexReference.SetValue(bOldValue);
                                        strOldValue = ((UInt32)setting.IndexReference.Value).ToString();

                                        setting.IndexReference.SetValue(bNewValue);
                                        strNewValue = ((UInt32)setting.IndexReference.Value).ToString(); 

                                        break;

                                    case DataTypeDefinition.UnSignedShort:
                                        setting.IndexReference.SetValue(bOldValue);
                                        strOldValue = ((UInt16)setting.IndexReference.Value).ToString();

                                        setting.IndexReference.SetValue(bNewValue);
                                        strNewValue = ((UInt16)setting.IndexReference.Value).ToString();
                                        break;

                                    default:
                                        break;

                                }
                            }
                        }

                        // A row is added for every index found in the log, even if its values
                        // could not be decoded.
                        var drRow = _SettingDataTable.NewRow();

                        drRow[PARAMETER_COL_NAME] = setting.EntryDisplayName;
                        // The time comes from the tick record at the same position as the matched
                        // index record.
                        drRow[TIME_COL_NAME] = CalculateTicks(CustomBitConverter.ToUInt32(lstTick[intIndexRow], 0));
                        drRow[OLD_VALUE_COL_NAME] = strOldValue;
                        drRow[NEW_VALUE_COL_NAME] = strNewValue;
                        
                        _SettingDataTable.Rows.Add(drRow);
                    }
                    else
                    {
                        // Settings with no logged record get no row, only a warning.
                        LogWriter.Write(LogWriter.Level.Warning, String.Format("Config Change data is not available for {0} index.", index));
                    }

                }

                // Binding after the table is filled lets the grid build its columns from the four
                // DataTable columns.
                _SettingLogControl.DataSource = _SettingDataTable;
            }
            catch (DataLogModuleNotFoundException ex)
            {
                // A missing module or field is logged and rethrown as
                // DataLogPlotNotPossibleException; ConstructView then wraps it again.
                String strMessage = String.Format(CommonAppResources.DATA_LOG_MODULE_NOT_FOUND, ex.ModuleID);
                LogWriter.Write(LogWriter.Level.Error, strMessage);
                throw new DataLogPlotNotPossibleException(strMessage, DataLogType);
            }
            catch (DataLoggerFieldNotFoundException ex)
            {
                String strMessage = String.Format(CommonAppResources.DATA_LOG_FIELD_NOT_FOUND, ex.FieldID, ex.ModuleID);
                LogWriter.Write(LogWriter.Level.Error, strMessage);
                throw new DataLogPlotNotPossibleException(strMessage, DataLogType);
            }
        }

        /// <summary>
        /// Give the output to the _printDocument object.
        /// </summary>
        private void PrintDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Each printed page gets the whole control scaled into the page's margin area.
            PrintToGraphics(e.Graphics, e.MarginBounds);
        }
        
        /// <summary>
        /// Prints to a graphics object.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="bounds"></param>
        private void PrintToGraphics(Graphics graphics, Rectangle bounds)
        {
            // Snapshot of the control at its on-screen size; it is disposed once it has been
            // drawn.
            var bitmap = new Bitmap(Width, Height);

            DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));

            var newBounds = new Rectangle(0, 0, bounds.Width, bounds.Height);
            // Each scale is the bitmap size divided by the available size on that axis. The
            // smaller scale shows which side has spare room, and that side is shrunk to keep the
            // aspect ratio. Example: a 792x391 bitmap into 1000x700 gives xScale 0.792 and yScale
            // about 0.559, so the height becomes 700 * 0.559 / 0.792, about 493, and the width
            // stays 1000.
            double xScale = (double)bitmap.Width / bounds.Width;
            double yScale = (double)bitmap.Height / bounds.Height;

            if (xScale < yScale)
            {
                newBounds.Width = (int)((xScale * newBounds.Width) / yScale);
            }
            else
            {
                newBounds.Height = (int)((yScale * newBounds.Height) / xScale);
            }


            // Display units are 1/100 inch for printers, matching the units of the margin bounds.
            graphics.PageUnit = GraphicsUnit.Display;
            
            graphics.DrawImage(bitmap, newBounds);
            bitmap.Dispose();
        }


        #endregion Private Methods

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Grid bound to _SettingDataTable in ConstructLog and captured by DrawToBitmap when
        /// printing.
        /// </summary>
        private System.Windows.Forms.DataGridView _SettingLogControl;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released here, and only when disposing is true; the base
            // class then releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this._SettingLogControl = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this._SettingLogControl)).BeginInit();
            this.SuspendLayout();
            // 
            // _SettingLogControl
            // 
            this._SettingLogControl.AllowUserToAddRows = false;
            this._SettingLogControl.AllowUserToDeleteRows = false;
            this._SettingLogControl.AllowUserToResizeColumns = false;
            this._SettingLogControl.AllowUserToResizeRows = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.LightSkyBlue;
            this._SettingLogControl.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this._SettingLogControl.BackgroundColor = System.Drawing.Color.White;
            this._SettingLogControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.LightSkyBlue;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._SettingLogControl.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this._SettingLogControl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._SettingLogControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SettingLogControl.EnableHeadersVisualStyles = false;
            this._SettingLogControl.Location = new System.Drawing.Point(20, 0);
            this._SettingLogControl.Margin = new System.Windows.Forms.Padding(20, 3, 20, 3);
            this._SettingLogControl.MultiSelect = false;
            this._SettingLogControl.Name = "_SettingLogControl";
            this._SettingLogControl.ReadOnly = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._SettingLogControl.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this._SettingLogControl.RowHeadersVisible = false;
            this._SettingLogControl.RowHeadersWidth = 15;
            this._SettingLogControl.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.White;
            this._SettingLogControl.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this._SettingLogControl.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._SettingLogControl.Size = new System.Drawing.Size(752, 391);
            this._SettingLogControl.TabIndex = 8;
            this._SettingLogControl.VirtualMode = true;
            // 
            // SettingsLogViewerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._SettingLogControl);
            this.Name = "SettingsLogViewerControl";
            this.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.Size = new System.Drawing.Size(792, 391);
            ((System.ComponentModel.ISupportInitialize)(this._SettingLogControl)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code
        #endregion Component Designer generated code
    }
}
