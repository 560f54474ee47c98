using System;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.GenericDataLogViewer
{
    /// <summary>
    /// Graph specification
    /// </summary>
    [Serializable]
    public class Graph
    {
        /// <summary>
        /// Built inside this assembly. Name has a public setter; the other parts can only be set
        /// internally.
        /// </summary>
        internal Graph()
        {
        }
        /// <summary>
        /// Name of the graph
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Chart definition
        /// </summary>
        public IChart Chart { get; internal set; }
        /// <summary>
        /// X-Axis definition
        /// </summary>
        public XAxis XAxisInstance { get; internal set; }
        /// <summary>
        /// Y1-Axis definition
        /// </summary>
        public YAxis YAxisInstance1 { get; internal set; }
        /// <summary>
        /// Y2-Axis definition
        /// </summary>
        public YAxis YAxisInstance2 { get; internal set; }
    }
}
