using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.ConfigurationBlocks
{
    /// <summary>
    /// Action button groups definition
    /// </summary>
    [Serializable]
    public class ActionButtonGroup
    {
        /// <summary>
        /// Fixed when the group is built; no method here adds or removes buttons.
        /// </summary>
        private ReadOnlyCollection<ActionButton> _actionButtonList = null;

        /// <summary>
        /// Copies the button collection; a null collection throws from the List constructor.
        /// </summary>
        internal ActionButtonGroup(string actionButtonGroupID, string actionButtonGroupName, LoginLevel loginLevel, ICollection<ActionButton> actionButtonCollection)
        {
            this.ID = actionButtonGroupID;
            this.DisplayName = actionButtonGroupName;
            this.Permission = loginLevel;

            // Wrapping a fresh copy keeps later changes to the caller's collection out of the
            // group.
            this._actionButtonList = new ReadOnlyCollection<ActionButton>(new List<ActionButton>(actionButtonCollection));
        }

        /// <summary>
        /// Action button group ID
        /// </summary>
        public string ID { get; internal set; }

        /// <summary>
        /// Action button group name
        /// </summary>
        public string DisplayName { get; internal set; }
        /// <summary>
        /// Permission level required for viewing this action button group.
        /// </summary>
        public LoginLevel Permission { get; internal set; }

        /// <summary>
        /// Action button collection under the action button group
        /// </summary>
        public ReadOnlyCollection<ActionButton> ActioButtonList
        {
            // Returns the same read-only instance every time.
            get
            {
                return this._actionButtonList;
            }
        }
    }
}
