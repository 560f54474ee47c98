/*
 * Lists four chart kinds, from Bar at 0 to SpLine at 3.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum ChartType
    {
        Bar,
        Line,
        Point,
        SpLine
    }
}
