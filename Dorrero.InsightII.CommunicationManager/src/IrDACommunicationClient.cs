namespace Dorrero.InsightII.CommunicationManager
{
    /// <summary>
    /// Communication client for all communication with the 
    /// device over IrDA.
    /// </summary>
    public class IrDACommunicationClient : CommunicationClient
    {
        #region Constructor
        /// <summary>
        /// Adds nothing to the base class; all behaviour comes from CommunicationClient.
        /// </summary>
        public IrDACommunicationClient() : base()
        {
        }
        #endregion
    }
}
