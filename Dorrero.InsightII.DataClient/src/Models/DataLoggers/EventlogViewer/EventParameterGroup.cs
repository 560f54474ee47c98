using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer
{
    /// <summary>
    /// Event parameter group containing one or more event references.
    /// </summary>
    [Serializable]
    public class EventParameterGroup : IEnumerable<EventReference>
    {
        /// <summary>
        /// Event reference collection
        /// </summary>
        private List<EventReference> _eventReferences = new List<EventReference>();

        /// <summary>
        /// Event parameter group
        /// </summary>
        /// <param name="id">Event parameter group id</param>
        /// <param name="displayName">Event parameter group display name</param>
        /// <param name="eventReferences">Event references to the parameter group</param>
        internal EventParameterGroup(string id, string displayName, ICollection<EventReference> eventReferences, int viewID)
        {
            // ViewID is set here alongside ID and DisplayName.
            this.ID = id;
            this.DisplayName = displayName;
            this.ViewID = viewID;
            // Copies the references, so later changes to the caller's collection do not show in
            // this group.
            _eventReferences = new List<EventReference>(eventReferences);
        }
        public int ViewID { get; internal set; }
        /// <summary>
        /// Event parameter group id
        /// </summary>
        public string ID { get; internal set; }
        /// <summary>
        /// Event parameter group display name
        /// </summary>
        public string DisplayName { get; internal set; }

        /// <summary>
        /// Gets the collection of event references associated with the parameter group.
        /// </summary>
        public ReadOnlyCollection<EventReference> GetEventReferences()
        {
            // Returns a read-only wrapper over the internal list, not a copy.
            return _eventReferences.AsReadOnly();
        }
        #region IEnumerable Members
        /// <summary>
        /// Gets the enumerator on the Param Groups.
        /// </summary>
        public IEnumerator<EventReference> GetEnumerator()
        {
            // The lock is released when the enumerator is returned, before any iteration starts.
            lock (this)
            {
                return _eventReferences.GetEnumerator();
            }
        }
        #endregion

        #region IEnumerable Members
        /// <summary>
        /// Gets the enumerator on the Param Groups.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (this)
            {
                return _eventReferences.GetEnumerator();
            }
        }
        #endregion
    }
}
