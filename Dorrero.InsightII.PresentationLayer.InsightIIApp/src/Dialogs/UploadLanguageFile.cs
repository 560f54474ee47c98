using System;
using System.IO;
using System.Windows.Forms;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Chooses a language file and the actuator's language slot to put it in. The slots are listed
    /// main slots first, then auxiliary slots; usLanguageSlot is the file object of the chosen slot,
    /// which the caller writes the file to: the slots' objects follow the language file object
    /// LANGUAGE_FILE_OBJECT_ID in that order, at even ids (main slot 1 = 0x0170, 2 = 0x0172, ...).
    /// </summary>
    public class UploadLanguageFile : PlainDialog
    {
        private readonly ComboBox _slot = new ComboBox { Name = "cmbSlot", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _file;

        private const ushort LANGUAGE_FILE_OBJECT_ID = 0x0170;

        public UploadLanguageFile(ushort mainSlots, ushort auxSlots)
            : base("Upload Language File")
        {
            FilePath = string.Empty;
            for (int slot = 1; slot <= mainSlots; slot++)
            {
                _slot.Items.Add(CommonAppResources.LANGUAGE_FILE_SLOT + " " + slot);
            }
            for (int slot = 1; slot <= auxSlots; slot++)
            {
                _slot.Items.Add(CommonAppResources.AUXILIARY_LANGUAGE_SLOT + " " + slot);
            }
            if (_slot.Items.Count > 0)
            {
                _slot.SelectedIndex = 0;
            }

            AddRow("Slot", _slot);
            _file = AddBrowseRow("Language file", "txtFile", Browse_Click);
            AddButtons(OK_Click);
        }

        /// <summary>
        /// The file object of the slot chosen.
        /// </summary>
        public ushort usLanguageSlot { get; private set; }

        /// <summary>
        /// The language file chosen.
        /// </summary>
        public string FilePath { get; private set; }

        private void Browse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Language file (*.lan;*.lng)|*.lan;*.lng|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _file.Text = dialog.FileName;
                }
            }
        }

        private void OK_Click(object sender, EventArgs e)
        {
            if (_slot.SelectedIndex < 0 || !File.Exists(_file.Text.Trim()))
            {
                Warn(CommonAppResources.INVALID_LNG_FILE_SPECIFIED);
                return;
            }
            usLanguageSlot = (ushort)(LANGUAGE_FILE_OBJECT_ID + 2 * _slot.SelectedIndex);
            FilePath = _file.Text.Trim();
            this.DialogResult = DialogResult.OK;
        }
    }
}
