using System.Windows.Forms;
namespace Dorrero.InsightII.EventLogControls
{
    partial class EventLogHost
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControlEventViews = new System.Windows.Forms.TabControl();
            this.tabPageTimeLine = new System.Windows.Forms.TabPage();
            this.panelTimeLine = new System.Windows.Forms.Panel();
            this.tabPageTraceView = new System.Windows.Forms.TabPage();
            this.panelTraceView = new System.Windows.Forms.Panel();
            this.tabPageListView = new System.Windows.Forms.TabPage();
            this.panelListView = new System.Windows.Forms.Panel();
            this.ztrckMain = new DevExpress.XtraEditors.ZoomTrackBarControl();
            this.txtCurrRecord = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtEventDate = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtEventTime = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.invalidTimestampWarning = new System.Windows.Forms.Label();
            this.tabControlEventViews.SuspendLayout();
            this.tabPageTimeLine.SuspendLayout();
            this.tabPageTraceView.SuspendLayout();
            this.tabPageListView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ztrckMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ztrckMain.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControlEventViews
            // 
            this.tabControlEventViews.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlEventViews.Controls.Add(this.tabPageTimeLine);
            this.tabControlEventViews.Controls.Add(this.tabPageTraceView);
            this.tabControlEventViews.Controls.Add(this.tabPageListView);
            this.tabControlEventViews.Location = new System.Drawing.Point(10, 98);
            this.tabControlEventViews.Name = "tabControlEventViews";
            this.tabControlEventViews.SelectedIndex = 0;
            this.tabControlEventViews.Size = new System.Drawing.Size(773, 290);
            this.tabControlEventViews.TabIndex = 0;
            // 
            // tabPageTimeLine
            // 
            this.tabPageTimeLine.Controls.Add(this.panelTimeLine);
            this.tabPageTimeLine.Location = new System.Drawing.Point(4, 22);
            this.tabPageTimeLine.Name = "tabPageTimeLine";
            this.tabPageTimeLine.Size = new System.Drawing.Size(765, 264);
            this.tabPageTimeLine.TabIndex = 2;
            this.tabPageTimeLine.Text = "Time Line";
            this.tabPageTimeLine.UseVisualStyleBackColor = true;
            // 
            // panelTimeLine
            // 
            this.panelTimeLine.AutoScroll = true;
            this.panelTimeLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTimeLine.Location = new System.Drawing.Point(0, 0);
            this.panelTimeLine.Name = "panelTimeLine";
            this.panelTimeLine.Size = new System.Drawing.Size(765, 264);
            this.panelTimeLine.TabIndex = 0;
            // 
            // tabPageTraceView
            // 
            this.tabPageTraceView.Controls.Add(this.panelTraceView);
            this.tabPageTraceView.Location = new System.Drawing.Point(4, 22);
            this.tabPageTraceView.Name = "tabPageTraceView";
            this.tabPageTraceView.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTraceView.Size = new System.Drawing.Size(765, 264);
            this.tabPageTraceView.TabIndex = 1;
            this.tabPageTraceView.Text = "Trace View";
            this.tabPageTraceView.UseVisualStyleBackColor = true;
            // 
            // panelTraceView
            // 
            this.panelTraceView.AutoScroll = true;
            this.panelTraceView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTraceView.Location = new System.Drawing.Point(3, 3);
            this.panelTraceView.Name = "panelTraceView";
            this.panelTraceView.Size = new System.Drawing.Size(759, 258);
            this.panelTraceView.TabIndex = 0;
            // 
            // tabPageListView
            // 
            this.tabPageListView.Controls.Add(this.panelListView);
            this.tabPageListView.Location = new System.Drawing.Point(4, 22);
            this.tabPageListView.Name = "tabPageListView";
            this.tabPageListView.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageListView.Size = new System.Drawing.Size(765, 264);
            this.tabPageListView.TabIndex = 0;
            this.tabPageListView.Text = "List View";
            this.tabPageListView.UseVisualStyleBackColor = true;
            // 
            // panelListView
            // 
            this.panelListView.AutoScroll = true;
            this.panelListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelListView.Location = new System.Drawing.Point(3, 3);
            this.panelListView.Name = "panelListView";
            this.panelListView.Size = new System.Drawing.Size(759, 258);
            this.panelListView.TabIndex = 0;
            // 
            // ztrckMain
            // 
            this.ztrckMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ztrckMain.EditValue = null;
            this.ztrckMain.Location = new System.Drawing.Point(13, 41);
            this.ztrckMain.Name = "ztrckMain";
            this.ztrckMain.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.ztrckMain.Properties.ScrollThumbStyle = DevExpress.XtraEditors.Repository.ScrollThumbStyle.ArrowDownRight;
            this.ztrckMain.Size = new System.Drawing.Size(765, 23);
            this.ztrckMain.TabIndex = 1;
            this.ztrckMain.EditValueChanged += new System.EventHandler(this.ZoomTrackBar_EditValueChanged);
            // 
            // txtCurrRecord
            // 
            this.txtCurrRecord.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtCurrRecord.BackColor = System.Drawing.SystemColors.Window;
            this.txtCurrRecord.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtCurrRecord.Enabled = false;
            this.txtCurrRecord.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCurrRecord.Location = new System.Drawing.Point(147, 0);
            this.txtCurrRecord.Name = "txtCurrRecord";
            this.txtCurrRecord.ReadOnly = true;
            this.txtCurrRecord.Size = new System.Drawing.Size(129, 20);
            this.txtCurrRecord.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(64, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Current Record";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(294, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Event Date";
            // 
            // txtEventDate
            // 
            this.txtEventDate.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtEventDate.BackColor = System.Drawing.SystemColors.Window;
            this.txtEventDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEventDate.Location = new System.Drawing.Point(357, 0);
            this.txtEventDate.Name = "txtEventDate";
            this.txtEventDate.ReadOnly = true;
            this.txtEventDate.Size = new System.Drawing.Size(147, 20);
            this.txtEventDate.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(534, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(61, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Event Time";
            // 
            // txtEventTime
            // 
            this.txtEventTime.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtEventTime.BackColor = System.Drawing.SystemColors.Window;
            this.txtEventTime.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEventTime.Location = new System.Drawing.Point(598, 0);
            this.txtEventTime.Name = "txtEventTime";
            this.txtEventTime.ReadOnly = true;
            this.txtEventTime.Size = new System.Drawing.Size(131, 20);
            this.txtEventTime.TabIndex = 7;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(14, 13);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(44, 20);
            this.button1.TabIndex = 8;
            this.button1.Text = "Print";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // invalidTimestampWarning
            // 
            this.invalidTimestampWarning.AutoSize = true;
            this.invalidTimestampWarning.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.invalidTimestampWarning.ForeColor = System.Drawing.Color.Red;
            this.invalidTimestampWarning.Location = new System.Drawing.Point(400, 29);
            this.invalidTimestampWarning.Name = "invalidTimestampWarning";
            this.invalidTimestampWarning.Size = new System.Drawing.Size(41, 13);
            this.invalidTimestampWarning.TabIndex = 9;
            this.invalidTimestampWarning.Text = "label4";
            // 
            // EventLogHost
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.invalidTimestampWarning);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.txtEventTime);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtEventDate);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtCurrRecord);
            this.Controls.Add(this.ztrckMain);
            this.Controls.Add(this.tabControlEventViews);
            this.Name = "EventLogHost";
            this.Size = new System.Drawing.Size(792, 391);
            this.tabControlEventViews.ResumeLayout(false);
            this.tabPageTimeLine.ResumeLayout(false);
            this.tabPageTraceView.ResumeLayout(false);
            this.tabPageListView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ztrckMain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ztrckMain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TabControl tabControlEventViews;
        private TabPage tabPageListView;
        private TabPage tabPageTraceView;
        private TabPage tabPageTimeLine;
        private DevExpress.XtraEditors.ZoomTrackBarControl ztrckMain;
        private TextBox txtCurrRecord;
        private Label label1;
        private Label label2;
        private TextBox txtEventDate;
        private Label label3;
        private TextBox txtEventTime;
        private Panel panelListView;
        private Panel panelTraceView;
        private Panel panelTimeLine;
        private Button button1;
        private Label invalidTimestampWarning;
    }
}
