/*
 * Holds the marker settings for a point chart. Marker style and marker size are each a plain field
 * behind a getter and setter, and Type always reports ChartType.Point. Unlike the line charts it
 * has no line width. New instances start with no marker and a marker size of 1.
 */
using System;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers
{
    [Serializable]
    public class PointChart : IChart
    {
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

        internal PointChart()
        {
            MarkerStyle = MarkerStyle.None;
            MarkerSize = 1;
        }

        /// <summary>
        /// Specifies the type of graph used.
        /// </summary>
        public ChartType Type
        {
            get { return ChartType.Point; }
        }
    }
}
