namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    partial class OnlineBTSTDetailsControl
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraVerticalGrid.VGridControl vGridFirmwaredetails;
        internal System.Windows.Forms.SplitContainer spltCntMain;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareDetailsControl));
            this.spltCntMain = new System.Windows.Forms.SplitContainer();
            this.vGridFirmwaredetails = new DevExpress.XtraVerticalGrid.VGridControl();
            this.spltCntMain.Panel1.SuspendLayout();
            this.spltCntMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vGridFirmwaredetails)).BeginInit();
            this.SuspendLayout();
            // 
            // spltCntMain
            // 
            resources.ApplyResources(this.spltCntMain, "spltCntMain");
            this.spltCntMain.Name = "spltCntMain";
            // 
            // spltCntMain.Panel1
            // 
            this.spltCntMain.Panel1.Controls.Add(this.vGridFirmwaredetails);
            this.spltCntMain.Panel2Collapsed = true;
            // 
            // vGridFirmwaredetails
            // 
            this.vGridFirmwaredetails.Appearance.Category.BackColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.Category.BackColor")));
            this.vGridFirmwaredetails.Appearance.Category.BackColor2 = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.Category.BackColor2")));
            this.vGridFirmwaredetails.Appearance.Category.BorderColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.Category.BorderColor")));
            this.vGridFirmwaredetails.Appearance.Category.Font = ((System.Drawing.Font)(resources.GetObject("vGridFirmwaredetails.Appearance.Category.Font")));
            this.vGridFirmwaredetails.Appearance.Category.ForeColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.Category.ForeColor")));
            this.vGridFirmwaredetails.Appearance.Category.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("vGridFirmwaredetails.Appearance.Category.GradientMode")));
            this.vGridFirmwaredetails.Appearance.Category.Options.UseBackColor = true;
            this.vGridFirmwaredetails.Appearance.Category.Options.UseBorderColor = true;
            this.vGridFirmwaredetails.Appearance.Category.Options.UseFont = true;
            this.vGridFirmwaredetails.Appearance.Category.Options.UseForeColor = true;
            this.vGridFirmwaredetails.Appearance.CategoryExpandButton.BackColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.CategoryExpandButton.BackColor")));
            this.vGridFirmwaredetails.Appearance.CategoryExpandButton.BorderColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.CategoryExpandButton.BorderColor")));
            this.vGridFirmwaredetails.Appearance.CategoryExpandButton.ForeColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.CategoryExpandButton.ForeColor")));
            this.vGridFirmwaredetails.Appearance.CategoryExpandButton.Options.UseBackColor = true;
            this.vGridFirmwaredetails.Appearance.CategoryExpandButton.Options.UseBorderColor = true;
            this.vGridFirmwaredetails.Appearance.CategoryExpandButton.Options.UseForeColor = true;
            this.vGridFirmwaredetails.Appearance.Empty.BackColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.Empty.BackColor")));
            this.vGridFirmwaredetails.Appearance.Empty.Options.UseBackColor = true;
            this.vGridFirmwaredetails.Appearance.ExpandButton.BackColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.ExpandButton.BackColor")));
            this.vGridFirmwaredetails.Appearance.ExpandButton.BorderColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.ExpandButton.BorderColor")));
            this.vGridFirmwaredetails.Appearance.ExpandButton.ForeColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.ExpandButton.ForeColor")));
            this.vGridFirmwaredetails.Appearance.ExpandButton.Options.UseBackColor = true;
            this.vGridFirmwaredetails.Appearance.ExpandButton.Options.UseBorderColor = true;
            this.vGridFirmwaredetails.Appearance.ExpandButton.Options.UseForeColor = true;
            this.vGridFirmwaredetails.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.FocusedCell.BackColor")));
            this.vGridFirmwaredetails.Appearance.FocusedCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.FocusedCell.ForeColor")));
            this.vGridFirmwaredetails.Appearance.FocusedCell.Options.UseBackColor = true;
            this.vGridFirmwaredetails.Appearance.FocusedCell.Options.UseForeColor = true;
            this.vGridFirmwaredetails.Appearance.FocusedRecord.BackColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.FocusedRecord.BackColor")));
            this.vGridFirmwaredetails.Appearance.FocusedRecord.Options.UseBackColor = true;
            this.vGridFirmwaredetails.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.FocusedRow.BackColor")));
            this.vGridFirmwaredetails.Appearance.FocusedRow.Font = ((System.Drawing.Font)(resources.GetObject("vGridFirmwaredetails.Appearance.FocusedRow.Font")));
            this.vGridFirmwaredetails.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.FocusedRow.ForeColor")));
            this.vGridFirmwaredetails.Appearance.FocusedRow.Options.UseBackColor = true;
            this.vGridFirmwaredetails.Appearance.FocusedRow.Options.UseFont = true;
            this.vGridFirmwaredetails.Appearance.FocusedRow.Options.UseForeColor = true;
            this.vGridFirmwaredetails.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.HideSelectionRow.BackColor")));
            this.vGridFirmwaredetails.Appearance.HideSelectionRow.Font = ((System.Drawing.Font)(resources.GetObject("vGridFirmwaredetails.Appearance.HideSelectionRow.Font")));
            this.vGridFirmwaredetails.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.HideSelectionRow.ForeColor")));
            this.vGridFirmwaredetails.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.vGridFirmwaredetails.Appearance.HideSelectionRow.Options.UseFont = true;
            this.vGridFirmwaredetails.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.vGridFirmwaredetails.Appearance.HorzLine.BackColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.HorzLine.BackColor")));
            this.vGridFirmwaredetails.Appearance.HorzLine.Options.UseBackColor = true;
            this.vGridFirmwaredetails.Appearance.ReadOnlyRecordValue.ForeColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.ReadOnlyRecordValue.ForeColor")));
            this.vGridFirmwaredetails.Appearance.ReadOnlyRecordValue.Options.UseForeColor = true;
            this.vGridFirmwaredetails.Appearance.RecordValue.BackColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.RecordValue.BackColor")));
            this.vGridFirmwaredetails.Appearance.RecordValue.ForeColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.RecordValue.ForeColor")));
            this.vGridFirmwaredetails.Appearance.RecordValue.Options.UseBackColor = true;
            this.vGridFirmwaredetails.Appearance.RecordValue.Options.UseForeColor = true;
            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.BackColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.RowHeaderPanel.BackColor")));
            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.BorderColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.RowHeaderPanel.BorderColor")));
            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.Font = ((System.Drawing.Font)(resources.GetObject("vGridFirmwaredetails.Appearance.RowHeaderPanel.Font")));
            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.ForeColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.RowHeaderPanel.ForeColor")));
            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.Options.UseBackColor = true;
            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.Options.UseBorderColor = true;
            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.Options.UseFont = true;
            this.vGridFirmwaredetails.Appearance.RowHeaderPanel.Options.UseForeColor = true;
            this.vGridFirmwaredetails.Appearance.VertLine.BackColor = ((System.Drawing.Color)(resources.GetObject("vGridFirmwaredetails.Appearance.VertLine.BackColor")));
            this.vGridFirmwaredetails.Appearance.VertLine.Options.UseBackColor = true;
            resources.ApplyResources(this.vGridFirmwaredetails, "vGridFirmwaredetails");
            this.vGridFirmwaredetails.LookAndFeel.UseDefaultLookAndFeel = false;
            this.vGridFirmwaredetails.Name = "vGridFirmwaredetails";
            this.vGridFirmwaredetails.OptionsBehavior.ResizeRowHeaders = false;
            this.vGridFirmwaredetails.OptionsBehavior.ResizeRowValues = false;
            // 
            // OnlineBTSTDetailsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.spltCntMain);
            this.Name = "FirmwareDetailsControl";
            this.spltCntMain.Panel1.ResumeLayout(false);
            this.spltCntMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vGridFirmwaredetails)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
