namespace Dorrero.InsightII.UIBuilder.Controls
{
    partial class ParameterGroupsControl
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.spltCntMain = new System.Windows.Forms.SplitContainer();
			this.vGridParameterView = new DevExpress.XtraVerticalGrid.VGridControl();
			this.spltCntMain.Panel1.SuspendLayout();
			this.spltCntMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.vGridParameterView)).BeginInit();
			this.SuspendLayout();
			// 
			// spltCntMain
			// 
			this.spltCntMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.spltCntMain.Location = new System.Drawing.Point(20, 0);
			this.spltCntMain.Name = "spltCntMain";
			this.spltCntMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// spltCntMain.Panel1
			// 
			this.spltCntMain.Panel1.Controls.Add(this.vGridParameterView);
			this.spltCntMain.Panel2Collapsed = true;
			this.spltCntMain.Size = new System.Drawing.Size(518, 576);
			this.spltCntMain.SplitterDistance = 441;
			this.spltCntMain.TabIndex = 0;
			// 
			// vGridParameterView
			// 
			this.vGridParameterView.Appearance.Category.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(254)))));
			this.vGridParameterView.Appearance.Category.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(171)))), ((int)(((byte)(228)))));
			this.vGridParameterView.Appearance.Category.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(127)))), ((int)(((byte)(196)))));
			this.vGridParameterView.Appearance.Category.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.vGridParameterView.Appearance.Category.ForeColor = System.Drawing.Color.Black;
			this.vGridParameterView.Appearance.Category.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.vGridParameterView.Appearance.Category.Options.UseBackColor = true;
			this.vGridParameterView.Appearance.Category.Options.UseBorderColor = true;
			this.vGridParameterView.Appearance.Category.Options.UseFont = true;
			this.vGridParameterView.Appearance.Category.Options.UseForeColor = true;
			this.vGridParameterView.Appearance.CategoryExpandButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(216)))), ((int)(((byte)(247)))));
			this.vGridParameterView.Appearance.CategoryExpandButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(216)))), ((int)(((byte)(247)))));
			this.vGridParameterView.Appearance.CategoryExpandButton.ForeColor = System.Drawing.Color.Black;
			this.vGridParameterView.Appearance.CategoryExpandButton.Options.UseBackColor = true;
			this.vGridParameterView.Appearance.CategoryExpandButton.Options.UseBorderColor = true;
			this.vGridParameterView.Appearance.CategoryExpandButton.Options.UseForeColor = true;
			this.vGridParameterView.Appearance.Empty.BackColor = System.Drawing.SystemColors.Window;
			this.vGridParameterView.Appearance.Empty.Options.UseBackColor = true;
			this.vGridParameterView.Appearance.ExpandButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(225)))), ((int)(((byte)(249)))));
			this.vGridParameterView.Appearance.ExpandButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(225)))), ((int)(((byte)(249)))));
			this.vGridParameterView.Appearance.ExpandButton.ForeColor = System.Drawing.Color.Black;
			this.vGridParameterView.Appearance.ExpandButton.Options.UseBackColor = true;
			this.vGridParameterView.Appearance.ExpandButton.Options.UseBorderColor = true;
			this.vGridParameterView.Appearance.ExpandButton.Options.UseForeColor = true;
			this.vGridParameterView.Appearance.FocusedCell.BackColor = System.Drawing.Color.White;
			this.vGridParameterView.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
			this.vGridParameterView.Appearance.FocusedCell.Options.UseBackColor = true;
			this.vGridParameterView.Appearance.FocusedCell.Options.UseForeColor = true;
			this.vGridParameterView.Appearance.FocusedRecord.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.vGridParameterView.Appearance.FocusedRecord.Options.UseBackColor = true;
			this.vGridParameterView.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(106)))), ((int)(((byte)(197)))));
			this.vGridParameterView.Appearance.FocusedRow.Font = new System.Drawing.Font("Tahoma", 8F);
			this.vGridParameterView.Appearance.FocusedRow.ForeColor = System.Drawing.Color.White;
			this.vGridParameterView.Appearance.FocusedRow.Options.UseBackColor = true;
			this.vGridParameterView.Appearance.FocusedRow.Options.UseFont = true;
			this.vGridParameterView.Appearance.FocusedRow.Options.UseForeColor = true;
			this.vGridParameterView.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(153)))), ((int)(((byte)(228)))));
			this.vGridParameterView.Appearance.HideSelectionRow.Font = new System.Drawing.Font("Tahoma", 8F);
			this.vGridParameterView.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(224)))), ((int)(((byte)(251)))));
			this.vGridParameterView.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.vGridParameterView.Appearance.HideSelectionRow.Options.UseFont = true;
			this.vGridParameterView.Appearance.HideSelectionRow.Options.UseForeColor = true;
			this.vGridParameterView.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(127)))), ((int)(((byte)(196)))));
			this.vGridParameterView.Appearance.HorzLine.Options.UseBackColor = true;
			this.vGridParameterView.Appearance.ReadOnlyRecordValue.ForeColor = System.Drawing.Color.Gray;
			this.vGridParameterView.Appearance.ReadOnlyRecordValue.Options.UseForeColor = true;
			this.vGridParameterView.Appearance.ReadOnlyRow.ForeColor = System.Drawing.Color.Black;
			this.vGridParameterView.Appearance.ReadOnlyRow.Options.UseForeColor = true;
			this.vGridParameterView.Appearance.RecordValue.BackColor = System.Drawing.Color.White;
			this.vGridParameterView.Appearance.RecordValue.ForeColor = System.Drawing.Color.Black;
			this.vGridParameterView.Appearance.RecordValue.Options.UseBackColor = true;
			this.vGridParameterView.Appearance.RecordValue.Options.UseForeColor = true;
			this.vGridParameterView.Appearance.RowHeaderPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(216)))), ((int)(((byte)(247)))));
			this.vGridParameterView.Appearance.RowHeaderPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(216)))), ((int)(((byte)(247)))));
			this.vGridParameterView.Appearance.RowHeaderPanel.Font = new System.Drawing.Font("Tahoma", 8F);
			this.vGridParameterView.Appearance.RowHeaderPanel.ForeColor = System.Drawing.Color.Black;
			this.vGridParameterView.Appearance.RowHeaderPanel.Options.UseBackColor = true;
			this.vGridParameterView.Appearance.RowHeaderPanel.Options.UseBorderColor = true;
			this.vGridParameterView.Appearance.RowHeaderPanel.Options.UseFont = true;
			this.vGridParameterView.Appearance.RowHeaderPanel.Options.UseForeColor = true;
			this.vGridParameterView.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(127)))), ((int)(((byte)(196)))));
			this.vGridParameterView.Appearance.VertLine.Options.UseBackColor = true;
			this.vGridParameterView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.vGridParameterView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vGridParameterView.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
			this.vGridParameterView.Location = new System.Drawing.Point(0, 0);
			this.vGridParameterView.Name = "vGridParameterView";
			this.vGridParameterView.OptionsBehavior.ResizeRowHeaders = false;
			this.vGridParameterView.OptionsBehavior.ResizeRowValues = false;
			this.vGridParameterView.ShowButtonMode = DevExpress.XtraVerticalGrid.ShowButtonModeEnum.ShowAlways;
			this.vGridParameterView.Size = new System.Drawing.Size(518, 576);
			this.vGridParameterView.TabIndex = 0;
			// 
			// ParameterGroupsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.spltCntMain);
			this.Name = "ParameterGroupsControl";
			this.Padding = new System.Windows.Forms.Padding(20, 0, 20, 20);
			this.Size = new System.Drawing.Size(558, 596);
			this.spltCntMain.Panel1.ResumeLayout(false);
			this.spltCntMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vGridParameterView)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion
    }
}
