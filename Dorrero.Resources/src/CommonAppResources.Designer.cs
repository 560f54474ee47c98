namespace Dorrero.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class CommonAppResources {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        internal CommonAppResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new System.Resources.ResourceManager("Dorrero.Resources.CommonAppResources", typeof(CommonAppResources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ABOUT {
            get {
                return ResourceManager.GetString("ABOUT", resourceCulture);
            }
        }

        public static string ABOUT_US_TITLE {
            get {
                return ResourceManager.GetString("ABOUT_US_TITLE", resourceCulture);
            }
        }

        public static string ACF_FILE_EXTENSION {
            get {
                return ResourceManager.GetString("ACF_FILE_EXTENSION", resourceCulture);
            }
        }

        public static string ACTION_BUTTON_EXECUTION_SUCCESS {
            get {
                return ResourceManager.GetString("ACTION_BUTTON_EXECUTION_SUCCESS", resourceCulture);
            }
        }

        public static string ACTION_COMMAND_FAILED {
            get {
                return ResourceManager.GetString("ACTION_COMMAND_FAILED", resourceCulture);
            }
        }

        public static string ACTUAOR_LOGIN_FAILED {
            get {
                return ResourceManager.GetString("ACTUAOR_LOGIN_FAILED", resourceCulture);
            }
        }

        public static string ACTUAOR_LOGIN_SUCCESS {
            get {
                return ResourceManager.GetString("ACTUAOR_LOGIN_SUCCESS", resourceCulture);
            }
        }

        public static string ACTUATOR_HELP_TITLE {
            get {
                return ResourceManager.GetString("ACTUATOR_HELP_TITLE", resourceCulture);
            }
        }

        public static string ACTUATOR_LOGIN_FAILED {
            get {
                return ResourceManager.GetString("ACTUATOR_LOGIN_FAILED", resourceCulture);
            }
        }

        public static string ACTUATORS_NODE {
            get {
                return ResourceManager.GetString("ACTUATORS_NODE", resourceCulture);
            }
        }

        public static string ADF_INSTALL_FAIL {
            get {
                return ResourceManager.GetString("ADF_INSTALL_FAIL", resourceCulture);
            }
        }

        public static string ADF_INSTALL_FAIL_NO_ADMIN_CREDENTIALS {
            get {
                return ResourceManager.GetString("ADF_INSTALL_FAIL_NO_ADMIN_CREDENTIALS", resourceCulture);
            }
        }

        public static string ADF_ZIP_NOT_FOUND {
            get {
                return ResourceManager.GetString("ADF_ZIP_NOT_FOUND", resourceCulture);
            }
        }

        public static string ADF_ZIP_NOT_SELECTED {
            get {
                return ResourceManager.GetString("ADF_ZIP_NOT_SELECTED", resourceCulture);
            }
        }

        public static string ADMINISTRATOR {
            get {
                return ResourceManager.GetString("ADMINISTRATOR", resourceCulture);
            }
        }

        public static string ANALOG_FIELD_COUNT_MISMATCH {
            get {
                return ResourceManager.GetString("ANALOG_FIELD_COUNT_MISMATCH", resourceCulture);
            }
        }

        public static string ANALOG_FIELD_DATA_MISSING {
            get {
                return ResourceManager.GetString("ANALOG_FIELD_DATA_MISSING", resourceCulture);
            }
        }

        public static string ANALOG_FIELD_INVALID_RANGE {
            get {
                return ResourceManager.GetString("ANALOG_FIELD_INVALID_RANGE", resourceCulture);
            }
        }

        public static string ANALOG_TRACES {
            get {
                return ResourceManager.GetString("ANALOG_TRACES", resourceCulture);
            }
        }

        public static string ASSET_CONFIG_OBJECTS_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("ASSET_CONFIG_OBJECTS_NOT_AVAILABLE", resourceCulture);
            }
        }

        public static string ASSET_DATA_LOGGER_NOT_FOUND {
            get {
                return ResourceManager.GetString("ASSET_DATA_LOGGER_NOT_FOUND", resourceCulture);
            }
        }

        public static string ASSET_NOT_AVAILABLE_IN_OFFLINE_CONFIGURATION {
            get {
                return ResourceManager.GetString("ASSET_NOT_AVAILABLE_IN_OFFLINE_CONFIGURATION", resourceCulture);
            }
        }

        public static string AUXILIARY_LANGUAGE_SLOT {
            get {
                return ResourceManager.GetString("AUXILIARY_LANGUAGE_SLOT", resourceCulture);
            }
        }

        public static string BLUETOOTH_ADAPTER_NOT_FOUND {
            get {
                return ResourceManager.GetString("BLUETOOTH_ADAPTER_NOT_FOUND", resourceCulture);
            }
        }

        public static string BLUETOOTH_CONNECT_DEVICE_FAILED {
            get {
                return ResourceManager.GetString("BLUETOOTH_CONNECT_DEVICE_FAILED", resourceCulture);
            }
        }

        public static string BLUETOOTH_CONNECT_FAILED {
            get {
                return ResourceManager.GetString("BLUETOOTH_CONNECT_FAILED", resourceCulture);
            }
        }

        public static string BLUETOOTH_DISABLED {
            get {
                return ResourceManager.GetString("BLUETOOTH_DISABLED", resourceCulture);
            }
        }

        public static string BLUETOOTH_DISCONNECT_FAILED {
            get {
                return ResourceManager.GetString("BLUETOOTH_DISCONNECT_FAILED", resourceCulture);
            }
        }

        public static string BLUETOOTH_DISCOVER_DEVICES_FAILED {
            get {
                return ResourceManager.GetString("BLUETOOTH_DISCOVER_DEVICES_FAILED", resourceCulture);
            }
        }

        public static string BLUETOOTH_NODE {
            get {
                return ResourceManager.GetString("BLUETOOTH_NODE", resourceCulture);
            }
        }

        public static string BLUETOOTH_SETTING_TOOL_NODE {
            get {
                return ResourceManager.GetString("BLUETOOTH_SETTING_TOOL_NODE", resourceCulture);
            }
        }

        public static string BOOTCODE_MISMATCH {
            get {
                return ResourceManager.GetString("BOOTCODE_MISMATCH", resourceCulture);
            }
        }
        
        public static string BOOTLOADER_MODE_ACCESS_DENIED {
            get {
                return ResourceManager.GetString("BOOTLOADER_MODE_ACCESS_DENIED", resourceCulture);
            }
        }
        
        public static string BST_CONFIG_CREATE_UNKNOWN {
            get {
                return ResourceManager.GetString("BST_CONFIG_CREATE_UNKNOWN", resourceCulture);
            }
        }

        public static string BST_ESP32_MODEM_FIRMWARE_IDENTIFIER {
            get {
                return ResourceManager.GetString("BST_ESP32_MODEM_FIRMWARE_IDENTIFIER", resourceCulture);
            }
        }

        public static string BST_FILE_REMOVE_ERROR {
            get {
                return ResourceManager.GetString("BST_FILE_REMOVE_ERROR", resourceCulture);
            }
        }

        public static string BST_FIRMWARE_IDENTIFIER {
            get {
                return ResourceManager.GetString("BST_FIRMWARE_IDENTIFIER", resourceCulture);
            }
        }

        public static string BST_NAME {
            get {
                return ResourceManager.GetString("BST_NAME", resourceCulture);
            }
        }

        public static string BST_NO_CONFIG {
            get {
                return ResourceManager.GetString("BST_NO_CONFIG", resourceCulture);
            }
        }

        public static string BST_NO_DATALOG {
            get {
                return ResourceManager.GetString("BST_NO_DATALOG", resourceCulture);
            }
        }

        public static string BTST_INFORMATION_TITLE {
            get {
                return ResourceManager.GetString("BTST_INFORMATION_TITLE", resourceCulture);
            }
        }

        public static string CHANGE_ACTUATOR_PASSWORD_TITLE {
            get {
                return ResourceManager.GetString("CHANGE_ACTUATOR_PASSWORD_TITLE", resourceCulture);
            }
        }

        public static string CHANGE_APPLICATION_PASSWORD_TITLE {
            get {
                return ResourceManager.GetString("CHANGE_APPLICATION_PASSWORD_TITLE", resourceCulture);
            }
        }

        public static string CHANGE_MISSION_ORDER {
            get {
                return ResourceManager.GetString("CHANGE_MISSION_ORDER", resourceCulture);
            }
        }

        public static string CHANGE_PASSWORD_FAILED {
            get {
                return ResourceManager.GetString("CHANGE_PASSWORD_FAILED", resourceCulture);
            }
        }

        public static string COMMAND_FAILURE {
            get {
                return ResourceManager.GetString("COMMAND_FAILURE", resourceCulture);
            }
        }

        public static string COMMUNICATION_TYPE_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("COMMUNICATION_TYPE_NOT_SUPPORTED", resourceCulture);
            }
        }

        public static string CONFIG_CREATION_FAILED {
            get {
                return ResourceManager.GetString("CONFIG_CREATION_FAILED", resourceCulture);
            }
        }

        public static string CONFIG_FILE_NOT_COMPATIBLE {
            get {
                return ResourceManager.GetString("CONFIG_FILE_NOT_COMPATIBLE", resourceCulture);
            }
        }

        public static string CONFIG_HEADER_RETREIVE_FAILED {
            get {
                return ResourceManager.GetString("CONFIG_HEADER_RETREIVE_FAILED", resourceCulture);
            }
        }

        public static string CONFIGURATION_SAVE_TO_ACF_FAIL {
            get {
                return ResourceManager.GetString("CONFIGURATION_SAVE_TO_ACF_FAIL", resourceCulture);
            }
        }

        public static string CONFIGURATION_SAVE_TO_ACF_SUCCESS {
            get {
                return ResourceManager.GetString("CONFIGURATION_SAVE_TO_ACF_SUCCESS", resourceCulture);
            }
        }

        public static string CONFIGURATION_SAVED {
            get {
                return ResourceManager.GetString("CONFIGURATION_SAVED", resourceCulture);
            }
        }

        public static string CONFIRM_DISCARD {
            get {
                return ResourceManager.GetString("CONFIRM_DISCARD", resourceCulture);
            }
        }

        public static string CONNECT_OPERATION_FAILED {
            get {
                return ResourceManager.GetString("CONNECT_OPERATION_FAILED", resourceCulture);
            }
        }

        public static string CONNECT_TITLE {
            get {
                return ResourceManager.GetString("CONNECT_TITLE", resourceCulture);
            }
        }

        public static string CONNECTION_FAILED {
            get {
                return ResourceManager.GetString("CONNECTION_FAILED", resourceCulture);
            }
        }

        public static string CONNECTION_lOST {
            get {
                return ResourceManager.GetString("CONNECTION_lOST", resourceCulture);
            }
        }

        public static string CP_CHAT_NOT_ACCESSIBLE {
            get {
                return ResourceManager.GetString("CP_CHAT_NOT_ACCESSIBLE", resourceCulture);
            }
        }

        public static string CP_SAVE_OK {
            get {
                return ResourceManager.GetString("CP_SAVE_OK", resourceCulture);
            }
        }

        public static string CREATE_CONFIGS_FAILED {
            get {
                return ResourceManager.GetString("CREATE_CONFIGS_FAILED", resourceCulture);
            }
        }

        public static string CREATE_USER_FAILED {
            get {
                return ResourceManager.GetString("CREATE_USER_FAILED", resourceCulture);
            }
        }

        public static string CUSTOM_MISSION_EXIST_CREATE_NEW_MISSION_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("CUSTOM_MISSION_EXIST_CREATE_NEW_MISSION_NOT_ALLOWED", resourceCulture);
            }
        }

        public static string CUSTOM_MISSION_SUPPORT_FILE_INVALID {
            get {
                return ResourceManager.GetString("CUSTOM_MISSION_SUPPORT_FILE_INVALID", resourceCulture);
            }
        }

        public static string CUSTOM_MISSION_SUPPORT_FILE_UPLOAD_FAILED {
            get {
                return ResourceManager.GetString("CUSTOM_MISSION_SUPPORT_FILE_UPLOAD_FAILED", resourceCulture);
            }
        }

        public static string CUSTOM_MISSION_UNABLE_TO_UPDATE {
            get {
                return ResourceManager.GetString("CUSTOM_MISSION_UNABLE_TO_UPDATE", resourceCulture);
            }
        }

        public static string DATA_LOG_CREATION_FAILED {
            get {
                return ResourceManager.GetString("DATA_LOG_CREATION_FAILED", resourceCulture);
            }
        }

        public static string DATA_LOG_FIELD_NOT_FOUND {
            get {
                return ResourceManager.GetString("DATA_LOG_FIELD_NOT_FOUND", resourceCulture);
            }
        }

        public static string DATA_LOG_HEADER_NOT_FOUND {
            get {
                return ResourceManager.GetString("DATA_LOG_HEADER_NOT_FOUND", resourceCulture);
            }
        }

        public static string DATA_LOG_MODULE_NOT_FOUND {
            get {
                return ResourceManager.GetString("DATA_LOG_MODULE_NOT_FOUND", resourceCulture);
            }
        }

        public static string DATA_LOGGER_FILE_NOT_EXISTS {
            get {
                return ResourceManager.GetString("DATA_LOGGER_FILE_NOT_EXISTS", resourceCulture);
            }
        }

        public static string DATA_LOGGER_PLOT_ERROR {
            get {
                return ResourceManager.GetString("DATA_LOGGER_PLOT_ERROR", resourceCulture);
            }
        }

        public static string DATA_LOGS_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("DATA_LOGS_NOT_AVAILABLE", resourceCulture);
            }
        }

        public static string DATALOG_VIEW_CREATION_FAILED {
            get {
                return ResourceManager.GetString("DATALOG_VIEW_CREATION_FAILED", resourceCulture);
            }
        }

        public static string DC_ERR_GET_ADF_LIST {
            get {
                return ResourceManager.GetString("DC_ERR_GET_ADF_LIST", resourceCulture);
            }
        }

        public static string DC_ERR_GET_BST_CONFIG {
            get {
                return ResourceManager.GetString("DC_ERR_GET_BST_CONFIG", resourceCulture);
            }
        }

        public static string DC_ERR_GET_BST_IQ2_CONFIG {
            get {
                return ResourceManager.GetString("DC_ERR_GET_BST_IQ2_CONFIG", resourceCulture);
            }
        }

        public static string DC_ERR_GET_BST_LIST {
            get {
                return ResourceManager.GetString("DC_ERR_GET_BST_LIST", resourceCulture);
            }
        }

        public static string DC_ERR_GET_DATALOG {
            get {
                return ResourceManager.GetString("DC_ERR_GET_DATALOG", resourceCulture);
            }
        }

        public static string DC_ERR_GET_DEF_CONFIG {
            get {
                return ResourceManager.GetString("DC_ERR_GET_DEF_CONFIG", resourceCulture);
            }
        }

        public static string DC_ERR_GET_OFF_CONFIG {
            get {
                return ResourceManager.GetString("DC_ERR_GET_OFF_CONFIG", resourceCulture);
            }
        }

        public static string DC_ERR_GET_ONLINE_CONFIG {
            get {
                return ResourceManager.GetString("DC_ERR_GET_ONLINE_CONFIG", resourceCulture);
            }
        }

        public static string DC_ERR_SAVE_CONFIG {
            get {
                return ResourceManager.GetString("DC_ERR_SAVE_CONFIG", resourceCulture);
            }
        }

        public static string DC_ERR_SEND_CONFIG {
            get {
                return ResourceManager.GetString("DC_ERR_SEND_CONFIG", resourceCulture);
            }
        }

        public static string DC_ERR_UPDT_CONFIG {
            get {
                return ResourceManager.GetString("DC_ERR_UPDT_CONFIG", resourceCulture);
            }
        }

        public static string DEFINED_MISSION_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("DEFINED_MISSION_FILE_NOT_FOUND", resourceCulture);
            }
        }

        public static string DEL_MISSION_FAILED {
            get {
                return ResourceManager.GetString("DEL_MISSION_FAILED", resourceCulture);
            }
        }

        public static string DELETE_ALL_MISSIONS_FAIL {
            get {
                return ResourceManager.GetString("DELETE_ALL_MISSIONS_FAIL", resourceCulture);
            }
        }

        public static string DELETE_IQ2_FILE_FROM_BST_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("DELETE_IQ2_FILE_FROM_BST_NOT_SUPPORTED", resourceCulture);
            }
        }

        public static string DELETE_MISSION_WARNING {
            get {
                return ResourceManager.GetString("DELETE_MISSION_WARNING", resourceCulture);
            }
        }

        public static string DELETE_USER_FAILED {
            get {
                return ResourceManager.GetString("DELETE_USER_FAILED", resourceCulture);
            }
        }

        public static string DESCOVERING_DEVICES {
            get {
                return ResourceManager.GetString("DESCOVERING_DEVICES", resourceCulture);
            }
        }

        public static string DEVICE_DISCONNECTED {
            get {
                return ResourceManager.GetString("DEVICE_DISCONNECTED", resourceCulture);
            }
        }

        public static string DIGITAL_FIELD_COUNT_MISMATCH {
            get {
                return ResourceManager.GetString("DIGITAL_FIELD_COUNT_MISMATCH", resourceCulture);
            }
        }

        public static string DIGITAL_TRACES {
            get {
                return ResourceManager.GetString("DIGITAL_TRACES", resourceCulture);
            }
        }

        public static string DISCARD {
            get {
                return ResourceManager.GetString("DISCARD", resourceCulture);
            }
        }

        public static string DLF_FILE_NOT_PRESENT {
            get {
                return ResourceManager.GetString("DLF_FILE_NOT_PRESENT", resourceCulture);
            }
        }

        public static string DOWNLOADING_DATA_LOGS {
            get {
                return ResourceManager.GetString("DOWNLOADING_DATA_LOGS", resourceCulture);
            }
        }

        public static string DRAG_DROP_DENIED {
            get {
                return ResourceManager.GetString("DRAG_DROP_DENIED", resourceCulture);
            }
        }

        public static string DUPLICATE_ADFS {
            get {
                return ResourceManager.GetString("DUPLICATE_ADFS", resourceCulture);
            }
        }

        public static string ENTER_ACTUATOR_TYPE_MESSAGE {
            get {
                return ResourceManager.GetString("ENTER_ACTUATOR_TYPE_MESSAGE", resourceCulture);
            }
        }

        public static string ENTER_CORRECT_FILE_MESSAGE {
            get {
                return ResourceManager.GetString("ENTER_CORRECT_FILE_MESSAGE", resourceCulture);
            }
        }

        public static string ENTER_FILE_PATH_MESSAGE {
            get {
                return ResourceManager.GetString("ENTER_FILE_PATH_MESSAGE", resourceCulture);
            }
        }

        public static string ENTER_MISSION_TYPE_MESSAGE {
            get {
                return ResourceManager.GetString("ENTER_MISSION_TYPE_MESSAGE", resourceCulture);
            }
        }

        public static string ENTER_PASSWORD_MESSAGE {
            get {
                return ResourceManager.GetString("ENTER_PASSWORD_MESSAGE", resourceCulture);
            }
        }

        public static string ENTER_SERIAL_NUMBER_MESSAGE {
            get {
                return ResourceManager.GetString("ENTER_SERIAL_NUMBER_MESSAGE", resourceCulture);
            }
        }

        public static string DORREROENGINEER {
            get {
                return ResourceManager.GetString("DORREROENGINEER", resourceCulture);
            }
        }

        public static string ERROR {
            get {
                return ResourceManager.GetString("ERROR", resourceCulture);
            }
        }

        public static string ERROR_ADF_WITH_DUPLICATE_DEVICETYPECODE {
            get {
                return ResourceManager.GetString("ERROR_ADF_WITH_DUPLICATE_DEVICETYPECODE", resourceCulture);
            }
        }

        public static string ERROR_FILE_ACCESS_DENIED {
            get {
                return ResourceManager.GetString("ERROR_FILE_ACCESS_DENIED", resourceCulture);
            }
        }

        public static string EVENT_LOG_NAME {
            get {
                return ResourceManager.GetString("EVENT_LOG_NAME", resourceCulture);
            }
        }

        public static string EVT_DATA_FIELD_LEN_MISMATCH {
            get {
                return ResourceManager.GetString("EVT_DATA_FIELD_LEN_MISMATCH", resourceCulture);
            }
        }

        public static string EXECUTE_CMD_FAILED {
            get {
                return ResourceManager.GetString("EXECUTE_CMD_FAILED", resourceCulture);
            }
        }

        public static string EXPORT_CONFIGURATION_DATALOG_FAIL {
            get {
                return ResourceManager.GetString("EXPORT_CONFIGURATION_DATALOG_FAIL", resourceCulture);
            }
        }

        public static string EXPORT_CONFIGURATION_DATALOG_SUCCESS {
            get {
                return ResourceManager.GetString("EXPORT_CONFIGURATION_DATALOG_SUCCESS", resourceCulture);
            }
        }

        public static string EXPORT_CONFIGURATION_DATALOG_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_CONFIGURATION_DATALOG_TITLE", resourceCulture);
            }
        }

        public static string EXPORT_CONFIGURATION_FAIL {
            get {
                return ResourceManager.GetString("EXPORT_CONFIGURATION_FAIL", resourceCulture);
            }
        }

        public static string EXPORT_CONFIGURATION_SUCCESS {
            get {
                return ResourceManager.GetString("EXPORT_CONFIGURATION_SUCCESS", resourceCulture);
            }
        }

        public static string EXPORT_CONFIGURATION_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_CONFIGURATION_TITLE", resourceCulture);
            }
        }

        public static string EXPORT_EVENTLOG_SUCCESS {
            get {
                return ResourceManager.GetString("EXPORT_EVENTLOG_SUCCESS", resourceCulture);
            }
        }

        public static string EXPORT_EVENTLOG_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_EVENTLOG_TITLE", resourceCulture);
            }
        }

        public static string FAIL_TO_CLEAR_ADF_STORE {
            get {
                return ResourceManager.GetString("FAIL_TO_CLEAR_ADF_STORE", resourceCulture);
            }
        }

        public static string FAIL_TO_FETCH_BTST_INFORMATION {
            get {
                return ResourceManager.GetString("FAIL_TO_FETCH_BTST_INFORMATION", resourceCulture);
            }
        }

        public static string FALSE_STRING {
            get {
                return ResourceManager.GetString("FALSE_STRING", resourceCulture);
            }
        }

        public static string FEATURE_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("FEATURE_NOT_SUPPORTED", resourceCulture);
            }
        }

        public static string FETCH_BST_CONFIG_FAILED {
            get {
                return ResourceManager.GetString("FETCH_BST_CONFIG_FAILED", resourceCulture);
            }
        }

        public static string FETCHING_BST_CONFIG {
            get {
                return ResourceManager.GetString("FETCHING_BST_CONFIG", resourceCulture);
            }
        }

        public static string FETCHING_DATALOGGERS {
            get {
                return ResourceManager.GetString("FETCHING_DATALOGGERS", resourceCulture);
            }
        }

        public static string FETCHING_FILES_FRM_BST {
            get {
                return ResourceManager.GetString("FETCHING_FILES_FRM_BST", resourceCulture);
            }
        }

        public static string FETCHING_OFFLINE_CONFIG {
            get {
                return ResourceManager.GetString("FETCHING_OFFLINE_CONFIG", resourceCulture);
            }
        }

        public static string FETCHING_ONLINE_CONFIG {
            get {
                return ResourceManager.GetString("FETCHING_ONLINE_CONFIG", resourceCulture);
            }
        }

        public static string FETCHING_ONLINE_CONFIG_IN_BOOTLOADER_MODE {
            get {
                return ResourceManager.GetString("FETCHING_ONLINE_CONFIG_IN_BOOTLOADER_MODE", resourceCulture);
            }
        }

        public static string FIELD_NOT_FOUND {
            get {
                return ResourceManager.GetString("FIELD_NOT_FOUND", resourceCulture);
            }
        }

        public static string FILE_ACCESS_DENIED {
            get {
                return ResourceManager.GetString("FILE_ACCESS_DENIED", resourceCulture);
            }
        }

        public static string FILE_DECRYPTION_FAILED {
            get {
                return ResourceManager.GetString("FILE_DECRYPTION_FAILED", resourceCulture);
            }
        }

        public static string FILE_NAME_ALREADY_OPEN {
            get {
                return ResourceManager.GetString("FILE_NAME_ALREADY_OPEN", resourceCulture);
            }
        }

        public static string FILE_NAME_ALREADY_OPEN_IDF {
            get {
                return ResourceManager.GetString("FILE_NAME_ALREADY_OPEN_IDF", resourceCulture);
            }
        }

        public static string FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("FILE_NOT_FOUND", resourceCulture);
            }
        }

        public static string FIRMWARE_CONFIRM_BOOTLOADER {
            get {
                return ResourceManager.GetString("FIRMWARE_CONFIRM_BOOTLOADER", resourceCulture);
            }
        }

        public static string FIRMWARE_ENTER_BOOTLOADER {
            get {
                return ResourceManager.GetString("FIRMWARE_ENTER_BOOTLOADER", resourceCulture);
            }
        }

        public static string FIRMWARE_FILE_NAME_ALREADY_OPEN {
            get {
                return ResourceManager.GetString("FIRMWARE_FILE_NAME_ALREADY_OPEN", resourceCulture);
            }
        }

        public static string FIRMWARE_KNOB_ERROR {
            get {
                return ResourceManager.GetString("FIRMWARE_KNOB_ERROR", resourceCulture);
            }
        }

        public static string FIRMWARE_KNOB_WARNING {
            get {
                return ResourceManager.GetString("FIRMWARE_KNOB_WARNING", resourceCulture);
            }
        }

        public static string FIRMWARE_READ_PACKET {
            get {
                return ResourceManager.GetString("FIRMWARE_READ_PACKET", resourceCulture);
            }
        }

        public static string FIRMWARE_RECONNECT {
            get {
                return ResourceManager.GetString("FIRMWARE_RECONNECT", resourceCulture);
            }
        }

        public static string FIRMWARE_UPDATED {
            get {
                return ResourceManager.GetString("FIRMWARE_UPDATED", resourceCulture);
            }
        }

        public static string FIRMWARE_UPLOAD {
            get {
                return ResourceManager.GetString("FIRMWARE_UPLOAD", resourceCulture);
            }
        }

        public static string FIRMWARE_UPLOAD_NO_ACCESS {
            get {
                return ResourceManager.GetString("FIRMWARE_UPLOAD_NO_ACCESS", resourceCulture);
            }
        }

        public static string FIRMWARE_UPLOAD_TITLE {
            get {
                return ResourceManager.GetString("FIRMWARE_UPLOAD_TITLE", resourceCulture);
            }
        }

        public static string FIRMWARE_WRITE_SIZE {
            get {
                return ResourceManager.GetString("FIRMWARE_WRITE_SIZE", resourceCulture);
            }
        }

        public static string FIRMWARES_NODE {
            get {
                return ResourceManager.GetString("FIRMWARES_NODE", resourceCulture);
            }
        }

        public static string FORMAT_BST_FAIL {
            get {
                return ResourceManager.GetString("FORMAT_BST_FAIL", resourceCulture);
            }
        }

        public static string FUNCTIONALITY_NOT_ACCESSIBLE {
            get {
                return ResourceManager.GetString("FUNCTIONALITY_NOT_ACCESSIBLE", resourceCulture);
            }
        }

        public static string GET_ALL_USERS {
            get {
                return ResourceManager.GetString("GET_ALL_USERS", resourceCulture);
            }
        }

        public static string GET_CONFIG_CTRL_FAILED {
            get {
                return ResourceManager.GetString("GET_CONFIG_CTRL_FAILED", resourceCulture);
            }
        }

        public static string GET_CONFIG_META_DATA_FAILED {
            get {
                return ResourceManager.GetString("GET_CONFIG_META_DATA_FAILED", resourceCulture);
            }
        }

        public static string GET_DATALOG_CTRL_FAILED {
            get {
                return ResourceManager.GetString("GET_DATALOG_CTRL_FAILED", resourceCulture);
            }
        }

        public static string GET_DEVICES_FAILED {
            get {
                return ResourceManager.GetString("GET_DEVICES_FAILED", resourceCulture);
            }
        }

        public static string GET_MISSION_OPERATIONS_FAILED {
            get {
                return ResourceManager.GetString("GET_MISSION_OPERATIONS_FAILED", resourceCulture);
            }
        }

        public static string GET_USER_FAILED {
            get {
                return ResourceManager.GetString("GET_USER_FAILED", resourceCulture);
            }
        }

        public static string GET_USERS_COUNT_FAILED {
            get {
                return ResourceManager.GetString("GET_USERS_COUNT_FAILED", resourceCulture);
            }
        }

        public static string IDEN_STR_ENGINEER {
            get {
                return ResourceManager.GetString("IDEN_STR_ENGINEER", resourceCulture);
            }
        }

        public static string INCOMATIBLE_FIRMWARE {
            get {
                return ResourceManager.GetString("INCOMATIBLE_FIRMWARE", resourceCulture);
            }
        }

        public static string INCORRECT_INDEX_DETAILS {
            get {
                return ResourceManager.GetString("INCORRECT_INDEX_DETAILS", resourceCulture);
            }
        }

        public static string INCORRECT_PASSWORD {
            get {
                return ResourceManager.GetString("INCORRECT_PASSWORD", resourceCulture);
            }
        }

        public static string INDX_VALUE_NULL {
            get {
                return ResourceManager.GetString("INDX_VALUE_NULL", resourceCulture);
            }
        }

        public static string INSTALL_ADF_FORM_TITLE {
            get {
                return ResourceManager.GetString("INSTALL_ADF_FORM_TITLE", resourceCulture);
            }
        }

        public static string INSTALL_ADF_NEEDS_ADMIN_CREDENTIALS {
            get {
                return ResourceManager.GetString("INSTALL_ADF_NEEDS_ADMIN_CREDENTIALS", resourceCulture);
            }
        }

        public static string INVALID_ADF_ZIP_FILE {
            get {
                return ResourceManager.GetString("INVALID_ADF_ZIP_FILE", resourceCulture);
            }
        }

        public static string INVALID_CP_CHAT_COMMAND {
            get {
                return ResourceManager.GetString("INVALID_CP_CHAT_COMMAND", resourceCulture);
            }
        }

        public static string INVALID_CUSTOM_MISSION_FILE {
            get {
                return ResourceManager.GetString("INVALID_CUSTOM_MISSION_FILE", resourceCulture);
            }
        }

        public static string INVALID_FILE {
            get {
                return ResourceManager.GetString("INVALID_FILE", resourceCulture);
            }
        }

        public static string INVALID_FILE_TITLE {
            get {
                return ResourceManager.GetString("INVALID_FILE_TITLE", resourceCulture);
            }
        }

        public static string INVALID_FIRMWARE {
            get {
                return ResourceManager.GetString("INVALID_FIRMWARE", resourceCulture);
            }
        }

        public static string INVALID_INT_BYTE_ARRAY_LENGTH {
            get {
                return ResourceManager.GetString("INVALID_INT_BYTE_ARRAY_LENGTH", resourceCulture);
            }
        }

        public static string INVALID_LNG_FILE_SPECIFIED {
            get {
                return ResourceManager.GetString("INVALID_LNG_FILE_SPECIFIED", resourceCulture);
            }
        }

        public static string INVALID_OBJECT_ID {
            get {
                return ResourceManager.GetString("INVALID_OBJECT_ID", resourceCulture);
            }
        }

        public static string INVALID_PATH {
            get {
                return ResourceManager.GetString("INVALID_PATH", resourceCulture);
            }
        }

        public static string IQ2_FILE_SAVED_AS {
            get {
                return ResourceManager.GetString("IQ2_FILE_SAVED_AS", resourceCulture);
            }
        }

        public static string IQ2_FILE_SAVED_SUCCESSFULLY {
            get {
                return ResourceManager.GetString("IQ2_FILE_SAVED_SUCCESSFULLY", resourceCulture);
            }
        }
        
        public static string LANGUAGE_FILE_SLOT {
            get {
                return ResourceManager.GetString("LANGUAGE_FILE_SLOT", resourceCulture);
            }
        }

        public static string LOAD_CUSTOM_MISSION_DELETE_ALL_MISSIONS {
            get {
                return ResourceManager.GetString("LOAD_CUSTOM_MISSION_DELETE_ALL_MISSIONS", resourceCulture);
            }
        }

        public static string LOAD_CUSTOM_MISSION_TITLE {
            get {
                return ResourceManager.GetString("LOAD_CUSTOM_MISSION_TITLE", resourceCulture);
            }
        }

        public static string LOGIN_FAILED {
            get {
                return ResourceManager.GetString("LOGIN_FAILED", resourceCulture);
            }
        }

        public static string LOGIN_SUCCESSFUL {
            get {
                return ResourceManager.GetString("LOGIN_SUCCESSFUL", resourceCulture);
            }
        }

        public static string MB_TITLE_DIG_EVT_NOT_FOUND {
            get {
                return ResourceManager.GetString("MB_TITLE_DIG_EVT_NOT_FOUND", resourceCulture);
            }
        }

        public static string MISSION_ALREADY_DEFINED {
            get {
                return ResourceManager.GetString("MISSION_ALREADY_DEFINED", resourceCulture);
            }
        }

        public static string MISSION_BST_DISCONNECTED {
            get {
                return ResourceManager.GetString("MISSION_BST_DISCONNECTED", resourceCulture);
            }
        }

        public static string MISSION_CUSTOM__DISP_31_TITLE {
            get {
                return ResourceManager.GetString("MISSION_CUSTOM__DISP_31_TITLE", resourceCulture);
            }
        }

        public static string MISSION_CUSTOM_31__TITLE {
            get {
                return ResourceManager.GetString("MISSION_CUSTOM_31__TITLE", resourceCulture);
            }
        }

        public static string MISSION_DELETE_DENIED {
            get {
                return ResourceManager.GetString("MISSION_DELETE_DENIED", resourceCulture);
            }
        }

        public static string MISSION_INVALID_CONFIGURATION {
            get {
                return ResourceManager.GetString("MISSION_INVALID_CONFIGURATION", resourceCulture);
            }
        }

        public static string MISSION_INVALID_FIRMWARE {
            get {
                return ResourceManager.GetString("MISSION_INVALID_FIRMWARE", resourceCulture);
            }
        }

        public static string MISSION_SELECTION_DENIED {
            get {
                return ResourceManager.GetString("MISSION_SELECTION_DENIED", resourceCulture);
            }
        }

        public static string MISSION_TITLE {
            get {
                return ResourceManager.GetString("MISSION_TITLE", resourceCulture);
            }
        }

        public static string MISSIONS_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("MISSIONS_NOT_SUPPORTED", resourceCulture);
            }
        }

        public static string MODE_NODE {
            get {
                return ResourceManager.GetString("MODE_NODE", resourceCulture);
            }
        }

        public static string NEW_PWD_SAME_AS_OLD_PWD {
            get {
                return ResourceManager.GetString("NEW_PWD_SAME_AS_OLD_PWD", resourceCulture);
            }
        }

        public static string NEXT_DIG_EVT_NOT_FOUND {
            get {
                return ResourceManager.GetString("NEXT_DIG_EVT_NOT_FOUND", resourceCulture);
            }
        }

        public static string NO_CONFIG_FETCHED {
            get {
                return ResourceManager.GetString("NO_CONFIG_FETCHED", resourceCulture);
            }
        }

        public static string NO_CONFIG_FILES_IN_BST {
            get {
                return ResourceManager.GetString("NO_CONFIG_FILES_IN_BST", resourceCulture);
            }
        }

        public static string NO_CONFIG_SELECTED {
            get {
                return ResourceManager.GetString("NO_CONFIG_SELECTED", resourceCulture);
            }
        }
        
        public static string NO_DATA_RECEIVED {
            get {
                return ResourceManager.GetString("NO_DATA_RECEIVED", resourceCulture);
            }
        }

        public static string NO_DEVICE_AVAILABLE_UPLOAD {
            get {
                return ResourceManager.GetString("NO_DEVICE_AVAILABLE_UPLOAD", resourceCulture);
            }
        }

        public static string NO_ONLINE_ACUATOR {
            get {
                return ResourceManager.GetString("NO_ONLINE_ACUATOR", resourceCulture);
            }
        }

        public static string NO_PRINT_INFO_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_PRINT_INFO_AVAILABLE", resourceCulture);
            }
        }

        public static string NO_UNSAVED_CONFIG_PRESENT {
            get {
                return ResourceManager.GetString("NO_UNSAVED_CONFIG_PRESENT", resourceCulture);
            }
        }

        public static string NO_USERS_USER_MANAGEMENT_SERVICE {
            get {
                return ResourceManager.GetString("NO_USERS_USER_MANAGEMENT_SERVICE", resourceCulture);
            }
        }

        public static string OFFLINE_CONFIG_CREATE_UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("OFFLINE_CONFIG_CREATE_UNKNOWN_ERROR", resourceCulture);
            }
        }

        public static string OFFLINE_NODE {
            get {
                return ResourceManager.GetString("OFFLINE_NODE", resourceCulture);
            }
        }

        public static string ONLINE_CONFIG_CREATE_UNKNOWN {
            get {
                return ResourceManager.GetString("ONLINE_CONFIG_CREATE_UNKNOWN", resourceCulture);
            }
        }

        public static string ONLINE_UPDATE_FAILED {
            get {
                return ResourceManager.GetString("ONLINE_UPDATE_FAILED", resourceCulture);
            }
        }

        public static string OPEN_BST_CONFIGS_FAILED {
            get {
                return ResourceManager.GetString("OPEN_BST_CONFIGS_FAILED", resourceCulture);
            }
        }

        public static string OPEN_FIRMWARE_TITLE {
            get {
                return ResourceManager.GetString("OPEN_FIRMWARE_TITLE", resourceCulture);
            }
        }

        public static string OPEN_NEW_CONFIGURATION_TITLE {
            get {
                return ResourceManager.GetString("OPEN_NEW_CONFIGURATION_TITLE", resourceCulture);
            }
        }

        public static string OPEN_OFFLINE_CONFIGS_FAILED {
            get {
                return ResourceManager.GetString("OPEN_OFFLINE_CONFIGS_FAILED", resourceCulture);
            }
        }

        public static string OPEN_ONLINE_CONFIGS_FAILED {
            get {
                return ResourceManager.GetString("OPEN_ONLINE_CONFIGS_FAILED", resourceCulture);
            }
        }

        public static string PAGE_SETTINGS_STR {
            get {
                return ResourceManager.GetString("PAGE_SETTINGS_STR", resourceCulture);
            }
        }

        public static string PARAM_VALUE_CANNOT_DISPLAY {
            get {
                return ResourceManager.GetString("PARAM_VALUE_CANNOT_DISPLAY", resourceCulture);
            }
        }

        public static string PASSWORD_EMPTY {
            get {
                return ResourceManager.GetString("PASSWORD_EMPTY", resourceCulture);
            }
        }

        public static string PREV_DIG_EVT_NOT_FOUND {
            get {
                return ResourceManager.GetString("PREV_DIG_EVT_NOT_FOUND", resourceCulture);
            }
        }

        public static string PRINT_IN_LANDSCAPE {
            get {
                return ResourceManager.GetString("PRINT_IN_LANDSCAPE", resourceCulture);
            }
        }

        public static string PRINT_PREVIEW_TITLE {
            get {
                return ResourceManager.GetString("PRINT_PREVIEW_TITLE", resourceCulture);
            }
        }

        public static string PSWD_VALIDATION_FAILED {
            get {
                return ResourceManager.GetString("PSWD_VALIDATION_FAILED", resourceCulture);
            }
        }

        public static string RANGE {
            get {
                return ResourceManager.GetString("RANGE", resourceCulture);
            }
        }

        public static string REC_STR_VALUE_INV_CHARCTERS {
            get {
                return ResourceManager.GetString("REC_STR_VALUE_INV_CHARCTERS", resourceCulture);
            }
        }

        public static string REC_STR_VALUE_LENGTH_EXCEED {
            get {
                return ResourceManager.GetString("REC_STR_VALUE_LENGTH_EXCEED", resourceCulture);
            }
        }

        public static string REC_STR_VALUE_NULL {
            get {
                return ResourceManager.GetString("REC_STR_VALUE_NULL", resourceCulture);
            }
        }

        public static string REC_VALUE_NOT_IN_ENUM_RANGE {
            get {
                return ResourceManager.GetString("REC_VALUE_NOT_IN_ENUM_RANGE", resourceCulture);
            }
        }

        public static string REC_VALUE_NOT_IN_RANGE {
            get {
                return ResourceManager.GetString("REC_VALUE_NOT_IN_RANGE", resourceCulture);
            }
        }

        public static string REC_VALUE_NOT_NUMERIC {
            get {
                return ResourceManager.GetString("REC_VALUE_NOT_NUMERIC", resourceCulture);
            }
        }

        public static string RETRIEVE_BST_DETAILS_FAILED {
            get {
                return ResourceManager.GetString("RETRIEVE_BST_DETAILS_FAILED", resourceCulture);
            }
        }

        public static string SAVE_AS_ONLINE_CONFIGURATION {
            get {
                return ResourceManager.GetString("SAVE_AS_ONLINE_CONFIGURATION", resourceCulture);
            }
        }

        public static string SAVE_CONFIG_FAILED {
            get {
                return ResourceManager.GetString("SAVE_CONFIG_FAILED", resourceCulture);
            }
        }

        public static string SAVE_CONFIGURATION_TITLE {
            get {
                return ResourceManager.GetString("SAVE_CONFIGURATION_TITLE", resourceCulture);
            }
        }

        public static string SCHEMA_VALIDATION_FAILED {
            get {
                return ResourceManager.GetString("SCHEMA_VALIDATION_FAILED", resourceCulture);
            }
        }

        public static string SELECT_MISSION_TYPE {
            get {
                return ResourceManager.GetString("SELECT_MISSION_TYPE", resourceCulture);
            }
        }

        public static string SEND_CONFIG_FAILED {
            get {
                return ResourceManager.GetString("SEND_CONFIG_FAILED", resourceCulture);
            }
        }

        public static string SENSOR_CALIBRATION_TITLE {
            get {
                return ResourceManager.GetString("SENSOR_CALIBRATION_TITLE", resourceCulture);
            }
        }

        public static string SERIAL_PORT_DISCONNECT {
            get {
                return ResourceManager.GetString("SERIAL_PORT_DISCONNECT", resourceCulture);
            }
        }

        public static string SERIAL_TIMEOUT_HEADER {
            get {
                return ResourceManager.GetString("SERIAL_TIMEOUT_HEADER", resourceCulture);
            }
        }

        public static string SERIAL_TIMEOUT_PACKET {
            get {
                return ResourceManager.GetString("SERIAL_TIMEOUT_PACKET", resourceCulture);
            }
        }

        public static string SERVICE_ENGINEER {
            get {
                return ResourceManager.GetString("SERVICE_ENGINEER", resourceCulture);
            }
        }

        public static string SERVICEENGINEER {
            get {
                return ResourceManager.GetString("SERVICEENGINEER", resourceCulture);
            }
        }

        public static string SETUP_MISSION_TITLE {
            get {
                return ResourceManager.GetString("SETUP_MISSION_TITLE", resourceCulture);
            }
        }

        public static string SOCKET_CONNECT_FAILED {
            get {
                return ResourceManager.GetString("SOCKET_CONNECT_FAILED", resourceCulture);
            }
        }

        public static string STATUS_ACTUATOR_CONNECTED {
            get {
                return ResourceManager.GetString("STATUS_ACTUATOR_CONNECTED", resourceCulture);
            }
        }

        public static string STATUS_ACTUATOR_LOGIN_HEADER {
            get {
                return ResourceManager.GetString("STATUS_ACTUATOR_LOGIN_HEADER", resourceCulture);
            }
        }

        public static string STATUS_CONNECTED {
            get {
                return ResourceManager.GetString("STATUS_CONNECTED", resourceCulture);
            }
        }

        public static string STATUS_OFFLINE {
            get {
                return ResourceManager.GetString("STATUS_OFFLINE", resourceCulture);
            }
        }

        public static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }

        public static string TEXT_REVIEW_EDIT_MISSION {
            get {
                return ResourceManager.GetString("TEXT_REVIEW_EDIT_MISSION", resourceCulture);
            }
        }

        public static string TIMEOUT {
            get {
                return ResourceManager.GetString("TIMEOUT", resourceCulture);
            }
        }

        public static string TOO_BIG_WRITE_FILE_DATA {
            get {
                return ResourceManager.GetString("TOO_BIG_WRITE_FILE_DATA", resourceCulture);
            }
        }

        public static string TOO_BIG_WRITE_FIRMWARE_DATA {
            get {
                return ResourceManager.GetString("TOO_BIG_WRITE_FIRMWARE_DATA", resourceCulture);
            }
        }

        public static string TOO_BIG_WRITE_INDEX_DATA {
            get {
                return ResourceManager.GetString("TOO_BIG_WRITE_INDEX_DATA", resourceCulture);
            }
        }

        public static string TOO_BIG_WRITE_OBJECT_DATA {
            get {
                return ResourceManager.GetString("TOO_BIG_WRITE_OBJECT_DATA", resourceCulture);
            }
        }

        public static string TOO_BIG_WRITE_VALUE_DATA {
            get {
                return ResourceManager.GetString("TOO_BIG_WRITE_VALUE_DATA", resourceCulture);
            }
        }

        public static string TORQUE_INVALID_FORMAT {
            get {
                return ResourceManager.GetString("TORQUE_INVALID_FORMAT", resourceCulture);
            }
        }

        public static string TORQUE_INVALID_LENGTH {
            get {
                return ResourceManager.GetString("TORQUE_INVALID_LENGTH", resourceCulture);
            }
        }

        public static string TREE_NODE_ACTUATORS {
            get {
                return ResourceManager.GetString("TREE_NODE_ACTUATORS", resourceCulture);
            }
        }

        public static string TREE_NODE_BLUETOOTH {
            get {
                return ResourceManager.GetString("TREE_NODE_BLUETOOTH", resourceCulture);
            }
        }

        public static string TREE_NODE_BST {
            get {
                return ResourceManager.GetString("TREE_NODE_BST", resourceCulture);
            }
        }

        public static string TREE_NODE_CVA {
            get {
                return ResourceManager.GetString("TREE_NODE_CVA", resourceCulture);
            }
        }

        public static string TREE_NODE_FIRMWARES {
            get {
                return ResourceManager.GetString("TREE_NODE_FIRMWARES", resourceCulture);
            }
        }

        public static string TREE_NODE_OFFLINE {
            get {
                return ResourceManager.GetString("TREE_NODE_OFFLINE", resourceCulture);
            }
        }

        public static string TREE_NODE_ROM {
            get {
                return ResourceManager.GetString("TREE_NODE_ROM", resourceCulture);
            }
        }

        public static string TRUE_STRING {
            get {
                return ResourceManager.GetString("TRUE_STRING", resourceCulture);
            }
        }
        
        public static string UI_BLDR_CLOSING_SPEED {
            get {
                return ResourceManager.GetString("UI_BLDR_CLOSING_SPEED", resourceCulture);
            }
        }

        public static string UI_BLDR_OPENING_SPEED {
            get {
                return ResourceManager.GetString("UI_BLDR_OPENING_SPEED", resourceCulture);
            }
        }

        public static string UNABLE_TO_FIND_INSTALLED_ADFSTORE {
            get {
                return ResourceManager.GetString("UNABLE_TO_FIND_INSTALLED_ADFSTORE", resourceCulture);
            }
        }

        public static string UNKNOWN_ACTUATOR_TYPE {
            get {
                return ResourceManager.GetString("UNKNOWN_ACTUATOR_TYPE", resourceCulture);
            }
        }

        public static string UNKNOWN_ACTUATOR_TYPE_ACF {
            get {
                return ResourceManager.GetString("UNKNOWN_ACTUATOR_TYPE_ACF", resourceCulture);
            }
        }

        public static string UNKNOWN_ACTUATOR_TYPE_BYTE_CODE {
            get {
                return ResourceManager.GetString("UNKNOWN_ACTUATOR_TYPE_BYTE_CODE", resourceCulture);
            }
        }

        public static string UNSAVED_MB_MSG {
            get {
                return ResourceManager.GetString("UNSAVED_MB_MSG", resourceCulture);
            }
        }

        public static string UNSAVED_MB_TITLE {
            get {
                return ResourceManager.GetString("UNSAVED_MB_TITLE", resourceCulture);
            }
        }

        public static string UNSUPPORTED_ACTUATOR_TYPE {
            get {
                return ResourceManager.GetString("UNSUPPORTED_ACTUATOR_TYPE", resourceCulture);
            }
        }

        public static string UPDATING_DATA_LOGS {
            get {
                return ResourceManager.GetString("UPDATING_DATA_LOGS", resourceCulture);
            }
        }

        public static string UPDATING_MISSION {
            get {
                return ResourceManager.GetString("UPDATING_MISSION", resourceCulture);
            }
        }

        public static string UPLOAD_CONFIG_CALIB_FAILED {
            get {
                return ResourceManager.GetString("UPLOAD_CONFIG_CALIB_FAILED", resourceCulture);
            }
        }

        public static string UPLOAD_CONFIG_CALIB_SUCCESS {
            get {
                return ResourceManager.GetString("UPLOAD_CONFIG_CALIB_SUCCESS", resourceCulture);
            }
        }

        public static string UPLOAD_CONFIG_FAILED {
            get {
                return ResourceManager.GetString("UPLOAD_CONFIG_FAILED", resourceCulture);
            }
        }

        public static string UPLOAD_CONFIG_SUCCESS {
            get {
                return ResourceManager.GetString("UPLOAD_CONFIG_SUCCESS", resourceCulture);
            }
        }

        public static string UPLOAD_CONFIG_TITLE {
            get {
                return ResourceManager.GetString("UPLOAD_CONFIG_TITLE", resourceCulture);
            }
        }

        public static string UPLOAD_CONFIGURATION_MISSION_MULTIPLE_ACTUATOR_TYPES_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("UPLOAD_CONFIGURATION_MISSION_MULTIPLE_ACTUATOR_TYPES_NOT_SUPPORTED", resourceCulture);
            }
        }

        public static string UPLOAD_CONFIGURATION_ON_ACTUATOR_WARNING {
            get {
                return ResourceManager.GetString("UPLOAD_CONFIGURATION_ON_ACTUATOR_WARNING", resourceCulture);
            }
        }

        public static string UPLOAD_FAILED {
            get {
                return ResourceManager.GetString("UPLOAD_FAILED", resourceCulture);
            }
        }

        public static string UPLOAD_FIRMWARE_FAIL {
            get {
                return ResourceManager.GetString("UPLOAD_FIRMWARE_FAIL", resourceCulture);
            }
        }

        public static string UPLOAD_FIRMWARE_ON_ACTUATOR_QUESTION {
            get {
                return ResourceManager.GetString("UPLOAD_FIRMWARE_ON_ACTUATOR_QUESTION", resourceCulture);
            }
        }

        public static string UPLOAD_FIRMWARE_ON_ACTUATOR_WARNING {
            get {
                return ResourceManager.GetString("UPLOAD_FIRMWARE_ON_ACTUATOR_WARNING", resourceCulture);
            }
        }

        public static string UPLOAD_FIRMWARE_SUCCESS {
            get {
                return ResourceManager.GetString("UPLOAD_FIRMWARE_SUCCESS", resourceCulture);
            }
        }

        public static string UPLOAD_FIRMWARE_TITLE {
            get {
                return ResourceManager.GetString("UPLOAD_FIRMWARE_TITLE", resourceCulture);
            }
        }

        public static string UPLOAD_LANGUAGE_FAIL {
            get {
                return ResourceManager.GetString("UPLOAD_LANGUAGE_FAIL", resourceCulture);
            }
        }

        public static string UPLOAD_LANGUAGE_SUCCESS {
            get {
                return ResourceManager.GetString("UPLOAD_LANGUAGE_SUCCESS", resourceCulture);
            }
        }
        
        public static string UPLOADING_LANGUAGE_FILE_ONLINE {
            get {
                return ResourceManager.GetString("UPLOADING_LANGUAGE_FILE_ONLINE", resourceCulture);
            }
        }

        public static string USER {
            get {
                return ResourceManager.GetString("USER", resourceCulture);
            }
        }

        public static string USER_DIGEST_CORRUPTED {
            get {
                return ResourceManager.GetString("USER_DIGEST_CORRUPTED", resourceCulture);
            }
        }

        public static string USER_INDEX_FAILED {
            get {
                return ResourceManager.GetString("USER_INDEX_FAILED", resourceCulture);
            }
        }

        public static string USER_NOT_EXIST {
            get {
                return ResourceManager.GetString("USER_NOT_EXIST", resourceCulture);
            }
        }

        public static string VERSION {
            get {
                return ResourceManager.GetString("VERSION", resourceCulture);
            }
        }

        public static string VIEWER {
            get {
                return ResourceManager.GetString("VIEWER", resourceCulture);
            }
        }

        public static string WARNING_DEFAULT_CONFIG_NOT_FOUND {
            get {
                return ResourceManager.GetString("WARNING_DEFAULT_CONFIG_NOT_FOUND", resourceCulture);
            }
        }

        public static string WARNING_DELETE_ALL_MISSIONS_MSG {
            get {
                return ResourceManager.GetString("WARNING_DELETE_ALL_MISSIONS_MSG", resourceCulture);
            }
        }

        public static string WARNING_DELETE_ALL_MISSIONS_TITLE {
            get {
                return ResourceManager.GetString("WARNING_DELETE_ALL_MISSIONS_TITLE", resourceCulture);
            }
        }

        public static string WARNING_ENTER_NEW_PASSWORD {
            get {
                return ResourceManager.GetString("WARNING_ENTER_NEW_PASSWORD", resourceCulture);
            }
        }

        public static string WARNING_ENTER_OLD_PASSWORD {
            get {
                return ResourceManager.GetString("WARNING_ENTER_OLD_PASSWORD", resourceCulture);
            }
        }

        public static string WARNING_FORMAT_BST_MSG {
            get {
                return ResourceManager.GetString("WARNING_FORMAT_BST_MSG", resourceCulture);
            }
        }

        public static string WARNING_FORMAT_BST_TITLE {
            get {
                return ResourceManager.GetString("WARNING_FORMAT_BST_TITLE", resourceCulture);
            }
        }

        public static string WARNING_INCORRECT_OLD_PWD {
            get {
                return ResourceManager.GetString("WARNING_INCORRECT_OLD_PWD", resourceCulture);
            }
        }

        public static string WARNING_INVALID_ADF_FILES {
            get {
                return ResourceManager.GetString("WARNING_INVALID_ADF_FILES", resourceCulture);
            }
        }

        public static string WARNING_INVALID_CONFIG_FILE_NAME {
            get {
                return ResourceManager.GetString("WARNING_INVALID_CONFIG_FILE_NAME", resourceCulture);
            }
        }

        public static string WARNING_INVALID_CONFIG_FILE_NAME_TITLE {
            get {
                return ResourceManager.GetString("WARNING_INVALID_CONFIG_FILE_NAME_TITLE", resourceCulture);
            }
        }

        public static string WARNING_INVALID_POSSIBLE_TIMESTAP {
            get {
                return ResourceManager.GetString("WARNING_INVALID_POSSIBLE_TIMESTAP", resourceCulture);
            }
        }

        public static string WARNING_READ_ONLY_FILE {
            get {
                return ResourceManager.GetString("WARNING_READ_ONLY_FILE", resourceCulture);
            }
        }

        public static string WARNING_SELECT_ACTUATOR_TYPE {
            get {
                return ResourceManager.GetString("WARNING_SELECT_ACTUATOR_TYPE", resourceCulture);
            }
        }

        public static string WARNING_SELECT_PRIVILEGE_LEVEL {
            get {
                return ResourceManager.GetString("WARNING_SELECT_PRIVILEGE_LEVEL", resourceCulture);
            }
        }

        public static string WARNING_SEND_CONFIGURATION {
            get {
                return ResourceManager.GetString("WARNING_SEND_CONFIGURATION", resourceCulture);
            }
        }

        public static string WARNING_SPECIFY_FILE_LOCATION {
            get {
                return ResourceManager.GetString("WARNING_SPECIFY_FILE_LOCATION", resourceCulture);
            }
        }

        public static string WARNING_SPECIFY_FILE_NAME {
            get {
                return ResourceManager.GetString("WARNING_SPECIFY_FILE_NAME", resourceCulture);
            }
        }

        public static string WARNING_TO_DISCONNECT_CURRENTLY_CONNECTED_DEVICE {
            get {
                return ResourceManager.GetString("WARNING_TO_DISCONNECT_CURRENTLY_CONNECTED_DEVICE", resourceCulture);
            }
        }

        public static string WARNING_TO_SELECT_DEVICE {
            get {
                return ResourceManager.GetString("WARNING_TO_SELECT_DEVICE", resourceCulture);
            }
        }

        public static string WARNING_TO_SWITCH_ON_BST {
            get {
                return ResourceManager.GetString("WARNING_TO_SWITCH_ON_BST", resourceCulture);
            }
        }

        public static string WRITE_MISSION_FAILED {
            get {
                return ResourceManager.GetString("WRITE_MISSION_FAILED", resourceCulture);
            }
        }

        public static string WRITTING_MISSION {
            get {
                return ResourceManager.GetString("WRITTING_MISSION", resourceCulture);
            }
        }

        public static string XML_PSWD_VALIDATION_FAILED {
            get {
                return ResourceManager.GetString("XML_PSWD_VALIDATION_FAILED", resourceCulture);
            }
        }

        public static string XMLSTORAGE_CREATE_USER_FAILED {
            get {
                return ResourceManager.GetString("XMLSTORAGE_CREATE_USER_FAILED", resourceCulture);
            }
        }

        public static string XMLSTORAGE_DELETE_USER_FAILED {
            get {
                return ResourceManager.GetString("XMLSTORAGE_DELETE_USER_FAILED", resourceCulture);
            }
        }

        public static string XMLSTORAGE_GET_USER_FAILED {
            get {
                return ResourceManager.GetString("XMLSTORAGE_GET_USER_FAILED", resourceCulture);
            }
        }

        public static string XMLSTORAGE_UPDATE_USER_FAILED {
            get {
                return ResourceManager.GetString("XMLSTORAGE_UPDATE_USER_FAILED", resourceCulture);
            }
        }

        public static string XMLSTORAGE_VALIDATESCHEMA_FAILED {
            get {
                return ResourceManager.GetString("XMLSTORAGE_VALIDATESCHEMA_FAILED", resourceCulture);
            }
        }

        public static string ZERO_THRUST_CALIBRATION_FAIL {
            get {
                return ResourceManager.GetString("ZERO_THRUST_CALIBRATION_FAIL", resourceCulture);
            }
        }

        public static string ZERO_THRUST_CALIBRATION_SUCCESS {
            get {
                return ResourceManager.GetString("ZERO_THRUST_CALIBRATION_SUCCESS", resourceCulture);
            }
        }

        public static string ZERO_THRUST_CALIBRATION_TITLE {
            get {
                return ResourceManager.GetString("ZERO_THRUST_CALIBRATION_TITLE", resourceCulture);
            }
        }

        public static string ZERO_THRUST_CALIBRATION_WARNING {
            get {
                return ResourceManager.GetString("ZERO_THRUST_CALIBRATION_WARNING", resourceCulture);
            }
        }

        public static string ZOOM_LIMIT_REACHED {
            get {
                return ResourceManager.GetString("ZOOM_LIMIT_REACHED", resourceCulture);
            }
        }

        public static string MENU_ALL_SET_EVENTS {
            get {
                return ResourceManager.GetString("MENU_ALL_SET_EVENTS", resourceCulture);
            }
        }

        public static string MENU_CP_CHAT {
            get {
                return ResourceManager.GetString("MENU_CP_CHAT", resourceCulture);
            }
        }

        public static string MENU_DELETE {
            get {
                return ResourceManager.GetString("MENU_DELETE", resourceCulture);
            }
        }

        public static string MENU_DELETE_MISSION {
            get {
                return ResourceManager.GetString("MENU_DELETE_MISSION", resourceCulture);
            }
        }

        public static string MENU_DEVICE {
            get {
                return ResourceManager.GetString("MENU_DEVICE", resourceCulture);
            }
        }

        public static string MENU_DISCONNECT {
            get {
                return ResourceManager.GetString("MENU_DISCONNECT", resourceCulture);
            }
        }

        public static string MENU_DISCOVER_DEVICES {
            get {
                return ResourceManager.GetString("MENU_DISCOVER_DEVICES", resourceCulture);
            }
        }

        public static string MENU_EXIT {
            get {
                return ResourceManager.GetString("MENU_EXIT", resourceCulture);
            }
        }

        public static string MENU_EXPORT {
            get {
                return ResourceManager.GetString("MENU_EXPORT", resourceCulture);
            }
        }

        public static string MENU_FILE {
            get {
                return ResourceManager.GetString("MENU_FILE", resourceCulture);
            }
        }

        public static string MENU_HELP {
            get {
                return ResourceManager.GetString("MENU_HELP", resourceCulture);
            }
        }

        public static string MENU_NEW_CONFIGURATION {
            get {
                return ResourceManager.GetString("MENU_NEW_CONFIGURATION", resourceCulture);
            }
        }

        public static string MENU_ONLY_CHANGED_EVENTS {
            get {
                return ResourceManager.GetString("MENU_ONLY_CHANGED_EVENTS", resourceCulture);
            }
        }

        public static string MENU_OPEN_CONFIGURATION {
            get {
                return ResourceManager.GetString("MENU_OPEN_CONFIGURATION", resourceCulture);
            }
        }

        public static string MENU_POINTS_AROUND_MID {
            get {
                return ResourceManager.GetString("MENU_POINTS_AROUND_MID", resourceCulture);
            }
        }

        public static string MENU_PRINT {
            get {
                return ResourceManager.GetString("MENU_PRINT", resourceCulture);
            }
        }

        public static string MENU_READ_CONFIGURATION {
            get {
                return ResourceManager.GetString("MENU_READ_CONFIGURATION", resourceCulture);
            }
        }

        public static string MENU_RELOAD_DATA_LOGGERS {
            get {
                return ResourceManager.GetString("MENU_RELOAD_DATA_LOGGERS", resourceCulture);
            }
        }

        public static string MENU_REMOVE_ALL {
            get {
                return ResourceManager.GetString("MENU_REMOVE_ALL", resourceCulture);
            }
        }

        public static string MENU_REMOVE_FROM_LIST {
            get {
                return ResourceManager.GetString("MENU_REMOVE_FROM_LIST", resourceCulture);
            }
        }

        public static string MENU_RETRIEVE_FILE {
            get {
                return ResourceManager.GetString("MENU_RETRIEVE_FILE", resourceCulture);
            }
        }

        public static string MENU_SAVE {
            get {
                return ResourceManager.GetString("MENU_SAVE", resourceCulture);
            }
        }

        public static string MENU_SAVE_AS {
            get {
                return ResourceManager.GetString("MENU_SAVE_AS", resourceCulture);
            }
        }

        public static string MENU_SEND {
            get {
                return ResourceManager.GetString("MENU_SEND", resourceCulture);
            }
        }

        public static string MENU_TIME_AROUND_MID {
            get {
                return ResourceManager.GetString("MENU_TIME_AROUND_MID", resourceCulture);
            }
        }

        public static string MENU_TOOLS {
            get {
                return ResourceManager.GetString("MENU_TOOLS", resourceCulture);
            }
        }

        public static string MENU_UPLOAD_LANGUAGE_FILE {
            get {
                return ResourceManager.GetString("MENU_UPLOAD_LANGUAGE_FILE", resourceCulture);
            }
        }
    }
}
