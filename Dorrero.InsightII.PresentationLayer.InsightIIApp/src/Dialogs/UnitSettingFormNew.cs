using System;
using System.Windows.Forms;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Chooses the unit system the program shows values in: on OK it sets
    /// GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM, which the configuration models read when the
    /// caller toggles them.
    /// </summary>
    public class UnitSettingFormNew : PlainDialog
    {
        private readonly RadioButton _metric = new RadioButton { Name = "rbMetric", Text = "Metric" };
        private readonly RadioButton _imperial = new RadioButton { Name = "rbImperial", Text = "Imperial" };

        public UnitSettingFormNew()
            : base(AppResources.UNIT_SETTING_FORM_TITLE)
        {
            AddRow(null, _metric);
            AddRow(null, _imperial);
            _metric.Checked = GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM == UnitSystem.Metric;
            _imperial.Checked = !_metric.Checked;
            AddButtons(OK_Click);
        }

        private void OK_Click(object sender, EventArgs e)
        {
            GlobalConstants.CURRENT_APPLICATION_UNIT_SYSTEM = _imperial.Checked ? UnitSystem.Imperial : UnitSystem.Metric;
            this.DialogResult = DialogResult.OK;
        }
    }
}
