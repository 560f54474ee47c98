using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// The common frame of the program's small dialogs: a fixed dialog whose rows (a label and a
    /// control) stack from the top, closed by OK and Cancel at the bottom. OK runs the dialog's own
    /// handler, which sets DialogResult when the dialog may close; Cancel closes with Cancel.
    /// </summary>
    public class PlainDialog : Form
    {
        private const int Gap = 12;
        private const int LabelWidth = 150;
        private const int ControlWidth = 260;

        private int _top = Gap;

        protected readonly Button OkButton = new Button { Text = "OK", Name = "btnOK" };
        protected readonly Button CloseButton = new Button { Text = "Cancel", Name = "btnCancel", DialogResult = DialogResult.Cancel };

        protected PlainDialog(string title)
        {
            this.Text = title;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Adds a row: the label (none when null) on the left and the control beside it, or across
        /// the dialog when there is no label.
        /// </summary>
        protected T AddRow<T>(string label, T control) where T : Control
        {
            int left = Gap;
            if (label != null)
            {
                this.Controls.Add(new Label { Text = label, Location = new Point(Gap, _top + 3), Size = new Size(LabelWidth - 6, 20) });
                left += LabelWidth;
            }
            control.Location = new Point(left, _top);
            control.Width = Gap + LabelWidth + ControlWidth - left;
            this.Controls.Add(control);
            _top += control.Height + 8;
            return control;
        }

        /// <summary>
        /// Adds a row with a text box for a path and a "..." button that runs <paramref name="browse"/>.
        /// </summary>
        protected TextBox AddBrowseRow(string label, string name, EventHandler browse)
        {
            TextBox textBox = AddRow(label, new TextBox { Name = name });
            textBox.Width -= 36;
            Button button = new Button { Text = "...", Size = new Size(30, 23), Location = new Point(textBox.Right + 6, textBox.Top - 1) };
            button.Click += browse;
            this.Controls.Add(button);
            return textBox;
        }

        /// <summary>
        /// Adds OK (running <paramref name="onOk"/>) and, unless <paramref name="withCancel"/> is
        /// false, Cancel, and sizes the dialog to its rows.
        /// </summary>
        protected void AddButtons(EventHandler onOk, bool withCancel = true)
        {
            int right = 2 * Gap + LabelWidth + ControlWidth;
            CloseButton.Location = new Point(right - Gap - CloseButton.Width, _top + 4);
            OkButton.Location = new Point((withCancel ? CloseButton.Left - 6 : right - Gap) - OkButton.Width, _top + 4);
            OkButton.Click += onOk;
            this.Controls.Add(OkButton);
            this.AcceptButton = OkButton;
            if (withCancel)
            {
                this.Controls.Add(CloseButton);
                this.CancelButton = CloseButton;
            }
            this.ClientSize = new Size(right, OkButton.Bottom + Gap);
        }

        /// <summary>
        /// Shows a warning with the dialog's title; the dialog stays open.
        /// </summary>
        protected void Warn(string message)
        {
            MessageBox.Show(this, message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
