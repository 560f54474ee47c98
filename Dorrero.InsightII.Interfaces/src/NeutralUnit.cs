/*
 * Units outside both unit systems, from Volts at 0, with None at 8.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum NeutralUnit
    {
        Volts = 0,
        MilliVolt,
        Amperes,
        MilliAmpere,
        Degrees,
        Percent,
        Seconds,
        Milliseconds,
        None,
    }
}
