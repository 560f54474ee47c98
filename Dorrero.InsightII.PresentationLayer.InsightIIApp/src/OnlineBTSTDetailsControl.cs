/*
 * Shows one read-only vertical grid of details fetched for the BST, and can preview or render that
 * grid for printing. The constructor builds the grid, recolours it from shared constants, adds one
 * category with five text rows, then asks the UI controller singleton for the details and fills
 * each row whose value passes a check. Fetch failures never escape the constructor: they end in an
 * error message box and leave the rows empty. Print and GetPrintableBitmap both work on the grid
 * as filled at construction; nothing here refreshes it later.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.UserManagement;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;
using System.Drawing;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    public partial class OnlineBTSTDetailsControl : UserControl
    {
        /// <summary>
        /// Building the control fetches live data and may block on a modal message box, so it is
        /// best created only when the details are to be shown.
        /// </summary>
        public OnlineBTSTDetailsControl()
        {
            // Must run first: it creates the grid that every later line uses.
            InitializeComponent();
            // Replaces the appearance loaded from resources with the shared GlobalConstants
            // values; the designer has already set the matching Use options to true, which makes
            // these values take effect.
            this.ApplyColorScheme();
            // All five editor rows are children of this one category, so collapsing it hides every
            // value.
            DevExpress.XtraVerticalGrid.Rows.CategoryRow categoryRowBstInfo = new DevExpress.XtraVerticalGrid.Rows.CategoryRow("BST Information");
            categoryRowBstInfo.Name = "categoryRowOnlineBTSTDetails";
            this.vGridFirmwaredetails.Rows.Add(categoryRowBstInfo);

            // Each row gets its own read-only text editor, so values can be copied but not edited;
            // the Name set here is the key used later to find the row, and must match that lookup
            // string exactly.
            DevExpress.XtraVerticalGrid.Rows.EditorRow editorRowFirmwareVer = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditFirmVer = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repositoryItemTextEditFirmVer.ReadOnly = true;
            editorRowFirmwareVer.Name = "editorRowFirmwareVer";
            editorRowFirmwareVer.Properties.RowEdit = repositoryItemTextEditFirmVer;
            editorRowFirmwareVer.Properties.Caption = "Firmware Version";
            // CustomizationCaption is the shorter label the grid uses outside the row header,
            // while Caption and ToolTip carry the full text with the unit.
            editorRowFirmwareVer.Properties.CustomizationCaption = "Firmware Ver.";
            editorRowFirmwareVer.Properties.ToolTip = "Firmware Version";
            categoryRowBstInfo.ChildRows.Add(editorRowFirmwareVer);

            DevExpress.XtraVerticalGrid.Rows.EditorRow editorRowBatStatus = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtEditBatStatus = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repItemTxtEditBatStatus.ReadOnly = true;
            editorRowBatStatus.Name = "editorRowBatStatus";
            editorRowBatStatus.Properties.RowEdit = repItemTxtEditBatStatus;
            // The row's unit (mV) lives only in the caption; the value written later is the bare
            // number as text.
            editorRowBatStatus.Properties.Caption = "Battery Status (mV)";
            editorRowBatStatus.Properties.CustomizationCaption = "Bat. Status";
            editorRowBatStatus.Properties.ToolTip = "Battery Status (mV)";
            categoryRowBstInfo.ChildRows.Add(editorRowBatStatus);

            DevExpress.XtraVerticalGrid.Rows.EditorRow editorRowNoOfFiles = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            DevExpress.XtraEditors.Repository.RepositoryItemTextEdit reposItemTxtEditNoOfFiles = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            reposItemTxtEditNoOfFiles.ReadOnly = true;
            editorRowNoOfFiles.Name = "editorRowNoOfFiles";
            editorRowNoOfFiles.Properties.RowEdit = reposItemTxtEditNoOfFiles;
            editorRowNoOfFiles.Properties.Caption = "Number of Files";
            editorRowNoOfFiles.Properties.CustomizationCaption = "No. of Files";
            editorRowNoOfFiles.Properties.ToolTip = "Number of Files";
            categoryRowBstInfo.ChildRows.Add(editorRowNoOfFiles);

            DevExpress.XtraVerticalGrid.Rows.EditorRow editorRowFreeSpace = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositItemTxtEditFreeSpace = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repositItemTxtEditFreeSpace.ReadOnly = true;
            editorRowFreeSpace.Name = "editorRowFreeSpace";
            editorRowFreeSpace.Properties.RowEdit = repositItemTxtEditFreeSpace;
            // Free space and flash size are shown in bytes, as raw integers with no unit
            // conversion.
            editorRowFreeSpace.Properties.Caption = "Free Space on BST (Bytes)";
            editorRowFreeSpace.Properties.CustomizationCaption = "Free Space";
            editorRowFreeSpace.Properties.ToolTip = "Free Space on BST (Bytes)";
            categoryRowBstInfo.ChildRows.Add(editorRowFreeSpace);

            DevExpress.XtraVerticalGrid.Rows.EditorRow editorRowFlashMemory = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtEditFlashMemory = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repItemTxtEditFlashMemory.ReadOnly = true;
            editorRowFlashMemory.Name = "editorRowFlashMemory";
            editorRowFlashMemory.Properties.RowEdit = repItemTxtEditFlashMemory;
            editorRowFlashMemory.Properties.Caption = "Flash Memory size on BST (Bytes)";
            editorRowFlashMemory.Properties.CustomizationCaption = "Flash Memory size";
            editorRowFlashMemory.Properties.ToolTip = "Flash Memory size on BST (Bytes)";
            categoryRowBstInfo.ChildRows.Add(editorRowFlashMemory);

            // Declared outside the try so that both the null check and the catch see the same
            // variable.
            OnlineBSTDetails onlineBstDetails = null;
            try
            {
                // A null result and a thrown exception are handled apart: null gives a plain
                // failure message, an exception adds its text to the message.
                onlineBstDetails = UIControllerSingleton.Instance.GetOnlineBTSTDetails();
                if (onlineBstDetails != null)
                {
                    // Each value is written only when it passes its check, so a row left out keeps
                    // its empty value rather than showing a placeholder; an empty firmware string
                    // leaves that row blank.
                    if (onlineBstDetails.FirmwareVersion != string.Empty)
                        this.vGridFirmwaredetails.Rows["editorRowFirmwareVer"].Properties.Value = onlineBstDetails.FirmwareVersion;
                    // Negative numbers are taken as no reading and skipped; for example a
                    // BatteryStatus of -1 leaves the row blank, while 3700 is shown as the text
                    // "3700".
                    if (onlineBstDetails.BatteryStatus >= 0)
                        this.vGridFirmwaredetails.Rows["editorRowBatStatus"].Properties.Value = onlineBstDetails.BatteryStatus.ToString();
                    if (onlineBstDetails.NoOfFiles >= 0)
                        this.vGridFirmwaredetails.Rows["editorRowNoOfFiles"].Properties.Value = onlineBstDetails.NoOfFiles.ToString();
                    if (onlineBstDetails.FreeSpace >= 0)
                        this.vGridFirmwaredetails.Rows["editorRowFreeSpace"].Properties.Value = onlineBstDetails.FreeSpace.ToString();
                    if (onlineBstDetails.FlashMemorySize >= 0)
                        this.vGridFirmwaredetails.Rows["editorRowFlashMemory"].Properties.Value = onlineBstDetails.FlashMemorySize.ToString();
                }
                else
                {
                    // The control still finishes building after this message, with every row
                    // empty.
                    MessageBox.Show(CommonAppResources.FAIL_TO_FETCH_BTST_INFORMATION, CommonAppResources.BTST_INFORMATION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch(Exception ex)
            {
                // Catching every exception keeps construction from failing; the user sees the
                // failure text, a colon and the exception message, and the grid stays empty.
                MessageBox.Show(CommonAppResources.FAIL_TO_FETCH_BTST_INFORMATION + ":" + ex.Message, CommonAppResources.BTST_INFORMATION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
       }

        /// <summary>
        /// Sets only colour and font values; whether each is used depends on the Use options
        /// already set in the designer code.
        /// </summary>
        private void ApplyColorScheme()
        {
            // Category rows use two back colours, the second pairing with the gradient mode loaded
            // from resources.
            this.vGridFirmwaredetails.Appearance.Category.BackColor = GlobalConstants.CAT_BACKCOLOR;
            this.vGridFirmwaredetails.Appearance.Category.BackColor2 = GlobalConstants.CAT_BACKCOLOR2;
            this.vGridFirmwaredetails.Appearance.Category.BorderColor = GlobalConstants.CAT_BORDERCOLOR;
            this.vGridFirmwaredetails.Appearance.Category.Font = GlobalConstants.CAT_FONT;
            this.vGridFirmwaredetails.Appearance.Category.ForeColor = GlobalConstants.CAT_FORECOLOR;

            this.vGridFirmwaredetails.Appearance.CategoryExpandButton.BackColor = GlobalConstants.CAT_EXPAND_BTN_BACKCOLOR;
            this.vGridFirmwaredetails.Appearance.CategoryExpandButton.BorderColor = GlobalConstants.CAT_EXPAND_BTN_BORDERCOLOR;
            this.vGridFirmwaredetails.Appearance.CategoryExpandButton.ForeColor = GlobalConstants.CAT_EXPAND_BTN_FORECOLOR;

            // Fills the grid area that has no rows under them.
            this.vGridFirmwaredetails.Appearance.Empty.BackColor = GlobalConstants.EMPTY_BACKCOLOR;

            this.vGridFirmwaredetails.Appearance.ExpandButton.BackColor = GlobalConstants.EXPAND_BTN_BACKCOLOR;
            this.vGridFirmwaredetails.Appearance.ExpandButton.BorderColor = GlobalConstants.EXPAND_BTN_BORDERCOLOR;
            this.vGridFirmwaredetails.Appearance.ExpandButton.ForeColor = GlobalConstants.EXPAND_BTN_FORECOLOR;

            // Focused cell, record and row are styled apart, so one change of focus can colour a
            // cell, its record and its row differently.
            this.vGridFirmwaredetails.Appearance.FocusedCell.BackColor = GlobalConstants.FOCUSED_CELL_BACKCOLOR;
            this.vGridFirmwaredetails.Appearance.FocusedCell.ForeColor = GlobalConstants.FOCUSED_CELL_FORECOLOR;

            this.vGridFirmwaredetails.Appearance.FocusedRecord.BackColor = GlobalConstants.FOCUSED_RECORD_BACKCOLOR;

            this.vGridFirmwaredetails.Appearance.FocusedRow.BackColor = GlobalConstants.FOCUSED_ROW_BACKCOLOR;
            this.vGridFirmwaredetails.Appearance.FocusedRow.Font = GlobalConstants.FOCUSED_ROW_FONT;
            this.vGridFirmwaredetails.Appearance.FocusedRow.ForeColor = GlobalConstants.FOCUSED_ROW_FORECOLOR;

            // HideSelectionRow colours the focused row while the grid does not have focus.
            this.vGridFirmwaredetails.Appearance.HideSelectionRow.BackColor = GlobalConstants.HIDE_SELECTION_ROW_BACKCOLOR;
            this.vGridFirmwaredetails.Appearance.HideSelectionRow.Font = GlobalConstants.HIDE_SELECTION_ROW_FONT;
            this.vGridFirmwaredetails.Appearance.HideSelectionRow.ForeColor = GlobalConstants.HIDE_SELECTION_ROW_FORECOLOR;

            this.vGridFirmwaredetails.Appearance.HideSelectionRow.Options.UseBackColor = true;

            this.vGridFirmwaredetails.Appearance.HorzLine.BackColor = GlobalConstants.HIDE_SELECTION_ROW_FORECOLOR;

            // All five rows use read-only editors, so this fore colour governs how their values
            // look.
            this.vGridFirmwaredetails.Appearance.ReadOnlyRecordValue.ForeColor = GlobalConstants.READONLY_RECORD_VALUE_FORECOLOR;

            this.vGridFirmwaredetails.Appearance.RecordValue.BackColor = GlobalConstants.RECORD_VALUE_BACKCOLOR;
            this.vGridFirmwaredetails.Appearance.RecordValue.ForeColor = GlobalConstants.RECORD_VALUE_FORECOLOR;

            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.BackColor = GlobalConstants.ROW_HEADER_PANEL_BACKCOLOR;
            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.BorderColor = GlobalConstants.ROW_HEADER_PANEL_BORDERCOLOR;
            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.Font = GlobalConstants.ROW_HEADER_PANEL_FONT;
            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.ForeColor = GlobalConstants.ROW_HEADER_PANEL_FORECOLOR;

            this.vGridFirmwaredetails.Appearance.VertLine.BackColor = GlobalConstants.VERTLINE_BACKCOLOR;
        }

        /// <summary>
        /// Opens the grid's own print preview; the Enter and Exit debug lines bracket the call in
        /// the log.
        /// </summary>
        public void Print()
        {
            LogWriter.Write(Utilities.LogWriter.Level.Debug, "Enter : OnlineBTSTDetailsControl -> Print");
            this.vGridFirmwaredetails.ShowPrintPreview();
            LogWriter.Write(Utilities.LogWriter.Level.Debug, "Exit : OnlineBTSTDetailsControl -> Print");
        }

        /// <summary>
        /// Renders the grid to a JPEG in memory and returns it as a Bitmap for the caller to print
        /// or show; the caller owns the bitmap and should dispose it.
        /// </summary>
        public Bitmap GetPrintableBitmap(PageSettings pageSettings)
        {
            LogWriter.Write(Utilities.LogWriter.Level.Debug, "Enter : OnlineBTSTDetailsControl -> GetPrintableBitmap");
            // A fresh printing system per call keeps these page settings apart from those used by
            // Print's preview.
            DevExpress.XtraPrinting.PrintingSystem printingSystem = new DevExpress.XtraPrinting.PrintingSystem();

            DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1
                        = new DevExpress.XtraPrinting.PrintableComponentLink() { PrintingSystem = printingSystem };
            // Only the grid is printed, not the split container around it.
            printableComponentLink1.Component = vGridFirmwaredetails;
            // Paper name and orientation come from the caller's settings; a null pageSettings or
            // PaperSize throws here, as nothing checks for it.
            printableComponentLink1.PaperName = pageSettings.PaperSize.PaperName;
            printableComponentLink1.Landscape = pageSettings.Landscape;
            printableComponentLink1.PrintingSystem.ExecCommand(DevExpress.XtraPrinting.PrintingSystemCommand.PageSetup);
            // The document must be created after the link's component and page options are set, or
            // it would be laid out with defaults.
            printableComponentLink1.CreateDocument();

            // The stream is not disposed here, since a Bitmap built from a stream reads from that
            // stream for its whole lifetime.
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            printableComponentLink1.PrintingSystem.ExportToImage(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);

            // The Bitmap wraps whatever image the export wrote into the stream; the result is
            // JPEG-compressed, not a lossless copy of the grid.
            Bitmap bitmap = new Bitmap(memoryStream);
            return bitmap;
        }
    }
}
