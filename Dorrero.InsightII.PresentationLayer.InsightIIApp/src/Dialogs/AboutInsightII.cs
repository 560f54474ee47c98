using System;
using System.Windows.Forms;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// The about box: the product name and version of the running program.
    /// </summary>
    public class AboutInsightII : PlainDialog
    {
        public AboutInsightII()
            : base(CommonAppResources.ABOUT_US_TITLE)
        {
            AddRow(null, new Label { Name = "lblProduct", Text = Application.ProductName });
            AddRow(null, new Label { Name = "lblVersion", Text = CommonAppResources.VERSION + " " + Application.ProductVersion });
            AddButtons((sender, e) => this.DialogResult = DialogResult.OK, false);
        }
    }
}
