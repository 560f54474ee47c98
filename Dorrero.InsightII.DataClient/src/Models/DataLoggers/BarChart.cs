using Dorrero.InsightII.Interfaces;
using System;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers
{
    /// <summary>
    /// Represents an instance of a datalogger modle for a chart.
    /// </summary>
    [Serializable]
    public class BarChart : IChart
    {
        internal BarChart()
        {

        }

        public Int32 BarSpacing { get; set; }

        public ChartType Type
        {
            get
            {
                // Always reports Bar, whatever the other settings are.
                return ChartType.Bar;
            }
        }
    }
}
