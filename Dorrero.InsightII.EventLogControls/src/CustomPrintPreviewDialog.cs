/*
 * Shows a print preview with an added page-settings button at the front of its tool strip. If the
 * dialog has no tool strip, one is created for the button. Clicking the button opens a
 * PageSetupDialog filled from the last accepted settings, or from the document's own settings if
 * none were accepted yet. On OK, the result is cloned into static fields, applied to the current
 * document and the preview is redrawn. Each new dialog applies those static settings in its
 * constructor, so one choice carries over to every later preview in the process.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.EventLogControls
{
    public class CustomPrintPreviewDialog : PrintPreviewDialog
    {
        private ToolStripButton _customLayoutButton;

        /// <summary>
        /// Static, so they are shared by all instances; both stay null until a page setup is first
        /// accepted and are then set together.
        /// </summary>
        private static System.Drawing.Printing.PageSettings _preConfiguredPageSettings;
        private static System.Drawing.Printing.PrinterSettings _preConfiguredPrinterSettings;

        private System.ComponentModel.IContainer components;

        public CustomPrintPreviewDialog(System.Drawing.Printing.PrintDocument printDocument)
        {
            this.Document = printDocument;
            this.UseAntiAlias = true;

            if (_preConfiguredPageSettings != null)
            {
                Document.DefaultPageSettings = _preConfiguredPageSettings;
                Document.PrinterSettings = _preConfiguredPrinterSettings;
            }

            //add our customized layout button and hook its event handler; a dialog without a tool
            //strip of its own (Mono's has a tool bar) gets one for it
            ToolStrip ts = this.Controls.OfType<ToolStrip>().FirstOrDefault();
            if (ts == null)
            {
                ts = new ToolStrip();
                this.Controls.Add(ts);
            }
            _customLayoutButton = new ToolStripButton();
            _customLayoutButton.ToolTipText = Dorrero.Resources.CommonAppResources.PAGE_SETTINGS_STR;
            _customLayoutButton.Image = Properties.Resources.page_settings;
            _customLayoutButton.Click += new EventHandler(CustomLayoutButton_Click);
            // Index 0 places the button first.
            ts.Items.Insert(0, _customLayoutButton);
            
            InitializeComponent();
        }
        /// <summary>
        /// Any exception while setting up the page is logged and swallowed, so the preview stays
        /// open.
        /// </summary>
        private void CustomLayoutButton_Click(object sender, EventArgs e)
        {
            try
            {
                PageSetupDialog psd = new PageSetupDialog();

                if (_preConfiguredPageSettings == null)
                {
                    psd.PageSettings = Document.DefaultPageSettings;
                    psd.PrinterSettings = Document.PrinterSettings;
                }
                else
                {
                    psd.PageSettings = _preConfiguredPageSettings;
                    psd.PrinterSettings = _preConfiguredPrinterSettings;
                }

                if (psd.ShowDialog() == DialogResult.OK)
                {
                    // Clones are stored so the shared settings are separate objects from the ones
                    // the setup dialog edited.
                    _preConfiguredPageSettings = psd.PageSettings.Clone() as System.Drawing.Printing.PageSettings;
                    _preConfiguredPrinterSettings = psd.PrinterSettings.Clone() as System.Drawing.Printing.PrinterSettings;

                    Document.DefaultPageSettings = _preConfiguredPageSettings;
                    Document.PrinterSettings = _preConfiguredPrinterSettings;
                    // Without this the preview keeps showing pages laid out with the old paper and
                    // margins.
                    PrintPreviewControl.InvalidatePreview();
                }
            }
            catch (Exception ex)
            {
                LogWriter.Write(LogWriter.Level.ERROR, "Unknown error while printing event log view.");
                LogWriter.Write(ex);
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CustomPrintPreviewDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(754, 523);
            this.Name = "CustomPrintPreviewDialog";
            this.Text = "CustomPrintPreviewDialog";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
