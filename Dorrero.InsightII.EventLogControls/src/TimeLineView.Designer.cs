namespace Dorrero.InsightII.EventLogControls
{
    internal partial class TimeLineView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.vGrid1 = new DevExpress.XtraVerticalGrid.VGridControl();
            this.btnNext = new DevExpress.XtraEditors.SimpleButton();
            this.btnPrev = new DevExpress.XtraEditors.SimpleButton();
            this.cmbEvents = new System.Windows.Forms.ComboBox();
            this.spltCntnrMain = new System.Windows.Forms.SplitContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.vGrid2 = new DevExpress.XtraVerticalGrid.VGridControl();
            this.vGrid3 = new DevExpress.XtraVerticalGrid.VGridControl();
            ((System.ComponentModel.ISupportInitialize)(this.vGrid1)).BeginInit();
            this.spltCntnrMain.Panel1.SuspendLayout();
            this.spltCntnrMain.Panel2.SuspendLayout();
            this.spltCntnrMain.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vGrid2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vGrid3)).BeginInit();
            this.SuspendLayout();
            // 
            // vGrid1
            // 
            this.vGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vGrid1.Appearance.Category.BackColor = System.Drawing.Color.FromArgb(221, 236, 254);
            this.vGrid1.Appearance.Category.BackColor2 = System.Drawing.Color.FromArgb(132, 171, 228);
            this.vGrid1.Appearance.Category.BorderColor = System.Drawing.Color.FromArgb(99, 127, 196);
            this.vGrid1.Appearance.Category.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.vGrid1.Appearance.Category.ForeColor = System.Drawing.Color.Black;
            this.vGrid1.Appearance.Category.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.vGrid1.Appearance.Category.Options.UseBackColor = true;
            this.vGrid1.Appearance.Category.Options.UseBorderColor = true;
            this.vGrid1.Appearance.Category.Options.UseFont = true;
            this.vGrid1.Appearance.Category.Options.UseForeColor = true;
            this.vGrid1.Appearance.CategoryExpandButton.BackColor = System.Drawing.Color.FromArgb(193, 216, 247);
            this.vGrid1.Appearance.CategoryExpandButton.BorderColor = System.Drawing.Color.FromArgb(193, 216, 247);
            this.vGrid1.Appearance.CategoryExpandButton.ForeColor = System.Drawing.Color.Black;
            this.vGrid1.Appearance.CategoryExpandButton.Options.UseBackColor = true;
            this.vGrid1.Appearance.CategoryExpandButton.Options.UseBorderColor = true;
            this.vGrid1.Appearance.CategoryExpandButton.Options.UseForeColor = true;
            this.vGrid1.Appearance.Empty.BackColor = System.Drawing.SystemColors.Window;
            this.vGrid1.Appearance.Empty.Options.UseBackColor = true;
            this.vGrid1.Appearance.ExpandButton.BackColor = System.Drawing.Color.FromArgb(208, 225, 249);
            this.vGrid1.Appearance.ExpandButton.BorderColor = System.Drawing.Color.FromArgb(208, 225, 249);
            this.vGrid1.Appearance.ExpandButton.ForeColor = System.Drawing.Color.Black;
            this.vGrid1.Appearance.ExpandButton.Options.UseBackColor = true;
            this.vGrid1.Appearance.ExpandButton.Options.UseBorderColor = true;
            this.vGrid1.Appearance.ExpandButton.Options.UseForeColor = true;
            this.vGrid1.Appearance.FocusedCell.BackColor = System.Drawing.Color.White;
            this.vGrid1.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.vGrid1.Appearance.FocusedCell.Options.UseBackColor = true;
            this.vGrid1.Appearance.FocusedCell.Options.UseForeColor = true;
            this.vGrid1.Appearance.FocusedRecord.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.vGrid1.Appearance.FocusedRecord.Options.UseBackColor = true;
            this.vGrid1.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(49, 106, 197);
            this.vGrid1.Appearance.FocusedRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.vGrid1.Appearance.FocusedRow.ForeColor = System.Drawing.Color.White;
            this.vGrid1.Appearance.FocusedRow.Options.UseBackColor = true;
            this.vGrid1.Appearance.FocusedRow.Options.UseFont = true;
            this.vGrid1.Appearance.FocusedRow.Options.UseForeColor = true;
            this.vGrid1.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(106, 153, 228);
            this.vGrid1.Appearance.HideSelectionRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.vGrid1.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(208, 224, 251);
            this.vGrid1.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.vGrid1.Appearance.HideSelectionRow.Options.UseFont = true;
            this.vGrid1.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.vGrid1.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(99, 127, 196);
            this.vGrid1.Appearance.HorzLine.Options.UseBackColor = true;
            this.vGrid1.Appearance.ReadOnlyRecordValue.ForeColor = System.Drawing.Color.Gray;
            this.vGrid1.Appearance.ReadOnlyRecordValue.Options.UseForeColor = true;
            this.vGrid1.Appearance.ReadOnlyRow.ForeColor = System.Drawing.Color.Black;
            this.vGrid1.Appearance.ReadOnlyRow.Options.UseForeColor = true;
            this.vGrid1.Appearance.RecordValue.BackColor = System.Drawing.Color.White;
            this.vGrid1.Appearance.RecordValue.ForeColor = System.Drawing.Color.Black;
            this.vGrid1.Appearance.RecordValue.Options.UseBackColor = true;
            this.vGrid1.Appearance.RecordValue.Options.UseForeColor = true;
            this.vGrid1.Appearance.RowHeaderPanel.BackColor = System.Drawing.Color.FromArgb(193, 216, 247);
            this.vGrid1.Appearance.RowHeaderPanel.BorderColor = System.Drawing.Color.FromArgb(193, 216, 247);
            this.vGrid1.Appearance.RowHeaderPanel.Font = new System.Drawing.Font("Tahoma", 8F);
            this.vGrid1.Appearance.RowHeaderPanel.ForeColor = System.Drawing.Color.Black;
            this.vGrid1.Appearance.RowHeaderPanel.Options.UseBackColor = true;
            this.vGrid1.Appearance.RowHeaderPanel.Options.UseBorderColor = true;
            this.vGrid1.Appearance.RowHeaderPanel.Options.UseFont = true;
            this.vGrid1.Appearance.RowHeaderPanel.Options.UseForeColor = true;
            this.vGrid1.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(99, 127, 196);
            this.vGrid1.Appearance.VertLine.Options.UseBackColor = true;
            this.vGrid1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.vGrid1.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
            this.vGrid1.Location = new System.Drawing.Point(9, 14);
            this.vGrid1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.vGrid1.Name = "vGrid1";
            this.vGrid1.OptionsBehavior.ResizeRowHeaders = false;
            this.vGrid1.RecordWidth = 40;
            this.vGrid1.RowHeaderWidth = 180;
            this.vGrid1.ShowButtonMode = DevExpress.XtraVerticalGrid.ShowButtonModeEnum.Default;
            this.vGrid1.Size = new System.Drawing.Size(187, 440);
            this.vGrid1.TabIndex = 0;
            this.vGrid1.TreeButtonStyle = DevExpress.XtraVerticalGrid.TreeButtonStyle.TreeView;
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.btnNext.Location = new System.Drawing.Point(568, 11);
            this.btnNext.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.btnNext.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(48, 23);
            this.btnNext.TabIndex = 3;
            this.btnNext.Text = "Next";
            this.btnNext.Click += new System.EventHandler(this.BtnNext_Click);
            // 
            // btnPrev
            // 
            this.btnPrev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrev.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.btnPrev.Location = new System.Drawing.Point(514, 11);
            this.btnPrev.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.btnPrev.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(48, 23);
            this.btnPrev.TabIndex = 4;
            this.btnPrev.Text = "Prev";
            this.btnPrev.Click += new System.EventHandler(this.BtnPrev_Click);
            // 
            // cmbEvents
            // 
            this.cmbEvents.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbEvents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEvents.FormattingEnabled = true;
            this.cmbEvents.Location = new System.Drawing.Point(281, 12);
            this.cmbEvents.Name = "cmbEvents";
            this.cmbEvents.Size = new System.Drawing.Size(226, 21);
            this.cmbEvents.TabIndex = 5;
            // 
            // spltCntnrMain
            // 
            this.spltCntnrMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.spltCntnrMain.IsSplitterFixed = true;
            this.spltCntnrMain.Location = new System.Drawing.Point(6, 43);
            this.spltCntnrMain.Name = "spltCntnrMain";
            // 
            // spltCntnrMain.Panel1
            // 
            this.spltCntnrMain.Panel1.Controls.Add(this.vGrid1);
            // 
            // spltCntnrMain.Panel2
            // 
            this.spltCntnrMain.Panel2.Controls.Add(this.splitContainer1);
            this.spltCntnrMain.Size = new System.Drawing.Size(609, 468);
            this.spltCntnrMain.SplitterDistance = 203;
            this.spltCntnrMain.TabIndex = 6;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.vGrid2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.vGrid3);
            this.splitContainer1.Size = new System.Drawing.Size(402, 468);
            this.splitContainer1.SplitterDistance = 201;
            this.splitContainer1.TabIndex = 2;
            // 
            // vGrid2
            // 
            this.vGrid2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vGrid2.Appearance.Category.BackColor = System.Drawing.Color.FromArgb(221, 236, 254);
            this.vGrid2.Appearance.Category.BackColor2 = System.Drawing.Color.FromArgb(132, 171, 228);
            this.vGrid2.Appearance.Category.BorderColor = System.Drawing.Color.FromArgb(99, 127, 196);
            this.vGrid2.Appearance.Category.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.vGrid2.Appearance.Category.ForeColor = System.Drawing.Color.Black;
            this.vGrid2.Appearance.Category.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.vGrid2.Appearance.Category.Options.UseBackColor = true;
            this.vGrid2.Appearance.Category.Options.UseBorderColor = true;
            this.vGrid2.Appearance.Category.Options.UseFont = true;
            this.vGrid2.Appearance.Category.Options.UseForeColor = true;
            this.vGrid2.Appearance.CategoryExpandButton.BackColor = System.Drawing.Color.FromArgb(193, 216, 247);
            this.vGrid2.Appearance.CategoryExpandButton.BorderColor = System.Drawing.Color.FromArgb(193, 216, 247);
            this.vGrid2.Appearance.CategoryExpandButton.ForeColor = System.Drawing.Color.Black;
            this.vGrid2.Appearance.CategoryExpandButton.Options.UseBackColor = true;
            this.vGrid2.Appearance.CategoryExpandButton.Options.UseBorderColor = true;
            this.vGrid2.Appearance.CategoryExpandButton.Options.UseForeColor = true;
            this.vGrid2.Appearance.Empty.BackColor = System.Drawing.SystemColors.Window;
            this.vGrid2.Appearance.Empty.Options.UseBackColor = true;
            this.vGrid2.Appearance.ExpandButton.BackColor = System.Drawing.Color.FromArgb(208, 225, 249);
            this.vGrid2.Appearance.ExpandButton.BorderColor = System.Drawing.Color.FromArgb(208, 225, 249);
            this.vGrid2.Appearance.ExpandButton.ForeColor = System.Drawing.Color.Black;
            this.vGrid2.Appearance.ExpandButton.Options.UseBackColor = true;
            this.vGrid2.Appearance.ExpandButton.Options.UseBorderColor = true;
            this.vGrid2.Appearance.ExpandButton.Options.UseForeColor = true;
            this.vGrid2.Appearance.FocusedCell.BackColor = System.Drawing.Color.White;
            this.vGrid2.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.vGrid2.Appearance.FocusedCell.Options.UseBackColor = true;
            this.vGrid2.Appearance.FocusedCell.Options.UseForeColor = true;
            this.vGrid2.Appearance.FocusedRecord.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.vGrid2.Appearance.FocusedRecord.Options.UseBackColor = true;
            this.vGrid2.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(49, 106, 197);
            this.vGrid2.Appearance.FocusedRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.vGrid2.Appearance.FocusedRow.ForeColor = System.Drawing.Color.White;
            this.vGrid2.Appearance.FocusedRow.Options.UseBackColor = true;
            this.vGrid2.Appearance.FocusedRow.Options.UseFont = true;
            this.vGrid2.Appearance.FocusedRow.Options.UseForeColor = true;
            this.vGrid2.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(106, 153, 228);
            this.vGrid2.Appearance.HideSelectionRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.vGrid2.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(208, 224, 251);
            this.vGrid2.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.vGrid2.Appearance.HideSelectionRow.Options.UseFont = true;
            this.vGrid2.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.vGrid2.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(99, 127, 196);
            this.vGrid2.Appearance.HorzLine.Options.UseBackColor = true;
            this.vGrid2.Appearance.ReadOnlyRecordValue.ForeColor = System.Drawing.Color.Gray;
            this.vGrid2.Appearance.ReadOnlyRecordValue.Options.UseForeColor = true;
            this.vGrid2.Appearance.ReadOnlyRow.ForeColor = System.Drawing.Color.Black;
            this.vGrid2.Appearance.ReadOnlyRow.Options.UseForeColor = true;
            this.vGrid2.Appearance.RecordValue.BackColor = System.Drawing.Color.White;
            this.vGrid2.Appearance.RecordValue.ForeColor = System.Drawing.Color.Black;
            this.vGrid2.Appearance.RecordValue.Options.UseBackColor = true;
            this.vGrid2.Appearance.RecordValue.Options.UseForeColor = true;
            this.vGrid2.Appearance.RowHeaderPanel.BackColor = System.Drawing.Color.FromArgb(193, 216, 247);
            this.vGrid2.Appearance.RowHeaderPanel.BorderColor = System.Drawing.Color.FromArgb(193, 216, 247);
            this.vGrid2.Appearance.RowHeaderPanel.Font = new System.Drawing.Font("Tahoma", 8F);
            this.vGrid2.Appearance.RowHeaderPanel.ForeColor = System.Drawing.Color.Black;
            this.vGrid2.Appearance.RowHeaderPanel.Options.UseBackColor = true;
            this.vGrid2.Appearance.RowHeaderPanel.Options.UseBorderColor = true;
            this.vGrid2.Appearance.RowHeaderPanel.Options.UseFont = true;
            this.vGrid2.Appearance.RowHeaderPanel.Options.UseForeColor = true;
            this.vGrid2.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(99, 127, 196);
            this.vGrid2.Appearance.VertLine.Options.UseBackColor = true;
            this.vGrid2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.vGrid2.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
            this.vGrid2.Location = new System.Drawing.Point(12, 14);
            this.vGrid2.LookAndFeel.UseDefaultLookAndFeel = false;
            this.vGrid2.Name = "vGrid2";
            this.vGrid2.OptionsBehavior.ResizeRowHeaders = false;
            this.vGrid2.RecordWidth = 40;
            this.vGrid2.RowHeaderWidth = 180;
            this.vGrid2.ShowButtonMode = DevExpress.XtraVerticalGrid.ShowButtonModeEnum.Default;
            this.vGrid2.Size = new System.Drawing.Size(187, 440);
            this.vGrid2.TabIndex = 1;
            this.vGrid2.TreeButtonStyle = DevExpress.XtraVerticalGrid.TreeButtonStyle.TreeView;
            // 
            // vGrid3
            // 
            this.vGrid3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vGrid3.Appearance.Category.BackColor = System.Drawing.Color.FromArgb(221, 236, 254);
            this.vGrid3.Appearance.Category.BackColor2 = System.Drawing.Color.FromArgb(132, 171, 228);
            this.vGrid3.Appearance.Category.BorderColor = System.Drawing.Color.FromArgb(99, 127, 196);
            this.vGrid3.Appearance.Category.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.vGrid3.Appearance.Category.ForeColor = System.Drawing.Color.Black;
            this.vGrid3.Appearance.Category.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.vGrid3.Appearance.Category.Options.UseBackColor = true;
            this.vGrid3.Appearance.Category.Options.UseBorderColor = true;
            this.vGrid3.Appearance.Category.Options.UseFont = true;
            this.vGrid3.Appearance.Category.Options.UseForeColor = true;
            this.vGrid3.Appearance.CategoryExpandButton.BackColor = System.Drawing.Color.FromArgb(193, 216, 247);
            this.vGrid3.Appearance.CategoryExpandButton.BorderColor = System.Drawing.Color.FromArgb(193, 216, 247);
            this.vGrid3.Appearance.CategoryExpandButton.ForeColor = System.Drawing.Color.Black;
            this.vGrid3.Appearance.CategoryExpandButton.Options.UseBackColor = true;
            this.vGrid3.Appearance.CategoryExpandButton.Options.UseBorderColor = true;
            this.vGrid3.Appearance.CategoryExpandButton.Options.UseForeColor = true;
            this.vGrid3.Appearance.Empty.BackColor = System.Drawing.SystemColors.Window;
            this.vGrid3.Appearance.Empty.Options.UseBackColor = true;
            this.vGrid3.Appearance.ExpandButton.BackColor = System.Drawing.Color.FromArgb(208, 225, 249);
            this.vGrid3.Appearance.ExpandButton.BorderColor = System.Drawing.Color.FromArgb(208, 225, 249);
            this.vGrid3.Appearance.ExpandButton.ForeColor = System.Drawing.Color.Black;
            this.vGrid3.Appearance.ExpandButton.Options.UseBackColor = true;
            this.vGrid3.Appearance.ExpandButton.Options.UseBorderColor = true;
            this.vGrid3.Appearance.ExpandButton.Options.UseForeColor = true;
            this.vGrid3.Appearance.FocusedCell.BackColor = System.Drawing.Color.White;
            this.vGrid3.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.vGrid3.Appearance.FocusedCell.Options.UseBackColor = true;
            this.vGrid3.Appearance.FocusedCell.Options.UseForeColor = true;
            this.vGrid3.Appearance.FocusedRecord.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.vGrid3.Appearance.FocusedRecord.Options.UseBackColor = true;
            this.vGrid3.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(49, 106, 197);
            this.vGrid3.Appearance.FocusedRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.vGrid3.Appearance.FocusedRow.ForeColor = System.Drawing.Color.White;
            this.vGrid3.Appearance.FocusedRow.Options.UseBackColor = true;
            this.vGrid3.Appearance.FocusedRow.Options.UseFont = true;
            this.vGrid3.Appearance.FocusedRow.Options.UseForeColor = true;
            this.vGrid3.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(106, 153, 228);
            this.vGrid3.Appearance.HideSelectionRow.Font = new System.Drawing.Font("Tahoma", 8F);
            this.vGrid3.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(208, 224, 251);
            this.vGrid3.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.vGrid3.Appearance.HideSelectionRow.Options.UseFont = true;
            this.vGrid3.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.vGrid3.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(99, 127, 196);
            this.vGrid3.Appearance.HorzLine.Options.UseBackColor = true;
            this.vGrid3.Appearance.ReadOnlyRecordValue.ForeColor = System.Drawing.Color.Gray;
            this.vGrid3.Appearance.ReadOnlyRecordValue.Options.UseForeColor = true;
            this.vGrid3.Appearance.ReadOnlyRow.ForeColor = System.Drawing.Color.Black;
            this.vGrid3.Appearance.ReadOnlyRow.Options.UseForeColor = true;
            this.vGrid3.Appearance.RecordValue.BackColor = System.Drawing.Color.White;
            this.vGrid3.Appearance.RecordValue.ForeColor = System.Drawing.Color.Black;
            this.vGrid3.Appearance.RecordValue.Options.UseBackColor = true;
            this.vGrid3.Appearance.RecordValue.Options.UseForeColor = true;
            this.vGrid3.Appearance.RowHeaderPanel.BackColor = System.Drawing.Color.FromArgb(193, 216, 247);
            this.vGrid3.Appearance.RowHeaderPanel.BorderColor = System.Drawing.Color.FromArgb(193, 216, 247);
            this.vGrid3.Appearance.RowHeaderPanel.Font = new System.Drawing.Font("Tahoma", 8F);
            this.vGrid3.Appearance.RowHeaderPanel.ForeColor = System.Drawing.Color.Black;
            this.vGrid3.Appearance.RowHeaderPanel.Options.UseBackColor = true;
            this.vGrid3.Appearance.RowHeaderPanel.Options.UseBorderColor = true;
            this.vGrid3.Appearance.RowHeaderPanel.Options.UseFont = true;
            this.vGrid3.Appearance.RowHeaderPanel.Options.UseForeColor = true;
            this.vGrid3.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(99, 127, 196);
            this.vGrid3.Appearance.VertLine.Options.UseBackColor = true;
            this.vGrid3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.vGrid3.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
            this.vGrid3.Location = new System.Drawing.Point(9, 14);
            this.vGrid3.LookAndFeel.UseDefaultLookAndFeel = false;
            this.vGrid3.Name = "vGrid1";
            this.vGrid3.OptionsBehavior.ResizeRowHeaders = false;
            this.vGrid3.RecordWidth = 40;
            this.vGrid3.RowHeaderWidth = 180;
            this.vGrid3.ShowButtonMode = DevExpress.XtraVerticalGrid.ShowButtonModeEnum.Default;
            this.vGrid3.Size = new System.Drawing.Size(187, 440);
            this.vGrid3.TabIndex = 0;
            this.vGrid3.TreeButtonStyle = DevExpress.XtraVerticalGrid.TreeButtonStyle.TreeView;
            // 
            // TimeLineView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.spltCntnrMain);
            this.Controls.Add(this.cmbEvents);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.btnNext);
            this.Name = "TimeLineView";
            this.Size = new System.Drawing.Size(628, 524);
            ((System.ComponentModel.ISupportInitialize)(this.vGrid1)).EndInit();
            this.spltCntnrMain.Panel1.ResumeLayout(false);
            this.spltCntnrMain.Panel2.ResumeLayout(false);
            this.spltCntnrMain.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vGrid2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vGrid3)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraVerticalGrid.VGridControl vGrid1;
        private DevExpress.XtraEditors.SimpleButton btnNext;
        private DevExpress.XtraEditors.SimpleButton btnPrev;
        private System.Windows.Forms.ComboBox cmbEvents;
        private System.Windows.Forms.SplitContainer spltCntnrMain;
        private DevExpress.XtraVerticalGrid.VGridControl vGrid2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DevExpress.XtraVerticalGrid.VGridControl vGrid3;
    }
}
