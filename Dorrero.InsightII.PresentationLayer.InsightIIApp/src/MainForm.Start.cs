using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.FirmwareManager;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.SubscriptionManager;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// The main form's state and its start: the tree's head nodes, the subscriptions, and the
    /// actuator definitions that StartUp loads.
    /// </summary>
    public partial class MainForm
    {
        private readonly object _syncRoot = new object();

        // Open configurations: offline ones by file path, online ones by actuator serial number,
        // BST ones by BST name and then by the file's mission time.
        private readonly Dictionary<string, ConfigurationHierarchy> _currentlyOpenedOfflineConfigFiles = new Dictionary<string, ConfigurationHierarchy>();
        private readonly Dictionary<string, ConfigurationHierarchy> _currentlyOpenedOnlineActuatorConfigurations = new Dictionary<string, ConfigurationHierarchy>();
        private readonly Dictionary<string, Dictionary<long, ConfigurationHierarchy>> _currentlyOpenedBSTConfigurations = new Dictionary<string, Dictionary<long, ConfigurationHierarchy>>();
        private readonly Dictionary<string, Dictionary<long, ConfigurationHierarchy>> _oldOpenedBSTConfigurations = new Dictionary<string, Dictionary<long, ConfigurationHierarchy>>();
        // The IDF package each opened ICF came from, by ICF path.
        private readonly Dictionary<string, string> _currentlyOpenedOfflineIDFConfigFiles = new Dictionary<string, string>();
        private readonly Dictionary<string, DataModel> _currentlyOpenedOnlineActuatorDataModels = new Dictionary<string, DataModel>();
        private readonly Dictionary<string, FirmwareDetails> _currentlyOpenedFirmwareFiles = new Dictionary<string, FirmwareDetails>();

        // Discovered devices by Bluetooth name, and the actuators among them by serial number.
        private readonly Dictionary<string, BlueToothDevice> _availableBTDevices = new Dictionary<string, BlueToothDevice>();
        private readonly Dictionary<string, Actuator> _availableActuators = new Dictionary<string, Actuator>();
        private ReadOnlyCollection<string> _availableActuatorTypes;
        private ReadOnlyCollection<string> _availableActuatorSubTypes;

        private BlueToothDevice _currentlyConnectedBTDevice;
        private ConfigurationHierarchy _currActiveConfigHierarchy;
        private ConfigurationHierarchy _currActiveBSTFileConfigHierarchy;

        private TreeNode _offlineActuatorHeadNode;
        private TreeNode _offlineFirmwaresHeadNode;
        private TreeNode _onlineActuatorHeadNode;
        private TreeNode _bstRootNode;

        private readonly SubscriptionMngr _subscripMngr = new SubscriptionMngr();

        // Set by the result handlers of the worker forms, read by the waiting callers.
        private readonly AutoResetEvent _configFetchEvent = new AutoResetEvent(false);
        private readonly AutoResetEvent _configSaveEvent = new AutoResetEvent(false);
        private readonly AutoResetEvent _languageFileUploadEvent = new AutoResetEvent(false);
        private ConfigurationHierarchy _tempConfigHierarchy;
        private byte[] _tempRawFileConfig;
        private bool _bIsConfigFileSaved;
        private BST _tempOnlineBST;

        private bool _isBSTDragDrop;
        private bool _hasCustomMissionOnBST;
        private bool _isInBootLoaderMode;
        private bool _isAppHelpFileToBeLoaded;
        private string _appHelpFilePath;
        private Bitmap _controlBitMap;
        private UCActuatorHeaderControl actuatorHeader;

        /// <summary>
        /// Builds the tree's heads (OFFLINE with its actuators and firmwares, BLUETOOTH with the
        /// online actuators, and BST), then loads the installed actuator definitions.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            CurrentLoginLevel = GlobalConstants.CURRENT_USER_LOGIN_LEVEL;

            _offlineActuatorHeadNode = new TreeNode(CommonAppResources.TREE_NODE_ACTUATORS) { Name = CommonAppResources.TREE_NODE_ACTUATORS, ContextMenuStrip = offlineActuatorsMenu };
            _offlineFirmwaresHeadNode = new TreeNode(CommonAppResources.TREE_NODE_FIRMWARES) { Name = CommonAppResources.TREE_NODE_FIRMWARES, ContextMenuStrip = offlineFirmwaresMenu };
            TreeNode offlineNode = new TreeNode(CommonAppResources.TREE_NODE_OFFLINE, new TreeNode[] { _offlineActuatorHeadNode, _offlineFirmwaresHeadNode }) { Name = CommonAppResources.TREE_NODE_OFFLINE, ContextMenuStrip = offlineRootMenu };
            _onlineActuatorHeadNode = new TreeNode(CommonAppResources.TREE_NODE_ACTUATORS) { Name = CommonAppResources.TREE_NODE_ACTUATORS };
            TreeNode bluetoothNode = new TreeNode(CommonAppResources.TREE_NODE_BLUETOOTH, new TreeNode[] { _onlineActuatorHeadNode }) { Name = CommonAppResources.TREE_NODE_BLUETOOTH };
            _bstRootNode = new TreeNode(CommonAppResources.TREE_NODE_BST) { Name = CommonAppResources.TREE_NODE_BST };
            modeTreeView.Nodes.AddRange(new TreeNode[] { offlineNode, bluetoothNode, _bstRootNode });

            FirmwareManager.FirmwareManager.Instance.OnFirmwareUpdateProgressEventHandler += Instance_OnFirmwareUpdateProgressEventHandler;
            // The views marshal live values onto this form's thread and open their extra displays over it.
            UIBuilder.UIBuilderConstants.SYNC_INVOKER = this;
            UIBuilder.UIBuilderConstants.OWNER_FORM = this;

            StartUp();
            modeTreeView.ExpandAll();
        }
    }
}
