/*
 * Display kinds, of which ValveStrokeDiagram at 0 is the only one.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum DisplayUIType
    {
        ValveStrokeDiagram = 0
    }
}
