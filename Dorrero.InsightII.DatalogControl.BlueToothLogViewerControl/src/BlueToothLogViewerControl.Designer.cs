using System.Windows.Forms;
namespace Dorrero.InsightII.DatalogControl.BlueToothLogViewerControl
{
    partial class BlueToothLogViewerControl : Dorrero.InsightII.BaseDataLogControls.DataLogControl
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this._bluetoothLogControl = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this._bluetoothLogControl)).BeginInit();
            this.SuspendLayout();
            // 
            // _bluetoothLogControl
            // 
            this._bluetoothLogControl.AllowUserToAddRows = false;
            this._bluetoothLogControl.AllowUserToDeleteRows = false;
            this._bluetoothLogControl.AllowUserToResizeColumns = false;
            this._bluetoothLogControl.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.LightSkyBlue;
            this._bluetoothLogControl.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this._bluetoothLogControl.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this._bluetoothLogControl.BackgroundColor = System.Drawing.Color.White;
            this._bluetoothLogControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.LightSkyBlue;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._bluetoothLogControl.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this._bluetoothLogControl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._bluetoothLogControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._bluetoothLogControl.EnableHeadersVisualStyles = false;
            this._bluetoothLogControl.Location = new System.Drawing.Point(20, 0);
            this._bluetoothLogControl.MultiSelect = false;
            this._bluetoothLogControl.Name = "_bluetoothLogControl";
            this._bluetoothLogControl.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._bluetoothLogControl.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this._bluetoothLogControl.RowHeadersVisible = false;
            this._bluetoothLogControl.RowHeadersWidth = 15;
            this._bluetoothLogControl.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.White;
            this._bluetoothLogControl.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this._bluetoothLogControl.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._bluetoothLogControl.Size = new System.Drawing.Size(752, 391);
            this._bluetoothLogControl.TabIndex = 8;
            this._bluetoothLogControl.VirtualMode = true;
            // 
            // BlueToothLogViewerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._bluetoothLogControl);
            this.Name = "BlueToothLogViewerControl";
            this.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.Size = new System.Drawing.Size(792, 391);
            ((System.ComponentModel.ISupportInitialize)(this._bluetoothLogControl)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DataGridView _bluetoothLogControl;
    }
}
