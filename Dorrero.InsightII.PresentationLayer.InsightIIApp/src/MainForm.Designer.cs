using System.Drawing;
using System.Windows.Forms;
using Dorrero.InsightII.Resources;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    partial class MainForm
    {
        /// <summary>
        /// Creates the menus, the toolbar, the tree, the view panels and the status bar, and wires
        /// their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            // Offline head nodes, files and firmwares
            this.offlineRootMenu = NewContextMenu(
                NewMenuItem(CommonAppResources.MENU_NEW_CONFIGURATION, this.NewConfigContextMenu_Click),
                NewMenuItem(CommonAppResources.MENU_OPEN_CONFIGURATION, this.OpenConfigContextMenu_Click),
                NewMenuItem(CommonAppResources.MENU_REMOVE_ALL, this.RemoveToolStripMenuItem_Click));
            this.offlineActuatorsMenu = NewContextMenu(NewMenuItem(CommonAppResources.MENU_NEW_CONFIGURATION, this.newConfigContextMenu_Click_1));
            this.openFirmwareContextMenu = NewMenuItem(CommonAppResources.OPEN_FIRMWARE_TITLE, this.OpenFirmwareContextMenu_Click);
            this.offlineFirmwaresMenu = NewContextMenu(this.openFirmwareContextMenu);
            this.uploadConfigurationContextMenu = NewMenuItem(CommonAppResources.UPLOAD_CONFIG_TITLE, this.UploadConfigurationContextMenu_Click);
            this.offlineConfigMenu = NewContextMenu(
                NewMenuItem(CommonAppResources.MENU_NEW_CONFIGURATION, this.newConfigContextMenu_Click_2),
                this.uploadConfigurationContextMenu,
                NewMenuItem(CommonAppResources.EXPORT_CONFIGURATION_TITLE, this.ExportConfigurationContextMenu_Click),
                NewMenuItem(CommonAppResources.EXPORT_CONFIGURATION_DATALOG_TITLE, this.ExportConfigurationAndDataLogsContextMenu_Click),
                NewMenuItem(CommonAppResources.MENU_REMOVE_FROM_LIST, this.RemoveFromListContextMenu_Click));
            this.uploadFirmwareContextMenu = NewMenuItem(CommonAppResources.UPLOAD_FIRMWARE_TITLE, this.UploadFirmwareContextMenu_Click);
            this.offlineFirmwareMenu = NewContextMenu(
                this.uploadFirmwareContextMenu,
                NewMenuItem(CommonAppResources.MENU_REMOVE_FROM_LIST, this.removeFromListToolStripMenuItem_Click));

            // Views and data loggers
            this.configPrintMenu = NewContextMenu(
                NewMenuItem(CommonAppResources.MENU_PRINT, this.PrintConfigContextMenu_Click),
                NewMenuItem(CommonAppResources.EXPORT_CONFIGURATION_TITLE, this.ExportConfigContextMenu_Click),
                NewMenuItem(CommonAppResources.EXPORT_CONFIGURATION_DATALOG_TITLE, this.ExportConfigLogsContextMenu_Click));
            this.eventLogExport = NewContextMenu(
                NewMenuItem(CommonAppResources.EXPORT_EVENTLOG_TITLE, this.exportDataToolStripMenuItem_Click),
                NewMenuItem(CommonAppResources.MENU_PRINT, this.PrintConfigContextMenu_Click));
            this.contextMenuStripReload = NewContextMenu(NewMenuItem(CommonAppResources.MENU_RELOAD_DATA_LOGGERS, this.ReloadDataLoggersAssetLevelToolStripMenuItem_Click));

            // Files and missions stored on a BST
            this.RetrieveFileDataStripMenuItem = NewMenuItem(CommonAppResources.MENU_RETRIEVE_FILE, this.RetrieveFileDataStripMenuItem_Click);
            this.bstSaveAsToolStripItem = NewMenuItem(CommonAppResources.MENU_SAVE_AS, this.SaveAsContextMenu_Click);
            this.bstExportStripMenuItem9 = NewMenuItem(CommonAppResources.EXPORT_CONFIGURATION_TITLE, this.ExportConfigurationContextMenu_Click_1);
            this.bstExportDataStripMenuItem10 = NewMenuItem(CommonAppResources.EXPORT_CONFIGURATION_DATALOG_TITLE, this.ExportConfigurationAndDataLogsContextMenu_Click);
            this.bstConfigMenu = NewContextMenu(this.RetrieveFileDataStripMenuItem, this.bstSaveAsToolStripItem, this.bstExportStripMenuItem9, this.bstExportDataStripMenuItem10,
                NewMenuItem(CommonAppResources.MENU_DELETE, this.DeleteToolStripMenuItem_Click));
            this.contextMenuMissions = NewContextMenu(
                NewMenuItem(CommonAppResources.SETUP_MISSION_TITLE, this.CreateNewMissionToolStripMenuItem_Click),
                NewMenuItem(CommonAppResources.LOAD_CUSTOM_MISSION_TITLE, this.loadCustomMissionFileToolStripMenuItem_Click));
            this.contextMenuDeleteMission = NewContextMenu(
                NewMenuItem(CommonAppResources.TEXT_REVIEW_EDIT_MISSION, this.ReviewEditMissionToolStripMenuItem_Click),
                NewMenuItem(CommonAppResources.MENU_DELETE_MISSION, this.DeleteMissionMenuItem_Click));

            // Discovered actuators and BSTs
            this.connectToolStripMenuItem = NewMenuItem(CommonAppResources.CONNECT_TITLE, this.ConnectToolStripMenuItem_Click);
            this.disconnectToolStripMenuItem = NewMenuItem(CommonAppResources.MENU_DISCONNECT, this.DisconnectToolStripMenuItem_Click);
            this.ReadConfigurationToolStripMenuItem = NewMenuItem(CommonAppResources.MENU_READ_CONFIGURATION, this.ReadConfigurationToolStripMenuItem_Click);
            this.viewerToolStripMenuItem = NewMenuItem(CommonAppResources.VIEWER, this.ViewerToolStripMenuItem_Click);
            this.userToolStripMenuItem = NewMenuItem(CommonAppResources.USER, this.UserToolStripMenuItem_Click);
            this.serviceEngineerToolStripMenuItem = NewMenuItem(CommonAppResources.SERVICEENGINEER, this.ServiceEngineerToolStripMenuItem_Click);
            this.privilegeLevelToolStripMenuItem = NewMenuItem(AppResources.ACTUATOR_LOGIN_FORM_TITLE, null, this.viewerToolStripMenuItem, this.userToolStripMenuItem,
                this.serviceEngineerToolStripMenuItem, NewMenuItem(CommonAppResources.DORREROENGINEER, this.DorreroEngineerToolStripMenuItem_Click));
            this.exportConfigContextMenu = NewMenuItem(CommonAppResources.EXPORT_CONFIGURATION_TITLE, this.exportConfigContextMenu_Click);
            this.exportConfigLogsContextMenu = NewMenuItem(CommonAppResources.EXPORT_CONFIGURATION_DATALOG_TITLE, this.exportConfigLogsContextMenu_Click);
            this.exportToolStripMenuItem2 = NewMenuItem(CommonAppResources.MENU_EXPORT, null, this.exportConfigContextMenu, this.exportConfigLogsContextMenu);
            this.saveAsContextMenu = NewMenuItem(CommonAppResources.MENU_SAVE_AS, this.SaveAsContextMenu_Click);
            this.UploadLanguageFileToolStripMenuItem = NewMenuItem(CommonAppResources.MENU_UPLOAD_LANGUAGE_FILE, this.UploadLanguageFileToolStripMenuItem_Click);
            this.formatBSTToolStripMenuItem = NewMenuItem(CommonAppResources.WARNING_FORMAT_BST_TITLE, this.FormatBSTToolStripMenuItem_Click);
            this.deleteAllMissionsToolStripMenuItem = NewMenuItem(CommonAppResources.WARNING_DELETE_ALL_MISSIONS_TITLE, this.DeleteAllMissionsToolStripMenuItem_Click);
            this.loadMissionFileToolStripMenuItem = NewMenuItem(CommonAppResources.LOAD_CUSTOM_MISSION_TITLE, this.loadMissionFileToolStripMenuItem_Click);
            this.connectedDeviceMenu = NewContextMenu(this.connectToolStripMenuItem, this.disconnectToolStripMenuItem, this.ReadConfigurationToolStripMenuItem,
                this.privilegeLevelToolStripMenuItem, this.exportToolStripMenuItem2, this.saveAsContextMenu, this.UploadLanguageFileToolStripMenuItem,
                this.formatBSTToolStripMenuItem, this.deleteAllMissionsToolStripMenuItem, this.loadMissionFileToolStripMenuItem);

            // Main menu
            this.openFirmwareToolStripMenuItem = NewMenuItem(CommonAppResources.OPEN_FIRMWARE_TITLE, this.OpenFirmwareToolStripMenuItem_Click);
            this.saveToolStripMenuItem = NewMenuItem(CommonAppResources.MENU_SAVE, this.SaveToolStripMenuItem_Click);
            this.saveAsToolStripMenuItem = NewMenuItem(CommonAppResources.MENU_SAVE_AS, this.SaveAsToolStripMenuItem_Click);
            this.disconnectBSTMenuItem = NewMenuItem(CommonAppResources.MENU_DISCONNECT, this.DisconnectToolStripMenuItem_Click);
            this.changeActuatorPasswordToolStripMenuItem = NewMenuItem(CommonAppResources.CHANGE_ACTUATOR_PASSWORD_TITLE, this.ChangeActuatorPasswordToolStripMenuItem_Click);
            this.zeroThrustToolStripMenuItem = NewMenuItem(CommonAppResources.ZERO_THRUST_CALIBRATION_TITLE, this.ZeroThrustToolStripMenuItem_Click);
            this.sensorCalibrationToolStripMenuItem = NewMenuItem(CommonAppResources.SENSOR_CALIBRATION_TITLE, this.SensorCalibrationToolStripMenuItem_Click);
            this.cPChatToolStripMenuItem = NewMenuItem(CommonAppResources.MENU_CP_CHAT, this.CPChatToolStripMenuItem_Click);
            this.allSetEventsToolStripMenuItem = NewMenuItem(CommonAppResources.MENU_ALL_SET_EVENTS, this.allSetEventsToolStripMenuItem_Click);
            this.onlyChangedEventsToolStripMenuItem = NewMenuItem(CommonAppResources.MENU_ONLY_CHANGED_EVENTS, this.onlyChangedEventsToolStripMenuItem_Click);
            this.pointsAroundMidToolStripMenuItem = NewMenuItem(CommonAppResources.MENU_POINTS_AROUND_MID, this.pointsAroundMidToolStripMenuItem_Click);
            this.timeAroundMidToolStripMenuItem = NewMenuItem(CommonAppResources.MENU_TIME_AROUND_MID, this.timeAroundMidToolStripMenuItem_Click);
            this.menuStripMain = new MenuStrip();
            this.menuStripMain.Items.AddRange(new ToolStripItem[] {
                NewMenuItem(CommonAppResources.MENU_FILE, null,
                    NewMenuItem(CommonAppResources.MENU_NEW_CONFIGURATION, this.NewToolStripMenuItem_Click),
                    NewMenuItem(CommonAppResources.MENU_OPEN_CONFIGURATION, this.OpenConfigToolStripMenuItem_Click),
                    this.openFirmwareToolStripMenuItem,
                    new ToolStripSeparator(),
                    this.saveToolStripMenuItem,
                    this.saveAsToolStripMenuItem,
                    NewMenuItem(CommonAppResources.MENU_EXPORT, null,
                        NewMenuItem(CommonAppResources.EXPORT_CONFIGURATION_TITLE, this.ConfigurationToolStripMenuItem_Click),
                        NewMenuItem(CommonAppResources.EXPORT_CONFIGURATION_DATALOG_TITLE, this.ConfigurationAndDataLogToolStripMenuItem_Click)),
                    NewMenuItem(CommonAppResources.MENU_PRINT, this.printToolStripMenuItem_Click),
                    new ToolStripSeparator(),
                    NewMenuItem(CommonAppResources.MENU_EXIT, this.ExitToolStripMenuItem_Click)),
                NewMenuItem(CommonAppResources.MENU_DEVICE, null,
                    NewMenuItem(CommonAppResources.MENU_DISCOVER_DEVICES, this.DiscoverDevicesToolStripMenuItem_Click),
                    this.disconnectBSTMenuItem,
                    new ToolStripSeparator(),
                    this.changeActuatorPasswordToolStripMenuItem,
                    this.zeroThrustToolStripMenuItem,
                    this.sensorCalibrationToolStripMenuItem,
                    this.cPChatToolStripMenuItem),
                NewMenuItem(CommonAppResources.MENU_TOOLS, null,
                    NewMenuItem(AppResources.CHANGE_PRIVILEGE_TITLE, this.ChangePrivilegeToolStripMenuItem_Click),
                    NewMenuItem(CommonAppResources.CHANGE_APPLICATION_PASSWORD_TITLE, this.ChangeApplicationPasswordToolStripMenuItem_Click),
                    NewMenuItem(AppResources.UNIT_SETTING_FORM_TITLE, this.UnitSettingToolStripMenuItem_Click),
                    NewMenuItem(CommonAppResources.INSTALL_ADF_FORM_TITLE, this.installActuatorDevicesToolStripMenuItem_Click),
                    NewMenuItem(CommonAppResources.EVENT_LOG_NAME, null,
                        this.allSetEventsToolStripMenuItem,
                        this.onlyChangedEventsToolStripMenuItem,
                        new ToolStripSeparator(),
                        this.pointsAroundMidToolStripMenuItem,
                        this.timeAroundMidToolStripMenuItem)),
                NewMenuItem(CommonAppResources.MENU_HELP, null,
                    NewMenuItem(AppResources.INSIGHT_II_HELP_TITLE, this.InsightIIToolStripMenuItem_Click),
                    NewMenuItem(CommonAppResources.ACTUATOR_HELP_TITLE, this.ActuatorHelpToolStripMenuItem_Click),
                    NewMenuItem(CommonAppResources.ABOUT_US_TITLE, this.AboutUsToolStripMenuItem_Click)) });

            // Toolbar
            this.tbDiscoverDevicesButton = new ToolStripSplitButton(CommonAppResources.MENU_DISCOVER_DEVICES, Properties.Resources.Discover, NewMenuItem(CommonAppResources.MENU_DISCOVER_DEVICES, this.DiscoverDevicesToolStripMenuItem_Click));
            this.tbDiscoverDevicesButton.ButtonClick += new System.EventHandler(this.tbDiscoverDevicesButton_ButtonClick);
            this.tbsave = NewToolButton(CommonAppResources.MENU_SAVE, Properties.Resources.Save24, this.TbSave_Click);
            this.tbSaveASConfiguration = NewToolButton(CommonAppResources.MENU_SAVE_AS, Properties.Resources.SaveAs24, this.TbSaveASConfiguration_Click);
            this.tbSend = NewToolButton(CommonAppResources.MENU_SEND, Properties.Resources.Upload, this.TbSend_Click);
            this.tbReadConfiguration = NewToolButton(CommonAppResources.MENU_READ_CONFIGURATION, Properties.Resources.ConfigurationDownloadBlue, this.tbReadConfiguration_Click);
            this.toolStripMain = new ToolStrip();
            this.toolStripMain.ImageScalingSize = new Size(24, 24);
            this.toolStripMain.Renderer = new CustomArrowRenderer();
            this.toolStripMain.Items.AddRange(new ToolStripItem[] {
                this.tbDiscoverDevicesButton,
                NewToolButton(CommonAppResources.MENU_OPEN_CONFIGURATION, Properties.Resources.Open24, this.TbOpenConfig_Click),
                this.tbsave,
                this.tbSaveASConfiguration,
                NewToolButton(CommonAppResources.DISCARD, Properties.Resources.Delete, this.TbDiscard_Click),
                this.tbSend,
                this.tbReadConfiguration,
                NewToolButton(CommonAppResources.MENU_PRINT, Properties.Resources.Print24, this.TbPrint_Click) });

            // Status bar: connection, actuator login, application login
            ToolStripStatusLabel statusPrivilegeLevel = new ToolStripStatusLabel();
            statusPrivilegeLevel.Click += new System.EventHandler(this.ToolStripStatusPrivilegeLevel_Click);
            statusPrivilegeLevel.DoubleClick += new System.EventHandler(this.ToolStripStatusPrivilegeLevel_DoubleClick);
            this.statusBar = new StatusStrip();
            this.statusBar.Items.AddRange(new ToolStripItem[] {
                new ToolStripStatusLabel(CommonAppResources.STATUS_OFFLINE) { Spring = true, TextAlign = ContentAlignment.MiddleLeft },
                new ToolStripStatusLabel(),
                statusPrivilegeLevel });

            // Tree on the left; on the right the product header above the view name and the view
            this.modeTreeView = new TreeView();
            this.modeTreeView.AllowDrop = true;
            this.modeTreeView.Dock = DockStyle.Fill;
            this.modeTreeView.Font = new Font("Segoe UI", 9F);
            this.modeTreeView.HideSelection = false;
            this.modeTreeView.AfterSelect += new TreeViewEventHandler(this.ModeTreeView_AfterSelect);
            this.modeTreeView.ItemDrag += new ItemDragEventHandler(this.ModeTreeView_ItemDrag);
            this.modeTreeView.DragEnter += new DragEventHandler(this.ModeTreeView_DragEnter);
            this.modeTreeView.DragOver += new DragEventHandler(this.ModeTreeView_DragOver);
            this.modeTreeView.DragDrop += new DragEventHandler(this.ModeTreeView_DragDrop);
            this.modeTreeView.MouseUp += new MouseEventHandler(this.ModeTreeView_MouseUp);
            this.modeTreeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.modeTreeView_NodeMouseDoubleClick);

            this.lblViewName = new Label();
            this.lblViewName.Dock = DockStyle.Fill;
            this.lblViewName.Font = new Font("Segoe UI", 11F, FontStyle.Bold);
            this.lblViewName.TextAlign = ContentAlignment.MiddleLeft;
            this.lblViewName.UseMnemonic = false;
            this.splitTitleConfig = NewSplitContainer(Orientation.Horizontal, new Size(760, 524), 35, this.lblViewName, null);
            PictureBox picLogo = new PictureBox();
            picLogo.Dock = DockStyle.Fill;
            picLogo.Image = Properties.Resources.Dorrero_Logo;
            picLogo.SizeMode = PictureBoxSizeMode.Zoom;
            this.splitContainerProductInfo = NewSplitContainer(Orientation.Vertical, new Size(760, 115), 560, null, picLogo);
            this.splitContainerProductInfo.BackColor = Color.White;
            this.splitContainerProductInfo.FixedPanel = FixedPanel.Panel2;
            this.splitContainerImageAndConfig = NewSplitContainer(Orientation.Horizontal, new Size(760, 643), 115, this.splitContainerProductInfo, this.splitTitleConfig);
            this.splitContainerMain = NewSplitContainer(Orientation.Vertical, new Size(1024, 643), 260, this.modeTreeView, this.splitContainerImageAndConfig);

            // Components without a place on the form
            this.appHelpProvider = new HelpProvider();
            this.print_doc = new System.Drawing.Printing.PrintDocument();
            this.print_doc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.doc_PrintPage);
            this.fldgExportConfig = new SaveFileDialog() { Filter = "CSV files (*.csv)|*.csv|Text files (*.txt)|*.txt" };
            this.fldlgSaveToACF = new SaveFileDialog() { Filter = "Configuration files (*.icf)|*.icf|IDF files (*.idf)|*.idf" };
            this.saveIQ1FileFromBTSTDialog = new SaveFileDialog();
            this.fdlgOpenAcf = new OpenFileDialog() { Filter = "Configuration files (*.icf;*.idf)|*.icf;*.idf" };
            this.fdlgFirmware = new OpenFileDialog() { Filter = "Firmware files (*.stm;*.cv)|*.stm;*.cv" };

            // MainForm
            this.AllowDrop = true;
            this.ClientSize = new Size(1024, 720);
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.toolStripMain);
            this.Controls.Add(this.menuStripMain);
            this.Controls.Add(this.statusBar);
            this.Icon = Properties.Resources.Dorrero;
            this.MainMenuStrip = this.menuStripMain;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = AppResources.INSIGHT_II;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            this.DragEnter += new DragEventHandler(this.MainForm_DragEnter);
            this.DragDrop += new DragEventHandler(this.MainForm_DragDrop);
        }

        private static ToolStripMenuItem NewMenuItem(string text, System.EventHandler click, params ToolStripItem[] dropDownItems)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, click);
            item.DropDownItems.AddRange(dropDownItems);
            return item;
        }

        private static ToolStripButton NewToolButton(string text, Image image, System.EventHandler click)
        {
            return new ToolStripButton(text, image, click);
        }

        private ContextMenuStrip NewContextMenu(params ToolStripItem[] items)
        {
            ContextMenuStrip menu = new ContextMenuStrip(this.components);
            menu.Items.AddRange(items);
            return menu;
        }

        /// <summary>
        /// A split container filling its parent, sized as it will be so the splitter lands at the
        /// given distance, holding the given controls.
        /// </summary>
        private static SplitContainer NewSplitContainer(Orientation orientation, Size size, int splitterDistance, Control panel1Control, Control panel2Control)
        {
            SplitContainer splitContainer = new SplitContainer();
            splitContainer.Orientation = orientation;
            splitContainer.Size = size;
            splitContainer.SplitterDistance = splitterDistance;
            splitContainer.FixedPanel = FixedPanel.Panel1;
            splitContainer.Dock = DockStyle.Fill;
            if (panel1Control != null)
            {
                splitContainer.Panel1.Controls.Add(panel1Control);
            }
            if (panel2Control != null)
            {
                splitContainer.Panel2.Controls.Add(panel2Control);
            }
            return splitContainer;
        }

        private System.ComponentModel.IContainer components;
        private MenuStrip menuStripMain;
        private ToolStrip toolStripMain;
        private StatusStrip statusBar;
        private TreeView modeTreeView;
        private SplitContainer splitContainerMain;
        private SplitContainer splitContainerImageAndConfig;
        private SplitContainer splitContainerProductInfo;
        private SplitContainer splitTitleConfig;
        private Label lblViewName;
        private HelpProvider appHelpProvider;
        private System.Drawing.Printing.PrintDocument print_doc;
        private SaveFileDialog fldgExportConfig;
        private SaveFileDialog fldlgSaveToACF;
        private SaveFileDialog saveIQ1FileFromBTSTDialog;
        private OpenFileDialog fdlgOpenAcf;
        private OpenFileDialog fdlgFirmware;

        private ContextMenuStrip offlineRootMenu;
        private ContextMenuStrip offlineActuatorsMenu;
        private ContextMenuStrip offlineFirmwaresMenu;
        private ContextMenuStrip offlineConfigMenu;
        private ContextMenuStrip offlineFirmwareMenu;
        private ContextMenuStrip configPrintMenu;
        private ContextMenuStrip eventLogExport;
        private ContextMenuStrip contextMenuStripReload;
        private ContextMenuStrip bstConfigMenu;
        private ContextMenuStrip contextMenuMissions;
        private ContextMenuStrip contextMenuDeleteMission;
        private ContextMenuStrip connectedDeviceMenu;

        private ToolStripMenuItem openFirmwareContextMenu;
        private ToolStripMenuItem uploadConfigurationContextMenu;
        private ToolStripMenuItem uploadFirmwareContextMenu;
        private ToolStripMenuItem RetrieveFileDataStripMenuItem;
        private ToolStripMenuItem bstSaveAsToolStripItem;
        private ToolStripMenuItem bstExportStripMenuItem9;
        private ToolStripMenuItem bstExportDataStripMenuItem10;
        private ToolStripMenuItem connectToolStripMenuItem;
        private ToolStripMenuItem disconnectToolStripMenuItem;
        private ToolStripMenuItem ReadConfigurationToolStripMenuItem;
        private ToolStripMenuItem privilegeLevelToolStripMenuItem;
        private ToolStripMenuItem viewerToolStripMenuItem;
        private ToolStripMenuItem userToolStripMenuItem;
        private ToolStripMenuItem serviceEngineerToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem2;
        private ToolStripMenuItem exportConfigContextMenu;
        private ToolStripMenuItem exportConfigLogsContextMenu;
        private ToolStripMenuItem saveAsContextMenu;
        private ToolStripMenuItem UploadLanguageFileToolStripMenuItem;
        private ToolStripMenuItem formatBSTToolStripMenuItem;
        private ToolStripMenuItem deleteAllMissionsToolStripMenuItem;
        private ToolStripMenuItem loadMissionFileToolStripMenuItem;
        private ToolStripMenuItem openFirmwareToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripMenuItem disconnectBSTMenuItem;
        private ToolStripMenuItem changeActuatorPasswordToolStripMenuItem;
        private ToolStripMenuItem zeroThrustToolStripMenuItem;
        private ToolStripMenuItem sensorCalibrationToolStripMenuItem;
        private ToolStripMenuItem cPChatToolStripMenuItem;
        private ToolStripMenuItem allSetEventsToolStripMenuItem;
        private ToolStripMenuItem onlyChangedEventsToolStripMenuItem;
        private ToolStripMenuItem pointsAroundMidToolStripMenuItem;
        private ToolStripMenuItem timeAroundMidToolStripMenuItem;

        private ToolStripSplitButton tbDiscoverDevicesButton;
        private ToolStripButton tbsave;
        private ToolStripButton tbSaveASConfiguration;
        private ToolStripButton tbSend;
        private ToolStripButton tbReadConfiguration;
    }
}
