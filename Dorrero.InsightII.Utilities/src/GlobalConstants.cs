using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.Utilities
{
    /// <summary>
    /// Values shared by every part: the grid colour scheme, the login and unit-system state of the
    /// running application, protocol ids and the program's folders.
    /// </summary>
    public static class GlobalConstants
    {
        #region Appearance

        public static readonly Color CAT_BACKCOLOR = Color.FromArgb(169, 196, 235);
        public static readonly Color CAT_BACKCOLOR2 = Color.FromArgb(193, 216, 247);
        public static readonly Color CAT_BORDERCOLOR = Color.FromArgb(101, 147, 207);
        public static readonly Color CAT_FORECOLOR = Color.Black;
        public static readonly Color CAT_EXPAND_BTN_BACKCOLOR = Color.FromArgb(193, 216, 247);
        public static readonly Color CAT_EXPAND_BTN_BORDERCOLOR = Color.FromArgb(101, 147, 207);
        public static readonly Color CAT_EXPAND_BTN_FORECOLOR = Color.Black;
        public static readonly Color EMPTY_BACKCOLOR = Color.White;
        public static readonly Color EXPAND_BTN_BACKCOLOR = Color.FromArgb(233, 240, 250);
        public static readonly Color EXPAND_BTN_BORDERCOLOR = Color.FromArgb(101, 147, 207);
        public static readonly Color EXPAND_BTN_FORECOLOR = Color.Black;
        public static readonly Color FOCUSED_CELL_BACKCOLOR = Color.FromArgb(255, 231, 162);
        public static readonly Color FOCUSED_CELL_FORECOLOR = Color.Black;
        public static readonly Color FOCUSED_RECORD_BACKCOLOR = Color.FromArgb(255, 231, 162);
        public static readonly Color FOCUSED_ROW_BACKCOLOR = Color.FromArgb(51, 153, 255);
        public static readonly Color FOCUSED_ROW_FORECOLOR = Color.White;
        public static readonly Color HIDE_SELECTION_ROW_BACKCOLOR = Color.FromArgb(214, 228, 247);
        public static readonly Color HIDE_SELECTION_ROW_FORECOLOR = Color.Black;
        public static readonly Color HORZLINE_BACKCOLOR = Color.FromArgb(211, 211, 211);
        public static readonly Color VERTLINE_BACKCOLOR = Color.FromArgb(211, 211, 211);
        public static readonly Color READONLY_RECORD_VALUE_FORECOLOR = Color.Gray;
        public static readonly Color READONLY_ROW_FORECOLOR = Color.Gray;
        public static readonly Color RECORD_VALUE_BACKCOLOR = Color.White;
        public static readonly Color RECORD_VALUE_FORECOLOR = Color.Black;
        public static readonly Color ROW_HEADER_PANEL_BACKCOLOR = Color.FromArgb(233, 240, 250);
        public static readonly Color ROW_HEADER_PANEL_BORDERCOLOR = Color.FromArgb(101, 147, 207);
        public static readonly Color ROW_HEADER_PANEL_FORECOLOR = Color.Black;

        public static readonly Font CAT_FONT = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Bold);
        public static readonly Font FOCUSED_ROW_FONT = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);
        public static readonly Font HIDE_SELECTION_ROW_FONT = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);
        public static readonly Font ROW_HEADER_PANEL_FONT = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);

        #endregion

        #region Application state

        /// <summary>
        /// Level of the user logged in to the application; set by the application login.
        /// </summary>
        public static LoginLevel CURRENT_USER_LOGIN_LEVEL = LoginLevel.Viewer;

        /// <summary>
        /// Level at which the connected actuator was logged in to.
        /// </summary>
        public static LoginLevel CURRENT_ACTUATOR_LOGIN_LEVEL = LoginLevel.Viewer;

        public static UnitSystem CURRENT_APPLICATION_UNIT_SYSTEM = UnitSystem.Metric;

        #endregion

        #region Protocol

        /// <summary>
        /// Identifies this program in file and object transfers; the device echoes it in its reply.
        /// </summary>
        public static readonly byte[] REQUESTER_ID = { 0x00, 0x01 };

        /// <summary>
        /// The actuator's main-board object (asset 0x07FC): asset list at index 0x11, boot code.
        /// </summary>
        public static readonly byte[] ACTUATOR_CONNECTION_OBJECT_ID = { 0x07, 0xFC };

        /// <summary>
        /// The Bluetooth connection (login) object: heartbeat at index 0, passwords at 0x09/0x0A.
        /// </summary>
        public static readonly byte[] BT_CONNECTION_OBJECT_ID = { 0x07, 0xA4 };

        /// <summary>
        /// Added to a BST's asset id (0x0700) to give the object id of its firmware file (0x07F0).
        /// </summary>
        public const int BST_FIRMWARE_FILE_OFFSET = 0xF0;

        #endregion

        #region Other

        /// <summary>
        /// The installed ADF store: the folder "ADFStore" beside the program's assemblies.
        /// </summary>
        public static readonly string ADF_STORE_PATH = Path.Combine(
            Path.GetDirectoryName(new Uri(typeof(GlobalConstants).Assembly.CodeBase).LocalPath), "ADFStore");

        /// <summary>
        /// Password of the zip packages that install ADF files into the store.
        /// </summary>
        public const string ADF_STORE_ZIP_PASSWORD = "InsightII-ADF";

        /// <summary>
        /// Resource key of the entry that stands for the engineer levels in the actuator login list.
        /// </summary>
        public const string ENGINEER = "Engineer";

        /// <summary>
        /// Most devices remembered in the actuator login history.
        /// </summary>
        public const int MaxHistoryDevice = 50;

        public static readonly CultureInfo FORMAT_PROVIDER_EN_US = new CultureInfo("en-US");

        /// <summary>
        /// The folder <paramref name="subFolder"/> of the program's per-user data folder, created
        /// when missing; the path has no trailing separator.
        /// </summary>
        public static string GetFileCreationDirectory(string subFolder)
        {
            string directory = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dorrero", "InsightII", subFolder);
            Directory.CreateDirectory(directory);
            return directory;
        }

        #endregion
    }
}
