/*
 * Shows the misc and maintenance log as a read-only grid with three text columns: group, parameter
 * and value. The constructor builds the grid and an empty table. ConstructView fills the table:
 * for each parameter the current login level may see, it takes the newest record of that
 * parameter's log field, decodes it through the parameter and adds a row, then binds the table to
 * the grid. Any failure while building is logged and rethrown as DataLogPlotNotPossibleException.
 * GetPrintableBitmap captures the grid as it is drawn on screen.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Dorrero.InsightII.BaseDataLogControls;
using Dorrero.InsightII.DataClient.Models.DataLoggers;
using Dorrero.InsightII.DataClient.Models.DataLoggers.MiscAndMaintenanceLogViewer;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.DatalogControl.MiscAndMaintenanceLogViewerControl
{
    /// <summary>
    /// Misc and maintenance log viewer: one row per parameter of the model's groups that the
    /// current login level may view, with the value decoded from the parameter's log field.
    /// </summary>
    public class MiscAndMaintenanceLogViewerControl : DataLogControl
    {
        private const string GROUP_COL_NAME = "Group";
        private const string PARAMETER_COL_NAME = "Parameter";
        private const string VALUE_COL_NAME = "Value";

        private readonly MiscAndMaintenanceDataLoggerBaseModel _datalogViewerModel;
        /// <summary>
        /// The table lives as long as the control and is rebound on each build; all three columns
        /// hold text, so values are converted before rows are added.
        /// </summary>
        private readonly DataTable _miscDataTable;

        public MiscAndMaintenanceLogViewerControl(MiscAndMaintenanceDataLoggerBaseModel miscAndMaintenanceDataLoggerBaseModel)
            : base(miscAndMaintenanceDataLoggerBaseModel)
        {
            // The grid is created here, so this must run before ApplyColorScheme, which sets
            // styles on it.
            InitializeComponent();
            ApplyColorScheme();

            _datalogViewerModel = miscAndMaintenanceDataLoggerBaseModel;
            _miscDataTable = new DataTable();
            _miscDataTable.Columns.Add(GROUP_COL_NAME, typeof(string));
            _miscDataTable.Columns.Add(PARAMETER_COL_NAME, typeof(string));
            _miscDataTable.Columns.Add(VALUE_COL_NAME, typeof(string));
        }

        public override DataLoggerType DataLogType
        {
            get { return DataLoggerType.MiscData; }
        }

        public override void ConstructView()
        {
            try
            {
                ConstructLog();
            }
            catch (Exception ex)
            {
                // The model's display name fills the placeholder in the resource text, and the
                // exception message is appended to that text.
                string strMessage = String.Format(CommonAppResources.DATALOG_VIEW_CREATION_FAILED + ex.Message,
                                                  _datalogViewerModel.DataLogEntry.DataLoggerDisplayName);
                LogWriter.Write(LogWriter.Level.Error, strMessage);
                // Callers get this one exception type, carrying this log type, whatever failed.
                throw new DataLogPlotNotPossibleException(strMessage, DataLogType);
            }
        }

        public override Bitmap GetPrintableBitmap(PageSettings pageSettings)
        {
            // The caller owns the returned bitmap and should dispose it; it shows the control at
            // its current size, not scaled to the page.
            var printableImage = new Bitmap(Width, Height);
            DrawToBitmap(printableImage, ClientRectangle);
            return printableImage;
        }

        /// <summary>
        /// Each parameter's field takes the last (newest) record the log holds for it.
        /// </summary>
        private void ConstructLog()
        {
            var fieldDataProvider = _datalogViewerModel.FieldDataProvider;
            // Clearing first makes a repeated ConstructView rebuild the rows instead of appending
            // a second copy.
            _miscDataTable.Clear();

            foreach (MiscAndMaintenanceParameterGroup group in _datalogViewerModel.ParamGroups)
            {
                foreach (MiscAndMaintenanceParameter parameter in group)
                {
                    // The same rule as the configuration view: a level at or above the
                    // parameter's view level sees it.
                    if (_datalogViewerModel.CurrLoginLevel < parameter.ViewLoginLevel)
                    {
                        continue;
                    }

                    DataLogField field = parameter.DataBlockRef;
                    var records = fieldDataProvider.GetFieldData(field.ModuleID, field.ID);
                    // The field must take the record before UpdateParameterValue, which derives
                    // the parameter's value from it.
                    field.SetValue(records[records.Count - 1]);
                    parameter.UpdateParameterValue();

                    // Convert.ToString turns a null value into an empty cell.
                    _miscDataTable.Rows.Add(group.DisplayName, parameter.DisplayName, Convert.ToString(parameter.Value));
                }
            }

            // Binding after the rows are filled shows the whole table at once.
            _miscLogControl.DataSource = _miscDataTable;
        }

        private void ApplyColorScheme()
        {
            _miscLogControl.AlternatingRowsDefaultCellStyle = new DataGridViewCellStyle
            {
                BackColor = GlobalConstants.ROW_HEADER_PANEL_BACKCOLOR
            };
            // These header colours only show because InitializeComponent turns
            // EnableHeadersVisualStyles off.
            _miscLogControl.ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter,
                BackColor = GlobalConstants.CAT_BACKCOLOR,
                Font = GlobalConstants.CAT_FONT,
                ForeColor = Color.Black,
                SelectionBackColor = GlobalConstants.FOCUSED_ROW_BACKCOLOR,
                SelectionForeColor = GlobalConstants.FOCUSED_ROW_FORECOLOR,
                WrapMode = DataGridViewTriState.True
            };
        }

        private DataGridView _miscLogControl;

        private void InitializeComponent()
        {
            this._miscLogControl = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this._miscLogControl)).BeginInit();
            this.SuspendLayout();
            this._miscLogControl.AllowUserToAddRows = false;
            this._miscLogControl.AllowUserToDeleteRows = false;
            this._miscLogControl.AllowUserToResizeRows = false;
            this._miscLogControl.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this._miscLogControl.BackgroundColor = Color.White;
            this._miscLogControl.BorderStyle = BorderStyle.None;
            this._miscLogControl.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._miscLogControl.Dock = DockStyle.Fill;
            this._miscLogControl.EnableHeadersVisualStyles = false;
            this._miscLogControl.MultiSelect = false;
            this._miscLogControl.Name = "_miscLogControl";
            this._miscLogControl.ReadOnly = true;
            this._miscLogControl.RowHeadersVisible = false;
            this._miscLogControl.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this._miscLogControl.RowsDefaultCellStyle = new DataGridViewCellStyle { BackColor = Color.White };
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._miscLogControl);
            this.Name = "MiscAndMaintenanceLogViewerControl";
            this.Padding = new Padding(20, 0, 20, 0);
            this.Size = new Size(792, 391);
            ((System.ComponentModel.ISupportInitialize)(this._miscLogControl)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
