/*
 * Shows a header panel: a picture, a bold title, and a block of detail lines. One constructor
 * fills all three from a configuration's device info and keeps the details in step with that
 * info's refresh event. The other shows only a name. The event subscription is dropped when the
 * control leaves its parent.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// The product header above a view: the picture, type, serial number, valve tag and software
    /// version of the configuration's device, or the name of a connected BST.
    /// </summary>
    public class UCActuatorHeaderControl : UserControl
    {
        private readonly PictureBox picProduct = new PictureBox();
        private readonly Label lblDeviceType = new Label();
        private readonly Label lblDeviceDetails = new Label();
        private readonly DeviceInfo _deviceInfo;

        /// <summary>
        /// The name-only constructor runs first and lays out the controls with the device type
        /// description. This body then adds the picture, details and refresh subscription.
        /// </summary>
        public UCActuatorHeaderControl(ConfigurationModel configurationModel)
            : this(configurationModel.GetDeviceInfo().DeviceTypeDesc)
        {
            _deviceInfo = configurationModel.GetDeviceInfo();
            // With no image path, an empty string is passed on, and File.Exists returns false for
            // it, so no picture is loaded.
            string imagePath = string.IsNullOrEmpty(_deviceInfo.ProductImagePath) ? string.Empty : Path.Combine(GlobalConstants.ADF_STORE_PATH, _deviceInfo.ProductImagePath);
            if (File.Exists(imagePath))
            {
                // Loading from an in-memory copy of the bytes keeps the image file itself from
                // staying open while the image is in use.
                picProduct.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(imagePath)));
            }
            ShowDeviceDetails();
            // The serial number and valve tag are live values of the device.
            _deviceInfo.OnDeviceInfoRefreshed += DeviceInfo_OnDeviceInfoRefreshed;
        }

        /// <summary>
        /// Used on its own, this leaves _deviceInfo null, so the picture and details stay empty and
        /// no event is followed.
        /// </summary>
        public UCActuatorHeaderControl(string deviceName)
        {
            Dock = DockStyle.Fill;
            BackColor = Color.White;
            picProduct.SetBounds(5, 5, 100, 100);
            picProduct.SizeMode = PictureBoxSizeMode.Zoom;
            lblDeviceType.SetBounds(115, 10, 400, 25);
            lblDeviceType.Font = new Font("Segoe UI", 12, FontStyle.Bold);
            lblDeviceType.Text = deviceName;
            lblDeviceDetails.SetBounds(115, 40, 400, 60);
            lblDeviceDetails.Font = new Font("Segoe UI", 9);
            Controls.AddRange(new Control[] { picProduct, lblDeviceType, lblDeviceDetails });
        }

        private void ShowDeviceDetails()
        {
            // Gives three lines: the trimmed serial number, the trimmed valve tag, and the version
            // label, a space and the software version. For example, "SN1 ", " V-7" and "2.1" show
            // as SN1, V-7 and "<version label> 2.1".
            lblDeviceDetails.Text = string.Format("{0}{1}{2}{1}{3} {4}", _deviceInfo.SerialNumber.Trim(), Environment.NewLine,
                _deviceInfo.ValveTag.Trim(), CommonAppResources.VERSION, _deviceInfo.DeviceSoftwareVersion);
        }

        private void DeviceInfo_OnDeviceInfoRefreshed(object sender, EventArgs e)
        {
            // The refresh may be raised off the UI thread, so the update is sent through
            // BeginInvoke. Before the handle exists there is nowhere to send it, and the refresh
            // is skipped.
            if (IsHandleCreated)
            {
                BeginInvoke(new Action(ShowDeviceDetails));
            }
        }

        /// <summary>
        /// A header taken off the panel no longer follows the device.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            // A null _deviceInfo means the name-only header, which never subscribed.
            if (Parent == null && _deviceInfo != null)
            {
                _deviceInfo.OnDeviceInfoRefreshed -= DeviceInfo_OnDeviceInfoRefreshed;
            }
            base.OnParentChanged(e);
        }
    }
}
