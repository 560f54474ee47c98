using System.Configuration;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.CommunicationManager.Commands;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.CommunicationManager
{
    /// <summary>
    /// Singleton class created for Communication Manager.
    /// This class is a Factory, which creates the communication clients.
    /// </summary>
    public class CommunicationManagerSingleton
    {
        /// <summary>
        /// Instance of this class
        /// </summary>
        private static CommunicationManagerSingleton _instance;

        /// <summary>
        /// Instance of communication client used for
        /// Bluetooth communication
        /// </summary>
        private BluetoothCommunicationClient _blueToothCommClient;

        /// <summary>
        /// Instance of communication client used for
        /// IrDA communication
        /// </summary>
        private IrDACommunicationClient _irDACommunicationClient;

        /// <summary>
        /// Current level of communication medium
        /// </summary>
        private CommunicationType _currentCommMedium;

        /// <summary>
        /// Instance property for the Singleton class
        /// </summary>
        public static CommunicationManagerSingleton Instance
        {
            get
            {
                // The instance is created on first access, with Bluetooth as the default medium.
                if (_instance == null)
                {
                    _instance = new CommunicationManagerSingleton();
                    _instance.CommunicationMedium = CommunicationType.Bluetooth;
                }
                return _instance;
            }
        }

        /// <summary>
        /// Gets and Sets communication medium
        /// </summary>
        public CommunicationType CommunicationMedium
        {
            get { return _currentCommMedium; }
            set { _currentCommMedium = value; }
        }

        /// <summary>
        /// This public method providers only the communication client, which
        /// following singleton and factory software patterns
        /// </summary>
        /// <returns>Instance of Communication client which implemenets ICommClientInterface interface</returns>
        public CommunicationClient CommunicationClient
        {
            get
            {
                LogWriter.Write(LogWriter.Level.Verbose, "IN: CommunicationManager - GetCommunicationClient");

                // Null is returned for any medium other than Bluetooth and IrDA.
                CommunicationClient commClient = null;

                switch (_currentCommMedium)
                {
                    case CommunicationType.Bluetooth:
                        // One client is cached for each medium, so the mode is read from
                        // configuration only when the client is first created.
                        if (_blueToothCommClient == null)
                        {
                            _blueToothCommClient = new BluetoothCommunicationClient();
                            // Only the exact value "COM" selects online mode; a missing key or any
                            // other value selects offline mode.
                            if (ConfigurationManager.AppSettings["COMM_TYPE"] == "COM")
                            {
                                _blueToothCommClient.CommunicationMode = CommunicationMode.COM;
                            }
                            else
                            {
                                _blueToothCommClient.CommunicationMode = CommunicationMode.SOCKET;
                            }
                        }
                        commClient = _blueToothCommClient;
                        break;

                    case CommunicationType.IrDA:
                        if (_irDACommunicationClient == null)
                        {
                            _irDACommunicationClient = new IrDACommunicationClient();
                            if (ConfigurationManager.AppSettings["COMM_TYPE"] == "COM")
                            {
                                _irDACommunicationClient.CommunicationMode = CommunicationMode.COM;
                            }
                            else
                            {
                                _irDACommunicationClient.CommunicationMode = CommunicationMode.SOCKET;
                            }
                        }
                        commClient = _irDACommunicationClient;
                        break;
                }
                LogWriter.Write(LogWriter.Level.Verbose, "OUT: CommunicationManager - GetCommunicationClient");
                return commClient;
            }
        }

        public bool AuthenticateActuator(byte byteLevelLoginIndex, byte[] passValue
                                                , OnCmdComplete cmdCompleteEvent)
        {
            LogWriter.Write(LogWriter.Level.Verbose, 
                    "IN: CommunicationManager - AuthenticateActuator");
            
            //Send login command to Acutator for changing the 
            //end user password
            CommunicationClient commClient = Instance.CommunicationClient;

            WriteIndex cmdLogin = new WriteIndex(GlobalConstants.BT_CONNECTION_OBJECT_ID
                                             , byteLevelLoginIndex
                                             , 0x04
                                             , passValue);

            // The handler is attached before execution, so it receives the completion.
            cmdLogin.OnCmdCompleteEventHandler += cmdCompleteEvent;
            // Only an accepted login returns true; a refusal, a timeout or any other failure
            // returns false.
            if (commClient.ExecuteCommand(cmdLogin) != MsgStatus.ACK_OK)
            {
                return false;
            }

            return true;
        }
    }
}
