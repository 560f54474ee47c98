using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient
{
    /// <summary>
    /// Represents an action button.
    /// </summary>
    [Serializable]
    public class ActionButton
    {
        /// <summary>
        /// Display name of the button.
        /// </summary>
        public string DisplayName { get; internal set; }
        /// <summary>
        /// Caption of the button.
        /// </summary>
        public string Caption { get; internal set; }
        /// <summary>
        /// Collection of action commands, used to
        /// construct this button. Readonly collection.
        /// </summary>
        public ReadOnlyCollection<ActionCommand> ActionCommands { get; internal set; }
        /// <summary>
        /// Indicates the level of permission required
        /// to see this button.
        /// </summary>
        public LoginLevel Permission { get; internal set; }

        #region Constructors

        /// <summary>
        /// Creates a new action button.
        /// </summary>
        /// <param name="display">Display name property</param>
        /// <param name="caption">Caption property</param>
        /// <param name="commands">Action commands collection</param>
        internal ActionButton(string display, string caption, ICollection<ActionCommand> commands,
            LoginLevel permission)
        {
            this.DisplayName = display;
            this.Caption = caption;

            // Copies the caller's collection into a new list, so later changes to the passed
            // collection do not reach this button's commands.
            this.ActionCommands = new ReadOnlyCollection<ActionCommand>(
                new List<ActionCommand>(commands));
            this.Permission = permission;
        }

        #endregion

        /// <summary>
        /// Runs the commands in list order on the calling thread, blocking it for the sum of all
        /// delays. Does nothing when no online configurations client is available, and an empty
        /// command list returns at once.
        /// </summary>
        public void ExecuteAction()
        {
            var client = ConfigurationManager.ConfigurationManagerSingleton.Instance.
                GetOnlineConfigurationsClient();

            if (client != null)
            {
                foreach (var command in ActionCommands)
                {
                    try
                    {
                        client.executeActionCommand(command.ObjectID, command.IndexID,
                            command.IndexFieldLength, command.IndexData);

                        // Delay is in seconds; a delay of 3 blocks for 3000 ms and 0 does not
                        // wait. The product stays within int range because the ushort maximum of
                        // 65535 gives 65,535,000 ms.
                        Thread.Sleep(command.Delay * 1000);
                    }
                    catch (ActionCommandFailedException ace)
                    {
                        // Any failure ends the loop, so the commands after the failing one are
                        // never sent and the earlier ones are not undone.
                        throw ace;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Represents an action command.
    /// </summary>
    [Serializable]
    public class ActionCommand
    {
        /// <summary>
        /// Gets the object ID from the command.
        /// </summary>
        public byte[] ObjectID { get; internal set; }
        /// <summary>
        /// Gets the Index ID from the command.
        /// </summary>
        public byte IndexID { get; internal set; }
        /// <summary>
        /// Gets the index field length from the command.
        /// </summary>
        public byte IndexFieldLength { get; internal set; }
        /// <summary>
        /// Gets the index data from the command.
        /// </summary>
        public byte[] IndexData { get; internal set; }
        /// <summary>
        /// Gets the delay for this command.
        /// </summary>
        public ushort Delay { get; internal set; }

        /// <summary>
        /// Creates a new action command.
        /// </summary>
        /// <param name="objectID">object id property</param>
        /// <param name="indexID">index id property</param>
        /// <param name="indexFieldLength">index field length
        /// property</param>
        /// <param name="indexData">index data field</param>
        /// <param name="delay">delay field, in seconds</param>
        public ActionCommand(byte[] objectID, byte indexID,
            byte indexFieldLength, byte[] indexData,
            ushort delay)
        {
            // Stores the arrays by reference; a caller that changes them afterwards changes what
            // this command sends.
            this.ObjectID = objectID;
            this.IndexID = indexID;
            this.IndexFieldLength = indexFieldLength;
            this.IndexData = indexData;
            this.Delay = delay;
        }
    }
}
