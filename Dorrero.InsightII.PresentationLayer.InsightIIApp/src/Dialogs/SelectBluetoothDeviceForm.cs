using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Picks one of the named Bluetooth devices; SelectedDevice holds its name after OK.
    /// </summary>
    public class SelectBluetoothDeviceForm : PlainDialog
    {
        private readonly ListBox _devices = new ListBox { Name = "lstDevices", Height = 120 };

        public SelectBluetoothDeviceForm(List<string> devices)
            : base(CommonAppResources.WARNING_TO_SELECT_DEVICE)
        {
            SelectedDevice = string.Empty;
            _devices.Items.AddRange(devices.ToArray());
            AddRow(null, _devices);
            AddButtons(OK_Click);
        }

        /// <summary>
        /// The name of the device chosen, or string.Empty.
        /// </summary>
        public string SelectedDevice { get; private set; }

        private void OK_Click(object sender, EventArgs e)
        {
            if (_devices.SelectedItem == null)
            {
                Warn(CommonAppResources.WARNING_TO_SELECT_DEVICE);
                return;
            }
            SelectedDevice = (string)_devices.SelectedItem;
            this.DialogResult = DialogResult.OK;
        }
    }
}
