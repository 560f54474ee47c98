/*
 * Builds a read-only property grid of a firmware file's header fields and can render that grid to
 * a bitmap for printing. The constructor lays the grid out from resources, overrides the category
 * and row-header look from GlobalConstants, then fills one category with five text rows through
 * AddRow before placing the grid on the control. GetPrintableBitmap prints that same grid, so the
 * image shows whatever rows the constructor added.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.InsightII.FirmwareManager;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Shows the header details of an opened firmware file in a read-only grid, laid out by the
    /// same resources as OnlineBTSTDetailsControl, which was made from this control.
    /// </summary>
    public class FirmwareDetailsControl : UserControl
    {
        private readonly VGridControl vGridFirmwaredetails = new VGridControl();

        public FirmwareDetailsControl(FirmwareDetails firmwareDetails)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FirmwareDetailsControl));
            resources.ApplyResources(this.vGridFirmwaredetails, "vGridFirmwaredetails");
            // The resources go on first so that the colours and fonts set just below replace any
            // resource values rather than being replaced by them.
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.White;
            this.vGridFirmwaredetails.Appearance.Category.BackColor = GlobalConstants.CAT_BACKCOLOR;
            this.vGridFirmwaredetails.Appearance.Category.Font = GlobalConstants.CAT_FONT;
            this.vGridFirmwaredetails.Appearance.Category.ForeColor = GlobalConstants.CAT_FORECOLOR;
            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.BackColor = GlobalConstants.ROW_HEADER_PANEL_BACKCOLOR;
            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.Font = GlobalConstants.ROW_HEADER_PANEL_FONT;

            CategoryRow categoryRowFirmware = new CategoryRow("Firmware Details");
            // The category is added to the grid here, and each AddRow call below hangs one row
            // under it, so the rows appear in call order.
            this.vGridFirmwaredetails.Rows.Add(categoryRowFirmware);
            // Only the name is shown, so a path such as dir\pump.stm shows as pump.stm.
            AddRow(categoryRowFirmware, "File Name", Path.GetFileName(firmwareDetails.Filename));
            AddRow(categoryRowFirmware, "Device Type", firmwareDetails.DeviceType);
            AddRow(categoryRowFirmware, "Firmware Version", firmwareDetails.FirmwareVersion);
            AddRow(categoryRowFirmware, "Build Number", firmwareDetails.BuildNumber);
            // The header date arrives as a string and is shown exactly as supplied, with no
            // formatting.
            AddRow(categoryRowFirmware, "Date", firmwareDetails.DateOfHeader);
            this.Controls.Add(this.vGridFirmwaredetails);
        }

        /// <summary>
        /// Each row gets its own read-only text editor, so the user can see each value but cannot
        /// change it.
        /// </summary>
        private static void AddRow(CategoryRow categoryRow, string caption, string value)
        {
            EditorRow row = new EditorRow();
            row.Properties.RowEdit = new RepositoryItemTextEdit() { ReadOnly = true };
            row.Properties.Caption = caption;
            row.Properties.Value = value;
            categoryRow.ChildRows.Add(row);
        }

        /// <summary>
        /// Renders the grid through a printing system on the caller's paper and orientation.
        /// </summary>
        public Bitmap GetPrintableBitmap(PageSettings pageSettings)
        {
            // A new printing system and link are built on every call, so each call prints the grid
            // as it is at that moment.
            DevExpress.XtraPrinting.PrintingSystem printingSystem = new DevExpress.XtraPrinting.PrintingSystem();
            DevExpress.XtraPrinting.PrintableComponentLink link = new DevExpress.XtraPrinting.PrintableComponentLink() { PrintingSystem = printingSystem };
            link.Component = this.vGridFirmwaredetails;
            link.PaperName = pageSettings.PaperSize.PaperName;
            link.Landscape = pageSettings.Landscape;
            // The document has to be created here, after the paper name and orientation are set,
            // so the export below has pages to render.
            link.CreateDocument();

            // The bitmap reads the stream for as long as it lives, so the stream stays open.
            MemoryStream memoryStream = new MemoryStream();
            link.PrintingSystem.ExportToImage(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
            // The returned bitmap belongs to the caller, together with the stream it reads from.
            return new Bitmap(memoryStream);
        }
    }
}
