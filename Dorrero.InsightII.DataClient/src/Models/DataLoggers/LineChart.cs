/*
 * Holds the drawing settings for a line chart. Line width, marker style and marker size are each a
 * plain field behind a getter and setter, and Type always reports ChartType.Line. New instances
 * start with no marker, a line width of 1 and a marker size of 1.
 */
using System;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers
{
    [Serializable]
    public class LineChart : IChart
    {
        private int _lineWidth;
        public int LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; }
        }

        private MarkerStyle _MarkerStyle;
        public MarkerStyle MarkerStyle
        {
            get { return _MarkerStyle; }
            set { _MarkerStyle = value; }
        }

        private int _MarkerSize;
        public int MarkerSize
        {
            get { return _MarkerSize; }
            set { _MarkerSize = value; }
        }

        internal LineChart()
        {
            MarkerStyle = MarkerStyle.None;
            LineWidth = 1;
            MarkerSize = 1;
        }
        /// <summary>
        /// Specifies the type of graph used.
        /// </summary>
        public ChartType Type
        {
            get { return ChartType.Line; }
        }
    }
}
