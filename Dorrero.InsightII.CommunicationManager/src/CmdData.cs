using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.CommunicationManager
{
    /// <summary>
    /// Communication states which are used while sending
    /// and receiving comand messages
    /// </summary>
    internal class CmdData
    {
        // <summary>
        // Command to be executed
        // </summary>
        public ICommand _command;

        // <summary>
        // State of the command
        // </summary>
        public CmdStates _state;

        // <summary>
        // Result of the command
        // </summary>
        public CmdResult _cmdResult = CmdResult.Error;


        #region explicit constructor

        /// <summary>
        /// Each new CmdData starts in Init, and its result stays Error until something sets it.
        /// </summary>
        public CmdData()
        {
            _state = CmdStates.Init;
        }

        #endregion
    }
}
