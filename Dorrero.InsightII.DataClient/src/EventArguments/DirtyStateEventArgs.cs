/*
 * Reports a dirty state as a single flag that is fixed when the arguments are built.
 */
using System;

namespace Dorrero.InsightII.DataClient.EventArguments
{
    public class DirtyStateEventArgs : EventArgs
    {
        public DirtyStateEventArgs(bool isDirtyState)
        {
            IsDirty = isDirtyState;
        }

        public bool IsDirty
        {
            get; private set;
        }
        /// <summary>
        /// Shared instance that reports a clean state.
        /// </summary>
        public static readonly DirtyStateEventArgs Empty = new DirtyStateEventArgs(false);
    }
}
