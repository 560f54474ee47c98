/*
 * Shows one event-log entry at a time across three vertical grids, placing each parameter group in
 * the grid its ViewID selects. The constructor builds the rows from the controller's parameter
 * groups and maps each reference ID to its row, then fills in entry 0. UpdateData runs at
 * construction, after a Prev or Next search, and from UpdateView. It writes digital bit and analog
 * values into the mapped rows and marks in yellow every row whose value changed since the last
 * entry shown. Prev and Next ask the controller for an occurrence of the selected digital event,
 * starting from the last found tick, and report each hit back to the controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.EventLogControls
{
    internal partial class TimeLineView : UserControl, IEventLogView
    {
        #region Fields

        /// <summary>
        /// The controller supplies the event list, parameter groups, log constants and entries.
        /// Every data read and every search goes through it, and the view reports found ticks back
        /// to it.
        /// </summary>
        private IEventLogViewController _controller;
        /// <summary>
        /// Grid that CreateParameterGrid adds category rows to. The constructor sets it to vGrid1
        /// first, so a group whose ViewID is not 1, 2 or 3 lands in whichever grid was chosen last.
        /// </summary>
        private DevExpress.XtraVerticalGrid.VGridControl _currGridInUse;
        /// <summary>
        /// Maps a reference ID to its grid row; UpdateData looks rows up by digital bit ID or
        /// analog field ID. It is filled once in CreateParameterGrid and read by UpdateData. A
        /// repeated ID overwrites the earlier entry, so only the last such row receives values,
        /// though both rows stay in the grid.
        /// </summary>
        private Dictionary<string, DevExpress.XtraVerticalGrid.Rows.BaseRow> _mapParameterToBaseRow = new Dictionary<string, DevExpress.XtraVerticalGrid.Rows.BaseRow>();
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Tick of the last event found by Prev or Next, passed to the controller as the search
        /// start. It is -1 before any search, and UpdateView sets it back to -1 whenever the view
        /// is reloaded from the controller's index.
        /// </summary>
        private int _lastSearchFindIndex = -1;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Order matters here. The grids must exist before colors are applied, the controller must
        /// be set before its event list is bound, and the row map must be built before UpdateData
        /// can put the first entry's values into rows.
        /// </summary>
        public TimeLineView(IEventLogViewController controller)
        {
            InitializeComponent();

            ApplyColorScheme();

            this._controller = controller;

            // Binds the digital events that Prev and Next search for; both handlers cast the
            // selected item to DigitalEvent.
            this.cmbEvents.DataSource = this._controller.DefinedDigitalEvents;

            _currGridInUse = vGrid1;
            CreateParameterGrid();
            // On this first fill every row value is still null, so UpdateData sets values without
            // any yellow change marking.
            UpdateData(this._controller.GetEventEntry(0));
        }

        /// <summary>
        /// Replaces the designer's fixed colors and fonts with the shared GlobalConstants scheme,
        /// applying the same set to all three grids so they look alike. Settings not assigned here,
        /// such as the category gradient mode and the empty-area color, keep their designer values.
        /// </summary>
        private void ApplyColorScheme()
        {
            vGrid1.Appearance.Category.BackColor = GlobalConstants.CAT_BACKCOLOR;
            vGrid1.Appearance.Category.BackColor2 = GlobalConstants.CAT_BACKCOLOR2;

            vGrid1.Appearance.Category.BorderColor = GlobalConstants.CAT_BORDERCOLOR;
            vGrid1.Appearance.Category.Font = GlobalConstants.CAT_FONT;
            vGrid1.Appearance.Category.ForeColor = GlobalConstants.CAT_FORECOLOR;

            vGrid1.Appearance.CategoryExpandButton.BackColor = GlobalConstants.CAT_EXPAND_BTN_BACKCOLOR;
            vGrid1.Appearance.CategoryExpandButton.BorderColor = GlobalConstants.CAT_EXPAND_BTN_BORDERCOLOR;
            vGrid1.Appearance.CategoryExpandButton.ForeColor = GlobalConstants.CAT_EXPAND_BTN_FORECOLOR;

            vGrid1.Appearance.ExpandButton.BackColor = GlobalConstants.EXPAND_BTN_BACKCOLOR;
            vGrid1.Appearance.ExpandButton.BorderColor = GlobalConstants.EXPAND_BTN_BORDERCOLOR;
            vGrid1.Appearance.ExpandButton.ForeColor = GlobalConstants.EXPAND_BTN_FORECOLOR;

            vGrid1.Appearance.FocusedCell.BackColor = GlobalConstants.FOCUSED_CELL_BACKCOLOR;
            vGrid1.Appearance.FocusedCell.ForeColor = GlobalConstants.FOCUSED_CELL_FORECOLOR;

            vGrid1.Appearance.FocusedRecord.BackColor = GlobalConstants.FOCUSED_RECORD_BACKCOLOR;
            vGrid1.Appearance.FocusedRow.BackColor = GlobalConstants.FOCUSED_ROW_BACKCOLOR;
            vGrid1.Appearance.FocusedRow.Font = GlobalConstants.FOCUSED_ROW_FONT;
            vGrid1.Appearance.FocusedRow.ForeColor = GlobalConstants.FOCUSED_ROW_FORECOLOR;

            vGrid1.Appearance.HideSelectionRow.BackColor = GlobalConstants.HIDE_SELECTION_ROW_BACKCOLOR;
            vGrid1.Appearance.HideSelectionRow.Font = GlobalConstants.HIDE_SELECTION_ROW_FONT;
            vGrid1.Appearance.HideSelectionRow.ForeColor = GlobalConstants.HIDE_SELECTION_ROW_FORECOLOR;

            vGrid1.Appearance.HorzLine.BackColor = GlobalConstants.HORZLINE_BACKCOLOR;
            vGrid1.Appearance.ReadOnlyRecordValue.ForeColor = GlobalConstants.READONLY_RECORD_VALUE_FORECOLOR;
            vGrid1.Appearance.ReadOnlyRow.ForeColor = GlobalConstants.READONLY_ROW_FORECOLOR;
            vGrid1.Appearance.RecordValue.BackColor = GlobalConstants.RECORD_VALUE_BACKCOLOR;
            vGrid1.Appearance.RecordValue.ForeColor = GlobalConstants.RECORD_VALUE_FORECOLOR;

            vGrid1.Appearance.RowHeaderPanel.BackColor = GlobalConstants.ROW_HEADER_PANEL_BACKCOLOR;
            vGrid1.Appearance.RowHeaderPanel.BorderColor = GlobalConstants.ROW_HEADER_PANEL_BORDERCOLOR;
            vGrid1.Appearance.RowHeaderPanel.Font = GlobalConstants.ROW_HEADER_PANEL_FONT;
            vGrid1.Appearance.RowHeaderPanel.ForeColor = GlobalConstants.ROW_HEADER_PANEL_FORECOLOR;

            vGrid1.Appearance.VertLine.BackColor = GlobalConstants.VERTLINE_BACKCOLOR;


            vGrid2.Appearance.Category.BackColor = GlobalConstants.CAT_BACKCOLOR;
            vGrid2.Appearance.Category.BackColor2 = GlobalConstants.CAT_BACKCOLOR2;

            vGrid2.Appearance.Category.BorderColor = GlobalConstants.CAT_BORDERCOLOR;
            vGrid2.Appearance.Category.Font = GlobalConstants.CAT_FONT;
            vGrid2.Appearance.Category.ForeColor = GlobalConstants.CAT_FORECOLOR;

            vGrid2.Appearance.CategoryExpandButton.BackColor = GlobalConstants.CAT_EXPAND_BTN_BACKCOLOR;
            vGrid2.Appearance.CategoryExpandButton.BorderColor = GlobalConstants.CAT_EXPAND_BTN_BORDERCOLOR;
            vGrid2.Appearance.CategoryExpandButton.ForeColor = GlobalConstants.CAT_EXPAND_BTN_FORECOLOR;

            vGrid2.Appearance.ExpandButton.BackColor = GlobalConstants.EXPAND_BTN_BACKCOLOR;
            vGrid2.Appearance.ExpandButton.BorderColor = GlobalConstants.EXPAND_BTN_BORDERCOLOR;
            vGrid2.Appearance.ExpandButton.ForeColor = GlobalConstants.EXPAND_BTN_FORECOLOR;

            vGrid2.Appearance.FocusedCell.BackColor = GlobalConstants.FOCUSED_CELL_BACKCOLOR;
            vGrid2.Appearance.FocusedCell.ForeColor = GlobalConstants.FOCUSED_CELL_FORECOLOR;

            vGrid2.Appearance.FocusedRecord.BackColor = GlobalConstants.FOCUSED_RECORD_BACKCOLOR;
            vGrid2.Appearance.FocusedRow.BackColor = GlobalConstants.FOCUSED_ROW_BACKCOLOR;
            vGrid2.Appearance.FocusedRow.Font = GlobalConstants.FOCUSED_ROW_FONT;
            vGrid2.Appearance.FocusedRow.ForeColor = GlobalConstants.FOCUSED_ROW_FORECOLOR;

            vGrid2.Appearance.HideSelectionRow.BackColor = GlobalConstants.HIDE_SELECTION_ROW_BACKCOLOR;
            vGrid2.Appearance.HideSelectionRow.Font = GlobalConstants.HIDE_SELECTION_ROW_FONT;
            vGrid2.Appearance.HideSelectionRow.ForeColor = GlobalConstants.HIDE_SELECTION_ROW_FORECOLOR;

            vGrid2.Appearance.HorzLine.BackColor = GlobalConstants.HORZLINE_BACKCOLOR;
            vGrid2.Appearance.ReadOnlyRecordValue.ForeColor = GlobalConstants.READONLY_RECORD_VALUE_FORECOLOR;
            vGrid2.Appearance.ReadOnlyRow.ForeColor = GlobalConstants.READONLY_ROW_FORECOLOR;
            vGrid2.Appearance.RecordValue.BackColor = GlobalConstants.RECORD_VALUE_BACKCOLOR;
            vGrid2.Appearance.RecordValue.ForeColor = GlobalConstants.RECORD_VALUE_FORECOLOR;

            vGrid2.Appearance.RowHeaderPanel.BackColor = GlobalConstants.ROW_HEADER_PANEL_BACKCOLOR;
            vGrid2.Appearance.RowHeaderPanel.BorderColor = GlobalConstants.ROW_HEADER_PANEL_BORDERCOLOR;
            vGrid2.Appearance.RowHeaderPanel.Font = GlobalConstants.ROW_HEADER_PANEL_FONT;
            vGrid2.Appearance.RowHeaderPanel.ForeColor = GlobalConstants.ROW_HEADER_PANEL_FORECOLOR;

            vGrid2.Appearance.VertLine.BackColor = GlobalConstants.VERTLINE_BACKCOLOR;




            vGrid3.Appearance.Category.BackColor = GlobalConstants.CAT_BACKCOLOR;
            vGrid3.Appearance.Category.BackColor2 = GlobalConstants.CAT_BACKCOLOR2;

            vGrid3.Appearance.Category.BorderColor = GlobalConstants.CAT_BORDERCOLOR;
            vGrid3.Appearance.Category.Font = GlobalConstants.CAT_FONT;
            vGrid3.Appearance.Category.ForeColor = GlobalConstants.CAT_FORECOLOR;

            vGrid3.Appearance.CategoryExpandButton.BackColor = GlobalConstants.CAT_EXPAND_BTN_BACKCOLOR;
            vGrid3.Appearance.CategoryExpandButton.BorderColor = GlobalConstants.CAT_EXPAND_BTN_BORDERCOLOR;
            vGrid3.Appearance.CategoryExpandButton.ForeColor = GlobalConstants.CAT_EXPAND_BTN_FORECOLOR;

            vGrid3.Appearance.ExpandButton.BackColor = GlobalConstants.EXPAND_BTN_BACKCOLOR;
            vGrid3.Appearance.ExpandButton.BorderColor = GlobalConstants.EXPAND_BTN_BORDERCOLOR;
            vGrid3.Appearance.ExpandButton.ForeColor = GlobalConstants.EXPAND_BTN_FORECOLOR;

            vGrid3.Appearance.FocusedCell.BackColor = GlobalConstants.FOCUSED_CELL_BACKCOLOR;
            vGrid3.Appearance.FocusedCell.ForeColor = GlobalConstants.FOCUSED_CELL_FORECOLOR;

            vGrid3.Appearance.FocusedRecord.BackColor = GlobalConstants.FOCUSED_RECORD_BACKCOLOR;
            vGrid3.Appearance.FocusedRow.BackColor = GlobalConstants.FOCUSED_ROW_BACKCOLOR;
            vGrid3.Appearance.FocusedRow.Font = GlobalConstants.FOCUSED_ROW_FONT;
            vGrid3.Appearance.FocusedRow.ForeColor = GlobalConstants.FOCUSED_ROW_FORECOLOR;

            vGrid3.Appearance.HideSelectionRow.BackColor = GlobalConstants.HIDE_SELECTION_ROW_BACKCOLOR;
            vGrid3.Appearance.HideSelectionRow.Font = GlobalConstants.HIDE_SELECTION_ROW_FONT;
            vGrid3.Appearance.HideSelectionRow.ForeColor = GlobalConstants.HIDE_SELECTION_ROW_FORECOLOR;

            vGrid3.Appearance.HorzLine.BackColor = GlobalConstants.HORZLINE_BACKCOLOR;
            vGrid3.Appearance.ReadOnlyRecordValue.ForeColor = GlobalConstants.READONLY_RECORD_VALUE_FORECOLOR;
            vGrid3.Appearance.ReadOnlyRow.ForeColor = GlobalConstants.READONLY_ROW_FORECOLOR;
            vGrid3.Appearance.RecordValue.BackColor = GlobalConstants.RECORD_VALUE_BACKCOLOR;
            vGrid3.Appearance.RecordValue.ForeColor = GlobalConstants.RECORD_VALUE_FORECOLOR;

            vGrid3.Appearance.RowHeaderPanel.BackColor = GlobalConstants.ROW_HEADER_PANEL_BACKCOLOR;
            vGrid3.Appearance.RowHeaderPanel.BorderColor = GlobalConstants.ROW_HEADER_PANEL_BORDERCOLOR;
            vGrid3.Appearance.RowHeaderPanel.Font = GlobalConstants.ROW_HEADER_PANEL_FONT;
            vGrid3.Appearance.RowHeaderPanel.ForeColor = GlobalConstants.ROW_HEADER_PANEL_FORECOLOR;

            vGrid3.Appearance.VertLine.BackColor = GlobalConstants.VERTLINE_BACKCOLOR;
        }

        /// <summary>
        /// For each parameter group, picks the grid named by its ViewID and adds one category row.
        /// Its children are read-only editor rows: a check box for a digital reference and a text
        /// box for an analog one, with the reference ID kept in the editor's Tag. Afterwards it
        /// collapses the split panels of grids that got no rows and sets the splitter positions.
        /// </summary>
        private void CreateParameterGrid()
        {
            foreach (EventParameterGroup eventParameterGrp in _controller.EventParameterGroups)
            {
                switch (eventParameterGrp.ViewID)
                {
                    case 1:
                        _currGridInUse = vGrid1;
                        break;

                    case 2:
                        _currGridInUse = vGrid2;
                        break;

                    case 3:
                        _currGridInUse = vGrid3;
                        break;
                }

                // The category caption is the group's display name, and the row's Name is the
                // group ID.
                DevExpress.XtraVerticalGrid.Rows.CategoryRow categoryRow = new DevExpress.XtraVerticalGrid.Rows.CategoryRow(eventParameterGrp.DisplayName);

                categoryRow.Name = eventParameterGrp.ID;
                List<DevExpress.XtraVerticalGrid.Rows.BaseRow> categoryRowChildren = new List<DevExpress.XtraVerticalGrid.Rows.BaseRow>();

                foreach (EventReference eventReference in eventParameterGrp)
                {
                    DevExpress.XtraVerticalGrid.Rows.EditorRow childBaseRow = null;

                    switch (eventReference.EventType)
                    {
                        case EventType.Digital:
                            childBaseRow = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
                            childBaseRow.Properties.Caption = eventReference.DisplayHeaderName;

                            DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit checkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
                            checkEdit.Tag = eventReference.ReferenceID;
                            childBaseRow.Properties.RowEdit = checkEdit;
                            checkEdit.LookAndFeel.UseDefaultLookAndFeel = false;
                            // Read-only, so the grid cannot edit these values; UpdateData writes
                            // them through Properties.Value.
                            checkEdit.ReadOnly = true;

                            break;

                        case EventType.Analog:
                            childBaseRow = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
                            childBaseRow.Properties.Caption = eventReference.DisplayHeaderName;

                            DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                            textEdit.Tag = eventReference.ReferenceID;
                            childBaseRow.Properties.RowEdit = textEdit;
                            textEdit.LookAndFeel.UseDefaultLookAndFeel = false;
                            textEdit.ReadOnly = true;

                            break;
                    }
                    // Registered under its reference ID so UpdateData can find the row by bit ID
                    // or analog field ID.
                    _mapParameterToBaseRow[eventReference.ReferenceID] = childBaseRow;
                    categoryRowChildren.Add(childBaseRow);
                }

                categoryRow.ChildRows.AddRange(categoryRowChildren.ToArray());
                _currGridInUse.Rows.Add(categoryRow);
            }

            // With rows in all three grids, every panel is shown and the outer split keeps the
            // designer's 203 pixels for the first grid.
            if (vGrid1.Rows.Count > 0 && vGrid2.Rows.Count > 0 && vGrid3.Rows.Count > 0)
            {
                spltCntnrMain.Panel1Collapsed = false;
                spltCntnrMain.Panel2Collapsed = false;
                splitContainer1.Panel1Collapsed = false;
                splitContainer1.Panel2Collapsed = false;

                // The value ends at 203. Passing through 201 first makes the last assignment
                // differ from the value just before it.
                spltCntnrMain.SplitterDistance = 201;
                spltCntnrMain.SplitterDistance = 203;
            }
            else
            {
                // Otherwise each panel collapses when its grid has no rows. For example, with rows
                // in vGrid1 and vGrid3 only, both outer panels stay open, splitContainer1.Panel1
                // (vGrid2) collapses and Panel2 (vGrid3) stays open.
                if (vGrid1.Rows.Count > 0)
                {
                    spltCntnrMain.Panel1Collapsed = false;
                }
                else
                {
                    spltCntnrMain.Panel1Collapsed = true;
                }

                if (vGrid2.Rows.Count > 0 || vGrid3.Rows.Count > 0)
                {
                    spltCntnrMain.Panel2Collapsed = false;
                    
                    if(vGrid2.Rows.Count  > 0)
                    {
                        splitContainer1.Panel1Collapsed = false;
                    }
                    else
                    {
                        splitContainer1.Panel1Collapsed = true;
                    }

                    if(vGrid3.Rows.Count  >0)
                    {
                        splitContainer1.Panel2Collapsed = false;
                    }
                    else
                    {
                        splitContainer1.Panel2Collapsed = true;
                    }
                }
                else
                {
                    spltCntnrMain.Panel2Collapsed = true;
                }

                // When vGrid1 shares the view with another grid, the outer splitter moves to 300.
                // Otherwise the inner splitter moves to 300, which sets the split when vGrid2 and
                // vGrid3 are the visible pair inside the expanded outer Panel2.
                if ((vGrid1.Rows.Count > 0 && vGrid2.Rows.Count > 0) || (vGrid1.Rows.Count > 0 && vGrid3.Rows.Count > 0))
                {
                    spltCntnrMain.SplitterDistance = 300;
                }
                else
                {
                    splitContainer1.SplitterDistance = 300;
                }
            }

        }

        #endregion Constructors

        #region Event Handlers

        /// <summary>
        /// Searches backward for the selected digital event, starting from the last found tick (-1
        /// before any search). A hit updates the grids, becomes the new start point and is reported
        /// to the controller with this view as sender. A miss leaves all state unchanged and shows
        /// a message naming the event.
        /// </summary>
        private void BtnPrev_Click(object sender, EventArgs e)
        {
            // false asks for the backward direction; BtnNext_Click passes true.
            EventDataEntry eventDataEntry = this._controller.GetEventEntry(this.cmbEvents.SelectedItem as DigitalEvent, false, _lastSearchFindIndex);
           
            if (!eventDataEntry.IsEmpty)
            {
                UpdateData(eventDataEntry);

                // Stored so the next click searches from this occurrence rather than from the
                // earlier start.
                _lastSearchFindIndex = eventDataEntry.ZeroBasedTickValue;
                this._controller.UpdateZeroBasedIndex(_lastSearchFindIndex, this);
            }
            else
            {
                MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.PREV_DIG_EVT_NOT_FOUND, (this.cmbEvents.SelectedItem as DigitalEvent).DisplayName), Dorrero.Resources.CommonAppResources.MB_TITLE_DIG_EVT_NOT_FOUND, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same flow as BtnPrev_Click with the forward direction (true) and the "next" not-found
        /// message.
        /// </summary>
        private void BtnNext_Click(object sender, EventArgs e)
        {
            EventDataEntry eventDataEntry = this._controller.GetEventEntry(this.cmbEvents.SelectedItem as DigitalEvent, true, _lastSearchFindIndex);
            
            if (!eventDataEntry.IsEmpty)
            {
                UpdateData(eventDataEntry);

                _lastSearchFindIndex = eventDataEntry.ZeroBasedTickValue;
                this._controller.UpdateZeroBasedIndex(_lastSearchFindIndex, this);
            }
            else
            {
                MessageBox.Show(string.Format(Dorrero.Resources.CommonAppResources.NEXT_DIG_EVT_NOT_FOUND, (this.cmbEvents.SelectedItem as DigitalEvent).DisplayName), Dorrero.Resources.CommonAppResources.MB_TITLE_DIG_EVT_NOT_FOUND, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #endregion Event Handlers

        #region Properties

        /// <summary>
        /// Give code outside the view access to the three grids.
        /// </summary>
        public DevExpress.XtraVerticalGrid.VGridControl VGrid1 { get { return this.vGrid1; } }
        public DevExpress.XtraVerticalGrid.VGridControl VGrid2 { get { return this.vGrid2; } }
        public DevExpress.XtraVerticalGrid.VGridControl VGrid3 { get { return this.vGrid3; } }
        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Reloads the entry at the controller's current index into the grids. It resets the search
        /// start, so the next Prev or Next passes -1 instead of the last found tick.
        /// </summary>
        public void UpdateView(bool updateToNextEntry)
        {
            EventDataEntry eventDataEntry = this._controller.GetEventEntry(this._controller.CurrentZeroBasedIndex);
            UpdateData(eventDataEntry);
            _lastSearchFindIndex = -1;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Writes one entry's values into the mapped rows. A row that already holds a value is
        /// compared with the new one first. If they differ, both the row and its editor turn
        /// yellow; if not, they go back to white. That makes changes from the previously shown
        /// entry stand out. Bits or fields without a mapped row are skipped.
        /// </summary>
        private void UpdateData(EventDataEntry eventData)
        {
            // UPDATE ALL THE DIGITAL FIELDS
            ICollection<DigitalEventBit> digitalEventBits = eventData.ToBitCollection();
            
            foreach (DigitalEventBit digEventBit in digitalEventBits)
            {
                // Only bit positions defined for this field in the log constants are used. The
                // nested map then turns field ID and bit position into the bit ID that keys the
                // row.
                if (this._controller.GetEventLogConstants().FieldID_BitIDMap[digEventBit.FieldID].ContainsKey(digEventBit.ZeroBasedBitPosition))
                {
                    string bitID = this._controller.GetEventLogConstants().FieldID_BitIDMap[digEventBit.FieldID][digEventBit.ZeroBasedBitPosition];

                    if (this._mapParameterToBaseRow.ContainsKey(bitID))
                    {
                        // A null value means the row has never been filled, so no marking is
                        // applied the first time.
                        if (this._mapParameterToBaseRow[bitID].Properties.Value != null)
                        {
                            Color color = Color.White;

                            // Example: the row showed true and this entry's bit is false, so the
                            // row turns yellow. If both are true, the row is reset to white.
                            if (Convert.ToBoolean(this._mapParameterToBaseRow[bitID].Properties.Value) != digEventBit.BitStatus)
                            {
                                color = Color.Yellow;
                            }

                            this._mapParameterToBaseRow[bitID].Appearance.BackColor = color;
                            this._mapParameterToBaseRow[bitID].Properties.RowEdit.Appearance.BackColor = color;
                        }

                        // Stored after the comparison, so the next call compares against this
                        // entry.
                        this._mapParameterToBaseRow[bitID].Properties.Value = digEventBit.BitStatus;
                    }
                }
            }

            // UPDATE ALL THE ANALOG FIELDS
            for (int fieldNumber = 0; fieldNumber < 6; fieldNumber++)
            {
                // Six analog fields, indices 0 to 5, which GetAnalogField maps to AnalogField1
                // through AnalogField6. An index is skipped unless the constants mark it defined
                // and its field ID has a row.
                if (this._controller.GetEventLogConstants().IsAnalogFieldDefined[fieldNumber])
                {
                    if (this._mapParameterToBaseRow.ContainsKey(this._controller.GetEventLogConstants().AnalogFieldIDMap[fieldNumber]))
                    {
                        string analogFieldID = this._controller.GetEventLogConstants().AnalogFieldIDMap[fieldNumber];
                        ProcessAnalogBaseRow(this._mapParameterToBaseRow[analogFieldID], GetAnalogField(eventData, fieldNumber), this._controller.GetEventLogConstants().AnalogEventDefinitionMap[fieldNumber]);
                    }
                }
            }
        }

        /// <summary>
        /// Index 0 returns AnalogField1, through index 5 for AnalogField6; any other index gives
        /// 0.0.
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
                    return 0.0;
            }
        }

        /// <summary>
        /// Applies the same change marking as the digital bits, comparing as doubles, then stores
        /// the value. Rows built by CreateParameterGrid are EditorRow, so they take the plain
        /// branch at the end.
        /// </summary>
        private void ProcessAnalogBaseRow(DevExpress.XtraVerticalGrid.Rows.BaseRow baseRow, double analogFieldValue, AnalogEvent analogEventDefinition)
        {
            if (baseRow.Properties.Value != null)
            {
                Color color = Color.White;

                // Exact inequality, so any difference, however small, turns the row yellow.
                if (Convert.ToDouble(baseRow.Properties.Value) != analogFieldValue)
                {
                    color = Color.Yellow;
                }

                baseRow.Appearance.BackColor = color;
                baseRow.Properties.RowEdit.Appearance.BackColor = color;
            }

            // A multi-editor row shows the value twice: the first cell holds either the raw double
            // or a scaled integer, and the second holds the raw double.
            if (baseRow is DevExpress.XtraVerticalGrid.Rows.MultiEditorRow)
            {
                DevExpress.XtraVerticalGrid.Rows.MultiEditorRow multiEditorRow = baseRow as DevExpress.XtraVerticalGrid.Rows.MultiEditorRow;

                if (analogEventDefinition.AdditionalScalingInformation == null)
                {
                    multiEditorRow.PropertiesCollection[0].Value = analogFieldValue;
                }
                else
                {
                    // Scaling multiplies by 10 to the power of the number of decimal places.
                    // Convert.ToInt32 then rounds to the nearest integer, halves to even; for
                    // example, 3.7 with one decimal place becomes 37.
                    float numValue = Convert.ToSingle(analogFieldValue);
                    numValue = (float)(numValue * Math.Pow(10, analogEventDefinition.AdditionalScalingInformation.NumberOfDecimalPlaces));
                    multiEditorRow.PropertiesCollection[0].Value = Convert.ToInt32(numValue);
                }
                
                multiEditorRow.PropertiesCollection[1].Value = analogFieldValue;
            }
            else
            {
                baseRow.Properties.Value = analogFieldValue;
            }
        }
        #endregion Private Methods
    }
}
