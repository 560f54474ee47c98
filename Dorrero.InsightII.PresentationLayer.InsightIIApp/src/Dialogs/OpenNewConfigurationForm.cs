using System;
using System.IO;
using System.Windows.Forms;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Creates a new offline configuration: the user picks one of the installed actuator definitions
    /// (ADFs), a file name and a folder; the definition's configuration is made by
    /// UIControllerSingleton.CreateConfigurations and written to the folder as an ICF file. Closes
    /// with OK, ConfigurationPath naming that file and IsAdfFile set, as it was made from an ADF and
    /// the caller packs it into an IDF file beside it.
    /// </summary>
    public class OpenNewConfigurationForm : PlainDialog
    {
        private readonly ComboBox _definition = new ComboBox { Name = "cmbDefinition", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _fileName = new TextBox { Name = "txtFileName" };
        private readonly TextBox _location;

        public OpenNewConfigurationForm()
            : base(CommonAppResources.OPEN_NEW_CONFIGURATION_TITLE)
        {
            ConfigurationPath = string.Empty;
            foreach (ADFMetaData adf in UIControllerSingleton.Instance.GetAvailableActuatorTypes())
            {
                _definition.Items.Add(new Definition(adf));
            }

            AddRow("Actuator type", _definition);
            AddRow("File name", _fileName);
            _location = AddBrowseRow("Location", "txtLocation", Browse_Click);
            _location.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            AddButtons(OK_Click);
        }

        /// <summary>
        /// The configuration file made, or string.Empty.
        /// </summary>
        public string ConfigurationPath { get; private set; }

        /// <summary>
        /// Whether ConfigurationPath was made from an actuator definition (ADF).
        /// </summary>
        public bool IsAdfFile { get; private set; }

        private void Browse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = _location.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _location.Text = dialog.SelectedPath;
                }
            }
        }

        private void OK_Click(object sender, EventArgs e)
        {
            string name = _fileName.Text.Trim();
            if (_definition.SelectedItem == null)
            {
                Warn(CommonAppResources.WARNING_SELECT_ACTUATOR_TYPE);
                return;
            }
            if (name.Length == 0)
            {
                Warn(CommonAppResources.WARNING_SPECIFY_FILE_NAME);
                return;
            }
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(this, CommonAppResources.WARNING_INVALID_CONFIG_FILE_NAME, CommonAppResources.WARNING_INVALID_CONFIG_FILE_NAME_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!Directory.Exists(_location.Text.Trim()))
            {
                Warn(CommonAppResources.WARNING_SPECIFY_FILE_LOCATION);
                return;
            }

            string path = Path.Combine(_location.Text.Trim(), name + CommonAppResources.ACF_FILE_EXTENSION);
            try
            {
                ConfigurationHierarchy configuration = UIControllerSingleton.Instance.CreateConfigurations(((Definition)_definition.SelectedItem).Adf, name);
                UIControllerSingleton.Instance.SaveAsConfiguration(path, configuration);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                MessageBox.Show(this, string.Format(CommonAppResources.CONFIG_CREATION_FAILED, ex.Message), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            ConfigurationPath = path;
            IsAdfFile = true;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// An installed definition as the list shows it: its actuator sub type and software version.
        /// </summary>
        private sealed class Definition
        {
            public Definition(ADFMetaData adf)
            {
                Adf = adf;
            }

            public ADFMetaData Adf { get; private set; }

            public override string ToString()
            {
                return string.Format("{0} ({1})", Adf.ActuatorSubType, Adf.SoftwareVersion);
            }
        }
    }
}
