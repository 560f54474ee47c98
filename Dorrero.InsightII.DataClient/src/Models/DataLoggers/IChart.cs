using System;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers
{
    /// <summary>
    /// Common interface implemented by all charts that make up the desktop tool for DataLogging Viewers.
    /// </summary>
    public interface IChart
    {
        /// <summary>
        /// Lets the viewer choose how to handle a chart without having to check its concrete class.
        /// </summary>
        ChartType Type { get; }
    }
}
