using System;

namespace Dorrero.InsightII.CommunicationManager
{
    /// <summary>
    /// Enum used to represent the current state of a command
    /// </summary>
    public enum CmdStates
    {
        /// <summary>
        /// Underlying values follow declaration order, from Init = 0 to Acknowledge = 5.
        /// </summary>
        Init,
        ReadyToSend,
        Listening,
        Waiting,
        Completed,
        Acknowledge
    }
}
