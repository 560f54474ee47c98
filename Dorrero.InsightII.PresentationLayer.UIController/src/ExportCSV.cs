/*
 * Writes device data to delimited text files: event-log rows read from a viewer control,
 * datalogger modules from a data provider, configuration parameters gathered from a tree of
 * configuration nodes, and calibration objects with their indexes. The event-log and datalogger
 * exports build the whole text in a StringBuilder and open the file only at the end. The
 * configuration export first collects ConfigExportData entries and then writes them line by line.
 * The calibration helpers return strings for a caller to join. Two tables filled by the static
 * constructor turn module and data-block IDs into readable names, falling back to the number when
 * an ID is unknown. The public exports log the real error and throw a generic exception that
 * points to the log.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.EventLogControls;
using Dat = Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer;

using Dorrero.InsightII.DataClient.ConfigurationBlocks;
using System.Threading;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Interfaces.Enums;
using Dorrero.InsightII.Schema.ADFSchema;

namespace Dorrero.InsightII.PresentationLayer.UIController
{
    /// <summary>
    /// The class is static and holds shared state: ValueSeparator, the two name tables and
    /// _parameter are seen by every caller, so changing ValueSeparator affects every export that
    /// runs after the change.
    /// </summary>
    public static class ExportCSV
    {
        #region Constants
        /// <summary>
        /// Key names for the header lines that ExportDataLog writes before the modules, each as a
        /// "name,value" line.
        /// </summary>
        private const string FILE_ID = "File ID";
        private const string DEVICE_TICK_TIME = "Device Tick Time";
        private const string DEVICE_TYPE = "Device Type";
        private const string DOWNLOAD_MACHINE_TIME = "Download Machine Time";
        private const string MODULE_ID = "Module ID";
        private const string DATABLOCK_ID = "DataBlock ID";
        private const string DATA = "Data";
        
        private const string CAL_ID = "Calibration ID";
        /// <summary>
        /// Labels for the calibration export; USED and UNUSED fill the third column of each object
        /// and index line.
        /// </summary>
        private const string USED = "Used";
        private const string UNUSED = "Unused";
        private const string OBJECT_ID = "Object ID";
        private const string INDEX_ID = "Index ID";
        private const string INDEX_DATA = "Raw Index Data (Hex)";

        /// <summary>
        /// Line breaks are always CRLF, whatever the platform; DOUBLE_SEPARATOR leaves a blank line
        /// before each calibration object.
        /// </summary>
        private const string DOUBLE_SEPARATOR = "\r\n\r\n";
        private const string SINGLE_SEPARATOR = "\r\n";
        /// <summary>
        /// First header cell of a datalogger table; the column under it holds row numbers that
        /// start at 0.
        /// </summary>
        private const string ENTRY_NO = "Entry No.";

        #endregion

        #region Data Members

        /// <summary>
        /// Maps a datalogger module ID to the title printed above that module; IDs not in the table
        /// are printed as their number.
        /// </summary>
        private static Dictionary<ushort, string> moduleID_ModuleName = null;
        /// <summary>
        /// Maps a data-block ID to its label in the datalogger export, used both for table headers
        /// and for "name,value" lines; unknown IDs fall back to the number.
        /// </summary>
        private static Dictionary<ushort, string> fieldID_fieldName = null;

        #endregion
        private static Dictionary<byte, Dictionary<int, ADFMetaData>> _mapDeviceCodeToDeviceVersionMetaData = new Dictionary<byte, Dictionary<int, ADFMetaData>>();
        private static Dictionary<byte, string> _mapDeviceCodeToDeviceName = new Dictionary<byte, string>();
        private static Dictionary<string, List<int>> _mapDeviceTypeToSortedVersionList = new Dictionary<string, List<int>>();
        private static Dictionary<string, Dictionary<int, ADFMetaData>> _mapDeviceNameToDeviceVersionMetaData = null;
        private static Dictionary<byte, Dictionary<int, Dorrero.InsightII.Interfaces.ADFMetaData>> mapDeviceNameToDeviceVersionMetaData = new Dictionary<byte, Dictionary<int, Dorrero.InsightII.Interfaces.ADFMetaData>>();
        private static ConfigurationLevel1Node rootNode = null;
        /// <summary>
        /// Set by GetSuffix on each call and left holding the last parameter passed, shared by all
        /// callers.
        /// </summary>
        private static Parameter _parameter = null;
        /// <summary>
        /// Placed between values in the event-log, datalogger, calibration and recurseConfig
        /// output; ExportConfiguration writes a literal comma instead.
        /// </summary>
        public static string ValueSeparator { get; set; } = ",";
        #region Constructor

        /// <summary>
        /// Runs once, before the class is first used, so every export can look names up in both
        /// tables without further checks.
        /// </summary>
        static ExportCSV()
        {
            if (moduleID_ModuleName == null)
            {
                // Module IDs 0 to 7; ID 0 is labelled as an end-of-file record.
                moduleID_ModuleName = new Dictionary<ushort, string>();
                moduleID_ModuleName.Add(0, "EOF Record");
                moduleID_ModuleName.Add(1, "Event Log");
                moduleID_ModuleName.Add(2, "Movement Log");
                moduleID_ModuleName.Add(3, "Profile Log");
                moduleID_ModuleName.Add(4, "Settings Log");
                moduleID_ModuleName.Add(5, "BlueTooth Log");
                moduleID_ModuleName.Add(6, "Misc Log");
                moduleID_ModuleName.Add(7, "Config Log");
            }

            if (fieldID_fieldName == null)
            {
                // Keys are DataLogFieldName values cast to ushort and must equal the dataBlock.ID
                // values read in ExportDataLog for a label to be used. Dictionary.Add throws on a
                // repeated key, and an exception in a static constructor makes the whole class
                // unusable (TypeInitializationException), so each enum member listed here must
                // have a distinct value.
                fieldID_fieldName = new Dictionary<ushort, string>();

                fieldID_fieldName.Add((ushort)DataLogFieldName.Index, "Index");
                fieldID_fieldName.Add((ushort)DataLogFieldName.IndexWrapFlag, "Index Wrap Flag");
                fieldID_fieldName.Add((ushort)DataLogFieldName.TickTime, "Event Time Ticks");

                fieldID_fieldName.Add((ushort)DataLogFieldName.NewValue, "New Value");
                fieldID_fieldName.Add((ushort)DataLogFieldName.OldValue, "Old Value");
                fieldID_fieldName.Add((ushort)DataLogFieldName.Source, "Source");

                fieldID_fieldName.Add((ushort)DataLogFieldName.EventPosition, "Position");
                fieldID_fieldName.Add((ushort)DataLogFieldName.Data, "Event Data");
                fieldID_fieldName.Add((ushort)DataLogFieldName.Status, "Status");

                fieldID_fieldName.Add((ushort)DataLogFieldName.DemandPosition, "Demand Pos");
                fieldID_fieldName.Add((ushort)DataLogFieldName.MeasuredThrust, "Meas Thrust");
                fieldID_fieldName.Add((ushort)DataLogFieldName.MeasuredPosition, "Meas Pos");

                fieldID_fieldName.Add((ushort)DataLogFieldName.DwellTime, "Dwell Time");
                fieldID_fieldName.Add((ushort)DataLogFieldName.OpenLoadTorqueFull, "Open Load %");
                fieldID_fieldName.Add((ushort)DataLogFieldName.OpenLoadTorqueFullTimeTicks, "Open Load Time");
                fieldID_fieldName.Add((ushort)DataLogFieldName.CloseLoadTorqueFull, "Close Load %");
                fieldID_fieldName.Add((ushort)DataLogFieldName.CloseLoadTorqueFullTimeTicks, "Close Load Time");
                fieldID_fieldName.Add((ushort)DataLogFieldName.RefOpenLoadTorqueFull, "Ref Open Load %");
                fieldID_fieldName.Add((ushort)DataLogFieldName.RefOpenLoadTorqueFullTimeTicks, "Ref Open Load Time");
                fieldID_fieldName.Add((ushort)DataLogFieldName.RefCloseLoadTorqueFull, "Ref Close Load %");
                fieldID_fieldName.Add((ushort)DataLogFieldName.RefCloseLoadTorqueFullTimeTicks, "Ref Close Load Time");
                fieldID_fieldName.Add((ushort)DataLogFieldName.MinOpenLoadTorqueFull, "Min Open Load %");
                fieldID_fieldName.Add((ushort)DataLogFieldName.MinOpenLoadTorqueFullTimeTicks, "Min Open Load Time");
                fieldID_fieldName.Add((ushort)DataLogFieldName.MinCloseLoadTorqueFull, "Min Close Load");
                fieldID_fieldName.Add((ushort)DataLogFieldName.MinCloseLoadTorqueFullTimeTicks, "Min Close Load Time");
                fieldID_fieldName.Add((ushort)DataLogFieldName.MaxOpenLoadTorqueFull, "Max Open Load %");
                fieldID_fieldName.Add((ushort)DataLogFieldName.MaxOpenLoadTorqueFullTimeTicks, "Max Open Load Time");
                fieldID_fieldName.Add((ushort)DataLogFieldName.MaxCloseLoadTorqueFull, "Max Close Load %");
                fieldID_fieldName.Add((ushort)DataLogFieldName.MaxCloseLoadTorqueFullTimeTicks, "Max Close Load Time");
                fieldID_fieldName.Add((ushort)DataLogFieldName.TenPercentCycleCounter, "10Pcnt Cycle Count");

                fieldID_fieldName.Add((ushort)DataLogFieldName.TimeOfChange, "Time of Change (Ticks)");
                fieldID_fieldName.Add((ushort)DataLogFieldName.CurrentValue, "Current Value");
                fieldID_fieldName.Add((ushort)DataLogFieldName.PreviousValue, "Previous Value");
                fieldID_fieldName.Add((ushort)DataLogFieldName.SourceOfChange, "Source of Change");

                fieldID_fieldName.Add((ushort)DataLogFieldName.BTNoConnections, "BT No Conections");
                fieldID_fieldName.Add((ushort)DataLogFieldName.BTConnectionLog0, "BT Conection Log 0");
                fieldID_fieldName.Add((ushort)DataLogFieldName.BTConnectionLog1, "BT Conection Log 1");
                fieldID_fieldName.Add((ushort)DataLogFieldName.BTConnectionLog2, "BT Conection Log 2");
                fieldID_fieldName.Add((ushort)DataLogFieldName.BTConnectionLog3, "BT Conection Log 3");
                fieldID_fieldName.Add((ushort)DataLogFieldName.BTConnectionLog4, "BT Conection Log 4");
                fieldID_fieldName.Add((ushort)DataLogFieldName.BTConnectionLog5, "BT Conection Log 5");
                fieldID_fieldName.Add((ushort)DataLogFieldName.BTConnectionLog6, "BT Conection Log 6");
                fieldID_fieldName.Add((ushort)DataLogFieldName.BTConnectionLog7, "BT Conection Log 7");
                fieldID_fieldName.Add((ushort)DataLogFieldName.BTConnectionLog8, "BT Conection Log 8");
                fieldID_fieldName.Add((ushort)DataLogFieldName.BTConnectionLog9, "BT Conection Log 9");

                fieldID_fieldName.Add((ushort)DataLogFieldName.ValveLabel, "Valve Label");
                fieldID_fieldName.Add((ushort)DataLogFieldName.SerialNumber, "Serial number");
                fieldID_fieldName.Add((ushort)DataLogFieldName.DateOfManufacture, "Date of Manufacture((YYYYMMDD)");
                fieldID_fieldName.Add((ushort)DataLogFieldName.CurrentTickCount, "Current Tick Count");
                fieldID_fieldName.Add((ushort)DataLogFieldName.SoftwareVersion, "Software Version");
                fieldID_fieldName.Add((ushort)DataLogFieldName.ActuatorType, "Actuator Type");

                fieldID_fieldName.Add((ushort)DataLogFieldName.SolenoidLock, "Solenoid Lock");
                fieldID_fieldName.Add((ushort)DataLogFieldName.FailsafeModule, "Failsafe Module");
                fieldID_fieldName.Add((ushort)DataLogFieldName.NetworkOption1, "Network Option 1");
                
                fieldID_fieldName.Add((ushort)DataLogFieldName.NetworkOption2, "Network Option 2");
                fieldID_fieldName.Add((ushort)DataLogFieldName.MinTemp, "Min Temp");
                fieldID_fieldName.Add((ushort)DataLogFieldName.MinTempTime, "Min Temp Time");

                fieldID_fieldName.Add((ushort)DataLogFieldName.MaxTemp, "Max Temp");
                fieldID_fieldName.Add((ushort)DataLogFieldName.MaxTempTime, "Max Temp Time");

                fieldID_fieldName.Add((ushort)DataLogFieldName.CycleCounter, "Cycle Counter");
                fieldID_fieldName.Add((ushort)DataLogFieldName.DistanceTravelled, "Distance Travelled %");                
            }
        }
        #endregion
        
        #region Public Methods

        public static void SetListviewFilterMode(bool check, Control dataLogControl)
        {
            // A null control, or one that does not implement IEventLogViewController, is ignored
            // without any error.
            if (dataLogControl == null || !(dataLogControl is IEventLogViewController))
            {
                return;
            }

            IEventLogViewController LogViewControl = dataLogControl as IEventLogViewController;
            // Only a real change triggers OnListviewFilterChange, so setting the same value twice
            // causes no refresh; false is passed here, where SetTraceviewMode passes its
            // resetTraceViewTracker flag.
            if (LogViewControl.ShowActiveStatus != check)
            {
                LogViewControl.ShowActiveStatus = check;
                LogViewControl.OnListviewFilterChange(false);
            }
        }

        public static void SetTraceviewMode(bool check, Control dataLogControl, bool resetTraceViewTracker)
        {
            if (dataLogControl == null || !(dataLogControl is IEventLogViewController))
            {
                return;
            }

            IEventLogViewController LogViewControl = dataLogControl as IEventLogViewController;
            // As in SetListviewFilterMode, the view refreshes only when IsPointsAroundMid actually
            // changes.
            if (LogViewControl.IsPointsAroundMid != check)
            {
                LogViewControl.IsPointsAroundMid = check;
                LogViewControl.OnListviewFilterChange(resetTraceViewTracker);
            }
        }
        #endregion

        #region ExportEventDataLogs

        /// <summary>
        /// Builds one row per entry of the control's main data source and hands the rows and the
        /// column names to WriteEventLogsToCSV. A control that is not an IEventLogViewController
        /// produces no file and no error.
        /// </summary>
        public static void ExportEventDataLogs(ConfigurationHierarchy _currActiveConfigHierarchy, string CSVFile, Control dataLogControl)
        {
            if (dataLogControl == null || !(dataLogControl is IEventLogViewController))
            {
                return;
            }

            IEventLogViewController LogViewControl = dataLogControl as IEventLogViewController;

            try
            {
                // All rows are built in memory before the file is opened, so a failure while
                // reading entries leaves any existing file untouched.
                List<string> rows = new List<string>();

                for (int i = 0; i < LogViewControl.DataSourceMainLength; i++)
                {
                    EventDataEntry eventData = LogViewControl.DataSourceMain[i];

                    // Entry numbers start at 1, so the entry at index 0 is written as "1".
                    string row = (i + 1).ToString();

                    // In a custom format string, "/" is replaced by the current culture's date
                    // separator.
                    row += ValueSeparator + eventData.TimeStamp.ToString("dd/MM/yyyy"); //DATE
                    // TimeSpan.ToString gives hh:mm:ss and adds a seven-digit fraction only when
                    // there are sub-second parts, for example 09:05:30 or 09:05:30.2500000.
                    row += ValueSeparator + eventData.TimeStamp.TimeOfDay.ToString(); //TIME
                    row += ValueSeparator + eventData.TickValue.ToString(); //EVENT TICKS
                    // This separator closes the fixed columns. Every value after it carries its
                    // own trailing separator, so the row always ends with one separator.
                    row += ValueSeparator;
                    // The six analog slots are checked in order, and an undefined slot adds no
                    // column rather than an empty cell. With only j = 1 and j = 3 defined, the row
                    // gets AnalogField2 and then AnalogField4.
                    for (int j = 0; j < 6; j++)
                    {
                        if (LogViewControl.GetEventLogConstants().IsAnalogFieldDefined[j])
                        {
                            row += GetAnalogField(eventData, j) + ValueSeparator;
                        }
                    }

                    foreach (DigitalEvent digital in LogViewControl.DefinedDigitalEvents)
                    {
                        // Each defined digital event reads one bit, at BitPosition, of the entry
                        // field named by FieldID, and writes it converted to an integer.
                        row += Convert.ToInt32(eventData.GetBitValue((ushort)digital.FieldID, digital.BitPosition)) + ValueSeparator; //EVENT
                    }

                    // Drops the last character, which is the trailing separator left by the loops
                    // above.
                    rows.Add(row.Substring(0, row.Length - 1));
                }
                // Header names come from DefinedAnalogEvents and DefinedDigitalEvents, while the
                // analog values are chosen by IsAnalogFieldDefined. The analog events must
                // therefore list the defined slots in slot order for headers and values to line
                // up.
                WriteEventLogsToCSV(CSVFile, LogViewControl.DefinedAnalogEvents.Select(e => e.DisplayName).ToArray(), LogViewControl.DefinedDigitalEvents.Select(e => e.DisplayName).ToArray(), rows.ToArray());
            }
            catch (Exception ex)
            {
                // The original exception's message reaches only the log. The caller gets a new
                // generic exception that carries no inner exception.
                LogWriter.Write(LogWriter.Level.error, ex.Message);
                throw new Exception(string.Format("Failed to export EventLogger. Please see the log."));
            }
        }

        /// <summary>
        /// Maps a zero-based slot, 0 to 5, onto AnalogField1 to AnalogField6; any other index
        /// yields 0.
        /// </summary>
        private static double GetAnalogField(EventDataEntry eventData, int index)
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
            }

            return 0;
        }

        /// <summary>
        /// Writes one header line and then each prebuilt row, with CRLF after every line. The rows
        /// must already match the header columns, because nothing is checked here.
        /// </summary>
        private static void WriteEventLogsToCSV(string fileName, string[] headers_analog, string[] headers_digital, string[] data)
        {
            StringBuilder sb = new StringBuilder();

            // These four fixed header names are joined with ValueSeparator, like the columns after
            // them.
            sb.Append(string.Join(ValueSeparator, "Event Record", "Date", "Time", "Event Time Ticks"));

            foreach (string header in headers_analog)
            {
                sb.Append(ValueSeparator + header);
            }

            foreach (string header in headers_digital)
            {
                sb.Append(ValueSeparator + header);
            }
            // Ends the header line.
            sb.Append(SINGLE_SEPARATOR);

            foreach (string row in data)
            {
                sb.Append(string.Format("{0}{1}", row, SINGLE_SEPARATOR));
            }

            // CreateText replaces any existing file of that name and writes UTF-8. The using block
            // flushes and closes the writer even if Write throws.
            FileInfo objFile = new FileInfo(fileName);
            using (StreamWriter objStreamWriter = objFile.CreateText())
            {
                objStreamWriter.Write(sb);
            }
        } 

        #endregion

        #region Datalogger Export

        /// <summary>
        /// Writes the header of one datalogger download and then each of its modules. Every
        /// failure, including missing data, is logged and turned into one generic exception.
        /// </summary>
        public static void ExportDataLog(ReadOnlyCollection<AssetDataLoggerInfo> assetDataLoggerCollection, string CSVFile)
        {
            try
            {
                StringBuilder sbCSVContent = new StringBuilder(string.Empty);
                // Only the first AssetDataLoggerInfo is read. An empty collection throws here, and
                // that error is handled by the catch below.
                DataLoggerDataProvider dataProvider = assetDataLoggerCollection[0].DataLoggers;
                // A null provider throws inside the try, so its message is logged and then
                // replaced by the generic failure message.
                if (dataProvider != null)
                {
                    // Four "name,value" lines describe the download before any module is written.
                    sbCSVContent.Append(string.Format("{0}{1}{2}{3}", DEVICE_TYPE, ValueSeparator, dataProvider.DeviceType, SINGLE_SEPARATOR));
                    sbCSVContent.Append(string.Format("{0}{1}{2}{3}", DOWNLOAD_MACHINE_TIME, ValueSeparator, dataProvider.MachineTime, SINGLE_SEPARATOR));
                    sbCSVContent.Append(string.Format("{0}{1}{2}{3}", FILE_ID, ValueSeparator, dataProvider.FileID, SINGLE_SEPARATOR));
                    sbCSVContent.Append(string.Format("{0}{1}{2}{3}", DEVICE_TICK_TIME, ValueSeparator, dataProvider.DeviceTickTime, SINGLE_SEPARATOR));

                    // Each module is written as a blank line, its name, a "Module ID" line, the
                    // single-value lines and then a table built from the multi-row blocks.
                    foreach (ConfigurationManager.Module module in dataProvider.DataLogModules)
                    {
                        sbCSVContent.Append(SINGLE_SEPARATOR);
                        string moduleName = string.Empty;
                        if (moduleID_ModuleName.ContainsKey(module.ID))
                        {
                            moduleName = moduleID_ModuleName[module.ID];
                        }
                        else
                        {
                            moduleName = module.ID.ToString();
                        }
                        sbCSVContent.Append(string.Format("{0}{1}", moduleName, SINGLE_SEPARATOR));

                        sbCSVContent.Append(string.Format("{0}{1}{2}{3}", MODULE_ID, ValueSeparator, module.ID, SINGLE_SEPARATOR));
                        string keyMoreRows = string.Empty;
                        List<string> lstMoreRows = new List<string>();
                        // noRow tracks the largest row count among the multi-row blocks and sets
                        // the height of the table.
                        int noRow = 0;
                        // sbData collects the table header and rows; sbSingle collects the
                        // "name,value" lines of single-row blocks.
                        StringBuilder sbData = new StringBuilder();
                        StringBuilder sbSingle = new StringBuilder();

                        // First pass. Blocks with more than one row become table columns in block
                        // order, a block with exactly one row becomes its own line, and a block
                        // with no rows is left out.
                        foreach (DataBlock dataBlock in module.DataBlocks)
                        {
                            string fieldName = string.Empty;
                            if (fieldID_fieldName.ContainsKey(dataBlock.ID))
                            {
                                fieldName = fieldID_fieldName[dataBlock.ID];
                            }
                            else
                            {
                                fieldName = dataBlock.ID.ToString();
                            }

                            if (dataBlock.RowDataList.Count > 1)
                            {
                                // Each header cell ends with a separator, so the finished header
                                // line ends with a trailing one.
                                sbData.Append(string.Format("{0}{1}{2}", keyMoreRows, fieldName, ValueSeparator));
                                if (noRow < dataBlock.RowDataList.Count)
                                {
                                    noRow = dataBlock.RowDataList.Count;
                                }
                            }
                            else if (dataBlock.RowDataList.Count == 1)
                            {
                                StringBuilder sbOuput = new StringBuilder();
                                byte[] rowVal = dataBlock.RowDataList[0];

                                #region SetData
                                UInt32 uintVal = 0;
                                String stringVal = String.Empty;

                                // The value is decoded by its byte length. 1, 2 or 4 bytes are
                                // read as an unsigned integer, through CustomBitConverter for 2
                                // and 4. Any other length, including 0, 3 or 8, is read as ASCII
                                // text.
                                switch (rowVal.Length)
                                {
                                    case 1:
                                        uintVal = rowVal[0];
                                        sbOuput.Append(string.Format("{0}", uintVal.ToString()));
                                        break;
                                    case 2:
                                        uintVal = CustomBitConverter.ToUInt16(rowVal, 0);
                                        sbOuput.Append(string.Format("{0}", uintVal.ToString()));
                                        break;
                                    case 4:
                                        uintVal = CustomBitConverter.ToUInt32(rowVal, 0);
                                        sbOuput.Append(string.Format("{0}", uintVal.ToString()));
                                        break;
                                    default:
                                        stringVal = Encoding.ASCII.GetString(rowVal);
                                        sbOuput.Append(string.Format("{0}", stringVal));
                                        break;
                                }

                                #endregion

                                sbSingle.Append(string.Format("{0}{1}{2}{3}", fieldName, ValueSeparator, sbOuput.ToString(), SINGLE_SEPARATOR));
                            }
                        }

                        // The "Entry No." column is put in front only when a table exists. The
                        // single-row lines are kept apart and written ahead of the table.
                        if (noRow > 1)
                        {
                            // The header collected so far is moved behind the "Entry No." cell by
                            // rebuilding sbData.
                            string header = sbData.ToString();
                            sbData = new StringBuilder();
                            sbData.Append(string.Format("{0}{1}{2}", keyMoreRows, ENTRY_NO, ValueSeparator));
                            sbData.Append(header);
                        }

                        // Ends the header line; when no table exists this adds only an empty line.
                        sbData.Append(SINGLE_SEPARATOR);

                        // Second pass. It fills lstMoreRows, one string per table row, adding each
                        // multi-row block as a column, and a block shorter than noRow leaves empty
                        // cells. Block A with a0,a1 followed by B with b0,b1,b2 gives noRow 3 and
                        // the rows "a0,b0", "a1,b1" and ",b2".
                        foreach (DataBlock dataBlock in module.DataBlocks)
                        {
                            if (dataBlock.RowDataList.Count > 1)
                            {
                                for (int row = 0; row < noRow; row++)
                                {
                                    if (row >= dataBlock.RowDataList.Count)
                                    {
                                        // If the row already exists, an empty cell is added as a
                                        // lone separator. Otherwise an empty string starts the
                                        // row, so that later columns keep their place.
                                        if (lstMoreRows.Count > row)
                                        {
                                            lstMoreRows[row] = lstMoreRows[row] + string.Format(ValueSeparator);
                                        }
                                        else
                                        {
                                            lstMoreRows.Add(string.Empty);
                                        }
                                    }
                                    else
                                    {
                                        // Decoded by length exactly as in the first pass.
                                        byte[] rowVal = dataBlock.RowDataList[row];

                                        #region SetData
                                        StringBuilder sbOuput = new StringBuilder();
                                        UInt32 uintVal = 0;
                                        String stringVal = String.Empty;

                                        switch (rowVal.Length)
                                        {
                                            case 1:
                                                uintVal = rowVal[0];
                                                sbOuput.Append(string.Format("{0}", uintVal.ToString()));
                                                break;
                                            case 2:
                                                uintVal = CustomBitConverter.ToUInt16(rowVal, 0);
                                                sbOuput.Append(string.Format("{0}", uintVal.ToString()));
                                                break;
                                            case 4:
                                                uintVal = CustomBitConverter.ToUInt32(rowVal, 0);
                                                sbOuput.Append(string.Format("{0}", uintVal.ToString()));
                                                break;
                                            default:
                                                stringVal = Encoding.ASCII.GetString(rowVal);
                                                sbOuput.Append(string.Format("{0}", stringVal));
                                                break;
                                        }
                                        #endregion

                                        // Later columns join with a leading separator; the first
                                        // column to reach a row starts it without one.
                                        if (lstMoreRows.Count > row)
                                        {
                                            lstMoreRows[row] = lstMoreRows[row] + string.Format("{0}{1}", ValueSeparator, sbOuput.ToString());
                                        }
                                        else
                                        {
                                            lstMoreRows.Add(sbOuput.ToString());
                                        }
                                    }
                                }
                            }
                        }

                        // Rows are numbered from 0 under "Entry No.", unlike the event-log export,
                        // which numbers from 1.
                        int index = 0;
                        foreach (string more in lstMoreRows)
                        {
                            sbData.Append(string.Format("{0}{1}{2}{3}", index, ValueSeparator, more, SINGLE_SEPARATOR));
                            index++;
                        }

                        // Single-value lines are written ahead of the table, although the table
                        // header was built first.
                        sbCSVContent.Append(sbSingle.ToString());
                        sbCSVContent.Append(sbData.ToString());
                    }

                    // The file is created only after every module has been formatted, so an
                    // earlier exception leaves any existing file as it was.
                    FileInfo objFile = new FileInfo(CSVFile);
                    using (StreamWriter objStreamWriter = objFile.CreateText())
                    {
                        objStreamWriter.Write(sbCSVContent);
                    }
                }
                else
                {
                    LogWriter.Write(LogWriter.Level.debug, "DataloggerDataProvider is null.");
                    throw new Exception("DataLogs are not available.");
                }
            }
            catch (Exception ex)
            {
                LogWriter.Write(LogWriter.Level.error, ex.Message);
                throw new Exception(string.Format("Failed to export datalogger. Please see the log."));
            }
        } 
        #endregion

        #region Configuration Export
        /// <summary>
        /// One output line of the configuration export. displayNameEnglish and displayName are the
        /// two label columns and obj is the value column.
        /// </summary>
        public struct ConfigExportData
        {
            public int ID;
            public string label;
            public string displayNameEnglish;
            public string displayName;
            public object obj;
        }

        /// <summary>
        /// Leaves ID at 0 and label at null; only the two names and the value are set.
        /// </summary>
        static ConfigExportData CreateConfigExportData(string displayNameEnglish, string displayName, object obj)
        {
            ConfigExportData configExportData = new ConfigExportData 
            { 
                displayName = displayName, 
                displayNameEnglish = displayNameEnglish, 
                obj = obj 
            };

            return configExportData;
        }

        /// <summary>
        /// Turns the parameter groups of one node into export lines. Each group gives an empty
        /// line, a title line with an empty value, and then one line per parameter with its labels
        /// and value text.
        /// </summary>
        public static List<ConfigExportData> AddDataToExport(ParameterGroups paramGroups, string NodeID)
        {
            List<ConfigExportData> configDataToExport = new List<ConfigExportData>();

            foreach (ParameterGroup paramGroup in paramGroups) 
            {
                // One CultureNeutralString is created per group and reused for every parameter in
                // it, with its Key and Value overwritten before each lookup.
                CultureNeutralString grpDisplayName = new CultureNeutralString() { Key = NodeID, Value = paramGroup.DisplayName };

                // An entry of three empty strings becomes a separator line in the file before each
                // group title.
                configDataToExport.Add(CreateConfigExportData(string.Empty, string.Empty, string.Empty));
                configDataToExport.Add(CreateConfigExportData(grpDisplayName.GetLocalizedString(Thread.CurrentThread.CurrentUICulture), paramGroup.DisplayName, string.Empty));

                if (paramGroup.ParameterCollection != null)
                {
                    foreach (Parameter param in paramGroup.ParameterCollection)
                    {
                        // Enum parameters show the DisplayString of the enum entry whose
                        // LiteralValue equals IndexReference.Value converted to int.
                        if (param.Constraint is EnumParamConstraint)
                        {
                            if ((param.Constraint as EnumParamConstraint).EnumCollection.Any(e => e.LiteralValue == Convert.ToInt32(param.IndexReference.Value)))
                            {
                                grpDisplayName.Value = (param.Constraint as EnumParamConstraint).EnumCollection.First(e => e.LiteralValue == Convert.ToInt32(param.IndexReference.Value)).DisplayString;
                            }
                        }
                        else
                        {
                            if (param.Value != null)
                            {
                                grpDisplayName.Value = param.Value.ToString();
                            }
                            else
                            {
                                // A null value is written as a single space.
                                grpDisplayName.Value = " ";
                            }
                        }

                        // The Key becomes the parameter ID, so the localized first label is
                        // requested under the parameter's ID instead of the node ID.
                        grpDisplayName.Key = param.ParameterID;
                        // The first label column takes the localized string and the second takes
                        // the parameter's DisplayName, each passed through GetSuffix; the value
                        // column takes the text chosen above.
                        configDataToExport.Add(CreateConfigExportData(GetSuffix(param, grpDisplayName.GetLocalizedString(Thread.CurrentThread.CurrentUICulture)), GetSuffix(param, param.DisplayName), grpDisplayName.Value));
                    }
                }
            }

            return configDataToExport;
        }

        /// <summary>
        /// Returns displayName unchanged when the parameter's prefix string is null or empty.
        /// Otherwise the label is built from the parameter's own DisplayName rather than the
        /// argument, as "Name (text)". For example, DisplayName "Speed" with prefix "rpm" gives
        /// "Speed (rpm)" in both label columns.
        /// </summary>
        private static string GetSuffix(Parameter param, string displayName)
        {
            _parameter = param;
            String suffixString = _parameter.GetPrefixString();
            string labelString = string.Empty;

            if (string.IsNullOrEmpty(suffixString)) 
            {
                labelString = displayName; 
            }
            else
            {
                labelString = String.Format("{0} ({1})", _parameter.DisplayName, suffixString);
            }
            return labelString;
        }

        /// <summary>
        /// Gathers export entries from every configuration node under the model's root and writes
        /// them, one line each, to CSVFile.
        /// </summary>
        public static void ExportConfiguration(ConfigurationModel configurationModel, string CSVFile)
        {
            List<ConfigExportData> configDataToExport = new List<ConfigExportData>();
            ConfigurationLevel1Node rootNode = configurationModel.GetUIModel().GetConfigurationNode();

            // With no level-2 nodes there is nothing to write, and the method throws before the
            // file is touched.
            if (rootNode.ConfigLevel2NodeCollection == null)
            {
                LogWriter.Write(LogWriter.Level.error, "Nothing to export");
                throw new Exception(string.Format("Failed to export Configuration. Please see the log."));
            }

            // Walks levels 2, 3 and 4 depth first, so each node's groups come before those of its
            // children. A node without ParameterGroupsView adds nothing, but its children are
            // still visited.
            foreach (ConfigurationLevel2Node l2node in rootNode.ConfigLevel2NodeCollection)
            {
                if (l2node.ConfigNode.ParameterGroupsView != null)
                {
                    configDataToExport.AddRange(AddDataToExport(l2node.ConfigNode.ParameterGroupsView, l2node.ConfigNodeID));
                }

                if (l2node.ConfigLevel3NodeCollection != null)
                {
                    foreach (ConfigurationLevel3Node l3node in l2node.ConfigLevel3NodeCollection)
                    {
                        if (l3node.ConfigNode.ParameterGroupsView != null)
                        {
                            configDataToExport.AddRange(AddDataToExport(l3node.ConfigNode.ParameterGroupsView, l3node.ConfigNodeID));
                        }

                        if (l3node.ConfigLevel4NodeCollection != null)
                        {
                            foreach (ConfigurationLevel4Node l4node in l3node.ConfigLevel4NodeCollection)
                            {
                                if (l4node.ConfigNode.ParameterGroupsView != null)
                                {
                                    configDataToExport.AddRange(AddDataToExport(l4node.ConfigNode.ParameterGroupsView, l4node.ConfigNodeID));
                                }
                            }
                        }
                    }
                }
            }

            // Only opening and writing the file are inside the try. Errors raised while the
            // entries are gathered reach the caller as they were thrown.
            try
            {
                FileInfo objFile = new FileInfo(CSVFile);
                using (StreamWriter objStreamWriter = objFile.CreateText())
                {
                    foreach (ConfigExportData configData in configDataToExport)
                    {
                        // Outside en-US three columns are written: the localized label, the
                        // DisplayName label and the value. In en-US the localized column is left
                        // out. These lines use literal commas rather than ValueSeparator, with a
                        // space after the first comma.
                        if (Thread.CurrentThread.CurrentUICulture.Name != "en-US")
                        {
                            objStreamWriter.WriteLine("{0}, {1},{2}", configData.displayNameEnglish, configData.displayName, configData.obj);
                        }
                        else
                        {
                            objStreamWriter.WriteLine("{0}, {1}", configData.displayName, configData.obj);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Write(LogWriter.Level.error, ex.Message);
                throw new Exception(string.Format("Failed to export Configuration. Please see the log."));
            }
        }

        /// <summary>
        /// Flattens an XML subtree into "elementName,text" lines in document order, one per text
        /// node. Only XmlText and XmlElement children are followed, so comments, CDATA sections and
        /// whitespace nodes are not written. Given the a node of
        /// &lt;a&gt;&lt;b&gt;1&lt;/b&gt;&lt;c&gt;2&lt;/c&gt;&lt;/a&gt;, the result is "b,1" and
        /// "c,2" on separate lines.
        /// </summary>
        static string recurseConfig(XmlNode node)
        {
            string content = string.Empty;

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlText)
                {
                    content += string.Format("{0}{2}{1}{3}", child.ParentNode.Name, child.Value.ToString(), ValueSeparator, SINGLE_SEPARATOR);
                }
                else if (child is XmlElement)
                {
                    content += recurseConfig(child);
                }
            }

            return content;
        }

        #endregion

        #region Calibration Export

        /// <summary>
        /// Returns the text for one calibration object: a blank line, an "Object ID,id,Used/Unused"
        /// line and then the text ExportIndex returns for each index. The object counts as unused
        /// when the file or the object itself is marked so, and every index receives that state.
        /// </summary>
        private static string ExportObject(Dictionary<UInt16, Dictionary<UInt16, Dat.ActuatorIndex>> mapObjectIDActuatorIndex, ObjectMetaData objectMetaData, bool isFileUnused)
        {
            StringBuilder sbCSVContent = new StringBuilder(string.Empty);
            sbCSVContent.Append(DOUBLE_SEPARATOR);
            bool isObjectUnused = true;
            if (isFileUnused || objectMetaData.IsUnUsed)
            {
                sbCSVContent.Append(string.Format("{0}{3}{1}{3}{2}{4}", OBJECT_ID, objectMetaData.ID, UNUSED, ValueSeparator, SINGLE_SEPARATOR));
                isObjectUnused = true;
            }
            else
            {
                sbCSVContent.Append(string.Format("{0}{3}{1}{3}{2}{4}", OBJECT_ID, objectMetaData.ID, USED, ValueSeparator, SINGLE_SEPARATOR));
                isObjectUnused = false;
            }

            foreach (IndexMetaData indexMetaData in objectMetaData.IndexCollection)
            {
                sbCSVContent.Append(ExportIndex(mapObjectIDActuatorIndex, objectMetaData.ID, indexMetaData, isObjectUnused));
            }

            return sbCSVContent.ToString();
        }

        /// <summary>
        /// Raw index data is written byte by byte as two-digit hex numbers with no separator
        /// between them. For example, bytes 1 and 23 are written as "0117".
        /// </summary>
        private static string ExportIndex(Dictionary<UInt16, Dictionary<UInt16, Dat.ActuatorIndex>> mapObjectIDActuatorIndex, UInt16 objectID, IndexMetaData indexMetaData, bool isObjectUnused)
        {
            StringBuilder sbCSVContent = new StringBuilder(string.Empty);
            sbCSVContent.Append(SINGLE_SEPARATOR);
            // An index inherits the unused state from its object. Unused indexes always show raw
            // hex and skip the name lookup.
            if (isObjectUnused || indexMetaData.IsUnUsed)
            {
                sbCSVContent.Append(string.Format("{0}{3}{1}{3}{2}{4}", INDEX_ID, indexMetaData.ID, UNUSED, ValueSeparator, SINGLE_SEPARATOR));

                StringBuilder sbRowData = new StringBuilder();
                foreach (byte val in indexMetaData.Value)
                {
                    sbRowData.Append(string.Format("{0}", val.ToString("X2")));
                }

                sbCSVContent.Append(string.Format("{0}{2}{1}{3}", INDEX_DATA, sbRowData.ToString(), ValueSeparator, SINGLE_SEPARATOR));
            }
            else
            {
                sbCSVContent.Append(string.Format("{0}{3}{1}{3}{2}{4}", INDEX_ID, indexMetaData.ID, USED, ValueSeparator, SINGLE_SEPARATOR));

                #region Find_ActuatorIndex_from_map
                Dat.ActuatorIndex actuatorIndex = null;
                try
                {
                    // A missing object or index ID in the map throws KeyNotFoundException. It is
                    // swallowed, so actuatorIndex stays null and raw hex is written instead.
                    actuatorIndex = mapObjectIDActuatorIndex[objectID][indexMetaData.ID];
                }
                catch (Exception)
                {
                    //Ignore this exception. 
                    //since Hardware cannot have information about all Objects/Index
                    //even though Millenium/Insight can already have those information.
                }
                finally
                {
                    if (actuatorIndex != null)
                    {
                        // A known index is written as its Name and Value in two columns, in place
                        // of the raw hex line.
                        sbCSVContent.Append(string.Format("{0}{2}{1}{3}", actuatorIndex.Name, actuatorIndex.Value, ValueSeparator, SINGLE_SEPARATOR));
                    }
                    else //Raw data
                    {
                        StringBuilder sbRowData = new StringBuilder();
                        foreach (byte val in indexMetaData.Value)
                        {
                            sbRowData.Append(string.Format("{0}", val.ToString("X2")));
                        }

                        sbCSVContent.Append(string.Format("{0}{2}{1}{3}", INDEX_DATA, sbRowData.ToString(), ValueSeparator, SINGLE_SEPARATOR));
                    }
                }
                #endregion
            }

            return sbCSVContent.ToString();
        } 
        #endregion
    }
}
