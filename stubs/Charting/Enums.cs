// Stand-in for the Windows Forms chart control (System.Windows.Forms.DataVisualization.Charting): the enums its callers use.
namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Only five of the library's chart types are kept, so Column has a smaller underlying value
    /// here than in the library.
    /// </summary>
    public enum SeriesChartType { Point, Line, Spline, StepLine, Column }

    public enum MarkerStyle { None, Square, Circle, Diamond, Triangle, Cross, Star4 }

    public enum ChartValueType { Auto, Double, DateTime, Time }

    public enum DateTimeIntervalType { Auto, Number, Days }

    public enum IntervalAutoMode { FixedCount, VariableCount }

    public enum AxisType { Primary, Secondary }

    public enum AreaAlignmentStyles { None, PlotPosition }

    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }

    /// <summary>Hatch patterns for filled points; the names are those of System.Drawing.Drawing2D.HatchStyle.</summary>
    public enum ChartHatchStyle { None, BackwardDiagonal, Cross, DiagonalCross, DottedGrid, ForwardDiagonal, Horizontal, Percent20, SmallCheckerBoard, Vertical, Weave, ZigZag }

    public enum ChartImageFormat { Jpeg, Png, Bmp, Tiff, Gif }

    public enum Docking { Top, Right, Bottom, Left }

    public enum GradientStyle { None, LeftRight, TopBottom }

    public enum LegendCellType { Text, SeriesSymbol, Image }

    public enum SerializationContents { Default, Data, Appearance, All }
}
