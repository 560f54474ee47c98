/*
 * Shows an interrupter object in a fixed tool window. A vertical bar panel draws the object, and
 * two hatched labels docked at the bottom report its opening and closing speed. The DrawObject
 * setter forwards the object to the bar panel, and each paint of the form recalculates the speed
 * and writes it into both labels through resource format strings. Assigning DrawObject does not
 * itself repaint, so the labels change on the next form paint.
 */
using Dorrero.InsightII.UIBuilder.ExtraDisplayObjects;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RC = Dorrero.Resources.CommonAppResources;

namespace Dorrero.InsightII.UIBuilder.Controls
{
    internal class InterrupterForm : Form
    {
        private InterrupterObject _interrupterObject;

        private System.ComponentModel.IContainer components;
        private HatchedLabel hatchedLabelOpening;
        private HatchedLabel hatchedLabelClosing;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private VBarPanel vBarPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;

        public InterrupterForm()
        {
            InitializeComponent();
        }

        public InterrupterForm(InterrupterObject interrupterObject)
        {
            InitializeComponent();
            DrawObject = interrupterObject;

            vBarPanel1.DrawObject = interrupterObject;
        }


        public InterrupterObject DrawObject
        {
            get { return _interrupterObject; }
            set
            {
                _interrupterObject = value;
                vBarPanel1.DrawObject = value;
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // With no object assigned, the labels keep the placeholder text set in
            // InitializeComponent.
            if (_interrupterObject != null)
            {
                // One speed value feeds both labels; only the format strings differ.
                double speed= _interrupterObject.CalculateSpeed();

                this.hatchedLabelOpening.Text = String.Format(RC.UI_BLDR_OPENING_SPEED, speed);
                this.hatchedLabelClosing.Text = String.Format(RC.UI_BLDR_CLOSING_SPEED, speed);
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InterrupterForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.vBarPanel1 = new VBarPanel();
            this.hatchedLabelClosing = new HatchedLabel();
            this.hatchedLabelOpening = new HatchedLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(58, 37);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(15, 185);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(162, 37);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(15, 185);
            this.pictureBox2.TabIndex = 3;
            this.pictureBox2.TabStop = false;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Aqua;
            this.label1.Location = new System.Drawing.Point(0, 278);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 19);
            this.label1.TabIndex = 5;
            this.label1.Text = "Key :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 115);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 35);
            this.label2.TabIndex = 6;
            this.label2.Text = "Valve Closing";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(189, 117);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 30);
            this.label3.TabIndex = 7;
            this.label3.Text = "Valve Opening";
            // 
            // vBarPanel1
            // 
            this.vBarPanel1.DrawObject = null;
            this.vBarPanel1.Location = new System.Drawing.Point(87, 7);
            this.vBarPanel1.Name = "vBarPanel1";
            this.vBarPanel1.Size = new System.Drawing.Size(66, 287);
            this.vBarPanel1.TabIndex = 4;
            // 
            // hatchedLabelClosing
            // 
            this.hatchedLabelClosing.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hatchedLabelClosing.ForeColor = System.Drawing.Color.White;
            this.hatchedLabelClosing.HatchColor = System.Drawing.Color.Green;
            this.hatchedLabelClosing.Location = new System.Drawing.Point(0, 297);
            this.hatchedLabelClosing.Name = "hatchedLabelClosing";
            this.hatchedLabelClosing.Size = new System.Drawing.Size(241, 23);
            this.hatchedLabelClosing.TabIndex = 1;
            this.hatchedLabelClosing.Text = "Closing - 35.6% Rated Speed";
            this.hatchedLabelClosing.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // hatchedLabelOpening
            // 
            this.hatchedLabelOpening.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hatchedLabelOpening.ForeColor = System.Drawing.Color.White;
            this.hatchedLabelOpening.HatchColor = System.Drawing.Color.Red;
            this.hatchedLabelOpening.Location = new System.Drawing.Point(0, 320);
            this.hatchedLabelOpening.Name = "hatchedLabelOpening";
            this.hatchedLabelOpening.Size = new System.Drawing.Size(241, 23);
            this.hatchedLabelOpening.TabIndex = 0;
            this.hatchedLabelOpening.Text = "Opening - 35.6% Rated Speed";
            this.hatchedLabelOpening.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // InterrupterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(241, 343);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.vBarPanel1);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.hatchedLabelClosing);
            this.Controls.Add(this.hatchedLabelOpening);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "InterrupterForm";
            this.ShowInTaskbar = false;
            this.Text = "Interrupter Timer";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
