using System;
using System.Windows.Forms;
using Dorrero.InsightII.Interfaces;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Chooses what an upload to an actuator carries: the configuration alone, or the configuration
    /// with its calibration, which needs the service engineer level or above.
    /// UploadConfigDataOption holds the choice after OK.
    /// </summary>
    public class UploadConfigurationOptionForm : PlainDialog
    {
        private readonly RadioButton _configuration = new RadioButton { Name = "rbConfiguration", Text = "Configuration", Checked = true };
        private readonly RadioButton _both = new RadioButton { Name = "rbBoth", Text = "Configuration and calibration" };

        public UploadConfigurationOptionForm(LoginLevel loginLevel)
            : base(CommonAppResources.UPLOAD_CONFIG_TITLE)
        {
            UploadConfigDataOption = UploadConfigurationDataOption.None;
            _both.Enabled = loginLevel >= LoginLevel.ServiceEngineer;
            AddRow(null, _configuration);
            AddRow(null, _both);
            AddButtons(OK_Click);
        }

        /// <summary>
        /// The data to upload; None until OK.
        /// </summary>
        public UploadConfigurationDataOption UploadConfigDataOption { get; private set; }

        private void OK_Click(object sender, EventArgs e)
        {
            UploadConfigDataOption = _both.Checked ? UploadConfigurationDataOption.Both : UploadConfigurationDataOption.ConfigurationOnly;
            this.DialogResult = DialogResult.OK;
        }
    }
}
