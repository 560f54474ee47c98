using System;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.GenericDataLogViewer
{
    /// <summary>
    /// Data log view specification containing one or more graphs
    /// </summary>
    [Serializable]
    public class DataLogView
    {
        /// <summary>
        /// A view carries at most two graphs; either one may be null.
        /// </summary>
        internal DataLogView()
        {
        }
        /// <summary>
        /// Graph1 of the datalog viewer.
        /// </summary>
        public Graph GraphInstance1
        {
            // First graph of the view.
            get;
            internal set;
        }
        /// <summary>
        /// Graph 2 of the dataview.
        /// </summary>
        public Graph GraphInstance2
        {
            get;
            internal set;
        }
    }
}
